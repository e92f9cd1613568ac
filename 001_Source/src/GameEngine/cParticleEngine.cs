using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
namespace SynoRel
{
    //enum for particle origin.
    public enum ParticleOrigin
    {
        None = 0,
        Center = 1,
        Point = 2,
        Offset = 3,
        Orbit = 4
    }

    /// <summary>
    /// Implicit values 0 to 3 line up with the first four ParticleOrigin entries; there is no
    /// Orbit.
    /// </summary>
    public enum ParticleOrigin2D
    {
        None,
        Center,
        Point,
        Offset
    }

    //enum for any forces applied.
    public enum ForceType
    {
        Constant = 0,
        Increase = 1,
        Decrease = 2,
    }

    //enum for particle force application
    public enum ForceEffect
    {
        /// <summary>
        /// Global is 0, the default for an unset ForceEffect.
        /// </summary>
        Global = 0,
        Radius = 1,
        Bounds = 2
    }
}
