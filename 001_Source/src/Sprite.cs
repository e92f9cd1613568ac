/*
 * Holds a 2D texture's draw state (position, scale, rotation, pivot, tint, flip effect) and draws
 * it with its own SpriteBatch Begin/End pair. initialise must succeed before any drawing, because
 * render does nothing while no texture is set. The ExTexture overload also keeps the colour and
 * alpha arrays that ExTexture carries, for callers to use elsewhere. Width, height and bounding
 * box come from the stored texture size scaled by the current scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
namespace SynoRel
{
	public class Sprite
	{
		protected Vector2 vPosition;
		protected Vector2 vScale;
		protected Vector2 vPivot;

		protected float fRotation;

		protected Texture2D tSource;
		protected int iWidth;
		protected int iHeight;
		protected Color cTint;

		protected SpriteEffects effect;

		public Color[] colourData;

		public float[] alphaData;
		public Sprite()
		{
			this.fRotation = 0.0f;
			this.vPosition = Vector2.Zero;
			this.vScale = Vector2.One;
			this.tSource = null;
			this.cTint = Color.White;
			this.vPivot = Vector2.Zero;
			this.effect = SpriteEffects.None;
		}
		/// <summary>
		/// A null image leaves any earlier texture and size untouched.
		/// </summary>
		public void initialise(Texture2D image)
		{
			if (image != null)
			{
				tSource = image;
			}
			else
				return;
			this.iWidth = tSource.Width;
			this.iHeight = tSource.Height;
		}
		public void initialise(ExTexture image)
		{
			if (image != null)
			{
				this.tSource = image.texture;
			}
			else
				return;
			this.iWidth = tSource.Width;
			this.iHeight = tSource.Height;
			// Array references are taken from the ExTexture as they are; no new arrays are
			// allocated.
			this.colourData = image.colourData;
			this.alphaData = image.alphaData;
		}
		public float[] getAlphaData()
		{
			return this.alphaData;
		}
		public Color[] getColourData()
		{
			return this.colourData;
		}
		public void setEffect(SpriteEffects sEffect)
		{
			effect = sEffect;
		}
		public SpriteEffects getEffect()
		{
			return effect;
		}
		public void setPosition(Vector2 pos)
		{
			this.vPosition = pos;
		}
		public void setPosition(int x, int y)
		{
			this.vPosition.X = x;
			this.vPosition.Y = y;
		}
		public void setPosition(float x, float y)
		{
			this.vPosition.X = x;
			this.vPosition.Y = y;
		}
		public void setRotation(float rot)
		{
			this.fRotation = rot;
		}
		public void setScale(Vector2 scale)
		{
			this.vScale = scale;
		}
		public void setScale(float x, float y)
		{
			this.vScale.X = x;
			this.vScale.Y = y;
		}
		public void setColour(Color colour)
		{
			this.cTint = colour;
		}
		public void setPivot(Vector2 pivot)
		{
			this.vPivot = pivot;
		}
		public void setPivot(int x, int y)
		{
			this.vPivot.X = x;
			this.vPivot.Y = y;
		}

		public Vector2 getPosition()
		{
			return this.vPosition;
		}
		public float getRotation()
		{
			return this.fRotation;
		}
		public Vector2 getScale()
		{
			return this.vScale;
		}
		/// <summary>
		/// Truncates toward zero: a width of 64 at scale 1.5 gives 96, and at scale 0.3 gives 19.
		/// </summary>
		public int getWidth()
		{
			return (int)(iWidth * vScale.X);
		}
		public int getHeight()
		{
			return (int)(iHeight * vScale.Y);
		}
		public Color getColour()
		{
			return this.cTint;
		}
		public Texture2D getSource()
		{
			return this.tSource;
		}
		/// <summary>
		/// The top-left corner is the position minus the pivot, ignoring rotation. A 32x32 sprite
		/// at (100,50) with pivot (16,16) and scale 1 gives (84,34,32,32).
		/// </summary>
		public Rectangle getBoundingBox()
		{
			return new Rectangle((int)(this.vPosition.X - this.vPivot.X), (int)(this.vPosition.Y - this.vPivot.Y), this.getWidth(), this.getHeight());
		}
		public Vector2 getPivot()
		{
			return this.vPivot;
		}
		/// <summary>
		/// Opens and closes its own batch, so it cannot be called between another Begin and End on
		/// the same batch. NonPremultiplied blending treats the texture's alpha as straight alpha.
		/// </summary>
		public void render(SpriteBatch batch)
		{
			if (tSource == null)
				return;
			batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
				switch (effect)
				{
					// Mirroring the origin keeps the pivot on the same texel after the flip: with
					// a width of 64 and pivot X of 10, the origin becomes 54. Combined flip flags
					// fall through to the default case.
					case SpriteEffects.FlipHorizontally:
						batch.Draw(tSource, this.vPosition, null, this.cTint, this.fRotation, new Vector2(tSource.Width - this.vPivot.X, vPivot.Y), vScale, effect, 0.0f);
						break;
					case SpriteEffects.FlipVertically:
						batch.Draw(tSource, this.vPosition, null, this.cTint, this.fRotation, new Vector2(vPivot.X, tSource.Height - vPivot.Y), vScale, effect, 0.0f);
						break;
					default:
						batch.Draw(tSource, this.vPosition, null, this.cTint, this.fRotation, this.vPivot, this.vScale, effect, 0.0f);
						break;
				}
			batch.End();
		}
		/// <summary>
		/// The destination is shifted by the difference between the full texture and the source
		/// rectangle, and sized to the scaled source. A 128x64 texture with a 32x32 source at
		/// (10,10) is drawn at (106,42). Here the origin is measured in source-rectangle units, so
		/// flips mirror against source.Width or source.Height.
		/// </summary>
		public void render(SpriteBatch batch, Rectangle source)
		{
			if (tSource == null)
				return;
			batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			switch (effect)
			{
				case SpriteEffects.FlipHorizontally:
					batch.Draw(tSource, new Rectangle((int)vPosition.X + (tSource.Width - source.Width), (int)vPosition.Y + (tSource.Height - source.Height), (int)(source.Width * vScale.X), (int)(source.Height * vScale.Y)), source, this.cTint, this.fRotation, new Vector2(source.Width - this.vPivot.X, vPivot.Y), effect, 0.0f);
					break;
				case SpriteEffects.FlipVertically:
					batch.Draw(tSource, new Rectangle((int)vPosition.X + (tSource.Width - source.Width), (int)vPosition.Y + (tSource.Height - source.Height), (int)(source.Width * vScale.X), (int)(source.Height * vScale.Y)), source, this.cTint, this.fRotation, new Vector2(vPivot.X, source.Height - vPivot.Y), effect, 0.0f);
					break;
				default:
					batch.Draw(tSource, new Rectangle((int)vPosition.X + (tSource.Width - source.Width), (int)vPosition.Y + (tSource.Height - source.Height), (int)(source.Width * vScale.X), (int)(source.Height * vScale.Y)), source, this.cTint, this.fRotation, this.vPivot, effect, 0.0f);
					break;
			}
			batch.End();
		}
	}
}
