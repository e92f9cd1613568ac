/*
 * Runs a level's monster waves. loadMonsterScript copies spawn entries from a level XML asset into
 * monsterSpawnList. update, called each frame with elapsed seconds, removes monsters no longer
 * alive or active, updates the rest, and spawns monsters from due entries at a random screen edge.
 * Ground and flying monsters are kept in separate lists, which the index accessors, counts and
 * render read. setMonsterTextures must be called before spawning, because the textures passed to
 * each new monster start as null. reset clears the lists, the spawn queue and the timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynoRel;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// One spawn wave: from fSpawnTime on, iGroupSize monsters of mType appear. One spawns whenever
    /// game time reaches fNextSpawn, which is then moved fSpawnDelay later.
    /// </summary>
    public class MonsterData
    {
        public float fNextSpawn;
        public MonsterType mType = MonsterType.Ground;
        public int iGroupSize = 1;
        public float fSpawnTime = 0.5f;
        public float fSpawnDelay = 0.5f;
    }

    public static class MonsterController
    {
        #region Declaration Section

        static List<GroundMonster> groundMonsters;
        static List<FlyingMonster> flyingMonsters;

        /// <summary>
        /// List of monster data that has yet to be spawned.
        /// </summary>
        static List<MonsterData> monsterSpawnList;

        /// <summary>
        /// These are null until setMonsterTextures assigns them.
        /// </summary>
        static ExTexture groundMonster, flyingMonster;

        /// <summary>
        /// fGameElapsed holds seconds since the last reset and is compared against each entry's
        /// fSpawnTime and fNextSpawn.
        /// </summary>
        static float fGameElapsed = 0;
        static float fElapsed = 0;

        #endregion

        #region Programmable Procedures

        static MonsterController()
        {
            groundMonsters = new List<GroundMonster>();
            flyingMonsters = new List<FlyingMonster>();
            monsterSpawnList = new List<MonsterData>();
        }

        /// <summary>
        /// Reset method, clears all monsters stored.
        /// </summary>
        public static void reset()
        {
            groundMonsters.Clear();
            flyingMonsters.Clear();
            monsterSpawnList.Clear();
            fElapsed = 0;
            fGameElapsed = 0;
        }

        public static void loadMonsterScript(int levelid)
        {
            // The reset call clears any previous level's monsters, queue and timers before the new
            // data loads.
            reset();
            if (ContentLoader.getXML("Level" + levelid.ToString() + "-MonsterData") != null)
            {
                List<MonsterData> spawndata = (List<MonsterData>)ContentLoader.getXML("Level" + levelid.ToString() + "-MonsterData");
                List<MonsterData> result = new List<MonsterData>();

                for (int i = 0; i < spawndata.Count; i++)
                {
                    // Each entry is copied, so the countdown in update changes these new objects
                    // rather than the ones ContentLoader returned.
                    MonsterData data = new MonsterData();
                    data.fNextSpawn = spawndata[i].fNextSpawn;
                    data.fSpawnDelay = spawndata[i].fSpawnDelay;
                    data.fSpawnTime = spawndata[i].fSpawnTime;
                    data.iGroupSize = spawndata[i].iGroupSize;
                    data.mType = spawndata[i].mType;
                    result.Add(data);
                }

                for (int i = 0; i < result.Count; i++)
                {
                    monsterSpawnList.Add(result[i]);
                }
            }
            else
            {
                // If this level has no asset, the queue stays empty and no monsters spawn.
                monsterSpawnList = new List<MonsterData>();
            }
        }

        /// <summary>
        /// This method adds a new monster of mtype to list at postion pos.
        /// </summary>
        /// <param name="pos">Vector2</param>
        /// <param name="mtype">MonsterType</param>
        public static void addMonster(Vector2 pos, MonsterType mtype)
        {
            // Only Flying and Ground add a monster; any other type, Random included, adds nothing
            // here.
            switch (mtype)
            {
                // Add Flying Monster.
                case MonsterType.Flying:
                    FlyingMonster fMonster = new FlyingMonster();
                       fMonster.initialise(flyingMonster, pos);
                    flyingMonsters.Add(fMonster);
                    break;

                // Add Ground Monster.
                case MonsterType.Ground:
                    GroundMonster gMonster = new GroundMonster();
                        gMonster.initialise(groundMonster, pos);
                    groundMonsters.Add(gMonster);
                    break;
            }
        }
        /// <summary>
        /// Removes the ground monster according to index.
        /// </summary>
        public static void removeGroundMonster(int id)
        {
            // An index outside the list is ignored.
            if (id >= 0 && id < groundMonsters.Count)
            {
                groundMonsters.RemoveAt(id);
            }
        }
        /// <summary>
        /// Removes the flying monster according to index.
        /// </summary>
        public static void removeFlyingMonster(int id)
        {
            if (id >= 0 && id < flyingMonsters.Count)
            {
                flyingMonsters.RemoveAt(id);
            }
        }

        public static void setMonsterTextures(ExTexture ground, ExTexture flying)
        {
            groundMonster = ground;
            flyingMonster = flying;
        }

        public static int getMonsterCount()
        {
            return groundMonsters.Count + flyingMonsters.Count;
        }

        public static int getGroundMonsterCount()
        {
            return groundMonsters.Count;
        }

        public static int getFlyingMonsterCount()
        {
            return flyingMonsters.Count;
        }

        public static GroundMonster getGroundMonster(int id)
        {
            // An index outside the list returns null instead of throwing.
            if (id >= 0 && id < groundMonsters.Count)
                return groundMonsters[id];

            return null;
        }

        public static FlyingMonster getFlyingMonster(int id)
        {
            if (id >= 0 && id < flyingMonsters.Count)
                return flyingMonsters[id];

            return null;
        }

        public static int getMonstersRemaining()
        {
            // This counts spawn entries still queued, not individual monsters, so an entry with a
            // group size of 5 counts once.
            return monsterSpawnList.Count;
        }

        /// <summary>
        /// Update method - provides logic for monsters when they are updated.
        /// </summary>
        /// <param name="time">Game Time</param>
        public static void update(float time)
        {
            fElapsed += time;
            fGameElapsed += time;

            // Dead monsters are removed in place. The i-- steps back so the element shifted into
            // slot i is not skipped.
            for (int i = 0; i < groundMonsters.Count; i++)
            {
                if (groundMonsters[i].isAlive())
                    groundMonsters[i].update(time);
                else
                {
                    groundMonsters.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < flyingMonsters.Count; i++)
            {
                // Flying monsters stay in the list while isActive is true, whereas ground monsters
                // are checked with isAlive.
                if (flyingMonsters[i].isActive())
                    flyingMonsters[i].update(time);
                else
                {
                    flyingMonsters.RemoveAt(i);
                    i--;
                }
            }

            if (monsterSpawnList.Count > 0)
            {
                for (int i = 0; i < monsterSpawnList.Count; i++)
                {
                    // Entries wait until their start time. After that, each due entry spawns at
                    // most one monster per update.
                    if (fGameElapsed >= monsterSpawnList[i].fSpawnTime)
                    {
                        if (monsterSpawnList[i].iGroupSize > 0)
                        {

                            if (fGameElapsed >= monsterSpawnList[i].fNextSpawn)
                            {
                                // r.Next(0, 100) > 50 holds for 51 to 99, so left spawns take 49
                                // of the 100 outcomes and right spawns take 51.
                                Random r = new Random();

                                // They will spawn from the left at random
                                if (r.Next(0, 100) > 50)
                                {
                                    switch (monsterSpawnList[i].mType)
                                    {
                                        case MonsterType.Random:
                                            // r.Next(1, 3) returns 1 or 2, and that number is cast
                                            // straight to a MonsterType value.
                                            MonsterType mType = (MonsterType)r.Next(1, 3);
                                            switch (mType)
                                            {
                                                case MonsterType.Flying:
                                                    // Left spawns sit at x = -MarginLeft, mirroring the
                                                    // right edge at screen width + MarginLeft. Flying
                                                    // monsters get a random height from 200 to 399.
                                                    addMonster(new Vector2(-GameHelper.MarginLeft, r.Next(200, 400)), mType);
                                                    break;
                                                case MonsterType.Ground:
                                                    addMonster(new Vector2(-GameHelper.MarginLeft, GameHelper.MarginBottom), mType);
                                                    break;
                                            }
                                            break;
                                        case MonsterType.Flying:
                                            addMonster(new Vector2(-GameHelper.MarginLeft, r.Next(200, 400)), monsterSpawnList[i].mType);
                                            break;
                                        case MonsterType.Ground:
                                            addMonster(new Vector2(-GameHelper.MarginLeft, GameHelper.MarginBottom), monsterSpawnList[i].mType);
                                            break;
                                    }
                                }
                                else // Or from right
                                {
                                    switch (monsterSpawnList[i].mType)
                                    {
                                        case MonsterType.Random:
                                            MonsterType mType = (MonsterType)r.Next(1, 3);
                                            switch (mType)
                                            {
                                                case MonsterType.Flying:
                                                    addMonster(new Vector2(GameHelper.MarginLeft + GameHelper.getScreenWidth(), r.Next(200, 400)), mType);
                                                    break;
                                                case MonsterType.Ground:
                                                    addMonster(new Vector2(GameHelper.MarginLeft + GameHelper.getScreenWidth(), GameHelper.MarginBottom), mType);
                                                    break;
                                            }
                                            break;
                                        case MonsterType.Flying:
                                            addMonster(new Vector2(GameHelper.MarginLeft + GameHelper.getScreenWidth(), r.Next(200, 400)), monsterSpawnList[i].mType);
                                            break;
                                        case MonsterType.Ground:
                                            addMonster(new Vector2(GameHelper.MarginLeft + GameHelper.getScreenWidth(), GameHelper.MarginBottom), monsterSpawnList[i].mType);
                                            break;
                                    }
                                }

                                

                                monsterSpawnList[i].iGroupSize--;
                                // Worked example: fSpawnTime 5, iGroupSize 3, fSpawnDelay 0.5 and
                                // fNextSpawn 0 spawn monsters at roughly 5, 5.5 and 6 seconds,
                                // each delay counted from the spawning frame. Once the size
                                // reaches 0, the next pass removes the entry.
                                monsterSpawnList[i].fNextSpawn = fGameElapsed + monsterSpawnList[i].fSpawnDelay;
                            }
                        }
                        else
                        {
                            // The spent entry is dropped, and i-- stops the next entry from being
                            // skipped.
                            monsterSpawnList.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method displays the monsters on the screen.
        /// </summary>
        /// <param name="batch">Spritebatch</param>
        public static void render(SpriteBatch batch)
        {
            // Ground monsters draw first, so flying monsters appear over them.
            for (int i = 0; i < groundMonsters.Count; i++)
                groundMonsters[i].render();
            for (int i = 0; i < flyingMonsters.Count; i++)
                flyingMonsters[i].render();
        }

        #endregion
    }
}
