using System;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Settings shared by the menus and the game
    /// </summary>
    public static class GameSettings
    {
        /// <summary>
        /// The level picked in the menus, 1 to 6 (0 is the tutorial)
        /// </summary>
        public static int iSelectedLevel = 1;

        /// <summary>
        /// How each joined player plays
        /// </summary>
        public static PlayerType[] playerTypes = new PlayerType[4];
    }
}
