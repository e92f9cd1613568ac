using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public static class Util
    {
        /// <summary>
        /// Returns value clamped to [0,1].
        /// </summary>
        public static float saturate(float input)
        {
            // NaN fails both comparisons, so it is returned unchanged.
            if (input < 0)
            {
                return 0.0f;
            }
            else if (input > 1)
            {
                return 1.0f;
            }
            return input;
        }

        /// <summary>
        /// Results are in radians. Y comes from Asin, so it stays within plus or minus pi/2.
        /// Rounding can push the Asin argument past 1, which gives NaN.
        /// </summary>
        public static Vector3 quaternionToEuler(Quaternion rotation)
        {
            float _w = rotation.W;
            float _y = rotation.Y;
            float _x = rotation.X;
            float _z = rotation.Z;
            return new Vector3
            {
                X = (float)Math.Atan2(2f * (_w * _y + _x * _z), 1.0 - 2.0 * (Math.Pow(_y, 2) + Math.Pow(_x, 2))),
                Y = (float)Math.Asin(2f * (_w * _x - _z * _y)),
                Z = (float)Math.Atan2(2f * (_w * _z + _y * _x), 1.0 - 2.0 * (Math.Pow(_x, 2) + Math.Pow(_z, 2)))
            };
        }

        public static Vector3 toDegrees(Vector3 vVector)
        {
            return new Vector3(MathHelper.ToDegrees(vVector.X), MathHelper.ToDegrees(vVector.Y), MathHelper.ToDegrees(vVector.Z));
        }

        public static Vector3 toRadians(Vector3 vVector)
        {
            return new Vector3(MathHelper.ToRadians(vVector.X), MathHelper.ToRadians(vVector.Y), MathHelper.ToRadians(vVector.Z));
        }

        /// <summary>
        /// Creates a smooth bobbing effect based on percent
        /// </summary>
        /// <param name="xSway">Bobbing For X Axis</param>
        /// <param name="ySway">Bobbing For Y Axis</param>
        /// <param name="percent">Number From 0.0 - 1.0 Related to the x and y need</param>
        public static Vector2 bobbing(float xSway, float ySway, float percent)
        {
            // Percent 0 gives minus sway, 0.5 gives zero and 1 gives plus sway. Lerp does not
            // clamp, so values outside 0 to 1 overshoot.
            return new Vector2(MathHelper.Lerp(-xSway, xSway, percent), MathHelper.Lerp(-ySway, ySway, percent));
        }

        /// <summary>
        /// turn the rotation of an object to face the target
        /// </summary>
        /// <param name="rotation">Current rotation of the entity</param>
        /// <param name="target">Target to face</param>
        /// <param name="turnRate">The speed in which to turn</param>
        /// <returns>the new rotation of the object</returns>
        public static float TurnToFace(float rotation, Vector2 target, float turnRate)
        {
            if (target == Vector2.Zero)
                return rotation;

            // Y is negated so that a target pointing up the screen, (0,-1), gives an angle of
            // pi/2.
            float angle = (float)(Math.Atan2(-target.Y, target.X));
            float difference = rotation - angle;

            // Wrapping into the range minus pi to pi makes the turn take the shorter way round.
            while (difference > MathHelper.Pi)
                difference -= MathHelper.TwoPi;

            while (difference < -MathHelper.Pi)
                difference += MathHelper.TwoPi;

            // The step grows with the remaining angle. For example, turnRate 0.2 with a difference
            // of 0.5 turns by 0.1. Math.Min below stops a turn from passing the target.
            turnRate = turnRate * Math.Abs(difference);

            if (difference < 0)
                return rotation + Math.Min(turnRate, -difference);
            else
                return rotation - Math.Min(turnRate, difference);
        }

        public static float fuzzy(float value, float min, float max)
        {
            // Gives 0 at min and 1 at max and is not clamped. When max equals min, float division
            // gives infinity or NaN.
            return (value - min) / (max - min);
        }
    }
}
