/*
 * Runs one gameplay level. It chooses which level to load, lets any player pause with Start, and
 * passes input, update and render calls to the level, the hands and the robots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynoRel;
using Drizzle_Xbox_360;

namespace Drizzle_Xbox_360
{
    class GamePlay
    {
        private Level gameLevel;

        private ResourceCache rCache;

        public GamePlay()
        {
            gameLevel = new Level();
            rCache = new ResourceCache();
        }

        public void initialise()
        {
            // The tutorial, or a load returning to it, always uses level 0 and records that as the
            // selected level.
            if (StateManager.getCurrentState() == GameState.Tutorial || DrizzleGame.loadingReturnState == GameState.Tutorial)
            {
                gameLevel.loadLevel(0);
                GameSettings.iSelectedLevel = 0;

                gameLevel.initialise();
            }
            else
            {
                gameLevel.loadLevel(GameSettings.iSelectedLevel);

                gameLevel.initialise();
            }
        }

        public void checkInput()
        {
            // The first player found pressing Start pauses the game. The current state is stored
            // as the previous one, and the loop stops so only one press is handled.
            for (int iPlayerID = 0; iPlayerID < PlayerController.getPlayerCount(); iPlayerID++)
            {
                if (GamePadManager.startButtonPressed(PlayerController.getPlayer(iPlayerID).playerGamer.PlayerIndex))
                {
                    StateManager.setPreviousState(StateManager.getCurrentState());
                    StateManager.setCurrentState(GameState.Paused);
                    DrizzleGame.soundBank.PlayCue("Pause");
                    break;
                }
            }

            // Hand input stops once the level is complete or failed, but robot input keeps
            // running.
            if(!gameLevel.isLevelComplete() && !gameLevel.isLevelFailed())
            {
                GameCursor.checkInput();
            }
            RobotController.checkInput();
        }

        public void resetLevel()
        {
            gameLevel.resetLevel();
        }

        public string getLevelGrade()
        {
            return gameLevel.getLevelGrade();
        }

        public void update(Microsoft.Xna.Framework.GameTime time)
        {
            // The hands receive elapsed seconds and are updated before the level.
            GameCursor.update((float)time.ElapsedGameTime.TotalSeconds);

            gameLevel.update(time);
        }

        public void render(Microsoft.Xna.Framework.GameTime time)
        {
            gameLevel.render();

            // The hands are drawn after the level.
            GameCursor.render();
        }
    }
}
