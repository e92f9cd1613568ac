/*
 * Plain data holder pairing a name with an integer score.
 */
namespace Drizzle_Xbox_360
{
    public class HighscoreEntry
    {
        public string sName;
        public int iScore;

        public HighscoreEntry() { }
    }
}
