/*
 * Controls one robot in the game. It carries water, walks between the screen margins, sprinkles
 * trees, refills at the two sides, and dies and respawns when rain hits it. Each frame checkInput
 * picks a RobotState and a movement value, either from a gamepad when a player slot is bound or
 * from the AI, and update then applies that state: movement, water transfer, rain hits, the death
 * and respawn timers, sound cues and particles. The AI scores trees in CalculateWaterPriority and
 * CalculateShieldPriority and picks a side in CalculateRefillPriority. Robots coordinate through
 * RobotController by reading each other's state and targets. initialise has to run before update,
 * because capacity, speed, health and the sprite animations are only set there.
 */
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Drizzle_Xbox_360
{
    public class Robot
    {
        /// <summary>
        /// Binds the robot to a player slot, or hands it back to the AI with -1. The label shows
        /// the gamer tag from PlayerController, or empty text for an AI robot. initialise sets
        /// iPlayer back to -1, so this must be called after initialise for the binding to last.
        /// </summary>
        public void setPlayer(int player)
        {
            iPlayer = player;

            if (iPlayer == -1)
            {
                sPlayerName.setText("");
            }
            else
            {
                sPlayerName.setText(PlayerController.getPlayer(iPlayer).playerGamer.Gamertag);
            }
            
        }
        public int getPlayer() { return iPlayer; }
        /// <summary>
        /// checkInput uses this to choose between gamepad and AI control, and renderHud draws the
        /// name label and HUD only when it is not -1.
        /// </summary>
        private int iPlayer = -1; //Player belonging to the Robot, -1 if no player
        private ExString sPlayerName = new ExString();

        /// <summary>
        /// Chosen by checkAIInput each frame. The "Move towards Target" section turns it into
        /// movementModifyer, and Idle gives no movement.
        /// </summary>
        enum AITarget
        {
            Idle,
            Water,
            Refill,
            Sheald
        }

        /// <summary>
        /// Set only by CalculateShieldPriority. Other robots read it through getShealdTarget to
        /// avoid chasing a shield at the same time.
        /// </summary>
        private int iShealdTarget = -1; // Index of tree with shield target
        public int iWaterTarget = -1; //Index of tree that is the target.
        /// <summary>
        /// -1 means the left side and 1 the right. In AI refill mode it is also used directly as
        /// the movement direction, and isAbleToRefill compares it across robots.
        /// </summary>
        public int iRefillTarget = -1; // Bucket target, only -1 or 1.

        private AITarget aiTarget;

        /// <summary>
        /// reset puts this back to Idle. checkPlayerInput and checkAIInput move it through Start,
        /// Loop and End phases for sprinkling (Action) and refilling (Action2).
        /// </summary>
        private RobotState rState = RobotState.Moving;
        /// <summary>
        /// False while the robot waits to respawn or plays the Rise animation. update returns early
        /// while it is false, and checkInput ignores the robot.
        /// </summary>
        private bool bAlive = true; //Indicates whether robot is still alive, different from regular health functions.

        private HarveyStats rStats = new HarveyStats();

        private RobotHud sHud;
        private AnimatedSprite sRobot;
        private bool bMovingLeft; //Direction of robot
        private int iCurrentWater; //Current amount of water
        private int iCapacity; //Carrying capacity of the robot
        private int iMoveSpeed; //Pixels per second
        private int iCurrentHealth; //Current health of the robot.
        private int iMaxHealth; //Maximum health of the robot.
        /// <summary>
        /// Set on the first frame health drops to zero and cleared when the Die animation finishes,
        /// which is also when bAlive becomes false.
        /// </summary>
        private bool bDying; //Is the robot in the process of dying but the death animation hasn't finished yet?

        private Cue waterSound;
        private Cue deathSound; // Death sound.

        /// <summary>
        /// Seconds of sprinkling not yet spent. Each full 0.25 s moves one unit of water into the
        /// selected tree.
        /// </summary>
        private float fWaterTime = 0; //Currently sprinkling water?
        /// <summary>
        /// Seconds of refilling not yet spent. Each full 0.25 s draws up to 5 units from the
        /// deposit.
        /// </summary>
        private float fRefillTime = 0; // Currently refilling?
        /// <summary>
        /// update counts this down only in the Moving and ActionLoop states. When it reaches 0 the
        /// AI scores its water target again.
        /// </summary>
        private float fTillWaterPriorityCheck = 0; // Counter to next priority check.
        /// <summary>
        /// CalculateRefillPriority changes the chosen side at most once per this many seconds.
        /// update counts fRefillDesitionTimer down toward it.
        /// </summary>
        private float fRefillDesitionDelay = 2;
        private float fRefillDesitionTimer = 0;
        /// <summary>
        /// Index of the tree getClosestTree found overlapping the sprite ahead of it, or -1. It is
        /// recomputed on every live update.
        /// </summary>
        private int iSelectedTree = -1;

        /// <summary>
        /// Only creates the sprite and HUD objects. Animations, position and stats come later from
        /// initialise.
        /// </summary>
        public Robot()
        {
            sRobot = new AnimatedSprite();
            sHud = new RobotHud();

            sHud.initialise();
        }

        public bool isAlive()
        {
            return bAlive;
        }

        /// <summary>
        /// Sets up the robot for a round. It registers the named animations, places the robot
        /// inside the margin on the side it starts from, and derives capacity, speed and health
        /// from the stats. It also clears any player binding.
        /// </summary>
        public void initialise(ExTexture robot, bool facingleft, HarveyStats stats)
        {
            bMovingLeft = facingleft;

            sRobot.initialise(robot, false, 0.08f);

            sRobot.addAnimation("Idle", 0, 0, 0.08f, false, false);
            sRobot.addAnimation("Walk", 0, 7, 0.08f, true, false);
            sRobot.addAnimation("Die", 12, 54, 0.08f, false, false);
            // Rise covers the same frame range as Die, listed from 54 down to 12. resetHealth
            // carries the current Die frame over into it.
            sRobot.addAnimation("Rise", 54, 12, 0.08f, false, true);
            sRobot.addAnimation("SprinkleStart", 55, 62, 0.08f, false, false);
            sRobot.addAnimation("SprinkleLoop", 63, 70, 0.08f, true, false);
            sRobot.addAnimation("SprinkleEnd", 71, 74, 0.08f, false, false);
            sRobot.addAnimation("RefillStart", 75, 77, 0.08f, false, false);
            sRobot.addAnimation("RefillLoop", 78, 82, 0.08f, true, false);
            sRobot.addAnimation("RefillEnd", 83, 86, 0.08f, false, false);

            dustParticles.Initialize();
            leafParticles.Initialize();

            // A robot that faces left starts at the right margin, and one that faces right starts
            // at the left margin. The half-width offset keeps the whole sprite inside the margin.
            if (bMovingLeft)
            {
                sRobot.setPosition(GameHelper.MarginRight - (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
            }
            else
            {
                sRobot.setPosition(GameHelper.MarginLeft + (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
            }

            rStats = stats;

            // Example: iSkill 2 gives 10 + 20 = 30 units of water.
            iCapacity = 10 + (rStats.iSkill * 10);
            iCurrentWater = 0;

            // Example: iSpeed 3 gives 75 + 30 = 105 pixels per second.
            iMoveSpeed = 75 + (rStats.iSpeed * 10);

            // Example: iHealth 1 gives 67. Each raindrop removes 34 in update, so this robot
            // survives one hit and dies on the second.
            iMaxHealth = 33 + (rStats.iHealth * 34); //Max att 100
            iCurrentHealth = iMaxHealth;

            iPlayer = -1;

            sPlayerName.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sPlayerName.setText("");
            sPlayerName.setAlignment(StringAlignment.Center);

            // Bottom-centre pivot, so the position is the robot's feet. update offsets the HUD and
            // name label upward from it by the sprite height.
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

        public int getHealth()
        {
            return iCurrentHealth;
        }

        /// <summary>
        /// Reset robot health.
        /// </summary>
        public void resetHealth()
        {
            iCurrentHealth = iMaxHealth;
            bDying = false;
            fRespawnTimer = 0;

            if (sRobot.getCurrentAnimation() == "Die")
            {
                int temp = sRobot.getCurrentFrame();
                sRobot.setCurrentAnimation("Rise");
                sRobot.setCurrentFrame(temp);
                bAlive = false;
                bRevive = true;
            }
        }

        /// <summary>
        /// Prepares the robot for the next round. It restores health and alive state, empties the
        /// water and turns the robot around. An AI robot is placed just past the screen edge, half
        /// a sprite outside, and a player robot is placed just inside the margin. Water, shield and
        /// refill targets are not cleared here.
        /// </summary>
        public void reset()
        {
            iCurrentHealth = iMaxHealth;
            bDying = false;
            bAlive = true;
            iCurrentWater = 0;
            bMovingLeft = !bMovingLeft;
            fRespawnTimer = 0;

            if (iPlayer == -1)
            {
                if (bMovingLeft)
                {
                    sRobot.setPosition(GameHelper.getScreenWidth() + (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                }
                else
                {
                    sRobot.setPosition(0 - (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                }
            }
            else
            {
                if (bMovingLeft)
                {
                    sRobot.setPosition(GameHelper.MarginRight - (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                }
                else
                {
                    sRobot.setPosition(GameHelper.MarginLeft + (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                }
            }

            rState = RobotState.Idle;
        }

        public int getMaxHealth()
        {
            return iMaxHealth;
        }

        public AnimatedSprite getSprite()
        {
            return sRobot;
        }

        /// <summary>
        /// Returns the first tree index, in TreeController order, whose bounds collide with the
        /// sprite and lies on the side the robot faces. It is not the nearest by distance. A tree
        /// at exactly the same X counts as behind, so it only matches when the robot faces left.
        /// Returns -1 when no tree qualifies.
        /// </summary>
        private int getClosestTree()
        {
            int iClosest = -1;

            for (int i = 0; i < TreeController.getMaxCount(); i++)
            {
                Tree tree = TreeController.getTree(i);

                if (tree != null)
                {
                    if (tree.checkBoundCollision(sRobot))
                    {
                        if (tree.getPosition().X > sRobot.getPosition().X)
                        {
                            if (!bMovingLeft)
                            {
                                iClosest = i;
                                break;
                            }
                        }
                        else
                        {
                            if (bMovingLeft)
                            {
                                iClosest = i;
                                break;
                            }
                        }
                    }
                }
            }
            return iClosest;
        }

        /// <summary>
        /// Check input for the Robots behaviour.
        /// </summary>
        public void checkInput()
        {
            if (iCurrentHealth > 0 && !bDying && bAlive)
            {
                if (iPlayer != -1)
                {
                    checkPlayerInput();
                }
                else
                {
                    checkAIInput();
                }
            }
        }

        /// <summary>
        /// Horizontal intent from -1 to 1, taken from the stick in player mode or set by the AI.
        /// update multiplies it by iMoveSpeed and the frame time, but only in the Moving state.
        /// </summary>
        float movementModifyer = 0.0f;

        private void checkPlayerInput()
        {
            // Guards against a slot that PlayerController no longer has before its gamer is read.
            if (iPlayer >= PlayerController.getPlayerCount())
            {
                return;
            }
            PlayerIndex player = PlayerController.getPlayer(iPlayer).playerGamer.PlayerIndex;

            movementModifyer = GamePadManager.getLeftStickX(player);

            switch (rState)
            {
                case RobotState.Idle:
                    {
                        sRobot.setCurrentAnimation("Idle");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (movementModifyer != 0)
                        {
                            rState = RobotState.Moving;
                        }

                        // Starting to sprinkle needs some water and a tree currently selected.
                        if (GamePadManager.getLeftShoulder(player) > 0)
                        {
                            if (iCurrentWater > 0 && iSelectedTree > -1)
                            {
                                rState = RobotState.ActionStart;
                            }
                        }

                        if (GamePadManager.getRightShoulder(player) > 0)
                        {
                            // Refilling is only possible within 67 pixels of either margin.
                            // iRefillTarget must be set before isAbleToRefill runs, because that
                            // method compares other robots against it.
                            if (sRobot.getPosition().X < GameHelper.MarginLeft + 67 || sRobot.getPosition().X > GameHelper.MarginRight - 67)
                            {
                                iRefillTarget = sRobot.getPosition().X < GameHelper.getScreenWidth() / 2f ? -1 : 1;
                                if (iCurrentWater < iCapacity && isAbleToRefill())
                                {
                                    // Snaps the robot to the margin on its half of the screen and
                                    // turns it to face inward before the refill animation starts.
                                    if (sRobot.getPosition().X < GameHelper.getScreenWidth() / 2f)
                                    {
                                        sRobot.setPosition(GameHelper.MarginLeft + (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                                        bMovingLeft = false;
                                    }
                                    else
                                    {
                                        sRobot.setPosition(GameHelper.MarginRight - (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                                        bMovingLeft = true;
                                    }

                                    rState = RobotState.Action2Start;
                                }
                            }
                        }
                    }
                    break;

                // Uses the same shoulder checks as Idle, so sprinkling or refilling can start
                // while the robot is walking.
                case RobotState.Moving:
                    {
                        sRobot.setCurrentAnimation("Walk");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (movementModifyer == 0)
                        {
                            rState = RobotState.Idle;
                        }

                        if (GamePadManager.getLeftShoulder(player) > 0)
                        {
                            if (iCurrentWater > 0 && iSelectedTree > -1)
                            {
                                rState = RobotState.ActionStart;
                            }
                        }

                        if (GamePadManager.getRightShoulder(player) > 0)
                        {
                            if (sRobot.getPosition().X < GameHelper.MarginLeft + 67 || sRobot.getPosition().X > GameHelper.MarginRight - 67)
                            {
                                iRefillTarget = sRobot.getPosition().X < GameHelper.getScreenWidth() / 2f ? -1 : 1;
                                if (iCurrentWater < iCapacity && isAbleToRefill())
                                {
                                    if (sRobot.getPosition().X < GameHelper.getScreenWidth() / 2f)
                                    {
                                        sRobot.setPosition(GameHelper.MarginLeft + (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                                        bMovingLeft = false;
                                    }
                                    else
                                    {
                                        sRobot.setPosition(GameHelper.MarginRight - (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                                        bMovingLeft = true;
                                    }

                                    rState = RobotState.Action2Start;
                                }
                            }
                        }
                        
                    }
                    break;

                // The start animation plays through once and then the loop begins. Water is only
                // moved in update while in ActionLoop.
                case RobotState.ActionStart:
                    {
                        sRobot.setCurrentAnimation("SprinkleStart");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.ActionLoop;
                        }
                    }
                    break;

                case RobotState.ActionLoop:
                    {
                        sRobot.setCurrentAnimation("SprinkleLoop");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        // Releasing the left shoulder ends the sprinkle. update also ends it when
                        // the water runs out.
                        if (GamePadManager.getLeftShoulder(player) == 0)
                        {
                            rState = RobotState.ActionEnd;
                        }
                    }
                    break;

                case RobotState.ActionEnd:
                    {
                        sRobot.setCurrentAnimation("SprinkleEnd");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.Idle;
                        }
                    }
                    break;

                // The refill states follow the sprinkle pattern but are driven by the right
                // shoulder. Water is drawn in update during Action2Loop.
                case RobotState.Action2Start:
                    {
                        sRobot.setCurrentAnimation("RefillStart");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }
                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.Action2Loop;
                        }
                    }
                    break;
                case RobotState.Action2Loop:
                    {
                        sRobot.setCurrentAnimation("RefillLoop");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (GamePadManager.getRightShoulder(player) == 0)
                        {
                            rState = RobotState.Action2End;
                        }
                    }
                    break;
                case RobotState.Action2End:
                    {
                        sRobot.setCurrentAnimation("RefillEnd");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.Idle;
                        }
                    }
                    break;
            }

            // The X button asks for a shield on the selected tree, but only if that tree is
            // unshielded and at its last growth stage. B and Y request a medic and a flying
            // helper. Whether these spawns happen is decided by RobotController.
            if (bAlive || bDying)
            {
                if (GamePadManager.xButtonPressed(player))
                {
                    if (iSelectedTree > -1)
                    {
                        if (!ShieldController.isShielded(iSelectedTree))
                        {
                            if (TreeController.getTree(iSelectedTree).getGrowthStage() == TreeController.getTree(iSelectedTree).getTotalGrowthStages())
                            {
                                RobotController.spawnShield(iSelectedTree);
                            }
                        }
                    }
                }
                if (GamePadManager.bButtonPressed(player))
                {
                    RobotController.spawnMedic();
                }
                if (GamePadManager.yButtonPressed(player))
                {
                    RobotController.spawnFlying();
                }
            }
            // The HUD button hints show only while the right bumper is held.
            if (GamePadManager.rightBumperDown(player))
            {
                sHud.showButtons();
            }
            else
            {
                sHud.hideButtons();
            }
        }

        public int getRefillTarget()
        {
            return iRefillTarget;
        }

        /// <summary>
        /// Returns false when any other robot is in a refill state (start, loop or end) aimed at
        /// the same side as this robot's iRefillTarget, so one robot refills per side at a time.
        /// Robots merely walking toward that side do not block. The caller must set iRefillTarget
        /// first.
        /// </summary>
        private bool isAbleToRefill()
        {
            bool bRefillable = true;
            for (int i = 0; i < RobotController.getHarvyCount(); i++)
            {
                if (RobotController.getHarvy(i) != this)
                {
                    if (RobotController.getHarvy(i).getRefillTarget() == iRefillTarget)
                    {
                        switch (RobotController.getHarvy(i).getState())
                        {
                            case RobotState.Action2Start:

                            case RobotState.Action2Loop:

                            case RobotState.Action2End:
                                bRefillable = false;
                                break;
                        }
                    }
                }
            }
            return bRefillable;
        }

        /// <summary>
        /// Checks input for the Robot but with priority AI calculations.
        /// </summary>
        private void checkAIInput()
        {
            // If any robot is player-controlled, the AI does not use shields, medics or flying
            // helpers.
            bool bPlayers = false;

            for (int i = 0; i < RobotController.getHarvyCount(); i++)
            {
                if (RobotController.getHarvy(i).getPlayer() != -1)
                {
                    bPlayers = true;
                    break;
                }
            }

            switch (rState)
            {
                #region Idle/Moving
                case RobotState.Idle:
                case RobotState.Moving:
                    {
                        if (rState == RobotState.Moving)
                        {
                            sRobot.setCurrentAnimation("Walk");
                        }
                        else
                        {
                            sRobot.setCurrentAnimation("Idle");
                        }
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        // A shield target comes first. CalculateShieldPriority leaves it at -1
                        // while another robot already holds one, so at most one AI robot chases a
                        // shield.
                        if (!bPlayers && RobotController.isShieldUnlocked())
                        {
                            CalculateShieldPriority(20, 80);
                        }
                        else
                        {
                            iShealdTarget = -1;
                        }

                        if (iShealdTarget != -1)
                        {
                            aiTarget = AITarget.Sheald;
                        }
                        else
                        {
                            // An existing water target is scored again only after its random 1 to
                            // 4 second countdown runs out. A missing target is scored every frame
                            // until one is found.
                            if (iWaterTarget != -1 && fTillWaterPriorityCheck <= 0)
                            {
                                CalculateWaterPriority(40, 60);
                                fTillWaterPriorityCheck = Rand.NextFloat(1, 4); // Set the priority check 1-4 seconds.
                            }
                            else if (iWaterTarget == -1)
                            {
                                CalculateWaterPriority(40, 60);
                            }

                            if (iWaterTarget != -1)
                            {
                                aiTarget = AITarget.Water;
                            }
                            else
                            {
                                // With no tree worth watering, which includes carrying no water
                                // because CalculateWaterPriority needs some, the robot heads for a
                                // refill side.
                                CalculateRefillPriority();
                                aiTarget = AITarget.Refill;
                            }
                        }

                        // aiTarget becomes Idle only after a refill loop ends. Any other goal gets
                        // the robot walking.
                        if ((rState == RobotState.Idle) && (aiTarget != AITarget.Idle))
                        {
                            rState = RobotState.Moving;
                        }

                        switch (aiTarget)
                        {
                            case AITarget.Water:
                                {
                                    //  Is this the tree we're targeting?
                                    if (iSelectedTree == iWaterTarget)
                                    {
                                        rState = RobotState.ActionStart;
                                    }
                                }
                                break;

                            case AITarget.Refill:
                                {
                                    // This counts as at the edge when within half a sprite plus
                                    // one pixel of a margin. Example: MarginLeft 50 and width 64
                                    // give any X below 83.
                                    if (sRobot.getPosition().X < GameHelper.MarginLeft + (sRobot.getWidth() / 2f) + 1 ||
                                        sRobot.getPosition().X > GameHelper.MarginRight - (sRobot.getWidth() / 2f) - 1)
                                    {
                                        if (iCurrentWater < iCapacity)
                                        {
                                            // Refilling starts only when the deposit has water and
                                            // nobody else is refilling on that side. Otherwise the
                                            // robot goes Idle, and because aiTarget stays Refill
                                            // it is set back to Moving on the next frame and
                                            // checks again.
                                            if (WaterDeposit.getWaterStored() > 0 && isAbleToRefill())
                                            {
                                                if (sRobot.getPosition().X < GameHelper.getScreenWidth() / 2f)
                                                {
                                                    sRobot.setPosition(GameHelper.MarginLeft + (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                                                    bMovingLeft = false;
                                                }
                                                else
                                                {
                                                    sRobot.setPosition(GameHelper.MarginRight - (sRobot.getWidth() / 2f), GameHelper.MarginBottom);
                                                    bMovingLeft = true;
                                                }

                                                rState = RobotState.Action2Start;
                                            }
                                            else
                                            {
                                                rState = RobotState.Idle;
                                            }
                                        }
                                    }
                                }
                                break;

                            case AITarget.Sheald:
                                {
                                    // The shield is requested only when the robot stands at that
                                    // tree. Once the tree is shielded, CalculateShieldPriority no
                                    // longer picks it.
                                    if (iSelectedTree == iShealdTarget)
                                    {
                                        RobotController.spawnShield(iShealdTarget);
                                    }
                                }
                                break;
                        }
                    }
                    break;

                #endregion

                #region ActionStart

                case RobotState.ActionStart:
                    {
                        sRobot.setCurrentAnimation("SprinkleStart");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }
                        // The countdown is kept fresh during the start animation so the loop does
                        // not score water targets again straight away.
                        fTillWaterPriorityCheck = Rand.NextFloat(1, 4);
                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.ActionLoop;
                        }
                    }
                    break;

                #endregion

                #region ActionLoop

                case RobotState.ActionLoop:
                    {
                        sRobot.setCurrentAnimation("SprinkleLoop");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (fTillWaterPriorityCheck <= 0)
                        {
                            CalculateWaterPriority(40, 60);
                            fTillWaterPriorityCheck = Rand.NextFloat(1, 4); // Set the priority check 1-4 seconds.
                        }

                        // Sprinkling stops when the selected tree is no longer the chosen target
                        // or has matured. The target is cleared only if it was this tree, so the
                        // next Idle or Moving pass scores again. The Refill goal set here is
                        // recomputed there as well.
                        if ((iSelectedTree != iWaterTarget || // If this tree is NOT where you want to be, or
                            (iSelectedTree != -1 && TreeController.getTree(iSelectedTree) != null && TreeController.getTree(iSelectedTree).isMature()))) //you're watering a tree that don't need water anymore.
                        {
                            if (iSelectedTree == iWaterTarget)
                            {
                                iWaterTarget = -1;
                            }
                            aiTarget = AITarget.Refill;
                            rState = RobotState.ActionEnd;  //STOP WATERING!
                        }
                    }
                    break;

                #endregion

                #region ActionEnd

                case RobotState.ActionEnd:
                    {
                        sRobot.setCurrentAnimation("SprinkleEnd");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }
                        // A zero countdown forces a fresh water score as soon as the robot is back
                        // in Moving.
                        fTillWaterPriorityCheck = 0;
                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.Moving;
                        }
                    }
                    break;

                #endregion

                #region Action2(Refill)Start

                case RobotState.Action2Start:
                    {
                        sRobot.setCurrentAnimation("RefillStart");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        // Choose closest 
                        if (sRobot.getPosition().X < GameHelper.getScreenWidth() / 2f)
                        {
                            iRefillTarget = -1;
                        }
                        else
                        {
                            iRefillTarget = 1;
                        }

                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.Action2Loop;
                        }
                    }
                    break;

                #endregion

                #region Action2(Refill)Loop

                case RobotState.Action2Loop:
                    {
                        sRobot.setCurrentAnimation("RefillLoop");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        // Refilling ends when the robot is full or the deposit is empty. The Idle
                        // goal then stops movement until checkAIInput chooses a new one.
                        if ((iCurrentWater >= iCapacity) || WaterDeposit.getWaterStored() == 0)
                        {
                            aiTarget = AITarget.Idle;
                            rState = RobotState.Action2End;
                        }
                    }
                    break;

                #endregion

                #region Action2(Refill)End

                case RobotState.Action2End:
                    {
                        sRobot.setCurrentAnimation("RefillEnd");
                        if (!sRobot.isPlaying())
                        {
                            sRobot.play();
                        }

                        if (sRobot.isAnimationFinished())
                        {
                            rState = RobotState.Moving;
                        }
                    }
                    break;

                    #endregion
            }

            #region Specials

            // If any robot, this one included, is below half its max health, one medic is
            // requested. Example: a max of 67 triggers below 33.5. Each AI robot runs this every
            // frame it is controlled.
            if (!bPlayers && RobotController.isMedicUnlocked())
            {
                // hand out medic chests to injured robots.
                for (int i = 0; i < RobotController.getHarvyCount(); i++)
                {
                    if (RobotController.getHarvy(i).getHealth() < RobotController.getHarvy(i).getMaxHealth() / 2f)
                    {
                        RobotController.spawnMedic();
                        break;
                    }
                }
            }

            // With more than two buckets, the first full bucket that no player has grabbed
            // triggers one flying request. getGrabbedBucket is compared with the bucket's index.
            if (!bPlayers && RobotController.isFlyingUnlocked() && BucketController.getBucketCount() > 2)
            {
                for (int i = 0; i < BucketController.getBucketCount(); i++)
                {
                    if (BucketController.getBucket(i).isFull())
                    {
                        bool bCarried = false;
                        for (int u = 0; u < PlayerController.getPlayerCount(); u++)
                        {
                            if (PlayerController.getPlayer(u) != null)
                            {
                                if (PlayerController.getPlayer(u).getGrabbedBucket() == i)
                                {
                                    bCarried = true;
                                    break;
                                }
                            }
                        }
                        if (!bCarried)
                        {
                            RobotController.spawnFlying();
                            break;
                        }
                    }
                }
            }

            #endregion

            #region Move towards Target

            // This runs in every state, but update only moves the robot while it is Moving. Water
            // and shield goals give 1 when the tree is to the right and -1 otherwise.
            switch (aiTarget)
            {
                case AITarget.Water:
                    {
                        if (TreeController.getTree(iWaterTarget) != null)
                        {
                            if (sRobot.getPosition().X < TreeController.getTree(iWaterTarget).getPosition().X)
                            {
                                movementModifyer = 1;
                            }
                            else
                            {
                                movementModifyer = -1;
                            }
                        }
                    }
                    break;

                case AITarget.Refill:
                    {
                        // The refill side value, -1 or 1, is used directly as the direction.
                        movementModifyer = iRefillTarget;
                    }
                    break;

                case AITarget.Sheald:
                    {
                        if (TreeController.getTree(iShealdTarget) != null)
                        {
                            if (sRobot.getPosition().X < TreeController.getTree(iShealdTarget).getPosition().X)
                            {
                                movementModifyer = 1;
                            }
                            else
                            {
                                movementModifyer = -1;
                            }
                        }
                    }
                    break;

                default:
                    {
                        movementModifyer = 0;
                    }
                    break;
            }

            #endregion
        }

        /// <summary>
        /// Particles are emitted every 0.25 s of walking. Leftover time carries into the next
        /// interval.
        /// </summary>
        float fEmitTimer = 0;
        float fEmitDelay = 0.25f; //1 second / 4 frames = 0.25f

        float fRespawnTimer = 0;
        /// <summary>
        /// Seconds a dead robot waits before resetHealth runs. renderHud shows the whole seconds
        /// left.
        /// </summary>
        float fRespawnDelay = 30;
        DustParticleSystem dustParticles = new DustParticleSystem(20);
        LeafParticleSystem leafParticles = new LeafParticleSystem(20);

        /// <summary>
        /// Set by resetHealth and cleared once the Rise animation finishes, at which point bAlive
        /// becomes true again.
        /// </summary>
        bool bRevive = false;

        /// <summary>
        /// Advances the robot by time seconds. It tidies up sound cues and particles, then handles
        /// one of two branches. A dead robot plays Rise or counts toward respawn and returns early,
        /// skipping the facing, sprite and HUD updates that follow. A live robot takes rain damage,
        /// dies or runs its current state, and then refreshes facing, sprite and HUD.
        /// </summary>
        public void update(float time)
        {
            // A finished death cue is released so the next death can play a new one.
            if (deathSound != null)
            {
                if (deathSound.IsStopped)
                {
                    deathSound = null;
                }
            }
            // Stops the watering cue as soon as the robot leaves ActionLoop or has no health.
            if (waterSound != null && (rState != RobotState.ActionLoop || iCurrentHealth <= 0))
            {
                waterSound.Stop(AudioStopOptions.Immediate);
                waterSound = null;
            }
            // The particles advance with DrizzleGame.time rather than the time argument.
            dustParticles.Update(DrizzleGame.time);
            leafParticles.Update(DrizzleGame.time);

            dustParticles.flipDirection(bMovingLeft);
            leafParticles.flipDirection(bMovingLeft);

            if (!bAlive)
            {
                if (bRevive)
                {
                    sRobot.update(time);

                    if (sRobot.isAnimationFinished())
                    {
                        bRevive = false;
                        bAlive = true;
                    }
                }
                else
                {
                    fRespawnTimer += time;
                    if (fRespawnTimer >= fRespawnDelay)
                    {
                        resetHealth();
                    }
                }
                return;
            }
            else
            {
                if (fRefillDesitionTimer > 0)
                {
                    fRefillDesitionTimer -= time;
                }

                // Each drop that overlaps the sprite pixel for pixel costs 34 health and is
                // removed. The index steps back so the same slot is checked again after the
                // removal.
                for (int i = 0; i < RainController.getRainDropCount(); i++)
                {
                    if (Collision2D.PerPixelSprite(sRobot, RainController.getRainDrop(i).getBackground()))
                    {
                        iCurrentHealth -= (33 + 1);
                        RainController.removeRainDrop(i, true);
                        i--;
                    }
                }

                // The penalties run once per death because of the bDying guard: eco deductions up
                // by 20, a -20 score at the robot, and -5 experience. The robot then stays dying
                // until the Die animation finishes, after which it counts as dead and the respawn
                // timer runs.
                if (iCurrentHealth <= 0)
                {
                    if (!bDying)
                    {
                        sRobot.setCurrentAnimation("Die");
                        bDying = true;

                        if (deathSound == null || deathSound.IsStopped)
                        {
                            deathSound = DrizzleGame.soundBank.GetCue("Robot Dead");
                            deathSound.Play();
                        }

                        PlayerController.modifyEcoDeductions(20);
                        ScoreController.addScore(sRobot.getPosition(), -20, true);
                        RobotController.modifyHarvyExp(-5);
                    }
                    if (bDying)
                    {
                        if (sRobot.isAnimationFinished())
                        {
                            bAlive = false;
                            bDying = false;
                        }
                    }
                }
                else
                {
                    // Player robots highlight the tree they would water. AI robots only use the
                    // index.
                    iSelectedTree = getClosestTree();

                    if (iPlayer != -1)
                    {
                        if (iSelectedTree >= 0)
                        {
                            TreeController.setTreeHighlight(iSelectedTree, true);
                        }
                    }

                    switch (rState)
                    {
                        case RobotState.Idle:
                            break;

                        case RobotState.Moving:
                            {
                                if (fTillWaterPriorityCheck > 0)
                                {
                                    fTillWaterPriorityCheck -= time;
                                }

                                // Check boundaries
                                if (movementModifyer > 0)
                                {
                                    if (sRobot.getPosition().X + (movementModifyer * iMoveSpeed * time) >= GameHelper.MarginRight)
                                    {
                                        movementModifyer = 0;
                                    }
                                    bMovingLeft = false;
                                }
                                else if (movementModifyer < 0)
                                {
                                    if (sRobot.getPosition().X + (movementModifyer * iMoveSpeed * time) <= GameHelper.MarginLeft)
                                    {
                                        movementModifyer = 0;
                                    }
                                    bMovingLeft = true;
                                }

                                iSelectedTree = getClosestTree();

                                // The robot halts only when its selected tree is the active
                                // target: the shield target if set, otherwise the water target. A
                                // -1 target never halts it.
                                if (iShealdTarget != -1)
                                {
                                    if ((iSelectedTree != -1 && iSelectedTree != iShealdTarget) || iSelectedTree == -1)
                                    {
                                        sRobot.setPosition(sRobot.getPosition().X + (movementModifyer * iMoveSpeed * time), sRobot.getPosition().Y);
                                    }
                                }
                                else
                                {
                                    if ((iSelectedTree != -1 && iSelectedTree != iWaterTarget) || iSelectedTree == -1)
                                    {
                                        sRobot.setPosition(sRobot.getPosition().X + (movementModifyer * iMoveSpeed * time), sRobot.getPosition().Y);
                                    }
                                }

                                // Particles keep coming while the robot is in Moving, even on
                                // frames where it is held in place.
                                fEmitTimer += time;
                                if (fEmitTimer >= fEmitDelay)
                                {
                                    fEmitTimer -= fEmitDelay;
                                    dustParticles.AddParticles(sRobot.getPosition());
                                    leafParticles.AddParticles(sRobot.getPosition());
                                }
                            }
                            break;

                        case RobotState.Action2Loop:
                            {

                                fRefillTime += time;

                                // Four times a second the robot draws up to 5 units, or only the
                                // space left. Example: capacity 30 holding 27 asks for 3. It adds
                                // whatever amount getWater returns.
                                if (fRefillTime > 0.25f && iCurrentWater < iCapacity) //4 times per second, not full.
                                {
                                    fRefillTime -= 0.25f;
                                    //Refill. Remove amount from deposit if full.
                                    if (iCurrentWater + 5 <= iCapacity)
                                    {
                                        iCurrentWater += WaterDeposit.getWater(5);
                                    }
                                    else
                                    {
                                        iCurrentWater += WaterDeposit.getWater(iCapacity - iCurrentWater);
                                    }
                                }
                                else if (iCurrentWater >= iCapacity)
                                {
                                    rState = RobotState.Action2End;
                                }
                            }
                            break;

                        case RobotState.ActionLoop:
                            {
                                if (fTillWaterPriorityCheck > 0)
                                {
                                    fTillWaterPriorityCheck -= time;
                                }

                                if (waterSound == null || waterSound.IsStopped)
                                {
                                    waterSound = DrizzleGame.soundBank.GetCue("Watering");
                                    waterSound.Play();
                                }

                                fWaterTime += time;

                                // Every 0.25 s one unit leaves the robot, the selected tree gets 1
                                // water, experience rises by 1, and a bound player gains 2 eco.
                                // Example: 30 units last 7.5 seconds of watering.
                                if (fWaterTime > 0.25f && iCurrentWater > 0) //4 times per second.
                                {
                                    fWaterTime -= 0.25f;
                                    iCurrentWater -= 1;
                                    if (iPlayer != -1)
                                    {
                                        PlayerController.getPlayer(iPlayer).modifyEco(2);
                                    }
                                    if (iSelectedTree != -1)
                                    {
                                        TreeController.getTree(iSelectedTree).water(1);
                                    }
                                    RobotController.modifyHarvyExp(1);
                                }
                                else if (iCurrentWater == 0)
                                {
                                    rState = RobotState.ActionEnd;
                                    if (waterSound != null)
                                    {
                                        waterSound.Stop(AudioStopOptions.Immediate);
                                        waterSound = null;
                                    }
                                }
                            }
                            break;
                    }
                }
            }   //End of alive.

            // Facing left uses the unflipped texture, and facing right mirrors it.
            if (bMovingLeft)
            {
                sRobot.setEffect(SpriteEffects.None);
            }
            else
            {
                sRobot.setEffect(SpriteEffects.FlipHorizontally);
            }

            sRobot.update(time);
            // Both bars are ratios. iMaxHealth and iCapacity are only non-zero after initialise.
            sHud.setHealthPercent((float)iCurrentHealth / iMaxHealth);
            sHud.setWaterPercent((float)iCurrentWater / iCapacity);
            // The HUD sits 10 pixels above the sprite's top and the name label at the top, both
            // measured from the feet pivot.
            sHud.setPosition(sRobot.getPosition() + new Vector2(0, -(sRobot.getHeight() + 10)));

            sPlayerName.setPosition(sRobot.getPosition() + new Vector2(0, -(sRobot.getHeight())));
        }

        public void render()
        {
            leafParticles.Draw();
            dustParticles.Draw();
            sRobot.render(DrizzleGame.spriteBatch);
        }

        /// <summary>
        /// The name label is drawn for player robots only, and their HUD is hidden while dying or
        /// reviving. Any robot waiting to respawn shows its countdown cut down to whole seconds.
        /// Example: a timer at 12.7 shows 17.
        /// </summary>
        public void renderHud()
        {
            if (iPlayer != -1)
            {
                sPlayerName.renderFull(DrizzleGame.spriteBatch);
                if (bAlive && !bDying && !bRevive)
                {
                    sHud.render();
                }
            }
            if (!bAlive && !bRevive && !bDying)
            {
                ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, sRobot.getPosition() + new Vector2(0, -(sRobot.getHeight() - 5)), StringAlignment.Center, true, ((int)(fRespawnDelay - fRespawnTimer)).ToString());
            }
        }

        public Vector2 getPosition()
        {
            return sRobot.getPosition();
        }

        /// <summary>
        /// Clears the water target and, if the robot carries water, sets it to the tree with the
        /// highest score. The score has a distance term weighted by distanceMultiplyer that falls
        /// as the tree gets farther away. Trees not yet at their last growth stage also get a
        /// health term weighted by healthMultiplyer that grows as their health falls. A score must
        /// be above 0 to count, and ties keep the lower index.
        /// </summary>
        private void CalculateWaterPriority(float distanceMultiplyer, float healthMultiplyer)
        {
            iWaterTarget = -1;
            float fBest = 0;
            if (iCurrentWater > 0) //If I have water to give!
            {
                for (int i = 0; i < TreeController.getMaxCount(); i++)
                {
                    if (TreeController.getTree(i) != null)
                    {
                        float fPriority = 0;
                        // How close?
                        float fDistance = Vector2.Distance(TreeController.getTree(i).getPosition(), sRobot.getPosition());
                        fPriority += (1 - Util.fuzzy(fDistance, 0, GameHelper.getScreenWidth())) * distanceMultiplyer;

                        if (TreeController.getTree(i).getGrowthStage() < TreeController.getTree(i).getTotalGrowthStages())
                        {
                            // How healthy?
                            float fHealth = TreeController.getTree(i).getHealth();
                            float fMaxHealth = TreeController.getTree(i).getMaxHealth();
                            fPriority += (1 - Util.fuzzy(fHealth, 0, fMaxHealth)) * healthMultiplyer;
                        }

                        if (fPriority > fBest)
                        {
                            fBest = fPriority;
                            iWaterTarget = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the shield target and stops there unless a shield is ready and no robot already
        /// holds a shield target. This robot's own target was just cleared, so it does not block
        /// itself. Only unshielded trees at their last growth stage are scored. Unlike watering,
        /// healthier trees score higher here.
        /// </summary>
        private void CalculateShieldPriority(float distanceMultiplyer, float healthMultiplyer)
        {
            iShealdTarget = -1;
            float fBest = 0;
            if (RobotController.isShieldReady())
            {
                for (int i = 0; i < RobotController.getHarvyCount(); i++)
                {
                    if (RobotController.getHarvy(i).getShealdTarget() != -1)
                    {
                        return;
                    }
                }
                for (int i = 0; i < TreeController.getMaxCount(); i++)
                {
                    if (TreeController.getTree(i) != null)
                    {
                        if (!ShieldController.isShielded(i))
                        {
                            if (TreeController.getTree(i).getGrowthStage() == TreeController.getTree(i).getTotalGrowthStages())
                            {
                                float fPriority = 0;
                                // How close?
                                float fDistance = Vector2.Distance(TreeController.getTree(i).getPosition(), sRobot.getPosition());
                                fPriority += (1 - Util.fuzzy(fDistance, 0, GameHelper.getScreenWidth())) * distanceMultiplyer;

                                float fHealth = TreeController.getTree(i).getHealth();
                                float fMaxHealth = TreeController.getTree(i).getMaxHealth();
                                fPriority += Util.fuzzy(fHealth, 0, fMaxHealth) * healthMultiplyer;

                                if (fPriority > fBest)
                                {
                                    fBest = fPriority;
                                    iShealdTarget = i;
                                }
                            }
                        }
                    }
                }
            }
        }

        public int getShealdTarget() { return iShealdTarget; }

        /// <summary>
        /// Chooses the nearer margin as the refill side, at most once per fRefillDesitionDelay
        /// seconds. Equal distances choose the right side, 1. Between decisions the old side is
        /// kept.
        /// </summary>
        private void CalculateRefillPriority()
        {
            if (fRefillDesitionTimer <= 0)
            {
                fRefillDesitionTimer = fRefillDesitionDelay;
                iRefillTarget = -1;

                Vector2 vSideLeft = new Vector2(GameHelper.MarginLeft, GameHelper.MarginBottom);
                Vector2 vSideRight = new Vector2(GameHelper.MarginRight, GameHelper.MarginBottom);

                float fLeftDistance = Vector2.Distance(vSideLeft, sRobot.getPosition());
                float fRightDistance = Vector2.Distance(vSideRight, sRobot.getPosition());

                if (fLeftDistance < fRightDistance)
                {
                    iRefillTarget = -1;
                }
                else
                {
                    iRefillTarget = 1;
                }
            }
        }

        /// <summary>
        /// Forces the AI to score water targets again on its next pass. The shield and refill
        /// targets are left as they are.
        /// </summary>
        public void resetTargets()
        {
            fTillWaterPriorityCheck = 0;
            iWaterTarget = -1;
        }
    }
}
