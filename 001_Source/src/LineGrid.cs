/*
 * Declares an internal LineGrid class with only an empty constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    class LineGrid
    {
        public LineGrid()
        {

        }
    }
}
