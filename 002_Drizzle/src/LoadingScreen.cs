/*
 * Draws a full-screen loading display: a background, a bar stretched in proportion to
 * ContentLoader.totalLoadedPercent(), two cogs turning at its ends and a centred percentage line.
 * initialise must run once before render, after DrizzleGame.sLargeFont is loaded and while the
 * content manager is available. The visibility flag is the only thing that gates drawing, so the
 * caller shows it, calls render each frame while loading and hides it afterwards.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public static class LoadingScreen
    {
        static private Sprite sBackground = new Sprite();

        static private Sprite sBar = new Sprite();

        static private Sprite sCog1 = new Sprite();

        static private Sprite sCog2 = new Sprite();

        static private bool bVisible = false;

        static private ExString percent = new ExString();

        static public void initialise()
        {
            sBackground.initialise( GameHelper.getContentManager().Load<Texture2D>( @"Sprites\Menu\LoadingScreen\background" ) );

            sBar.initialise( GameHelper.getContentManager().Load<Texture2D>( @"Sprites\Menu\LoadingScreen\loadbar" ) );
            // The bar is centred horizontally, with its top edge 25 pixels above the screen's
            // vertical middle.
            sBar.setPosition( (GameHelper.getScreenWidth()/ 2) - (sBar.getWidth() / 2), (GameHelper.getScreenHeight() / 2) - 25);

            sCog1.initialise( GameHelper.getContentManager().Load<Texture2D>( @"Sprites\Menu\LoadingScreen\loadingcog" ) );
            // Pivoting on the centre makes the cog spin in place rather than swing about a corner.
            sCog1.setPivot(sCog1.getWidth() / 2, sCog1.getHeight() / 2);
            // The cogs are placed from the bar's position, so the bar must be positioned before
            // them.
            sCog1.setPosition(sBar.getPosition().X - sCog1.getWidth() / 2, (GameHelper.getScreenHeight() / 2) - 15);

            sCog2.initialise( GameHelper.getContentManager().Load<Texture2D>( @"Sprites\Menu\LoadingScreen\loadingcog" ) );
            sCog2.setPivot(sCog2.getWidth() / 2, sCog2.getHeight() / 2);
            // The second cog sits beyond the bar's right end, mirroring the first cog on the left.
            sCog2.setPosition(sBar.getPosition().X + (sBar.getWidth() + sCog2.getWidth() / 2), (GameHelper.getScreenHeight() / 2) - 15);

            percent.initialise( DrizzleGame.sLargeFont, Microsoft.Xna.Framework.Color.Black );
            percent.setAlignment( StringAlignment.Center );
        }

        /// <summary>
        /// setVisible/show/hide and getVisible/isVisible all read or write the same flag.
        /// </summary>
        static public void setVisible( bool visible )
        {
            bVisible = visible;
        }

        static public bool getVisible()
        {
            return bVisible;
        }

        static public void show()
        {
            bVisible = true;
        }

        static public void hide()
        {
            bVisible = false;
        }

        static public bool isVisible()
        {
            return bVisible;
        }

        static public void render()
        {
            if ( bVisible )
            {
                // Clears to white before drawing the background, so nothing from the previous
                // frame shows through.
                GameHelper.getDevice().Clear(Microsoft.Xna.Framework.Color.White);

                sBackground.render(DrizzleGame.spriteBatch);
                // The cogs turn by a fixed two degrees each time render is called, not by elapsed
                // time, so their speed follows the frame rate.
                sCog1.setRotation(sCog1.getRotation() + MathHelper.ToRadians(2));
                sCog2.setRotation(sCog2.getRotation() + MathHelper.ToRadians(2));
                // The load fraction is used directly as the horizontal scale, so 0.5 draws the bar
                // at half its texture width.
                sBar.setScale(ContentLoader.totalLoadedPercent(), 1.0f);
                sBar.render(DrizzleGame.spriteBatch);
                sCog1.render(DrizzleGame.spriteBatch);
                sCog2.render(DrizzleGame.spriteBatch);

                // The fraction is truncated, not rounded, to a whole percent: 0.456 becomes 45.6
                // and then 45.
                percent.setText(String.Format(Localization.Strings.LoadPercent, ((int)(ContentLoader.totalLoadedPercent() * 100.0f)).ToString()));
                percent.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.getScreenHeight() / 2 + 20);
                percent.renderFull(DrizzleGame.spriteBatch);
            }
        }
    }
}
