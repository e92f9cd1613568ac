/*
 * Sets up a particle burst that sprays in every direction. InitializeConstants fills the inherited
 * tuning fields and then calls LoadContent. PickRandomDirection returns a unit vector at a random
 * angle anywhere on the full circle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class FireworkParticleSystem : ParticleSystem2D
    {
        public FireworkParticleSystem(int particleLimit) : base(particleLimit) { }

        protected override void InitializeConstants()
        {
            textureFilename = "particle-firework1";
            minAcceleration = 1.5f;
            maxAcceleration = 2.25f;
            minInitialSpeed = -150f;
            maxInitialSpeed = 150f;
            minLifetime = 1f;
            maxLifetime = 1f;
            minNumParticles = 15;
            maxNumParticles = 20;
            minRotationSpeed = 0.15f;
            maxRotationSpeed = 0.45f;
            minScale = 0.1f;
            maxScale = 0.6f;
            // This is a small constant push toward larger Y, which is downward on screen, so the
            // sparks sag as they travel.
            ExternalForce = new Vector2(0f, 20f);
            spriteBlendMode = BlendState.NonPremultiplied;
            LoadContent();
        }

        protected override Vector2 PickRandomDirection()
        {
            float angle = SynoRel.Rand.NextFloat(MathHelper.ToRadians(0f), MathHelper.ToRadians(360f));
            Vector2 dir = Vector2.Zero;
            dir.X = (float)Math.Cos(angle);
            // The sine is negated because screen Y points down, so an angle of 90 degrees gives
            // (0, -1), which is straight up.
            dir.Y = -((float)Math.Sin(angle));
            return dir;
        }
    }
}
