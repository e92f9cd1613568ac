/*
 * Checks SynoRel's 2D collision helpers, a storage container round trip, and the content loader's
 * queue-then-load flow. The collision and content tests run inside GameHost.Run because they need
 * the graphics device from GameHost.Game. halfTexture builds the shared pixel pattern, and sprite
 * wraps it in an ExTexture and a Sprite placed at a given position.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using SynoRel;
using Xunit;

namespace Drizzle.Tests
{
    public class SynoRelTests
    {
        // A 4x4 texture whose left half is opaque and right half transparent.
        static Texture2D halfTexture()
        {
            Texture2D texture = new Texture2D(GameHost.Game.GraphicsDevice, 4, 4);
            Color[] data = new Color[16];
            for (int i = 0; i < 16; i++)
                data[i] = i % 4 < 2 ? Color.White : Color.Transparent;
            texture.SetData(data);
            return texture;
        }

        static Sprite sprite(Texture2D texture, int x, int y)
        {
            ExTexture ex = new ExTexture();
            ex.initialise(texture, false, true);
            Sprite s = new Sprite();
            s.initialise(ex);
            s.setPosition(x, y);
            return s;
        }

        [Fact]
        public void Collision2DTellsBoxesAndPixelsApart()
        {
            GameHost.Run(() =>
            {
                Texture2D texture = halfTexture();
                Sprite a = sprite(texture, 0, 0);

                // Sprite a covers x 0 to 3 and this one covers x 10 to 13, so neither the box test
                // nor the pixel test finds a hit.
                Assert.False(Collision2D.SpriteCollision(a, sprite(texture, 10, 0)));
                Assert.False(Collision2D.PerPixelSprite(a, sprite(texture, 10, 0)));
                // boxes overlap on a's transparent half only
                Assert.True(Collision2D.SpriteCollision(a, sprite(texture, 2, 0)));
                // B's opaque columns 0 and 1 land on a's transparent columns 2 and 3, so no pixel
                // is opaque in both sprites.
                Assert.False(Collision2D.PerPixelSprite(a, sprite(texture, 2, 0)));
                // a's opaque half meets b's opaque half
                Assert.True(Collision2D.PerPixelSprite(a, sprite(texture, 1, 1)));
                // the alpha-limited check reads a flipped sprite as it is drawn: b's opaque half is then on its right
                Sprite flipped = sprite(texture, -2, 0);
                // Unflipped, b's opaque columns would sit at x -2 and -1, outside a, so the hit on
                // the next line depends on the flip being applied.
                flipped.setEffect(SpriteEffects.FlipHorizontally);
                Assert.True(Collision2D.PerPixelSprite(a, flipped, 70));
                // The boxes share the single pixel at (3, 3).
                Assert.True(Collision2D.BoundingBoxCollision(new Rectangle(0, 0, 4, 4), new Rectangle(3, 3, 4, 4)));
                Assert.False(Collision2D.PointInBox(new Vector2(5, 5), new Rectangle(0, 0, 4, 4)));
            });
        }

        [Fact]
        public void StorageContainerKeepsFilesBetweenOpenings()
        {
            StorageContainer container = new StorageDevice().OpenContainer("DrizzleTests");
            string file = Path.Combine(container.Path, "round.xml");
            File.WriteAllText(file, "<PlayerData />");
            // The first container is disposed before reopening, so the read below goes through a
            // new opening.
            container.Dispose();

            container = new StorageDevice().OpenContainer("DrizzleTests");
            Assert.Equal("<PlayerData />", File.ReadAllText(Path.Combine(container.Path, "round.xml")));
            container.Dispose();
        }

        [Fact]
        public void ContentLoaderLoadsQueuedAssetsAndFindsThemById()
        {
            GameHost.Run(() =>
            {
                string root = Path.Combine(AppContext.BaseDirectory, "TestContent");
                Directory.CreateDirectory(root);
                // The PNG is written under the directory that the ContentManager below uses as its
                // root.
                using (FileStream png = File.Create(Path.Combine(root, "half.png")))
                    halfTexture().SaveAsPng(png, 4, 4);

                // The file name "half" is queued under the id "Half", and later lookups use that
                // id.
                ContentLoader.addTexture("half", "Half");
                Assert.True(ContentLoader.totalLoadedPercent() < 1);
                ContentLoader.load(new ContentManager(GameHost.Game.Services, "TestContent"));

                Assert.Equal(1, ContentLoader.totalLoadedPercent());
                Assert.Equal(4, ContentLoader.getTexture("Half").Width);
                // An id that was never queued gives null.
                Assert.Null(ContentLoader.getTexture("Missing"));
            });
        }
    }
}
