/*
 * Tracks at most one shield per tree slot, in an array indexed by the same tree id that
 * TreeController uses. initialise must run before any other method, because it creates the
 * twelve-slot array every method reads. setShieldTexture should come before add so that new
 * shields receive their textures. A null slot means no shield, and update clears the slot of any
 * shield that has died.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class ShieldController
    {
        private static Shield[] shieldList;
        private static int iMaxShields;
        private static ExTexture tShield;
        private static Texture2D tDisplacement;

        /// <summary>
        /// Only sets the default cap; shieldList stays null until initialise runs.
        /// </summary>
        static ShieldController()
        {
            iMaxShields = 1;
        }

        /// <summary>
        /// A shield is created only when the slot is empty and the tree exists, so a repeated call
        /// does not reset an existing shield's health. The shield takes the tree's position at the
        /// moment it is added.
        /// </summary>
        public static void add(int treeId, int maxHealth)
        {
            if (treeId < 0 || treeId >= shieldList.Length)
                return;

            if (shieldList[treeId] == null && TreeController.getTree(treeId) != null)
            {
                shieldList[treeId] = new Shield();
                shieldList[treeId].initialise(TreeController.getTree(treeId).getPosition(), maxHealth, tShield, tDisplacement);
            }
        }

        /// <summary>
        /// Unlike add and remove, this has no range check, so the id must lie in 0 to 11.
        /// </summary>
        public static bool isShielded(int id)
        {
            if (shieldList[id] != null)
                return true;

            return false;
        }

        public static bool isActive(int id)
        {
            if (shieldList[id] != null && shieldList[id].isActive())
                return true;

            return false;
        }

        /// <summary>
        /// The cap is held for callers to read through getMaxShields; nothing in this class
        /// enforces it.
        /// </summary>
        public static void setMaxShields(int max)
        {
            iMaxShields = max;
        }

        public static int getMaxShields()
        {
            return iMaxShields;
        }

        public static int getShieldCount()
        {
            int count = 0;
            for (int i = 0; i < shieldList.Length; i++)
                if (shieldList[i] != null)
                    count++;

            return count;
        }

        /// <summary>
        /// An out-of-range id is ignored.
        /// </summary>
        public static void remove(int treeId)
        {
            if (treeId < 0 || treeId >= shieldList.Length)
                return;

            shieldList[treeId] = null;
        }

        public static void reset()
        {
            for (int i = 0; i < shieldList.Length; i++)
                shieldList[i] = null;
        }

        public static void initialise(int maxshields)
        {
            shieldList = new Shield[12];
            iMaxShields = maxshields;
        }

        public static void setShieldTexture(ExTexture texture, Texture2D displacement)
        {
            tShield = texture;
            tDisplacement = displacement;
        }

        public static void update(float time)
        {
            for (int i = 0; i < shieldList.Length; i++)
            {
                if (shieldList[i] != null)
                {
                    shieldList[i].update(time);

                    // After the slot is nulled, i-- revisits the same index, which is now null and
                    // is passed over on the next step.
                    if (!shieldList[i].isAlive())
                    {
                        shieldList[i] = null;
                        i--;
                    }
                }
            }
        }

        public static void render()
        {
            for (int i = 0; i < shieldList.Length; i++)
            {
                if (shieldList[i] != null)
                {
                    shieldList[i].render();
                }
            }
        }

        public static void setActive(int id, bool value)
        {
            if (shieldList[id] != null)
                shieldList[id].setActive(value);
        }
    }
}
