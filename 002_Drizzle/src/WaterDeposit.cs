/*
 * Holds one shared water total that callers add to and draw from. getWater never hands out more
 * than is stored.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Drizzle_Xbox_360
{
    //Stores all the water!
    public static class WaterDeposit
    {
        static int iWaterAmount;

        public static void addWater(int amount)
        {
            iWaterAmount += amount;
        }

        /// <summary>
        /// Asking for 50 with 30 stored returns 30 and leaves 0; asking for 50 with 80 stored
        /// returns 50 and leaves 30.
        /// </summary>
        public static int getWater(int amount)
        {
            if (iWaterAmount == 0)
                return 0;

            if (iWaterAmount < amount)
            {
                int remaining = iWaterAmount;
                iWaterAmount = 0;
                return remaining;
            }

            iWaterAmount -= amount;
            return amount;
        }

        public static int getWaterStored()
        {
            return iWaterAmount;
        }

        public static void clear()
        {
            iWaterAmount = 0;
        }
    }
}
