/*
 * A flying enemy that chooses the fullest unclaimed bucket when it spawns, flies toward it, grabs
 * it once within 50 units, then carries it sideways off screen. After that the bucket is removed
 * and the monster deactivates. update drives a small state machine: Moving steers and carries, and
 * Action plays the grab animation before returning to Moving. Bucket indices are shared with
 * players, the flying robot and the other flying monsters, so targeting skips any bucket they hold
 * or target, and a grab clears the flying robot's target if it is the same bucket. initialise must
 * run before update, and once inactive, update does nothing.
 */
using System;
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Drizzle_Xbox_360
{
    public class FlyingMonster
    {
		private AnimatedSprite sMonster = new AnimatedSprite();

		/// <summary>
		/// Sets both the travel direction and whether the sprite is drawn flipped.
		/// </summary>
		private bool bMovingLeft = true;

		private bool bActive = true;

        private RobotState rState = RobotState.Moving;

		/// <summary>
		/// Index into BucketController of the bucket being chased; -1 means no target.
		/// </summary>
		private int iTargetBucket = -1;

		/// <summary>
		/// Index of the bucket being carried; -1 means empty-handed.
		/// </summary>
		private int iHoldingBucket = -1;

		/// <summary>
		/// Bucket position minus monster position at the moment of the grab, reapplied each frame
		/// so the bucket keeps the same place relative to the monster.
		/// </summary>
		private Vector2 vGrabOffset = Vector2.Zero;

        /// <summary>
        /// The target is chosen only here, once per spawn. The side of the screen it starts on sets
        /// the direction: with a width of 1280, a spawn at X 900 is past 640, so it flies left.
        /// </summary>
        public void initialise(ExTexture monster, Vector2 pos)
        {
			// Initialise sprite
			sMonster.initialise(monster, false, 0.08f);

			// Add animations to monster
			sMonster.addAnimation("Idle", 0, 0, 0.08f, true, false);
			sMonster.addAnimation("Flying", 14, 19, 0.08f, true, false);
			// Grab is the only animation added with false in the fifth argument, and the Action
			// state waits on isAnimationFinished for it.
			sMonster.addAnimation("Grab", 19, 23, 0.08f, false, false);
			sMonster.addAnimation("FlyingWithBucket", 27, 32, 0.08f, true, false);

			// Set sprite pivot to its centre and place it at the given position
			sMonster.setPivot(new Vector2(sMonster.getWidth() / 2, sMonster.getHeight() / 2));
			sMonster.setPosition(pos);

            // Calculate target bucket priority
            CalculateBucketPriority();
		
			// Store direction of movement
			if (pos.X > GameHelper.getScreenWidth() / 2)
			{
				bMovingLeft = true;
			}
			else
			{
				bMovingLeft = false;
			}
        }

		public bool isActive()
		{
			return bActive;
		}

        /// <summary>
        /// Lets outside code force a state, bypassing the transitions in update.
        /// </summary>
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
            return sMonster;
        }

        public void update(float time)
        {
            if(bActive)
            {
                switch(rState)
                {
                    case RobotState.Moving:
                    {
						// Update sprite animation
						if(iHoldingBucket == -1)
						{
							sMonster.setCurrentAnimation("Flying");
						}
						else
						{
							sMonster.setCurrentAnimation("FlyingWithBucket");
						}
						
						if(!sMonster.isPlaying())
						{
                            sMonster.play();
						}

                        // Move towards target bucket
                        if(iHoldingBucket == -1 && iTargetBucket != -1)
                        {
                            if(BucketController.getBucket(iTargetBucket).getPosition().X - sMonster.getPosition().X > 10)
                            {
                                bMovingLeft = false;
                            }
                            else if(BucketController.getBucket(iTargetBucket).getPosition().X - sMonster.getPosition().X < -10)
                            {
                                bMovingLeft = true;
                            }

                            if(BucketController.getBucket(iTargetBucket).getPosition().Y - sMonster.getPosition().Y > 10)
                            {
                                sMonster.setPosition(sMonster.getPosition().X, sMonster.getPosition().Y + 120.0f * time);
                            }
                            else if(BucketController.getBucket(iTargetBucket).getPosition().Y - sMonster.getPosition().Y < -10)
                            {
                                sMonster.setPosition(sMonster.getPosition().X, sMonster.getPosition().Y - 120.0f * time);
                            }

                            // If target bucket in range
                            if(Vector2.Distance(BucketController.getBucket(iTargetBucket).getPosition(), sMonster.getPosition()) < 50)
                            {
                                vGrabOffset = BucketController.getBucket(iTargetBucket).getPosition() - sMonster.getPosition();
                                BucketController.getBucket(iTargetBucket).setEvilRobotGrabbed(true);
                                rState = RobotState.Action;
                                iHoldingBucket = iTargetBucket;
                                iTargetBucket = -1;
                                // Stops the flying robot from continuing toward a bucket the
                                // monster now carries.
                                if (iHoldingBucket == RobotController.getFlying().getTargetBucket())
                                {
                                    RobotController.getFlying().resetBucket();
                                }
                            }
                            else if(bMovingLeft == true)
                            {
                                sMonster.setPosition(sMonster.getPosition().X - 250.0f * time, sMonster.getPosition().Y);
                            }
                            else
                            {
                                sMonster.setPosition(sMonster.getPosition().X + 250.0f * time, sMonster.getPosition().Y);
                            }
                        }

                        // If holding a bucket or without a target, move horizontally out of scene
						if(iHoldingBucket != -1 || iTargetBucket == -1)
						{
							if(bMovingLeft == true)
							{
								sMonster.setPosition(sMonster.getPosition().X - 250.0f * time, sMonster.getPosition().Y);
							}
							else
							{
								sMonster.setPosition(sMonster.getPosition().X + 250.0f * time, sMonster.getPosition().Y);
							}

							// Move bucket along
							if(iHoldingBucket != -1 && BucketController.getBucket(iHoldingBucket) != null && BucketController.getBucket(iHoldingBucket).getEvilRobotGrabbed() != false)
							{
								BucketController.getBucket(iHoldingBucket).setPosition(sMonster.getPosition() + vGrabOffset);
							}
							else if(iHoldingBucket != -1)
							{
								iHoldingBucket = -1;
							}
						}
                        break;
                    }

                    // While the grab animation plays, neither the monster nor the held bucket
                    // moves. Movement resumes in Moving once the animation finishes.
                    case RobotState.Action:
                    {
                        // Update sprite animation
                        sMonster.setCurrentAnimation("Grab");
                        
                        if(!sMonster.isPlaying())
                        {
                            sMonster.play();
                        }

                        if(sMonster.isAnimationFinished())
                        {
                            rState = RobotState.Moving;
                        }

						break;
					}
				}

				// Update grabbed bucket position
				if(iHoldingBucket != -1)
				{
					Bucket bucket = BucketController.getBucket(iHoldingBucket);
					if(bucket != null)
					{
						if(bucket.getPosition().X < -200.0f || bucket.getPosition().X > GameHelper.getScreenWidth() + 200.0f)
						{
							// safeRemove moves on the bucket indices that the hands, the flying robot and the monsters hold
							BucketController.safeRemove(iHoldingBucket);
							bActive = false;
						}
					}
				}
				else if((bMovingLeft == true && sMonster.getPosition().X < -200) || (bMovingLeft == false && sMonster.getPosition().X > GameHelper.getScreenWidth() + 200))
				{
					bActive = false;
				}

                // Update sprite orientation
                if(bMovingLeft == true)
                {
                    sMonster.setEffect(SpriteEffects.FlipHorizontally);
                }
                else
                {
                    sMonster.setEffect(SpriteEffects.None);
                }

				// Update sprite
				sMonster.update(time);
			}
        }

        public void render()
        {
			// Draw sprite
			sMonster.render(DrizzleGame.spriteBatch);
        }

        public Vector2 getPosition()
        {
			return sMonster.getPosition();
        }

		public int getGrabbedBucket()
		{
			return iHoldingBucket;
		}

		public void setGrabbedBucket(int grabbed)
		{
			iHoldingBucket = grabbed;
		}
		
		public int getTargetBucket()
		{
			return iTargetBucket;
		}

		public void setTargetBucket(int target)
		{			
			iTargetBucket = target;
		}

        /// <summary>
        /// Picks the bucket with the highest current load among those not grabbed by a player, not
        /// targeted or grabbed by any flying monster, and not grabbed by the flying robot. topLoad
        /// starts at -1, so an empty bucket can still be chosen, and the strict comparison keeps
        /// the lower index on ties. For loads [3,7,7] with bucket 1 held by a player, bucket 2
        /// wins. iTargetBucket is cleared first, so this monster's own earlier target never
        /// excludes a bucket.
        /// </summary>
        private void CalculateBucketPriority()
        {
            iTargetBucket = -1;

            int topLoad = -1;

            for (int i = 0; i < BucketController.getBucketCount(); ++i)
            {
                bool skip = false;
                for (int j = 0; j < PlayerController.getPlayerCount(); ++j)
                {
                    if(PlayerController.getPlayer(j) != null && PlayerController.getPlayer(j).getGrabbedBucket() == i)
                    {
                        skip = true;
                        break;
                    }
                }
                for (int j = 0; j < MonsterController.getFlyingMonsterCount(); ++j)
                {
                    if (MonsterController.getFlyingMonster(j).getTargetBucket() == i || MonsterController.getFlyingMonster(j).getGrabbedBucket() == i)
                    {
                        skip = true;
                        break;
                    }
                }
                if (RobotController.getFlying().getGrabbedBucket() == i)
                {
                    skip = true;
                }
                if (!skip && topLoad < BucketController.getBucket(i).getCurrentLoad())
                {
                    topLoad = BucketController.getBucket(i).getCurrentLoad();
                    iTargetBucket = i;
                }
            }
        }

        /// <summary>
        /// Clears the grabbed flag before dropping the index, so the bucket stops following. With
        /// no target left, the next Moving update sends the monster straight off screen.
        /// </summary>
        public void resetBucket()
        {
			// Reset current bucket priority
			if(iHoldingBucket != -1)
			{
				BucketController.getBucket(iHoldingBucket).setEvilRobotGrabbed(false);
				iHoldingBucket = -1;
			}
			if(iTargetBucket != -1)
			{
				iTargetBucket = -1;
			}
        }
    }
}
