/*
 * Holds the game's high score tables: seven tables for single-player levels, seven for co-op
 * levels, and one overall table. Each table is a list of name and score entries that sort() puts
 * in descending score order. HighScoreData is marked Serializable so the whole set can be
 * persisted as one object.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace Drizzle_Xbox_360
{
    public class LevelHighscoreTable
    {
        public List<HighscoreEntry> scoreList = new List<HighscoreEntry>();

        /// <summary>
        /// Bubble sort into descending score order. Passes repeat until one makes no swap, and
        /// strict &gt; leaves equal scores in their existing order. The swap copies slot i-1 into a
        /// new entry, overwrites the object at i-1 in place with slot i's values, then stores the
        /// copy at i. For example, [3, 5] becomes [5, 3].
        /// </summary>
        public void sort()
        {
            bool swapped = true;

            while(swapped)
            {
                swapped = false;
                for (int i = 1; i < scoreList.Count; i++)
                {
                    if (scoreList[i].iScore > scoreList[i - 1].iScore)
                    {
                        HighscoreEntry temp = new HighscoreEntry();
                        temp.iScore = scoreList[i - 1].iScore;
                        temp.sName = scoreList[i - 1].sName;
                        scoreList[i - 1].iScore = scoreList[i].iScore;
                        scoreList[i - 1].sName = scoreList[i].sName;
                        scoreList[i] = temp;
                        swapped = true;
                    }
                }
            }
        }
    }
    [Serializable]
    public class HighScoreData
    {
        public LevelHighscoreTable[] levelScores = new LevelHighscoreTable[7];
        public LevelHighscoreTable[] coopScores = new LevelHighscoreTable[7];
        public LevelHighscoreTable overallScores = new LevelHighscoreTable();

        /// <summary>
        /// Array slots of a reference type start as null, so each of the seven per-level and co-op
        /// tables must be created here before use.
        /// </summary>
        public HighScoreData()
        {
            for (int i = 0; i < 7; i++)
            {
                levelScores[i] = new LevelHighscoreTable();
                coopScores[i] = new LevelHighscoreTable();
            }
        }
    }
}
