/*
 * Models a tree that grows frame by frame from accumulated water and can die back to a seed. water
 * and damage change the water total and call setGrowthStage, which picks the animation frame and
 * handles the two transitions that have side effects. Dying costs eco, plays a sound and resets
 * robot targets; first reaching the last frame rewards every player and calls
 * TreeController.addTree. The water total doubles as health: each stage needs 20 more water, and a
 * dead tree holds -20, so 20 water revives it. render and getPosition use the tree sprite while
 * alive and the seed sprite while dead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class Tree
    {
        /// <summary>
        /// Water held, also reported as health; set to -20 when the tree dies.
        /// </summary>
        private int iTotalWater;                            //number of droplets need
        private int iGrowthStage;                           //current growth frame
        /// <summary>
        /// Water per stage: stage n covers totals from 20n up to 20n + 19.
        /// </summary>
        private int iAmountToGrow = 20;                     //how much one action will grow

        private bool bFullyGrown;                           //has the tree fully grown
        private bool bAlive;                                //is it alive?

        private AnimatedSprite sTree;                       //AnimatedSprite of the tree
        private Sprite sSeed = new Sprite();                //seed

        /// <summary>
        /// Set from outside; render tints the sprites red while it is true.
        /// </summary>
        private bool bHighlighted;                          //is this tree been being targetted?
        /// <summary>
        /// Kept so that a new death sound starts only after the previous one has stopped.
        /// </summary>
        private Microsoft.Xna.Framework.Audio.Cue deathSound;



        /// <summary>
        /// Tree constructor
        /// </summary>
        public Tree()
        {
            bFullyGrown = false;                            //not fully grown
            bAlive = true;                                  //alive
            sTree = new AnimatedSprite();                   //instantiate animated sprite
        }

        /// <summary>
        /// Initialise the tree class
        /// </summary>
        public void initialise(ExTexture image, Texture2D seed, bool fullygrown, bool alive)
        {
            bAlive = alive;
            // The animation is paused straight after, so frames change only through the growth
            // stage.
            sTree.initialise(image, false, 0f);
            // Bottom-centre pivot, like the seed's below, so both sprites stand on the same point
            // that setPosition gives.
            sTree.setPivot(sTree.getWidth() / 2, sTree.getHeight());

            sTree.pause();
            
            sSeed.initialise(seed);
            sSeed.setPivot(sSeed.getWidth() / 2, sSeed.getHeight());
            

            bFullyGrown = fullygrown;
            if (bFullyGrown)
            {
                // A fully grown tree starts with exactly the water that reaches the top stage; for
                // example, 5 frames give 80.
                iTotalWater = iAmountToGrow * (sTree.getFrameCount() - 1);
            }

            if (bFullyGrown)
            {
                // bFullyGrown is already true here, so no reward is given. Growth particles may
                // still appear because the stage rises from 0.
                setGrowthStage(sTree.getFrameCount() - 1);
                sTree.setCurrentFrame(iGrowthStage);
               
            }
            else if (alive)
            {
                setGrowthStage(0);
                sTree.setCurrentFrame(iGrowthStage);
            }
            else
            {
                // A dead start is set directly rather than through setGrowthStage, so it triggers
                // no penalty, sound or vibration.
                iGrowthStage = -1;
                iTotalWater = -iAmountToGrow;
            }
        }

        public void setPosition(int x, int y)
        {
            sTree.setPosition(x, y);
            sSeed.setPosition(x, y);
        }

        public Vector2 getPosition()
        {
            if (bAlive)
            {
                return sTree.getPosition();
            }
            else
                return sSeed.getPosition();
        }

        public Texture2D getTreeTexture()
        {
                // Returns the current frame's texture even while render is showing the seed.
                return sTree.getFrameTexture();

        }

        public void setAlive(bool alive)
        {
            bAlive = alive;
        }

        public bool isAlive()
        {
            return bAlive;
        }

        public void setHighlighted(bool highlight)
        {
            bHighlighted = highlight;
        }

        public void setGrowthStage(int stage)
        {
            if (stage > iGrowthStage)
            {
                // Particles appear only when the stage goes up, about halfway up the tree.
                ParticleManager2D.treeParticles.AddParticles(new Vector2(sTree.getPosition().X, sTree.getPosition().Y - (sTree.getHeight() * 0.5f)));
            }
            iGrowthStage = stage;
            if (stage >= 0)
            {
                sTree.setCurrentFrame(iGrowthStage);
            }
            else //when it's dead:
            {
                // Any negative stage takes this path, adding 30 to the eco deductions.
                PlayerController.modifyEcoDeductions(30);

                    // Vibration and sound start only if no earlier death cue is still playing, so
                    // deaths close together do not stack them.
                    if (deathSound == null || deathSound.IsStopped)
                    {
                        for (int a = 0; a < PlayerController.getPlayerCount(); a++)
                        {
                            if (PlayerController.getPlayer(a).vibrationEnabled())
                            GamePadManager.vibrate((int)PlayerController.getPlayer(a).playerGamer.PlayerIndex, 0.4f, 0.2f, 0.4f, 0.2f);
                        }
                        deathSound = DrizzleGame.soundBank.GetCue("tree death");
                        deathSound.Play();
                    }
                    bAlive = false;
                    // A dead tree needs 20 water to come back, matching the revival test in water.
                    iTotalWater = -iAmountToGrow;
                    RobotController.resetTargets();
                    
            }
            // Runs after both branches; a dead tree's stage of -1 does not reach the top frame.
            if (iGrowthStage == sTree.getFrameCount() - 1)
            {
                if (!bFullyGrown)
                {
                    // The flag stops the reward from repeating when the top stage is set again,
                    // for example by further watering.
                    bFullyGrown = true;
                    //give lives to players
                    for (int a = 0; a < PlayerController.getPlayerCount(); a++)
                    {
                        // Each player gets 50 eco.
                        PlayerController.getPlayer(a).modifyEco(50);
                        if (PlayerController.getPlayer(a).vibrationEnabled()) GamePadManager.vibrate((int)PlayerController.getPlayer(a).playerGamer.PlayerIndex, 0.2f, 0.2f, 0.2f, 0.2f);
                    }
                    DrizzleGame.soundBank.PlayCue("Tree Spawning");
                    ParticleManager2D.maturityParticles.AddParticles(new Vector2(sTree.getPosition().X, sTree.getPosition().Y - (sTree.getHeight() * 0.75f)));
                    TreeController.addTree(false, false);
                }
            }
        }

        public int getGrowthStage()
        {
            return iGrowthStage;
        }

        public int getTotalGrowthStages()
        {
            //return total frames in the tree animation (stages - 1)
            return sTree.getFrameCount() - 1;
        }

        public bool isMature()
        {
            return (iGrowthStage >= sTree.getFrameCount() - 1);
        }

        public void water(int amount)
        {
            // Example: with 20 per stage, a total of 45 fails 45 < 20 and 45 < 40, then meets 45 <
            // 60, so the stage becomes 2.
            iTotalWater += amount;

            //if it's dead, bring it to life
            if (!bAlive)
                if (iTotalWater >= 0)
                {
                    // Revival sets stage 0 first, which emits growth particles because the stage
                    // rises from -1. The loop below may then raise the stage further.
                    bAlive = true;
                    setGrowthStage(0);
                }

            //check to see if it should grow
            for (int a = 0; a < sTree.getFrameCount(); a++)
            {
                // Picks the first stage whose upper bound is above the total. A total at or above
                // 20 times the frame count matches no stage and leaves the stage unchanged.
                if (iTotalWater < iAmountToGrow * (a + 1))
                {
                    setGrowthStage(a);
                    break;
                }
            }
        }

        public void damage()
        {
            // Drops one stage; from stage 0 this gives -1, which takes the death path in
            // setGrowthStage.
            setGrowthStage(iGrowthStage - 1);
            // Only a tree that is still alive has its water reset to the bottom of the new stage;
            // for example, stage 3 dropping to 2 gives 40. A tree that just died keeps -20.
            if (bAlive)
                iTotalWater = iAmountToGrow * iGrowthStage;

        }

        public bool checkPixelCollision(Sprite target)
        {
            // Collision tests always use the tree sprite, even while the seed is the one drawn.
            return Collision2D.PerPixelSprite(sTree, target);
        }

        public bool checkPixelCollision(AnimatedSprite target)
        {
            return Collision2D.PerPixelSprite(sTree, target);
        }

        public bool checkBoundCollision(Sprite target)
        {
            return Collision2D.SpriteCollision(sTree, target);
        }

        public bool checkBoundCollision(AnimatedSprite target)
        {
            return Collision2D.SpriteCollision(sTree, target);
        }

        public void render(SpriteBatch batch)
        {   
            if (bHighlighted)
            {
                // The colour is applied on every render, so clearing the highlight restores white
                // on the next draw.
                sTree.setColour(new Color(new Vector4(1.0f, 0.0f, 0.0f, 0.75f)));
                sSeed.setColour(new Color(new Vector4(1.0f, 0.0f, 0.0f, 0.75f)));
            }
            else
            {
                sTree.setColour(new Color(new Vector4(1.0f, 1.0f, 1.0f, 1.0f)));
                sSeed.setColour(new Color(new Vector4(1.0f, 1.0f, 1.0f, 1.0f)));
                
            }
            if (bAlive)
            {
                sTree.render(batch);
            }
            else
                sSeed.render(batch);
        }

        public int getHealth()
        {
            // Negative (-20) while the tree is dead.
            return iTotalWater;
        }

        public int getMaxHealth()
        {
            // Same value as a fully grown tree's starting water.
            return iAmountToGrow * (sTree.getFrameCount() - 1);
        }

    }
}
