/*
 * Runs a fixed pool of 2D particles for one effect. Initialize first calls the subclass's
 * InitializeConstants, then allocates iParticleLimit particles and queues them all as free.
 * InitializeConstants sets the ranges and, through setTexture, loads the texture. AddParticles
 * takes particles off the queue and hands each to InitializeParticle. Update advances the active
 * particles and queues them again once they go inactive. Draw renders the active ones in a batch
 * of its own. Initialize must run before AddParticles, Update or Draw, because the pool does not
 * exist until then.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Base of the 2D particle systems. Subclasses set the constants in InitializeConstants
    /// and may override how a particle's direction and start values are chosen.
    /// </summary>
    public abstract class ParticleSystem2D
    {
        int iParticleLimit;
        Particle2D[] particles;
        /// <summary>
        /// Holds the particles that can be handed out. Update puts a particle back here only when
        /// it goes inactive.
        /// </summary>
        Queue<Particle2D> freeParticles;
        Texture2D tTexture;
        Color cColour = Color.White;

        // Set by the subclasses in InitializeConstants
        protected string textureFilename;
        protected int minNumParticles, maxNumParticles;
        protected float minLifetime, maxLifetime;
        protected float minInitialSpeed, maxInitialSpeed;
        protected float minAcceleration, maxAcceleration;
        protected float minRotationSpeed, maxRotationSpeed;
        protected float minScale, maxScale;
        protected float minScaleSpeed, maxScaleSpeed;
        protected float minRotation, maxRotation;
        protected BlendState spriteBlendMode;
        protected Vector2 ExternalForce;

        protected ParticleSystem2D(int particleLimit)
        {
            iParticleLimit = particleLimit;
        }

        // Call once the content is loaded: InitializeConstants loads the texture
        public void Initialize()
        {
            InitializeConstants();

            particles = new Particle2D[iParticleLimit];
            freeParticles = new Queue<Particle2D>(iParticleLimit);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle2D();
                freeParticles.Enqueue(particles[i]);
            }
        }

        protected abstract void InitializeConstants();

        protected void LoadContent()
        {
            tTexture = ContentLoader.getTexture(textureFilename);
        }

        public void setTexture(string key)
        {
            textureFilename = key;
            LoadContent();
        }

        public void setColour(Color colour)
        {
            cColour = colour;
        }

        /// <summary>
        /// Emits between minNumParticles and maxNumParticles at where, while free particles last.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            // Once the free queue is empty, the rest of the burst is dropped; live particles are
            // never reused.
            int numParticles = Rand.Next(minNumParticles, maxNumParticles);

            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                InitializeParticle(freeParticles.Dequeue(), where);
            }
        }

        protected virtual void InitializeParticle(Particle2D p, Vector2 where)
        {
            Vector2 direction = PickRandomDirection();

            float velocity = Rand.NextFloat(minInitialSpeed, maxInitialSpeed);
            float acceleration = Rand.NextFloat(minAcceleration, maxAcceleration);

            // Velocity and acceleration share one direction, so each particle speeds up or slows
            // down along its launch line. ExternalForce is the same for every particle.
            p.Initialize(where, velocity * direction, acceleration * direction,
                Rand.NextFloat(minLifetime, maxLifetime),
                Rand.NextFloat(minScale, maxScale),
                Rand.NextFloat(minScaleSpeed, maxScaleSpeed),
                Rand.NextFloat(minRotation, maxRotation),
                Rand.NextFloat(minRotationSpeed, maxRotationSpeed),
                ExternalForce);
        }

        protected virtual Vector2 PickRandomDirection()
        {
            // A uniform angle over the full circle gives a unit vector pointing in any direction.
            float angle = Rand.NextFloat(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        // Moves the live particles and frees those whose lifetime is over
        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The whole pool is scanned whether particles are active or not, so the cost grows
            // with the limit.
            foreach (Particle2D p in particles)
            {
                if (p.Active)
                {
                    p.Update(dt);
                    // A particle is queued only in the update where it turns from active to
                    // inactive, so it cannot enter the free queue twice.
                    if (!p.Active)
                    {
                        freeParticles.Enqueue(p);
                    }
                }
            }
        }

        // Draws in its own batch, fading each particle in and out over its life
        public void Draw()
        {
            // Centring the origin makes rotation and scaling happen about the middle of the
            // texture.
            Vector2 origin = new Vector2(tTexture.Width / 2, tTexture.Height / 2);

            // Begin is called on the shared batch here, so Draw must be called while that batch is
            // not already open.
            DrizzleGame.spriteBatch.Begin(SpriteSortMode.Deferred, spriteBlendMode);

            foreach (Particle2D p in particles)
            {
                if (!p.Active)
                {
                    continue;
                }

                float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                // The fade is a parabola: 0 at birth and death, 1 at mid-life. For example, a
                // normalized age of 0.25 gives 4 * 0.25 * 0.75 = 0.75.
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                // The particle grows from 75% to 100% of its own scale over its life.
                float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                DrizzleGame.spriteBatch.Draw(tTexture, p.Position, null, new Color(new Vector4(cColour.ToVector3(), alpha)),
                    p.Rotation, origin, scale, SpriteEffects.None, 0.0f);
            }

            DrizzleGame.spriteBatch.End();
        }
    }
}
