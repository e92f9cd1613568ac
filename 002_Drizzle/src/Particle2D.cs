using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/**
 * This class contains the data and the methods necessary to draw a particle
 * and to apply forces to that particle.
 */

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Plain data holder for one particle; nothing here bounds its fields, so callers set sensible
    /// values through Initialize.
    /// </summary>
    public class Particle2D
    {
        //Things that should stay pretty constant
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        // "Forces" that could change
        public Vector2 ExternalForce;

        //Things that may not change
        float lifetime;
        float timeSinceStart;
        float scale;
        public float ScaleAmount;
        float rotation;
        float rotationSpeed;

        // Simple accessors
        public float Lifetime { get { return lifetime; } set { lifetime = value; } }
        public float TimeSinceStart { get { return timeSinceStart; } set { timeSinceStart = value; } }
        public float Scale { get { return scale; } set { scale = value; } }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float RotationSpeed { get { return rotationSpeed; } set { rotationSpeed = value; } }

        // If TimeSinceStart is greater than Lifetime, this will be false
        public bool Active { get { return TimeSinceStart < Lifetime; } }

        /**
         * Take all the data from our ParticleSystem and copy it to this class instance
         */
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float scaleSpeed, float rotation, float rotationSpeed, Vector2 force)
        {
            // Every field is overwritten and the timer is reset, so a particle instance can be
            // reused from a pool without stale state.
            this.Position = position;
            this.Velocity = velocity;
            this.Acceleration = acceleration;
            this.Lifetime = lifetime;
            this.Scale = scale;
            this.RotationSpeed = rotationSpeed;
            this.ExternalForce = force;
            this.ScaleAmount = scaleSpeed;

            // Reset our timer
            this.TimeSinceStart = 0f;

            this.Rotation = rotation;
        }

        /**
          * Update position, velocity, and total time since we created
          * this particle
          */
        public void Update(float dt)
        {
            // ExternalForce is added just like acceleration, with no mass involved, and both go
            // into velocity before position moves.
            this.Velocity += this.Acceleration * dt;
            this.Velocity += this.ExternalForce * dt;
            // Position uses the velocity already updated this step, so a change in acceleration
            // shows up in the same frame.
            this.Position += this.Velocity * dt;

            this.Rotation += this.RotationSpeed * dt;

            // Nothing clamps scale, so a negative ScaleAmount can shrink it through zero if the
            // lifetime is long enough.
            this.scale += this.ScaleAmount * dt;

            // Active compares this with Lifetime, so a lifetime of zero or less is inactive
            // straight after Initialize.
            this.TimeSinceStart += dt;
        }
    }//class
}//namespace
