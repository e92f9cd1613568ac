/*
 * Keeps the graphics device, the content manager and one shared resource cache in static fields,
 * so any code can reach them without passing references around. setDevice must be called before
 * any screen-size or margin getter, because each of those reads the device viewport on every call.
 * It also makes random points on a flat circle in the XZ plane or on a sphere.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SynoRel
{
    public static class GameHelper
    {
        static GraphicsDevice device;
        static ContentManager content;
        static ResourceCache resorce;

        /// <summary>
        /// Insets the screen by 10% on each side; at 800 by 600 the left, right, top and bottom
        /// margins are 80, 720, 60 and 540.
        /// </summary>
        public static int MarginLeft
        {
            get { return (int)(getScreenWidth() * 0.1f); }
        }

        public static int MarginRight
        {
            get { return getScreenWidth() - (int)(getScreenWidth() * 0.1f); }
        }

        public static int MarginTop
        {
            get { return (int)(getScreenHeight() * 0.1f); }
        }

        public static int MarginBottom
        {
            get { return getScreenHeight() - (int)(getScreenHeight() * 0.1f); }
        }

        /// <summary>
        /// Runs once, before any first use of the class, so getResourceCache returns the same
        /// instance for the life of the process.
        /// </summary>
        static GameHelper()
        {
            resorce = new ResourceCache();
        }

        public static void setDevice(GraphicsDevice gdevice)
        {
            device = gdevice;
        }

        public static ResourceCache getResourceCache()
        {
            return resorce;
        }

        public static int getScreenWidth()
        {
            return device.Viewport.Width;
        }

        public static int getScreenHeight()
        {

            return device.Viewport.Height;
        }

        public static GraphicsDevice getDevice()
        {
            return device; 
        }

        public static void setContentManager(ContentManager manager)
        {
            content = manager;
        }

        public static ContentManager getContentManager()
        {
            return content;
        }

        /// <summary>
        /// Fixed radius of 80 with Y held at 0; an angle of 0 gives (80, 0, 0).
        /// </summary>
        private static Vector3 RandomPointOnCircle()
        {

            double angle = (Rand.NextDouble() * Math.PI * 2);
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector3(x * 80, 0, y * 80);
        }

        private static Vector3 RandomPointOnCircle(float radius)
        {
            double angle = (Rand.NextDouble() * Math.PI * 2);
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector3(x * radius, 0, y * radius);
        }

        /// <summary>
        /// angleA is the angle from the +Y axis and angleB the turn around it, so angleA = 0 gives
        /// (0, rad, 0) whatever angleB is.
        /// </summary>
        public static Vector3 RandomPointOnSphere(float rad)
        {
            //random angle 0 - 2pi
            double angleA = (Rand.NextDouble() * Math.PI * 2);
            double angleB = (Rand.NextDouble() * Math.PI * 2);

            float x = (float)Math.Cos(angleB) * (float)Math.Sin(angleA);
            float y = (float)Math.Cos(angleA);
            float z = (float)Math.Sin(angleB) * (float)Math.Sin(angleA);


            return new Vector3(x * rad, y * rad, z * rad);
        }
    }
}
