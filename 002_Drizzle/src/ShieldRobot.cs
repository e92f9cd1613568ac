/*
 * Drives a ground robot that walks along the bottom margin from just outside one edge. When it
 * reaches an assigned tree it plays a deploy animation, turns that tree's shield on through
 * ShieldController, and walks on with its no-shield animation until it leaves the screen. update
 * runs the Moving and Action states and emits dust and leaf particles at the robot's position
 * every 0.125 seconds while walking. The tree comes from outside through setTargetTree, and
 * without one the robot just crosses the screen. initialise alone leaves it inactive; each reset
 * flips the entry side and activates it.
 */
using System;
using Microsoft.Xna.Framework;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class ShieldRobot
    {
        AnimatedSprite sRobot;
        RobotState rState = RobotState.Moving;

        bool bMovingLeft;
        int iMoveSpeed;
        bool bActive;
        Microsoft.Xna.Framework.Audio.Cue playingSound;

        /// <summary>
        /// Each particle system is sized 20. Both update on every active frame, even during Action,
        /// so existing particles keep moving.
        /// </summary>
        DustParticleSystem dustParticles = new DustParticleSystem(20);
        LeafParticleSystem leafParticles = new LeafParticleSystem(20);

        int iTargetTree;
        bool placedShield;
        float fEmitTimer;
        /// <summary>
        /// Seconds between particle bursts while walking. fEmitTimer collects elapsed time toward
        /// it.
        /// </summary>
        float fEmitDelay = 0.125f;

        public ShieldRobot()
        {
            sRobot = new AnimatedSprite();
        }
        public void initialise(ExTexture image, bool facingleft)
        {
            bMovingLeft = facingleft;
            sRobot.initialise(image, false, 0.08f);
            sRobot.addAnimation("Walk", 0, 5, 0.08f, true, false);
            sRobot.addAnimation("WalkNoShield", 30, 34, 0.08f, true, false);
            sRobot.addAnimation("Deploy", 60, 74, 0.08f, false, false);
            if (bMovingLeft)
            {
                sRobot.setPosition(GameHelper.getScreenWidth() + sRobot.getWidth(), GameHelper.MarginBottom);
            }
            else
            {
                sRobot.setPosition(-sRobot.getWidth(), GameHelper.MarginBottom);
            }
            iMoveSpeed = 350;
            iTargetTree = -1;
            dustParticles.Initialize();
            leafParticles.Initialize();

            // The pivot is at bottom centre, so a position on MarginBottom puts the robot's feet
            // on that line, and tree distance is measured from there.
            sRobot.setPivot(new Vector2(sRobot.getWidth()/2, sRobot.getHeight()));
        }

        public void setState(RobotState state) { rState = state; }
        public RobotState getState() { return rState; }

        public AnimatedSprite getSprite() { return sRobot; }

        public void reset()
        {
            bActive = true;
            // Flipping before placing makes successive resets alternate the entry side.
            bMovingLeft = !bMovingLeft;
            if (bMovingLeft)
            {
                sRobot.setPosition(GameHelper.getScreenWidth() + sRobot.getWidth(), GameHelper.MarginBottom);
            }
            else
            {
                sRobot.setPosition(-sRobot.getWidth(), GameHelper.MarginBottom);
            }
            rState = RobotState.Moving;
            iTargetTree = -1;
            // Cleared so the next run walks with the shielded animation and can deploy again.
            placedShield = false;
        }

        public void setTargetTree(int tree) { iTargetTree = tree; }
        public int getTargetTree() { return iTargetTree; }

        public void update(float time)
        {
            if (!bActive)
            {
                return;
            }

            dustParticles.Update(DrizzleGame.time);
            leafParticles.Update(DrizzleGame.time);

            dustParticles.flipDirection(bMovingLeft);
            leafParticles.flipDirection(bMovingLeft);

            switch (rState)
            {
                case RobotState.Moving:
                    if (placedShield)
                    {
                        sRobot.setCurrentAnimation("WalkNoShield");
                    }
                    else
                    {
                        sRobot.setCurrentAnimation("Walk");
                    }
                    if (!sRobot.isPlaying())
                    {
                        sRobot.play();
                    }
                    //The robot is off the screen, so remove it.
                    if (sRobot.getPosition().X < -sRobot.getWidth() || sRobot.getPosition().X > GameHelper.getScreenWidth() + sRobot.getWidth())
                    {
                        bActive = false;
                        return;
                    }

                    //See if it has made it to the targeted tree yet.
                    if (iTargetTree != -1)
                    {
                        if (TreeController.getTree(iTargetTree) != null)
                        {
                            float distance = Vector2.Distance(TreeController.getTree(iTargetTree).getPosition(), sRobot.getPosition());
                            if (distance < sRobot.getWidth()/2)
                            {
                                rState = RobotState.Action;
                                break;
                            }
                        }
                    }

                    if (bMovingLeft)
                    {
                        sRobot.setPosition(sRobot.getPosition().X - iMoveSpeed * time, sRobot.getPosition().Y);
                    }
                    else
                    {
                        sRobot.setPosition(sRobot.getPosition().X + iMoveSpeed * time, sRobot.getPosition().Y);
                    }

                    // The timer restarts at 0 and drops any excess. Example: at 60 frames per
                    // second (time about 0.0167), 7 frames reach only about 0.117, so a burst
                    // comes every 8th frame.
                    fEmitTimer += time;
                    if (fEmitTimer >= fEmitDelay)
                    {
                        fEmitTimer = 0;
                        dustParticles.AddParticles(sRobot.getPosition());
                        leafParticles.AddParticles(sRobot.getPosition());
                    }
                    break;

                case RobotState.Action:
                    sRobot.setCurrentAnimation("Deploy");
                    if (!sRobot.isPlaying()) { sRobot.play(); }
                    // When the deploy finishes, the tree's shield is switched on, the shield is
                    // marked as placed and the target is cleared, so the robot walks on instead of
                    // deploying again.
                    if (sRobot.isAnimationFinished())
                    {
                        rState = RobotState.Moving;
                        ShieldController.setActive(iTargetTree, true);
                        placedShield = true;
                        iTargetTree = -1;
                    }
                    break;
                // No behaviour here, so in this state the robot stands still while its animation
                // keeps updating.
                case RobotState.Action2:
                    break;
            }

            // Moving left draws the sprite unflipped and moving right flips it, matching the
            // flying robot.
            if (bMovingLeft)
            {
                sRobot.setEffect(Microsoft.Xna.Framework.Graphics.SpriteEffects.None);
            }
            else
            {
                sRobot.setEffect(Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally);
            }
            sRobot.update(time);
        }

        public void render()
        {
            if (!bActive)
            {
                return;
            }
            // Particles draw behind the robot, with leaves before dust.
            leafParticles.Draw();
            dustParticles.Draw();
            sRobot.render(DrizzleGame.spriteBatch);
        }

        public bool isActve() { return bActive; }
        public void setActive(bool value) { bActive = value; }
    }

}
