/*
 * Drives a flying robot that enters past one screen edge at mid-height, picks the nearest full
 * bucket that no player holds, flies to it and grabs it, then carries it toward the deposit point
 * for that bucket's colour. update runs a two-state machine: Moving steers toward the current
 * target (none, bucket, deposit or exit), and Action plays the grab animation and then switches
 * the target to Deposit. Grabbing marks the bucket as robot-grabbed in BucketController and clears
 * a flying monster's claim on it. If that flag is cleared, the robot drops the bucket and heads
 * out, and it goes inactive 200 pixels past the edge it is flying toward. initialise alone leaves
 * it inactive; reset activates it.
 */
using System;
using Microsoft.Xna.Framework;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class FlyingRobot
    {
        /// <summary>
        /// Where the robot heads while Moving. None and Exit both mean flying straight on in the
        /// current direction.
        /// </summary>
        public enum RobotTarget
        {
            None,
            Bucket,
            Deposit,
            Exit,
        };

        AnimatedSprite sRobot = new AnimatedSprite();

        bool bActive;
        bool bMovingLeft = true; //Always start moving left

        RobotState rState;
        RobotTarget target;

        /// <summary>
        /// Indices into BucketController, with -1 meaning no bucket. iTargetDeposit indexes
        /// vDeposits instead.
        /// </summary>
        int iTargetBucket = -1;
        int iHoldingBucket = -1;
        int iTargetDeposit = -1;

        public RobotTarget getTarget() { return target; }

        /// <summary>
        /// Robot-to-bucket offset and facing, both captured at the moment of grabbing, so the
        /// carried bucket can be mirrored when the robot turns.
        /// </summary>
        Vector2 vGrabOffset = Vector2.Zero;
        bool bGrabbedMovingLeft = true;

        /// <summary>
        /// Horizontal speed in pixels per second. Vertical steering uses iMovementSpeed / 2, which
        /// is integer division, so it is 187 rather than 187.5.
        /// </summary>
        int iMovementSpeed = 375;

        Vector2[] vDeposits = new Vector2[4];  //Colours are starting at 1 = red
        public FlyingRobot() { }

        public void initialise(ExTexture flying, bool movingLeft)
        {
            sRobot.initialise(flying, false, 0.08f);
            sRobot.addAnimation("Flying", 5, 9, 0.08f, true, false);
            sRobot.addAnimation("FlyingWithBucket", 15, 20, 0.08f, true, false);
            sRobot.addAnimation("Grab", 10, 14, 0.08f, false, false);
            // The pivot is at the centre, so positions and the 50-pixel grab distance are measured
            // from the robot's middle.
            sRobot.setPivot(new Vector2(sRobot.getWidth() / 2, sRobot.getHeight() / 2));
            bMovingLeft = movingLeft;
            // Starts one sprite width outside the edge opposite its direction of travel: the right
            // edge when moving left, the left edge when moving right.
            if (bMovingLeft)
            {
                sRobot.setPosition(GameHelper.getScreenWidth() + sRobot.getWidth(), GameHelper.getScreenHeight() / 2f);
            }
            else
            {
                sRobot.setPosition(-sRobot.getWidth(), GameHelper.getScreenHeight() / 2f);
            }

            rState = RobotState.Moving;

            // Slot order must match the bucket colour value minus one, which is how iTargetDeposit
            // is computed when a bucket is grabbed.
            vDeposits[3]    = Level.getBlueDepositPosition();
            vDeposits[1]    = Level.getGreenDepositPosition();
            vDeposits[0]    = Level.getRedDepositPosition();
            vDeposits[2]    = Level.getYellowDepositPosition();

            // If no full unheld bucket exists, target stays None and the robot just crosses the
            // screen.
            CalculateBucketPriority();
        }

        public bool isActive() { return bActive; }

        public void setState(RobotState state) { rState = state; }
        public RobotState getState() { return rState; }

        public void reset()
        {
            //Reset here...
            iTargetBucket = -1;
            iHoldingBucket = -1;

            // Each reset flips the side, so successive runs alternate between entering from the
            // right and from the left.
            bMovingLeft = !bMovingLeft;
            if (bMovingLeft)
            {
                sRobot.setPosition(GameHelper.getScreenWidth() + sRobot.getWidth(), GameHelper.getScreenHeight() / 2f);
            }
            else
            {
                sRobot.setPosition(-sRobot.getWidth(), GameHelper.getScreenHeight() / 2f);
            }

            rState = RobotState.Moving;

            // Target must be cleared before CalculateBucketPriority, which returns early without
            // picking a bucket if the previous run ended on Exit.
            target = RobotTarget.None;
            CalculateBucketPriority();
            bActive = true;
        }

        public AnimatedSprite getSprite() { return sRobot; }

        public void update(float time)
        {
            if (!bActive)
            {
                return;
            }
            switch (rState)
            {
                case RobotState.Moving:
                    // The carrying animation is chosen whenever a bucket is held, including the
                    // first frame after the grab animation ends.
                    if (iHoldingBucket == -1)
                    {
                        sRobot.setCurrentAnimation("Flying");
                    }
                    else
                    {
                        sRobot.setCurrentAnimation("FlyingWithBucket");
                    }
                    if (!sRobot.isPlaying()) { sRobot.play(); }

                    switch (target)
                    {
                        // The robot flies straight in these cases, and the off-screen check after
                        // the switch deactivates it.
                        case RobotTarget.None:
                        case RobotTarget.Exit:
                            if (bMovingLeft)
                            {
                                sRobot.setPosition(sRobot.getPosition().X - iMovementSpeed * time, sRobot.getPosition().Y);
                            }
                            else
                            {
                                sRobot.setPosition(sRobot.getPosition().X + iMovementSpeed * time, sRobot.getPosition().Y);
                            }
                            break;
                        case RobotTarget.Bucket:
                            // The target can be cleared from outside through setTargetBucket or
                            // resetBucket. The robot then re-picks a bucket and falls back to
                            // straight flight if none is left.
                            if (iTargetBucket == -1)
                            {
                                CalculateBucketPriority();
                                if (iTargetBucket == -1)
                                {
                                    target = RobotTarget.None;
                                    break;
                                }
                            }

                            // Each axis is steered separately with a 10-pixel dead zone, and
                            // horizontal movement also sets the facing. Example: a bucket 30
                            // pixels to the right moves the robot right and sets bMovingLeft to
                            // false, while one 5 pixels away leaves X unchanged.
                            if (BucketController.getBucket(iTargetBucket).getPosition().X - sRobot.getPosition().X > 10)
                            {
                                sRobot.setPosition(sRobot.getPosition().X + iMovementSpeed * time, sRobot.getPosition().Y);
                                bMovingLeft = false;
                            }
                            else if (BucketController.getBucket(iTargetBucket).getPosition().X - sRobot.getPosition().X < -10)
                            {
                                sRobot.setPosition(sRobot.getPosition().X - iMovementSpeed * time, sRobot.getPosition().Y);
                                bMovingLeft = true;
                            }

                            // Vertical movement uses half the horizontal speed.
                            if (BucketController.getBucket(iTargetBucket).getPosition().Y - sRobot.getPosition().Y > 10)
                            {
                                sRobot.setPosition(sRobot.getPosition().X, sRobot.getPosition().Y + iMovementSpeed /2 * time);
                            }
                            else if (BucketController.getBucket(iTargetBucket).getPosition().Y - sRobot.getPosition().Y < -10)
                            {
                                sRobot.setPosition(sRobot.getPosition().X, sRobot.getPosition().Y - iMovementSpeed / 2 * time);
                            }

                            //Grab it!
                            if (Vector2.Distance(BucketController.getBucket(iTargetBucket).getPosition(), sRobot.getPosition()) < 50)
                            {
                                // Within 50 pixels, the current offset is recorded so the bucket
                                // keeps its position relative to the robot while carried.
                                vGrabOffset = BucketController.getBucket(iTargetBucket).getPosition() - sRobot.getPosition();
                                BucketController.getBucket(iTargetBucket).setRobotGrabbed(true);
                                rState = RobotState.Action;
                                iHoldingBucket = iTargetBucket;
                                // The deposit slot is the bucket colour value minus one.
                                // iTargetBucket is cleared because the bucket is now held rather
                                // than targeted.
                                iTargetDeposit = (int)BucketController.getBucket(iTargetBucket).getBucketColour() - 1;
                                iTargetBucket = -1;
                                bGrabbedMovingLeft = bMovingLeft;

                                // Only the first flying monster that targets or holds this bucket
                                // is released, because of the break, so that it stops chasing the
                                // bucket.
                                for (int i = 0; i < MonsterController.getFlyingMonsterCount(); i++)
                                {
                                    if (MonsterController.getFlyingMonster(i).getTargetBucket() == iHoldingBucket ||
                                        MonsterController.getFlyingMonster(i).getGrabbedBucket() == iHoldingBucket)
                                    {
                                        MonsterController.getFlyingMonster(i).resetBucket();
                                        break;
                                    }
                                }
                            }
                            break;
                        case RobotTarget.Deposit:
                            // A held bucket is dropped from this robot if it no longer exists or
                            // its robot-grabbed flag has been cleared elsewhere, and the robot
                            // then switches to Exit.
                            if (iHoldingBucket != -1)
                            {
                                if (BucketController.getBucket(iHoldingBucket) == null || !BucketController.getBucket(iHoldingBucket).getRobotGrabbed())
                                {
                                    iHoldingBucket = -1;
                                }
                            }

                            if (iHoldingBucket == -1)
                            {
                                target = RobotTarget.Exit;
                            }
                            else
                            {
                                // Same dead-zone steering as for buckets, now toward the deposit
                                // point for the bucket's colour.
                                if (vDeposits[iTargetDeposit].X - sRobot.getPosition().X > 10)
                                {
                                    sRobot.setPosition(sRobot.getPosition().X + iMovementSpeed * time, sRobot.getPosition().Y);
                                    bMovingLeft = false;
                                }
                                else if (vDeposits[iTargetDeposit].X - sRobot.getPosition().X < -10)
                                {
                                    sRobot.setPosition(sRobot.getPosition().X - iMovementSpeed * time, sRobot.getPosition().Y);
                                    bMovingLeft = true;
                                }

                                if (vDeposits[iTargetDeposit].Y - sRobot.getPosition().Y > 10)
                                {
                                    sRobot.setPosition(sRobot.getPosition().X, sRobot.getPosition().Y + iMovementSpeed / 2* time);
                                }
                                else if (vDeposits[iTargetDeposit].Y - sRobot.getPosition().Y < -10)
                                {
                                    sRobot.setPosition(sRobot.getPosition().X, sRobot.getPosition().Y - iMovementSpeed / 2 * time);
                                }

                                // The X of the grab offset is mirrored when the current facing
                                // differs from the facing at grab time. Example: grabbed while
                                // moving left with offset (-20, 10), now moving right, the bucket
                                // is placed at robot + (20, 10).
                                if (bMovingLeft)
                                {
                                    if (bGrabbedMovingLeft)
                                    {
                                        BucketController.getBucket(iHoldingBucket).setPosition(sRobot.getPosition() + vGrabOffset);
                                    }
                                    else
                                    {
                                        BucketController.getBucket(iHoldingBucket).setPosition(sRobot.getPosition() + new Vector2(vGrabOffset.X * -1, vGrabOffset.Y));
                                    }
                                }
                                else
                                {
                                    if (bGrabbedMovingLeft)
                                    {
                                        BucketController.getBucket(iHoldingBucket).setPosition(sRobot.getPosition() + new Vector2(vGrabOffset.X * -1, vGrabOffset.Y));
                                    }
                                    else
                                    {
                                        BucketController.getBucket(iHoldingBucket).setPosition(sRobot.getPosition() + vGrabOffset);
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case RobotState.Action:
                    // The robot holds still while Grab plays. When the animation finishes, Moving
                    // resumes with Deposit as the target.
                    sRobot.setCurrentAnimation("Grab");
                    if (!sRobot.isPlaying()) { sRobot.play(); }
                    if (sRobot.isAnimationFinished())
                    {
                        rState = RobotState.Moving;
                        target = RobotTarget.Deposit;
                    }
                    break;
            }

            // && binds tighter than ||, so each edge is tested only for the matching facing, 200
            // pixels beyond the screen.
            if (bMovingLeft && sRobot.getPosition().X < -200 || !bMovingLeft && sRobot.getPosition().X > GameHelper.getScreenWidth() + 200)
            {
                bActive = false;
            }

            // Moving left draws the sprite unflipped and moving right flips it, so the art faces
            // left.
            if (bMovingLeft)
            {
                sRobot.setEffect(Microsoft.Xna.Framework.Graphics.SpriteEffects.None);
            }
            else
            {
                sRobot.setEffect(Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally);
            }
            // The animation advances after the state logic, so it plays the animation chosen this
            // frame.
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

        public Vector2 getPosition() 
        {
            return sRobot.getPosition();
        }

        public int getGrabbedBucket() { return iHoldingBucket; }
        public void setGrabbedBucket(int grabbed) { iHoldingBucket = grabbed; }
        public int getTargetBucket() { return iTargetBucket; }
        public void setTargetBucket(int target) { iTargetBucket = target; }

        /// <summary>
        /// Picks the full bucket nearest the robot, by straight-line distance, that no player is
        /// holding, and sets target to Bucket if one is found. Otherwise target keeps its old
        /// value. On a tie the lower index wins, because only a strictly smaller distance replaces
        /// the choice.
        /// </summary>
        private void CalculateBucketPriority()
        {
            iTargetBucket = -1;

            //If this robot is meant to be exiting then don't give it anything to grab.
            if (target == RobotTarget.Exit)
            {
                return;
            }

            float lowestDistance = float.MaxValue;
            for (int i = 0; i < BucketController.getBucketCount(); i++)
            {
                if (BucketController.getBucket(i).isFull())
                {
                    //Check this bucket is not being grabbed by a player.
                    bool playerGrabbing = false;
                    for (int p = 0; p < PlayerController.getPlayerCount(); p++)
                    {
                        // Null player slots are skipped.
                        if (PlayerController.getPlayer(p) != null && PlayerController.getPlayer(p).getGrabbedBucket() == i)
                        {
                            playerGrabbing = true;
                            break;
                        }
                    }

                    if (!playerGrabbing)
                    {
                        float distance = Vector2.Distance(BucketController.getBucket(i).getPosition(), sRobot.getPosition());
                        if (distance < lowestDistance)
                        {
                            lowestDistance = distance;
                            iTargetBucket = i;
                        }
                    }
                }
            }

            if (iTargetBucket != -1)
            {
                target = RobotTarget.Bucket;
            }
        }

        /// <summary>
        /// Clears the robot-grabbed flag on any held bucket and looks for another one. A robot left
        /// on Deposit with nothing held switches to Exit on its next update.
        /// </summary>
        public void resetBucket()
        {
            if (iHoldingBucket != -1)
            {
                BucketController.getBucket(iHoldingBucket).setRobotGrabbed(false);
                iHoldingBucket = -1;
            }

            CalculateBucketPriority();
        }
    }
}
