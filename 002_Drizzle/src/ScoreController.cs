/*
 * Holds the floating score entries made by addScore, updating and drawing each one in turn. An
 * entry is dropped as soon as its update returns false.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class ScoreController
    {
        static List<Score> scores;
        static ScoreController()
        {
            scores = new List<Score>();
        }

        public static void addScore(Vector2 pos, int score, bool eco)
        {
            Score scoresheet = new Score();
            scoresheet.initialise(pos, score, eco);
            scores.Add(scoresheet);
        }
        /// <summary>
        /// Works like the other overload but also passes multi on to Score.initialise.
        /// </summary>
        public static void addScore(Vector2 pos, int score, bool eco, int multi)
        {
            Score scoresheet = new Score();
            scoresheet.initialise(pos, score, eco, multi);
            scores.Add(scoresheet);
        }
        public static void update()
        {
            for (int i = 0; i < scores.Count; i++)
            {
                // i-- after RemoveAt makes the loop re-check the same index, so the entry that
                // moved into it is not skipped.
                if (!scores[i].update())
                {
                    scores.RemoveAt(i);
                    i--;
                }
            }
        }

        public static void reset()
        {
            scores.Clear();
        }

        public static void render()
        {
            for (int i = 0; i < scores.Count; i++)
            {
                scores[i].render();
            }
        }

    }//class
}//namespace
