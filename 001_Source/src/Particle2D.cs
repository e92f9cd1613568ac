/*
 * Simulates one 2D particle driven by a ParticleSystemSettings2D. initialize(settings) randomises
 * its spawn point, velocity, acceleration, lifetime, start delay, colour, size, alpha and spin
 * from the settings' ranges, and initialize(ZBuffer) sets the depth range used when drawing.
 * update waits out the start delay, then ages, moves, resizes and recolours the particle until its
 * lifetime ends. render draws it with a layer depth taken from its Z. The settings must be set
 * before update or render, since both read them.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public class Particle2D
    {
        private Vector3 mvPosition;
        private Color mColour;
        private float mfRotation, mfSize;
        private Vector3 mvVelocity, mvAcceleration;
        private float mfStartDelay, mfStartAge, mfLifetime, mfAge;
        private bool mbIsAlive;
        private float mfColourChangeRate, mfCurrentColourTime;
        private int miCurrentColourIndex, miStartColour, miEndColour;
        private float mfStartSize, mfEndSize, mfStartAlpha, mfEndAlpha;
        private float mfRotationSpeed;
        private ParticleSystemSettings2D mSettings;
        private Vector2 mZBuffer;
        public Particle2D()
        {
            mvPosition = Vector3.Zero;
            miCurrentColourIndex = 0;
            mfCurrentColourTime = 0;
            mfAge = 0;
        }

        internal void initialize(Vector2 ZBuffer)
        {
            mZBuffer = ZBuffer;
        }

        internal void initialize(ParticleSystemSettings2D settings)
        {
            mfAge = 0;
            mfStartAge = 0;
            mbIsAlive = true;
            mSettings = settings;
            Vector3 vLow, vHigh;
            // Spawns inside a box centred on EmitPosition. With EmitPosition (100,100,0) and
            // EmitRange (20,10,0), X falls in 90..110 and Y in 95..105.
            vLow = settings.EmitPosition - (settings.EmitRange * 0.5f);
            vHigh = settings.EmitPosition + (settings.EmitRange * 0.5f);
            mvPosition = Rand.NextVector3(vLow, vHigh);
            //Get emit point if emitting from circle
            if (settings.EmitRadius != Vector3.Zero)
            {
                // A non-zero EmitRadius adds an offset on an ellipse. Sine drives X and cosine
                // drives Y, so angle 0 points along +Y.
                float fAngle = Rand.NextFloat(MathHelper.TwoPi), fAngle2;
                if (!settings.EmitFill) //Edge emit
                {
                    mvPosition = new Vector3(mvPosition.X + ((float)Math.Sin(fAngle) * settings.EmitRadius.X),
                                             mvPosition.Y + ((float)Math.Cos(fAngle) * settings.EmitRadius.Y),
                                             mvPosition.Z + (settings.EmitRadius.Z));
                }
                else //Fill emit
                {
                    // The sine of the second angle, which spans -1..1, scales the X and Y offset,
                    // so the point can land anywhere inside the ellipse. Z gets EmitRadius.Z times
                    // the cosine.
                    fAngle2 = Rand.NextFloat(MathHelper.TwoPi);
                    mvPosition = new Vector3(mvPosition.X + ((float)(Math.Sin(fAngle) * settings.EmitRadius.X * Math.Sin(fAngle2))),
                                             mvPosition.Y + ((float)(Math.Cos(fAngle) * settings.EmitRadius.Y * Math.Sin(fAngle2))),
                                             mvPosition.Z + (float)(settings.EmitRadius.Z * Math.Cos(fAngle2)));
                }
            }

            // Center points the velocity away from the emitter, growing with distance from it.
            // Point gives every particle VelocityPoint minus EmitPosition. Offset uses the
            // particle's offset from the emitter minus VelocityPoint, with Y and Z swapped. Any
            // other value draws a random vector from the velocity range.
            switch (mSettings.VelocityOrigin)
            {
                case ParticleOrigin2D.Center:
                    mvVelocity = (mSettings.EmitPosition - mvPosition) * -1;
                    break;
                case ParticleOrigin2D.Point:
                    mvVelocity = (mSettings.EmitPosition - mSettings.VelocityPoint) * -1;
                    break;
                case ParticleOrigin2D.Offset:
                    mvVelocity = (mSettings.EmitPosition - mvPosition + new Vector3(mSettings.VelocityPoint.X, mSettings.VelocityPoint.Z, mSettings.VelocityPoint.Y)) * -1;
                    break;
                default:
                    mvVelocity = Rand.NextVector3(settings.MinimumVelocity, settings.MaximumVelocity);
                    break;
            }

            // Offers the same choices as velocity, using AccelerationPoint and the acceleration
            // range.
            switch (mSettings.AccelerationOrigin)
            {
                case ParticleOrigin2D.Center:
                    mvAcceleration = (mSettings.EmitPosition - mvPosition) * -1;
                    break;
                case ParticleOrigin2D.Point:
                    mvAcceleration = (mSettings.EmitPosition - mSettings.AccelerationPoint) * -1;
                    break;
                case ParticleOrigin2D.Offset:
                    mvAcceleration = (mSettings.EmitPosition - mvPosition + new Vector3(mSettings.AccelerationPoint.X, mSettings.AccelerationPoint.Z, mSettings.AccelerationPoint.Y)) * -1;
                    break;
                default:
                    mvAcceleration = Rand.NextVector3(settings.MinimumAcceleration, settings.MaximumAcceleration);
                    break;
            }

            mfLifetime = Rand.NextFloat(settings.MinimumLifetime, settings.MaximumLifetime);
            mfStartDelay = Rand.NextFloat(settings.MinimumStartDelay, settings.MaximumStartDelay);
            if (settings.DisplayColoursInOrder)
            {
                mColour = settings.Colours[0];
                // Each colour gets an equal share of the lifetime. For example, a 3-second life
                // with 3 colours changes colour every second.
                mfColourChangeRate = mfLifetime / settings.Colours.Length;
                miStartColour = 0;
                mfCurrentColourTime = 0;
                miCurrentColourIndex = 0;
                if (settings.Colours.Length > 1)
                    miEndColour = 1;
            }
            else
            {
                mColour = settings.Colours[Rand.Next(settings.Colours.Length)];
            }

            mfStartSize = Rand.NextFloat(settings.MinimumStartSize, settings.MaximumStartSize);
            mfEndSize = Rand.NextFloat(settings.MinimumEndSize, settings.MaximumEndSize);
            mfStartAlpha = Rand.NextFloat(settings.MinimumStartAlpha, settings.MaximumStartAlpha);
            mfEndAlpha = Rand.NextFloat(settings.MinimumEndAlpha, settings.MaximumEndAlpha);
            mfSize = mfStartSize;
            mfRotation = 0;
            mfRotationSpeed = Rand.NextFloat(settings.MinimumRotationSpeed, settings.MaximumRotationSpeed);
        }

        internal void update(float fElapsedTime)
        {
            if (mfStartDelay > 0)
            {
                mfStartAge += fElapsedTime;
                if (mfStartAge >= mfStartDelay)
                {
                    // Carries over the time past the delay. A delay of 0.5, a start age of 0.45
                    // and a 0.1 step give a start age of 0.55 and a first step of 0.05. Zeroing
                    // the delay skips this block from then on.
                    fElapsedTime = mfStartAge - mfStartDelay;
                    mfStartDelay = 0;
                }
                else
                    return;
            }
            mfAge += fElapsedTime;
            mfCurrentColourTime += fElapsedTime;

            // Once its age reaches the lifetime, the particle is marked dead and not moved again.
            if (mfAge >= mfLifetime)
            {
                mbIsAlive = false;
                return;
            }

            // Acceleration and ExternalForce change the velocity once per call, not scaled by
            // elapsed time. Only the position step uses the elapsed time.
            mvVelocity += mvAcceleration;
            mvVelocity -= mSettings.ExternalForce;

            mvPosition += mvVelocity * fElapsedTime;

            // Age over lifetime, passed through Util.saturate, drives size and alpha. For example,
            // age 1.5 in a 3-second life gives the midpoint between the start and end values.
            float fLerpAmount = Util.saturate(mfAge / mfLifetime);
            mfSize = MathHelper.Lerp(mfStartSize, mfEndSize, fLerpAmount);
            if (mSettings.DisplayColoursInOrder)//if displaying in order then determind colour displayed
            {
                // Blends from the current colour toward the next over one change period. Once the
                // period has passed, the timer restarts and the indices advance, stopping at the
                // last colour, which then blends into itself.
                mColour = new Color(Vector4.Lerp(mSettings.Colours[miStartColour].ToVector4(), mSettings.Colours[miEndColour].ToVector4(), Util.saturate(mfCurrentColourTime / mfColourChangeRate)));
                if (mfCurrentColourTime > mfColourChangeRate)///Get ready to lerp to next colour
                {
                    mfCurrentColourTime = 0;
                    if (miCurrentColourIndex + 1 < mSettings.Colours.Length)
                        miCurrentColourIndex++;
                    if (miStartColour + 1 < mSettings.Colours.Length)
                        miStartColour++;
                    if (miEndColour + 1 < mSettings.Colours.Length)
                        miEndColour++;
                    mColour = mSettings.Colours[miCurrentColourIndex];
                }
            }
            // The colour's alpha is replaced only when the start and end alpha differ.
            if (mfStartAlpha != mfEndAlpha)
            {
                mColour = new Color(new Vector4(mColour.ToVector3(), MathHelper.Lerp(mfStartAlpha, mfEndAlpha, fLerpAmount)));
            }
            if (mfRotationSpeed != 0)
                mfRotation += mfRotationSpeed * fElapsedTime;
        }

        //Resets the point to begin colour cycle again
        public void reset()
        {
            // Restarts only the colour index and timer. The start and end colour indices keep
            // their values.
            miCurrentColourIndex = 0;
            mfCurrentColourTime = 0;
        }




        public bool isAlive()
        {
            return mbIsAlive;
        }

        public bool isVisable()
        {
            // True once the start delay has passed, and always true after update zeroes the delay.
            if (mfStartAge >= mfStartDelay)
                return true;
            return false;
        }

        public void render(SpriteBatch batch)
        {
            if ((batch == null) || (mSettings.Texture == null))
                return;
            // Layer depth is the distance of Z from ZBuffer.X divided by the ZBuffer span. ZBuffer
            // (0,100) with Z 25 gives 0.25.
            float zb = MathHelper.Distance(mZBuffer.X, mZBuffer.Y);
            float ldist = MathHelper.Distance(mZBuffer.X, mvPosition.Z);
            // Draws the particle as a square of mfSize pixels centred on its position, rotating
            // about the texture centre.
            batch.Draw(mSettings.Texture, new Rectangle((int)mvPosition.X, (int)mvPosition.Y, (int)mfSize, (int)mfSize), null, mColour, mfRotation, new Vector2(mSettings.Texture.Width / 2, mSettings.Texture.Height / 2), SpriteEffects.None, ldist/zb);
        }

        public void setRelitivePosition(Vector3 diffrance)
        {
            mvPosition -= diffrance;
        }

    }//end of class

}//End of Namespace
