/*
 * Runs the end credits screen. initialise loads the sprites and queues credit lines, each with a
 * delay. Each update advances the sky, turns the front queued line into a CreditBar once its delay
 * has passed since the previous bar, scrolls the bars and removes those that have left the screen.
 * Once the queue and the bar list are both empty, the logo and thank-you text fade in, hold and
 * fade out while the robot walks across the bottom. After 12 seconds of this the game state is set
 * to Quit; checkInput quits early on A or B from any connected pad.
 */
using System.Collections.Generic;

using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Drizzle_Xbox_360.Localization;

namespace Drizzle_Xbox_360
{
    public class MenuCredits
    {
        Sprite sBackground;
        Sprite sTitle = new Sprite();
        Sprite sDrizzle;
        ExString sQuitLabel = new ExString();
        ExString sThanks;

        List<CreditBar> boxes;
        List<CreditText> textToDisplay;
        /// <summary>
        /// fInterval is the time since the last bar was spawned. fDrizzleFade is the time since the
        /// last bar left the screen and drives the closing fade.
        /// </summary>
        float fInterval, fDrizzleFade;
        AnimatedSprite sHarvy;
        Sprite sHarvyBag;
        public void initialise()
        {
            sBackground = new Sprite();
            sBackground.initialise(ContentLoader.getTexture("MenuProfileBG"));
            sDrizzle = new Sprite();
            sDrizzle.initialise(ContentLoader.getTexture("DrizzleLogo"));
            sDrizzle.setPosition(GameHelper.getScreenWidth() / 2f,
                GameHelper.getScreenHeight() / 3f);
            // The pivot is at the top centre, so the logo is centred horizontally with its top
            // edge one third of the way down the screen.
            sDrizzle.setPivot(sDrizzle.getWidth() / 2, 0);

            sTitle.initialise(ContentLoader.getTexture("MenuProfileTitle"));
            sTitle.setPivot(sTitle.getWidth() / 2, 0);
            sTitle.setPosition(GameHelper.getScreenWidth() / 2, 0);

            sThanks = new ExString();
            sThanks.initialise(DrizzleGame.sLargeFont, Color.White);
            sThanks.setText(Strings.ThanksForPlaying);
            sThanks.setAlignment(StringAlignment.Center);
            // Placed 20 px below the logo's bottom edge, because the logo's position is its top
            // centre.
            sThanks.setPosition(sDrizzle.getPosition() + 
                new Vector2(0, sDrizzle.getHeight() + 20));

            sQuitLabel.initialise(DrizzleGame.sLargeFont, Color.SkyBlue);
            sQuitLabel.setText(Strings.AQuit);
            sQuitLabel.setScale(0.5f);
            sQuitLabel.setAlignment(StringAlignment.Right);
            // Right-aligned against the right margin, with its baseline area sitting just above
            // the bottom margin.
            sQuitLabel.setPosition(GameHelper.getScreenWidth() - GameHelper.MarginLeft,
                GameHelper.MarginBottom - sQuitLabel.getHeight());

            textToDisplay = new List<CreditText>();
            boxes = new List<CreditBar>();

            // The interval is how long update waits after the previous bar before spawning this
            // one. Headings wait 4 s and names 2 s. The first entry's 0 means it appears on the
            // first frame with any elapsed time, because the check is a strict >.
            addText(0f, Strings.Programming);
            addText(2f, Strings.BririNo);
            addText(2f, Strings.DalvaTia);

            addText(4f, Strings.Design);
            addText(2f, Strings.TormeTor);
            
            addText(4f, Strings.Art);
            addText(2f, Strings.BriroBex);

            addText(4f, Strings.Animation);
            addText(2f, Strings.RenbeRen);

            addText(4f, Strings.MusicAudio);
            addText(2f, Strings.RenteVio);

            fInterval = 0;
            fDrizzleFade = 0;

            sHarvy = new AnimatedSprite();
            sHarvy.initialise(ContentLoader.getExTexture("RobotHarvey"), false, 0.08f);
            sHarvy.setPivot(new Vector2(sHarvy.getWidth() / 2, sHarvy.getHeight()));
            sHarvy.addAnimation("Walk", 0, 7, 0.08f, true, false);
            sHarvy.setCurrentAnimation("Walk");
            sHarvy.play();
            sHarvy.setEffect(SpriteEffects.FlipHorizontally);
            // Starts half its width left of the screen, fully off-screen given the pivot set
            // above, and only moves once the closing phase begins.
            sHarvy.setPosition(-(sHarvy.getWidth() / 2f), GameHelper.MarginBottom);

            sHarvyBag = new Sprite();
            sHarvyBag.initialise(ContentLoader.getTexture("HarveyBag"));
            sHarvyBag.setPivot(0, sHarvyBag.getHeight());
            sHarvyBag.setEffect(SpriteEffects.FlipHorizontally);
        }

        public void addBox(string text)
        {
            CreditBar box = new CreditBar();
            box.initialise(text);
            boxes.Add(box);
        }
        public void addText(float interval, string text)
        {
            CreditText credText = new CreditText();
            credText.Text = text;
            credText.TimeInterval = interval;

            textToDisplay.Add(credText);
        }

        /// <summary>
        /// One credit line shown as a half-height message box with a flying robot attached. It
        /// enters at the right edge and scrolls left until it is entirely off-screen.
        /// </summary>
        class CreditBar
        {
            ExString sText;
            Sprite sBackground;
            AnimatedSprite sFlyingHarvy;

            bool bActive = true;

            public void initialise(string text)
            {
                sBackground = new Sprite();
                sBackground.initialise(ContentLoader.getTexture("MessageBoxNotify"));
                sBackground.setScale(1, 0.5f);

                sText = new ExString();
                sText.initialise(DrizzleGame.sFont, Color.SkyBlue);
                sText.setText(text);
                sText.setAlignment(StringAlignment.Middle);
                // Auto-scaling fits the text inside 80% of the box's width and height, so long
                // names shrink instead of overflowing.
                sText.setAutoScale(sBackground.getWidth() * 0.80f, sBackground.getHeight() * 0.80f);

                sFlyingHarvy = new AnimatedSprite();
                sFlyingHarvy.initialise(ContentLoader.getExTexture("RobotEvilFlying"), false, 0.08f);
                // The pivot is derived from the box width, so the flying robot is placed relative
                // to the box and moves with it in setPosition.
                sFlyingHarvy.setPivot(-(sBackground.getWidth() - 10), 0);
                sFlyingHarvy.addAnimation("Walk", 27, 32, 0.08f, true, false);
                sFlyingHarvy.setCurrentAnimation("Walk");
                sFlyingHarvy.play();
                sFlyingHarvy.setEffect(SpriteEffects.FlipHorizontally);

                // Spawns at the right screen edge at a random height between 200 px below the top
                // margin and half the bottom margin.
                setPosition(new Vector2(GameHelper.getScreenWidth(), Rand.Next(
                    GameHelper.MarginTop + 200, GameHelper.MarginBottom / 2)));
            }
            public void update(float time)
            {
                if (!bActive)
                    return;

                sFlyingHarvy.update(time);
                // Moves 200 px per second to the left. All three parts are repositioned through
                // setPosition so they stay together.
                setPosition(sBackground.getPosition() - new Vector2(200 * time, 0));

                // Inactive only once the box and the attached robot's width are both past the left
                // edge. MenuCredits.update then removes the bar.
                if (sBackground.getPosition().X +
                    sBackground.getWidth() +
                    sFlyingHarvy.getWidth() < 0)
                    bActive = false;
            }
            public void render()
            {
                sBackground.render(DrizzleGame.spriteBatch);
                sText.renderFull(DrizzleGame.spriteBatch);
                sFlyingHarvy.render(DrizzleGame.spriteBatch);
            }
            public void setPosition(Vector2 pos)
            {
                sBackground.setPosition(pos);
                sFlyingHarvy.setPosition(pos);
                // The text is anchored at the box centre, matching the Middle alignment set in
                // initialise.
                sText.setPosition(pos + new Vector2(sBackground.getWidth() / 2, sBackground.getHeight() / 2));
            }

            public bool isActive() { return bActive; }
        }
        class CreditText
        {
            public float TimeInterval;
            public string Text;
        }

        public void reset()
        {
        }

        public void update(GameTime time)
        {
            Sky.update((float)time.ElapsedGameTime.TotalSeconds, 1);

            fInterval += (float)time.ElapsedGameTime.TotalSeconds;
            // At most one bar is spawned per frame, and fInterval restarts from zero each time. A
            // line's delay is therefore measured from the previous spawn, not from the start of
            // the screen.
            if (textToDisplay.Count > 0 && fInterval > textToDisplay[0].TimeInterval)
            {
                fInterval = 0;
                addBox(textToDisplay[0].Text);
                textToDisplay.RemoveAt(0);
            }

            for (int i = 0; i < boxes.Count; i++)
            {
                boxes[i].update((float)time.ElapsedGameTime.TotalSeconds);

                if (!boxes[i].isActive())
                {
                    // Stepping i back after RemoveAt keeps the element that slides into slot i
                    // from being skipped.
                    boxes.RemoveAt(i);
                    i--;
                }
            }

            // The closing phase starts only when every queued line has been spawned and every bar
            // has scrolled away.
            if (boxes.Count == 0 &&
                textToDisplay.Count == 0)
            {
                fDrizzleFade += (float)time.ElapsedGameTime.TotalSeconds;

                // The Quit state is set when the timer passes 12 s, which is when the fade-out
                // below reaches zero alpha.
                if (fDrizzleFade > 12)
                {
                    StateManager.setCurrentState(GameState.Quit);
                }

                // Fade in over the first 2 s: alpha is fDrizzleFade / 2, so at 1 s it is 0.5. The
                // thank-you text keeps its RGB and only its alpha and shadow alpha change.
                if (fDrizzleFade < 2)
                {
                    sDrizzle.setColour(new Color(new Vector4(Color.White.ToVector3(), fDrizzleFade / 2)));
                    sThanks.setColour(new Color(new Vector4(sThanks.getColour().ToVector3(), fDrizzleFade / 2)));
                    sThanks.setShadow(new Color(new Vector4(sThanks.getShadowColour().ToVector3(), fDrizzleFade / 2)));
                }
                else if (fDrizzleFade < 10)
                {
                    sDrizzle.setColour(Color.White);
                    sThanks.setColour(new Color(new Vector4(sThanks.getColour().ToVector3(), 1)));
                    sThanks.setShadow(new Color(new Vector4(sThanks.getShadowColour().ToVector3(), 1)));
                }
                else
                {
                    // Fade out from 10 s to 12 s: alpha is 1 - (t - 10) / 2, so at 11 s it is 0.5
                    // and at 12 s it is 0.
                    sDrizzle.setColour(new Color(new Vector4(Color.White.ToVector3(), 1 - ((fDrizzleFade - 10) / 2))));
                    sThanks.setColour(new Color(new Vector4(sThanks.getColour().ToVector3(), 1 - ((fDrizzleFade - 10) / 2))));
                    sThanks.setShadow(new Color(new Vector4(sThanks.getShadowColour().ToVector3(), 1 - ((fDrizzleFade - 10) / 2))));
                }

                // The robot walks right at 125 px per second, only during the closing phase. Its
                // bag follows 50 px above the robot's position.
                sHarvy.setPosition(sHarvy.getPosition().X + (125 *
                    (float)time.ElapsedGameTime.TotalSeconds), sHarvy.getPosition().Y);
                sHarvy.update((float)time.ElapsedGameTime.TotalSeconds);
                sHarvyBag.setPosition(sHarvy.getPosition() - new Vector2(0, 50));
            }
        }
        public void checkInput()
        {
            // Checks all four player indices. The first connected pad with A or B pressed quits
            // immediately.
            for (int i = 0; i < 4; i++)
            {
                if(GamePadManager.isConnected((PlayerIndex)i))
                {
                    if (GamePadManager.aButtonPressed((PlayerIndex)i) ||
                            GamePadManager.bButtonPressed((PlayerIndex)i))
                    {
                        StateManager.setCurrentState(GameState.Quit);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Draw order sets layering: sky, background, credit bars, title and heading, logo and
        /// thanks, the bag under the robot, then the quit hint on top.
        /// </summary>
        public void render()
        {
            Sky.render();
            sBackground.render(DrizzleGame.spriteBatch);

            for (int i = 0; i < boxes.Count; i++)
            {
                boxes[i].render();
            }

            sTitle.render(DrizzleGame.spriteBatch);
            ExString.render(DrizzleGame.spriteBatch, DrizzleGame.sFont, Color.SkyBlue,
                new Vector2(GameHelper.getScreenWidth() / 2, GameHelper.MarginTop + 4),
                StringAlignment.Center, true, Strings.Credits);

            // The logo and thanks are hidden until the closing phase has started, since their
            // colours are only set once it has.
            if (fDrizzleFade > 0)
            {
                sDrizzle.render(DrizzleGame.spriteBatch);
                sThanks.renderFull(DrizzleGame.spriteBatch);
            }

            sHarvyBag.render(DrizzleGame.spriteBatch);
            sHarvy.render(DrizzleGame.spriteBatch);

           sQuitLabel.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
