/*
 * Plain data classes for one player's saved profile, shaped for XmlSerializer. They use public
 * fields with inline defaults and parameterless constructors, so a profile built in code and one
 * read from XML start from the same values. PlayerData is the root: it holds the award flags, drop
 * statistics, single-player career progress, sound and vibration settings, and a list of named
 * teams, each carrying its own co-op progress.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Robot stats nested in both career and co-op progress. The level starts at 1 while the other
    /// stats start at 0.
    /// </summary>
    public class HarveyStats
    {
        public int iSpeed;
        public int iHealth;
        public int iSkill;
        public int iLevel = 1;
    }
    public class DrizzleTeam
    {
        public string sName = "";
        public CoopData cData = new CoopData();
    }
    public class DrizzleAwards
    {
        /// <summary>
        /// Thirty award flags, addressed by index.
        /// </summary>
        public bool[] awardsList = new bool[30];

        public DrizzleAwards()
        {
            //Make sure all bool are false
            for (int i = 0; i < 30; i++)
            {
                awardsList[i] = false;
            }
        }
    }
    public class DrizzleStats
    {
        public int iTotalRedDrops;
        public int iTotalGreenDrops;
        public int iTotalBlueDrops;
        public int iTotalYellowDrops;
        public int iTotalFullRed;
        public int iTotalFullGreen;
        public int iTotalFullBlue;
        public int iTotalFullYellow;
    }
    public class CareerData
    {
        public int iTotalEcoScore = 0;
        public bool bUnlockedMedic = false;
        public bool bUnlockedTech = false;
        public bool bUnlockedFlying = false;
        public int iTreesGrown = 0;
        public int iRainCollected = 0;

        public int iLastPlayedLevel = -1;
        /// <summary>
        /// The three per-level arrays each have seven entries and use the same index for a given
        /// level, as laid out in the constructor below.
        /// </summary>
        public string[] sLevelGrades = new string[7];
        public bool[] bLevelUnlocked = new bool[7];
        public int[] iLevelScores = new int[7];

        public int iTotalBucketCombo = 0;

        public HarveyStats harveyStats = new HarveyStats();
        public int iMedicLevel = 1;
        public int iShieldLevel = 1;
        public int iFlyingLevel = 1;

        /// <summary>
        /// Unlocks the tutorial and the first level and locks the rest, so a new career starts with
        /// only the first two entries playable.
        /// </summary>
        public CareerData()
        {
            bLevelUnlocked[0] = true; //Tutorial
            bLevelUnlocked[1] = true; //Level 1
            bLevelUnlocked[2] = false; //Level 2
            bLevelUnlocked[3] = false; //Level 3
            bLevelUnlocked[4] = false; //Level 4
            bLevelUnlocked[5] = false; //Level 5
            bLevelUnlocked[6] = false; //Final
        }
    }
    /// <summary>
    /// Same shape as CareerData but for co-op play: it adds a team name and has no bucket combo
    /// total.
    /// </summary>
    public class CoopData
    {
        public int iTotalEcoScore = 0;
        public bool bUnlockedMedic = false;
        public bool bUnlockedTech = false;
        public bool bUnlockedFlying = false;
        public int iTreesGrown = 0;
        public int iRainCollected = 0;

        public string sTeamName = "";

        public int iLastPlayedLevel = -1;
        public string[] sLevelGrades = new string[7];
        public bool[] bLevelUnlocked = new bool[7];
        public int[] iLevelScores = new int[7];

        public HarveyStats harveyStats = new HarveyStats();
        public int iMedicLevel = 1;
        public int iShieldLevel = 1;
        public int iFlyingLevel = 1;

        /// <summary>
        /// Same starting unlock pattern as CareerData.
        /// </summary>
        public CoopData()
        {
            bLevelUnlocked[0] = true; //Tutorial
            bLevelUnlocked[1] = true; //Level 1
            bLevelUnlocked[2] = false; //Level 2
            bLevelUnlocked[3] = false; //Level 3
            bLevelUnlocked[4] = false; //Level 4
            bLevelUnlocked[5] = false; //Level 5
            bLevelUnlocked[6] = false; //Final
        }
    }
    public class PlayerData
    {
        public DrizzleAwards awards = new DrizzleAwards();
        public DrizzleStats gameStats = new DrizzleStats();
        public CareerData cData = new CareerData();

        /// <summary>
        /// Starts true for a freshly created profile.
        /// </summary>
        public bool bNewPlayer = true;

        public bool bVibration = true;
        /// <summary>
        /// Both volumes start at 1.
        /// </summary>
        public float fMusicVolume = 1f;
        public float fAudioVolume = 1f;

        /// <summary>
        /// Starts empty; each entry pairs a team name with that team's own co-op progress.
        /// </summary>
        public List<DrizzleTeam> teamList = new List<DrizzleTeam>();
    }
}
