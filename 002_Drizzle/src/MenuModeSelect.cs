/*
 * Runs the mode-select menu reached from profile selection: a vertical list of buttons whose
 * entries depend on GameMenu.bSinglePlayer, one cursor index shared by all players, and prompt
 * labels along the bottom. initialise loads the background and creates the buttons and labels
 * once. reset must then run to give the buttons their text and positions for the current mode and
 * to move the cursor to the top. Each frame, checkInput reads every connected player's pad and
 * either moves the cursor or changes GameMenu.state or the game state. update copies the cursor
 * into the buttons' selected flags, and render draws the sky, buttons, pad indicators with
 * gamertags and prompts.
 */
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuModeSelect
    {
        Sprite sBackground;
        /// <summary>
        /// Shared cursor that runs from 0 to 5 in single-player mode and from 0 to 4 otherwise; the
        /// same index means a different action in each mode.
        /// </summary>
        int iSelectedOption = 0;
        ExString sBackLabel = new ExString();
        ExString sContinueLabel = new ExString();
        ExString sBuyNowLabel = new ExString();
        /// <summary>
        /// Six slots hold the single-player list; in the other mode reset hides the sixth.
        /// </summary>
        GameButton[] menuOptions = new GameButton[6];
        /// <summary>
        /// Seconds since the last cursor move, shared by every player; stick movement waits until
        /// it reaches 0.25, while d-pad presses ignore it.
        /// </summary>
        float fInputTimer = 0;

        public MenuModeSelect()
        {
            sBackground = new Sprite();
        }

        public void initialise()
        {
            sBackground.initialise(ContentLoader.getTexture("MenuProfileBG"));

            // Buttons are created here, but they get their text and positions only in reset.
            for (int i = 0; i < menuOptions.Length; i++)
            {
                menuOptions[i] = new GameButton();
                menuOptions[i].loadImages(ContentLoader.getTexture("MenuButton"), ContentLoader.getTexture("MenuButtonSelected"));
            }

            sBackLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sBackLabel.setText(Strings.BBack);
            sBackLabel.setAlignment(StringAlignment.Left);
            sBackLabel.setScale(0.5f);
            // Subtracting the label height rests its bottom edge on the bottom margin; all three
            // prompts use the same offset.
            sBackLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight());

            sContinueLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sContinueLabel.setText(Strings.AContinue);
            sContinueLabel.setAlignment(StringAlignment.Right);
            sContinueLabel.setScale(0.5f);
            // Right-aligned at the screen width minus the left margin, so it mirrors the back
            // prompt on the other side.
            sContinueLabel.setPosition(GameHelper.getScreenWidth() - GameHelper.MarginLeft, GameHelper.MarginBottom - sContinueLabel.getHeight());


            // The buy prompt is set up only in trial mode, and render likewise draws it only then.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                sBuyNowLabel.initialise(DrizzleGame.sLargeFont, Color.White);
                sBuyNowLabel.setText(Strings.YBuyGame);
                sBuyNowLabel.setAlignment(StringAlignment.Center);
                sBuyNowLabel.setScale(0.5f);
                sBuyNowLabel.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.MarginBottom - sBuyNowLabel.getHeight());

            }
        }

        public void checkInput()
        {
            // Every player's input drives the same cursor, so any connected player can move it or
            // confirm a choice.
            for(int i=0; i<PlayerController.getPlayerCount(); i++)
            {
                if(GamePadManager.isConnected(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
                {
                    if (GamePadManager.bButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
                    {
                        DrizzleGame.soundBank.PlayCue("Back");
                        // After B changes the state, the Y, A and movement checks below still run
                        // for this player in the same call.
                        GameMenu.state = GameMenuState.ProfileSelection;
                    }

                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        if (GamePadManager.yButtonPressed((PlayerIndex)i))
                        {
                            // Any exception from opening the marketplace is swallowed, so the menu
                            // keeps running.
                            try
                            {
                                Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace((PlayerIndex)i);

                            }
                            catch
                            {
                            }
                        }
                    }

                    if (GamePadManager.aButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex))
                    {
                        // The mode picks what the cursor index means. Single-player uses 0 how to
                        // play, 1 story, 2 quick game, 3 options, 4 awards and 5 highscores. The
                        // other list drops quick game and moves the rest up one slot, matching the
                        // order reset gives the buttons.
                        if (GameMenu.bSinglePlayer)
                        {
                            switch (iSelectedOption)
                            {
                                case 0:
                                    GameMenu.state = GameMenuState.Instructions;
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    break;
                                    
                                case 1:
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    GameMenu.state = GameMenuState.Story;
                                    break;

                                case 2:
                                    // In trial mode quick game is refused and a warning box is
                                    // shown instead.
                                    if(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                    {
                                        ToolTip.setTextBackground(ContentLoader.getTexture("MessageBoxError"));
                                        // Centring subtracts half the texture size from the screen
                                        // centre; a 1280 by 720 screen and a 400 by 200 box give a
                                        // top-left corner of 440, 260.
                                        ToolTip.setTextBGPosition(new Vector2(GameHelper.getScreenWidth() / 2 - ContentLoader.getTexture("MessageBoxError").Width / 2, GameHelper.getScreenHeight() / 2 - ContentLoader.getTexture("MessageBoxError").Height / 2));
                                        ToolTip.show(3.0f, Strings.WarningTrial);
                                    }

                                    else
                                    {
                                        // Counts consecutive levels from index 1 onward graded
                                        // above F, stopping at the first null or "F"; index 0 is
                                        // never read. Grades of null, "A", "C", "F", "B" give 2.
                                        int highestLevelUnlocked = 0;
                                        string[] grades = PlayerController.getPlayer(0).getCareerData().sLevelGrades;
                                        for (int c = 1; c < grades.Length; c++)
                                        {
                                            if (grades[c] != null && grades[c] != "F")
                                            {
                                                highestLevelUnlocked++;
                                            }

                                            else
                                            {
                                                break;
                                            }
                                        }

                                        // The random pick is bounded by the counted run and
                                        // shifted up by one, the same offset the grade scan starts
                                        // from.
                                        GameSettings.iSelectedLevel = 1 + Rand.Next(0, highestLevelUnlocked);
                                        DrizzleGame.soundBank.PlayCue("MenuSelect");
                                        StateManager.setPreviousState(GameState.Menu);
                                        StateManager.setCurrentState(GameState.InGame);
                                    }
                                    break;

                                case 3:
                                     // The options and awards screens receive the loop index of
                                     // the player who pressed A.
                                     MenuOptions.setPlayer(i);
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    GameMenu.state = GameMenuState.Options;
                                    break;

                                case 4:                        
                                    MenuAwards.setPlayer(i);
                                    GameMenu.state = GameMenuState.Awards;
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    break;

                                case 5:
                                    if(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                    {
                                        ToolTip.setTextBackground(ContentLoader.getTexture("MessageBoxError"));
                                        ToolTip.setTextBGPosition(new Vector2(GameHelper.getScreenWidth() / 2 - ContentLoader.getTexture("MessageBoxError").Width / 2, GameHelper.getScreenHeight() / 2 - ContentLoader.getTexture("MessageBoxError").Height / 2));
                                        ToolTip.show(3.0f, Strings.WarningTrial);
                                    }

                                    else
                                    {
                                        DrizzleGame.soundBank.PlayCue("MenuSelect");
                                        GameMenu.state = GameMenuState.Stats;
                                    }
                                    break;
                            }
                        }
                        
                        else
                        {
                            // Multiplayer list: with no quick game, options, awards and highscores
                            // each sit one index lower than in single-player mode.
                            switch (iSelectedOption)
                            {
                                case 0:
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    GameMenu.state = GameMenuState.Instructions;
                                    break;
                                    
                                case 1:
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    GameMenu.state = GameMenuState.Story;
                                    break;

                                case 2:
                                    MenuOptions.setPlayer(i);
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    GameMenu.state = GameMenuState.Options;
                                    break;

                                case 3:
                                    MenuAwards.setPlayer(i);
                                    GameMenu.state = GameMenuState.Awards;
                                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                                    break;

                                case 4:
                                    // Highscores are refused in trial mode in both lists.
                                    if(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                    {
                                        ToolTip.setTextBackground(ContentLoader.getTexture("MessageBoxError"));
                                        ToolTip.setTextBGPosition(new Vector2(GameHelper.getScreenWidth() / 2 - ContentLoader.getTexture("MessageBoxError").Width / 2, GameHelper.getScreenHeight() / 2 - ContentLoader.getTexture("MessageBoxError").Height / 2));
                                        ToolTip.show(3.0f, Strings.WarningTrial);
                                    }

                                    else
                                    {
                                        DrizzleGame.soundBank.PlayCue("MenuSelect");
                                        GameMenu.state = GameMenuState.Stats;
                                    }
                                    break;
                            }

                        }
                    }

                    // A d-pad press always moves one step. Holding the stick past 0.4 repeats a
                    // move every 0.25 seconds, because each move resets the shared timer.
                    if (GamePadManager.dPadDownPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) ||
                        (GamePadManager.getLeftStickY(PlayerController.getPlayer(i).playerGamer.PlayerIndex) < -0.4f && fInputTimer >= 0.25f))
                    {
                        fInputTimer = 0;
                        iSelectedOption++;
                        DrizzleGame.soundBank.PlayCue("Moving");

                        // Moving past the last entry wraps to the top: 6 becomes 0 in
                        // single-player mode, and 5 becomes 0 otherwise.
                        if (GameMenu.bSinglePlayer)
                        {
                            if (iSelectedOption > 5)
                            {
                                iSelectedOption = 0;
                            }
                        }

                        else
                        {
                            if (iSelectedOption > 4)
                            {
                                iSelectedOption = 0;
                            }
                        }
                    }

                    // Up mirrors down, using the stick above 0.4.
                    if (GamePadManager.dPadUpPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) ||
                        (GamePadManager.getLeftStickY(PlayerController.getPlayer(i).playerGamer.PlayerIndex) > 0.4f && fInputTimer >= 0.25f))
                    {
                        fInputTimer = 0;
                        iSelectedOption--;
                        DrizzleGame.soundBank.PlayCue("Moving");

                        // Wrapping from -1 goes to the last entry for the current mode, 5 or 4.
                        if (GameMenu.bSinglePlayer)
                        {
                            if (iSelectedOption < 0)
                            {
                                iSelectedOption = 5;
                            }
                        }

                        else
                        {
                            if (iSelectedOption < 0)
                            {
                                iSelectedOption = 4;
                            }
                        }
                    }
                }
            }
        }

        public void reset()
        {
            // The mode is read from GameMenu.bSinglePlayer when reset is called, so reset must run
            // again after that flag changes, or the button text and cursor range no longer match
            // the branches in checkInput.
            iSelectedOption = 0;

            if (GameMenu.bSinglePlayer)
            {
                menuOptions[0].initialise(Strings.HowToPlay, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); // instructions
                menuOptions[1].initialise(Strings.Story, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); // story
                menuOptions[2].initialise(Strings.QuickGame, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); // quick game button
                menuOptions[3].initialise(Strings.Options, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); // options
                // Awards gets its place through initialise at y 420, centred with the width of
                // menuOptions[2]; the other rows are placed below at 80-pixel steps starting from
                // 100.
                menuOptions[4].initialise(Strings.Awards, new Vector2(GameHelper.getScreenWidth() / 2 - menuOptions[2].getSizeX() / 2, 420), DrizzleGame.sFont, Color.SkyBlue);
                menuOptions[5].initialise(Strings.Highscores, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue);
                // Showing slot 5 undoes the hide left by an earlier multiplayer reset.
                menuOptions[5].show();

                menuOptions[0].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[0].getSizeX() / 2, 100);
                menuOptions[1].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[1].getSizeX() / 2, 180);
                menuOptions[2].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[2].getSizeX() / 2, 260);
                menuOptions[3].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[3].getSizeX() / 2, 340);
                // Highscores sits at 500, one step below awards, centred horizontally with the
                // width of menuOptions[4].
                menuOptions[5].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[4].getSizeX() / 2, 500);
            }

            else
            {
                menuOptions[0].initialise(Strings.HowToPlay, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); //instructions
                menuOptions[1].initialise(Strings.Story, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); //story
                menuOptions[2].initialise(Strings.Options, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue); //options
                menuOptions[3].initialise(Strings.Awards, Vector2.Zero, DrizzleGame.sFont, Color.SkyBlue);
                menuOptions[4].initialise(Strings.Highscores, new Vector2(GameHelper.getScreenWidth() / 2 - menuOptions[2].getSizeX() / 2, 420), DrizzleGame.sFont, Color.SkyBlue);
                // This list has only five entries, so the sixth slot is hidden; Highscores takes
                // slot 4 at y 420 through initialise.
                menuOptions[5].hide();

                menuOptions[0].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[0].getSizeX() / 2, 100);
                menuOptions[1].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[1].getSizeX() / 2, 180);
                menuOptions[2].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[2].getSizeX() / 2, 260);
                menuOptions[3].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[3].getSizeX() / 2, 340);
            }
        }

        public void update(float elapsed)
        {
            // Adds up the time that the stick repeat delay in checkInput checks.
            fInputTimer += elapsed;

            // The sky is advanced here and drawn first in render, so it stays behind the menu.
            Sky.update(elapsed, 1);

            // select and deselect run only when a button's flag differs from the cursor, so each
            // fires once per change and not every frame.
            for (int i = 0; i < menuOptions.Length; i++)
            {
                if (i == iSelectedOption)
                {
                    if (!menuOptions[i].isSelected())
                        menuOptions[i].select();
                }

                else
                {
                    if (menuOptions[i].isSelected())
                        menuOptions[i].deselect();
                }
            }
        }

        public void render()
        {
            Sky.render();
            sBackground.render(DrizzleGame.spriteBatch);

            if(GameMenu.bSinglePlayer)
            {
                for (int i = 0; i < menuOptions.Length; i++)
                {
                    menuOptions[i].render(DrizzleGame.spriteBatch);
                }

                // A new indicator is built each frame; in single-player mode only player 0's pad
                // and gamertag are shown, at the top-left margins.
                PadIndicator ind = new PadIndicator();
                ind.initialise();
                ind.setScale(0.5f);
                ind.setPosition(GameHelper.MarginLeft, GameHelper.MarginTop);
                ind.setActivePad((int)PlayerController.getPlayer(0).playerGamer.PlayerIndex);
                ind.render();

                // The gamertag starts just right of the indicator and halfway down its height.
                ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.White, new Vector2(GameHelper.MarginLeft + ind.getWidth(), GameHelper.MarginTop + ind.getHeight() / 2), PlayerController.getPlayer(0).playerGamer.Gamertag);
            }

            else
            {
                for (int i = 0; i < menuOptions.Length; i++)
                {
                    menuOptions[i].render(DrizzleGame.spriteBatch);
                }

                PadIndicator ind = new PadIndicator();
                ind.initialise();
                ind.setScale(0.5f);

                // One row per player, each one indicator height below the last; with an indicator
                // 40 high, the row for i = 2 starts 80 below the top margin.
                for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                {
                    ind.setPosition(GameHelper.MarginLeft, GameHelper.MarginTop + (i * ind.getHeight()));
                    ind.setActivePad((int)PlayerController.getPlayer(i).playerGamer.PlayerIndex);
                    ind.render();
                    ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.White, new Vector2(GameHelper.MarginLeft + ind.getWidth(), GameHelper.MarginTop + (ind.getHeight() / 2) + (i * ind.getHeight())), PlayerController.getPlayer(i).playerGamer.Gamertag);
                }
            }

            sBackLabel.renderFull(DrizzleGame.spriteBatch);
            sContinueLabel.renderFull(DrizzleGame.spriteBatch);

            // Drawn only in trial mode, where initialise set the label up.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                sBuyNowLabel.renderFull(DrizzleGame.spriteBatch);
            }
        }
    }
}
