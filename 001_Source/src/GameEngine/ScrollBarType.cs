/*
 * Lists the two scroll bar orientations, vertical and horizontal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public enum ScrollBarType
    {
        Vertical,
        Horizontal
    }
}
