/*
 * Settings menu for one player's profile, with four buttons: audio volume, music volume, vibration
 * on or off, and a link to the controls screen. Icons sit beside the first three buttons. Button
 * labels come from the profile's values and are rebuilt by setLabels only when bRefresh is set,
 * which happens after reset and after any change. checkInput edits the profile directly and
 * applies volume changes at once. Leaving with B saves all profiles and returns to mode select.
 * The player shown is static and is set through setPlayer.
 */
using System;
using Microsoft.Xna.Framework;
using SynoRel;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuOptions
    {
        // Player whose profile settings are shown
        static int iPlayer = 0;

        Sprite sBackground = new Sprite();
        Sprite sTitle = new Sprite();
        /// <summary>
        /// Only the first three buttons get an icon; the controls button has none.
        /// </summary>
        Sprite[] sIcons = new Sprite[3];
        GameButton[] btnOptions = new GameButton[4];
        ExString sBackLabel = new ExString();

        int iSelectedOption = 0;
        float fInputTimer = 0;
        /// <summary>
        /// Starts true so the first update builds the labels before anything is drawn.
        /// </summary>
        bool bRefresh = true;

        public static void setPlayer(int player)
        {
            iPlayer = player;
        }

        public void initialise()
        {
            sBackground.initialise(ContentLoader.getTexture("MenuProfileBG"));

            sTitle.initialise(ContentLoader.getTexture("MenuProfileTitle"));
            sTitle.setPivot(sTitle.getWidth() / 2, 0);
            sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

            string[] icons = { "MenuOptionsAudio", "MenuOptionsMusic", "MenuOptionsVibration" };
            // sIcons is shorter than btnOptions, so icons are only made while i is below its
            // length.
            for (int i = 0; i < btnOptions.Length; i++)
            {
                btnOptions[i] = new GameButton();
                btnOptions[i].loadImages(ContentLoader.getTexture("MenuButton"), ContentLoader.getTexture("MenuButtonSelected"));

                if (i < sIcons.Length)
                {
                    sIcons[i] = new Sprite();
                    sIcons[i].initialise(ContentLoader.getTexture(icons[i]));
                    sIcons[i].setPivot(sIcons[i].getWidth(), sIcons[i].getHeight() / 2);
                    // The pivot is the icon's right edge at mid-height. The icon ends 20 px left
                    // of its button's left edge and is vertically centred on the button row at 180
                    // + i * 100.
                    sIcons[i].setPosition(GameHelper.getScreenWidth() / 2 - btnOptions[i].getSizeX() / 2 - 20, 180 + i * 100 + btnOptions[i].getSizeY() / 2);
                }
            }

            sBackLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sBackLabel.setText(Strings.BBack);
            sBackLabel.setAlignment(StringAlignment.Left);
            sBackLabel.setScale(0.5f);
            sBackLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight());
        }

        public void reset()
        {
            iSelectedOption = 0;
            // Forces the labels to be rebuilt from the profile, which may have changed since the
            // menu was last shown.
            bRefresh = true;
        }

        // Rebuilds the button labels from the player's profile
        void setLabels()
        {
            Player player = PlayerController.getPlayer(iPlayer);
            // Volumes are stored as fractions and shown as percentages, so 0.7 reads "70%".
            // Rounding rather than truncating keeps a value such as 0.6999 showing as 70% instead
            // of 69%.
            string[] labels = { Strings.OptionsAudio + " " + (int)Math.Round(player.getAudioVolume() * 100) + "%",
                                Strings.OptionsMusic + " " + (int)Math.Round(player.getMusicVolume() * 100) + "%",
                                player.vibrationEnabled() ? Strings.VibrationOn : Strings.VibrationOff,
                                Strings.Controls };

            for (int i = 0; i < btnOptions.Length; i++)
            {
                // Re-initialising a button resets its label and position, and the deselect clears
                // its highlight. update calls setLabels just before its selection loop, so the
                // current button is reselected in the same frame.
                btnOptions[i].initialise(labels[i], new Vector2(GameHelper.getScreenWidth() / 2 - btnOptions[i].getSizeX() / 2, 180 + i * 100), DrizzleGame.sFont, Color.SkyBlue);
                btnOptions[i].deselect();
            }
        }

        public void update(GameTime time)
        {
            fInputTimer += (float)time.ElapsedGameTime.TotalSeconds;

            Sky.update((float)time.ElapsedGameTime.TotalSeconds, 1);

            if (bRefresh)
            {
                setLabels();
                bRefresh = false;
            }

            for (int i = 0; i < btnOptions.Length; i++)
            {
                // select and deselect are only called when a button's state has to change, not
                // every frame.
                if (i == iSelectedOption)
                {
                    if (!btnOptions[i].isSelected())
                        btnOptions[i].select();
                }
                else if (btnOptions[i].isSelected())
                {
                    btnOptions[i].deselect();
                }
            }
        }

        public void checkInput()
        {
            Player player = PlayerController.getPlayer(iPlayer);
            PlayerIndex pad = player.playerGamer.PlayerIndex;

            if (GamePadManager.bButtonPressed(pad))
            {
                DrizzleGame.soundBank.PlayCue("Back");
                // Profiles are saved each time the menu is left with B, which also stores any
                // volume or vibration change.
                ProfileSave.saveAllProfiles();
                GameMenu.state = GameMenuState.ModeSelect;
            }

            // A only acts on the vibration row (2) and the controls row (3); the volume rows
            // ignore it.
            if (GamePadManager.aButtonPressed(pad))
            {
                if (iSelectedOption == 2)
                {
                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                    player.setVibration(!player.vibrationEnabled());
                    bRefresh = true;
                }
                else if (iSelectedOption == 3)
                {
                    DrizzleGame.soundBank.PlayCue("MenuSelect");
                    GameMenu.state = GameMenuState.Controls;
                }
            }

            if (GamePadManager.dPadDownPressed(pad) || (GamePadManager.getLeftStickY(pad) < -0.4f && fInputTimer >= 0.25f))
            {
                fInputTimer = 0;
                DrizzleGame.soundBank.PlayCue("Moving");
                // Down wraps from row 3 to row 0. Up adds Length - 1, which is the same as
                // subtracting 1 modulo 4, so row 0 goes to row 3.
                iSelectedOption = (iSelectedOption + 1) % btnOptions.Length;
            }

            if (GamePadManager.dPadUpPressed(pad) || (GamePadManager.getLeftStickY(pad) > 0.4f && fInputTimer >= 0.25f))
            {
                fInputTimer = 0;
                DrizzleGame.soundBank.PlayCue("Moving");
                iSelectedOption = (iSelectedOption + btnOptions.Length - 1) % btnOptions.Length;
            }

            // A step of 0.1 either way; left is tested last, so it wins if both directions
            // register.
            float fChange = 0;
            if (GamePadManager.dPadRightPressed(pad) || (GamePadManager.getLeftStickX(pad) > 0.4f && fInputTimer >= 0.25f))
                fChange = 0.1f;
            if (GamePadManager.dPadLeftPressed(pad) || (GamePadManager.getLeftStickX(pad) < -0.4f && fInputTimer >= 0.25f))
                fChange = -0.1f;

            // Left and right only change the two volume rows. On the other rows they do nothing,
            // not even reset the timer.
            if (fChange != 0 && iSelectedOption < 2)
            {
                fInputTimer = 0;
                DrizzleGame.soundBank.PlayCue("Moving");

                // Volumes are applied straight away so the change can be heard
                if (iSelectedOption == 0)
                {
                    player.setAudioVolume(player.getAudioVolume() + fChange);
                    // The "Default" audio category is set to 1.75 times the profile's stored audio
                    // volume.
                    DrizzleGame.audioEngine.GetCategory("Default").SetVolume(1.75f * player.getAudioVolume());
                }
                else
                {
                    player.setMusicVolume(player.getMusicVolume() + fChange);
                    Music.setMusicVolume(player.getMusicVolume());
                }
                // Rebuilds the labels so the new percentage shows on the next update.
                bRefresh = true;
            }
        }

        public void render()
        {
            Sky.render();
            sBackground.render(DrizzleGame.spriteBatch);
            sTitle.render(DrizzleGame.spriteBatch);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue, new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4), StringAlignment.Center, true, Strings.Settings);

            for (int i = 0; i < btnOptions.Length; i++)
            {
                btnOptions[i].render(DrizzleGame.spriteBatch);
            }

            for (int i = 0; i < sIcons.Length; i++)
            {
                sIcons[i].render(DrizzleGame.spriteBatch);
            }

            sBackLabel.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
