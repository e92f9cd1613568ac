/*
 * Sets up a particle system with no spread in its settings: each min/max pair is equal, one
 * particle per emission, no rotation, a fixed direction and non-premultiplied blending.
 */
using SynoRel;

using Microsoft.Xna.Framework;

namespace Drizzle_Xbox_360
{
    class BucketHoverParticleSystem : ParticleSystem2D
    {
        public BucketHoverParticleSystem(int particleLimit)
            : base(particleLimit)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "particle-bucketHover";

            minAcceleration = 0.5f;
            maxAcceleration = 0.5f;

            minInitialSpeed = 35;
            maxInitialSpeed = 35;

            minLifetime = 1.75f;
            maxLifetime = 1.75f;

            minNumParticles = 1;
            maxNumParticles = 1;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            minScale = 1.25f;
            maxScale = 1.25f;

            minScaleSpeed = -0.45f;
            maxScaleSpeed = -0.45f;

            minRotation = 0;
            maxRotation = 0;

            spriteBlendMode = Microsoft.Xna.Framework.Graphics.BlendState.NonPremultiplied;

            // Runs only after textureFilename is set above, so the texture name is in place when
            // loading happens.
            this.LoadContent();
        }

        /// <summary>
        /// Returns (0, 1) every time instead of a random direction, so every particle heads along
        /// +Y.
        /// </summary>
        protected override Vector2 PickRandomDirection()
        {
            return new Vector2(0.0f,1.0f);
        }
    }
}
