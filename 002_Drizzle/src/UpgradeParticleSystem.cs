/*
 * Sets up an upward particle burst. InitializeConstants fills the inherited tuning fields and then
 * calls LoadContent. PickRandomDirection returns unit vectors within 30 degrees of vertical.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class UpgradeParticleSystem : ParticleSystem2D
    {
        public UpgradeParticleSystem(int particleLimit) : base(particleLimit) { }

        protected override void InitializeConstants()
        {
            textureFilename = "particle-levelDone";
            minAcceleration = 1.5f;
            maxAcceleration = 2.25f;
            minInitialSpeed = 150f;
            maxInitialSpeed = 200f;
            minLifetime = 2.5f;
            maxLifetime = 5f;
            minNumParticles = 24;
            maxNumParticles = 32;
            minRotationSpeed = 0.25f;
            maxRotationSpeed = 0.85f;
            minScale = 0.75f;
            maxScale = 1f;
            // This downward force of 140 pulls the particles back down after their upward launch.
            ExternalForce = new Vector2(0f, 140f);
            spriteBlendMode = BlendState.NonPremultiplied;
            LoadContent();
        }

        protected override Vector2 PickRandomDirection()
        {
            // The range 60 to 120 degrees gives a spread of 30 degrees either side of vertical.
            // With the negated sine, 90 degrees gives (0, -1), which is straight up on screen.
            float angle = SynoRel.Rand.NextFloat(MathHelper.ToRadians(60f), MathHelper.ToRadians(120f));
            Vector2 dir = Vector2.Zero;
            dir.X = (float)Math.Cos(angle);
            dir.Y = -((float)Math.Sin(angle));
            return dir;
        }
    }
}
