/*
 * Draws a four-player pad indicator: a centre background with one overlay per player slot, each
 * using its lit or unlit texture. All layers are stacked at one position with a shared pivot,
 * scale and transparency. initialise must run first, because it loads the textures and creates the
 * arrays that render and the setters use. Callers light slots with setActivePad or setActivePads,
 * then call render with or without a batch.
 */
using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Drizzle_Xbox_360
{
    public class PadIndicator
    {
        Texture2D background;
        Vector2 vPosition;
        float fScale;
        float fTransparancy = 1.0f;
        Texture2D[] pads; //0 = p1, 1 = p2, 2 = p3, 3 = p4
        Texture2D[] padsOn;
        /// <summary>
        /// Which player slots use the On texture; the indices match pads.
        /// </summary>
        bool[] bPadsOn;
        Vector2 vPivot;

        public void initialise()
        {
            vPosition = Vector2.Zero;
            vPivot = Vector2.Zero;
            fScale = 1.0f;
            background = ContentLoader.getTexture("PadIndicatorCenter");
            pads = new Texture2D[4];
            padsOn = new Texture2D[4];
            bPadsOn = new bool[4];
            pads[0] = ContentLoader.getTexture("PadIndicatorP1");
            pads[1] = ContentLoader.getTexture("PadIndicatorP2");
            pads[2] = ContentLoader.getTexture("PadIndicatorP3");
            pads[3] = ContentLoader.getTexture("PadIndicatorP4");

            padsOn[0] = ContentLoader.getTexture("PadIndicatorP1On");
            padsOn[1] = ContentLoader.getTexture("PadIndicatorP2On");
            padsOn[2] = ContentLoader.getTexture("PadIndicatorP3On");
            padsOn[3] = ContentLoader.getTexture("PadIndicatorP4On");
        }

        public void setPosition(Vector2 position)
        {
            vPosition = position;
        }

        public void setPosition(float x, float y)
        {
            vPosition = new Vector2(x, y);
        }

        /// <summary>
        /// Lights only the slot equal to pad and clears the rest; a value outside 0 to 3 clears all
        /// four.
        /// </summary>
        public void setActivePad(int pad)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == pad)
                {
                    bPadsOn[i] = true;
                }
                else
                {
                    bPadsOn[i] = false;
                }
            }
        }

        public void setActivePads(bool p1, bool p2, bool p3, bool p4)
        {
            bPadsOn[0] = p1;
            bPadsOn[1] = p2;
            bPadsOn[2] = p3;
            bPadsOn[3] = p4;
        }

        /// <summary>
        /// Opens and closes its own batch, so it cannot be called while DrizzleGame.spriteBatch is
        /// already between Begin and End; use the overload then.
        /// </summary>
        public void render()
        {
            DrizzleGame.spriteBatch.Begin();
            render(DrizzleGame.spriteBatch);
            DrizzleGame.spriteBatch.End();
        }

        public void render(SpriteBatch spriteBatch)
        {
            // Alpha is 255 × fTransparancy truncated to a byte, e.g. 0.5 gives 127. Keep the value
            // between 0 and 1, since the cast does not clamp.
            spriteBatch.Draw(background, vPosition, null, new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * fTransparancy)), 0, vPivot, fScale, SpriteEffects.None, 0);

            // Each slot is drawn over the background at the same position, pivot and scale, using
            // either its on or off texture.
            for (int i = 0; i < 4; i++)
            {
                if (bPadsOn[i])
                {
                    spriteBatch.Draw(padsOn[i], vPosition, null, new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * fTransparancy)), 0, vPivot, fScale, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(pads[i], vPosition, null, new Color((byte)255, (byte)255, (byte)255, (byte)(255.0f * fTransparancy)), 0, vPivot, fScale, SpriteEffects.None, 0);
                }
            }
        }

        /// <summary>
        /// Size is taken from the background texture alone, times the scale.
        /// </summary>
        public float getWidth()
        {
            return background.Width * fScale;
        }

        public float getHeight()
        {
            return background.Height * fScale;
        }

        public void setScale(float scale)
        {
            fScale = scale;
        }

        public void setTransparancy(float trans)
        {
            fTransparancy = trans;
        }

        public float getTransparancy()
        {
            return fTransparancy;
        }

        public float getScale()
        {
            return fScale;
        }

        public void setPivot(Vector2 pivot)
        {
            vPivot = pivot;
        }

        public void setPivot(float x, float y)
        {
            vPivot.X = x;
            vPivot.Y = y;
        }

    }
}
