/*
 * Owns a fixed array of twelve tree slots, laid out in pairs moving outward from the screen centre
 * along the bottom margin. addTree fills the first empty slot, and that slot's index decides where
 * the tree stands. Each update tests every rain drop against the living trees. A hit costs 16 eco
 * points, shows a -16 score, damages the tree and removes the drop with a sizzle. setTreeTexture
 * must run before addTree, because placement uses the tree image's frame width.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class TreeController
    {
        /// <summary>
        /// The slot index is the tree's id, and ShieldController indexes its shields by this same
        /// id.
        /// </summary>
        private static Tree[] treeList;
        private static int iFrameSizeX;
        private static int iFrameSizeY;
        private static ExTexture treeImage;
        private static Texture2D seedImage;

        static TreeController()
        {
            treeList = new Tree[12];
            for (int i = 0; i < treeList.Length; i++)
                treeList[i] = null;

            iFrameSizeX = 0;
            iFrameSizeY = 0;
        }

        public static Tree getTree(int id)
        {
            if (id >= 0 && id < treeList.Length)
                return treeList[id];
            else
                return null;
        }

        public static void clear()
        {
            for (int i = 0; i < treeList.Length; i++)
                treeList[i] = null;
        }

        public static void setTreeTexture(ExTexture tree, Texture2D seed)
        {
            treeImage = tree;
            seedImage = seed;
        }

        /// <summary>
        /// Only living trees are counted. A dead tree still holds its slot, so this can be lower
        /// than the number of filled slots, and addTree will not reuse that slot.
        /// </summary>
        public static int getTreeCount()
        {
            int count = 0;
            for (int i = 0; i < treeList.Length; i++)
                if (treeList[i] != null && treeList[i].isAlive())
                    count++;

            return count;
        }

        public static int getMatureCount()
        {
            int count = 0;
            for (int i = 0; i < treeList.Length; i++)
                if (treeList[i] != null && treeList[i].isAlive() && treeList[i].isMature())
                    count++;

            return count;
        }

        /// <summary>
        /// There is no null or range check, so the slot must already hold a tree.
        /// </summary>
        public static void setTreeHighlight(int id, bool highlight)
        {
            treeList[id].setHighlighted(highlight);
        }

        /// <summary>
        /// The tree is built before a free slot is looked for; when all twelve slots are filled it
        /// is discarded and nothing is added.
        /// </summary>
        public static void addTree(bool fullygrown, bool alive)
        {
            //find free slot
            Tree newTree = new Tree();
            newTree.initialise(treeImage, seedImage, fullygrown, alive);

            for (int i = 0; i < treeList.Length; i++)
            {
                if (treeList[i] == null)
                {
                    //set position
                    int mod = i % 2;
                    // Even slots go left of centre and odd slots go right, each pair one frame
                    // width further out. With a screen width of 1280 and a frame width of 100:
                    // slot 0 is at 590, slot 1 at 690, slot 2 at 490 and slot 3 at 790.
                    int col = i / 2;

                    if (mod == 0)
                    {
                        newTree.setPosition(GameHelper.getScreenWidth()/2 - (treeImage.iFrameSizeX/2 + (col * treeImage.iFrameSizeX)), GameHelper.MarginBottom);
                    }
                    else
                    {
                        newTree.setPosition(GameHelper.getScreenWidth()/2 + (treeImage.iFrameSizeX/2 + (col * treeImage.iFrameSizeX)), GameHelper.MarginBottom);
                    }

                    //add to list
                    treeList[i] = newTree;
                    break;
                }
            }
        }

        /// <summary>
        /// The loop stops at the first living tree whose pixels overlap, so one check damages at
        /// most one tree.
        /// </summary>
        public static bool checkTreeCollision(Sprite target)
        {
            for (int i = 0; i < treeList.Length; i++)
            {
                if (treeList[i] != null && treeList[i].isAlive())
                {
                    if (treeList[i].checkPixelCollision(target))
                    {
                        PlayerController.modifyEcoDeductions(16);
                        ScoreController.addScore(treeList[i].getPosition(), -16, true);

                        treeList[i].damage();                        
                        return true;
                    }
                }
            }

            return false;
        }

        public static void update(float time)
        {
            //update rain drops!
            for (int i = 0; i < RainController.getRainDropCount(); i++)
            {
                if (TreeController.checkTreeCollision(RainController.getRainDrop(i).getBackground()))
                {
                    RainController.removeRainDrop(i, true);
                }
            }

            // update clears every tree's highlight, so a highlight lasts one frame unless
            // setTreeHighlight is called again before the next update.
            for (int i = 0; i < treeList.Length; i++)
            {
                if (treeList[i] != null)
                    treeList[i].setHighlighted(false);
            }
        }

        public static void render(SpriteBatch batch)
        {
            for (int i = 0; i < treeList.Length; i++)
            {
                if (treeList[i] != null)
                {
                    treeList[i].render(batch);
                }
            }
        }

        /// <summary>
        /// Returns the slot capacity, twelve, not the number of trees.
        /// </summary>
        public static int getMaxCount()
        {
            return treeList.Length;
        }

    }
}
