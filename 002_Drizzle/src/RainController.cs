/*
 * Keeps the shared static list of rain drops and a sizzle particle system. setRainTexture should
 * be called first, because new drops take the stored texture and that call also initialises the
 * particle system. Each update advances every living drop, then removes the dead ones.
 * removeRainDrop can spray sizzle particles where the drop was before taking it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class RainController
    {
        static List<RainDrop> drops;
        static ExTexture rainTexture;
        static SizzleParticleSystem sizzleParticles;

        static float fSpawnTime;
        static int iSpawnLimit;

        static RainController()
        {
            // The system holds up to 100 particles, and reset builds a fresh one with the same
            // limit.
            sizzleParticles = new SizzleParticleSystem(100);
            drops = new List<RainDrop>();
            fSpawnTime = 0f;
            iSpawnLimit = 1;
        }

        public static void addRainDrop(Vector2 pos, Vector2 size, Color colour)
        {
            RainDrop newDrop = new RainDrop();
            newDrop.initialise(rainTexture, colour, pos, size);
            drops.Add(newDrop);
        }

        public static void removeRainDrop(int id, bool sizzle)
        {
            Vector3 pos = Vector3.Zero;
            if (id >= 0 && id < drops.Count)
            {
                pos = drops[id].getPosition();

                if (sizzle)
                {
                    // pos.X accumulates across the three bursts: offsets of 10, -20 and 25 place
                    // them at X+10, X-10 and X+15.
                    for (int i = 0; i < 3; i++)
                    {
                        pos.X += Rand.NextFloat(-30,30);
                        sizzleParticles.AddParticles(new Vector2(pos.X, pos.Y));
                    }
                }

                // Every later drop shifts down one index, so a caller looping by index finds the
                // next drop at the same index.
                drops.RemoveAt(id);
            }
        }

        public static void setRainTexture(ExTexture texture)
        {
            rainTexture = texture;
            sizzleParticles.Initialize();
        }

        public static void setSpawnTime(float time)
        {
            fSpawnTime = time;
        }

        public static void setSpawnLimit(int limit)
        {
            iSpawnLimit = limit;
        }

        public static float getRainTime()
        {
            return fSpawnTime;
        }

        public static int getRainDropCount()
        {
            return drops.Count;
        }

        /// <summary>
        /// An out-of-range id gives null instead of throwing.
        /// </summary>
        public static RainDrop getRainDrop(int id)
        {
            if (id >= 0 && id < drops.Count)
                return drops[id];

            return null;
        }

        public static void reset()
        {
            drops.Clear();
            sizzleParticles = new SizzleParticleSystem(100);
            sizzleParticles.Initialize();
        }

        public static void applyForce(Force force)
        {
            for (int i = 0; i < drops.Count; i++)
            {
                drops[i].applyForce(force);
            }
        }

        public static void update(float time)
        {
            for (int i = 0; i < drops.Count; i++)
            {
                if (!drops[i].getDead())
                    drops[i].update(time);
            }
            // Dead drops are removed in a second pass. The i-- keeps the loop on the same index
            // after RemoveAt, so the drop that moved into that index is still checked.
            for (int i = 0; i < drops.Count; i++)
            {
                if (drops[i].getDead())
                {
                    drops.RemoveAt(i);
                    i--;
                }
            }
            // The sizzle particles advance by DrizzleGame.time, not by the time argument.
            sizzleParticles.Update(DrizzleGame.time);
        }

        public static void render(SpriteBatch batch)
        {
            for (int i = 0; i < drops.Count; i++)
            {
                if (!drops[i].getDead())
                    drops[i].render(batch);
            }

            sizzleParticles.Draw();
        }

        public static void setDead(int id)
        {
            if (id >= 0 && id < drops.Count)
                drops[id].setDead(true);
        }
    }//class
}//namespace
