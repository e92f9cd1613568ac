using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    /// <summary>
    /// Fixed-size pool of particles. After initialize(settings), every array index is in exactly
    /// one of the free and used lists, and emitting or killing a particle moves its index from one
    /// list to the other.
    /// </summary>
    public class ParticleSystem2D
    {
        private Particle2D[] mParticles; // Particles array
        private List<int> mFreeParticles; // List off all free particles (their array index)
        private List<int> mUsedParticles; // List off all used particles (their array index)
        private int miEmitedParticalCount; // The count off particle emited 

        private float mfToEmit; // the amount needed to emit

        private ParticleSystemSettings2D mSettings;
        
        // should it stop
        private bool bStop;

        private Vector2 mZBuffer;

        #region constructor

        public ParticleSystem2D()
        {
            mSettings = new ParticleSystemSettings2D();
        }

        /// <summary>
        /// Only stores the value. Each particle receives it when it is emitted, so a change affects
        /// later emissions, not live particles.
        /// </summary>
        public void initialize(Vector2 ZBuffer)
        {
            mZBuffer = ZBuffer;
        }

        /// <summary>
        /// Must run before update or render, because the pool and both lists are created here.
        /// Capacity is read only here, so a new capacity needs another call.
        /// </summary>
        public void initialize(ParticleSystemSettings2D settings)
        {
            miEmitedParticalCount = 0;
            mSettings = settings;
            mParticles = new Particle2D[settings.Capacity];
            mFreeParticles = new List<int>();
            for (int i = 0; i < settings.Capacity; i++)
            {
                mFreeParticles.Add(i);
                mParticles[i] = new Particle2D();
            }

            mUsedParticles = new List<int>();
        }

        #endregion


        public void update(float fElapsedTime)
        {
            int index = -1;

            for (int i = 0; i < mUsedParticles.Count; i++)
            {
                index = mUsedParticles[i];

                // update the particle
                mParticles[index].update(fElapsedTime);

                // is the particle is dead kill it
                if (!mParticles[index].isAlive())
                {
                    mParticles[index].reset();
                    mFreeParticles.Add(index);
                    // RemoveAt shifts every later entry down by one, so i is stepped back to visit
                    // the index that has moved into slot i.
                    mUsedParticles.RemoveAt(i);

                    i--;
                }
            }

            // if we should stop emtting dont add any more particles
            if (bStop) 
                return;

            // With RunOnce, emission ends once Capacity particles have been emitted in total, even
            // if many have already died. resetCount allows another burst.
            if (mSettings.RunOnce && miEmitedParticalCount >= mSettings.Capacity)
            {
                return;
            }

            // the amount to emit
            mfToEmit += mSettings.EmitPerSecond * fElapsedTime;

            // Only the whole part of mfToEmit is emitted and the fraction carries over. For
            // example, at 30 per second and 0.016 s frames, 0.48 is added each frame, so the third
            // frame reaches 1.44, emits one particle and keeps 0.44.
            for (int i = 0, count = (int)mfToEmit; i < count && mFreeParticles.Count > 0; i++)
            {
                index = mFreeParticles[0];

                mParticles[index].initialize(mZBuffer); 

                // pass in the settings for each particle. This is wasteful but i dont
                // want each particle to have acess to the settings and then them edit
                // the settings
                mParticles[index].initialize(mSettings); 

                // move the index from the free list to the used list
                mFreeParticles.RemoveAt(0);
                mUsedParticles.Add(index);

                // inc total count
                miEmitedParticalCount++;

                // dec count amount needed to emit
                mfToEmit--;
            }

            // no debt builds up while every particle is in use
            if (mFreeParticles.Count == 0)
                mfToEmit = 0;
        }

        public void render(SpriteBatch batch)
        {
            // Begins and ends its own batch, so the caller must not have this SpriteBatch open.
            batch.Begin(SpriteSortMode.Deferred, mSettings.BlendMode);

            // loop thought all the used particles and reder them
            for (int i = 0; i < mUsedParticles.Count; ++i)
            {
                if (mParticles[mUsedParticles[i]].isVisable())
                {
                    mParticles[mUsedParticles[i]].render(batch);
                }
            }

            batch.End();
        }


        /// <summary>
        /// Checks if the particle system is no longer emiting particles and 
        /// all the particles are Dead
        /// </summary>
        public bool isFinished()
        {
            if (bStop && mUsedParticles.Count == 0)
            {
                return true;
            }

            if (miEmitedParticalCount >= mSettings.Capacity && mUsedParticles.Count == 0) 
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool isLooping()
        {
            return !mSettings.RunOnce;
        }

        public void stop()
        {
            // Emission stops at once, but live particles keep updating until they die. isLooping
            // then reports false, and isFinished becomes true when none are left.
            mSettings.RunOnce = true;
            bStop = true;
        }

        public void setTexture(Texture2D texture)
        {
            mSettings.Texture = texture;
        }

        public void setPosition(Vector3 position)
        {
            mSettings.EmitPosition = position;
        }

        public void setRelitivePosition(Vector3 position)
        {
            // The difference is old minus new. Moving from (10,0,0) to (4,0,0) gives (6,0,0),
            // which is passed to every live particle.
            Vector3 difference = mSettings.EmitPosition - position;

            mSettings.EmitPosition = position;

            for (int i = 0; i < mUsedParticles.Count; i++)
            {
                mParticles[mUsedParticles[i]].setRelitivePosition(difference);
            }
        }

        public void setColour(Color[] colour)
        {
            mSettings.Colours = colour;
        }

        public void setEmitPerSecond(int eps)
        {
            mSettings.EmitPerSecond = eps;
        }

        public int getEmitPerSecond()
        {
            return mSettings.EmitPerSecond;
        }

        public Color[] getColours()
        {
            return mSettings.Colours;
        }

        public void setVelocity(string sName, Vector3 vMin, Vector3 vMax)
        {
            mSettings.MinimumVelocity = vMin;
            mSettings.MaximumVelocity = vMax;
        }

        public ParticleSystemSettings2D getSettings()
        {
            return mSettings;
        }

        /// <summary>
        /// Replaces the settings without resizing the pool, so a different Capacity only takes
        /// effect through initialize(settings).
        /// </summary>
        public void setSettings(ParticleSystemSettings2D settings)
        {
            mSettings = settings;
        }

        public void resetCount()
        {
            miEmitedParticalCount = 0;
        }

        public int getParticleCount()
        {
            return mUsedParticles.Count;
        }
    }
}
