/*
 * Keeps two on-screen hands and drives their movement, animation and bucket grabbing for the
 * players whose type is Hand. Both checkInput and update walk the players in order and give the
 * n-th Hand player hand n, so only the first two Hand players get a hand. checkInput reads each
 * such player's pad to move the hand, grab, carry or drop buckets and spawn new ones, and it
 * records the result in handState. update clamps each hand to the screen margins, turns each
 * handState change into an animation switch, and then advances the states that depend on time.
 * initialise must run first, because it creates the sprites that the other methods use.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynoRel;

using Microsoft.Xna.Framework.Content;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Handles the 2 colour coded "hands" that the players use to interact with the game
    /// </summary>
    public static class GameCursor
    {
        /// <summary>
        /// Drives each hand's animation. update compares it with previousHandState so that each
        /// change starts its clip only once. It then moves Grab on to Grabbed, and GrabReturn or
        /// IdleAction back to Idle, once the clip has finished.
        /// </summary>
        private enum HandState
        {
            Grab,
            Grabbed,
            GrabReturn,
            Idle,
            IdleAction,
            TreeDestroyed,
            /// <summary>
            /// Set while the left stick is off centre. It starts no clip of its own, and no idle
            /// time builds up while it holds.
            /// </summary>
            Moving
        }

        private static AnimatedSprite[] sCursor = new AnimatedSprite[2];

        /// <summary>
        /// Only hands flagged here are drawn. checkInput sets the flag for every Hand player on
        /// each call.
        /// </summary>
        private static bool[] bVisible = new bool[2];

        /// <summary>
        /// Multiplies the stick step. modifyCursorSpeed keeps it at 0.5 or more, but setCursorSpeed
        /// does not clamp it.
        /// </summary>
        private static float[] fSpeedModifier = { 1.0f, 1.0f };

        private static HandState[] handState = new HandState[2];
        /// <summary>
        /// Holds the state that update last acted on. Both arrays start at Grab, the first enum
        /// value, and initialise sets only handState to Idle. The first update therefore sees Idle
        /// differ from Grab and starts the Idle clip.
        /// </summary>
        private static HandState[] previousHandState = new HandState[2];
        /// <summary>
        /// Seconds spent in Idle. After 5 s only the excess is carried over, and the value is not
        /// cleared when the hand leaves Idle, so earlier idle spells count toward the next idle
        /// action.
        /// </summary>
        private static float[] fIdleTime = new float[2];

        /// <summary>
        /// Initialise the hands
        /// </summary>
        /// <param name="cursor"></param>
        public static void initialise(ExTexture cursor)
        {
            for (int i = 0; i < sCursor.Length; i++)
            {
                sCursor[i] = new AnimatedSprite();
                sCursor[i].initialise(cursor, true, 0.03f);
                // The pivot is the horizontal centre, 50 px down, so every position set on a hand
                // refers to that point.
                sCursor[i].setPivot(sCursor[i].getWidth() / 2, 50);

                // Frames 0–19 close the hand, frame 19 alone holds it, and frames 20–39 open it
                // again.
                sCursor[i].addAnimation("Grab", 0, 19, 0.015f, false, false);
                sCursor[i].addAnimation("Grabbed", 19, 19, 0.3f, false, false);
                sCursor[i].addAnimation("GrabReturn", 20, 39, 0.015f, false, false);

                // Idle is the single frame 0, and IdleAction plays frames 39–100.
                sCursor[i].addAnimation("Idle", 0, 0, 0.03f, false, false);
                sCursor[i].addAnimation("IdleAction", 39, 100, 0.03f, false, false);

                sCursor[i].setCurrentAnimation("Idle");
                sCursor[i].play();

                handState[i] = HandState.Idle;

                // Hand 0 starts at the screen centre and hand 1 starts 64 px to its right.
                sCursor[i].setPosition(GameHelper.getScreenWidth() / 2 + (i * 64), GameHelper.getScreenHeight() / 2);
            }

            // Tints hand 1 dark grey so it can be told apart from hand 0.
            sCursor[1].setColour(Color.DarkGray);
        }

        /// <summary>
        /// Returns both hands to Idle at their starting spots. Speed, visibility, idle time and
        /// previousHandState keep their values.
        /// </summary>
        public static void reset()
        {
            for (int i = 0; i < sCursor.Length; i++)
            {
                sCursor[i].setCurrentAnimation("Idle");
                sCursor[i].play();

                handState[i] = HandState.Idle;

                sCursor[i].setPosition(GameHelper.getScreenWidth() / 2 + (i * 64), GameHelper.getScreenHeight() / 2);
            }
        }

        /// <summary>
        /// Sets the animation that the hands should be using
        /// </summary>
        /// <param name="anim"></param>
        public static void setAnimation(int id, string anim)
        {
            // Switches the sprite directly without touching handState, so the next state change in
            // update will replace this clip.
            sCursor[id].setCurrentAnimation(anim);
        }

        public static void setCursorPosition(int id, int x, int y)
        {
            sCursor[id].setPosition(x, y);
        }
        public static void setCursorPosition(int id, float x, float y)
        {
            sCursor[id].setPosition(x, y);
        }
        public static void setCursorPosition(int id, Vector2 pos)
        {
            sCursor[id].setPosition(pos);
        }

        public static Vector2 getCursorPosition(int id)
        {
            return sCursor[id].getPosition();
        }

        public static void setCursorScale(int id, float scale)
        {
            sCursor[id].setScale(scale, scale);
        }

        public static float getCursorScale(int id)
        {
            // Returns the X scale only, which is enough because setCursorScale always sets X and Y
            // to the same value.
            return sCursor[id].getScale().X;
        }

        public static AnimatedSprite getCursor(int id)
        {
            return sCursor[id];
        }

        /// <summary>
        /// Uses the same player-to-hand mapping as update and checkInput. For example, with players
        /// of type Robot, Hand, Hand, player 1 owns hand 0 and player 2 owns hand 1. It returns 0
        /// when no Hand player exists.
        /// </summary>
        public static int getClosestHand(Vector2 pos)
        {
            int iClosestHand = 0;
            float fClosestDistance = float.MaxValue;

            for (int iPlayerID = 0, iHandID = 0; iPlayerID < PlayerController.getPlayerCount() && iHandID < 2; iPlayerID++)
            {
                if (GameSettings.playerTypes[iPlayerID] == PlayerType.Hand)
                {
                    float fDist = Vector2.Distance(sCursor[iHandID].getPosition(), pos);

                    // The strict comparison keeps the lower hand index when two hands are equally
                    // close.
                    if (fDist < fClosestDistance)
                    {
                        iClosestHand = iHandID;
                        fClosestDistance = fDist;
                    }

                    ++iHandID;
                }
            }

            return iClosestHand;
        }

        public static void modifyCursorSpeed(int handid, float amount)
        {
            // Adds to the speed factor with a floor but no ceiling. For example, 1.0 plus -0.7
            // gives 0.3, which is raised to 0.5.
            fSpeedModifier[handid] += amount;
            if(fSpeedModifier[handid] < 0.5f)
            {
                fSpeedModifier[handid] = 0.5f;
            }
        }

        public static void setCursorSpeed(int handid, float speed)
        {
            fSpeedModifier[handid] = speed;
        }

        public static void show(int id)
        {
            bVisible[id] = true;
        }

        public static void hide(int id)
        {
            // Lasts only until the next checkInput call, which makes every Hand player's cursor
            // visible again.
            bVisible[id] = false;
        }

        /// <summary>
        /// Updates the animation of the hands
        /// </summary>
        /// <param name="time"></param>
        public static void update(float time)
        {            
            // Hands that belong to no Hand player are not clamped, animated or advanced here.
            for (int iHandID = 0, iPlayerID = 0; iHandID < 2 && iPlayerID < PlayerController.getPlayerCount(); iPlayerID++)
            {
                if (iHandID > 1)
                {
                    return;
                }

                if (GameSettings.playerTypes[iPlayerID] == PlayerType.Hand)
                {

                    //Constrain the cursors to the screen
                    if (sCursor[iHandID].getPosition().X > GameHelper.MarginRight)
                    {
                        // Each clamp rewrites the whole position, truncating the untouched
                        // coordinate to an int.
                        sCursor[iHandID].setPosition(GameHelper.MarginRight, (int)sCursor[iHandID].getPosition().Y);
                    }
                    if (sCursor[iHandID].getPosition().Y > GameHelper.MarginBottom)
                    {
                        sCursor[iHandID].setPosition((int)sCursor[iHandID].getPosition().X, GameHelper.MarginBottom);
                    }
                    if (sCursor[iHandID].getPosition().X < GameHelper.MarginLeft)
                    {
                        sCursor[iHandID].setPosition(GameHelper.MarginLeft, (int)sCursor[iHandID].getPosition().Y);
                    }
                    if (sCursor[iHandID].getPosition().Y < GameHelper.MarginTop)
                    {
                        sCursor[iHandID].setPosition((int)sCursor[iHandID].getPosition().X, GameHelper.MarginTop);
                    }

                    // Acts only when the state has changed since the last call, so each clip
                    // starts once.
                    if (handState[iHandID] != previousHandState[iHandID])
                    {
                        switch (handState[iHandID])
                        {
                            case HandState.Grab:
                                switch (previousHandState[iHandID])
                                {
                                    // A new grab while the hand is already closed keeps it closed
                                    // instead of replaying the closing clip.
                                    case HandState.Grabbed:
                                        handState[iHandID] = HandState.Grabbed;
                                        break;

                                    case HandState.GrabReturn:
                                        // Reverses a half-open hand. The share of GrabReturn still
                                        // left to play becomes the starting point within Grab.
                                        // This must be computed before switching clips, because
                                        // the frame getters refer to the current clip. For
                                        // example, with a count of 20 and frame 25, 1 - 5/20 =
                                        // 0.75, so Grab starts 15 frames in.
                                        float fPercentRemaining = 1.0f - ((sCursor[iHandID].getCurrentFrame() - sCursor[iHandID].getStartFrame()) / (float)sCursor[iHandID].getAnimationFrameCount());

                                        sCursor[iHandID].setCurrentAnimation("Grab");
                                        sCursor[iHandID].play();
                                        // Called after the switch, getStartFrame here returns
                                        // Grab's first frame.
                                        sCursor[iHandID].setCurrentFrame(sCursor[iHandID].getStartFrame() + (int)(sCursor[iHandID].getAnimationFrameCount() * fPercentRemaining));
                                        break;

                                    // From any other state, the closing clip plays from its start.
                                    case HandState.Idle:
                                    case HandState.IdleAction:
                                    case HandState.TreeDestroyed:
                                    case HandState.Moving:
                                        sCursor[iHandID].setCurrentAnimation("Grab");
                                        sCursor[iHandID].play();
                                        break;
                                }
                                break;

                            case HandState.GrabReturn:
                                switch (previousHandState[iHandID])
                                {
                                    case HandState.Grab:
                                        // Mirrors the case above: a partly closed hand opens from
                                        // the matching point of GrabReturn, so it does not jump.
                                        float fPercentRemaining = 1.0f - ((sCursor[iHandID].getCurrentFrame() - sCursor[iHandID].getStartFrame()) / (float)sCursor[iHandID].getAnimationFrameCount());

                                        sCursor[iHandID].setCurrentAnimation("GrabReturn");
                                        sCursor[iHandID].play();
                                        sCursor[iHandID].setCurrentFrame(sCursor[iHandID].getStartFrame() + (int)(sCursor[iHandID].getAnimationFrameCount() * fPercentRemaining));
                                        break;

                                    // A fully closed hand opens from the first frame of
                                    // GrabReturn.
                                    case HandState.Grabbed:
                                        sCursor[iHandID].setCurrentAnimation("GrabReturn");
                                        sCursor[iHandID].play();
                                        break;
                                }
                                break;

                            case HandState.Idle:
                                sCursor[iHandID].setCurrentAnimation("Idle");
                                sCursor[iHandID].play();
                                break;

                            case HandState.IdleAction:
                                sCursor[iHandID].setCurrentAnimation("IdleAction");
                                sCursor[iHandID].play();
                                break;
                        }
                        // Recorded even after the inner switch moved the state to Grabbed, so that
                        // change is not handled a second time.
                        previousHandState[iHandID] = handState[iHandID];
                    }

                    // State changes made here are turned into clips only on the next call, because
                    // previousHandState has already been updated.
                    switch (handState[iHandID])
                    {
                        case HandState.Grab:
                            if (sCursor[iHandID].isAnimationFinished())
                            {
                                handState[iHandID] = HandState.Grabbed;
                            }
                            break;

                        case HandState.GrabReturn:
                        case HandState.IdleAction:
                            if (sCursor[iHandID].isAnimationFinished())
                            {
                                handState[iHandID] = HandState.Idle;
                            }
                            break;

                        case HandState.Idle:
                            // For example, at 0.016 s per call the 313th call in Idle passes 5 s.
                            // A total of 5.008 then leaves 0.008 toward the next idle action.
                            fIdleTime[iHandID] += time;

                            if (fIdleTime[iHandID] > 5.0f)
                            {
                                fIdleTime[iHandID] -= 5.0f;

                                handState[iHandID] = HandState.IdleAction;
                            }
                            break;
                    }

                    sCursor[iHandID].update(time);

                    // Only Hand players take up a hand index.
                    ++iHandID;
                }
            }
        }

        /// <summary>
        /// Checks the input from all connected gamepads
        /// </summary>
        public static void checkInput()
        {
            // Pairs Hand players with hands exactly as update does, so both agree on which pad
            // owns which hand.
            for (int handid = 0, playerid = 0; handid < 2 && playerid < PlayerController.getPlayerCount(); playerid++)
            {
                //The handid MUST be between 0 & 1
                if (handid > 1)
                {
                    return;
                }

                if (GameSettings.playerTypes[playerid] == PlayerType.Hand)
                {
                    bVisible[handid] = true;

                    float lX = GamePadManager.getLeftStickX(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex);
                    float lY = GamePadManager.getLeftStickY(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex);

                    // Any deflection moves the hand. It marks the hand Moving only from Idle or
                    // IdleAction, so a grab or release clip is not cut short.
                    if (lX != 0.0f || lY != 0.0f)
                    {
                        if (handState[handid] == HandState.Idle || handState[handid] == HandState.IdleAction)
                        {
                            handState[handid] = HandState.Moving;
                        }

                        // tan(x·π/3) maps the stick range -1..1 onto about -1.73..1.73 and grows
                        // fastest near full tilt. For example, 0.5 gives tan(π/6) ≈ 0.577, which
                        // times 8 at speed 1 is about 4.6 px per call.
                        float xoffet = (float)Math.Tan(lX * (Math.PI / 3.0));
                        float yoffet = (float)Math.Tan(lY * (Math.PI / 3.0));

                        // Y is subtracted because the stick reports up as positive while screen Y
                        // grows downward.
                        sCursor[handid].setPosition(sCursor[handid].getPosition().X + (xoffet * (8 * fSpeedModifier[handid])), sCursor[handid].getPosition().Y - (yoffet * (8 * fSpeedModifier[handid])));
                    }
                    else
                    {
                        if (handState[handid] == HandState.Moving)
                        {
                            handState[handid] = HandState.Idle;
                        }
                    }

                    // Grabbing, dropping, carrying and spawning wait for the countdown to finish,
                    // but movement does not.
                    if (Countdown.isDone())
                    {
                        // Either shoulder trigger past 0.4 counts as holding. While it is held
                        // with a bucket already carried, nothing in this branch changes.
                        if (GamePadManager.getLeftShoulder(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex) > 0.4f || GamePadManager.getRightShoulder(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex) > 0.4f)
                        {
                            if (PlayerController.getPlayer(playerid).getGrabbedBucket() == -1)
                            {
                                int iTryBucket = -1;
                                // Picks the first bucket in index order whose bounds touch this
                                // hand, skipping buckets the robot holds.
                                for (int i = 0; i < BucketController.getBucketCount(); i++)
                                {
                                    if (BucketController.getBucket(i).getRobotGrabbed())
                                    {
                                        continue;
                                    }

                                    if (BucketController.getBucket(i).checkBoundCollision(getCursor(handid)))
                                    {
                                        iTryBucket = i;
                                        break;
                                    }
                                }

                                if (iTryBucket != -1 && BucketController.getBucket(iTryBucket).getRobotGrabbed())
                                {
                                    iTryBucket = -1;
                                }

                                // Stored even when it is -1, so a grab that misses leaves the
                                // player holding nothing.
                                PlayerController.getPlayer(playerid).setGrabbedBucket(iTryBucket);

                                if (iTryBucket != -1)
                                {
                                    // Takes the bucket from any flying monster holding or heading
                                    // for it. The Yoink award is given once, and only if a monster
                                    // was actually holding the bucket.
                                    for (int i = 0; i < MonsterController.getFlyingMonsterCount(); i++)
                                    {
                                        if (MonsterController.getFlyingMonster(i).getGrabbedBucket() == iTryBucket || MonsterController.getFlyingMonster(i).getTargetBucket() == iTryBucket)
                                        {
                                            if (!PlayerController.getPlayer(playerid).checkAward(GameAward.Yoink) && MonsterController.getFlyingMonster(i).getGrabbedBucket() == iTryBucket)
                                            {
                                                PlayerController.getPlayer(playerid).giveAward(GameAward.Yoink);
                                            }

                                            MonsterController.getFlyingMonster(i).resetBucket();
                                        }
                                    }
                                    if (RobotController.getFlying().isActive())
                                    {
                                        // The flying robot likewise loses the bucket if it targets
                                        // it or holds it.
                                        if (RobotController.getFlying().getTargetBucket() == iTryBucket || RobotController.getFlying().getGrabbedBucket() == iTryBucket)
                                        {
                                            RobotController.getFlying().resetBucket();
                                        }
                                    }
                                }

                                if (PlayerController.getPlayer(playerid).getGrabbedBucket() != -1)
                                {
                                    if (PlayerController.getPlayer(playerid).vibrationEnabled())
                                    {
                                        GamePadManager.vibrate((int)PlayerController.getPlayer(playerid).playerGamer.PlayerIndex, 0.25f, 0.2f, 0.25f, 0.2f);
                                    }
                                    DrizzleGame.soundBank.PlayCue("pickup");

                                    if (handState[handid] != HandState.Grab || handState[handid] != HandState.Grabbed)
                                    {
                                        // Setting Grab lets update start the closing clip. If the
                                        // hand was already Grabbed, update keeps it Grabbed.
                                        handState[handid] = HandState.Grab;
                                    }

                                    // Snaps the hand onto the bucket so that carrying starts with
                                    // no offset.
                                    sCursor[handid].setPosition(BucketController.getBucket(PlayerController.getPlayer(playerid).getGrabbedBucket()).getPosition());
                                }
                            }
                        }
                        else
                        {
                            // The triggers are released while carrying. The bucket is dropped only
                            // if its background overlaps no other bucket that neither robot holds;
                            // otherwise the player keeps carrying it.
                            if (PlayerController.getPlayer(playerid).getGrabbedBucket() != -1)
                            {
                                bool bCollided = false;

                                for (int i = 0; i < BucketController.getBucketCount(); i++)
                                {
                                    if (BucketController.getBucket(i).getEvilRobotGrabbed() || BucketController.getBucket(i).getRobotGrabbed())
                                    {
                                        continue;
                                    }

                                    if (i != PlayerController.getPlayer(playerid).getGrabbedBucket() && Collision2D.SpriteCollision(BucketController.getBucket(PlayerController.getPlayer(playerid).getGrabbedBucket()).getBackground(), BucketController.getBucket(i).getBackground()))
                                    {
                                        bCollided = true;
                                        break;
                                    }
                                }

                                if (!bCollided)
                                {
                                    if (PlayerController.getPlayer(playerid).vibrationEnabled())
                                    {
                                        GamePadManager.vibrate((int)PlayerController.getPlayer(playerid).playerGamer.PlayerIndex, 0.25f, 0.2f, 0.25f, 0.2f);
                                    }

                                    PlayerController.getPlayer(playerid).setGrabbedBucket(-1);
                                    // Opens the hand through update's GrabReturn handling.
                                    handState[handid] = HandState.GrabReturn;

                                    if (RobotController.getFlying().isActive() && RobotController.getFlying().getTargetBucket() == -1 && RobotController.getFlying().getGrabbedBucket() == -1)
                                    {
                                        RobotController.getFlying().resetBucket();
                                    }
                                }
                            }
                        }
                        // The carried bucket follows the hand each call. This runs after the grab
                        // and drop steps, so a fresh grab moves the bucket at once and a dropped
                        // one stays put.
                        if (PlayerController.getPlayer(playerid).getGrabbedBucket() != -1)
                        {
                            BucketController.getBucket(PlayerController.getPlayer(playerid).getGrabbedBucket()).setPosition(sCursor[handid].getPosition());
                        }

                        // Each face button adds a bucket of its colour at the hand for this
                        // player: A green, B red, X blue and Y yellow. Pressing several in one
                        // call adds several buckets.
                        if (GamePadManager.aButtonPressed(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex))
                        {
                            if (PlayerController.getPlayer(playerid).vibrationEnabled())
                            {
                                GamePadManager.vibrate((int)PlayerController.getPlayer(playerid).playerGamer.PlayerIndex, 0.25f, 0.3f, 0.25f, 0.3f);
                            }
                            BucketController.add(sCursor[handid].getPosition(), CloudColour.Green, playerid);
                        }

                        if (GamePadManager.bButtonPressed(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex))
                        {
                            if (PlayerController.getPlayer(playerid).vibrationEnabled())
                            {
                                GamePadManager.vibrate((int)PlayerController.getPlayer(playerid).playerGamer.PlayerIndex, 0.25f, 0.3f, 0.25f, 0.3f);
                            }
                            BucketController.add(sCursor[handid].getPosition(), CloudColour.Red, playerid);
                        }

                        if (GamePadManager.xButtonPressed(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex))
                        {
                            if (PlayerController.getPlayer(playerid).vibrationEnabled())
                            {
                                GamePadManager.vibrate((int)PlayerController.getPlayer(playerid).playerGamer.PlayerIndex, 0.25f, 0.3f, 0.25f, 0.3f);
                            }
                            BucketController.add(sCursor[handid].getPosition(), CloudColour.Blue, playerid);
                        }

                        if (GamePadManager.yButtonPressed(PlayerController.getPlayer(playerid).playerGamer.PlayerIndex))
                        {
                            if (PlayerController.getPlayer(playerid).vibrationEnabled())
                            {
                                GamePadManager.vibrate((int)PlayerController.getPlayer(playerid).playerGamer.PlayerIndex, 0.25f, 0.3f, 0.25f, 0.3f);
                            }
                            BucketController.add(sCursor[handid].getPosition(), CloudColour.Yellow, playerid);
                        }
                    }

                    // Only Hand players take up a hand index, which keeps this loop in step with
                    // update.
                    ++handid;
                }
            }
        }

        /// <summary>
        /// Render the hands
        /// </summary>
        public static void render()
        {
            for (int i = 0; i < sCursor.Length; i++)
            {
                // Visibility alone decides drawing; player type is not checked here.
                if (bVisible[i])
                {
                    sCursor[i].render(DrizzleGame.spriteBatch);
                }
            }
        }
    }
}
