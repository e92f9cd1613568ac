/*
 * A dialog box drawn from a background texture, with a centred message near the top and two labels
 * in the bottom corners. initialise must run before setPosition or render, because it sets up the
 * background and fonts whose sizes and drawing the other methods rely on. render draws nothing
 * while the box is hidden.
 */
using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public class MessageBox
    {
        private bool bVisible;

        ExString esLeftLabel = new ExString();
        ExString esRightLabel = new ExString();
        Sprite sBackground = new Sprite();

        ExString esMessage = new ExString();

        public MessageBox()
        {
        }

        public void initialise(Texture2D background)
        {
            sBackground.initialise(background);

            esLeftLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            esRightLabel.initialise(DrizzleGame.sFont, Color.SkyBlue);
            esMessage.initialise(DrizzleGame.sFont, Color.SkyBlue);
        }

        /// <summary>
        /// Lays out the children from the box's top-left corner. The left label sits 8 px in from
        /// the left edge, and the right label's right-aligned anchor sits 8 px in from the right
        /// edge. Both labels end 8 px above the bottom edge, and the message is centred
        /// horizontally 4 px below the top.
        /// </summary>
        public void setPosition(Vector2 pos)
        {
            sBackground.setPosition(pos);

            esLeftLabel.setPosition(pos.X + 8, pos.Y + sBackground.getHeight() - (esLeftLabel.getHeight() + 8));
            esRightLabel.setPosition(pos.X - 8 + sBackground.getWidth(), pos.Y + sBackground.getHeight() - (esRightLabel.getHeight() + 8));

            esMessage.setPosition(pos.X + sBackground.getWidth() / 2, pos.Y + 4);
        }
        /// <summary>
        /// Same layout as the Vector2 overload, except the message is placed 10 px below the top
        /// instead of 4 px.
        /// </summary>
        public void setPosition(float x, float y)
        {
            sBackground.setPosition(x, y);

            esLeftLabel.setPosition(x + 8, y + sBackground.getHeight() - (esLeftLabel.getHeight() + 8));
            esRightLabel.setPosition(x - 8 + sBackground.getWidth(), y + sBackground.getHeight() - (esRightLabel.getHeight() + 8));

            esMessage.setPosition(x + sBackground.getWidth() / 2, y + 10);
        }

        /// <summary>
        /// Sets the alignments that the positions computed in setPosition assume. The message
        /// anchor is its centre, the left label's is its left edge and the right label's is its
        /// right edge.
        /// </summary>
        public void setText(string message, string leftlabel, string rightlabel)
        {
            esMessage.setText(message);
            esMessage.setAlignment(StringAlignment.Center);
            esLeftLabel.setText(leftlabel);
            esLeftLabel.setAlignment(StringAlignment.Left);
            esRightLabel.setText(rightlabel);
            esRightLabel.setAlignment(StringAlignment.Right);
        }


        public void show() { bVisible = true; }
        public void hide() { bVisible = false; }

        public int getWidth() { return sBackground.getWidth(); }
        public int getHeight() { return sBackground.getHeight(); }

        public bool isVisible() { return bVisible; }

        public void render()
        {
            if (bVisible)
            {
                sBackground.render(DrizzleGame.spriteBatch);

                esMessage.renderFull(DrizzleGame.spriteBatch);

                esLeftLabel.renderFull(DrizzleGame.spriteBatch);
                esRightLabel.renderFull(DrizzleGame.spriteBatch);
            }
        }
    }
}
