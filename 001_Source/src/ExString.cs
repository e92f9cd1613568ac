/*
 * Draws multi-line text through a SpriteBatch with per-line alignment, a drop shadow, rotation,
 * scale, sprite effects, an optional fit-to-size scale, and small textures drawn in place of
 * registered tag strings. setText splits the text on newline characters into sLines, swaps each
 * registered tag for three spaces while recording its line and character index, then optionally
 * picks a uniform scale, and updateAllignment builds one draw origin per line. render draws a
 * shadow pass, a text pass and then the tag textures from that cached state, so initialise must
 * run before setText, and setText before render draws anything. Tag textures are registered for
 * all instances through the static addButton, while each instance keeps its own recorded
 * positions. The static render overloads build a throwaway instance, apply the given options, set
 * the text last and draw it inside their own Begin and End.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SynoRel
{
	/// <summary>
	/// Settings persist on an instance until changed; most derived state (lines, origins, tag
	/// positions, auto-scale) is recomputed only by setText, setAutoScale, setFont or setAlignment,
	/// not by the other setters.
	/// </summary>
	public class ExString
	{
		#region IVariables
		/// <summary>
		/// Used for every measurement, so initialise must set it before setText, setFont or
		/// setAutoScale touch the text.
		/// </summary>
		private SpriteFont font;
		private Color colour;
		private Vector2 vPosition;
		private Vector2 vScale;
		private float fRotation;
		private SpriteEffects effects;
		/// <summary>
		/// Read only by updateAllignment; setAlignment rebuilds the origins of the current lines as
		/// soon as it changes.
		/// </summary>
		private StringAlignment allignment;
		/// <summary>
		/// The text exactly as passed to setText, tags included; getText returns this, and every
		/// re-parse starts from it rather than from sLines.
		/// </summary>
		private string sText;
		/// <summary>
		/// The split lines after tag replacement, so they can differ from sText; null until setText
		/// or setAutoScale first runs, and render and updateAllignment do nothing while it is null.
		/// </summary>
		private string[] sLines;
		/// <summary>
		/// One origin per entry of sLines, in unscaled font pixels, passed as the DrawString
		/// origin; render indexes it by line, so it has to be rebuilt whenever sLines changes.
		/// </summary>
		private List<Vector2> vLineOrigins = new List<Vector2>();
		/// <summary>
		/// Target width and height the text is shrunk to fit; Vector2.Zero switches fitting off.
		/// </summary>
		private Vector2 vAutoScale;
		/// <summary>
		/// Screen-space shadow offset; Vector2.Zero makes render skip the shadow pass entirely.
		/// </summary>
		private Vector2 vShadow = new Vector2();
		private Color shadowColour = new Color();
		/// <summary>
		/// Kept in step with buttonTag: entry o of one list belongs with entry o of the other, and
		/// with buttonLocations[o] of each instance.
		/// </summary>
		private static List<Texture2D> buttonTextures = new List<Texture2D>();
		private static List<string> buttonTag = new List<string>();		
		/// <summary>
		/// One list per tag registered when this instance was built, in registration order, holding
		/// where that tag was found in the current lines.
		/// </summary>
		private List<List<ExStringButton>> buttonLocations = new List<List<ExStringButton>>();
		#endregion
		/// <summary>
		/// Adds a texture and the tag text it replaces. Only instances constructed afterwards get a
		/// location list for it, since the constructor sizes buttonLocations from the count at that
		/// moment and later loops use that size.
		/// </summary>
		public static void addButton(Texture2D texture, string tag)
		{
			buttonTextures.Add(texture);
			buttonTag.Add(tag);
		}
		public ExString()
		{
			// Shadow starts on at a one-pixel down-right offset in black; initialise does not
			// reset it, so text is shadowed unless setShadow turns it off.
			vShadow = new Vector2(1.0f,1.0f);
			shadowColour = Color.Black;

			//button stuff
			for(int i=0; i<buttonTextures.Count; ++i)
			{
				// Sized from the static tag list now, so it matches buttonTag and buttonTextures
				// by index for every tag registered before this constructor ran.
				buttonLocations.Add(new List<ExStringButton>());
			}
		}
		/// <summary>
		/// Measures the replaced lines joined back with newlines, so each tag counts as three
		/// spaces, then applies the scale; before any text is set it measures sText instead.
		/// Rotation is not taken into account.
		/// </summary>
		public Vector2 getSize()
		{
			return font.MeasureString(sLines == null ? sText : string.Join("\n", sLines)) * vScale;
		}
		public float getHeight()
		{
			return getSize().Y;
		}
		public float getWidth()
		{
			return getSize().X;
		}
		/// <summary>
		/// Resets everything except the shadow settings and tag lists; it does not clear sLines, so
		/// lines from earlier text still render until setText runs again.
		/// </summary>
		public void initialise(SpriteFont spriteFont, Color color)
		{
			font = spriteFont;
			colour = color;
			vPosition = Vector2.Zero;
			vScale = Vector2.One;
			fRotation = 0.0f;
			effects = SpriteEffects.None;
			sText = "";
			allignment = StringAlignment.Left;
			// Zero leaves auto-scale off, so setText keeps whatever scale was set.
			vAutoScale = Vector2.Zero;
		}
		public void setPosition(float x, float y)
		{
			vPosition = new Vector2(x, y);
		}
		public void setPosition(Vector2 position)
		{
			vPosition = position;
		}
		public Vector2 getPosition()
		{
			return vPosition;
		}
		public void setFont(SpriteFont spriteFont)
		{
			font = spriteFont;
			// Rebuilds origins for the new font, but auto-scale and tag positions are recomputed
			// only on the next setText or setAutoScale.
			updateAllignment();
		}
		public SpriteFont getFont()
		{
			return font;
		}
		public void setColour(Color color)
		{
			colour = color;
		}
		public Color getColour()
		{
			return colour;
		}
		/// <summary>
		/// While vAutoScale is non-zero, the next setText or setAutoScale overwrites this value.
		/// </summary>
		public void setScale(float scale)
		{
			vScale = Vector2.One * scale;
		}
		public void setScale(Vector2 scale)
		{
			vScale = scale;
		}
		public Vector2 getScale()
		{
			return vScale;
		}
		/// <summary>
		/// True restores the one-pixel offset and also resets the colour to black; false only
		/// zeroes the offset, keeping the colour for a later setShadow(Vector2).
		/// </summary>
		public void setShadow(bool flag)
		{
			if(flag)
			{
				vShadow = new Vector2(1, 1);
				shadowColour = Color.Black;
			}
			else
			{
				vShadow = Vector2.Zero;
			}
		}
		public void setShadow(Vector2 shadow, Color shadColour)
		{
			vShadow = shadow;
			shadowColour = shadColour;
		}
		public void setShadow(Vector2 shadow)
		{
			vShadow = shadow;
		}
		public void setShadow(Color shadColour)
		{
			shadowColour = shadColour;
		}
		public Vector2 getShadow()
		{
			return vShadow;
		}
		public Color getShadowColour()
		{
			return shadowColour;
		}
		/// <summary>
		/// Radians, as DrawString and Matrix.CreateRotationZ take them; in render it turns each
		/// line about its own origin and also turns the direction the lines stack in.
		/// </summary>
		public void setRotation(float rotation)
		{
			fRotation = rotation;
		}
		public float getRotation()
		{
			return fRotation;
		}
		public void setEffect(SpriteEffects effect)
		{
			effects = effect;
		}
		public SpriteEffects getEffect()
		{
			return effects;
		}
		/// <summary>
		/// Order matters: updateButtons splits the text, replaces tags and may change the scale,
		/// and updateAllignment then measures those replaced lines to build the origins.
		/// </summary>
		public void setText(string text)
		{
			sText = text;
			updateButtons();
			updateAllignment();
		}
		/// <summary>
		/// Builds one origin per line. Left, Center and Right move the origin to 0, half or all of
		/// that line's width, so the position marks the left edge, centre or right edge of each
		/// line. Middle centres horizontally and also centres the whole block vertically, using the
		/// height of "|y" as the line height.
		/// </summary>
		private void updateAllignment()
		{
			if(sLines != null)
			{
				vLineOrigins.Clear();
				for(int i=0; i<sLines.Length; ++i)
				{
					switch (allignment)
					{
					case StringAlignment.Left:
						vLineOrigins.Add(Vector2.Zero);
						break;
					case StringAlignment.Center:
						vLineOrigins.Add(new Vector2(font.MeasureString(sLines[i]).X/2, 0));
						break;
					case StringAlignment.Right:
						vLineOrigins.Add(new Vector2(font.MeasureString(sLines[i]).X, 0));
						break;
						case StringAlignment.Middle:
						// Tests whether the line count is odd. Three lines: 1.5 % 1 = 0.5; four
						// lines: 2.0 % 2 = 0. One line gives 0.5 % 0, which is NaN in floating
						// point, unequal to zero, and so also takes the odd branch.
						float rem = sLines.Length/2.0f % (sLines.Length/2);
						if(rem != 0)
						{
						// Odd count: the origin sits half a line below the middle line's top. For
						// three lines of height 20 the origin Y is 20*1 + 10 = 30, the centre of
						// the 60-pixel block; every line shares this Y because render spaces the
						// lines below it.
						vLineOrigins.Add(new Vector2(font.MeasureString(sLines[i]).X/2, font.MeasureString("|y").Y*(sLines.Length/2) + font.MeasureString("|y").Y/2));
						}
						else
						{
						// Even count: four lines of height 20 give origin Y 20*2 = 40, half of the
						// 80-pixel block.
						vLineOrigins.Add(new Vector2(font.MeasureString(sLines[i]).X/2, font.MeasureString("|y").Y*(sLines.Length/2)));
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds sLines from sText, finds every registered tag and, when auto-scale is on, sets
		/// the scale. It always starts from sText, so repeated calls give the same lines and
		/// positions.
		/// </summary>
		private void updateButtons()
		{
			//button stuff
			sLines = sText.Split("\n".ToCharArray());
			// Positions from the previous text are dropped before the new lines are scanned.
			for(int i=0; i<buttonLocations.Count; ++i)
			{
				buttonLocations[i].Clear();
			}
			// Tags are handled line by line and, within a line, in registration order; parseButton
			// rewrites sLines in place, so later tags search the already-replaced line.
			for(int i=0; i<sLines.Length; ++i)
			{
				for(int o=0; o<buttonLocations.Count; ++o)
				{
					parseButton(sLines, i, buttonLocations[o], buttonTag[o]);
				}
			}
			//end of button stuff
			if(vAutoScale != Vector2.Zero)
			{
				// Fits the block into vAutoScale: the widest line, and the tallest line times the
				// line count, give the block size, which is divided by the target. Example: widest
				// 400, tallest 30, two lines give (400, 60); a target of (200, 100) gives ratios
				// (2, 0.6), the larger is 2, so the scale becomes 0.5.
				Vector2 maxSize = Vector2.Zero;

				for(int i=0; i<sLines.Length; ++i) //for each string
				{
					// Lines are measured after tag replacement, so each tag counts as three
					// spaces.
					Vector2 stringSize = font.MeasureString(sLines[i]);
					if(stringSize.X > maxSize.X)
					{
						maxSize.X = stringSize.X;
					}
					if(stringSize.Y > maxSize.Y)
					{
						maxSize.Y = stringSize.Y;
					}
				}
				maxSize.Y *= sLines.Length; //the lines stand one under the other
				maxSize /= vAutoScale; //where if maxsize = max width/height you want you divide by 1
				float scale;
				// The larger ratio decides, so both dimensions fit with one uniform scale.
				if(maxSize.X > maxSize.Y)
				{
					scale = maxSize.X;
				}
				else
				{
					scale = maxSize.Y;
				}
				// Only shrinks: text already within the target is drawn at scale 1, never
				// enlarged.
				if(scale > 1)
				{
					setScale(1.0f/scale);
				}
				else
				{
					setScale(1.0f);
				}
			}
		}
		/// <summary>
		/// Re-parses and re-aligns the current text at once so the new scale applies; needs a font
		/// and a non-null sText, which initialise provides.
		/// </summary>
		public void setAutoScale(Vector2 value)
		{
			vAutoScale = value;
			updateButtons();
			updateAllignment(); 
		}
		public void setAutoScale(float x, float y)
		{
			vAutoScale = new Vector2(x, y);
			updateButtons();
			updateAllignment();
		}
		public Vector2 getAutoScale()
		{
			return vAutoScale;
		}
		/// <summary>
		/// Replaces each occurrence of searchTag on the given line with three spaces, the gap a
		/// texture later fills, recording its line and character index. Each search starts again
		/// from the beginning of the line, so occurrences are recorded left to right.
		/// </summary>
		private void parseButton(string[] lines, int lineIndex, List<ExStringButton> buttonList, string searchTag)
		{
			while(lines[lineIndex].Contains(searchTag))
			{
				ExStringButton newbutton = new ExStringButton();
				
				newbutton.Index = lines[lineIndex].IndexOf(searchTag);
				newbutton.Line = lineIndex;

				buttonList.Add(newbutton);
				
				lines[lineIndex] = lines[lineIndex].Remove(newbutton.Index, searchTag.Length);
				// The three spaces keep a gap whose measured width renderButtons uses as the
				// texture width.
				lines[lineIndex] = lines[lineIndex].Insert(newbutton.Index, "   ");

				//tags found before on this line and after this one move with the shorter or longer text
				for(int o=0; o<buttonLocations.Count; ++o)
				{
					foreach(ExStringButton button in buttonLocations[o])
					{
						// Only buttons already recorded on this line and lying right of the new
						// one shift, by the tag length minus three. Example: tags "[OK]" then
						// "[CANCEL]" in "[CANCEL] [OK]": [OK] is recorded at 9, then replacing
						// [CANCEL] at 0 shortens the line by five, so [OK] moves to 9 - 5 = 4.
						if(button.Line == lineIndex && button.Index > newbutton.Index)
						{
							button.Index -= searchTag.Length - 3;
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the text with tags intact, not the replaced lines that are drawn.
		/// </summary>
		public string getText()
		{
			return sText;
		}
		/// <summary>
		/// Takes effect at once if text is already set; otherwise setText builds the origins later.
		/// </summary>
		public void setAlignment(StringAlignment alignment)
		{
			allignment = alignment;
			updateAllignment();
		}
		public StringAlignment getAlignment()
		{
			return allignment;
		}
		/// <summary>
		/// Draws into a batch the caller has already begun. Nothing is drawn until text is set.
		/// Shadow lines go first so the main text covers them.
		/// </summary>
		public void render(SpriteBatch spriteBatch)
		{
			if(sLines != null)
			{
				if(vShadow != Vector2.Zero)
				{
					for (int i=0; i<sLines.Length; ++i)
					{
						// Each line sits below the previous one by the "|y" height times the
						// vertical scale, and that offset is rotated so lines stack along the
						// rotated text; the shadow offset is added after rotation, so it stays
						// fixed in screen space.
						spriteBatch.DrawString(font, sLines[i], vPosition + Vector2.Transform(new Vector2(0, font.MeasureString("|y").Y*i*vScale.Y), Matrix.CreateRotationZ(fRotation)) + vShadow, shadowColour, fRotation, vLineOrigins[i], vScale, effects, 0);
					}
				}
	
				for (int i=0; i<sLines.Length; ++i)
				{
					spriteBatch.DrawString(font, sLines[i], vPosition + Vector2.Transform(new Vector2(0, font.MeasureString("|y").Y*i*vScale.Y), Matrix.CreateRotationZ(fRotation)), colour, fRotation, vLineOrigins[i], vScale, effects, 0);
				}

				// Textures come after the text so they draw over the three-space gaps; index i
				// pairs each location list with its texture.
				for(int i=0; i<buttonLocations.Count; ++i)
				{
					renderButtons(spriteBatch, buttonLocations[i], buttonTextures[i]);
				}
			}
		}
		/// <summary>
		/// Places each texture over its gap: x is the position plus the scaled width of the line
		/// text before the gap, minus the line's scaled origin; y steps by the scaled line height
		/// less the scaled origin. Width is three spaces and height is one line, both scaled and
		/// truncated to int. The rectangle is axis-aligned and takes no rotation or sprite effects
		/// into account.
		/// </summary>
		void renderButtons(SpriteBatch spriteBatch, List<ExStringButton> buttons, Texture2D texture)
		{
			for(int i=0; i<buttons.Count; ++i)
			{
				Rectangle destination = new Rectangle((int)(vPosition.X + font.MeasureString(sLines[buttons[i].Line].Substring(0, buttons[i].Index)).X*vScale.X - vLineOrigins[buttons[i].Line].X*vScale.X), (int)(vPosition.Y + font.MeasureString("|y").Y*vScale.Y*buttons[i].Line - vLineOrigins[buttons[i].Line].Y*vScale.Y), (int)(font.MeasureString("   ").X*vScale.X), (int)(font.MeasureString("|y").Y*vScale.Y));
				
				// A white tint draws the texture in its own colours.
				spriteBatch.Draw(texture, destination, Color.White);
			}
		}
		/// <summary>
		/// Wraps render in its own Begin and End with default settings, so it must not be called
		/// while the same batch is already begun.
		/// </summary>
		public void renderFull(SpriteBatch spriteBatch)
		{
			spriteBatch.Begin();
			render(spriteBatch);
			spriteBatch.End();
		}
		#region staticrender
		/// <summary>
		/// One-off draw: a fresh instance means the one-pixel black default shadow applies, and the
		/// text is set last so alignment and tags use the final settings. Each overload begins and
		/// ends the batch itself, so none can be called inside another Begin and End on that batch.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// The given scale stays in force because auto-scale is left off on the fresh instance.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setScale(scale);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// Rotation turns each line about its aligned origin, and turns the line stacking, around
		/// the given position.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setScale(scale);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// Sets offset and colour together; a zero offset here turns the shadow off.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// False zeroes the shadow offset, so only the text pass and any tag textures are drawn;
		/// true gives the same one-pixel black shadow as leaving the flag out.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// These overloads take a SpriteEffects value first; it reaches every DrawString in the
		/// shadow and text passes but not the tag textures.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setScale(scale);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setScale(scale);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, Vector2 shadow, Color shadColour, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, Vector2 shadow, Color shadColour, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow, shadColour);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// Shadow chosen as a flag here, combined with the effect; the flag behaves as in the
		/// overloads without an effect.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, bool shadow, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, Vector2 scale, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		/// <summary>
		/// Takes every option; the order of the setters does not change the result, because
		/// setText, which does all the derived work, comes last.
		/// </summary>
		public static void render(SpriteBatch spriteBatch, SpriteEffects effect, SpriteFont spriteFont, Color textColour, Vector2 position, StringAlignment alignment, Vector2 scale, bool shadow, float rotation, string text)
		{
			ExString str = new ExString();
			str.initialise(spriteFont, textColour);
			str.setEffect(effect);
			str.setPosition(position);
			str.setAlignment(alignment);
			str.setScale(scale);
			str.setShadow(shadow);
			str.setRotation(rotation);
			str.setText(text);
			spriteBatch.Begin();
			str.render(spriteBatch);
			spriteBatch.End();
		}
		#endregion
	}
}    
