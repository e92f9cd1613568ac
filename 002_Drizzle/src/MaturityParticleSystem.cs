/*
 * Sets up a particle burst aimed upward. InitializeConstants fills the inherited tuning fields and
 * then calls LoadContent. PickRandomDirection returns unit vectors within 10 degrees of vertical.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class MaturityParticleSystem : ParticleSystem2D
    {
        public MaturityParticleSystem(int particleLimit) : base(particleLimit) { }

        protected override void InitializeConstants()
        {
            textureFilename = "particle-maturity";
            minAcceleration = 1.5f;
            maxAcceleration = 2.25f;
            minInitialSpeed = 180f;
            maxInitialSpeed = 220f;
            minLifetime = 2.5f;
            maxLifetime = 5f;
            minNumParticles = 12;
            maxNumParticles = 16;
            minRotationSpeed = 0.25f;
            maxRotationSpeed = 0.85f;
            minScale = 0.25f;
            maxScale = 0.5f;
            // This downward force of 140 pulls particles back down after their upward launch, so
            // they travel in an arc.
            ExternalForce = new Vector2(0f, 140f);
            spriteBlendMode = BlendState.NonPremultiplied;
            LoadContent();
        }

        protected override Vector2 PickRandomDirection()
        {
            // The range 80 to 100 degrees keeps the launch within 10 degrees of vertical. With the
            // negated sine, 90 degrees gives (0, -1), which is straight up on screen.
            float angle = SynoRel.Rand.NextFloat(MathHelper.ToRadians(80f), MathHelper.ToRadians(100f));
            Vector2 dir = Vector2.Zero;
            dir.X = (float)Math.Cos(angle);
            dir.Y = -((float)Math.Sin(angle));
            return dir;
        }
    }
}
