/*
 * Declares an internal ScreenAlignedQuad class with no state and an empty constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    class ScreenAlignedQuad
    {
        public ScreenAlignedQuad()
        {

        }
    }
}
