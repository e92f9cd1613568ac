/*
 * Configures a sizzle emitter that emits one particle per burst, rising along negative Y at a
 * fixed speed of 100 for one second with no rotation. The texture name and a horizontal external
 * force are drawn at random only when the constants are set, so all particles of one system share
 * them.
 */
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;



namespace Drizzle_Xbox_360
{
    public class SizzleParticleSystem : ParticleSystem2D
    {
        public SizzleParticleSystem(int particleLimit)
            : base(particleLimit)
        {
            
        }

        protected override void InitializeConstants()
        {
            // The texture suffix is picked once here, so each system uses a single sizzle texture.
            textureFilename = "particle-sizzle" + Rand.Next(1, 3).ToString();

            minAcceleration = 1.5f;
            maxAcceleration = 2.25f;

            minInitialSpeed = 100f;
            maxInitialSpeed = 100f;

            minLifetime = 1f;
            maxLifetime = 1f;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            minRotation = 0.0f;
            maxRotation = 0.0f;

            minScale = 1.0f;
            maxScale = 1.3f;

            minNumParticles = 1;
            maxNumParticles = 1;

            // An integer-valued sideways push from Rand.Next(-3, 3), unchanged for the system
            // unless the constants are set again.
            ExternalForce = new Vector2(Rand.Next(-3, 3), 0.0f);

            //sprite system
            spriteBlendMode = BlendState.NonPremultiplied;

            LoadContent();
        }

        protected override Vector2 PickRandomDirection()
        {
            return new Vector2(0f, -1);
        }
    }
}
