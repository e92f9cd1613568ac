/*
 * Controls screen with two schemes, Hand and Harvey, each shown as an icon. The selected scheme's
 * pad picture and control list are shown below the icons. initialise builds the sprites and text
 * for both schemes once. update keeps the selection frame on the selected icon. checkInput lets
 * any joined player toggle between the two schemes or go back to the options menu with B. render
 * draws both icons with their labels, but only the selected scheme's pad and text.
 */
using Microsoft.Xna.Framework;
using SynoRel;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuControls
    {
        Sprite sBackground = new Sprite();
        Sprite sTitle = new Sprite();
        Sprite sSelection = new Sprite();
        Sprite[] sIcons = new Sprite[2];
        Sprite[] sPads = new Sprite[2];
        ExString[] esControls = new ExString[2];
        ExString sBackLabel = new ExString();

        // 0 = Hand, 1 = Harvey
        int iSelected = 0;
        /// <summary>
        /// Time since the last stick toggle; stick input needs 0.25 s of it, while d-pad presses
        /// ignore it.
        /// </summary>
        float fInputTimer = 0;

        public void initialise()
        {
            sBackground.initialise(ContentLoader.getTexture("MenuControlsBG"));

            sTitle.initialise(ContentLoader.getTexture("MenuProfileTitle"));
            sTitle.setPivot(sTitle.getWidth() / 2, 0);
            sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

            // Index 0 is Hand and 1 is Harvey in icons, pads and controls, matching the values of
            // iSelected.
            string[] icons = { "MenuControlsHandIcon", "MenuControlsHarveyIcon" };
            string[] pads = { "MenuControlsHand", "MenuControlsHarvey" };
            // Each "\n" starts a new line, so every control gets its own line of the list.
            string[] controls = { Strings.Movement + "\n{a} " + Strings.PlaceGreen + "\n{b} " + Strings.PlaceRed + "\n{x} " + Strings.PlaceBlue +
                                      "\n{y} " + Strings.PlaceYellow + "\n{lt} {rt} " + Strings.Use,
                                  Strings.Movement + "\n{lt} " + Strings.WaterTrees + "\n{rt} " + Strings.ReloadWater + "\n{x} " + Strings.BarryRobot +
                                      "\n{b} " + Strings.AidyRobot + "\n{y} " + Strings.TurbyRobot + "\n" + Strings.RobotGuide };

            for (int i = 0; i < 2; i++)
            {
                sIcons[i] = new Sprite();
                sIcons[i].initialise(ContentLoader.getTexture(icons[i]));
                sIcons[i].setPivot(sIcons[i].getWidth() / 2, sIcons[i].getHeight() / 2);
                // (i * 2 - 1) gives -1 for Hand and +1 for Harvey. The Hand icon sits 150 px left
                // of centre and Harvey 150 px right, both at y 160.
                sIcons[i].setPosition(GameHelper.getScreenWidth() / 2 + (i * 2 - 1) * 150, 160);

                sPads[i] = new Sprite();
                sPads[i].initialise(ContentLoader.getTexture(pads[i]));
                // The pivot is the pad's top-right corner, so the picture ends 20 px left of
                // centre. The control text starts 20 px right of centre at the same height. Both
                // pads share one place because only the selected pad is drawn.
                sPads[i].setPivot(sPads[i].getWidth(), 0);
                sPads[i].setPosition(GameHelper.getScreenWidth() / 2 - 20, 250);

                esControls[i] = new ExString();
                esControls[i].initialise(DrizzleGame.sFont, Color.SkyBlue);
                esControls[i].setAlignment(StringAlignment.Left);
                esControls[i].setText(controls[i]);
                esControls[i].setPosition(GameHelper.getScreenWidth() / 2 + 20, 250);
            }

            sSelection.initialise(ContentLoader.getTexture("MenuControlsSelection"));
            sSelection.setPivot(sSelection.getWidth() / 2, sSelection.getHeight() / 2);

            sBackLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sBackLabel.setText(Strings.BBack);
            sBackLabel.setAlignment(StringAlignment.Left);
            sBackLabel.setScale(0.5f);
            sBackLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight());
        }

        public void reset()
        {
            // Returns the selection to Hand.
            iSelected = 0;
        }

        public void update(GameTime time)
        {
            fInputTimer += (float)time.ElapsedGameTime.TotalSeconds;

            // The frame is recentred on the selected icon every update, so changing iSelected is
            // enough to move it.
            sSelection.setPosition(sIcons[iSelected].getPosition());
        }

        public void checkInput()
        {
            // Every joined player's pad is read, so any of them can drive this menu.
            for (int i = 0; i < PlayerController.getPlayerCount(); i++)
            {
                PlayerIndex pad = PlayerController.getPlayer(i).playerGamer.PlayerIndex;

                if (GamePadManager.bButtonPressed(pad))
                {
                    DrizzleGame.soundBank.PlayCue("Back");
                    GameMenu.state = GameMenuState.Options;
                }

                // With only two entries, any horizontal press toggles. 1 - iSelected flips 0 to 1
                // and 1 to 0.
                if (GamePadManager.dPadLeftPressed(pad) || GamePadManager.dPadRightPressed(pad) || (System.Math.Abs(GamePadManager.getLeftStickX(pad)) > 0.4f && fInputTimer >= 0.25f))
                {
                    fInputTimer = 0;
                    DrizzleGame.soundBank.PlayCue("Moving");
                    iSelected = 1 - iSelected;
                }
            }
        }

        public void render()
        {
            sBackground.render(DrizzleGame.spriteBatch);
            sTitle.render(DrizzleGame.spriteBatch);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4), StringAlignment.Center, true, Strings.Controls);

            // The frame is drawn before the icons so it shows behind them.
            sSelection.render(DrizzleGame.spriteBatch);
            for (int i = 0; i < 2; i++)
            {
                sIcons[i].render(DrizzleGame.spriteBatch);
                // Each icon's name is centred 60 px below the icon's centre.
                ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.White, sIcons[i].getPosition() + new Vector2(0, 60), StringAlignment.Center, i == 0 ? Strings.Hand : Strings.Harvey);
            }

            // Only the selected scheme's pad and text are drawn, which is why both can share one
            // position.
            sPads[iSelected].render(DrizzleGame.spriteBatch);
            esControls[iSelected].renderFull(DrizzleGame.spriteBatch);
            sBackLabel.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
