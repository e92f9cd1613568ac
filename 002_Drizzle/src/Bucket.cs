using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;
using Microsoft.Xna.Framework.Audio;

namespace Drizzle_Xbox_360
{
    //This class seems rather heavy this time round, however it's only doing it's job of managing each bucket - from rendering our background & water levels,
    //to creating the unique "bobbing" motion and updating health for gameplay mechanics.
    //One thing to note is that as of the 6 player revision we now have separate health bars per bucket.
    public class Bucket
    {

    #region Properties

        SynoRel.Sprite sBackground;
        SynoRel.Sprite sHealthBar;
        SynoRel.Sprite sWaterLevel;

        Vector2 vPosition;

        CloudColour bucketColour;

        int iCurrentLoad;
        int iCapacity;

        int iHealth = 100;
        int iMaxHealth = 100;

        //mini bobbing motions
        float fBob;
        Vector2 vBob;

        //variable to control larger bobbing effect "amplitude"
        float fBobSize;

        //dedicated variables for our sounds - we only want this to trigger once per bucket
        Microsoft.Xna.Framework.Audio.Cue fullBucket;

        /// <summary>
        /// -1 means no player owns the bucket.
        /// </summary>
        int iOwner = -1;

        //glow and particle emission state
        SynoRel.Sprite sGlow;
        bool bFadeOut;
        float fGlowAmount;
        float fEmitTimer;
        /// <summary>
        /// One particle every 0.25 s while updating.
        /// </summary>
        float fEmitDelay = 0.25f;

        bool bRobotGrabbed;
        bool bEvilRobotGrabbed;

    #endregion

        public Bucket()
        {
            sBackground = new SynoRel.Sprite();
            sHealthBar = new SynoRel.Sprite();
            sWaterLevel = new SynoRel.Sprite();
            sGlow = new SynoRel.Sprite();
            
            
            bucketColour = CloudColour.Blue;
            vPosition = Vector2.Zero;

            iCapacity = 20;

            fBobSize = 12f;
            // The bob starts 0.8 rad into its cosine cycle.
            fBob = 0.8f;
        }

        //initialise our Bucket with the common bucket texture, the common hp texture, colour specific water texture, the spawn position, and the clouds colour.
        public void initialise(ExTexture texture, Texture2D hp, Texture2D water, Vector2 pos, CloudColour colour)
        {
            sBackground.initialise(texture);
            sBackground.setPivot(new Vector2(sBackground.getWidth() / 2, sBackground.getHeight() / 2));
             
            sHealthBar.initialise(hp);

            sWaterLevel.initialise(water);
            sWaterLevel.setPivot(new Vector2(sWaterLevel.getWidth() / 2, sWaterLevel.getHeight() / 2));
            
            vPosition = pos;
            sBackground.setPosition(vPosition);

            bucketColour = colour;

            sGlow.initialise(ContentLoader.getTexture("BucketGlow"));
            sGlow.setPivot(new Vector2(sGlow.getWidth() / 2, sGlow.getHeight() / 2));
            sGlow.setPosition(vPosition);


            //tint the glow to match the bucket colour
            switch (bucketColour)
            {
                case CloudColour.Red: { sGlow.setColour(Color.Red); break; }
                case CloudColour.Green: { sGlow.setColour(Color.Green); break; }
                case CloudColour.Yellow: { sGlow.setColour(Color.Yellow); break; }
                case CloudColour.Blue: { sGlow.setColour(Color.Blue); break; }
            }

            //set our capacity
            iCapacity = 20;
        }

        //sets our position manually
        public void setPosition(Vector2 pos)
        {
            vPosition = pos;
        }

        //sets the owner of the bucket - this owner id is used to determine the player who control the bucket, given that we cannot pre-determine the position index within our bucket list this is the safest route to
        //take (apart from modifying each players bucket index on each bucket change)
        public void setOwner(int id)
        {
            iOwner = id;
        }

        //returns the owner (player) within the player controller a bucket belongs to
        public int getOwner()
        {
            return iOwner;
        }

        //returns the bucket position
        public Vector2 getPosition()
        {
            return vPosition;
        }

        //returns the bucket background sprite
        public SynoRel.Sprite getBackground()
        {
            return sBackground;
        }

        //render our bucket and all associated sprites
        public void render(SpriteBatch batch)
        {
            //if at capacity, render the glowing effect
            if (iCurrentLoad == iCapacity)
            {
                // The glow is drawn only when full. Its alpha comes from fGlowAmount, which update
                // moves between 0 and 1 at one unit per second.
                sGlow.setPosition(vPosition - vBob);

                //adjust the alpha channel through vector 4 so we achieve a fading in / out effect for the capacity signalling effect
                Vector4 adjustGlow = sGlow.getColour().ToVector4();
                // fGlowAmount can be a frame's step outside 0 to 1 before it turns around.
                adjustGlow.W = fGlowAmount;
                sGlow.setColour(new Color(adjustGlow));

                sGlow.render(DrizzleGame.spriteBatch);
            }

            //Determine our "partial source rectangle".
            //We don't want just the whole image, we want it to appear as if it is "shoveled in" the bucket.
            //This means we only draw the top x% of the texture dependent upon capacity.

            float fQuantity = (float)iCurrentLoad / iCapacity;
            // Example: load 10 of 20 with a 100 px source shows 50 px, starting 50 px down, so the
            // lower half of the texture is drawn. A capacity of 0 would divide by zero.
            int iHeight = (int)(sWaterLevel.getSource().Height * fQuantity); //amount to display in pixels
            int iYOffSet = sWaterLevel.getSource().Height - iHeight; //increases as our water level lowers - we need this to be the base as we work downwards

            //the source rectangle with our offset applied
            Rectangle cur = new Rectangle(0, iYOffSet, sWaterLevel.getSource().Width, iHeight);

            //set our position and render it as normal.
            sWaterLevel.setPosition((int)vPosition.X + 4, (int)vPosition.Y - 13 - (int)vBob.Y);
            // Water is drawn before the bucket sprite so the bucket frame covers it.
            sWaterLevel.render(batch, cur);


            //again with our main background - set position and render as usual
            sBackground.setPosition(vPosition - vBob);
            sBackground.render(batch);

            
            //our hp

            fQuantity = (float)iHealth / iMaxHealth;
            // Same cut as the water, by health / iMaxHealth.
            iHeight = (int)(sHealthBar.getSource().Height * fQuantity); //amount to display in pixels
            iYOffSet = sHealthBar.getSource().Height - iHeight; //increases as our health lowers - we need this to be the base as we work

            cur = new Rectangle(0, iYOffSet, sHealthBar.getSource().Width, iHeight);

            // The health bar sits at the bucket's right edge, aligned with its top.
            sHealthBar.setPosition((int)vPosition.X + sBackground.getWidth() / 2, (int)vPosition.Y - (int)vBob.Y - sBackground.getHeight() / 2);
            sHealthBar.render(batch, cur);
        }

        //add a single drop (of water) to the bucket - this is also where we fire off our full bucket sound
        public void addDrop()
        {
            // Load stops at capacity, but every extra drop still runs the full-bucket branch
            // below.
            if(iCurrentLoad < iCapacity)
            {
                iCurrentLoad++;
            }

            //if we've just fired our last drop, check to see if we have access to a robot (and it's activated, has no current target and no current grab)
            //we just need to set it's target properly so it can fly to the bucket and interact with it
            if (iCurrentLoad == iCapacity)
            {
                //we do this check so that we don't get a sound overlap constantly which would be dreadful to the player
                if (fullBucket == null || fullBucket.IsStopped)
                {
                    // GetCue gives a new cue each time; the reference is kept so IsStopped can
                    // stop the sound overlapping.
                    fullBucket = DrizzleGame.soundBank.GetCue("Full Bucket");
                    fullBucket.Play();
                }

                // The flying robot is redirected only if it is active, has no target and holds no
                // bucket.
                if (RobotController.getFlying().isActive() && RobotController.getFlying().getTargetBucket() == -1 && RobotController.getFlying().getGrabbedBucket() == -1)
                {
                    RobotController.getFlying().resetBucket();
                }
            }
        }

        //returns the current load of our bucket
        public int getCurrentLoad() { return iCurrentLoad; }

        //returns the capacity of our bucket (in drops)
        public int getCapacity() { return iCapacity; }


        public int getHealth() { return iHealth; }

        public CloudColour getBucketColour() { return bucketColour; }
        
        //returns the value of a bucket - every bucket is currently worth the same
        public int getBucketValue()
        {
            return 1; 
        }


        //used to modify health after e.g. taking a hit or whatnot from a monster
        public void modifyHealth(int value)
        {
            // Floored at 0. No upper limit is applied here.
            iHealth += value;
            if (iHealth < 0) { iHealth = 0; }
        }

        //pixel collisions with bucket
        public bool checkPixelCollision(SynoRel.Sprite source)
        {
            return Collision2D.PerPixelSprite(sBackground, source, 70);
        }

        //pixel collisions with bucket
        public bool checkPixelCollision(SynoRel.AnimatedSprite source)
        {
            return Collision2D.PerPixelSprite(sBackground, source, 70);
        }

        //bound collisions with bucket
        public bool checkBoundCollision(SynoRel.Sprite source)
        {
            return Collision2D.SpriteCollision(sBackground, source);
        }

        //bound collisions with bucket
        public bool checkBoundCollision(SynoRel.AnimatedSprite source)
        {
            return Collision2D.SpriteCollision(sBackground, source);
        }

        //simple update method for updating game physics for our bucket
        public void update(float fElapsed)
        {
            // The emit timer runs whether or not the bucket is bobbing.
            fEmitTimer += fElapsed;

            //we always update our glow countup/down (our capacity check is in the draw method)
            if (bFadeOut)
            {
                if (fGlowAmount > 0.0f) { fGlowAmount -= 1f * fElapsed; }
                else
                {
                    bFadeOut = false;
                }
            }
            else
            {
                if (fGlowAmount < 1f) { fGlowAmount += 1f * fElapsed; }
                else
                {
                    bFadeOut = true;
                }
            }

            //only do the bobbing if we're not being grabbed by a player - we'll do the grabbed position feature on our player update method
            //using a BucketController method
            bool bValidBob = true;

            // Any player holding this bucket stops its bobbing.
            for (int i = 0; i < PlayerController.getPlayerCount(); i++)
            {
                if (BucketController.getBucket(PlayerController.getPlayer(i).getGrabbedBucket()) == this)
                {
                    bValidBob = false;
                    break;
                }
            }

            //if we're free to bob, perform the bob and our mid-water level bob
            if(bValidBob)
            {
                fBob += fElapsed;
                
                //slowly reduce the size of the bob
                if (fBobSize > 5f)
                {
                    // Shrinks by 0.1 per update call, not per second. From 12 it reaches 5 after
                    // 70 calls.
                    fBobSize -= 0.1f;
                }
                else if (fBobSize < 5f) { fBobSize = 5f; }

                //if full, we lower a little according to our box above which is being held (if any)
                if (isFull())
                {
                    //useful to note here that qualifications create a "push down" of buckets.
                    //If you place a bucket on a full bucket, then remove it, the full bucket will rise back up.
                    Vector2 vPreLowered = sBackground.getPosition();

                    //lower at a constant

                    //if we want it to remain locked and fall at the same rate as it would as though it is part of another full bucket, it need to fall at a -FIXED- rate.
                    vPosition.Y += 70f * fElapsed;
                    // The background is moved to the sunk position only for the collision test
                    // below, and is put back afterwards.
                    sBackground.setPosition(vPosition);

                    Bucket currentBucket;

                    for (int i = 0; i < BucketController.getBucketCount(); i++)
                    {
                        currentBucket = BucketController.getBucket(i);

                        //intersection check - rather than a physics engine we use some bucket tricking here to achieve the effect
                        if (currentBucket != this && !currentBucket.getEvilRobotGrabbed() && !currentBucket.getRobotGrabbed())
                        {
                            // Buckets held by either robot are not treated as something to rest
                            // on.
                            bool bGrabbed = false;
                            if (!currentBucket.getRobotGrabbed())
                            {
                                for (int ii = 0; ii < PlayerController.getPlayerCount(); ii++)
                                {
                                    // Only Hand players count as holding a bucket.
                                    if (GameSettings.playerTypes[ii] == PlayerType.Hand)
                                    {
                                        if (PlayerController.getPlayer(ii).getGrabbedBucket() == i)
                                        {
                                            bGrabbed = true;
                                            break;
                                        }
                                    }
                                }

                                //if our current checked (potential) bucket isn't grabbed and our backgrounds are colliding, halt
                                if (!bGrabbed && Collision2D.PerPixelSprite(currentBucket.getBackground(), sBackground))
                                {
                                    // Touching a bucket that nobody is holding undoes this
                                    // update's sinking, so full buckets stack. Remove the lower
                                    // one and the upper one sinks again.
                                    vPosition.Y -= 70f * fElapsed;
                                    break;
                                }
                            }
                        }
                    }

                    sBackground.setPosition(vPreLowered);
                }
            }

            // Computed even while held, using the frozen phase and size.
            vBob = new Vector2(0f, fBobSize * (float)Math.Cos(fBob));

            if(fEmitTimer >= fEmitDelay)
            {
                fEmitTimer = 0f;
                // Particles start at the drawn, bobbed position.
                BucketController.addParticle(bucketColour, vPosition - vBob);
            }
        }

        //returns if our bucket is full
        public bool isFull()
        {
            return iCurrentLoad == iCapacity;
        }

        public void setRobotGrabbed(bool value) { bRobotGrabbed = value; }
        public bool getRobotGrabbed() { return bRobotGrabbed; }
        public void setEvilRobotGrabbed(bool value) { bEvilRobotGrabbed = value; }
        public bool getEvilRobotGrabbed() { return bEvilRobotGrabbed; }


    }
}
