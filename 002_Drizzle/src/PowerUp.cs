/*
 * Declares an empty class with no fields or behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynoRel;

namespace Drizzle_Xbox_360
{
    public class PowerUp
    {

    }
}
