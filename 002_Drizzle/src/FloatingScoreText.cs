/*
 * Value type holding a floating text's string, position, colour and fade values. The constructor
 * starts the fade at 1 and stores the fade amount it is given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public struct sFloatingText
    {
        public string sText;
        public Vector2 vPosition;
        public float fFadeAmount;
        public float fFade;
        public Color cColour;

        public sFloatingText(string text, Vector2 pos, float fadeamount, Color colour)
        {
            sText = text;
            vPosition = pos;
            fFade = 1;
            fFadeAmount = fadeamount;
            cColour = colour;
        }
    }

}
