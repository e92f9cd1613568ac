/*
 * Runs one playable stage on top of many static controllers (clouds, rain, buckets, trees, robots,
 * monsters, players, scores). loadLevel takes a 1-based level index; it chooses per-level or
 * default art using the startup-built levelContentSettings, reads the level's LevelData and loads
 * its cloud and monster scripts. initialise then passes textures and settings to the controllers,
 * sets the forces and starting trees, and places the HUD. After the countdown, each update
 * delivers buckets to colour deposits and catches raindrops, scores eco points, gives awards, and
 * ends the level by setting the GameOver state, which DrizzleGame reads. The calls must run in the
 * order loadLevel, initialise, then update/render; resetLevel restarts without reloading assets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;
using System.Xml.Serialization;
using Drizzle_Xbox_360.Localization;
using System.Xml.Schema;
using Microsoft.Xna.Framework.GamerServices;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// One instance holds the assets and per-run state for the level being played. Almost all of
    /// the live game objects are held by static controllers that this class drives.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Cloud textures are chosen in loadLevel, per level or default, and passed to
        /// CloudController in initialise.
        /// </summary>
        Texture2D tRedCloud;
        Texture2D tBlueCloud;
        Texture2D tGreenCloud;
        Texture2D tYellowCloud;
        /// <summary>
        /// Two smoke emitters at the factory. update places them with per-level offsets from the
        /// factory sprite and tints them by eco level.
        /// </summary>
        SmokePlumeParticleSystem factoryLeft;
        SmokePlumeParticleSystem factoryRight;
        /// <summary>
        /// Seconds since the last smoke puff. It resets to zero on each puff and is compared with
        /// fEmitDelay.
        /// </summary>
        float fEmitTimer;
        /// <summary>
        /// Tree sheet chosen in loadLevel (per-level or DefaultTree) and passed to TreeController
        /// in initialise.
        /// </summary>
        ExTexture tTree;

        /// <summary>
        /// Replaced by the XML-loaded LevelData in loadLevel. Layer positions, factory position,
        /// animals and settings such as bucket limit, rain speed and eco thresholds all come from
        /// it.
        /// </summary>
        public LevelData lData = new LevelData();
        /// <summary>
        /// One sprite per background layer, filled in loadLevel. Index 0 is drawn last, in front of
        /// the others.
        /// </summary>
        List<Sprite> sLayers = new List<Sprite>();
        /// <summary>
        /// Filled at startup by DrizzleGame.InitialiseLoading, one entry per level; level n is at
        /// index n - 1.
        /// </summary>
        public static List<LevelContentSettings> levelContentSettings;

        //hud
        Sprite sBotleft; //left hud bottom
        /// <summary>
        /// The two bottom HUD panels. The deposit zones and water labels are placed relative to
        /// their positions.
        /// </summary>
        Sprite sBotright; //right hud bottom

        //deposit boundary stuff
        Sprite sHud; //the entire hud
        /// <summary>
        /// Deposit zones are static so the static get*DepositPosition methods can return their
        /// centres. Each Level constructor replaces them, so only the newest instance's zones are
        /// used.
        /// </summary>
        static Sprite sGreenDeposit; //green deposit boundary
        static Sprite sYellowDeposit; //yellow deposit boundary
        static Sprite sRedDeposit; //red deposit boundary
        static Sprite sBlueDeposit; //blue deposit boundary

        //level terms
        bool bLevelComplete;
        /// <summary>
        /// Set when the trees run out. The win check requires it to be false, so a loss and a win
        /// can't both happen in the same frame.
        /// </summary>
        bool bLevelFailed;

        /// <summary>
        /// Drop sprites are recreated by clear; the shown code does not draw them.
        /// </summary>
        Sprite sRedDrop = new Sprite();
        Sprite sBlueDrop = new Sprite();
        Sprite sGreenDrop = new Sprite();
        Sprite sYellowDrop = new Sprite();

        /// <summary>
        /// Seconds between smoke puffs; update recomputes it every frame from the eco percentage.
        /// </summary>
        float fEmitDelay = 0.125f;

        //score
        ExString esWaterLabel = new ExString();

        //display
        EcoBar ecoDisplay;
        /// <summary>
        /// Factory sprite, initialised in loadLevel and positioned from lData.vFactoryPosition
        /// every frame. It is the anchor for both smoke emitters.
        /// </summary>
        Sprite sFactory = new Sprite();

        //score
        ExString esHudData = new ExString();

        //stuff
        float fElapsed;
        /// <summary>
        /// Grade returned by getLevelGrade. An empty string means the level was failed; after a win
        /// it holds the eco grade. It starts as "C" and resetLevel puts it back.
        /// </summary>
        string sCompletedGrade = "C";

        /// <summary>
        /// Counts every raindrop caught by any bucket, whatever the colour. At the win it is
        /// compared with iTotalDrops for the NotADrop award.
        /// </summary>
        int iNumOfCollectedDrops;

        /// <summary>
        /// Expected number of drops for the level: 20 per remaining cloud when the script is
        /// loaded. For example, 12 clouds give 240.
        /// </summary>
        int iTotalDrops;

        /// <summary>
        /// Sum of all players' eco scores, recomputed every gameplay frame. In co-op, render shows
        /// it minus the shared deductions, and the win check stores it.
        /// </summary>
        int iCoopScore;

        //forces
        Force fGravity;
        /// <summary>
        /// Gravity and wind are registered with ForceManager by name in initialise, as constant,
        /// global forces.
        /// </summary>
        Force fWind;

        /// <summary>
        /// High scores are loaded at most once per Level instance: on the first loadLevel with at
        /// least one player and no profile save in progress.
        /// </summary>
        bool bLoadScores = true;

        public Level()
        {
            // Both smoke systems are constructed with the same argument, 100, and are only set up
            // later, in initialise.
            factoryLeft = new SmokePlumeParticleSystem(100);
            factoryRight = new SmokePlumeParticleSystem(100);

            sBotleft = new Sprite();
            sBotright = new Sprite();

            // Overwrites the static deposit sprites shared by every Level instance.
            sGreenDeposit = new Sprite();
            sYellowDeposit = new Sprite();
            sRedDeposit = new Sprite();
            sBlueDeposit = new Sprite();
            sHud = new Sprite();

            fGravity = new Force();
            fWind = new Force();

            ecoDisplay = new EcoBar();
        }

        /// <summary>
        /// Offsets from the factory sprite's position to each smoke stack; loadLevel sets them per
        /// level.
        /// </summary>
        Vector2 factoryLeftOffset = Vector2.Zero;
        Vector2 factoryRightOffset = Vector2.Zero;
        /// <summary>
        /// Builds the level from its 1-based index, which must point to an existing
        /// levelContentSettings entry (1 to 6 from the startup scan). It calls clear first, so
        /// nothing from the previous level carries over. initialise must be called afterwards to
        /// pass the chosen textures and settings to the controllers.
        /// </summary>
        public void loadLevel(int levelindex)
        {
            //load level into level class
            clear();

            //status
            if (GameMenu.bSinglePlayer)
            {
                // In single player, the presence mode and level value are set unless the current
                // mode equals (GamerPresenceMode)19. In co-op, every player's presence is set. The
                // modes are numeric casts and the value is the level index.
                if (PlayerController.getPlayer(0).playerGamer.Presence.PresenceMode != (GamerPresenceMode)19)
                {
                    PlayerController.getPlayer(0).playerGamer.Presence.PresenceMode = (GamerPresenceMode)9;
                    PlayerController.getPlayer(0).playerGamer.Presence.PresenceValue = levelindex;
                }
            }
            else
            {
                for (int a = 0; a < PlayerController.getPlayerCount(); a++)
                {
                    PlayerController.getPlayer(a).playerGamer.Presence.PresenceMode = (GamerPresenceMode)11;
                    PlayerController.getPlayer(a).playerGamer.Presence.PresenceValue = levelindex;
                }
            }

            //load scores

            if (bLoadScores &&  PlayerController.getPlayerCount() > 0 && !ProfileSave.isSaving())
            {
                // Loads high scores from player 0's storage device. The player-count check
                // guarantees player 0 exists.
                HighscoreDataManager.loadData(PlayerController.getPlayer(0).getStorageDevice());
                bLoadScores = false;
            }

            // Bloom content is loaded again on every level load. render calls Bloom.Draw each
            // frame.
            Bloom.LoadContent();

            // Creates one sprite per layer counted at startup, using the same "Level<n>-Layer<a>"
            // key as was registered. update and render index lData.vLayerPositions by layer, and
            // lData is replaced by the XML below, so the level's data.xml must provide a position
            // for every layer.
            for (int a = 0; a < levelContentSettings[levelindex - 1].layers; a++)
            {
                Sprite s = new Sprite();
                s.initialise(ContentLoader.getTexture("Level" + levelindex.ToString() + "-Layer" + a.ToString()));

                lData.vLayerPositions.Add(Vector2.Zero);
                sLayers.Add(s);
            }


            // Each colour uses its per-level cloud if one was found at startup, or the default
            // cloud otherwise. Indices 0 to 3 are blue, green, red and yellow, as set in
            // InitialiseLoading.
            if (levelContentSettings[levelindex - 1].customClouds[0])
            {
                tBlueCloud = ContentLoader.getTexture("Level" + levelindex.ToString() + "-CloudBlue");
            }
            else
            {
                tBlueCloud = ContentLoader.getTexture("DefaultCloudBlue");
            }
            if (levelContentSettings[levelindex - 1].customClouds[1])
            {
                tGreenCloud = ContentLoader.getTexture("Level" + levelindex.ToString() + "-CloudGreen");
            }
            else
            {
                tGreenCloud = ContentLoader.getTexture("DefaultCloudGreen");
            }
            if (levelContentSettings[levelindex - 1].customClouds[2])
            {
                tRedCloud = ContentLoader.getTexture("Level" + levelindex.ToString() + "-CloudRed");
            }
            else
            {
                tRedCloud = ContentLoader.getTexture("DefaultCloudRed");
            }
            if (levelContentSettings[levelindex - 1].customClouds[3])
            {
                tYellowCloud = ContentLoader.getTexture("Level" + levelindex.ToString() + "-CloudYellow");
            }
            else
            {
                tYellowCloud = ContentLoader.getTexture("DefaultCloudYellow");
            }
            // The per-level tree and factory override the defaults the same way.
            if (levelContentSettings[levelindex-1].customTree)
            {
                tTree = ContentLoader.getExTexture("Level" + levelindex.ToString() + "-Tree");
            }
            else
            {
                tTree = ContentLoader.getExTexture("DefaultTree");
            }
            if (levelContentSettings[levelindex-1].customFactory)
            {
                sFactory.initialise(ContentLoader.getTexture("Level" + levelindex.ToString() + "-Factory"));
            }
            else
            {
                sFactory.initialise(ContentLoader.getTexture("DefaultFactory"));
            }

            // The LevelData that DrizzleGame registered under "Level<n>". From here on, settings,
            // layer and factory positions, and animals come from this object.
            lData = (LevelData)ContentLoader.getXML("Level" + levelindex.ToString());

            // The total must be taken right after the script loads, before any cloud is used. For
            // example, 8 clouds give iTotalDrops = 160.
            CloudController.loadCloudScript(levelindex);
            iTotalDrops = CloudController.getCloudsRemaining() * 20;

            //monster controller
            MonsterController.loadMonsterScript(levelindex);

            // Animal textures are passed in sheep, rabbit, elephant order, then animals are added
            // from lData further down.
            AnimalController.initialise();
            AnimalController.setAnimalTextures(ContentLoader.getTexture("AnimalSheep"), ContentLoader.getTexture("AnimalRabbit"), ContentLoader.getTexture("AnimalElephant"));


            // Smoke-stack offsets depend on the factory art. Levels 1, 2, 4 and 5 share one pair,
            // and 3 and 6 have their own. Any other index keeps the offsets from the previous
            // load.
            switch (levelindex)
            {
                case 1:
                    factoryLeftOffset = new Vector2(177, 8);
                    factoryRightOffset = new Vector2(221, 30);
                    break;
                case 2:
                    factoryLeftOffset = new Vector2(177, 8);
                    factoryRightOffset = new Vector2(221, 30);
                    break;
                case 3:
                    factoryLeftOffset = new Vector2(25, 8);
                    factoryRightOffset = new Vector2(70, 30);
                    break;
                case 4:
                    factoryLeftOffset = new Vector2(177, 8);
                    factoryRightOffset = new Vector2(221, 30);
                    break;
                case 5:
                    factoryLeftOffset = new Vector2(177, 8);
                    factoryRightOffset = new Vector2(221, 30);
                    break;
                case 6:
                    factoryLeftOffset = new Vector2(74, 72);
                    factoryRightOffset = new Vector2(174, 125);
                    break;
            }
            // Each animal in the level data is added at its stored position, with its stored type.
            for (int a = 0; a < lData.animalList.Count; a++)
            {
                AnimalController.add(lData.animalList[a].aType, lData.animalList[a].vPosition);
            }

            GameCursor.reset();
        }

        //initialisation
        public void initialise()
        {
            // Passes the textures and settings chosen in loadLevel to the static controllers and
            // sets forces, starting trees, shields, HUD sprites and the eco bar. It reads
            // lData.settings and the fields set in loadLevel, so it must follow loadLevel.
            factoryLeft.Initialize();
            factoryRight.Initialize();



            // Cloud textures are passed in red, blue, green, yellow order, which is not the
            // blue-green-red-yellow order of customClouds.
            CloudController.setCloudTexture(tRedCloud, tBlueCloud, tGreenCloud, tYellowCloud);
            // Monster sheets use getExTexture because they were registered with addExTexture.
            MonsterController.setMonsterTextures(ContentLoader.getExTexture("RobotEvilHarvey"), ContentLoader.getExTexture("RobotEvilFlying"));

            //rain raindrop
            RainController.setRainTexture(ContentLoader.getExTexture("RainDrop"));
            // The rain spawn time comes from the level's fRainSpeed setting.
            RainController.setSpawnTime(lData.settings.fRainSpeed);

            //buckets
            BucketController.setPointLimit(lData.settings.iBucketLimit);
            // The point limit is set before BucketController.initialise, using the level's
            // iBucketLimit; resetLevel sets it again after its reset.
            BucketController.initialise();
            BucketController.setBucketHealthTexture(ContentLoader.getTexture("BucketHealth"));
            BucketController.setWaterTextures(ContentLoader.getTexture("BucketFillRed"),
                                              ContentLoader.getTexture("BucketFillGreen"),
                                              ContentLoader.getTexture("BucketFillYellow"),
                                              ContentLoader.getTexture("BucketFillBlue"));
            BucketController.setBucketTextures(ContentLoader.getExTexture("BucketRed"),
                                               ContentLoader.getExTexture("BucketGreen"),
                                               ContentLoader.getExTexture("BucketYellow"),
                                               ContentLoader.getExTexture("BucketBlue"));


            //shield
            ShieldController.setShieldTexture(ContentLoader.getExTexture("ShieldBG"), ContentLoader.getTexture("ShieldDisplacement"));

            //trees
            TreeController.setTreeTexture(tTree, ContentLoader.getTexture("TreeSeed"));

            //force to gravity
            fGravity.initialise(Vector3.Zero, Vector3.Zero, new Vector3(0.0f, 2.0f, 0.0f), ForceType.Constant, ForceEffect.Global);
            // Gravity pushes 2 units down the Y axis and wind 2 units along X. Both are constant
            // and global, and are added to ForceManager by name just after.
            fWind.initialise(Vector3.Zero, Vector3.Zero, new Vector3(2.0f, 0.0f, 0.0f), ForceType.Constant, ForceEffect.Global);
            ForceManager.addForce(fGravity, "Gravity");
            ForceManager.addForce(fWind, "Wind");

            //starting trees
            TreeController.clear();
            // Adds the level's iStartingTrees trees to an emptied TreeController. When the tree
            // count later reaches zero, update fails the level.
            for (int a = 0; a < lData.settings.iStartingTrees; a++)
            {
                TreeController.addTree(false, true);
            }


            // The shield controller is started with the value 1.
            ShieldController.initialise(1);

            sBotleft.initialise(ContentLoader.getTexture("HudLeftDeposit"));
            sBotright.initialise(ContentLoader.getTexture("HudRightDeposit"));
            sGreenDeposit.initialise(ContentLoader.getTexture("HudDepositGreen"));
            sYellowDeposit.initialise(ContentLoader.getTexture("HudDepositYellow"));
            sRedDeposit.initialise(ContentLoader.getTexture("HudDepositRed"));
            sBlueDeposit.initialise(ContentLoader.getTexture("HudDepositBlue"));

            // HUD layout. The left panel is at (0, 201) and the right panel is flush with the
            // right screen edge at the same height. Each zone is 18 pixels inside its margin. The
            // top zones sit 85 above their panel (y = 116) and the lower zones 175 below that (y =
            // 291).
            sBotleft.setPosition(0, 201);
            sBotright.setPosition(GameHelper.getScreenWidth() - sBotright.getWidth(), 201);
            sGreenDeposit.setPosition(GameHelper.MarginLeft + 18, sBotleft.getPosition().Y - 85);
            sYellowDeposit.setPosition(GameHelper.MarginLeft + 18, sBotleft.getPosition().Y + 175 - 85);
            // Right-side zones line up on their right edge: x = MarginRight - (width + 18), so
            // their own width is part of the placement.
            sRedDeposit.setPosition(GameHelper.MarginRight - (sRedDeposit.getWidth() + 18), sBotright.getPosition().Y - 85);
            sBlueDeposit.setPosition(GameHelper.MarginRight - (sBlueDeposit.getWidth() + 18), sBotright.getPosition().Y + 175 - 85);

            // The eco bar takes the level's five grade thresholds in F, D, C, B, A order. Its
            // getGrade result becomes the level grade at the win.
            ecoDisplay.initialise(ContentLoader.getTexture("HudEcoBar"), ContentLoader.getTexture("HudEcoPointer"), lData.settings.iEcoF, lData.settings.iEcoD, lData.settings.iEcoC, lData.settings.iEcoB, lData.settings.iEcoA);
            // Centred 123 pixels left of the screen middle (x = 517 on a 1280-wide screen), 3
            // pixels under the top margin.
            ecoDisplay.setPosition(new Vector2(GameHelper.getScreenWidth() / 2 - 123, GameHelper.MarginTop + 3));

            // Resets the sky to day; update moves it on with the eco percentage.
            Sky.initialiseDay();

            sHud.initialise(ContentLoader.getTexture("HudBG"));
            // The main HUD bar is centred horizontally at the top of the screen. render places its
            // labels at fixed offsets from it.
            sHud.setPosition(GameHelper.getScreenWidth() / 2 - sHud.getWidth() / 2, 0);



            // Layers and the factory are placed from the loaded data straight away, so they are
            // already in position during the countdown.
            for (int a = 0; a < sLayers.Count; a++)
            {
                sLayers[a].setPosition(lData.vLayerPositions[a]);
            }

            sFactory.setPosition(lData.vFactoryPosition);

            // The countdown starts here. update does nothing but position sprites until it has
            // finished.
            Countdown.initialise();

            esWaterLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            esWaterLabel.setScale(0.75f);
            esHudData.initialise(DrizzleGame.sFont, Color.Lime);

            // Harvey's upgrade stats come from player 0's career data in single player and from
            // player 0's co-op data in co-op.
            if(GameMenu.bSinglePlayer)
                RobotController.initialise(PlayerController.getPlayer(0).getCareerData().harveyStats);
            else
                RobotController.initialise(PlayerController.getPlayer(0).getCoopData().harveyStats);


            // The eco bar is reset last, after all setup.
            ecoDisplay.reset();
        }

        /// <summary>
        /// The layer index must be within the layer positions loaded from the level data.
        /// </summary>
        public void setLayerPosition(int layer, Vector2 pos)
        {
            lData.vLayerPositions[layer] = pos;
        }

        public void generateRandomStage(int stageNum)
        {
        }

        //clear the level property
        public void clear()
        {
            // Throws away the level data, layer sprites and the factory sprite so loadLevel can
            // start fresh. The old LevelData is replaced, not emptied, so anything still holding
            // it keeps its contents.
            lData = new LevelData();
            sLayers = new List<Sprite>();

            sRedDrop = new Sprite();
            sBlueDrop = new Sprite();
            sGreenDrop = new Sprite();
            sYellowDrop = new Sprite();
            sFactory = new Sprite();

            // Score pop-ups are cleared together with the level.
            ScoreController.reset();
        }

        /// <summary>
        /// Restarts the current level without reloading textures or XML. It clears the result
        /// flags, the grade, all controllers and each player's eco score and combo, then rebuilds
        /// trees and scripts from the lData kept from loadLevel. The scripts are reloaded from
        /// GameSettings.iSelectedLevel, so that must be the level loaded last.
        /// </summary>
        public void resetLevel()
        {
            // The grade goes back to its "C" default, not to the failed value "".
            ScoreController.reset();
            bLevelComplete = false;
            bLevelFailed = false;
            sCompletedGrade = "C";

            ecoDisplay.reset();
            Countdown.reset();
            CloudController.reset();
            // The drop total is worked out from the cloud count left after CloudController.reset,
            // in the same way as loadLevel. The collected-drop count is cleared so the NotADrop
            // check starts from zero.
            iTotalDrops = CloudController.getCloudsRemaining() * 20;
            iNumOfCollectedDrops = 0;

            //monster controller
            MonsterController.reset();

            //buckets
            BucketController.reset();
            RobotController.reset();
            ShieldController.reset();

            //clear raindrops
            RainController.reset();

            //reset player attributes
            for (int a = 0; a < PlayerController.getPlayerCount(); a++)
            {
                // Adding minus the current score brings each player's eco score to zero. For
                // example, a score of 140 gets modifyEco(-140).
                PlayerController.getPlayer(a).modifyEco(-PlayerController.getPlayer(a).getEcoScore());
                PlayerController.getPlayer(a).clearBucketCombo();
            }

            //reload trees
            TreeController.clear();
            // Stored water is cleared with the trees, and the bucket point limit is set again
            // after BucketController.reset.
            WaterDeposit.clear();
            BucketController.setPointLimit(lData.settings.iBucketLimit);
            for (int a = 0; a < lData.settings.iStartingTrees; a++)
            {
                TreeController.addTree(false, true);
            }

            // Scripts are reloaded after the controller resets so the level restarts from the
            // beginning of its scripts.
            CloudController.loadCloudScript(GameSettings.iSelectedLevel);
            MonsterController.loadMonsterScript(GameSettings.iSelectedLevel);

            // Speeds for cursors 0 and 1 go back to 1.0 before the cursors are reset.
            GameCursor.setCursorSpeed(0, 1.0f);
            GameCursor.setCursorSpeed(1, 1.0f);

            GameCursor.reset();
            // Shared eco deductions are cleared last, so the HUD score starts at zero.
            PlayerController.resetEcoDeductions();
        }

        //update
        public void update(GameTime time)
        {
            //update timer
            Countdown.update((float)time.ElapsedGameTime.TotalSeconds);
            // One gameplay frame. Until the countdown ends, only sprites are positioned. After it,
            // buckets are delivered to deposits and catch raindrops, then all controllers update,
            // awards are checked, loss and win are decided, layers are repositioned and factory
            // smoke is emitted. Loss and win end play by setting GameOver with previous InGame,
            // which DrizzleGame's GameOver case reads once.
            esWaterLabel.setText(WaterDeposit.getWaterStored().ToString());

            // During the countdown, layers and the factory are placed and the method returns, so
            // no time builds up and no controller moves.
            if (!Countdown.isDone()) //countdown not done
            {
                for (int a = 0; a < sLayers.Count; a++)
                {
                    sLayers[a].setPosition(lData.vLayerPositions[a]);
                }
                sFactory.setPosition(lData.vFactoryPosition);
                return;
            }

            //timer
            fElapsed += (float)time.ElapsedGameTime.TotalSeconds;

            //coop stuff
            iCoopScore = 0;
            // The co-op total is rebuilt from zero every frame, as the sum of all players' eco
            // scores.
            for (int a = 0; a < PlayerController.getPlayerCount(); a++)
            {
                iCoopScore += PlayerController.getPlayer(a).getEcoScore();
            }

            //buckets
            for (int a = 0; a < BucketController.getBucketCount(); a++)
            {
                // Buckets held by an evil robot are skipped completely: no deposit and no raindrop
                // catching.
                Bucket b = BucketController.getBucket(a);
                if (!b.getEvilRobotGrabbed())
                {
                    // A bucket only counts as held if no robot holds it and some Hand-type
                    // player's grabbed index equals this bucket's index. A held bucket cannot be
                    // delivered.
                    bool handHolding = false;
                    if (!b.getRobotGrabbed())
                    {
                        for (int c = 0; c < PlayerController.getPlayerCount(); c++)
                        {
                            if (GameSettings.playerTypes[c] == PlayerType.Hand)
                            {
                                if (PlayerController.getPlayer(c).getGrabbedBucket() == a)
                                {
                                    handHolding = true;
                                    break;
                                }
                            }
                        }
                    }

                    //deposit checks
                    {
                        #region Blue
                        // Blue zone. A robot-held bucket is only delivered here if it is blue. A
                        // free bucket is delivered whatever its colour and is then judged: blue
                        // earns points, anything else is penalised.
                        if (b.checkBoundCollision(sBlueDeposit) && !handHolding)
                        {
                            if ((b.getRobotGrabbed() && b.getBucketColour() == CloudColour.Blue) || !b.getRobotGrabbed())
                            {
                                if (b.getBucketColour() == CloudColour.Blue)
                                {
                                    int bonus = 0;
                                    // A full bucket adds a bonus of 15, increases the owner's
                                    // combo and full-blue count, and can give FirstFull and
                                    // Rainbow. A partial bucket resets the combo.
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                        PlayerController.getPlayer(b.getOwner()).addBucketCombo();
                                        PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullBlue++;

                                        if (!PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.FirstFull))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.FirstFull);

                                        //check for rainbow
                                        if (PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullBlue > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullGreen > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullRed > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullYellow > 0 &&
                                            !PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.Rainbow))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.Rainbow);
                                    }
                                    else
                                    {
                                        PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    }

                                    // Eco reward is twice the load plus bonus. For example, a full
                                    // 20-drop bucket gives (20 + 15) x 2 = 70, and a bucket
                                    // holding 12 of 20 gives 24.
                                    PlayerController.getPlayer(b.getOwner()).modifyEco((b.getCurrentLoad() + bonus) * 2);
                                    int combo = PlayerController.getPlayer(b.getOwner()).getBucketCombo();
                                    // If the combo is above 1, the pop-up shows it; the points
                                    // awarded are the same either way.
                                    if (combo > 1)
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true, combo);
                                    else
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true);
                                    // Only the raw load goes to stored water, without the bonus.
                                    // That stored value is shown on the bottom HUD panels.
                                    WaterDeposit.addWater(b.getCurrentLoad());
                                }
                                else
                                {
                                    // Wrong colour: the deny cue plays and the combo resets. The
                                    // same amount that would have been earned is added to the
                                    // shared deductions and shown as a negative pop-up, for
                                    // example -70 for a full 20-drop bucket. The player's own eco
                                    // score and the stored water are not changed.
                                    DrizzleGame.soundBank.PlayCue("Deny");

                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                    }
                                    PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    PlayerController.modifyEcoDeductions((b.getCurrentLoad() + bonus) * 2);
                                    ScoreController.addScore(b.getPosition(), -(b.getCurrentLoad() + bonus) * 2, true);
                                }
                                // After delivery, break leaves the bucket loop. So at most one
                                // bucket is delivered per frame, and the rest of the buckets skip
                                // their raindrop checks until the next update.
                                BucketController.safeRemove(a);
                                break;
                            }

                        }
                        #endregion
                        #region Green
                        // Green zone: the same rules as blue, checked against CloudColour.Green,
                        // and a full delivery increases iTotalFullGreen.
                        if (b.checkBoundCollision(sGreenDeposit) && !handHolding)
                        {
                            if ((b.getRobotGrabbed() && b.getBucketColour() == CloudColour.Green) || !b.getRobotGrabbed())
                            {
                                if (b.getBucketColour() == CloudColour.Green)
                                {
                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                        PlayerController.getPlayer(b.getOwner()).addBucketCombo();
                                        PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullGreen++;

                                        if (!PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.FirstFull))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.FirstFull);

                                        //check for rainbow
                                        if (PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullBlue > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullGreen > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullRed > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullYellow > 0 &&
                                            !PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.Rainbow))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.Rainbow);
                                    }
                                    else
                                    {
                                        PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    }

                                    PlayerController.getPlayer(b.getOwner()).modifyEco((b.getCurrentLoad() + bonus) * 2);
                                    int combo = PlayerController.getPlayer(b.getOwner()).getBucketCombo();
                                    if (combo > 1)
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true, combo);
                                    else
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true);
                                    WaterDeposit.addWater(b.getCurrentLoad());
                                }
                                else
                                {
                                    DrizzleGame.soundBank.PlayCue("Deny");

                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                    }
                                    PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    PlayerController.modifyEcoDeductions((b.getCurrentLoad() + bonus) * 2);
                                    ScoreController.addScore(b.getPosition(), -(b.getCurrentLoad() + bonus) * 2, true);
                                }
                                BucketController.safeRemove(a);
                                break;
                            }

                        }
                        #endregion
                        #region Yellow
                        // Yellow zone: the same rules, checked against CloudColour.Yellow, and a
                        // full delivery increases iTotalFullYellow.
                        if (b.checkBoundCollision(sYellowDeposit) && !handHolding)
                        {
                            if ((b.getRobotGrabbed() && b.getBucketColour() == CloudColour.Yellow) || !b.getRobotGrabbed())
                            {
                                if (b.getBucketColour() == CloudColour.Yellow)
                                {
                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                        PlayerController.getPlayer(b.getOwner()).addBucketCombo();
                                        PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullYellow++;

                                        if (!PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.FirstFull))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.FirstFull);

                                        //check for rainbow
                                        if (PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullBlue > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullGreen > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullRed > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullYellow > 0 &&
                                            !PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.Rainbow))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.Rainbow);
                                    }
                                    else
                                    {
                                        PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    }

                                    PlayerController.getPlayer(b.getOwner()).modifyEco((b.getCurrentLoad() + bonus) * 2);
                                    int combo = PlayerController.getPlayer(b.getOwner()).getBucketCombo();
                                    if (combo > 1)
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true, combo);
                                    else
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true);
                                    WaterDeposit.addWater(b.getCurrentLoad());
                                }
                                else
                                {
                                    DrizzleGame.soundBank.PlayCue("Deny");

                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                    }
                                    PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    PlayerController.modifyEcoDeductions((b.getCurrentLoad() + bonus) * 2);
                                    ScoreController.addScore(b.getPosition(), -(b.getCurrentLoad() + bonus) * 2, true);
                                }
                                BucketController.safeRemove(a);
                                break;
                            }

                        }
                        #endregion
                        #region Red
                        // Red zone: the same rules, checked against CloudColour.Red, and a full
                        // delivery increases iTotalFullRed.
                        if (b.checkBoundCollision(sRedDeposit) && !handHolding)
                        {
                            if ((b.getRobotGrabbed() && b.getBucketColour() == CloudColour.Red) || !b.getRobotGrabbed())
                            {
                                if (b.getBucketColour() == CloudColour.Red)
                                {
                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                        PlayerController.getPlayer(b.getOwner()).addBucketCombo();
                                        PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullRed++;

                                        if (!PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.FirstFull))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.FirstFull);

                                        //check for rainbow
                                        if (PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullBlue > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullGreen > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullRed > 0 &&
                                            PlayerController.getPlayer(b.getOwner()).getStats().iTotalFullYellow > 0 &&
                                            !PlayerController.getPlayer(b.getOwner()).checkAward(GameAward.Rainbow))
                                            PlayerController.getPlayer(b.getOwner()).giveAward(GameAward.Rainbow);
                                    }
                                    else
                                    {
                                        PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    }

                                    PlayerController.getPlayer(b.getOwner()).modifyEco((b.getCurrentLoad() + bonus) * 2);
                                    int combo = PlayerController.getPlayer(b.getOwner()).getBucketCombo();
                                    if (combo > 1)
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true, combo);
                                    else
                                        ScoreController.addScore(b.getPosition(), (b.getCurrentLoad() + bonus) * 2, true);
                                    WaterDeposit.addWater(b.getCurrentLoad());
                                }
                                else
                                {
                                    DrizzleGame.soundBank.PlayCue("Deny");

                                    int bonus = 0;
                                    if (b.getCurrentLoad() == b.getCapacity())
                                    {
                                        bonus = 15;
                                    }
                                    PlayerController.getPlayer(b.getOwner()).clearBucketCombo();
                                    PlayerController.modifyEcoDeductions((b.getCurrentLoad() + bonus) * 2);
                                    ScoreController.addScore(b.getPosition(), -(b.getCurrentLoad() + bonus) * 2, true);
                                }
                                BucketController.safeRemove(a);
                                break;
                            }

                        }
                        #endregion
                    }

                    //raindrop checks (not evil robot gripped)
                    Color tmpDropColor;
                    // Reset for each caught drop, then passed to RainController.removeRainDrop.
                    bool tmpAcidBurn = false;
                    // Only buckets that no robot is holding catch rain. Evil-robot buckets were
                    // already skipped above.
                    if (!b.getRobotGrabbed())
                    {
                        for (int i = 0; i < RainController.getRainDropCount(); i++)
                        {
                            RainDrop r = RainController.getRainDrop(i);
                            // A drop counts once: pixel overlap with the bucket, and only if the
                            // drop is not already dead. It is marked dead straight away and
                            // counted in iNumOfCollectedDrops.
                            if (b.checkPixelCollision(r.getBackground()) && !r.getDead())
                            {
                                RainController.setDead(i);
                                iNumOfCollectedDrops++;

                                tmpDropColor = r.getDropColor();
                                tmpAcidBurn = false;

                                // The owner's per-colour drop totals go up whether or not the
                                // colour matches the bucket.
                                if (r.getDropColor() == Color.Blue)
                                {
                                    PlayerController.getPlayer(b.getOwner()).getStats().iTotalBlueDrops++;
                                }
                                else if (r.getDropColor() == Color.Green)
                                {
                                    PlayerController.getPlayer(b.getOwner()).getStats().iTotalGreenDrops++;
                                }
                                else if (r.getDropColor() == Color.Red)
                                {
                                    PlayerController.getPlayer(b.getOwner()).getStats().iTotalRedDrops++;
                                }
                                else if (r.getDropColor() == Color.Yellow)
                                {
                                    PlayerController.getPlayer(b.getOwner()).getStats().iTotalYellowDrops++;
                                }

                                // Matching colour with room left: one drop is added, the owner
                                // gains 2 eco, and a +2 pop-up appears. A matching drop caught by
                                // a full bucket is used up with no gain and no penalty.
                                if (b.getBucketColour() == CloudColour.Blue && tmpDropColor == Color.Blue)
                                {
                                    if (b.getCurrentLoad() < b.getCapacity())
                                    {
                                        b.addDrop();
                                        PlayerController.getPlayer(b.getOwner()).modifyEco(2);
                                        ScoreController.addScore(new Vector2(r.getPosition().X, r.getPosition().Y), 2, true);
                                    }
                                }
                                else if (b.getBucketColour() == CloudColour.Green && tmpDropColor == Color.Green)
                                {
                                    if (b.getCurrentLoad() < b.getCapacity())
                                    {
                                        b.addDrop();
                                        PlayerController.getPlayer(b.getOwner()).modifyEco(2);
                                        ScoreController.addScore(new Vector2(r.getPosition().X, r.getPosition().Y), 2, true);
                                    }
                                }
                                else if (b.getBucketColour() == CloudColour.Red && tmpDropColor == Color.Red)
                                {
                                    if (b.getCurrentLoad() < b.getCapacity())
                                    {
                                        b.addDrop();
                                        PlayerController.getPlayer(b.getOwner()).modifyEco(2);
                                        ScoreController.addScore(new Vector2(r.getPosition().X, r.getPosition().Y), 2, true);
                                    }
                                }
                                else if (b.getBucketColour() == CloudColour.Yellow && tmpDropColor == Color.Yellow)
                                {
                                    if (b.getCurrentLoad() < b.getCapacity())
                                    {
                                        b.addDrop();
                                        PlayerController.getPlayer(b.getOwner()).modifyEco(2);
                                        ScoreController.addScore(new Vector2(r.getPosition().X, r.getPosition().Y), 2, true);
                                    }
                                }
                                else
                                {
                                    // Mismatched drop: 2 is added to the shared deductions, a -2
                                    // pop-up and the acid cue play, and the bucket loses 15
                                    // health. The removal is flagged as an acid burn.
                                    PlayerController.modifyEcoDeductions(2);
                                    ScoreController.addScore(new Vector2(r.getPosition().X, r.getPosition().Y), -2, true);
                                    DrizzleGame.soundBank.PlayCue("acid burn");
                                    tmpAcidBurn = true;
                                    b.modifyHealth(-15);
                                }

                                RainController.removeRainDrop(i, tmpAcidBurn);
                            }
                        }
                    }
                }
            }
           




                // Controllers update only after all deliveries and catches for this frame are
                // done. The sky and music follow the eco bar's percentage.
                ecoDisplay.update((float)time.ElapsedGameTime.TotalSeconds);

                Sky.update((float)time.ElapsedGameTime.TotalSeconds, ecoDisplay.getEcoPercent());
                // Forces update before buckets, clouds, monsters, animals and rain move.
                ForceManager.updateForces();
                BucketController.update(time);
                CloudController.update((float)time.ElapsedGameTime.TotalSeconds);
                MonsterController.update((float)time.ElapsedGameTime.TotalSeconds);
                AnimalController.update((float)time.ElapsedGameTime.TotalSeconds);
                RainController.update((float)time.ElapsedGameTime.TotalSeconds);

                //score controller
                ScoreController.update();


                TreeController.update((float)time.ElapsedGameTime.TotalSeconds);
                ShieldController.update((float)time.ElapsedGameTime.TotalSeconds);
                RobotController.update((float)time.ElapsedGameTime.TotalSeconds);


                // The music state follows the same eco percentage as the sky.
                Music.updateMusicState(ecoDisplay.getEcoPercent());

                if (GameMenu.bSinglePlayer)
                {
                    PlayerController.getPlayer(0).getEcoScore();
                }

                //coop
                {
                    // Combo awards come at 2, 5 and 10 in a row, drop awards at 100, 1000 and
                    // 10000 total drops, and tree awards at 1, 5 and 9 mature trees. The
                    // mature-tree count is shared, so every player gets those awards together.
                    // checkAward stops an award from being given twice.
                    for (int a = 0; a < PlayerController.getPlayerCount(); a++)
                    {
                        if (PlayerController.getPlayer(a).getBucketCombo() >= 2 && !PlayerController.getPlayer(a).checkAward(GameAward.TwosMagic))
                            PlayerController.getPlayer(a).giveAward(GameAward.TwosMagic);
                        if (PlayerController.getPlayer(a).getBucketCombo() >= 5 && !PlayerController.getPlayer(a).checkAward(GameAward.FiveAlive))
                            PlayerController.getPlayer(a).giveAward(GameAward.FiveAlive);
                        if (PlayerController.getPlayer(a).getBucketCombo() >= 10 && !PlayerController.getPlayer(a).checkAward(GameAward.ProPlayer))
                            PlayerController.getPlayer(a).giveAward(GameAward.ProPlayer);


                        //drops
                        if (PlayerController.getPlayer(a).getTotalDrops() >= 100 && !PlayerController.getPlayer(a).checkAward(GameAward.BronzeDrop))
                            PlayerController.getPlayer(a).giveAward(GameAward.BronzeDrop);
                        if (PlayerController.getPlayer(a).getTotalDrops() >= 1000 && !PlayerController.getPlayer(a).checkAward(GameAward.SilverDrop))
                            PlayerController.getPlayer(a).giveAward(GameAward.SilverDrop);
                        if (PlayerController.getPlayer(a).getTotalDrops() >= 10000 && !PlayerController.getPlayer(a).checkAward(GameAward.GoldDrop))
                            PlayerController.getPlayer(a).giveAward(GameAward.GoldDrop);


                        //tree bonuses
                        if (TreeController.getMatureCount() >= 1 && !PlayerController.getPlayer(a).checkAward(GameAward.Nurturer))
                            PlayerController.getPlayer(a).giveAward(GameAward.Nurturer);
                        if (TreeController.getMatureCount() >= 5 && !PlayerController.getPlayer(a).checkAward(GameAward.Gardener))
                            PlayerController.getPlayer(a).giveAward(GameAward.Gardener);
                        if (TreeController.getMatureCount() >= 9 && !PlayerController.getPlayer(a).checkAward(GameAward.Forester))
                            PlayerController.getPlayer(a).giveAward(GameAward.Forester);
                    }
                }


                //tree check
                if (TreeController.getTreeCount() == 0)
                {
                    // No trees left fails the level: the grade becomes "" so DrizzleGame plays the
                    // lose cue, and the state moves to GameOver.
                    bLevelFailed = true;
                    sCompletedGrade = "";

                    StateManager.setCurrentState(GameState.GameOver);
                    StateManager.setPreviousState(GameState.InGame);
                }
                
                //win checker
                if (CloudController.getCloudsRemaining() <= 0 && CloudController.getCloudCount() == 0 && !bLevelFailed)
                {
                    //level completed!

                    for (int a = 0; a < PlayerController.getPlayerCount(); a++)
                    {
                        // The win needs no clouds left in the script, none still on screen, and no
                        // failure this frame. Every player lets go of their bucket. Only Hand-type
                        // players who caught every expected drop get NotADrop, and every player
                        // gets Nooby.
                        PlayerController.getPlayer(a).setGrabbedBucket(-1);

                        //award for no dropped missed
                        if (iNumOfCollectedDrops == iTotalDrops && !PlayerController.getPlayer(a).checkAward(GameAward.NotADrop) && GameSettings.playerTypes[a] == PlayerType.Hand)
                            PlayerController.getPlayer(a).giveAward(GameAward.NotADrop);

                        // Nooby is given to every player on any completed level.
                        if (!PlayerController.getPlayer(a).checkAward(GameAward.Nooby))
                            PlayerController.getPlayer(a).giveAward(GameAward.Nooby);
                    }

                    if (GameMenu.bSinglePlayer)
                    {
                        // Single-player results go into player 0's career data, indexed by
                        // GameSettings.iSelectedLevel.
                        PlayerController.getPlayer(0).getCareerData().iLastPlayedLevel = GameSettings.iSelectedLevel;
                        // The stored best is the net score (eco minus shared deductions), replaced
                        // only by a higher one. For example, 300 - 40 = 260 replaces a stored 250,
                        // but 240 does not.
                        if (PlayerController.getPlayer(0).getEcoScore() - PlayerController.getEcoDeductions() > PlayerController.getPlayer(0).getCareerData().iLevelScores[GameSettings.iSelectedLevel])
                        {
                            PlayerController.getPlayer(0).getCareerData().iLevelScores[GameSettings.iSelectedLevel] = PlayerController.getPlayer(0).getEcoScore() - PlayerController.getEcoDeductions();
                        }
                        // The first grade for a level is always stored. Later grades are best-of:
                        // A always replaces, B replaces anything but A, C anything but A or B, and
                        // D anything but A, B or C. F is only written when the stored grade is
                        // already F. For example, stored B and new C keeps B.
                        if (string.IsNullOrEmpty(PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel]))
                        {
                            PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                        }
                        else
                        {
                            switch (ecoDisplay.getGrade(TreeController.getTreeCount()))
                            {
                                case "A":
                                    PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "B":
                                    if (PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] != "A")
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "C":
                                    if (PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] != "A" &&
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] != "B")
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "D":
                                    if (PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] != "A" &&
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] != "B" &&
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] != "C")
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "F":
                                    if (PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] == "F")
                                        PlayerController.getPlayer(0).getCareerData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                            }
                        }
                        // The displayed grade is the eco bar grade for this run, even when the
                        // stored best grade is higher.
                        sCompletedGrade = ecoDisplay.getGrade(TreeController.getTreeCount());
                    }
                    else
                    {
                        // Co-op results go into player 0's co-op data, scored from iCoopScore
                        // minus the shared deductions, with the same best-score and best-grade
                        // rules as single player.
                        PlayerController.getPlayer(0).getCoopData().iLastPlayedLevel = GameSettings.iSelectedLevel;
                        if (iCoopScore - PlayerController.getEcoDeductions() > PlayerController.getPlayer(0).getCoopData().iLevelScores[GameSettings.iSelectedLevel])
                        {
                            PlayerController.getPlayer(0).getCoopData().iLevelScores[GameSettings.iSelectedLevel] = iCoopScore - PlayerController.getEcoDeductions();
                        }
                        if (string.IsNullOrEmpty(PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel]))
                        {
                            PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                        }
                        else
                        {
                            switch (ecoDisplay.getGrade(TreeController.getTreeCount()))
                            {
                                case "A":
                                    PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "B":
                                    if (PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] != "A")
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "C":
                                    if (PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] != "A" &&
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] != "B")
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "D":
                                    if (PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] != "A" &&
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] != "B" &&
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] != "C")
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                                case "F":
                                    if (PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] == "F")
                                        PlayerController.getPlayer(0).getCoopData().sLevelGrades[GameSettings.iSelectedLevel] = ecoDisplay.getGrade(TreeController.getTreeCount());
                                    break;
                            }
                        }
                        sCompletedGrade = ecoDisplay.getGrade(TreeController.getTreeCount());
                    }
                    // GameOver with previous InGame triggers the one-time results setup in
                    // DrizzleGame.Update, which reads getLevelGrade.
                    bLevelComplete = true;
                    StateManager.setCurrentState(GameState.GameOver);
                    StateManager.setPreviousState(GameState.InGame);
                }
                //End win checker

                for (int a = 0; a < sLayers.Count; a++)
                {
                    // Layers and the factory are repositioned from lData every frame, so changes
                    // made through setLayerPosition show up straight away.
                    sLayers[a].setPosition(lData.vLayerPositions[a]);
                }
                sFactory.setPosition(lData.vFactoryPosition);

                // Level 0 stops here, so it emits no factory smoke.
                if (GameSettings.iSelectedLevel == 0)
                    return;
                fEmitTimer += (float)time.ElapsedGameTime.TotalSeconds;
                // The delay grows with eco percentage. At 0 a puff comes every 0.125 s, at 0.5
                // every 0.875 s, and at 1.0 every 1.625 s.
                fEmitDelay = 0.125f + 1.5f * ecoDisplay.getEcoPercent();
                // At grade A the delay is 100000 s, so in practice no more smoke is emitted.
                if (ecoDisplay.getGrade(TreeController.getTreeCount()) == "A")
                    fEmitDelay = 100000f;
                // Smoke colour is blended from black at eco 0 to white at eco 1, the same for both
                // stacks.
                factoryLeft.setColour(new Color(Vector4.Lerp(Color.Black.ToVector4(), Color.White.ToVector4(), ecoDisplay.getEcoPercent())));
                factoryRight.setColour(new Color(Vector4.Lerp(Color.Black.ToVector4(), Color.White.ToVector4(), ecoDisplay.getEcoPercent())));

                // The timer goes back to zero on each puff. Each stack emits at the factory
                // position plus its own offset.
                if (fEmitTimer >= fEmitDelay)
                {
                    fEmitTimer = 0;
                    factoryLeft.AddParticles(sFactory.getPosition() + factoryLeftOffset);
                    factoryRight.AddParticles(sFactory.getPosition() + factoryRightOffset);
                }

                // The smoke systems update every frame, even when no puff is emitted.
                factoryLeft.Update(time);
                factoryRight.Update(time);
                
        }


        //renders
        public void render()
        {
            // Draws back to front: sky, factory and smoke, layers, world objects, rain, deposit
            // HUD, clouds, buckets, score pop-ups, bloom, then the top HUD, the robot HUD and the
            // countdown on top.
            Sky.render();
            // Levels 0 and 6 don't draw the factory here. Level 6 draws only its smoke in the
            // layer loop below, and level 0 draws neither.
            if (GameSettings.iSelectedLevel != 0 && GameSettings.iSelectedLevel != 6)
            {
                factoryLeft.Draw();
                factoryRight.Draw();
                sFactory.render(DrizzleGame.spriteBatch);
            }


            // Layers are drawn from the highest index down to 0, so layer 0 ends up in front. In
            // level 6 the smoke is drawn just before layer 1, so layers 1 and 0 cover it.
            for (int a = sLayers.Count - 1; a >= 0; a--)
            {
                if (GameSettings.iSelectedLevel == 6 && a == 1)
                {
                    factoryLeft.Draw();
                    factoryRight.Draw();
                }
                sLayers[a].render(DrizzleGame.spriteBatch);
            }


            // Animals, trees, monsters, robots and shields are drawn over the background and under
            // the rain.
            AnimalController.render();
            TreeController.render(DrizzleGame.spriteBatch);
            MonsterController.render(DrizzleGame.spriteBatch);
            RobotController.render();

            ShieldController.render();

            RainController.render(DrizzleGame.spriteBatch);

            //hud
            sBotleft.render(DrizzleGame.spriteBatch);
            // The same stored-water label is drawn twice, centred on each bottom panel. On the
            // left panel it sits at (178, 454), taking 338 - 85 = 253 below the panel's y of 201.
            esWaterLabel.setAlignment(StringAlignment.Center);
            esWaterLabel.setPosition(sBotleft.getPosition().X + 178, sBotleft.getPosition().Y + 338 - 85);
            esWaterLabel.renderFull(DrizzleGame.spriteBatch);

            // The right label is 43 pixels from the right panel's left edge, at the same height as
            // the left label.
            sBotright.render(DrizzleGame.spriteBatch);
            esWaterLabel.setAlignment(StringAlignment.Center);
            esWaterLabel.setPosition(sBotright.getPosition().X + 43, sBotright.getPosition().Y + 338 - 85);
            esWaterLabel.renderFull(DrizzleGame.spriteBatch);

            // Deposit zones are drawn after the panels they are placed against.
            sGreenDeposit.render(DrizzleGame.spriteBatch);
            sYellowDeposit.render(DrizzleGame.spriteBatch);
            sRedDeposit.render(DrizzleGame.spriteBatch);
            sBlueDeposit.render(DrizzleGame.spriteBatch);

            // Clouds, buckets and score pop-ups are drawn last in the world pass, before bloom.
            CloudController.render(DrizzleGame.spriteBatch);
            BucketController.render(DrizzleGame.spriteBatch);
            ScoreController.render();


            //render bloom
            Bloom.Draw();



            //hud
            Achievement.render();
            // Achievements are drawn here, after bloom and under the HUD bar, because
            // DrizzleGame.Draw leaves them out while InGame. The two static labels are left- and
            // right-aligned at fixed offsets from the HUD bar.
            sHud.render(DrizzleGame.spriteBatch);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.Lime, sHud.getPosition() + new Vector2(135, 74), StringAlignment.Left, new Vector2(0.8f, 0.8f), Localization.Strings.EcoPoints);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.Lime, sHud.getPosition() + new Vector2(1144, 74), StringAlignment.Right, new Vector2(0.8f, 0.8f), Localization.Strings.CloudsLeft);
            // The eco bar is drawn over the HUD bar at the position set in initialise.
            ecoDisplay.render(DrizzleGame.spriteBatch);


            //global hud stuff
            if (GameMenu.bSinglePlayer)
            {
                // The HUD score is the net score: player 0's eco minus the shared deductions in
                // single player, and the co-op total minus deductions in co-op.
                esHudData.setText((PlayerController.getPlayer(0).getEcoScore() - PlayerController.getEcoDeductions()).ToString());
            }
            else
            {
                esHudData.setText((iCoopScore - PlayerController.getEcoDeductions()).ToString());
            }

            esHudData.setAlignment(StringAlignment.Center);
            // The score is centred 333 pixels into the HUD bar.
            esHudData.setPosition(sHud.getPosition().X + 333, sHud.getPosition().Y + 92);
            esHudData.renderFull(DrizzleGame.spriteBatch);

            // The same string object is used again for the remaining-cloud count, centred 939
            // pixels into the HUD bar.
            esHudData.setText(CloudController.getCloudsRemaining().ToString());
            esHudData.setAlignment(StringAlignment.Center);
            esHudData.setPosition(sHud.getPosition().X + 939, sHud.getPosition().Y + 92);
            esHudData.renderFull(DrizzleGame.spriteBatch);

            // The robot HUD and the countdown are drawn last, so they appear over everything else.
            RobotController.renderHud();
            Countdown.render();
        }

        /// <summary>
        /// True only after a win in update; resetLevel clears it.
        /// </summary>
        public bool isLevelComplete()
        {
            return bLevelComplete;
        }

        /// <summary>
        /// True only after the trees ran out in update; resetLevel clears it.
        /// </summary>
        public bool isLevelFailed()
        {
            return bLevelFailed;
        }

        /// <summary>
        /// "" after a failure, the eco grade after a win, and otherwise the "C" default.
        /// </summary>
        public string getLevelGrade()
        {
            return sCompletedGrade;
        }

        /// <summary>
        /// Returns the centre of the blue zone: its position plus half its width and height. For
        /// example, a 60x80 zone at (100, 116) gives (130, 156).
        /// </summary>
        public static Vector2 getBlueDepositPosition()
        {
            return sBlueDeposit.getPosition() + new Vector2(sBlueDeposit.getWidth() / 2f, sBlueDeposit.getHeight() / 2f);
        }

        /// <summary>
        /// Centre of the red zone, worked out the same way.
        /// </summary>
        public static Vector2 getRedDepositPosition()
        {
            return sRedDeposit.getPosition() + new Vector2(sRedDeposit.getWidth() / 2f, sRedDeposit.getHeight() / 2f);
        }

        /// <summary>
        /// Centre of the yellow zone, worked out the same way.
        /// </summary>
        public static Vector2 getYellowDepositPosition()
        {
            return sYellowDeposit.getPosition() + new Vector2(sYellowDeposit.getWidth() / 2f, sYellowDeposit.getHeight() / 2f);
        }

        /// <summary>
        /// Centre of the green zone, worked out the same way. All four read the static sprites
        /// placed by the latest initialise.
        /// </summary>
        public static Vector2 getGreenDepositPosition()
        {
            return sGreenDeposit.getPosition() + new Vector2(sGreenDeposit.getWidth() / 2f, sGreenDeposit.getHeight() / 2f);
        }
    }
}
