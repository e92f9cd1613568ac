/*
 * Keeps a registry of point-sprite particle systems in two parallel lists: one holds the systems
 * and the other holds their string names at the same index. initialise must run before any other
 * call, because it creates the lists and the shared vertex declaration, title-safe rectangle and
 * effect that every added system is given. Callers register emitters by name, then each frame call
 * update, clean to drop finished non-looping systems, and render with a camera. Builder methods
 * fill in settings for factory smoke, world smoke and clouds and register them, generating unique
 * names from per-kind counters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class ParticleManager
    {
        /// <summary>
        /// Shared graphics state handed to every system in addEmitter; it is assigned only in
        /// initialise.
        /// </summary>
        static VertexDeclaration mVertexDeclaration;
        static Rectangle mrTitleSafeArea;

        static Effect mEffect;

        /// <summary>
        /// Parallel to mParticleSystemIDs: the system at index i is named by the string at index i,
        /// so every add, remove and clear touches both lists to keep them aligned.
        /// </summary>
        static List<ParticleSystem> mParticleSystems;
        static List<string> mParticleSystemIDs;

        /// <summary>
        /// Counters used only to build generated names; they only increase, and reset leaves them
        /// unchanged, so names keep counting up after a reset.
        /// </summary>
        private static int iFactorySmokes;
        private static int iWorldSmokes;
        private static int iWorldCloudss;

        public static void initialise()
        {
            mrTitleSafeArea = getTitleSafeArea(GameHelper.getDevice(), 0.8f);

            mVertexDeclaration = new VertexDeclaration(VertexPointSprite.VertexElements);
            mEffect = GameHelper.getContentManager().Load<Effect>("Shaders\\PointSprites");

            mParticleSystemIDs = new List<string>();
            mParticleSystems = new List<ParticleSystem>();
        }

        public static void addEmitter(string sName, ParticleSystemSettings settings)
        {
            // If the name already exists, the old system is removed and the new one is appended at
            // the end, so a replaced emitter also moves to the last draw position.
            int index = mParticleSystemIDs.IndexOf(sName);

            if (index != -1)
                remove(index);

            ParticleSystem ps = new ParticleSystem();
            // Initialisation has two stages: first the shared graphics resources, then the
            // emitter-specific settings.
            ps.initialize(mVertexDeclaration, mrTitleSafeArea, mEffect);

            ps.initialize(settings);
            mParticleSystems.Add(ps);
            mParticleSystemIDs.Add(sName);
        }

        /// <summary>
        /// Only advances the systems; finished systems stay in the lists until clean is called.
        /// </summary>
        public static void update(float fElapsedTime)
        {
            for (int i = 0; i < mParticleSystems.Count; i++)
            {
                mParticleSystems[i].update(fElapsedTime);
            }            
        }

        public static void clean()
        {
            for (int i = 0; i < mParticleSystems.Count; i++)
            {
                // Looping systems are never removed here, even when they report finished.
                if (!mParticleSystems[i].isLooping() && mParticleSystems[i].isFinished())
                {
                    remove(i);
                    // After a removal the next system shifts into slot i, so stepping back
                    // rechecks that slot; without this, the system after each removed one would be
                    // skipped.
                    i--;
                }
            }                
        }

        public static void render(BaseCamera cam)
        {
            // DepthRead tests particles against the existing scene depth without writing depth, so
            // sprites do not hide each other; the state is set back to Default after drawing.
            GameHelper.getDevice().DepthStencilState = DepthStencilState.DepthRead;

            mEffect.Parameters["View"].SetValue(cam.getView());
            mEffect.Parameters["Projection"].SetValue(cam.getProjection());
            mEffect.Parameters["ViewportHeight"].SetValue(GameHelper.getScreenHeight());

            // The first pass is applied once before any system draws, and each system also
            // receives the effect.
            mEffect.CurrentTechnique.Passes[0].Apply();

            for (int i = 0; i < mParticleSystems.Count; i++)
            {
                mParticleSystems[i].render(cam, mEffect);
            }            

            GameHelper.getDevice().DepthStencilState = DepthStencilState.Default;
        }

        /// <summary>
        /// Removes by position with no bounds check, so an out-of-range index makes List.RemoveAt
        /// throw.
        /// </summary>
        public static void remove(int iID)
        {
            mParticleSystems.RemoveAt(iID);
            mParticleSystemIDs.RemoveAt(iID);
        }

        public static void remove(string sName)
        {
            // Unknown names are ignored.
            int id = mParticleSystemIDs.IndexOf(sName);

            if (id != -1)
            {
                mParticleSystems.RemoveAt(id);
                mParticleSystemIDs.RemoveAt(id);
            }
        }

        public static void stop(string sName)
        {
            int id = mParticleSystemIDs.IndexOf(sName);

            if (id != -1)
            {
                mParticleSystems[id].stop();
            }
        }

        public static int getParticleCount()
        {
            // Returns 0 before initialise has created the list.
            if (mParticleSystems == null)
                return 0;

            int iCount = 0;
            for (int i = 0; i < mParticleSystems.Count; i++)
            {
                iCount += mParticleSystems[i].getParticleCount();
            }

            return iCount;
        }

        public static ParticleSystem getParticleSystem(string sName)
        {
            int iID = mParticleSystemIDs.IndexOf(sName);

            // For an unknown name a new, unregistered ParticleSystem is returned instead of null,
            // so changes made to it affect nothing this manager updates or draws.
            if (iID != -1)
                return mParticleSystems[iID];

            return new ParticleSystem();
        }

        public static void reset()
        {
            // Generated-name counters are not cleared here.
            mParticleSystemIDs.Clear();
            mParticleSystems.Clear();
            resetParticles();
        }

        public static void setPosition(string sName, Vector3 vPosition)
        {
            int id = mParticleSystemIDs.IndexOf(sName);

            if (id != -1)
            {
                mParticleSystems[id].setPosition(vPosition);
            }
        }

        public static ParticleSystemSettings getSettings(string sName)
        {
            int id = mParticleSystemIDs.IndexOf(sName);

            if (id != -1)
            {
                return mParticleSystems[id].getSettings();
            }

            // An unknown name yields freshly constructed default settings, not the settings of any
            // registered system.
            return new ParticleSystemSettings();
        }

        public static void setVelocity(string sName, Vector3 vMin, Vector3 vMax)
        {
            int id = mParticleSystemIDs.IndexOf(sName);

            if (id != -1)
            {
                // The name is passed on to the system together with the velocity range.
                mParticleSystems[id].setVelocity(sName, vMin, vMax);
            }
        }

        public static void setSettings(string sName, ParticleSystemSettings settings)
        {
            int id = mParticleSystemIDs.IndexOf(sName);

            if (id != -1)
            {
                mParticleSystems[id].setSettings(settings);
            }
        }

        /// <summary>
        /// Shrinks the viewport to a centred rectangle covering percent of each dimension, with
        /// border = (1 - percent) / 2 on each side. For example, a 1280x720 viewport with 0.8 gives
        /// border 0.1, which yields X 128, Y 72, width 1024 and height 576. The offsets are
        /// computed from width and height only.
        /// </summary>
        static Rectangle getTitleSafeArea(GraphicsDevice graphics, float percent)
        {
            Rectangle rect;
            rect = new Rectangle(graphics.Viewport.X, graphics.Viewport.Y, graphics.Viewport.Width, graphics.Viewport.Height);

            float border = (1 - percent) / 2;

            rect.X = (int)(border * rect.Width);
            rect.Y = (int)(border * rect.Height);
            rect.Width = (int)(percent * rect.Width);
            rect.Height = (int)(percent * rect.Height);

            return rect;
        }

        static void resetParticles()
        {

        }

        #region EmitterGeneratedFunctions
        public static string addFactorySmoke(Matrix FactoryMatrix, Vector3 vSmokePosition, float emitModifyer)
        {
            // The counter is read before it is incremented, so the first call yields
            // "FactorySmoke0" and leaves the counter at 1.
            string name = "FactorySmoke" + iFactorySmokes.ToString();

            addFactorySmoke(name, FactoryMatrix, vSmokePosition, emitModifyer);

            iFactorySmokes++;

            return name;
        }

        public static void addFactorySmoke(string sName, Matrix FactoryMatrix, Vector3 vSmokePosition, float emitModifyer)
        {
            ParticleSystemSettings settings = new ParticleSystemSettings();

            // emitModifyer scales both capacity and rate: a value of 0.5 gives a capacity of 500
            // and 15 emissions per second. It also sets the colour further down.
            settings.Capacity = (int)(1000f * emitModifyer);
            settings.EmitPerSecond = 30f * emitModifyer;
            // The Matrix parameter is a struct copy, so clearing its translation leaves the
            // caller's matrix untouched, and the velocity ranges below are only rotated and scaled
            // by the factory orientation, not offset by its position.
            FactoryMatrix.Translation = Vector3.Zero;
            settings.MinimumVelocity = Vector3.Transform(new Vector3(-20, 20, -20), FactoryMatrix);
            settings.MaximumVelocity = Vector3.Transform(new Vector3(20, 40, 20), FactoryMatrix);
            // A slight acceleration opposite to the factory's up direction.
            settings.MinimumAcceleration = FactoryMatrix.Up * -0.1f;
            settings.EmitPosition = vSmokePosition;

            settings.MinimumLifetime = 3;
            settings.MaximumLifetime = 3;

            settings.MinimumStartSize = 5;
            settings.MaximumStartSize = 9;
            settings.MinimumEndSize = 5;
            settings.MaximumEndSize = 13;

            settings.MinimumRotationSpeed = -45;
            settings.MaximumRotationSpeed = 45;

            settings.MaximumStartAlpha = 1.0f;
            settings.MinimumStartAlpha = 1.0f;
            settings.MaximumEndAlpha = 0.0f;
            settings.MinimumEndAlpha = 0.0f;

            // A single colour at alpha 0.5, blended from white at modifier 0 to gray at modifier
            // 1.
            settings.Colours = new Color[] { new Color(new Vector4(Vector3.Lerp(Color.White.ToVector3(), Color.Gray.ToVector3(), emitModifyer), 0.5f)) };

            settings.Texture = ContentLoader.getTexture("particle-smoke1");

            ParticleManager.addEmitter(sName, settings);
        }

        public static string addWorldSmoke(Vector3 vPosition, float emitModifyer)
        {
            string name = "WorldSmoke" + iWorldSmokes.ToString();

            addWorldSmoke(name, vPosition, emitModifyer);

            iWorldSmokes++;

            return name;
        }

        public static void addWorldSmoke(string sName, Vector3 vPosition, float emitModifyer)
        {
            ParticleSystemSettings settings = new ParticleSystemSettings();

            // Capacity follows the modifier (0.5 gives 300), while the emit rate of 4000 per
            // second is fixed and far above it.
            settings.Capacity = (int)(600f * emitModifyer);
            settings.EmitPerSecond = 4000;
            settings.EmitPosition = vPosition;
            settings.EmitRadius = new Vector3(260, 260, 260);
            settings.EmitFill = true;
            settings.VelocityOrigin = ParticleOrigin.Orbit;

            settings.MinimumVelocity = new Vector3(-0.1f, -0.1f, 0) / 10;
            settings.MaximumVelocity = new Vector3(0.1f, 0.1f, 0) / 10;

            settings.MinimumLifetime = 500;
            settings.MaximumLifetime = 700;

            settings.MinimumStartSize = 37.5f;
            settings.MaximumStartSize = 165;
            settings.MinimumEndSize = 37.5f;
            settings.MaximumEndSize = 165;

            settings.MinimumRotationSpeed = -4.5f;
            settings.MaximumRotationSpeed = 4.5f;

            // Blends from white at modifier 0 to (0.3, 0.3, 0.3) at modifier 1; 0.5 gives (0.65,
            // 0.65, 0.65).
            Vector3 color = Vector3.Lerp(Color.White.ToVector3(), new Vector3(.3f, .3f, .3f), emitModifyer);

            settings.DisplayColoursInOrder = true;

            // The list holds 24 entries of the same colour, used in order; the only difference is
            // that the last entry has alpha 0.
            settings.Colours = new Color[] { 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(new Vector4(color, 0))
            };

            settings.Texture = ContentLoader.getTexture("particle-smoke1");

            ParticleManager.addEmitter(sName, settings);
        }

        public static string addWorldClouds(Vector3 vPosition, float emitModifyer)
        {
            string name = "WorldClouds" + iWorldCloudss.ToString();

            addWorldClouds(name, vPosition, emitModifyer);

            iWorldCloudss++;

            return name;
        }

        public static void addWorldClouds(string sName, Vector3 vPosition, float emitModifyer)
        {
            ParticleSystemSettings settings = new ParticleSystemSettings();

            // Capacity is fixed at 16 whatever the modifier, which here only affects the colour.
            settings.Capacity = 16;
            settings.EmitPerSecond = 4000;
            settings.EmitPosition = vPosition;
            settings.EmitRadius = new Vector3(230, 230, 230);
            settings.EmitFill = true;
            settings.VelocityOrigin = ParticleOrigin.Orbit;

            settings.MinimumVelocity = new Vector3(-0.1f, -0.1f, 0) / 10;
            settings.MaximumVelocity = new Vector3(0.1f, 0.1f, 0) / 10;

            settings.MinimumLifetime = 500;
            settings.MaximumLifetime = 700;

            settings.MinimumStartSize = 12.5f;
            settings.MaximumStartSize = 55;
            settings.MinimumEndSize = 12.5f;
            settings.MaximumEndSize = 55;

            settings.MinimumRotationSpeed = -4.5f;
            settings.MaximumRotationSpeed = 4.5f;

            settings.DisplayColoursInOrder = true;

            // The modifier is jittered by up to 0.1 either way and clamped to 0..1 before
            // blending. For example, 0.95 draws a value between 0.85 and 1.05, and anything above
            // 1 is clamped to 1, so clouds from the same call site vary slightly in shade.
            Vector3 color = Vector3.Lerp(Color.White.ToVector3(), new Vector3(.3f, .3f, .3f), 
                MathHelper.Clamp(Rand.NextFloat(emitModifyer - 0.1f, emitModifyer + 0.1f), 0.0f, 1.0f));

            settings.Colours = new Color[] {
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(color), 
                new Color(color), new Color(color), new Color(color), new Color(new Vector4(color, 0))
            };
            // Same colour sequence as world smoke, but drawn with the cloud texture.
            settings.Texture = ContentLoader.getTexture("particle-cloud");

            ParticleManager.addEmitter(sName, settings);
        }

        #endregion EmitterGeneratedFunctions
    }
}
