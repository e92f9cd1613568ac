/*
 * Sets up a ParticleSystem2D for leaf bursts by overriding InitializeConstants. That override
 * fills in the texture name, the ranges for speed, lifetime, count, rotation and scale, and a
 * constant external force, then loads the content.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// A particle system for leaves pickup, designed to be easy to setup
    /// and use.
    /// </summary>
    public class TreeLeafParticleSystem : ParticleSystem2D
    {
        public TreeLeafParticleSystem(int particleLimit) : base(particleLimit) { }

        protected override void InitializeConstants()
        {
            textureFilename = "particle-levelup";

            minAcceleration = 1.5f;
            maxAcceleration = 2.25f;

            minInitialSpeed = 40.0f;
            maxInitialSpeed = 80.0f;

            minLifetime = 1.5f;
            maxLifetime = 2.0f;

            minNumParticles = 10;
            maxNumParticles = 20;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.15f;
            
            minScale = 0.25f;
            maxScale = 1.0f;

            // In XNA screen coordinates Y grows downward, so this positive Y force pulls the
            // leaves down the screen.
            ExternalForce = new Vector2(0.0f, 10.0f);
            spriteBlendMode = BlendState.NonPremultiplied;

            // LoadContent is called after textureFilename is set, so it loads the texture named
            // above.
            LoadContent();
        }

    }//class
}//namespace
