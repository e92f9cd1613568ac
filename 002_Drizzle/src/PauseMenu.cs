/*
 * Runs the in-game pause screen: three stacked buttons for resume, restart and exit over a centred
 * background, with button hints in its bottom corners. initialise builds and places everything
 * once. Each frame, update advances the input timer and matches the button highlights to the
 * selected index. checkInput reads every player's pad and reports restart or exit to the caller,
 * and render draws the result. Resuming is not reported through the return value; it is done
 * directly by swapping StateManager's current and previous states.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynoRel;

/////////////////////
/// Drizzle
/// PauseMenu.cs
/// 
/// Simple menu for the game that allows players to
/// pause, exit savely and restart the game.
/// 
/// created: 7/10/2009
/// modified: 26/11/2009
/// </summary>
/// 

namespace Drizzle_Xbox_360
{
    public class PauseMenu
    {
        /// <summary>
        /// Index 0 is Resume, 1 is Restart and 2 is Exit; checkInput's switch and wrap-around
        /// depend on these three positions.
        /// </summary>
        private GameButton[] menuOptions = new GameButton[3];   //array of possible stare positions
        private Sprite sBackground;                             //background image
        /// <summary>
        /// Kept between 0 and 2 by checkInput's wrapping.
        /// </summary>
        private int iSelectedButton;                            //the current state
        /// <summary>
        /// Grows in update and is reset to 0 on each selection move; stick movement waits until it
        /// reaches 0.25.
        /// </summary>
        private float fInputTimer;                              //time since last input

        private ExString sALabel;
        private ExString sStartLabel;

        /// <summary>
        /// Initialise the menu
        /// </summary>
        public void initialise()
        {
            sBackground = new Sprite();
            sBackground.initialise(ContentLoader.getTexture("MenuResultsBG"));
            // The buttons and corner labels are all placed from this centred background's
            // position.
            sBackground.setPosition(GameHelper.getScreenWidth() / 2 - sBackground.getWidth() / 2, GameHelper.getScreenHeight() / 2 - sBackground.getHeight() / 2);
            //initialise buttons
            for (int a = 0; a < menuOptions.Length; a++)
            {
                menuOptions[a] = new GameButton();
                menuOptions[a].loadImages(ContentLoader.getTexture("MenuButton"), ContentLoader.getTexture("MenuButtonSelected"));

            }
            //initialise each button
            menuOptions[0].initialise(Drizzle_Xbox_360.Localization.Strings.Resume, new Vector2(GameHelper.getScreenWidth() / 2 - menuOptions[0].getSizeX() / 2, sBackground.getPosition().Y + 40), DrizzleGame.sFont, Color.SkyBlue);
            // Each button is centred by half its width. The buttons are stacked 80 px apart
            // starting 40 px below the background's top, so Restart sits at +120 and Exit at +200.
            menuOptions[1].initialise(Drizzle_Xbox_360.Localization.Strings.Restart, new Vector2(GameHelper.getScreenWidth() / 2 - menuOptions[1].getSizeX() / 2, sBackground.getPosition().Y + 120), DrizzleGame.sFont, Color.SkyBlue);
            menuOptions[2].initialise(Drizzle_Xbox_360.Localization.Strings.Exit, new Vector2(GameHelper.getScreenWidth() / 2 - menuOptions[2].getSizeX() / 2, sBackground.getPosition().Y + 200), DrizzleGame.sFont, Color.SkyBlue);
            
            sALabel = new ExString();
            sALabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sALabel.setAlignment(StringAlignment.Right);
            sALabel.setText(Drizzle_Xbox_360.Localization.Strings.ASelect);
            // Right-aligned, so the x given is its right edge: 8 px in from the background's right
            // side and 8 px above its bottom.
            sALabel.setPosition(sBackground.getPosition().X + sBackground.getWidth() - 8, sBackground.getPosition().Y + sBackground.getHeight() - (sALabel.getHeight() + 8));
                        
            sStartLabel = new ExString();
            sStartLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sStartLabel.setAlignment(StringAlignment.Left);
            sStartLabel.setText(Drizzle_Xbox_360.Localization.Strings.StartResume);
            // Mirrors the A label in the bottom-left corner, aligned by its left edge.
            sStartLabel.setPosition(sBackground.getPosition().X + 8, sBackground.getPosition().Y + sBackground.getHeight() - (sStartLabel.getHeight() + 8));

        }

        /// <summary>
        /// Check for input
        /// </summary>
        /// <returns>the state</returns>
        public ResumeState checkInput()
        {
            // Every connected player can drive the menu. Presses from several players in the same
            // call are all applied in player order, until a Restart or Exit press returns.
            for (int a = 0; a < PlayerController.getPlayerCount(); a++)
            {
                //unpause
                if (GamePadManager.startButtonPressed(PlayerController.getPlayer(a).playerGamer.PlayerIndex))
                {
                    // Start resumes by restoring the state that was active before pausing and
                    // recording Paused as the previous state. The loop continues, so the later
                    // checks in this call still run.
                    StateManager.setCurrentState(StateManager.getPreviousState());
                    StateManager.setPreviousState(GameState.Paused);
                }
                //display next button
                if (GamePadManager.dPadDownPressed(PlayerController.getPlayer(a).playerGamer.PlayerIndex) || GamePadManager.getLeftStickY(PlayerController.getPlayer(a).playerGamer.PlayerIndex) < -0.4f && fInputTimer >= 0.25f)
                {
                    // A d-pad press moves the selection at once, whatever the timer. A held stick
                    // past 0.4 moves it only when 0.25 has passed since the last move, because &&
                    // binds tighter than || in the condition. Resetting the timer here is what
                    // paces a held stick.
                    fInputTimer = 0;
                    iSelectedButton++;
                    // Wraps from Exit back to Resume.
                    if (iSelectedButton > 2)
                        iSelectedButton = 0;
                }
                //display last button
                if (GamePadManager.dPadUpPressed(PlayerController.getPlayer(a).playerGamer.PlayerIndex) || GamePadManager.getLeftStickY(PlayerController.getPlayer(a).playerGamer.PlayerIndex) > 0.4f && fInputTimer >= 0.25f)
                {
                    fInputTimer = 0;
                    iSelectedButton--;
                    // Wraps from Resume up to Exit.
                    if (iSelectedButton < 0)
                        iSelectedButton = 2;
                }
                if (GamePadManager.aButtonPressed(PlayerController.getPlayer(a).playerGamer.PlayerIndex))
                {
                    switch (iSelectedButton)
                    {
                        //resume button
                        case 0:
                            // Same state swap as Start; the selection also returns to Resume for
                            // the next pause.
                            StateManager.setCurrentState(StateManager.getPreviousState());
                            StateManager.setPreviousState(GameState.Paused);
                            iSelectedButton = 0;
                            break;
                        //restart button
                        case 1:
                            // Resetting the selection first means the next pause opens on Resume;
                            // the caller carries out the restart.
                            iSelectedButton = 0;
                            return (ResumeState.Restart);

                        //exit button
                        case 2:
                            iSelectedButton = 0;
                            // All profiles are saved before the menu result is returned.
                            ProfileSave.saveAllProfiles();
                            return (ResumeState.Menu);
                    }

                }
            }

            // Returned when nothing was chosen, and also after a resume, whose effect is already
            // in StateManager.
            return ResumeState.None;
        }

        /// <summary>
        /// Update buttons
        /// </summary>
        /// <param name="time">time elapsed</param>
        public void update(float time)
        {
            // Drives the 0.25 delay that checkInput uses for stick movement.
            fInputTimer += time;

            for (int a = 0; a < menuOptions.Length; a++)
            {
                if (a == iSelectedButton)
                {
                    // select and deselect are called only when a button's highlight actually has
                    // to change.
                    if (!(menuOptions[a].isSelected()))
                        menuOptions[a].select();
                }
                else if (menuOptions[a].isSelected())
                    menuOptions[a].deselect();
            }
        }

        /// <summary>
        /// Render stuff
        /// </summary>
        public void render()
        {
            // Background first, so the buttons and labels draw over it.
            sBackground.render(DrizzleGame.spriteBatch);

            for (int a = 0; a < menuOptions.Length; a++)
            {
                menuOptions[a].render(DrizzleGame.spriteBatch);
            }


            sALabel.renderFull(DrizzleGame.spriteBatch);
            sStartLabel.renderFull(DrizzleGame.spriteBatch);
        }

    }
}
