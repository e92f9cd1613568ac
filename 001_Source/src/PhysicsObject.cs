using System;
using Microsoft.Xna.Framework;

namespace SynoRel
{
    /// <summary>
    /// Object that can have forces applied to it and then update its position accordingly
    /// </summary>
    public class PhysicsObject
    {
        protected float fMass;
        protected float fWindResistance;
        protected Vector3 vPosition;

        public PhysicsObject()
        {
            vPosition = Vector3.Zero;
            fMass = 1.0f;
            fWindResistance = 1.0f;
        }

        /// <summary>
        /// Applies a given Force to this entity
        /// </summary>
        /// <param name="force">The Force to be used by this entity to update its position</param>
        /// <returns>The new position of the Entity</returns>
        public Vector3 applyForce(Force force, Vector3 currentpos)
        {
            Vector3 tempPosition = Vector3.Zero;

            //Ensure no divide-by-zero errors occur
            if (fWindResistance == 0.0f)
                fWindResistance = 0.1f;

            // X and Z are divided by wind resistance, while Y is multiplied by mass. Strength (2,
            // 3, 4) with resistance 0.5 and mass 2 moves the position by (4, 6, 8).
            tempPosition.X = currentpos.X + (force.getStrength().X / fWindResistance);
            tempPosition.Y = currentpos.Y + (force.getStrength().Y * fMass);
            tempPosition.Z = currentpos.Z + (force.getStrength().Z / fWindResistance);

            // Only returns the result; vPosition is left unchanged.
            return tempPosition;
        }

        public void setPosition(Vector3 pos)
        {
            vPosition = pos;
        }

        public Vector3 getPosition()
        {
            return vPosition;
        }

        public void applyForce(Force force)
        {
            Vector3 tempPosition = Vector3.Zero;

            //Ensure no divide-by-zero errors occur
            if (fWindResistance == 0.0f)
                fWindResistance = 0.1f;

            tempPosition.X = vPosition.X + (force.getStrength().X / fWindResistance);
            tempPosition.Y = vPosition.Y + (force.getStrength().Y * fMass);
            tempPosition.Z = vPosition.Z + (force.getStrength().Z / fWindResistance);

            // This overload moves the stored position itself.
            vPosition = tempPosition;
        }
    }
}
