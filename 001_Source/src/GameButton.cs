/*
 * Draws a clickable button made of a sprite and a centred text label that fades in or out over
 * successive render calls. hide and show only flip a flag. render then moves the fade value by
 * 0.05 per call and uses it as the alpha of both sprite and label, drawing nothing once a hidden
 * button has fully faded. select and deselect swap the sprite between the normal and hover
 * textures given to loadImages, so loadImages must run first. checkCollision tests a point against
 * the sprite's current bounds.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace SynoRel
{
	public class GameButton
	{
        private Texture2D tButton, tButtonHover;
        private Sprite sButton;

        private Vector2 vPosition;
        /// <summary>
        /// Fade value used as the alpha of both the sprite and the label. It starts at 0, so a new
        /// button fades in.
        /// </summary>
        private float fFade;
        
        private ExString sLabel = new ExString();
        private float fScaleX = 1.0f;
        private float fScaleY = 1.0f;

        private bool bVisible = true;
        private bool bHover;

        /// <summary>
        /// Label colour whose alpha is rewritten on each fade step. deselect restores the label to
        /// this colour.
        /// </summary>
        Color fontColour = Color.White;

        public GameButton()
        {
            sButton = new Sprite();
            vPosition = Vector2.Zero;
            fFade = 0.0f;
            Vector4 Col = sButton.getColour().ToVector4();
            Col.W = fFade;
            sButton.setColour(new Color(Col));
        }

        /// <summary>
        /// The given colour's alpha is replaced by the current fade, which is 0 on a fresh button.
        /// The label therefore starts invisible and render brings it up.
        /// </summary>
        public void initialise(string label, Vector2 pos, SpriteFont font, Color colour)
        {
            fontColour = colour;
            Vector4 fontCol = fontColour.ToVector4();
            fontCol.W = fFade;
            fontColour = new Color(fontCol);

            sLabel.initialise(font, fontColour);
            sLabel.setAlignment(StringAlignment.Center);
            sLabel.setText(label); 
            // Centre alignment plus an x offset of half the sprite width puts the label in the
            // middle. The y offset of half the sprite height minus half the text height centres it
            // vertically.
            sLabel.setPosition(sButton.getPosition() + new Vector2(sButton.getWidth() / 2, sButton.getHeight() / 2 - (sLabel.getHeight() / 2)));

            vPosition = pos;
            setPosition(vPosition);
        }

        public void loadImages(Texture2D bg, Texture2D hover)
        {
            tButton = bg;
            tButtonHover = hover;
            sButton.initialise(bg);
        }

        public int getSizeX()
        {
            return sButton.getWidth();
        }

        public int getSizeY()
        {
            return sButton.getHeight();
        }

        public void setWidth(int width)
        {
            // The scale works out to the requested width over the source width. For a 200-pixel
            // source and a width of 300, diff is 100 and the scale is (100 + 200) / 200 = 1.5. The
            // current Y scale is passed along unchanged.
            int diff = width - sButton.getSource().Width;
            fScaleX = (diff + (float)sButton.getSource().Width) / sButton.getSource().Width;
            sButton.setScale(fScaleX,fScaleY);
        }

        public void setHeight(int height)
        {
            int diff = height - sButton.getSource().Height;
            fScaleY = (diff + (float)sButton.getSource().Height) / sButton.getSource().Height;
            sButton.setScale(fScaleX, fScaleY);
        }

        public void setPosition(Vector2 pos)
        {
            vPosition = pos;
            sButton.setPosition(vPosition);
            sLabel.setPosition(sButton.getPosition() + new Vector2(sButton.getWidth() / 2, sButton.getHeight() / 2 - (sLabel.getHeight() / 2)));
        }

        public void setPosition(float x, float y)
        {
            vPosition.X = x;
            vPosition.Y = y;
            sButton.setPosition(vPosition);
            sLabel.setPosition(sButton.getPosition() + new Vector2(sButton.getWidth() / 2, sButton.getHeight() / 2 - (sLabel.getHeight() / 2)));
        }

        public Vector2 getPosition()
        {
            return vPosition;
        }

        public void hide()
        {
            bVisible = false;
        }

        public void show()
        {
            bVisible = true;
        }

        public bool isVisible()
        {
            return bVisible;
        }

        public void select()
        {
            bHover = true;
            sButton.initialise(tButtonHover);
            sLabel.setColour(Color.Lime);
        }

        public void deselect()
        {
            bHover = false;
            sButton.initialise(tButton);
            sLabel.setColour(fontColour);
        }

        public bool isSelected()
        {
             return bHover;
        }

        /// <summary>
        /// Treats the point as a 1x1 rectangle. It returns true only when that rectangle lies
        /// inside the sprite's rectangle and the button is visible, so a hidden button that is
        /// still fading out never collides.
        /// </summary>
        public bool checkCollision(int x, int y)
        {
            Rectangle mouseRect = new Rectangle();
            mouseRect.X = x;
            mouseRect.Y = y;
            mouseRect.Width = 1;
            mouseRect.Height = 1;

            Rectangle boundsRect = new Rectangle();
            boundsRect.X = (int)sButton.getPosition().X;
            boundsRect.Y = (int)sButton.getPosition().Y;
            boundsRect.Width = sButton.getWidth();
            boundsRect.Height = sButton.getHeight();

            return ((bVisible) && (boundsRect.Contains(mouseRect)));
        }

        public bool checkCollision(Vector2 pos)
        {
            Rectangle mouseRect = new Rectangle();
            mouseRect.X = (int)pos.X;
            mouseRect.Y = (int)pos.Y;
            mouseRect.Width = 1;
            mouseRect.Height = 1;

            Rectangle boundsRect = new Rectangle();
            boundsRect.X = (int)sButton.getPosition().X;
            boundsRect.Y = (int)sButton.getPosition().Y;
            boundsRect.Width = sButton.getWidth();
            boundsRect.Height = sButton.getHeight();

            return ((bVisible) && (boundsRect.Contains(mouseRect)));
        }

        public void render(SpriteBatch batch)
        {
            // When hidden, each call lowers fFade by 0.05 and still draws. Once fFade is no longer
            // positive, the alpha is applied once more and the method returns without drawing.
            if (!bVisible)
            {
                if (fFade > 0)
                {
                    fFade -= 0.05f;

                    Vector4 Col = sButton.getColour().ToVector4();
                    Col.W = fFade;
                    sButton.setColour(new Color(Col));

                    Vector4 fontCol = fontColour.ToVector4();
                    fontCol.W = fFade;
                    fontColour = new Color(fontCol);
                    sLabel.setColour(fontColour);
                }
                else
                {
                    Vector4 Col = sButton.getColour().ToVector4();
                    Col.W = fFade;
                    sButton.setColour(new Color(Col));

                    Vector4 fontCol = fontColour.ToVector4();
                    fontCol.W = fFade;
                    fontColour = new Color(fontCol);
                    sLabel.setColour(fontColour);
                    return;
                }
            }
            else
            {
                // When visible, the current fFade is applied before it is raised, so the drawn
                // alpha lags one step behind. Starting from 0, it takes about 20 calls to stop
                // rising.
                if (fFade < 1)
                {
                    Vector4 Col = sButton.getColour().ToVector4();
                    Col.W = fFade;
                    sButton.setColour(new Color(Col));

                    Vector4 fontCol = fontColour.ToVector4();
                    fontCol.W = fFade;
                    fontColour = new Color(fontCol);
                    sLabel.setColour(fontColour);

                    fFade += 0.05f;
                }
            }
            sButton.render(batch);
            sLabel.renderFull(batch);
        }
    }
}
