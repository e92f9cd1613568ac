/*
 * A floating score label. initialise fixes its text, colour and position once. Each update then
 * lowers the alpha by one step and lifts the label one pixel, returning false once it is invisible
 * so the owner can drop it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class Score
    {
        ExString sScore;
        public void initialise(Vector2 pos, int score, bool eco)
        {
            sScore = new ExString();
            Color c;
            // Colour encodes sign and eco flag. Negative eco scores get (255,99,71) and other
            // negatives pure red. Non-negative eco scores get (0,128,0) and the rest pure blue.
            if (score < 0 && eco == true)
            {
                c = new Color(255, 99, 71, 255);
            }
            else if (score < 0)
            {
                c = new Color(255, 0, 0, 255);
            }
            else if (score >= 0 && eco == true )
            {
                c = new Color(0, 128, 0, 255);
            }
            else
            {
                c = new Color(0, 0, 255, 255);
            }
            sScore.initialise(DrizzleGame.sFont, c);
            sScore.setAlignment(StringAlignment.Left);
            sScore.setPosition(pos);
            // Only positive scores get a plus sign. Zero prints as 0, and negatives carry their
            // own minus.
            if (score > 0)
            {
                sScore.setText("+" + score.ToString());
            }
            else
            {
                sScore.setText(score.ToString());
            }
        }

        public void initialise(Vector2 pos, int score, bool eco, int multi)
        {
            sScore = new ExString();
            Color c;
            if (score < 0 && eco == true)
            {
                c = new Color(255, 99, 71, 255);
            }
            else if (score < 0)
            {
                c = new Color(255, 0, 0, 255);
            }
            else if (score >= 0 && eco == true)
            {
                c = new Color(0, 128, 0, 255);
            }
            else
            {
                c = new Color(0, 0, 255, 255);
            }
            sScore.initialise(DrizzleGame.sFont, c);
            sScore.setAlignment(StringAlignment.Left);
            sScore.setPosition(pos);
            // The multiplier is shown only for positive scores, for example "+50 x 2". Zero and
            // negatives print as in the other overload.
            if (score > 0)
            {
                sScore.setText("+" + score.ToString() + " x " + multi.ToString());
            }
            else
            {
                sScore.setText(score.ToString());
            }
        }

        public bool update()
        {
            // Alpha drops by one per call. The byte cast would turn 0 into 255, so update must not
            // be called again after it returns false.
            sScore.setColour(new Color(sScore.getColour().R, sScore.getColour().G, sScore.getColour().B, (byte)(sScore.getColour().A - 1)));
            sScore.setShadow(new Color(sScore.getShadowColour().R, sScore.getShadowColour().G, sScore.getShadowColour().B, (byte)(sScore.getShadowColour().A - 1)));

            // Starting from the alpha of 255 given above, this is reached on the 255th call, after
            // 254 one-pixel moves up.
            if (sScore.getColour().A <= 0)
            {
                return false;
            }
            sScore.setPosition(sScore.getPosition() - new Vector2(0,1));
            return true;
        }

        public void render()
        {
            sScore.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
