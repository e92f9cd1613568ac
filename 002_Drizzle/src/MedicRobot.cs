/*
 * Drives one healing robot sprite that walks along the bottom margin. When it reaches the target
 * chosen from RobotController, it stops and heals it, then walks on until it leaves the screen and
 * deactivates itself. The robot starts inactive, so update and render do nothing until reset or
 * setActive(true) is called. update runs a two-state machine: Moving advances the sprite and
 * checks the target, and Action plays the heal animation, then returns to Moving with no target.
 */
using System;
using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public class MedicRobot
    {
        AnimatedSprite sRobot;
        bool bMovingLeft;
        int iMoveSpeed;
        /// <summary>
        /// Index passed to RobotController.getHarvy; -1 means no target.
        /// </summary>
        int iTarget;
        bool bActive;
        RobotState rState = RobotState.Moving;

        Microsoft.Xna.Framework.Audio.Cue playingSound;

        public MedicRobot()
        {
            sRobot = new AnimatedSprite();
        }

        public void stopEmitters()
        {
        }

        public void initialise(ExTexture image, bool facingleft)
        {
            bMovingLeft = facingleft;
            // Frames last 80 ms (0.08 s); Walk uses frames 0 to 7 and Heal uses 42 to 62.
            sRobot.initialise(image, false, 80.0f / 1000.0f);
            sRobot.addAnimation("Walk", 0, 7, 80.0f / 1000.0f, true, false);
            sRobot.addAnimation("Heal", 42, 62, 80.0f / 1000.0f, false, false);
            if (bMovingLeft)
            {
                // Both starting points lie one sprite width beyond the edge the robot enters from.
                sRobot.setPosition(GameHelper.getScreenWidth() + sRobot.getWidth(), GameHelper.MarginBottom);
            }
            else
            {
                sRobot.setPosition(-sRobot.getWidth(), GameHelper.MarginBottom);
            }
            iMoveSpeed = 250;
            // The pivot is at the bottom centre, so the position marks the robot's feet and the
            // heal distance is measured from that point.
            sRobot.setPivot(new Vector2(sRobot.getWidth() / 2, sRobot.getHeight()));
        }

        public void setState(RobotState state)
        {
            rState = state;
        }

        public RobotState getState()
        {
            return rState;
        }

        public AnimatedSprite getSprite()
        {
            return sRobot;
        }

        public void reset()
        {
            iTarget = -1;
            // Each reset reverses the previous direction, so passes alternate sides, and the robot
            // is placed at the screen edge rather than off it.
            bMovingLeft = !bMovingLeft;
            if (bMovingLeft)
            {
                sRobot.setPosition(GameHelper.getScreenWidth() - sRobot.getWidth(), GameHelper.MarginBottom);
            }
            else
            {
                sRobot.setPosition(0, GameHelper.MarginBottom);
            }
            rState = RobotState.Moving;
            bActive = true;
        }

        public void update(float time)
        {
            if (!bActive)
            {
                return;
            }
            switch (rState)
            {
                case RobotState.Moving:
                    {
                        sRobot.setCurrentAnimation("Walk");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }
                        // Deactivates once the pivot is more than one sprite width past either
                        // edge; e.g. with width 100 on a 1280-wide screen, X below -100 or above
                        // 1380.
                        if (sRobot.getPosition().X < -sRobot.getWidth() || sRobot.getPosition().X > GameHelper.getScreenWidth() + sRobot.getWidth())
                        {
                            bActive = false;
                            return;
                        }
                        if (iTarget != -1)
                        {
                            // A target already at full health is passed by without healing but
                            // stays set as the target.
                            if (RobotController.getHarvy(iTarget).getHealth() < RobotController.getHarvy(iTarget).getMaxHealth())
                            {
                                float fDistance = Vector2.Distance(RobotController.getHarvy(iTarget).getPosition(), sRobot.getPosition());
                                // Heals within half a sprite width; the break skips this frame's
                                // movement, and the robot stands still for the whole Action state.
                                if (fDistance < (sRobot.getWidth() / 2))
                                {
                                    rState = RobotState.Action;
                                    RobotController.getHarvy(iTarget).resetHealth();
                                    break;
                                }
                            }
                        }

                        if (bMovingLeft)
                        {
                            // Movement is scaled by time; e.g. 250 × 0.02 moves 5 pixels in one
                            // update.
                            sRobot.setPosition(sRobot.getPosition().X - iMoveSpeed * time, sRobot.getPosition().Y);
                        }
                        else
                        {
                            sRobot.setPosition(sRobot.getPosition().X + iMoveSpeed * time, sRobot.getPosition().Y);
                        }

                        break;
                    }
                case RobotState.Action:
                    {
                        sRobot.setCurrentAnimation("Heal");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }
                        if (sRobot.isAnimationFinished())
                        {
                            // Clearing the target means the next Moving frames skip the heal check
                            // entirely.
                            rState = RobotState.Moving;
                            iTarget = -1;
                        }
                        break;
                    }
                    

            }

            // Left-moving draws the texture unflipped and right-moving flips it, so the art faces
            // left.
            if (bMovingLeft)
            {
                sRobot.setEffect(SpriteEffects.None);
            }
            else
            {
                sRobot.setEffect(SpriteEffects.FlipHorizontally);
            }

            sRobot.update(time);

        }

        public void render()
        {
            if (!bActive)
            {
                return;
            }
            sRobot.render(DrizzleGame.spriteBatch);
        }

        public bool isActve()
        {
            return bActive;
        }

        public void setActive(bool value)
        {
            bActive = value;
        }

        public void setTarget(int id)
        {
            iTarget = id;
        }
    }
}
