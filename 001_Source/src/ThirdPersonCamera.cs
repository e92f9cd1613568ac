/*
 * Declares an internal camera class whose only member is an empty parameterless constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace SynoRel
{
    class ThirdPersonCamera
    {
        public ThirdPersonCamera()
        {
        }
    }
}
