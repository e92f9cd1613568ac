/*
 * Lists the text alignments Left, Center, Right and Middle, numbered from 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public enum StringAlignment
    {
        Left = 0,
        Center,
        Right,
        Middle
    }
}
