/*
 * A falling raindrop drawn as a tinted, scaled sprite whose pivot is its top centre. Each update
 * moves it down 240 px per second. When it leaves the screen sideways or upward, or its bottom
 * passes the bottom margin, it starts splashing: it applies a 20-point eco deduction and adds a
 * score of -20 at its position. It stops drawing from then on and is marked dead on the following
 * update.
 */
using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
	public class RainDrop : PhysicsObject
	{
        Sprite sBackground;

        Vector2 vScale, vRotation;
        Color cRenderColour;

		bool bDead, bSplashing;

        public RainDrop()
        {
            sBackground = new Sprite();

            cRenderColour = new Color();
            vScale = Vector2.One;
            vRotation = Vector2.Zero;
        }
        public void initialise(ExTexture texture, Color colour, Vector2 pos, Vector2 size)
        {
			sBackground.initialise(texture);
			sBackground.setPivot(sBackground.getWidth() / 2, 0);

			cRenderColour = colour;

			vPosition.X = pos.X;
			vPosition.Y = pos.Y;
            vScale = size;

			fMass = 2;
			fWindResistance = 0.3f;
		}

		/// <summary>
		/// Returns if the Rain Drop has been destroyed.
		/// </summary>
		public bool getDead() { return bDead; }

		/// <summary>
		/// Sets the Rain Drop to be destroyed.
		/// </summary>
		public void setDead(bool dead) { bDead = dead; }

        public Sprite getBackground() { return sBackground; }
        public Color getDropColor() { return cRenderColour; }
        public void update(float time)
        {
            // The fall is applied before the bounds check, and it keeps running while splashing.
            vPosition.Y += 240 * time;

            if (!bSplashing)
            {
                // A position above y 0 also counts as out of bounds, so a drop placed above the
                // top edge splashes on its first update.
                if(vPosition.X > GameHelper.getScreenWidth() ||
                    vPosition.X < 0 ||
                    vPosition.Y + sBackground.getHeight() > GameHelper.MarginBottom ||
                        vPosition.Y < 0)
                {
				    bSplashing = true;
					PlayerController.modifyEcoDeductions(20);
					ScoreController.addScore(
						new Vector2(vPosition.X, vPosition.Y),
						-20, true);
				}
            } else bDead = true;
        }
        public void render(SpriteBatch batch)
        {
            // Nothing is drawn once splashing has begun, so the drop vanishes on the same frame it
            // hits.
            if(!bSplashing)
            {
               sBackground.setPosition(new Vector2(vPosition.X, vPosition.Y));
               sBackground.setScale(vScale);
               sBackground.setColour(cRenderColour);
               sBackground.render(batch);
            }
        }
	}
}
