/*
 * Shows a single-line text field on a background sprite, keeping the text and a cursor position
 * where typed text is inserted. checkCollision both tests a point and sets the selected state, so
 * a click outside deselects the box. render fades the background and text in or out by 0.05 per
 * call and draws only the last iCharWidth characters.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace SynoRel
{
    public class InputBox
    {
        private Sprite sBackground;
        private String sText = "";
        private int iCursorPos;
        private int iCharWidth;
        Vector2 vPosition;

        private float fFade;

        private bool bVisible = true;
        private bool bSelected;

        public InputBox()
        {
            sBackground  = new Sprite();
        }

        public void initialise(Vector2 pos, string text, int charwidth, Texture2D bg)
        {
            vPosition = pos;
            sBackground.setPosition(vPosition);
            sBackground.initialise(bg);
            iCharWidth = charwidth;
            setText(text);
        }

        public void setText(string text)
        {
            sText = text;
            // Puts the cursor after the last character so that later insertText calls append.
            iCursorPos = sText.Length;
        }

        public string getText()
        {
            return sText;
        }

        public void show()
        {
            bVisible = true;
        }

        public void hide()
        {
            bVisible = false;
            bSelected = false;
        }

        public bool isSelected()
        {
            return bSelected;
        }

        /// <summary>
        /// A hidden box never becomes selected, and any miss clears the selection.
        /// </summary>
        public bool checkCollision(Vector2 pos)
        {
            bool collide = false;

            Rectangle boundsRect = new Rectangle();
            boundsRect.X = (int)sBackground.getPosition().X;
            boundsRect.Y = (int)sBackground.getPosition().Y;
            boundsRect.Width = sBackground.getWidth();
            boundsRect.Height =  sBackground.getHeight();

            if ((boundsRect.Contains(new Point((int)pos.X, (int)pos.Y))) && (bVisible))
            {
                bSelected = true;
                collide = true;
            }
            else
            {
                bSelected = false;
            }

            return collide;
        }

        public void clearText()
        {
            sText = "";
            iCursorPos = 0;
        }

        /// <summary>
        /// Inserts at the given offset without moving the cursor. String.Insert throws if the
        /// offset is past the end of the text.
        /// </summary>
        public void insert(int charoffset, string text)
        {
            sText = sText.Insert(charoffset, text);
        }

        public void insertText(string text)
        {
            // Inserts at the cursor and moves the cursor past the new text. With "abc", cursor 1
            // and "XY", the text becomes "aXYbc" and the cursor moves to 3.
            sText = sText.Insert(iCursorPos, text);
            iCursorPos += text.Length;
        }

        /// <summary>
        /// colour is a local copy, so the fade alpha is worked out from the caller's colour on
        /// every call rather than stored.
        /// </summary>
        public void render(SpriteBatch batch, SpriteFont font, Color colour )
        {
            if (!bVisible)
            {
                if (fFade > 0)
                {
                    fFade -= 0.05f;

                    Vector4 Col = sBackground.getColour().ToVector4();
                    Col.W = fFade;
                    sBackground.setColour(new Color(Col));

                    Vector4 fontCol = colour.ToVector4();
                    fontCol.W = fFade;
                    colour = new Color(fontCol);
                }
                else
                {
                    Vector4 Col = sBackground.getColour().ToVector4();
                    Col.W = fFade;
                    sBackground.setColour(new Color(Col));

                    Vector4 fontCol = colour.ToVector4();
                    fontCol.W = fFade;
                    colour = new Color(fontCol);
                    // Once fully faded out, the fade is pinned to 0 and nothing is drawn.
                    fFade = 0.0f;
                    return;
                }
            }
            else
            {
                if (fFade < 1)
                {
                    Vector4 Col = sBackground.getColour().ToVector4();
                    Col.W = fFade;
                    sBackground.setColour(new Color(Col));

                    Vector4 fontCol = colour.ToVector4();
                    fontCol.W = fFade;
                    colour = new Color(fontCol);

                    fFade +=  0.05f;
                }
            }
            // Keeps only the last iCharWidth characters. For example, "abcdefgh" with a width of 5
            // shows "defgh".
            string displayText = sText;
            if (displayText.Length > iCharWidth)
            {
                displayText = displayText.Substring(displayText.Length - iCharWidth);
            }

            float scaleX = 1.0f;
            if (displayText.Length > iCharWidth)
            {
                int size = (int)font.MeasureString(displayText).X;
                int diff = size - sBackground.getSource().Width;
                scaleX = (diff + (float)sBackground.getSource().Width) / sBackground.getSource().Width;

            }
            sBackground.setScale(scaleX, 1.0f);
            sBackground.render(batch);

            // The text gets its own Begin/End pair, so the batch must not be inside a Begin when
            // render is called. The text is drawn at the background's top-left corner.
            batch.Begin();
            batch.DrawString(font, displayText, sBackground.getPosition(), colour);
            batch.End();
        }
    }
}
