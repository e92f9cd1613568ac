using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Glow over the bright parts of the scene drawn so far: the back buffer is read, shrunk and
    /// bright-passed into a small texture, which is stretched back over the screen with a screen blend.
    /// </summary>
    public static class Bloom
    {
        private const int iScale = 16;           // Glow texture is 1/iScale of the screen
        private const float fThreshold = 0.5f;   // Brightness below which nothing glows

        private static Color[] cScreen;
        private static Color[] cGlow;
        private static Texture2D tGlow;

        // Screen blend: scene * (1 - glow) + glow
        private static BlendState bsScreen = new BlendState { ColorSourceBlend = Blend.One, ColorDestinationBlend = Blend.InverseSourceColor, AlphaSourceBlend = Blend.Zero, AlphaDestinationBlend = Blend.One };

        public static void LoadContent()
        {
            // Runs once; later calls keep the sizes of the first back buffer.
            if (tGlow != null)
            {
                return;
            }

            GraphicsDevice device = GameHelper.getDevice();
            int width = device.PresentationParameters.BackBufferWidth;
            int height = device.PresentationParameters.BackBufferHeight;

            cScreen = new Color[width * height];
            // Integer division drops leftover edge pixels. A 1280x720 screen gives an 80x45 glow
            // texture.
            cGlow = new Color[(width / iScale) * (height / iScale)];
            tGlow = new Texture2D(device, width / iScale, height / iScale, false, SurfaceFormat.Color);
        }

        public static void Draw()
        {
            GraphicsDevice device = GameHelper.getDevice();
            int width = device.PresentationParameters.BackBufferWidth;
            // LoadContent must have run, and cScreen must match the current back buffer size.
            device.GetBackBufferData(cScreen);

            // Average each block of the screen, keeping only what is above the threshold
            for (int y = 0; y < tGlow.Height; y++)
            {
                for (int x = 0; x < tGlow.Width; x++)
                {
                    int r = 0, g = 0, b = 0;
                    for (int j = 0; j < iScale; j++)
                    {
                        for (int i = 0; i < iScale; i++)
                        {
                            Color c = cScreen[((y * iScale) + j) * width + (x * iScale) + i];
                            r += c.R;
                            g += c.G;
                            b += c.B;
                        }
                    }
                    // Each block sum is at most 255 * 256 = 65280, so it is scaled to 0 to 1
                    // first. A block averaging 0.75 glows at (0.75 - 0.5) / 0.5 = 0.5.
                    Vector3 colour = (new Vector3(r, g, b) / (255 * iScale * iScale) - new Vector3(fThreshold)) / (1 - fThreshold);
                    cGlow[y * tGlow.Width + x] = new Color(Vector3.Clamp(colour, Vector3.Zero, Vector3.One));
                }
            }
            tGlow.SetData(cGlow);

            // Stretch the glow over the screen; linear filtering blurs it
            DrizzleGame.spriteBatch.Begin(SpriteSortMode.Deferred, bsScreen, SamplerState.LinearClamp, null, null);
            DrizzleGame.spriteBatch.Draw(tGlow, new Rectangle(0, 0, width, device.PresentationParameters.BackBufferHeight), Color.White);
            DrizzleGame.spriteBatch.End();
        }
    }
}
