using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    /// <summary>
    /// A class for cross platform checkboxes
    /// </summary>
    public class CheckBox
    {
        #region variable declarations
        private Sprite sUnchecked;
        private Sprite sChecked;
        private Sprite sDisabled;
        private bool bChecked;
        private string sLabel = "";
        private bool bVisible = true;
        /// <summary>
        /// Opacity from 0 to 1, stepped by 0.05 on each render call, so a fade takes about 20
        /// renders and its speed follows how often render is called. It starts at 0, so a new
        /// checkbox fades in.
        /// </summary>
        private float fFade;
        private bool bDisabled;
        #endregion

        #region vector variables
        private Vector2 vPosition;
        private Vector2 vTPosition;
        #endregion

        #region declarations
        /// <summary>
        /// The constructor of the CheckBox class
        /// </summary>
        public CheckBox()
        {
            sUnchecked = new Sprite();
            sChecked = new Sprite();
            sDisabled = new Sprite();
        }
        #endregion

        #region initialisation methods
        /// <summary>
        /// Initialises the CheckBox
        /// </summary>
        /// <param name="pos">The position of the CheckBox</param>
        /// <param name="tpos">The position of the CheckBox label</param>
        /// <param name="label"> The label of the checkbox</param>
        public void initialise(Vector2 pos, Vector2 tpos, string label)
        {
            vPosition = pos;
            vTPosition = tpos;
            sLabel = label;
        }

        /// <summary>
        /// Loads sprites for checked, unchecked and disabled states
        /// </summary>
        /// <param name="tchecked">The checked image</param>
        /// <param name="tunchecked">The unchecked image</param>
        /// <param name="tdisabled">The disabled image</param>
        public void loadImages(Texture2D tchecked, Texture2D tunchecked, Texture2D tdisabled)
        {
            sChecked.initialise(tchecked);
            sUnchecked.initialise(tunchecked);
            sDisabled.initialise(tdisabled);
        }
        #endregion

        #region rendering method
        /// <summary>
        /// Renders the CheckBox
        /// </summary>
        /// <param name="batch">The SpriteBatch to use to render the CheckBox</param>
        /// <param name="font">The SpriteFont to display the CheckBox label in</param>
        /// <param name="colour">The colour of the label</param>
        public void render(SpriteBatch batch, SpriteFont font, Color colour)
        {
            if (bVisible == false)
            {
                // While hidden, each render steps the fade down and still draws. Once the fade is
                // at or below zero, the colours get that alpha and the method returns without
                // drawing.
                if (fFade > 0)
                {
                    fFade -= 0.05f;
                    Vector4 temp = sUnchecked.getColour().ToVector4();
                    temp.W = fFade;
                    sUnchecked.setColour(new Color(temp));
                    sChecked.setColour(new Color(temp));
                    sDisabled.setColour(new Color(temp));
                    Vector4 temp2 = colour.ToVector4();
                    temp2.W = fFade;
                    colour = new Color(temp2);
                } else
                {
                    Vector4 temp = sUnchecked.getColour().ToVector4();
                    temp.W = fFade;
                    sUnchecked.setColour(new Color(temp));
                    sChecked.setColour(new Color(temp));
                    sDisabled.setColour(new Color(temp));
                    Vector4 temp2 = colour.ToVector4();
                    temp2.W = fFade;
                    colour = new Color(temp2);
                    fFade = 0;
                    return;
                }
            } else
            {
                // When shown, the current value is applied before stepping up, so the first render
                // after show uses the old opacity. Once it reaches 1 the colours are left as last
                // set.
                if (fFade < 1)
                {
                    Vector4 temp = sUnchecked.getColour().ToVector4();
                    temp.W = fFade;
                    sUnchecked.setColour(new Color(temp));
                    sChecked.setColour(new Color(temp));
                    sDisabled.setColour(new Color(temp));
                    Vector4 temp2 = colour.ToVector4();
                    temp2.W = fFade;
                    colour = new Color(temp2);
                    fFade += 0.05f;
                }
            }
            // A disabled box shows only the disabled image and the label, whatever the checked
            // state.
            if (bDisabled)
            {
                sDisabled.setPosition(vPosition);
                sDisabled.render(batch);
                // The label is drawn in its own Begin/End pair, so render must be called while the
                // batch is not begun; SpriteBatch throws on a second Begin.
                batch.Begin();
                batch.DrawString(font, sLabel, vTPosition, colour);
                batch.End();
                return;
            }
            if (bChecked)
            {
                sChecked.setPosition(vPosition);
                sChecked.render(batch);
            } else
            {
                sUnchecked.setPosition(vPosition);
                sUnchecked.render(batch);
            }
            batch.Begin();
            batch.DrawString(font, sLabel, vTPosition, colour);
            batch.End();
        }
        #endregion

        #region collision method
        /// <summary>
        /// Checks for collisions between a rectangle created off of an integer position and the CheckBox
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The y position</param>
        /// <returns>True if the position hit the CheckBox and toggled it, otherwise false</returns>
        public bool checkCollisions(int x, int y)
        {
            bool bToggled = false;
            Rectangle rMouse = new Rectangle(x, y, 1, 1);
            // The hit area takes its size from the unchecked image, so the checked and disabled
            // images are expected to match it. A 1x1 rectangle turns Contains into a single-pixel
            // test.
            Rectangle rCheckbox = new Rectangle((int)vPosition.X, (int)vPosition.Y, sUnchecked.getWidth(), sUnchecked.getHeight());
            // Hidden boxes, including ones still fading out, and disabled boxes never toggle.
            if (rCheckbox.Contains(rMouse) && bVisible && !bDisabled)
            {
                bToggled = true;
                bChecked = !bChecked;
            }
            return bToggled;
        }
        #endregion

        #region auxiliary methods
        /// <summary>
        /// Shows the CheckBox
        /// </summary>
        public void show()
        {
            bVisible = true;
        }

        /// <summary>
        /// Hides the CheckBox
        /// </summary>
        public void hide()
        {
            bVisible = false;
        }

        /// <summary>
        /// Returns if the CheckBox is visible or not
        /// </summary>
        /// <returns>True if the CheckBox is visible</returns>
        public bool isVisible()
        {
            return bVisible;
        }

        /// <summary>
        /// Checks if the CheckBox is checked or not
        /// </summary>
        /// <returns>True if the CheckBox is checked</returns>
        public bool isChecked()
        {
            return bChecked;
        }

        
        #endregion

    }
}
