/*
 * Draws a horizontal bar with a marker placed by a stored fraction, and turns tree counts into
 * letter grades using five thresholds passed to initialise. update moves that fraction toward the
 * current tree count divided by the top threshold, and render places the marker from it, so
 * initialise must run before either.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;


namespace Drizzle_Xbox_360
{
    public class EcoBar
    {
        Sprite sBackground;
        Sprite sMarker;
        int iF, iD, iC, iB, iA;
        float fEchoPercent = 0;

        public EcoBar()
        {
            sBackground = new Sprite();
            sMarker = new Sprite();
        }

        public void initialise(Texture2D background, Texture2D marker, int f, int d, int c, int b, int a)
        {
            sBackground.initialise(background);
            sMarker.initialise(marker);
            // Centring the pivot horizontally puts the marker's middle, not its left edge, on the
            // computed offset.
            sMarker.setPivot(sMarker.getWidth() / 2, 0);

            iF = f;
            iD = d;
            iC = c;
            iB = b;
            iA = a;
        }

        public void setPosition(Vector2 pos)
        {
            sBackground.setPosition(pos);
        }

        /// <summary>
        /// Bands are checked from lowest to highest and expect the thresholds to ascend; with 0,
        /// 10, 20, 30, 40 a count of 25 gives "C". A count below iF gives an empty string.
        /// </summary>
        public string getGrade(int treecount)
        {
            if (treecount >= iF && treecount < iD)
                return "F";

            if (treecount >= iD && treecount < iC)
                return "D";

            if (treecount >= iC && treecount < iB)
                return "C";

            if (treecount >= iB && treecount < iA)
                return "B";

            if (treecount >= iA)
                return "A";

            return "";
        }

        public int getMarkerPos()
        {
            return (int)(sBackground.getWidth() * fEchoPercent);
        }

        /// <summary>
        /// Counts above iA are clamped, so the target never exceeds 1; with iA 40, a count of 20
        /// gives 0.5.
        /// </summary>
        private float getEcoPercent(int treecount)
        {
            if (treecount > iA)
                treecount = iA;

            return (float)treecount / iA;
        }

        public float getEcoPercent()
        {
            return fEchoPercent;
        }

        /// <summary>
        /// The bar rises at 0.5 divided by the tree count per unit of time and falls twice as fast,
        /// and each branch snaps to the target instead of overshooting. With 10 trees and time 0.1
        /// it rises 0.005 per call.
        /// </summary>
        public void update(float time)
        {
            float destination = getEcoPercent(TreeController.getTreeCount());

            if (fEchoPercent < destination)
            {
                float incAmount = 0.5f / TreeController.getTreeCount() * time;

                if (fEchoPercent + incAmount < destination)
                    fEchoPercent += incAmount;

                else
                    fEchoPercent = destination;
            }

            else if (fEchoPercent > destination)
            {
                float incAmount = 1.0f / TreeController.getTreeCount() * time;

                if (fEchoPercent - incAmount > destination)
                    fEchoPercent -= incAmount;

                else
                    fEchoPercent = destination;
            }
        }

        public void render(SpriteBatch batch)
        {
            sMarker.setPosition(sBackground.getPosition().X + getMarkerPos(), sBackground.getPosition().Y + sBackground.getHeight() / 2);
            sBackground.render(batch);
            sMarker.render(batch);
        }

        public void reset()
        {
            fEchoPercent = 0;
        }
    }
}
