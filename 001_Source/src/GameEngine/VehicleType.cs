/*
 * Lists three vehicle kinds, Ground, Air and Water, taking the default values 0, 1 and 2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace SynoRel
{
    public enum VehicleType
    {
        Ground,
        Air,
        Water
    }
}
