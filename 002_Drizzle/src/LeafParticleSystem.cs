/*
 * Configures a leaf particle emitter that releases one or two small, slowly spinning particles per
 * burst, each living half a second to a second. flipDirection sets which horizontal side new
 * particles head towards.
 */
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;



namespace Drizzle_Xbox_360
{
    public class LeafParticleSystem : ParticleSystem2D
    {
        bool bFlipDirection;
        public LeafParticleSystem(int particleLimit)
            : base(particleLimit)
        {
            
        }

        protected override void InitializeConstants()
        {
            textureFilename = "particle-leaf";

            minAcceleration = 0.5f;
            maxAcceleration = 1.25f;

            minInitialSpeed = 20f;
            maxInitialSpeed = 45f;

            minLifetime = 0.5f;
            maxLifetime = 1f;

            minNumParticles = 1;
            maxNumParticles = 2;

            minRotationSpeed = 0.25f;
            maxRotationSpeed = 0.85f;

            minScale = 0.5f;
            maxScale = 1.75f;

            //sprite system
            spriteBlendMode = BlendState.NonPremultiplied;

            // Called last, once textureFilename and all the ranges are set.
            LoadContent();
        }

        public void flipDirection(bool flip)
        {
            bFlipDirection = flip;
        }

        /// <summary>
        /// X lies between -1 and -0.4, or between 0.4 and 1 when flipped, so no particle starts
        /// purely vertical. Y lies between -1 and 0. The flag is read on each pick, so a flip
        /// affects only particles spawned afterwards.
        /// </summary>
        protected override Vector2 PickRandomDirection()
        {
            if (!bFlipDirection)
            {
                return new Vector2(SynoRel.Rand.NextFloat(-0.4f, -1.0f), SynoRel.Rand.NextFloat(0.0f, -1.0f));
            }
            return new Vector2(SynoRel.Rand.NextFloat(0.4f, 1.0f), SynoRel.Rand.NextFloat(0.0f, -1.0f));
        }
    }
}
