/*
 * Routes the game's front-end menus: it owns one object per screen and forwards update, checkInput
 * and render to whichever screen the static GameMenu.state names. A screen change is made by
 * assigning that field. On the next update the change is caught against previousState and every
 * menu is reset before the new one runs. initialise must come first, since it builds, initialises
 * and resets all ten menus. Credits and Exit share the credits screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using SynoRel;

namespace Drizzle_Xbox_360
{
    public class GameMenu
    {
        // Static Members
        public static bool bSinglePlayer = true;

        // State Management
        public static GameMenuState state;
        /// <summary>
        /// The state seen at the last update; a mismatch with GameMenu.state is how a screen change
        /// is detected.
        /// </summary>
        private GameMenuState previousState;

        // Menu Objects
        private MenuTitle menuTitle;
        private MenuStory menuStory;
        private MenuOptions menuOptions;
        private MenuAwards menuAwards;
        private MenuControls menuControls;
        private MenuInstructions menuInstructions;
        private MenuHighScores menuStats;
        private MenuCredits menuCredits;
        private MenuProfileSelection menuProfileSelection;
        private MenuModeSelect menuModeSelect;

        /// <summary>
        /// Sets Title as both current and previous state so the first update triggers no extra
        /// reset. Then it constructs and initialises every menu before resetting them all.
        /// </summary>
        public void initialise()
        {
            state = GameMenuState.Title;
            previousState = GameMenuState.Title;

            menuTitle = new MenuTitle();
            menuStory = new MenuStory();
            menuOptions = new MenuOptions();
            menuAwards = new MenuAwards();
            menuControls = new MenuControls();
            menuInstructions = new MenuInstructions();
            menuStats = new MenuHighScores();
            menuCredits = new MenuCredits();
            menuProfileSelection = new MenuProfileSelection();
            menuModeSelect = new MenuModeSelect();

            menuTitle.initialise();
            menuStory.initialise();
            menuOptions.initialise();
            menuAwards.initialise();
            menuControls.initialise();
            menuInstructions.initialise();
            menuStats.initialise();
            menuCredits.initialise();
            menuProfileSelection.initialise();
            menuModeSelect.initialise();

            resetAllMenus();
        }

        public void update(GameTime time)
        {
            // Runs before the dispatch, so a newly selected menu is reset and then updated in the
            // same frame.
            if (previousState != GameMenu.state)
            {
                this.resetAllMenus();
                previousState = GameMenu.state;
            }

            switch (GameMenu.state)
            {
                case GameMenuState.Title:
                    menuTitle.update(time);
                    break;
                case GameMenuState.Story:
                    
                    // Story sets a presence mode for player 0 only, from a raw number cast to
                    // GamerPresenceMode; this repeats every frame while the screen is shown.
                    PlayerController.getPlayer(0).playerGamer.Presence.PresenceMode = 
                        (GamerPresenceMode)19;

                    menuStory.update(time);
                    break;
                case GameMenuState.Options:
                    menuOptions.update(time);
                    break;
                case GameMenuState.Awards:
                    // Sets the same numeric presence mode on every player PlayerController counts,
                    // each frame; Controls, Instructions, Stats and ModeSelect repeat this loop.
                    for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                    {
                        PlayerController.getPlayer(i).playerGamer.Presence.PresenceMode =
                            (GamerPresenceMode)46;
                    }

                    menuAwards.update(time);
                    break;
                case GameMenuState.Controls:
                    for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                    {
                        PlayerController.getPlayer(i).playerGamer.Presence.PresenceMode =
                            (GamerPresenceMode)46;
                    }
                     
                    menuControls.update(time);
                    break;
                case GameMenuState.Instructions:
                    for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                    {
                        PlayerController.getPlayer(i).playerGamer.Presence.PresenceMode =
                            (GamerPresenceMode)46;
                    }

                    menuInstructions.update(time);
                    break;
                case GameMenuState.Stats:
                    for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                    {
                        PlayerController.getPlayer(i).playerGamer.Presence.PresenceMode =
                            (GamerPresenceMode)46;
                    }
                    // Stats and ModeSelect take elapsed seconds as a float, while the other menus
                    // receive the GameTime itself.
                    menuStats.update((float)time.ElapsedGameTime.TotalSeconds);
                    break;
                // Exit falls through to Credits, so both states drive the credits screen.
                case GameMenuState.Credits:
                case GameMenuState.Exit:
                    menuCredits.update(time);
                    break;
                case GameMenuState.ProfileSelection:
                    menuProfileSelection.update(time);
                    break;
                case GameMenuState.ModeSelect:
                    for (int i = 0; i < PlayerController.getPlayerCount(); i++)
                    {
                        PlayerController.getPlayer(i).playerGamer.Presence.PresenceMode =
                            (GamerPresenceMode)46;
                    }
                    menuModeSelect.update((float)time.ElapsedGameTime.TotalSeconds);
                    break;
            }
        }

        /// <summary>
        /// Resets all ten menus, not just the active one; update calls this on every state change.
        /// </summary>
        public void resetAllMenus()
        {
            menuTitle.reset();
            menuStory.reset();
            menuOptions.reset();
            menuAwards.reset();
            menuControls.reset();
            menuInstructions.reset();
            menuStats.reset();
            menuCredits.reset();
            menuProfileSelection.reset();
            menuModeSelect.reset();
        }

        /// <summary>
        /// Forwards input to the active menu only. A state change made here is acted on at the next
        /// update, which then resets the menus.
        /// </summary>
        public void checkInput()
        {
            switch (GameMenu.state)
            {
                case GameMenuState.Title:
                    menuTitle.checkInput();
                    break;
                case GameMenuState.Story:
                    menuStory.checkInput();
                    break;
                case GameMenuState.Options:
                    menuOptions.checkInput();
                    break;
                case GameMenuState.Awards:
                    menuAwards.checkInput();
                    break;
                case GameMenuState.Controls:
                    menuControls.checkInput();
                    break;
                case GameMenuState.Instructions:
                    menuInstructions.checkInput();
                    break;
                case GameMenuState.Stats:
                    menuStats.checkInput();
                    break;
                case GameMenuState.Credits:
                case GameMenuState.Exit:
                    menuCredits.checkInput();
                    break;
                case GameMenuState.ProfileSelection:
                    menuProfileSelection.checkInput();
                    break;
                case GameMenuState.ModeSelect:
                    menuModeSelect.checkInput();
                    break;
            }
        }

        /// <summary>
        /// Draws only the active menu; a state with no case here draws nothing.
        /// </summary>
        public void render()
        {
            switch (GameMenu.state)
            {
                case GameMenuState.Title:
                    menuTitle.render();
                    break;
                case GameMenuState.Story:
                    menuStory.render();
                    break;
                case GameMenuState.Options:
                    menuOptions.render();
                    break;
                case GameMenuState.Awards:
                    menuAwards.render();
                    break;
                case GameMenuState.Controls:
                    menuControls.render();
                    break;
                case GameMenuState.Instructions:
                    menuInstructions.render();
                    break;
                case GameMenuState.Stats:
                    menuStats.render();
                    break;
                case GameMenuState.Credits:
                case GameMenuState.Exit:
                    menuCredits.render();
                    break;
                case GameMenuState.ProfileSelection:
                    menuProfileSelection.render();
                    break;
                case GameMenuState.ModeSelect:
                    menuModeSelect.render();
                    break;
            }
        }
    }
}
