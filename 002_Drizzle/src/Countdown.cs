/*
 * Shows a fixed countdown of four centred images over five seconds of accumulated time. update
 * adds each frame's time to one shared elapsed counter, fades the image for the current one-second
 * slot and raises the done flag at five seconds, while render draws the image for the same slot.
 * Callers run initialise to load and centre the images, then call update and render every frame
 * and poll isDone. reset rewinds the counter for another run.
 */
using SynoRel;
using Microsoft.Xna.Framework;

namespace Drizzle_Xbox_360
{
    public static class Countdown
    {
        private static Sprite s3;
        private static Sprite s2;
        private static Sprite s1;
        private static Sprite sGo;

        /// <summary>
        /// Seconds accumulated by update. Both update and render use it to choose the current slot,
        /// and only reset clears it.
        /// </summary>
        private static float fElapsed = 0f;
        /// <summary>
        /// Set by update once the elapsed time reaches five seconds, and read by isDone.
        /// </summary>
        private static bool bFinished = false;

        /// <summary>
        /// Creates the four sprite objects once per program run; initialise attaches their textures
        /// later.
        /// </summary>
        static Countdown()
        {
            s3 = new Sprite();
            s2 = new Sprite();
            s1 = new Sprite();
            sGo = new Sprite();
        }

        /// <summary>
        /// Clears the done flag, loads each texture and centres each sprite on the screen using its
        /// own size, so images of different sizes share one centre. The elapsed counter is left as
        /// it is; reset is what clears it.
        /// </summary>
        public static void initialise()
        {
            bFinished = false;

            s3.initialise(ContentLoader.getTexture("Countdown3"));
            s2.initialise(ContentLoader.getTexture("Countdown2"));
            s1.initialise(ContentLoader.getTexture("Countdown1"));
            sGo.initialise(ContentLoader.getTexture("CountdownGo"));

            s3.setPosition(GameHelper.getScreenWidth() / 2 - s3.getWidth() / 2, GameHelper.getScreenHeight() / 2 - s3.getHeight() / 2);
            s2.setPosition(GameHelper.getScreenWidth() / 2 - s2.getWidth() / 2, GameHelper.getScreenHeight() / 2 - s2.getHeight() / 2);
            s1.setPosition(GameHelper.getScreenWidth() / 2 - s1.getWidth() / 2, GameHelper.getScreenHeight() / 2 - s1.getHeight() / 2);
            sGo.setPosition(GameHelper.getScreenWidth() / 2 - sGo.getWidth() / 2, GameHelper.getScreenHeight() / 2 - sGo.getHeight() / 2);
        }

        public static void update(float time)
        {
            // Each slot is one second wide. The first image is drawn from zero seconds but only
            // starts fading after one second.
            fElapsed += time;

            if (fElapsed < 2f && fElapsed > 1f)
            {
                // The fractional part of the time drives the fade: at 1.5 seconds alpha is 1.25 -
                // 0.5 = 0.75, and near the end of the slot it approaches 0.25.
                float alpha = 1.25f - (fElapsed % 1);
                Vector4 newColour = new Vector4(1f, 1f, 1f, alpha);
                s3.setColour(new Microsoft.Xna.Framework.Color(newColour));
            }
            else if (fElapsed < 3f && fElapsed > 2f)
            {
                float alpha = 1.25f - (fElapsed % 1);
                Vector4 newColour = new Vector4(1f, 1f, 1f, alpha);
                s2.setColour(new Microsoft.Xna.Framework.Color(newColour));
            }
            else if (fElapsed < 4f && fElapsed > 3f)
            {
                float alpha = 1.25f - (fElapsed % 1);
                Vector4 newColour = new Vector4(1f, 1f, 1f, alpha);
                s1.setColour(new Microsoft.Xna.Framework.Color(newColour));
            }
            else if (fElapsed < 5f && fElapsed > 4f)
            {
                float alpha = 1.25f - (fElapsed % 1);
                Vector4 newColour = new Vector4(1f, 1f, 1f, alpha);
                sGo.setColour(new Microsoft.Xna.Framework.Color(newColour));
            }
            else if (fElapsed >= 5f)
            {
                // From five seconds on no image is faded or drawn, and isDone reports true.
                bFinished = true;
            }
        }

        public static void render()
        {
            // Follows the same slots as update, except that the first image is drawn for the whole
            // of the first two seconds.
            if (fElapsed < 2f)
            {
                s3.render(DrizzleGame.spriteBatch);
            }
            else if (fElapsed < 3f && fElapsed > 2f)
            {
                s2.render(DrizzleGame.spriteBatch);
            }
            else if (fElapsed < 4f && fElapsed > 3f)
            {
                s1.render(DrizzleGame.spriteBatch);
            }
            else if (fElapsed < 5f && fElapsed > 4f)
            {
                sGo.render(DrizzleGame.spriteBatch);
            }
        }

        public static bool isDone()
        {
            return bFinished;
        }

        public static void reset()
        {
            fElapsed = 0f;
            bFinished = false;
        }
    }
}
