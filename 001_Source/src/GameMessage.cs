/*
 * Shows a paged text box over a background sprite that fades in and out. initialise must run
 * before render, and setMessage stores the lines and goes back to the first page. show and hide
 * only set the target visibility; render moves the fade toward it by 0.05 per call and draws the
 * current page of up to iLinesPerPage lines. nextPage moves forward and hides the box once the
 * page starts past the last line.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public static class GameMessage
    {
        static bool bVisible = false;
        static float fFade = 0.0f;
        static int iLinesPerPage = 3;
        /// <summary>
        /// Not reset by hide, so a message shown again without setMessage keeps its page.
        /// </summary>
        static int iPageNum = 0;
        static int iBorderSpacing = 0;
        static Sprite sBackground;
        static Vector2 vPosition, vTPosition;
        static String[] sLines;

        public static void initialise(Texture2D bg, int x, int y, int tx, int ty, int linesperpage)
        {
            vPosition = new Vector2(x, y);
            vTPosition = new Vector2(tx, ty);
            sBackground = new Sprite();
            sBackground.initialise(bg);
            iLinesPerPage = linesperpage;
        }

        public static void setMessage(String[] lines)
        {
            sLines = lines;
            iPageNum = 0;
        }

        public static void show()
        {
            bVisible = true;
        }

        public static void hide()
        {
            bVisible = false;
        }

        public static bool isVisible()
        {
            return bVisible;
        }

        public static void nextPage()
        {
            iPageNum++;
            if (iPageNum * iLinesPerPage >= sLines.Length)
            {
                hide();
            }
        }

        public static void render(SpriteFont font, SpriteBatch sbSprite, Color colour)
        {
            // While hidden, the fade drops 0.05 per call and the text is still drawn at the
            // lowered alpha. Once the fade reaches zero, alpha 0 is applied, the fade is clamped
            // to 0 and nothing is drawn.
            if (!bVisible)
            {
                if (fFade > 0.0f)
                {
                    fFade -= 0.05f;
                    Vector4 temp = sBackground.getColour().ToVector4();
                    temp.W = fFade;
                    sBackground.setColour(new Color(temp));
                    Vector4 temp2 = colour.ToVector4();
                    temp2.W = fFade;
                    colour = new Color(temp2);
                }
                else
                {
                    Vector4 temp = sBackground.getColour().ToVector4();
                    temp.W = fFade;
                    sBackground.setColour(new Color(temp));
                    Vector4 temp2 = colour.ToVector4();
                    temp2.W = fFade;
                    colour = new Color(temp2);
                    fFade = 0;
                    return;
                }
            }
            else if (fFade < 1.0f)
            {
                Vector4 temp = sBackground.getColour().ToVector4();
                temp.W = fFade;
                sBackground.setColour(new Color(temp));
                Vector4 temp2 = colour.ToVector4();
                temp2.W = fFade;
                colour = new Color(temp2);
                fFade += 0.05f;
            }
            // The background is rendered before this batch's Begin/End pair opens.
            sBackground.setPosition(vPosition);
            sBackground.render(sbSprite);
            sbSprite.Begin();
            for (int i = 0; i < iLinesPerPage; i++)
            {
                int curLine = (iPageNum * iLinesPerPage) + i;
                // Stops early on a partial last page.
                if (curLine > sLines.Length - 1)
                {
                    break;
                }
                // Each line moves down by its index times its own measured height, plus 4 pixels.
                sbSprite.DrawString(font, sLines[curLine], (vTPosition+new Vector2(0, (i*font.MeasureString(sLines[curLine]).Y) + 4)), colour);
            }
            sbSprite.End();
        }
    }
}
