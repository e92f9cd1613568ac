/*
 * Holds one force's position, rotation, strength vector, per-update increment, type and effect,
 * with setters and getters. ForceManager reads the type, strength and increment to grow or shrink
 * non-constant forces on each update. Only the strength, increment, type and effect have getters.
 */
using Microsoft.Xna.Framework;

namespace SynoRel
{
    public class Force
    {
        private Vector3 vPosition, vRotation, vStrength, vForceIncrement; //position, direction and strength
        ForceType forceType;
        ForceEffect forceEffect;

        /// <summary>
        /// Starts as a constant global force with zero vectors. The increment keeps its zero
        /// default, so a force switched to another type still does not change until an increment or
        /// decay is set.
        /// </summary>
        public Force()
        {
            vPosition = Vector3.Zero;
            vRotation = Vector3.Zero;
            vStrength = Vector3.Zero;
            forceEffect = ForceEffect.Global;
            forceType = ForceType.Constant;
        }

        public void initialise(Vector3 pos, Vector3 rot, Vector3 force, ForceType type, ForceEffect effect)
        {
            vPosition = pos;
            vRotation = rot;
            vStrength = force;
            forceEffect = effect;
            forceType = type;
        }

        /// <summary>
        /// Stores the decay negated so that ForceManager's per-update addition shrinks the
        /// strength. For example, a decay of (1,0,0) takes 1 off X on each updateForces call.
        /// </summary>
        public void setForceDecay(Vector3 decay)
        {
            vForceIncrement = -decay;
        }

        public void setForceIncrement(Vector3 inc)
        {
            vForceIncrement = inc;
        }

        public void setForceType(ForceType type)
        {
            forceType = type;
        }

        public void setForceEffect(ForceEffect effect)
        {
            forceEffect = effect;
        }

        public void setForceStrength(float x, float y, float z)
        {
            vStrength.X = x;
            vStrength.Y = y;
            vStrength.Z = z;
        }

        public void setForceStrength(Vector3 strength)
        {
            vStrength = strength;
        }

        public Vector3 getStrength()
        {
            return vStrength;
        }

        public Vector3 getForceIncrement()
        {
            return vForceIncrement;
        }

        public ForceType getForceType()
        {
            return forceType;
        }
        
        public ForceEffect getForceEffect()
        {
            return forceEffect;
        }
    }
}
