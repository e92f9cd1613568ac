/*
 * A rain cloud that fades in while flashing a warning icon, then drops a fixed number of coloured
 * raindrops at a steady interval, then fades out and flags itself dead. update advances the fade
 * and the drop timer. render applies the fade as the background's alpha. Both read the inherited
 * vPosition, so initialise or setPosition must place the cloud first. Drops are handed to
 * RainController, and each drop's horizontal spread comes from the width of the bucket texture
 * matching the cloud's colour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class Cloud : PhysicsObject
    {
        #region Variables

        Sprite sBackground;
        CloudColour cCloudColour = CloudColour.Blue;
        Sprite sWarningIcon ;
        /// <summary>
        /// Drops spawned so far. When it reaches iDropLimit the cloud stops raining and begins
        /// fading out, and it never goes past the limit.
        /// </summary>
        int iDropCount = 0;
        int iDropLimit = 0;
        bool bDead;

        /// <summary>
        /// Background alpha. It starts at 0 and changes by 0.4 per second, so a full fade in or out
        /// takes 2.5 seconds.
        /// </summary>
        float fFade;
        float fElapsed;
        /// <summary>
        /// Read once at construction, so each cloud keeps the interval that was current when it was
        /// created.
        /// </summary>
        float fRainTime;

        #endregion

        public Cloud()
        {
            sBackground = new Sprite();
            sWarningIcon = new Sprite();
            fRainTime = RainController.getRainTime();
        }

        #region Functions

        public void initialise(Texture2D texture,CloudColour colour, Vector2 pos)
        {
            sBackground.initialise(texture);
            sWarningIcon.initialise(ContentLoader.getTexture("WarningIcon"));
            cCloudColour = colour;
            vPosition.X = pos.X;
            vPosition.Y = pos.Y;
            sBackground.setPosition(pos);
            sBackground.setPivot(sBackground.getWidth() / 2, sBackground.getHeight());
            sWarningIcon.setPosition(pos);
            sWarningIcon.setPivot(sWarningIcon.getWidth() / 2, sWarningIcon.getHeight());
            iDropLimit = 20;
            fMass = 1.0f;
            fWindResistance = 1.0f;
        }

        public void setPosition(Vector2 pos)
        {
            sBackground.setPosition(pos);
            base.setPosition( new Vector3(pos,0) );
        }

        public bool getDead()
        {
            return bDead;
        }

        public void update(float time)
        {
            fElapsed += time;
            // Out of drops, so fade out. The else branch marks the cloud dead on the update after
            // fFade has reached zero or below.
            if(iDropCount >= iDropLimit)
            {
                if(fFade > 0.0f)
                {
                    fFade -= 0.4f * time;
                }
                else
                {
                    bDead = true;
                }
            }
            // Drops fall only when fully faded in. fElapsed keeps counting during the fade-in, so
            // the first drop fires on the frame fFade reaches 1 if fRainTime has already passed.
            if (fElapsed >= fRainTime && fFade >= 1.0f)
            {
                switch (cCloudColour)
                {
                    case CloudColour.Red:
                        // X is offset by a random amount within about half the matching bucket
                        // texture's width either side. Y is the cloud's own position.
                        RainController.addRainDrop(new Vector2(vPosition.X + Rand.Next(-(ContentLoader.getExTexture("BucketRed").Width / 2), ContentLoader.getExTexture("BucketRed").Width / 2), vPosition.Y), new Vector2(1.0f), Color.Red);
                        break;
                    case CloudColour.Blue:
                        RainController.addRainDrop(new Vector2(vPosition.X + Rand.Next(-(ContentLoader.getExTexture("BucketBlue").Width / 2), ContentLoader.getExTexture("BucketBlue").Width / 2), vPosition.Y), new Vector2(1.0f), Color.Blue);
                        break;
                    case CloudColour.Green:
                        RainController.addRainDrop(new Vector2(vPosition.X + Rand.Next(-(ContentLoader.getExTexture("BucketGreen").Width / 2), ContentLoader.getExTexture("BucketGreen").Width / 2), vPosition.Y), new Vector2(1.0f), Color.Green);
                        break;
                    case CloudColour.Yellow:
                        RainController.addRainDrop(new Vector2(vPosition.X + Rand.Next(-(ContentLoader.getExTexture("BucketYellow").Width / 2), ContentLoader.getExTexture("BucketYellow").Width / 2), vPosition.Y), new Vector2(1.0f), Color.Yellow);
                        break;
                }
                iDropCount++;
                fElapsed = 0;
            }
            // The fade-in stops for good once the drop limit is hit, so it cannot fight the
            // fade-out above.
            if (fFade < 1.0f && iDropCount != iDropLimit)
            {
                fFade += 0.4f * time;
                Vector4 tCol = sWarningIcon.getColour().ToVector4();
                // Alpha pulses as 0.4 + 0.6·sin(4·fElapsed), which ranges from -0.2 to 1.0. Color
                // clamps the negative part to 0, so the icon briefly disappears once per cycle of
                // about 1.57 seconds.
                tCol.W = 0.4f + (float)(Math.Sin(fElapsed * 4) * 0.6f);
                sWarningIcon.setColour(new Color(tCol));
            }
        }

        public void render(SpriteBatch batch)
        {
            // Alpha and position are reapplied on every draw, so physics movement of vPosition
            // shows without calling setPosition.
            Vector4 v = sBackground.getColour().ToVector4();
            v.W = fFade;
            sBackground.setColour(new Color(v));
            sBackground.setPosition(new Vector2(vPosition.X,vPosition.Y));
            sBackground.render(batch);

            if (fFade < 1.0f && iDropCount != iDropLimit)
            {
                sWarningIcon.setPosition(new Vector2(vPosition.X, vPosition.Y));
                sWarningIcon.setScale(1.5f, 1.5f);
                sWarningIcon.render(batch);
            }
        }

        public Rectangle getBoundingBox()
        {
            return sBackground.getBoundingBox();
        }

        /// <summary>
        /// Same left, top and width as the sprite's box, with twice the height, so it reaches one
        /// cloud-height further down the screen.
        /// </summary>
        public Rectangle getExtendedBoundingBox()
        {
            return new Rectangle(sBackground.getBoundingBox().X, sBackground.getBoundingBox().Y, sBackground.getBoundingBox().Width, sBackground.getBoundingBox().Height * 2);
        }

        #endregion
    }
}
