/*
 * Shows a language picker with one flag and one native-language name per culture code in
 * lLanguages, stacked around the screen centre, with the highlighted name in orange. Any connected
 * pad moves the highlight with the D-pad or left stick. Pressing A sets the Strings culture and
 * raises the flag read by isLanguageSelected. initialise must run first, and update must be called
 * each frame for held-stick repeats to happen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynoRel;
using Drizzle_Xbox_360.Localization;
using System.Globalization;

namespace Drizzle_Xbox_360
{
    public class LanguageSelection
    {
        /// <summary>
        /// These lists run in parallel: index i in each one refers to the same language.
        /// </summary>
        private List<string> lLanguages = new List<string>();
        private List<Sprite> lFlags = new List<Sprite>();
        private List<CultureInfo> lCulures = new List<CultureInfo>();
        private List<ExString> lLangName = new List<ExString>();

        /// <summary>
        /// Set when A is pressed; nothing in this class clears it.
        /// </summary>
        private bool bLanguageSelected;

        private int iSelectedLanguage;

        /// <summary>
        /// Seconds since the last move. A held stick repeats at most every 0.25 s.
        /// </summary>
        private float fInputTimer;

        private ExString sContinueLabel;

        public void initialise()
        {
            lLanguages.Add("en-GB");

            for (int i = 0; i < lLanguages.Count; i++)
            {
                Sprite sFlag = new Sprite();
                // Flag textures are loaded by culture code.
                sFlag.initialise(GameHelper.getContentManager().Load<Texture2D>("Sprites\\Flags\\" + lLanguages[i]));

                lFlags.Add(sFlag);

                lCulures.Add(CultureInfo.GetCultureInfo(lLanguages[i]));

                ExString esName = new ExString();
                esName.initialise(DrizzleGame.sFont, Color.White);
                esName.setText(lCulures[lCulures.Count - 1].NativeName);

                lLangName.Add(esName);
            }

            // Half the widest name's width shifts the flags left, so the flag-and-name block sits
            // roughly centred.
            float fMaxString = lLangName[0].getSize().X;

            for (int i = 1; i < lLangName.Count; i++)
            {
                if (lLangName[i].getSize().X > fMaxString)
                {
                    fMaxString = lLangName[i].getSize().X;
                }
            }

            fMaxString = fMaxString / 2.0f;

            for (int i = 0; i < lFlags.Count; i++)
            {
                // Rows are spaced by flag height and centred vertically. For example, with 3
                // flags, i - 1.5 gives offsets of -1.5, -0.5 and 0.5 heights. The pivot then makes
                // this point the flag's right-middle.
                lFlags[i].setPosition(GameHelper.getScreenWidth() / 2.0f - fMaxString, GameHelper.getScreenHeight() / 2.0f + (i - lFlags.Count / 2.0f) * lFlags[i].getHeight());
                lFlags[i].setPivot(lFlags[i].getWidth(), lFlags[i].getHeight() / 2);

                lLangName[i].setAlignment(StringAlignment.Left);
                // Each name starts 10 px right of its flag and is raised by half its own height to
                // line up with the flag's middle.
                lLangName[i].setPosition(lFlags[i].getPosition() + new Vector2(10.0f, -lLangName[i].getSize().Y / 2.0f));
            }

            // Entry 0 starts highlighted, matching iSelectedLanguage's default of 0.
            lLangName[0].setColour(Color.Orange);

            sContinueLabel = new ExString();
            sContinueLabel.initialise(DrizzleGame.sLargeFont, Color.White);
            sContinueLabel.setText(Strings.AContinue);
            sContinueLabel.setAlignment(StringAlignment.Right);
            sContinueLabel.setScale(0.5f);
            // Right-aligned, one left-margin width in from the right edge and one label height
            // above the bottom margin.
            sContinueLabel.setPosition(GameHelper.getScreenWidth() - GameHelper.MarginLeft, GameHelper.MarginBottom - sContinueLabel.getHeight());
        }

        public void update(float fElapsed)
        {
            fInputTimer += fElapsed;
        }

        public void checkInput()
        {
            bool bSelectionDown = false;
            bool bSelectionUp = false;
            bool bSelectionMade = false;

            // Polls all four pad slots. Flags are collected, so moves from several pads in one
            // call still step only once each way.
            for (int i = 0; i < 4; i++)
            {
                if (GamePadManager.isConnected((PlayerIndex)i))
                {
                    if (GamePadManager.aButtonPressed((PlayerIndex)i))
                    {
                        bSelectionMade = true;
                    }

                    // A D-pad press acts at once, while a stick push past 0.4 must wait 0.25 s;
                    // either one resets the timer.
                    if (GamePadManager.dPadDownPressed((PlayerIndex)i) || (GamePadManager.getLeftStickY((PlayerIndex)i) < -0.4f && fInputTimer >= 0.25f))
                    {
                        bSelectionDown = true;
                        fInputTimer = 0;
                    }

                    if (GamePadManager.dPadUpPressed((PlayerIndex)i) || (GamePadManager.getLeftStickY((PlayerIndex)i) > 0.4f && fInputTimer >= 0.25f))
                    {
                        bSelectionUp = true;
                        fInputTimer = 0;
                    }

                }
            }

            // Moving down wraps from the last entry to 0. If down and up both fire in one call,
            // they cancel out.
            if (bSelectionDown)
            {
                lLangName[iSelectedLanguage].setColour(Color.White);
                iSelectedLanguage++;
                if (iSelectedLanguage > lLangName.Count - 1)
                {
                    iSelectedLanguage = 0;
                }
                lLangName[iSelectedLanguage].setColour(Color.Orange);
            }

            if (bSelectionUp)
            {
                lLangName[iSelectedLanguage].setColour(Color.White);
                iSelectedLanguage--;
                if (iSelectedLanguage < 0)
                {
                    iSelectedLanguage = lLangName.Count - 1;
                }
                lLangName[iSelectedLanguage].setColour(Color.Orange);
            }

            // Confirmation applies to whichever entry is highlighted after any move made in this
            // same call.
            if (bSelectionMade)
            {
                Strings.Culture = CultureInfo.GetCultureInfo(lLanguages[iSelectedLanguage]);
                bLanguageSelected = true;
            }
        }

        public void render()
        {
            GameHelper.getDevice().Clear(Color.Black);

            for (int i = 0; i < lFlags.Count; i++)
            {
                lFlags[i].render(DrizzleGame.spriteBatch);
            }

            // Only the names and the label are drawn inside this Begin/End pair; the flags are
            // drawn before it.
            DrizzleGame.spriteBatch.Begin();
            for (int i = 0; i < lLangName.Count; i++)
            {
                lLangName[i].render(DrizzleGame.spriteBatch);
            }
            sContinueLabel.render(DrizzleGame.spriteBatch);
            DrizzleGame.spriteBatch.End();
        }

        public bool isLanguageSelected()
        {
            return bLanguageSelected;
        }
    }
}
