/*
 * A plain container for two public integers, Index and Line, with no behaviour.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace SynoRel
{
    public class ExStringButton
    {
        public int Index;
        public int Line;

        public ExStringButton()
        {
        }
    }
}
