/*
 * Runs the title screen: an animated sky, factory smoke, background, logo, three menu buttons and
 * a continue prompt, plus a warning box and buy-now prompt in trial mode. initialise loads and
 * lays out everything and must run before the other methods. update advances timers, emits smoke
 * and keeps the button highlight matching iSelectedButton. checkInput reads every connected pad,
 * moves the selection and, on accept, sets GameMenu.state and GameMenu.bSinglePlayer. render draws
 * the layers, and the selection index is the state that update and checkInput share.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using SynoRel;

using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuTitle
    {
        Sprite sBackground = new Sprite();
        Sprite sLogo = new Sprite();
        /// <summary>
        /// Index 0 is single player, 1 is co-op and 2 is exit; the switch in checkInput relies on
        /// this order.
        /// </summary>
        GameButton[] menuOptions = new GameButton[3];
        ExString sContinueLabel = new ExString();
        ExString sBuyNowLabel = new ExString();
        SmokePlumeParticleSystem factorySmoke = new SmokePlumeParticleSystem(200);
        int iSelectedButton;
        /// <summary>
        /// Seconds since the last stick-driven selection move, used to throttle stick repeat.
        /// </summary>
        float fInputTimer;
        float fEmitTimer;
        /// <summary>
        /// Smoke is emitted every 0.125 s.
        /// </summary>
        float fEmitDelay = 1.0f / 8.0f;

        /// <summary>
        /// Only initialised and shown in trial mode.
        /// </summary>
        MessageBox mbTrailWarning = new MessageBox();

        public void initialise()
        {
            iSelectedButton = 0;
            sBackground.initialise(ContentLoader.getTexture("MainMenuBackground"));
            sLogo.initialise(ContentLoader.getTexture("DrizzleLogo"));
            for (int i = 0; i < menuOptions.Length; i++)
            {
                menuOptions[i] = new GameButton();
                menuOptions[i].loadImages(ContentLoader.getTexture("MenuButton"), ContentLoader.getTexture("MenuButtonSelected"));
            }
            menuOptions[0].initialise(Strings.SinglePlayer, new Vector2(GameHelper.MarginLeft, GameHelper.MarginTop), DrizzleGame.sFont, Color.SkyBlue);
            menuOptions[1].initialise(Strings.Coop, new Vector2(GameHelper.MarginLeft, GameHelper.MarginTop + 80), DrizzleGame.sFont, Color.SkyBlue);
            menuOptions[2].initialise(Strings.ExitToDashboard, new Vector2(GameHelper.MarginLeft, GameHelper.MarginTop + 160), DrizzleGame.sFont, Color.SkyBlue);
            // These overwrite the positions passed to initialise. Each button is centred
            // horizontally, e.g. 1280/2 - 400/2 = 440 for a 400-wide button, with rows 80 pixels
            // apart starting at 200.
            menuOptions[0].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[0].getSizeX() / 2, 200);
            menuOptions[1].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[1].getSizeX() / 2, 280);
            menuOptions[2].setPosition(GameHelper.getScreenWidth() / 2 - menuOptions[2].getSizeX() / 2, 360);

            // Bottom-aligns the background so its lower edge meets the bottom of the screen.
            sBackground.setPosition(0, GameHelper.getScreenHeight() - sBackground.getHeight());

            sLogo.setPosition(GameHelper.getScreenWidth() / 2 - sLogo.getWidth() / 2, 60);

            Sky.initialiseDay();
            Sky.setPlanetPosition(GameHelper.MarginLeft + 10, GameHelper.MarginTop + 10);

            sContinueLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sContinueLabel.setText(Strings.AContinue);
            sContinueLabel.setScale(0.5f);
            sContinueLabel.setAlignment(StringAlignment.Right);
            // Right-aligned MarginLeft in from the right edge, sitting its own height above
            // MarginBottom.
            sContinueLabel.setPosition((GameHelper.getScreenWidth() - GameHelper.MarginLeft), GameHelper.MarginBottom - sContinueLabel.getHeight());

            factorySmoke.Initialize();

            // Trial mode opens a warning box that blocks menu input until it is dismissed, and
            // adds a centred buy-now prompt near the bottom.
            if (Guide.IsTrialMode)
            {
                mbTrailWarning.initialise(ContentLoader.getTexture("MessageBoxError"));
                mbTrailWarning.setText(Strings.TrialWarning, "", Strings.AContinue);
                mbTrailWarning.setPosition(GameHelper.getScreenWidth() / 2 - mbTrailWarning.getWidth() / 2, GameHelper.getScreenHeight() / 2 - mbTrailWarning.getHeight() / 2);
                mbTrailWarning.show();


                sBuyNowLabel.initialise(DrizzleGame.sLargeFont, Color.White);
                sBuyNowLabel.setText(Strings.YBuyGame);
                sBuyNowLabel.setAlignment(StringAlignment.Center);
                sBuyNowLabel.setScale(0.5f);
                sBuyNowLabel.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.MarginBottom - sBuyNowLabel.getHeight());

            }
        }

        /// <summary>
        /// Resets only the highlighted option; the timers and the trial warning keep their state.
        /// </summary>
        public void reset()
        {
            iSelectedButton = 0;
        }

        public void update(GameTime time)
        {
            fInputTimer += (float)time.ElapsedGameTime.TotalSeconds;
            fEmitTimer += (float)time.ElapsedGameTime.TotalSeconds;

            if (fEmitTimer >= fEmitDelay)
            {
                // The timer is reset to zero rather than reduced by the delay, so overshoot is
                // dropped. A frame ending at 0.13 s discards 0.005 s, and the real interval runs
                // slightly over 0.125 s.
                fEmitTimer = 0.0f;
                factorySmoke.AddParticles(new Vector2(210, 150));
                factorySmoke.AddParticles(new Vector2(310, 150));
            }

            factorySmoke.Update(time);

            // Keeps each button's highlight in step with iSelectedButton, calling select or
            // deselect only when a button's state differs.
            for (int i = 0; i < menuOptions.Length; i++)
            {
                if (i == iSelectedButton)
                {
                    if (!menuOptions[i].isSelected())
                    {
                        menuOptions[i].select();
                    }

                }
                else
                {
                    if (menuOptions[i].isSelected())
                    {
                        menuOptions[i].deselect();
                    }
                }
            }

            Sky.update((float)time.ElapsedGameTime.TotalSeconds, 1.0f);

        }

        public void checkInput()
        {
            bool bAccept = false;
            bool bNext = false;
            bool bPrev = false;
            // Polls all four player slots, and any connected pad can drive the menu. Results are
            // merged into flags, so several pads pressing the same direction in one frame move the
            // selection only once.
            for (int i = 0; i < 4; i++)
            {
                if (GamePadManager.isConnected((PlayerIndex)i))
                {
                    // While the warning is visible, A only dismisses it. The check repeats for
                    // each pad, so a later pad in the same frame already sees the box hidden, and
                    // its A can accept an option.
                    if (mbTrailWarning.isVisible())
                    {
                        if (GamePadManager.aButtonPressed((PlayerIndex)i))
                        {
                            mbTrailWarning.hide();
                        }
                    }
                    else
                    {
                        if (GamePadManager.aButtonPressed((PlayerIndex)i))
                        {
                            bAccept = true;
                        }
                        // A D-pad press moves the selection at once, while the stick must pass 0.4
                        // and wait 0.25 s since the last move; both reset the timer.
                        if (GamePadManager.dPadDownPressed((PlayerIndex)i) || (GamePadManager.getLeftStickY((PlayerIndex)i) < -0.4f && fInputTimer >= 0.25f))
                        {
                            bNext = true;
                            fInputTimer = 0.0f;
                        }
                        if (GamePadManager.dPadUpPressed((PlayerIndex)i) || (GamePadManager.getLeftStickY((PlayerIndex)i) > 0.4f && fInputTimer >= 0.25f))
                        {
                            bPrev = true;
                            fInputTimer = 0.0f;
                        }
                        if (Guide.IsTrialMode)
                        {
                            if (GamePadManager.yButtonPressed((PlayerIndex)i))
                            {
                                // Any exception from opening the marketplace is swallowed so the
                                // menu keeps running.
                                try
                                {
                                    Guide.ShowMarketplace((PlayerIndex)i);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            // The selection wraps around: Next from 2 goes to 3 and back to 0, and Prev from 0
            // goes to -1 and on to 2. If both flags are set, the moves cancel out but the sound
            // plays twice.
            if (bNext)
            {
                iSelectedButton++;
                DrizzleGame.soundBank.PlayCue("Moving");
                if (iSelectedButton >= menuOptions.Length)
                {
                    iSelectedButton = 0;
                }
            }
            if (bPrev)
            {
                iSelectedButton--;
                DrizzleGame.soundBank.PlayCue("Moving");
                if (iSelectedButton < 0)
                {
                    iSelectedButton = menuOptions.Length - 1;
                }
            }
            if (bAccept)
            {
                switch (iSelectedButton)
                {
                    case 0:
                        DrizzleGame.soundBank.PlayCue("MenuSelect");
                        GameMenu.state = GameMenuState.ProfileSelection;
                        GameMenu.bSinglePlayer = true;
                        break;
                    case 1:
                        // Co-op is refused in trial mode with a 3 s tooltip centred on screen,
                        // leaving the menu state unchanged.
                        if (Guide.IsTrialMode)
                        {
                            ToolTip.setTextBackground(ContentLoader.getTexture("MessageBoxError"));
                            ToolTip.setTextBGPosition(new Vector2(GameHelper.getScreenWidth() / 2 - ContentLoader.getTexture("MessageBoxError").Width / 2, GameHelper.getScreenHeight() / 2 - ContentLoader.getTexture("MessageBoxError").Height / 2));
                            ToolTip.show(3.0f, Strings.WarningTrial);
                        }
                        else
                        {
                            DrizzleGame.soundBank.PlayCue("MenuSelect");
                            GameMenu.state = GameMenuState.ProfileSelection;
                            GameMenu.bSinglePlayer = false;
                        }
                        break;
                    case 2:
                        // Exit changes the state without playing a sound.
                        GameMenu.state = GameMenuState.Exit;
                        break;
                    default:
                        break;
                }
            }

        }

        public void render()
        {
            // Drawn back to front: sky, then smoke, then the background over the smoke, then logo,
            // buttons and label. The trial overlay comes last so it covers the menu.
            Sky.render();
            factorySmoke.Draw();
            sBackground.render(DrizzleGame.spriteBatch);
            sLogo.render(DrizzleGame.spriteBatch);
            for (int i = 0; i < menuOptions.Length; i++)
            {
                menuOptions[i].render(DrizzleGame.spriteBatch);
            }
            sContinueLabel.renderFull(DrizzleGame.spriteBatch);

            if (Guide.IsTrialMode)
            {
                if (mbTrailWarning.isVisible())
                {
                    mbTrailWarning.render();
                }
                sBuyNowLabel.renderFull(DrizzleGame.spriteBatch);
            }
        }
    }
}
