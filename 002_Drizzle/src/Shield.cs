/*
 * A shield that, while active, absorbs raindrops that overlap it pixel by pixel and loses 5 health
 * for each one. It draws its texture through a refraction shader whose displacement map scrolls
 * over time, with alpha equal to the share of health left. It becomes not alive once health
 * reaches zero and never revives. setActive gates both update and render.
 */
using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public class Shield
    {
        private Texture2D tBackground;
        private Texture2D tDisplacement;
        private Effect eDisplaceShader;

        Sprite sShield = new Sprite();

        Vector2 vPosition;
        int iCurrentHealth;
        int iMaxHealth;

        private bool bActive;
        private bool bAlive = true;

        private Cue humSound;

        float fElapsed;

        /// <summary>
        /// The 100 health set here is only a default until initialise overwrites both values.
        /// </summary>
        public Shield()
        {
            iCurrentHealth = 100;
            iMaxHealth = iCurrentHealth;
            vPosition = Vector2.Zero;
        }

        public void initialise(Vector2 pos, int maxhealth,ExTexture texture,Texture2D displacement)
        {
            iCurrentHealth = maxhealth;
            iMaxHealth = maxhealth;
            vPosition = pos;

            tBackground = texture.texture;
            tDisplacement = displacement;

            eDisplaceShader = ContentLoader.getShader("Refraction");

            //setup sprites
            sShield.initialise(texture);
            sShield.setPosition(vPosition);
            // The pivot is at the bottom centre, matching the rectangle render builds from
            // vPosition.
            sShield.setPivot(sShield.getWidth() / 2, sShield.getHeight());
        }

        public bool isAlive() { return bAlive; }

        public void update(float time)
        {
            if (!bActive)
                return;

            fElapsed += time;

            // Scrolls the displacement map vertically by one unit every 8 seconds of active time.
            eDisplaceShader.Parameters["DisplacementScroll"].SetValue(new Vector2(0, fElapsed / 8));

            // The count is re-read each pass, and i is stepped back after a removal, so the loop
            // stays on the same index once the hit drop is gone.
            for (int i = 0; i < RainController.getRainDropCount(); i++)
            {
                if (Collision2D.PerPixelSprite(sShield, RainController.getRainDrop(i).getBackground()))
                {
                    iCurrentHealth -= 5;
                    RainController.removeRainDrop(i, true);
                    i--;
                }
            }

            if (iCurrentHealth <= 0)
                bAlive = false;
        }

        public void render()
        {
            if (!bActive)
                return;

            // This call opens its own batch with the refraction shader, so no other Begin may be
            // open on the same SpriteBatch when render is called. Non-premultiplied blending lets
            // the alpha below fade the shield directly.
            DrizzleGame.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, eDisplaceShader);
            // Texture slot 1 holds the displacement map for the shader. Slot 0 is the texture
            // passed to Draw.
            GameHelper.getDevice().Textures[1] = tDisplacement;

            Vector4 colour = Color.White.ToVector4();
            // The shield fades as it weakens. For example, at 60 of 100 health the alpha is 0.6.
            colour.W = (float)iCurrentHealth / iMaxHealth;

            DrizzleGame.spriteBatch.Draw(tBackground,
                new Rectangle((int)(vPosition.X - tBackground.Width / 2),
                    (int)(vPosition.Y - tBackground.Height),
                    tBackground.Width, tBackground.Height), new Color(colour));

            DrizzleGame.spriteBatch.End();
        }

        public bool isActive() { return bActive; }
        public void setActive(bool value) { bActive = value; }
    }
}
