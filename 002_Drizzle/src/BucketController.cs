using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    //This class is used to create and control all buckets on screen - spawning, removing, managing their state.
    public static class BucketController
    {
    #region Properties

        //the common health bar texture shared by every bucket
        private static Texture2D bucketHealth;

        //textures for our buckets (per colour)
        private static ExTexture[] bucketTextures = new ExTexture[4];

        /// <summary>
        /// Water textures share the colour slot order of bucketTextures (0 red, 1 green, 2 yellow,
        /// 3 blue) and are read with the index (int)colour - 1.
        /// </summary>
        private static Texture2D[] bucketWaters = new Texture2D[4];

        //our bucket list which stores all of our buckets
        private static List<Bucket> bucketList = new List<Bucket>();

        //our bucket limit - this also acts as our gold score - the more buckets the player has left, the more gold we add.
        //we also use this limit to determine when bucket spawning is no longer valid.
        private static int iValueLimit = 8;

        //the bucket limit again, so we can remove x amount when modifying the bucket value.
        private static int iCurrentValue = 0;

        /// <summary>
        /// One hover particle system per colour, in the same slot order as the texture arrays.
        /// </summary>
        private static BucketHoverParticleSystem[] bucketParticles = new BucketHoverParticleSystem[4];

    #endregion

        //our initialisation function to set up our particles - this is seperated out for better management of
        //our particle emitters (and this is the first place to call before redoing all particles again!)
        public static void initialise()
        {
            for (int i = 0; i < bucketParticles.Length; i++)
            {
                // The particle capacity is fixed when the system is built at 20 per point of
                // limit, so the default limit of 8 gives 160. Call setPointLimit before initialise
                // or reset for a new limit to size the pools.
                bucketParticles[i] = new BucketHoverParticleSystem(20 * iValueLimit);
                bucketParticles[i].Initialize();
            }

            // The slot-to-colour pairing must match setBucketTextures, because addParticle picks
            // the system with the same (int)colour - 1 index.
            bucketParticles[3].setColour(Color.Blue);
            bucketParticles[1].setColour(Color.Green);
            bucketParticles[2].setColour(Color.Yellow);
            bucketParticles[0].setColour(Color.Red);

        }

        //a reset function to clear our controller of all buckets, used for replay AFTER initialisation
        public static void reset()
        {
            // Replay rebuilds the particle systems instead of clearing them, so any particles
            // still alive from the last round are dropped along with the buckets.
            iCurrentValue = 0;
            bucketList.Clear();

            for (int i = 0; i < bucketParticles.Length; i++)
            {
                bucketParticles[i] = new BucketHoverParticleSystem(20 * iValueLimit);
                bucketParticles[i].Initialize();
            }

            bucketParticles[3].setColour(Color.Blue);
            bucketParticles[1].setColour(Color.Green);
            bucketParticles[2].setColour(Color.Yellow);
            bucketParticles[0].setColour(Color.Red);
        }

        //sets our common textures - for optimisation we use one texture for every bucket, therefore only one copy is in memory at a time
        public static void setBucketHealthTexture(Texture2D hptexture) 
        { 
            bucketHealth = hptexture;
        }

        //sets our water textures in our array - keyed on our CloudColour type
        public static void setWaterTextures(Texture2D red, Texture2D green, Texture2D yellow, Texture2D blue)
        {
            bucketWaters[0] = red;
            bucketWaters[1] = green;
            bucketWaters[2] = yellow;
            bucketWaters[3] = blue;
        }

        //sets our respective bucket textures in our array based on colour
        public static void setBucketTextures(ExTexture red, ExTexture green, ExTexture yellow, ExTexture blue)
        {
            bucketTextures[0] = red;
            bucketTextures[1] = green;
            bucketTextures[2] = yellow;
            bucketTextures[3] = blue;
        }

        /// <summary>
        /// The limit gates spawning in add immediately, but it only resizes particle pools at the
        /// next initialise or reset.
        /// </summary>
        public static void setPointLimit(int limit)
        {
            iValueLimit = limit;
        }

        //returns our current value
        public static int getCurrentValue() { return iCurrentValue; }

        //returns a bucket by index
        public static Bucket getBucket(int id)
        {
            // Out-of-range ids, including the -1 "no bucket" marker that holders store, give null
            // rather than throwing.
            if (id >= 0 && id < bucketList.Count)
            {
                return bucketList[id];
            }
            else
            {
                return null;
            }
        }

        //adds a bucket to the list - this is called when the player releases the trigger to spawn the bucket where the water bowser was.
        public static void add(Vector2 pos, CloudColour colour, int owner)
        {
            // The cost is added to iCurrentValue on a successful spawn, but update recomputes the
            // value from getBucketValue every frame. This increment only matters until then.
            int iSpawnCost = 1;

            //first check we're not going to go over our limit!
            if (iCurrentValue + iSpawnCost <= iValueLimit)
            {
                //create our new bucket
                Bucket newBucket = new Bucket();

                //initialise with our base settings and texture
                newBucket.initialise(bucketTextures[(int)colour - 1], bucketHealth, bucketWaters[(int)colour - 1], pos, colour);

                //Run a quick check to see if the /destination/ position is intersected with any other bucket.
                //This stops us spawning one directly onto the other and having glitchy in game physics.
                //We could also place buckets in the middle of other buckets, however this is discouraged
                //as it takes space that could be used to store more precious rain water.
                bool bCollision = false;
                // The candidate is fully initialised before this test because its background
                // sprite is what gets compared. A rejected candidate is simply discarded.
                for (int i = 0; i < bucketList.Count; i++)
                {
                    if (Collision2D.SpriteCollision(newBucket.getBackground(), bucketList[i].getBackground()))
                    {
                        bCollision = true;
                        break;
                    }
                }

                //if no collision was detected, we can add the bucket, set it's owner and modify our value amount.
                if (!bCollision)
                {
                    // The owner is used later as a player index for vibration, so it must be a
                    // valid PlayerController index.
                    newBucket.setOwner(owner);
                    bucketList.Add(newBucket);
                    iCurrentValue += iSpawnCost;
                    
                    //play the placing bucket cue
                    DrizzleGame.soundBank.PlayCue("Placing Bucket");
                }
                else
                {
                    DrizzleGame.soundBank.PlayCue("Deny");
                }
            }
            else
            {
                DrizzleGame.soundBank.PlayCue("Deny");
            }
        }

        //removes a bucket by id
        public static void remove(int id)
        {
            // This removes the entry without shifting the indices that players, the robot or
            // monsters hold. Use safeRemove when anything may reference buckets past id.
            if(id >= 0 && id < bucketList.Count)
            {
                bucketList.RemoveAt(id);
            }
        }

        //updates our bucket list
        public static void update(Microsoft.Xna.Framework.GameTime time)
        {
            float fElapsed = (float)time.ElapsedGameTime.TotalSeconds;
            
            // Removal happens inside this loop, so each removal is followed by i-- to revisit the
            // slot that the next bucket shifts into.
            for (int i = 0; i < bucketList.Count; i++)
            {
                //if the bucket is a dud, remove it immediately and redeem points
                if (bucketList[i].getHealth() == 0)
                {
                    //important note here:  We store the index to the bucket within our list in the player.  When we delete a bucket, we must
                    //iterate through all players and modify their index when necessary (safeRemove does so for the local players).
                    for (int p = 0; p < PlayerController.getPlayerCount(); p++)
                    {
                        // Any player holding the dud is released here. Non-Hand players above i
                        // are shifted down here because safeRemove shifts only Hand players, so
                        // each player type is adjusted exactly once.
                        if (i == PlayerController.getPlayer(p).getGrabbedBucket())
                        {
                            PlayerController.getPlayer(p).setGrabbedBucket(-1);
                        }
                        else if (GameSettings.playerTypes[p] != PlayerType.Hand && PlayerController.getPlayer(p).getGrabbedBucket() > i)
                        {
                            PlayerController.getPlayer(p).setGrabbedBucket(PlayerController.getPlayer(p).getGrabbedBucket() - 1);
                        }
                    }

                    //spawn a score and post deducted points
                    PlayerController.modifyEcoDeductions(20);
                    // A destroyed empty bucket always costs a flat 20, recorded as an eco
                    // deduction and shown as a -20 score at its position.
                    ScoreController.addScore(bucketList[i].getPosition(), -20, true);

                    // getOwner is used directly as a player index, so it must still refer to an
                    // existing player.
                    if (PlayerController.getPlayer(bucketList[i].getOwner()).vibrationEnabled())
                    {
                        GamePadManager.vibrate((int)PlayerController.getPlayer(bucketList[i].getOwner()).playerGamer.PlayerIndex, 0.3f, 0.2f, 0.3f, 0.2f);
                    }

                    //play the cue and remove (silently, no particles, to give the broken bucket effect)
                    DrizzleGame.soundBank.PlayCue("Destroyed");
                    
                    // safeRemove compares against indices from before the removal, so call it
                    // before anything else reads the list at i.
                    safeRemove(i);
                    i--;
                }
                else
                {
                    bucketList[i].update(fElapsed);

                    bool bBeingGrabbed = false;
                    for (int ii = 0; ii < PlayerController.getPlayerCount(); ii++)
                    {
                        if (PlayerController.getPlayer(ii).getGrabbedBucket() == i)
                        {
                            bBeingGrabbed = true;
                            break;
                        }
                    }

                    // An unheld, full bucket is destroyed once its Y plus half its background
                    // height passes GameHelper.MarginBottom.
                    if (!bBeingGrabbed &&
                        bucketList[i].isFull() &&
                        bucketList[i].getPosition().Y + bucketList[i].getBackground().getHeight() / 2 > GameHelper.MarginBottom)
                    {
                        //spawn a score and post deducted points
                        int baseDeductionValue = 10;
                        if (bucketList[i].isFull()) { baseDeductionValue = 25; }
                        
                        // The penalty is (load + base) * 2. For example, a load of 40 with base 25
                        // deducts 130.
                        PlayerController.modifyEcoDeductions((bucketList[i].getCurrentLoad() + baseDeductionValue) * 2);
                        ScoreController.addScore(bucketList[i].getPosition(), -((bucketList[i].getCurrentLoad() + baseDeductionValue) * 2), true);

                        if (PlayerController.getPlayer(bucketList[i].getOwner()).vibrationEnabled())
                        {
                            GamePadManager.vibrate((int)PlayerController.getPlayer(bucketList[i].getOwner()).playerGamer.PlayerIndex, 0.3f, 0.2f, 0.3f, 0.2f);
                        }

                        DrizzleGame.soundBank.PlayCue("Destroyed");
                        if (PlayerController.getPlayer(bucketList[i].getOwner()).getGrabbedBucket() == i)
                            PlayerController.getPlayer(bucketList[i].getOwner()).setGrabbedBucket(-1);
                        
                        safeRemove(i);
                        i--;
                    }
                }
            }

            //modify our value amount
            iCurrentValue = 0;
            // The value is rebuilt from each bucket's own value rather than from spawn counts, so
            // it reflects the buckets currently in the list.
            for (int i = 0; i < bucketList.Count; i++)
            {
                iCurrentValue += bucketList[i].getBucketValue();
            }

            //update our particle systems
            for (int i = 0; i < bucketParticles.Length; i++)
            {
                bucketParticles[i].Update(time);
            }
        }

        //our safe removal method - this handles all objects affected by the removal of a bucket, since when we remove a bucket from the list
        //any objects interacting with our bucket will have an incorrect/out of sync memory pointer.
        //Note: at this point we have already deducted points based upon a bucket being removed (we have deducted based on the destruction)
        //      we should not pass two different methods for removal.
        public static void safeRemove(int i)
        {
            // Out-of-range indices do nothing, so no holder is touched and nothing is removed.
            if (i >= 0 && i < bucketList.Count)
            {

                for (int p = 0; p < PlayerController.getPlayerCount(); p++)
                {
                    // Only Hand players are shifted here, and a Hand player holding i itself is
                    // not cleared. The update loop handles the other player types and releases the
                    // holder.
                    if (GameSettings.playerTypes[p] == PlayerType.Hand)
                    {
                        if (PlayerController.getPlayer(p).getGrabbedBucket() != -1 &&
                            PlayerController.getPlayer(p).getGrabbedBucket() != i &&
                            PlayerController.getPlayer(p).getGrabbedBucket() > i)
                        {
                            PlayerController.getPlayer(p).setGrabbedBucket(PlayerController.getPlayer(p).getGrabbedBucket() - 1);
                        }
                    }
                }




                // The flying robot's grabbed and target indices follow the same rule. They are
                // decremented when above i and set to -1 when equal to i. getFlying must not be
                // null.
                if (RobotController.getFlying().getGrabbedBucket() != -1 && RobotController.getFlying().getGrabbedBucket() > i)
                {
                    RobotController.getFlying().setGrabbedBucket(RobotController.getFlying().getGrabbedBucket() - 1);
                }
                else if (RobotController.getFlying().getGrabbedBucket() == i)
                {
                    RobotController.getFlying().setGrabbedBucket(-1);
                }

                if (RobotController.getFlying().getTargetBucket() != -1 && RobotController.getFlying().getTargetBucket() > i)
                {
                    RobotController.getFlying().setTargetBucket(RobotController.getFlying().getTargetBucket() - 1);
                }
                else if (RobotController.getFlying().getTargetBucket() == i)
                {
                    RobotController.getFlying().setTargetBucket(-1);
                }

                // Every flying monster's grabbed and target indices get the same shift-or-clear
                // treatment.
                for (int ii = 0; ii < MonsterController.getFlyingMonsterCount(); ii++)
                {
                    if (MonsterController.getFlyingMonster(ii).getGrabbedBucket() != -1 && MonsterController.getFlyingMonster(ii).getGrabbedBucket() > i)
                    {
                        MonsterController.getFlyingMonster(ii).setGrabbedBucket(MonsterController.getFlyingMonster(ii).getGrabbedBucket() - 1);
                    }
                    else if (MonsterController.getFlyingMonster(ii).getGrabbedBucket() == i)
                    {
                        MonsterController.getFlyingMonster(ii).setGrabbedBucket(-1);
                    }

                    if (MonsterController.getFlyingMonster(ii).getTargetBucket() != -1 && MonsterController.getFlyingMonster(ii).getTargetBucket() > i)
                    {
                        MonsterController.getFlyingMonster(ii).setTargetBucket(MonsterController.getFlyingMonster(ii).getTargetBucket() - 1);
                    }
                    else if (MonsterController.getFlyingMonster(ii).getTargetBucket() == i)
                    {
                        MonsterController.getFlyingMonster(ii).setTargetBucket(-1);
                    }

                }

                // The list is changed only after all fix-ups, because every comparison above uses
                // the pre-removal positions.
                bucketList.RemoveAt(i);
            }
        }


        /// <summary>
        /// Particles are drawn first so that buckets overdraw them.
        /// </summary>
        public static void render(SpriteBatch batch)
        {
            //render our particle systems before we render the buckets - this will give an illusion that they are breaking from inside the bucket rather than outside
            for (int i = 0; i < bucketParticles.Length; i++)
            {
                bucketParticles[i].Draw();
            }

            //#2 render our buckets
            for (int i = 0; i < bucketList.Count; i++)
            {
                bucketList[i].render(batch);
            }


        }


        //returns the number of current buckets
        public static int getBucketCount() { return bucketList.Count; }

        //collisions with buckets - we have two methods here.
        //In the case of bound collisions we check the non-transparent area of our background only, so we don't create a copy for
        //both background and water level sprites in this method as we can approximate using our background texture.
        public static int getBoundCollision(AnimatedSprite source)
        {
            // The first match wins, so where buckets overlap the lower index is returned. -1 means
            // no hit.
            for (int i = 0; i < bucketList.Count; i++)
            {
                if (bucketList[i].checkBoundCollision(source))
                {
                    return i;
                }
            }
            return -1;
        }

        //for pixel collision methods we check against the bucket's background sprite.
        public static int getPixelCollision(Sprite source)
        {
            for (int i = 0; i < bucketList.Count; i++)
            {
                if (bucketList[i].checkPixelCollision(source))
                {
                    return i;
                }
            }
            return -1;
        }

        //adds a particle of a certain colour at the given position
        public static void addParticle(CloudColour colour, Vector2 pos)
        {
            // (int)colour - 1 must fall in 0..3, or this indexes outside the array.
            bucketParticles[(int)colour - 1].AddParticles(pos);
        }


    }
}
