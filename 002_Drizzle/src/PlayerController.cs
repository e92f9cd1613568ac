/*
 * Keeps one static list of players in the order they were added, plus a single running
 * eco-deduction total shared by all of them. Other code looks players up by list index or by
 * gamepad. Removing a player shifts every later player's index down by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class PlayerController //manages all players currently in the game
    {
        static List<Player> playerList = new List<Player>();

        static int iEcoDeductions = 0;

        /// <summary>
        /// Out-of-range ids give null instead of throwing, so callers must check the result.
        /// </summary>
        public static Player getPlayer(int id)
        {
            if (id >= 0 && id < playerList.Count)
            {
                return playerList[id];
            }
            return null;
        }

        /// <summary>
        /// Returns the first player whose gamer uses this pad, or -1 if none does. Players without
        /// a gamer are skipped.
        /// </summary>
        public static int getPlayerByPad(PlayerIndex index)
        {
            int iResult = -1;
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i].playerGamer != null)
                {
                    if (playerList[i].playerGamer.PlayerIndex == index)
                    {
                        iResult = i;
                        break;
                    }
                }
            }
            return iResult;
        }

        public static void add(Player data)
        {
            playerList.Add(data);
        }

        /// <summary>
        /// Unlike getPlayer, an invalid id throws from List.RemoveAt.
        /// </summary>
        public static void remove(int id)
        {
            playerList.RemoveAt(id);
        }

        public static int getPlayerCount()
        {
            return playerList.Count;
        }

        /// <summary>
        /// iEcoDeductions is left as it is and needs resetEcoDeductions separately.
        /// </summary>
        public static void clear()
        {
            playerList.Clear();
        }

        public static int getEcoDeductions()
        {
            return iEcoDeductions;
        }

        public static void resetEcoDeductions()
        {
            iEcoDeductions = 0;
        }

        /// <summary>
        /// Amount may be negative, and the total is not clamped.
        /// </summary>
        public static void modifyEcoDeductions(int amount)
        {
            iEcoDeductions += amount;
        }

        /// <summary>
        /// Saves in list order, and a throw from one player stops the rest.
        /// </summary>
        public static void saveProfiles()
        {
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].saveProfile();
            }
        }

        public static void saveProfilesNow()
        {
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].saveProfileNow();
            }
        }
    }
}
