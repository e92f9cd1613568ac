using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Slow, long-lived smoke that rises and sways sideways.
    /// </summary>
    public class SmokePlumeParticleSystem : ParticleSystem2D
    {

        public SmokePlumeParticleSystem(int howManyEffects)
            : base(howManyEffects) { }

        protected override void InitializeConstants()
        {
            //number of particles
            minNumParticles = 7;
            maxNumParticles = 15;

            //texture
            textureFilename = "particle-smoke";

            //how many seconds will each particle live?
            minLifetime = 5.0f;
            maxLifetime = 7.0f;

            //how fast will the created particles go?
            minInitialSpeed = 20;
            maxInitialSpeed = 60;

            //particles will accelerate at this value
            minAcceleration = 0;
            maxAcceleration = 0;

            //slow random rotation
            minRotationSpeed = -MathHelper.PiOver2 / 2.0f;
            maxRotationSpeed = MathHelper.PiOver2 / 2.0f;

            //scale
            minScale = 0.5f;
            maxScale = 1.0f;

            //alpha blended transparency mode
            spriteBlendMode = BlendState.NonPremultiplied;

            //finally,
            LoadContent();
        }


        /// <summary>
        /// Override chooses a random direction in wich to emit particles.
        /// </summary>
        protected override Vector2 PickRandomDirection()
        {
            // The angle is within 10 degrees either side of straight up. Y is negated because
            // screen Y grows downward, so 90 degrees gives (0, -1).
            float angle = Rand.NextFloat(MathHelper.ToRadians(80.0f),
                MathHelper.ToRadians(100.0f));

            Vector2 dir = Vector2.Zero;
            dir.X = (float)Math.Cos(angle);
            dir.Y = -(float)Math.Sin(angle);

            return dir;
        }

        /// <summary>
        /// Override adds a random horizontal acceleration to each particle.
        /// </summary>
        protected override void InitializeParticle(Particle2D p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Runs after the base set-up so the sideways push of -10..10 is added to the
            // particle's initialised values. With min and max acceleration at 0, this is the only
            // acceleration the particle gets.
            p.Acceleration.X += Rand.NextFloat(-10.0f, 10.0f);
        }
    }
}
