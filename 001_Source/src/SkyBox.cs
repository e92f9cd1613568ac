/*
 * Declares an empty SkyBox type whose constructor does nothing and holds no state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace SynoRel
{
    class SkyBox
    {
        public SkyBox()
        {

        }
    }
}
