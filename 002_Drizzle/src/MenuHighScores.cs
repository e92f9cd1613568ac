/*
 * Shows a high-score screen that cycles between an overall table and per-level tables. update
 * starts one load from the first player's storage device and shows a retrieving message until
 * HighscoreDataManager reports ready. It then fetches the table for the current selection.
 * checkInput changes the selection and clears bGotScores, so the next update fetches again. render
 * draws the backgrounds, the selection title, then either a no-scores line or one row per entry,
 * with the message box drawn on top. reset returns to the overall table and forces a fresh load.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using SynoRel;
using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuHighScores
    {
        /// <summary>
        /// Used to display a string.
        /// </summary>
        ExString esDisplay = new ExString();
        ExString sBackLabel = new ExString();

        // Selected level for the scores, -1 for overall.
        int iSelectedScores = -1;

        /// <summary>
        /// This starts empty, so render shows the no-scores line until the first fetch completes.
        /// </summary>
        HighscoreEntry[] scores = new HighscoreEntry[0];

        /// <summary>
        /// Backgrounds
        /// </summary>
        Sprite sBackground = new Sprite(), sTerrain = new Sprite();

        /// <summary>
        /// bLoadScores asks for a one-off load of the stored data. bGotScores records whether
        /// scores already holds the table for the current selection.
        /// </summary>
        bool bLoadScores = true, bGotScores;

        /// <summary>
        /// This counts seconds since the last accepted move and limits stick-driven movement to one
        /// step per 0.25 seconds.
        /// </summary>
        float fInputTimer;

        MessageBox mbRetrieving = new MessageBox();

        /// <summary>
        /// Initialise method that must be called before use.
        /// - Sets up the text items.
        /// </summary>
        public void initialise()
        {
            sBackground.initialise(ContentLoader.getTexture("MenuHighscoresBG"));
            // The pivot sits at the horizontal centre of the top edge, so the X set below is the
            // screen centre. Text centred at that X therefore lines up with the panel. The Y value
            // puts the panel's top so the panel sits vertically centred.
            sBackground.setPivot(sBackground.getWidth() / 2, 0);
            sBackground.setPosition((GameHelper.getScreenWidth() / 2), (GameHelper.getScreenHeight() / 2) - (sBackground.getHeight() / 2));

            // Overlay
            sTerrain.initialise(ContentLoader.getTexture("MenuProfileBG"));

            // esDisplay is a single text object reused for every line render draws, so each use
            // there resets its text, alignment and position.
            esDisplay.setAlignment(StringAlignment.Center);
            esDisplay.initialise(DrizzleGame.sFont, Color.SkyBlue);

            mbRetrieving.initialise(ContentLoader.getTexture("MessageBoxError"));
            mbRetrieving.setText(Strings.ModeRetrieving, "", "");
            mbRetrieving.setPosition(GameHelper.getScreenWidth() / 2 - (mbRetrieving.getWidth() / 2),
                GameHelper.getScreenHeight() / 2 - (mbRetrieving.getHeight() / 2));

                sBackLabel.initialise(DrizzleGame.sLargeFont, Color.White);
                sBackLabel.setText(Strings.BBack);
                sBackLabel.setScale(0.5f);
                sBackLabel.setAlignment(StringAlignment.Left);
                // Subtracting the label height makes the label's bottom rest on the bottom margin.
                sBackLabel.setPosition(GameHelper.MarginLeft, GameHelper.MarginBottom - sBackLabel.getHeight());
        }

        public void reset()
        {
            bGotScores = false;
            bLoadScores = true;
            iSelectedScores = -1;
        }

        #region Update and Render

        public void checkInput()
        {
            // Every connected player can navigate, and a back press from any of them returns to
            // mode select.
            for (int i = 0; i < PlayerController.getPlayerCount(); i++)
            {
                // Checks if the back button has been pressed.
                if (GamePadManager.bButtonPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) == true)
                {
                    DrizzleGame.soundBank.PlayCue("Back");

                    GameMenu.state = GameMenuState.ModeSelect;
                }

                // && binds tighter than ||, so a d-pad press always moves at once. A stick tilt
                // past 0.4 only moves once fInputTimer has reached 0.25 seconds.
                if (GamePadManager.dPadRightPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || GamePadManager.getLeftStickX(PlayerController.getPlayer(i).playerGamer.PlayerIndex) > 0.4f && fInputTimer >= 0.25f)
                {
                    fInputTimer = 0f;

                    iSelectedScores++;

                    // Selection 0 is skipped, so moving right runs -1, 1, 2 and on to 6, and the
                    // step to 7 wraps back to -1 (overall).
                    if (iSelectedScores == 0)
                        iSelectedScores++;

                    DrizzleGame.soundBank.PlayCue("Moving");
                    // Clearing this makes update fetch the table for the new selection once the
                    // data is ready.
                    bGotScores = false;

                    if (iSelectedScores > 6)
                    {
                        iSelectedScores = -1;
                    }
                }
                if (GamePadManager.dPadLeftPressed(PlayerController.getPlayer(i).playerGamer.PlayerIndex) || GamePadManager.getLeftStickX(PlayerController.getPlayer(i).playerGamer.PlayerIndex) < -0.4f && fInputTimer >= 0.25f)
                {
                    fInputTimer = 0f;

                    iSelectedScores--;

                    // Moving left mirrors this: 1 drops to 0 and is pushed on to -1, while -1
                    // drops to -2 and wraps to 6.
                    if (iSelectedScores == 0)
                        iSelectedScores--;

                    DrizzleGame.soundBank.PlayCue("Moving");
                    bGotScores = false;

                    if (iSelectedScores < -1)
                    {
                        iSelectedScores = 6;
                    }
                }
            }
        }

        /// <summary>
        /// Update method to update variables and call methods.
        /// </summary>
        /// <param name="time">float - amount of time that has elapsed.</param>
        public void update(float time)
        {
            fInputTimer += time;

            Sky.update(time, 1.0f);

            // Scores are fetched only after the load has been started and the manager reports
            // ready. The call passes whether the game is not single-player, plus the current
            // selection.
            if (!bGotScores && HighscoreDataManager.scoresReady() && !bLoadScores)
            {
                mbRetrieving.hide();
                scores = HighscoreDataManager.getScores(!GameMenu.bSinglePlayer, iSelectedScores, 10);
                bGotScores = true;
            }
            else if (bLoadScores && PlayerController.getPlayerCount() > 0 && !ProfileSave.isSaving())
            {
                // Loading waits until a player exists and no profile save is running. Clearing
                // bLoadScores afterwards means it happens once per reset.
                HighscoreDataManager.loadData(PlayerController.getPlayer(0).getStorageDevice());
                mbRetrieving.show();
                bLoadScores = false;
            }
        }

        /// <summary>
        /// Render method to display images onto the screen.
        /// </summary>
        public void render()
        {
            Sky.render();
            sTerrain.render(DrizzleGame.spriteBatch);
            sBackground.render(DrizzleGame.spriteBatch);
            sBackLabel.renderFull(DrizzleGame.spriteBatch);

            if (iSelectedScores > -1)
            {
                // Casting the selection to LevelName and calling ToString shows the enum member
                // name between arrows.
                esDisplay.setText("< " + ((LevelName)iSelectedScores).ToString() + " >");
                esDisplay.setAlignment(StringAlignment.Center);
                esDisplay.setPosition(sBackground.getPosition().X, sBackground.getPosition().Y + 20f);
                esDisplay.renderFull(DrizzleGame.spriteBatch);
            }
            else
            {
                esDisplay.setText(Strings.ScoresOverall);
                esDisplay.setAlignment(StringAlignment.Center);
                esDisplay.setPosition(sBackground.getPosition().X, sBackground.getPosition().Y + 20f);
                esDisplay.renderFull(DrizzleGame.spriteBatch);
            }

            if (scores.Length == 0)
            {
                esDisplay.setText(Strings.NoScores);
                esDisplay.setAlignment(StringAlignment.Center);
                esDisplay.setPosition(sBackground.getPosition().X, sBackground.getPosition().Y + 60f);
                esDisplay.renderFull(DrizzleGame.spriteBatch);
            }
            else
            {
                for (int i = 0; i < scores.Length; i++)
                {
                    esDisplay.setText(scores[i].sName + " : " + scores[i].iScore.ToString());
                    esDisplay.setAlignment(StringAlignment.Center);
                    // Rows stack downward from 60 pixels below the panel top, spaced by the text
                    // object's height. For example, with a height of 30, row 2 sits at top + 120.
                    esDisplay.setPosition(sBackground.getPosition().X, sBackground.getPosition().Y + 60f + (i * esDisplay.getHeight()));
                    esDisplay.renderFull(DrizzleGame.spriteBatch);
                }
            }

            // The message box is drawn last so it covers the table while it is shown.
            mbRetrieving.render();
        }

        #endregion
    }
}
