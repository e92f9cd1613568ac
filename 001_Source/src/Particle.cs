/*
 * Makes one point-sprite particle whose starting state is drawn at random from
 * ParticleSystemSettings in initialize and moved forward each frame by update. initialize picks a
 * position inside an emit box and, when EmitRadius is non-zero, pushes it onto a circle or
 * ellipsoid. It then picks velocity and acceleration by origin mode, and draws lifetime, start
 * delay, colour, size and alpha from their ranges. update waits out the start delay, ages the
 * particle and marks it dead at its lifetime. It then moves the particle along an orbit or by
 * velocity, and blends size, colour and alpha by normalised age.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    /// <summary>
    /// Represents an instance of a particle in the game
    /// </summary>
    public class Particle
    {
        #region Private Data Members

        // Vertex set
        private VertexPointSprite mVertex;

        // Motion

        private Vector3 mvVelocity;
        /// <summary>
        /// In orbit mode only X and Y of mvVelocity are used, as angular speeds in radians per
        /// second.
        /// </summary>
        private Vector3 mvAcceleration;
        // Timing

        private float mfStartDelay;
        /// <summary>
        /// Time counted while waiting on mfStartDelay; isVisable compares the two.
        /// </summary>
        private float mfStartAge;

        private float mfLifetime;
        private float mfAge;
        private bool mbIsAlive;

        // Colour changes

        private float mfColourChangeRate;
        /// <summary>
        /// mfColourChangeRate is the seconds given to each colour step, and mfCurrentColourTime is
        /// the time spent in the current step.
        /// </summary>
        private float mfCurrentColourTime;
        private int miCurrentColourIndex;
        /// <summary>
        /// Indices of the colour pair being blended in the current step.
        /// </summary>
        private int miStartColour;
        private int miEndColour;

        // Size

        private float mfStartSize;
        private float mfEndSize;

        // Alpha

        private float mfStartAlpha;
        private float mfEndAlpha;

        // Settings
        private ParticleSystemSettings mSettings;

        // Bounding volume
        private BoundingSphere mBounding;
        /// <summary>
        /// Emit angles that orbit mode later advances as its phase; mfAngle2 is set only in the
        /// EmitFill branch, so otherwise it keeps its earlier value.
        /// </summary>
        private float mfAngle;
        private float mfAngle2;
        #endregion

        #region Initialization Methods
        /// <summary>
        /// mbIsAlive stays false until initialize runs.
        /// </summary>
        public Particle()
        {
            mfAge = 0.0f;
            mVertex = new VertexPointSprite();
            miCurrentColourIndex = 0;
            mfCurrentColourTime = 0.0f;
        }
        internal void initialize(ParticleSystemSettings settings)
        {
            // The one-argument overload always starts the particle alive.
            initialize(settings, true);
        }
        internal void initialize(ParticleSystemSettings settings,
                                        bool bMakeAlive)
        {
            // Setup age
            mfAge = 0.0f;
            mfStartAge = 0.0f;
            mbIsAlive = bMakeAlive;

            // Setup attributes
            mSettings = settings;

            // Calculate random postion
            Vector3 vMin = settings.EmitPosition - settings.EmitRange * 0.5f;
            Vector3 vMax = settings.EmitPosition + settings.EmitRange * 0.5f;

            // With EmitPosition at the origin and EmitRange (10, 0, 4), X is drawn between -5 and
            // 5, Y is 0 and Z is drawn between -2 and 2.
            mVertex.Position = Rand.NextVector3(vMin, vMax);

            if (settings.EmitRadius != Vector3.Zero)
            {
                float fAngle, fAngle2;
                // Configured angle ranges are in degrees and are turned into radians; without
                // them, both angles come from Rand.NextFloat(TwoPi).
                if (settings.EmitAngle)
                {
                    fAngle = MathHelper.ToRadians(Rand.NextFloat(settings.EmitMinAngle.X, settings.EmitMaxAngle.X));

                    // Ack - input variables get changed for 3d
                    fAngle2 = MathHelper.ToRadians(Rand.NextFloat(settings.EmitMinAngle.Y, settings.EmitMaxAngle.Y));
                }
                else
                {
                    fAngle = Rand.NextFloat(MathHelper.TwoPi);
                    fAngle2 = Rand.NextFloat(MathHelper.TwoPi);
                }
                mfAngle = fAngle;
                // Without fill, the offset lies on an ellipse in XZ plus a fixed EmitRadius.Y
                // lift; fAngle = π/2 with radius (5, 2, 5) adds (5, 2, 0).
                if (!mSettings.EmitFill)
                    mVertex.Position = new Vector3(mVertex.Position.X + (float)Math.Sin(fAngle) * settings.EmitRadius.X, mVertex.Position.Y + settings.EmitRadius.Y, mVertex.Position.Z + (float)Math.Cos(fAngle) * settings.EmitRadius.Z);
                else
                {
                    // Spherical offset with fAngle2 as the angle from the +Y axis; here
                    // EmitRadius.Z scales Y and EmitRadius.Y scales Z.
                    mVertex.Position = new Vector3(mVertex.Position.X + (float)(System.Math.Sin(fAngle) * settings.EmitRadius.X * Math.Sin(fAngle2)), mVertex.Position.Y + (float)(settings.EmitRadius.Z * Math.Cos(fAngle2)), mVertex.Position.Z + (float)(Math.Cos(fAngle) * settings.EmitRadius.Y * Math.Sin(fAngle2)));
                    mfAngle2 = fAngle2;
                }
            }


            // Center points outward from the emit position, so a particle at (3,0,0) around the
            // origin gets velocity (3,0,0). Point gives every particle VelocityPoint minus
            // EmitPosition. Offset also subtracts VelocityPoint with its Y and Z swapped. Any
            // other mode, Orbit included, takes a random velocity from the min and max range.
            switch (mSettings.VelocityOrigin)
            {
                case ParticleOrigin.Center:
                    mvVelocity = ((mSettings.EmitPosition - mVertex.Position) * -1);
                    break;
                case ParticleOrigin.Point:
                    mvVelocity = ((mSettings.EmitPosition - mSettings.VelocityPoint) * -1);
                    break;
                case ParticleOrigin.Offset:
                    mvVelocity = ((mSettings.EmitPosition - mVertex.Position + new Vector3(mSettings.VelocityPoint.X, mSettings.VelocityPoint.Z, mSettings.VelocityPoint.Y)) * -1);
                    break;
                default:
                    mvVelocity = Rand.NextVector3(settings.MinimumVelocity, settings.MaximumVelocity);
                    break;
            }

            // Same choice of modes as velocity, using the acceleration point and range.
            switch (mSettings.AccelerationOrigin)
            {
                case ParticleOrigin.Center:
                    mvAcceleration = ((mSettings.EmitPosition - mVertex.Position) * -1);
                    break;
                case ParticleOrigin.Point:
                    mvAcceleration = ((mSettings.EmitPosition - mSettings.AccelerationPoint) * -1);
                    break;
                case ParticleOrigin.Offset:
                    mvAcceleration = ((mSettings.EmitPosition - mVertex.Position + new Vector3(mSettings.AccelerationPoint.X, mSettings.AccelerationPoint.Z, mSettings.AccelerationPoint.Y)) * -1);
                    break;
                default:
                    mvAcceleration = Rand.NextVector3(settings.MinimumAcceleration, settings.MaximumAcceleration);
                    break;
            }

            // Setup timers
            mfLifetime = Rand.NextFloat(settings.MinimumLifetime, settings.MaximumLifetime);
            mfStartDelay = Rand.NextFloat(settings.MinimumStartDelay, settings.MaximumStartDelay);

            // Setup colour
            if (settings.DisplayColoursInOrder)
            {
                mVertex.Colour = settings.Colours[0];

                mfColourChangeRate = mfLifetime / settings.Colours.Length;
                miStartColour = 0;
                mfCurrentColourTime = 0;
                miCurrentColourIndex = 0;

                if (settings.Colours.Length > 1)
                {
                    miEndColour = 1;
                }
            }
            else
            {
                mVertex.Colour = settings.Colours[
                                    Rand.Next(settings.Colours.Length)];
            }

            // Setup size
            mfStartSize = Rand.NextFloat(settings.MinimumStartSize, settings.MaximumStartSize);
            mfEndSize = Rand.NextFloat(settings.MinimumEndSize, settings.MaximumEndSize);

            // Setup alpha
            mfStartAlpha = Rand.NextFloat(settings.MinimumStartAlpha, settings.MaximumStartAlpha);
            mfEndAlpha = Rand.NextFloat(settings.MinimumEndAlpha, settings.MaximumEndAlpha);

            // Initialize vertex
            mVertex.PointSize = mfStartSize;

            // Setup bounding
            mBounding = new BoundingSphere();
        }
        #endregion

        #region Internal Update

        /// <summary>
        /// Returns without aging while the start delay is pending, and marks the particle dead on
        /// the call where its age reaches the lifetime.
        /// </summary>
        internal void update(float fElapsedTime)
        {
            // If we haven't started yet, deal with it
            if (mfStartDelay > 0.0f)
            {
                mfStartAge += fElapsedTime;

                // Only subtract the remainder if it's enough to 
                // get the start age greater than start delay.
                // If not, we want to stop elapsed time being 0
                // so that we return to wait for the next
                // time around.
                if (mfStartAge >= mfStartDelay)
                {
                    // Passes on only the time beyond the delay; with a delay of 0.5 and a start
                    // age of 0.6, this frame ages the particle by 0.1.
                    fElapsedTime = mfStartAge - mfStartDelay;
                    mfStartDelay = 0.0f;
                }
                else
                {
                    // When specifying a custom colour, delayed particles
                    // messes it up. The colour will be specified
                    // once there are particles visible on the screen
                    // but then a new particle gets pumped out.
                    // The last visible particle as of specifying
                    // the colour will have an affect on the new 
                    // particle since the colour array isn't reset.
                    // Resetting it means the sprite will have a jumpy
                    // display as it flickers between different
                    // states. Just delay enabling particles.
                    return;
                }
            }
            // Timing updates
            mfAge += fElapsedTime;
            mfCurrentColourTime += fElapsedTime;

            // Check for dying
            if (mfAge >= mfLifetime)
            {
                mbIsAlive = false;
                return;
            }

            // Motion update
            if (mSettings.VelocityOrigin == ParticleOrigin.Orbit)
            {
                mfAngle += mvVelocity.X * fElapsedTime;
                mfAngle2 += mvVelocity.Y * fElapsedTime;
                mfAngle %= MathHelper.TwoPi;
                mfAngle2 %= MathHelper.TwoPi;
                mVertex.Position = new Vector3(
                            mSettings.EmitPosition.X + (float)(mSettings.EmitRadius.X *
                                (Math.Sin(mfAngle) * Math.Cos(mfAngle2)))
                            , mSettings.EmitPosition.Y + (float)(mSettings.EmitRadius.Y *
                                (Math.Cos(mfAngle)))
                            ,
                            mSettings.EmitPosition.Z + (float)(mSettings.EmitRadius.Z *
                                (Math.Sin(mfAngle) * Math.Sin(mfAngle2)))
                            );
            }
            else
            {
                // Acceleration is added and ExternalForce removed once per call, and then the
                // position moves by velocity times elapsed time.
                mvVelocity += mvAcceleration;
                mvVelocity -= mSettings.ExternalForce;
                mVertex.Position += mvVelocity * fElapsedTime;
            }
            // Calculate age
            float fAge = Util.saturate(mfAge / mfLifetime);
            
            // Effect changes
            mVertex.PointSize = MathHelper.Lerp(mfStartSize, mfEndSize, fAge);

            // Update bounding
            mBounding.Center = mVertex.Position;
            mBounding.Radius = mVertex.PointSize;

            // Colour changes
            if (mSettings.DisplayColoursInOrder)
            {
                // Blends within the current colour pair, and after each step moves every index
                // forward while stopping at the last colour. With 3 colours, the pairs go 0→1 and
                // then 1→2, and the particle stays on colour 2. The step time is reset to 0 and
                // not reduced by the overflow.
                mVertex.Colour = new Color(Vector4.Lerp(mSettings.Colours[
                                        miStartColour].ToVector4(),
                                        mSettings.Colours[miEndColour].ToVector4(),
                                        Util.saturate(mfCurrentColourTime / mfColourChangeRate)));
                if (mfCurrentColourTime > mfColourChangeRate)
                {
                    mfCurrentColourTime = 0;

                    // Prevent going out of bounds
                    if (miCurrentColourIndex + 1 < mSettings.Colours.Length)
                    {
                        miCurrentColourIndex++;
                    }
                    if (miStartColour + 1 < mSettings.Colours.Length)
                    {
                        miStartColour++;
                    }
                    if (miEndColour + 1 < mSettings.Colours.Length)
                    {
                        miEndColour++;
                    }
                    mVertex.Colour = mSettings.Colours[miCurrentColourIndex];
                }
            }
            // Alpha changes
            if (mfStartAlpha != mfEndAlpha)
            {
                mVertex.Colour = new Color(new Vector4(mVertex.Colour.ToVector3(), MathHelper.Lerp(
                                                            mfStartAlpha,
                                                            mfEndAlpha, fAge)));
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Restarts only the colour timer and current index; age and miStartColour and miEndColour
        /// are left alone.
        /// </summary>
        public void reset()
        {
            miCurrentColourIndex = 0;
            mfCurrentColourTime = 0;
        }
        public bool isAlive()
        {
            return mbIsAlive;
        }
        /// <summary>
        /// Returns false only while the start delay is still pending.
        /// </summary>
        public bool isVisable(BaseCamera cam)
        {
            if (mfStartAge < mfStartDelay)
                return false;

            return true;
        }
        public VertexPointSprite getVertices()
        {
            return mVertex;
        }
        public Vector3 getPosition()
        {
            return mVertex.Position;
        }
        public void destroy()
        {
            mbIsAlive = false;
        }
        public Color[] getColours()
        {
            return mSettings.Colours;
        }
        /// <summary>
        /// Replaces the Colours array on the held settings object, which update reads by index each
        /// frame.
        /// </summary>
        public void setColours(Color[] colours)
        {
            mSettings.Colours = colours;
        }
        #endregion
    }
}
