/*
 * Runs the end-of-level results screen in three stages, each reached by pressing A: a score panel
 * that counts water bonuses into the eco total, a high-score table for the level, and then the
 * robot upgrade menu, which takes over update, input and render. initialise must run first with
 * the grade, the per-player eco scores and the deductions. It rebuilds the screen through reset,
 * sums the base total and gathers bucket and storage water as bonus. update ticks the counting and
 * grants awards. checkInput skips the counting, commits the total to the profile and records high
 * scores. A level with no trees left becomes a game-over screen that returns to the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using SynoRel;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public class menuResults
    {
        /// <summary>
        /// Upgrade menu shown after the high scores; while it is active it receives every update,
        /// input and render call.
        /// </summary>
        private MenuRobotUpgrade robotUpgrades = new MenuRobotUpgrade();

        /// <summary>
        /// Grade letter from initialise; an A also turns on the fireworks in update and render.
        /// </summary>
        private string sGrade = "";
        private Sprite sBackground = new Sprite();
        private Sprite sEcoGrade = new Sprite();

        private bool bInitialised = false;
        /// <summary>
        /// Per-player eco scores passed to initialise. Its length is the player count used for the
        /// background width and the column layout.
        /// </summary>
        private int[] iEcoScores;

        /// <summary>
        /// Sum of the eco scores minus the deductions, fixed once initialise has run.
        /// </summary>
        private int iBaseEcoTotal = 0;
        private int iDeductions = 0;

        /// <summary>
        /// Set when no trees remain. It stops update, hides the score panel and makes the first A
        /// press return to the menu.
        /// </summary>
        private bool bFailed = false;

        /// <summary>
        /// Bonus counted so far but not yet moved into iTotalEcoScore. It rises while water is
        /// counted and falls as it is transferred.
        /// </summary>
        private int iTotalBonus = 0;
        /// <summary>
        /// Highest bonus reached, kept for display after iTotalBonus drains back to zero.
        /// </summary>
        private int iFinalBonus = 0;
        /// <summary>
        /// Eco total shown on the panel. It starts at the base total and grows by one for each
        /// transfer step.
        /// </summary>
        private int iTotalEcoScore = 0;
        /// <summary>
        /// Water left to count from the buckets; iStorageBonus below does the same for the deposit.
        /// Each is taken one unit per step.
        /// </summary>
        private int iBucketBonus = 0;
        private int iStorageBonus = 0;

        /// <summary>
        /// Top scores for the level, filled once the total is committed and empty until then.
        /// </summary>
        private HighscoreEntry[] highScores = new HighscoreEntry[0];
        private ExString sDisplayString = new ExString();

        private ExString sContinueLabel;

        /// <summary>
        /// One counting step happens each time this timer reaches fUpdateDelay, so 0.025 seconds
        /// gives at most 40 steps per second.
        /// </summary>
        private float fUpdateTimer = 0f;
        private float fUpdateDelay = 0.025f;

        private bool bShowUpgrades = false;
        private bool bShowHighScores = false;

        /// <summary>
        /// Twelve firework systems cycling through four colours and three textures, set up by
        /// initialiseFireworks.
        /// </summary>
        private FireworkParticleSystem[] fireworks = new FireworkParticleSystem[12];
        /// <summary>
        /// Seconds accumulated toward the next firework burst.
        /// </summary>
        private float fireworkEmitTimer = 0f;

        /// <summary>
        /// Prepares the screen for one level's result. reset runs first because the bucket bonus
        /// below is summed with += and the sprites must start fresh.
        /// </summary>
        public void initialise(string grade, int[] eco, int deductions)
        {
            reset();

            sGrade = grade;

            iEcoScores = eco;
            iDeductions = deductions;

            // Each known grade loads the same background plus a matching grade image. Any other
            // string leaves sEcoGrade without a texture, and that sprite is only drawn later, once
            // the total bonus is zero.
            switch (grade)
            {
                case "A":
                    sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
                    sEcoGrade.initialise(ContentLoader.getTexture("GradeA"));
                    break;
                case "B":
                    sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
                    sEcoGrade.initialise(ContentLoader.getTexture("GradeB"));
                    break;
                case "C":
                    sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
                    sEcoGrade.initialise(ContentLoader.getTexture("GradeC"));
                    break;
                case "D":
                    sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
                    sEcoGrade.initialise(ContentLoader.getTexture("GradeD"));
                    break;
                case "F":
                    sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
                    sEcoGrade.initialise(ContentLoader.getTexture("GradeF"));
                    break;
                default:
                    sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
                    break;
            }

            // With no trees left, the game-over image replaces the background chosen above and the
            // level is marked failed.
            if (TreeController.getTreeCount() == 0)
            {
                sBackground.initialise(ContentLoader.getTexture("MenuResultsGameOver"));
                bFailed = true;
            }

            // Three players widen the background by 1.5 and four players double it, leaving room
            // for one column each; one or two players keep the normal width. Scaling happens
            // before the centring below.
            if (!bFailed)
            {
                if (eco.Length == 3)
                {
                    sBackground.setScale(1.5f, 1f);
                }
                if (eco.Length == 4)
                {
                    sBackground.setScale(2f, 1f);
                }
            }
            sBackground.setPosition(GameHelper.getScreenWidth() / 2 - sBackground.getWidth() / 2, GameHelper.getScreenHeight() / 2 - sBackground.getHeight() / 2);

            sDisplayString.initialise(DrizzleGame.sFont, Color.SkyBlue);

            // Water still held at the end counts as bonus: the deposit's store plus the current
            // load of every bucket.
            iStorageBonus = WaterDeposit.getWaterStored();
            for (int i = 0; i < BucketController.getBucketCount(); i++)
            {
                iBucketBonus += BucketController.getBucket(i).getCurrentLoad();
            }

            iTotalEcoScore = 0;
            iBaseEcoTotal = 0;
            // For example, eco scores of 120 and 80 with 30 in deductions give a base total of
            // 170. The total can go below zero.
            for (int i = 0; i < eco.Length; i++)
            {
                iBaseEcoTotal += eco[i];
            }
            iBaseEcoTotal -= iDeductions;

            // Counting starts from the base total, and update adds the bonus to it step by step.
            iTotalEcoScore = iBaseEcoTotal;

            robotUpgrades.initialise();

            sContinueLabel = new ExString();
            sContinueLabel.initialise(DrizzleGame.sLargeFont, Color.SkyBlue);
            sContinueLabel.setText(Localization.Strings.ANext);
            sContinueLabel.setAlignment(StringAlignment.Right);
            sContinueLabel.setScale(0.5f);
            // Places the right-aligned label 8 pixels in from the background's right edge and 8
            // pixels above its bottom. This runs after the background has been scaled and centred.
            sContinueLabel.setPosition(sBackground.getPosition().X + (sBackground.getWidth() - 8), sBackground.getPosition().Y + (sBackground.getHeight() - (sContinueLabel.getHeight() + 8f)));

            initialiseFireworks();

            bInitialised = true;
        }

        /// <summary>
        /// Creates twelve fresh systems. Index modulo four picks red, blue, green or yellow, and
        /// index divided by four picks the texture: 0 to 3 keep the default, 4 to 7 use the second
        /// texture and 8 to 11 the third.
        /// </summary>
        private void initialiseFireworks()
        {
            for (int i = 0; i < fireworks.Length; i++)
            {
                fireworks[i] = new FireworkParticleSystem(60);
                fireworks[i].Initialize();
                switch (i)
                {
                    case 0:
                    case 4:
                    case 8:
                        fireworks[i].setColour(Color.Red);
                        break;
                    case 1:
                    case 5:
                    case 9:
                        fireworks[i].setColour(Color.Blue);
                        break;
                    case 2:
                    case 6:
                    case 10:
                        fireworks[i].setColour(Color.Green);
                        break;
                    case 3:
                    case 7:
                    case 11:
                        fireworks[i].setColour(Color.Yellow);
                        break;
                }
                switch (i)
                {
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        fireworks[i].setTexture("particle-firework2");
                        break;
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        fireworks[i].setTexture("particle-firework3");
                        break;
                }
            }
        }

        /// <summary>
        /// Returns every per-result value to its starting value and replaces both sprites, so
        /// textures and scale from the previous result do not carry over. iEcoScores and sGrade
        /// keep their old values until initialise sets them.
        /// </summary>
        public void reset()
        {
            sBackground = new Sprite();
            sEcoGrade = new Sprite();
            bFailed = false;

            iStorageBonus = 0;
            iBucketBonus = 0;
            iTotalBonus = 0;
            iTotalEcoScore = 0;
            iBaseEcoTotal = 0;
            iDeductions = 0;
            iFinalBonus = 0;

            bInitialised = false;

            bShowUpgrades = false;
            bShowHighScores = false;
            highScores = new HighscoreEntry[0];

            // Also resets the upgrade menu so it starts fresh for the next result.
            robotUpgrades.reset();

            initialiseFireworks();
        }

        public void update(GameTime time)
        {
            // Nothing counts or animates before initialise, or on a failed level.
            if (!bInitialised || bFailed)
            {
                return;
            }

            if (bShowUpgrades)
            {
                // While upgrades are shown, only the upgrade menu is updated; awards, fireworks
                // and counting all stop.
                robotUpgrades.update((float)time.ElapsedGameTime.TotalSeconds);
                return;
            }

            // Awards are checked again every frame, and each checkAward guard keeps an award from
            // being given twice.
            if (GameMenu.bSinglePlayer)
            {
                int levelCount = 0;
                int gradeACount = 0;
                // Counts the levels 1 to 6 that have a grade recorded, skipping entry 0, and how
                // many of those grades are an A. For example, grades A, B and A on three levels
                // give levelCount 3 and gradeACount 2.
                for (int i = 1; i < 7; i++)
                {
                    if (!String.IsNullOrEmpty(PlayerController.getPlayer(0).getCareerData().sLevelGrades[i]))
                    {
                        levelCount++;
                        if (PlayerController.getPlayer(0).getCareerData().sLevelGrades[i] == "A")
                        {
                            gradeACount++;
                        }
                    }
                }
                // Single-player awards use exact counts, and each later award in a chain needs the
                // earlier ones already held: Robo needs Nooby, and Master needs Robo and Nooby.
                if (levelCount == 3)
                {
                    if (!PlayerController.getPlayer(0).checkAward(GameAward.Robo) && PlayerController.getPlayer(0).checkAward(GameAward.Nooby))
                    {
                        PlayerController.getPlayer(0).giveAward(GameAward.Robo);
                    }
                }
                if (levelCount == 6)
                {
                    if (!PlayerController.getPlayer(0).checkAward(GameAward.Master) && PlayerController.getPlayer(0).checkAward(GameAward.Robo) && PlayerController.getPlayer(0).checkAward(GameAward.Nooby))
                    {
                        PlayerController.getPlayer(0).giveAward(GameAward.Master);
                    }
                }
                // Grade awards follow the same chain: AUp at one A, GradesMatter at three A grades
                // with AUp held, and GradeTastic at six with both held.
                if (gradeACount == 1)
                {
                    if (!PlayerController.getPlayer(0).checkAward(GameAward.AUp))
                    {
                        PlayerController.getPlayer(0).giveAward(GameAward.AUp);
                    }
                }
                if (gradeACount == 3)
                {
                    if (!PlayerController.getPlayer(0).checkAward(GameAward.GradesMatter) && PlayerController.getPlayer(0).checkAward(GameAward.AUp))
                    {
                        PlayerController.getPlayer(0).giveAward(GameAward.GradesMatter);
                    }
                }
                if (gradeACount == 6)
                {
                    if (!PlayerController.getPlayer(0).checkAward(GameAward.GradeTastic) && PlayerController.getPlayer(0).checkAward(GameAward.AUp) && PlayerController.getPlayer(0).checkAward(GameAward.GradesMatter))
                    {
                        PlayerController.getPlayer(0).giveAward(GameAward.GradeTastic);
                    }
                }
            }
            else
            {
                // Co-op reads the grades from player 0's co-op data only, but checks and grants
                // the awards for every player.
                int levelCount = 0;
                int gradeACount = 0;
                for (int i = 1; i < 7; i++)
                {
                    if (!String.IsNullOrEmpty(PlayerController.getPlayer(0).getCoopData().sLevelGrades[i]))
                    {
                        levelCount++;
                        if (PlayerController.getPlayer(0).getCoopData().sLevelGrades[i] == "A")
                        {
                            gradeACount++;
                        }
                    }
                }
                int playerCount = PlayerController.getPlayerCount();
                for (int pID = 0; pID < playerCount; pID++)
                {
                    // Here the level counts use "at least" rather than "exactly"; the grade counts
                    // stay exact.
                    if (levelCount >= 3)
                    {
                        if (!PlayerController.getPlayer(pID).checkAward(GameAward.Robo) && PlayerController.getPlayer(pID).checkAward(GameAward.Nooby))
                        {
                            PlayerController.getPlayer(pID).giveAward(GameAward.Robo);
                        }
                    }
                    if (levelCount >= 6)
                    {
                        if (!PlayerController.getPlayer(pID).checkAward(GameAward.Master) && PlayerController.getPlayer(pID).checkAward(GameAward.Robo) && PlayerController.getPlayer(pID).checkAward(GameAward.Nooby))
                        {
                            PlayerController.getPlayer(pID).giveAward(GameAward.Master);
                        }
                    }
                    if (gradeACount == 1)
                    {
                        if (!PlayerController.getPlayer(pID).checkAward(GameAward.AUp))
                        {
                            PlayerController.getPlayer(pID).giveAward(GameAward.AUp);
                        }
                    }
                    if (gradeACount == 3)
                    {
                        if (!PlayerController.getPlayer(pID).checkAward(GameAward.GradesMatter) && PlayerController.getPlayer(pID).checkAward(GameAward.AUp))
                        {
                            PlayerController.getPlayer(pID).giveAward(GameAward.GradesMatter);
                        }
                    }
                    if (gradeACount == 6)
                    {
                        if (!PlayerController.getPlayer(pID).checkAward(GameAward.GradeTastic) && PlayerController.getPlayer(pID).checkAward(GameAward.AUp) && PlayerController.getPlayer(pID).checkAward(GameAward.GradesMatter))
                        {
                            PlayerController.getPlayer(pID).giveAward(GameAward.GradeTastic);
                        }
                    }
                }
            }

            // Fireworks run only for an A grade.
            if (sGrade == "A")
            {
                for (int i = 0; i < fireworks.Length; i++)
                {
                    fireworks[i].Update(time);
                }

                fireworkEmitTimer += (float)time.ElapsedGameTime.TotalSeconds;
                // The timer must pass 0.2 seconds for the first burst, but each burst takes off
                // only 0.1, so after that bursts come about every 0.1 seconds. For example, a
                // timer at 0.21 fires once and drops to 0.11.
                while (fireworkEmitTimer > 0.2f)
                {
                    fireworkEmitTimer -= 0.1f;
                    // Each burst uses one random point inside the screen margins and adds
                    // particles there to three randomly picked systems, which may repeat.
                    Vector2 fireworkPosition = Rand.NextVector2(new Vector2(GameHelper.MarginLeft, GameHelper.MarginTop), new Vector2(GameHelper.MarginRight, GameHelper.MarginBottom));
                    fireworks[Rand.Next(0, fireworks.Length)].AddParticles(fireworkPosition);
                    fireworks[Rand.Next(0, fireworks.Length)].AddParticles(fireworkPosition);
                    fireworks[Rand.Next(0, fireworks.Length)].AddParticles(fireworkPosition);
                }
            }

            // The timer is set to zero rather than reduced, so at most one counting step happens
            // per frame, even after a long frame.
            fUpdateTimer += (float)time.ElapsedGameTime.TotalSeconds;
            if (fUpdateTimer >= fUpdateDelay)
            {
                fUpdateTimer = 0f;
                // Bucket water is counted first, then stored water, and only when both are empty
                // does the bonus drain into the eco total. With 3 bucket units and 2 storage
                // units, five steps raise iTotalBonus and iFinalBonus to 5, then five more move it
                // into iTotalEcoScore, about 0.25 seconds in all.
                if (iBucketBonus > 0)
                {
                    iTotalBonus++;
                    iFinalBonus = iTotalBonus;
                    iBucketBonus--;
                }
                else if (iStorageBonus > 0)
                {
                    iTotalBonus++;
                    iFinalBonus = iTotalBonus;
                    iStorageBonus--;
                }
                else if (iTotalBonus > 0)
                {
                    iTotalBonus--;
                    iTotalEcoScore++;
                }
            }
        }

        /// <summary>
        /// Each A press on any connected pad moves the screen on one stage: it skips the counting,
        /// commits the total, or leaves the high scores for the upgrades.
        /// </summary>
        public void checkInput()
        {
            if (!bInitialised)
            {
                return;
            }
            if (bShowUpgrades)
            {
                // Once upgrades are shown, input belongs to the upgrade menu.
                robotUpgrades.checkInput();
                return;
            }
            // All four pad slots are polled.
            for (int i = 0; i < 4; i++)
            {
                if (GamePadManager.isConnected((PlayerIndex)i))
                {
                    //The player wants to continue
                    if (GamePadManager.aButtonPressed((PlayerIndex)i))
                    {
                        if (bShowHighScores)
                        {
                            //Showing high scores so finish
                            //Then showing upgrades
                            bShowHighScores = false;
                            bShowUpgrades = true;
                        }
                        else
                        {
                            //Showing current results - if bonus, finish the counting first
                            if ((iStorageBonus > 0 || iBucketBonus > 0 || iTotalBonus > 0) && !bFailed)
                            {
                                // A press during counting finishes it at once, putting all
                                // remaining water and pending bonus straight into the total. For
                                // example, with iTotalBonus 2, bucket 1 and storage 2 left, the
                                // total gains 5 and iFinalBonus goes from 2 to 5, the same values
                                // the animation would reach. Failed levels never take this path.
                                iTotalEcoScore += iStorageBonus + iBucketBonus + iTotalBonus;

                                if (iStorageBonus > 0 || iBucketBonus > 0)
                                {
                                    iFinalBonus += iStorageBonus + iBucketBonus;
                                }

                                iTotalBonus = 0;
                                iStorageBonus = 0;
                                iBucketBonus = 0;
                            }
                            else
                            {
                                //Store eco total in accounts
                                if (GameMenu.bSinglePlayer)
                                {
                                    // The level total is added to player 0's career total, which
                                    // is clamped so that a negative level result cannot take it
                                    // below zero.
                                    PlayerController.getPlayer(0).getCareerData().iTotalEcoScore += iTotalEcoScore;
                                    if (PlayerController.getPlayer(0).getCareerData().iTotalEcoScore < 0)
                                    {
                                        PlayerController.getPlayer(0).getCareerData().iTotalEcoScore = 0;
                                    }
                                }
                                else
                                {
                                    // Co-op totals are kept in player 0's co-op data.
                                    PlayerController.getPlayer(0).getCoopData().iTotalEcoScore += iTotalEcoScore;
                                    if (PlayerController.getPlayer(0).getCoopData().iTotalEcoScore < 0)
                                    {
                                        PlayerController.getPlayer(0).getCoopData().iTotalEcoScore = 0;
                                    }
                                }

                                if (!bFailed)
                                {
                                    //Save high scores, if needed
                                    bShowHighScores = true;
                                    string playerName = "";
                                    if (GameMenu.bSinglePlayer)
                                    {
                                        playerName = PlayerController.getPlayer(0).playerGamer.Gamertag;
                                        // The career or team running total is recorded under level
                                        // -1, with the co-op flag set for teams.
                                        HighscoreDataManager.addScore(-1, PlayerController.getPlayer(0).getCareerData().iTotalEcoScore, false, playerName);
                                    }
                                    else
                                    {
                                        playerName = PlayerController.getPlayer(0).getCoopData().sTeamName;
                                        HighscoreDataManager.addScore(-1, PlayerController.getPlayer(0).getCoopData().iTotalEcoScore, true, playerName);
                                    }
                                    // This level's own total is recorded under the selected level,
                                    // then the top ten for that level and mode are loaded for the
                                    // table.
                                    HighscoreDataManager.addScore(GameSettings.iSelectedLevel, iTotalEcoScore, !GameMenu.bSinglePlayer, playerName);
                                    highScores = HighscoreDataManager.getScores(!GameMenu.bSinglePlayer, GameSettings.iSelectedLevel, 10);
                                }
                                else
                                {
                                    //Return to the menu
                                    ProfileSave.saveAllProfiles();
                                    // A failed level saves every profile and goes back to the menu
                                    // without the high-score or upgrade stages.
                                    StateManager.setCurrentState(GameState.Menu);
                                    StateManager.setPreviousState(GameState.InGame);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws whichever stage is active; the upgrade menu replaces the whole screen.
        /// </summary>
        public void render()
        {
            if (!bInitialised)
            {
                return;
            }
            if (bShowUpgrades)
            {
                robotUpgrades.render();
                return;
            }
            // Fireworks are drawn first, before the background panel.
            if (sGrade == "A")
            {
                for (int i = 0; i < fireworks.Length; i++)
                {
                    fireworks[i].Draw();
                }
            }
            if (bShowHighScores)
            {
                sBackground.render(DrizzleGame.spriteBatch);

                // A title with the selected level's name, then one centred row per entry, each row
                // stepping down by the text height.
                sDisplayString.setText(String.Format(Localization.Strings.ResultsHightscores, ((LevelName)GameSettings.iSelectedLevel).ToString()));
                sDisplayString.setAlignment(StringAlignment.Center);
                sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2, sBackground.getPosition().Y + 20f);
                sDisplayString.renderFull(DrizzleGame.spriteBatch);

                if (highScores.Length == 0)
                {
                    sDisplayString.setText(Localization.Strings.NoScores);
                    sDisplayString.setAlignment(StringAlignment.Center);
                    sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2, sBackground.getPosition().Y + 60f);
                    sDisplayString.renderFull(DrizzleGame.spriteBatch);
                }
                else
                {
                    for (int i = 0; i < highScores.Length; i++)
                    {
                        sDisplayString.setText(highScores[i].sName + " : " + highScores[i].iScore.ToString());
                        sDisplayString.setAlignment(StringAlignment.Center);
                        sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2, sBackground.getPosition().Y + 60f + (i * sDisplayString.getHeight()));
                        sDisplayString.renderFull(DrizzleGame.spriteBatch);
                    }
                }
            }
            else
            {
                sBackground.render(DrizzleGame.spriteBatch);
                if (bFailed)
                {
                    // A failed level shows only the game-over background, and the continue label
                    // at the end is not drawn.
                    return;
                }
                // The level name is centred at the top by subtracting half its measured width.
                sDisplayString.setText(((LevelName)GameSettings.iSelectedLevel).ToString());
                sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 10f);
                sDisplayString.renderFull(DrizzleGame.spriteBatch);
                if (iEcoScores.Length > 1)
                {
                    // Splits the background into equal columns, one per player. With a 600-pixel
                    // width and three players, each column is 200 wide and the centres sit at 100,
                    // 300 and 500.
                    int eachWidth = sBackground.getWidth() / iEcoScores.Length;
                    for (int i = 0; i < iEcoScores.Length; i++)
                    {
                        // Names and scores come from PlayerController by column index, not from
                        // iEcoScores.
                        sDisplayString.setText(PlayerController.getPlayer(i).playerGamer.Gamertag);
                        sDisplayString.setPosition(sBackground.getPosition().X + ((eachWidth / 2) + (i * eachWidth)) - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 40f);
                        sDisplayString.renderFull(DrizzleGame.spriteBatch);
                    }
                    for (int i = 0; i < iEcoScores.Length; i++)
                    {
                        sDisplayString.setText(PlayerController.getPlayer(i).getEcoScore().ToString());
                        sDisplayString.setPosition(sBackground.getPosition().X + ((eachWidth / 2) + (i * eachWidth)) - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 80f);
                        sDisplayString.renderFull(DrizzleGame.spriteBatch);
                    }

                    sDisplayString.setText(String.Format(Localization.Strings.ResultsDeductions, iDeductions.ToString()));
                    sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 120f);
                    sDisplayString.renderFull(DrizzleGame.spriteBatch);
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsEcoscore, iBaseEcoTotal.ToString()));
                    sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 160f);
                    sDisplayString.renderFull(DrizzleGame.spriteBatch);
                }
                else
                {
                    // With one player there are no columns, so the deductions and base total lines
                    // move up 40 pixels.
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsDeductions, iDeductions.ToString()));
                    sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 80f);
                    sDisplayString.renderFull(DrizzleGame.spriteBatch);
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsEcoscore, iBaseEcoTotal.ToString()));
                    sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 120f);
                    sDisplayString.renderFull(DrizzleGame.spriteBatch);
                }

                // While bucket water is being counted, the bonus line shows the bonus so far and
                // the water still to add. Storage water is shown the same way next, and once both
                // are empty the plain final bonus is shown.
                if (iBucketBonus > 0)
                {
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsBonusAdd, iFinalBonus.ToString(), iBucketBonus.ToString()));
                }
                else if (iStorageBonus > 0)
                {
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsBonusAdd, iFinalBonus.ToString(), iStorageBonus.ToString()));
                }
                else
                {
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsBonus, iFinalBonus.ToString()));
                }
                sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 180f);
                sDisplayString.renderFull(DrizzleGame.spriteBatch);

                // The pending bonus is shown beside the total until all of it has been moved in.
                if (iTotalBonus > 0)
                {
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsTotalEcoAdd, iTotalEcoScore.ToString(), iTotalBonus.ToString()));
                }
                else
                {
                    sDisplayString.setText(String.Format(Localization.Strings.ResultsTotalEco, iTotalEcoScore.ToString()));
                }
                sDisplayString.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sDisplayString.getSize().X / 2f, sBackground.getPosition().Y + 210f);
                sDisplayString.renderFull(DrizzleGame.spriteBatch);

                // The grade image appears only when no bonus is pending.
                if (iTotalBonus == 0)
                {
                    sEcoGrade.setPosition(sBackground.getPosition().X + sBackground.getWidth() / 2 - sEcoGrade.getWidth() / 2, sBackground.getPosition().Y + 240f);
                    sEcoGrade.render(DrizzleGame.spriteBatch);
                }
            }
            // The continue label is drawn on both the score panel and the high-score panel.
            sContinueLabel.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
