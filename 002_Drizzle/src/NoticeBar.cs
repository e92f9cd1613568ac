/*
 * Shows a notice bar made of a background, a walking character sprite, a pad indicator and
 * auto-scaled centred text, all faded together. A four-state machine in update raises opacity from
 * 0 to 1 over two seconds while opening and lowers it over two seconds while closing, then applies
 * that alpha to every part each frame. show opens the bar and keeps it open until hide. The
 * two-argument hide overload instead jumps straight to fully open and closes by itself two seconds
 * later. initialise must run before setPosition, because the layout is computed from the sprite
 * sizes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using SynoRel;

namespace Drizzle_Xbox_360
{
    public class NoticeBar
    {

        private enum NoticeState
        {
            closed,
            opening,
            open,
            closing
        }

        private Sprite sBackground;
        private AnimatedSprite sHarvy;
        private PadIndicator padInd;
        private ExString sNotice;
        NoticeType noticeType;

        private bool bAutoClose;     //Is the notice supposed to close automatically after 2 seconds (for story pieces)
        /// <summary>
        /// Seconds spent in the current timed state. It is reset to 0 whenever a timed state
        /// completes.
        /// </summary>
        private float fTransition;
        /// <summary>
        /// Alpha shared by all parts, normally in the range 0 to 1.
        /// </summary>
        private float fTransparancy;
        private NoticeState state;

        public NoticeBar()
        {
            sBackground = new Sprite();
            sHarvy = new AnimatedSprite();
            padInd = new PadIndicator();
            sNotice = new ExString();
        }

        public void initialise(Texture2D background, ExTexture harvy)
        {
            noticeType = NoticeType.Profile;
            fTransparancy = 0;

            sBackground.initialise(background);
            sHarvy.initialise(harvy, false, 0.08f);
            // A negative pivot shifts the character from the bar's position toward its right end
            // by the background width minus the character width, and down toward the middle.
            sHarvy.setPivot(-(sBackground.getWidth() - sHarvy.getWidth()), -(sBackground.getHeight()/2 - sHarvy.getWidth() / 2));
            sHarvy.addAnimation("Walk", 0, 7, 0.08f, true, false);
            sHarvy.setCurrentAnimation("Walk");
            sHarvy.play();

            padInd.initialise();
            padInd.setScale(0.25f);

            sNotice.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sNotice.setAlignment(StringAlignment.Middle);
            // Text is fitted into the background width minus the character width and a 4-pixel
            // margin, and into the height left after the scaled pad indicator.
            sNotice.setAutoScale(sBackground.getWidth() - sHarvy.getWidth() - 4, sBackground.getHeight() - padInd.getHeight() * padInd.getScale());
        }

        public void setPosition(Vector2 position)
        {
            sBackground.setPosition(position);
            sHarvy.setPosition(position);
            // Text sits at the centre of the area left of the character, just below the scaled pad
            // indicator, which is placed 5 pixels from the top.
            sNotice.setPosition(position + new Vector2(sBackground.getWidth() / 2f - sHarvy.getWidth() / 2f + 4, sBackground.getHeight() / 2f + padInd.getHeight() * padInd.getScale()));
            padInd.setPosition(position + new Vector2(sBackground.getWidth() / 2f - sHarvy.getWidth() / 2f, 5));
        }

        public bool isClosed() { return state == NoticeState.closed; }

        public void show(Microsoft.Xna.Framework.PlayerIndex index, string notice)
        {
            // An opening or open bar only has its text and pad replaced. A closed or closing bar
            // starts opening.
            if (state == NoticeState.closed || state == NoticeState.closing)
            {
                state = NoticeState.opening;
            }
            padInd.setActivePad((int)index);
            sNotice.setText(notice);
            bAutoClose = false;
        }

        public void hide()
        {
            bAutoClose = false;
            // Only an opening or open bar starts closing.
            if (state != NoticeState.closed && state != NoticeState.closing)
            {
                state = NoticeState.closing;
            }
        }

        /// <summary>
        /// Show this notice on the screen, and then auto-hide it after 2 seconds.
        /// </summary>
        public void hide(Microsoft.Xna.Framework.PlayerIndex index, string notice)
        {
            // Despite its name, this overload shows the notice: it skips the fade-in, starts fully
            // open and arms the two-second auto-close. The index is not used, so the pad indicator
            // keeps its last pad.
            bAutoClose = true;
            sNotice.setText(notice);
            fTransition = 0;
            state = NoticeState.open;
            fTransparancy = 1;
        }

        public void update(float fElapsed)
        {
            switch (state)
            {
                //Open it!
                case NoticeState.opening:
                    fTransition += fElapsed;
                    // Alpha rises linearly: after 0.5 s it is 0.25, and after more than 2 s the
                    // bar is fully open.
                    fTransparancy = fTransition / 2;
                    if (fTransition > 2)
                    {
                        fTransition = 0;
                        fTransparancy = 1;
                        state = NoticeState.open;
                    }
                    break;

                case NoticeState.open:
                    //Check if this notice is supposed to close by itself
                    if (bAutoClose)
                    {
                        // Auto-close waits another 2 seconds at full opacity before it starts
                        // closing.
                        fTransition += fElapsed;
                        if (fTransition > 2)
                        {
                            fTransition = 0;
                            state = NoticeState.closing;
                        }
                    }
                    break;

                //Close it!
                case NoticeState.closing:
                    fTransition += fElapsed;
                    // Alpha falls linearly. For example, 1.5 s into closing gives (2 - 1.5) / 2 =
                    // 0.25.
                    fTransparancy = (2 - fTransition) / 2;
                    if (fTransition > 2)
                    {
                        fTransition = 0;
                        state = NoticeState.closed;
                    }
                    break;

                case NoticeState.closed:
                    break;
            }

            // Each colour is rebuilt from its own RGB plus the current alpha, every frame and in
            // every state.
            sBackground.setColour(new Color(new Vector4(sBackground.getColour().ToVector3(), fTransparancy)));
            sHarvy.setColour(new Color(new Vector4(sHarvy.getColour().ToVector3(), fTransparancy)));
            sNotice.setColour(new Color(new Vector4(sNotice.getColour().ToVector3(), fTransparancy)));
            sNotice.setShadow(new Color(new Vector4(sNotice.getShadowColour().ToVector3(), fTransparancy)));
            padInd.setTransparancy(fTransparancy);
            sHarvy.update(fElapsed);
        }

        public void render()
        {   
            //Render background
            sBackground.render(DrizzleGame.spriteBatch);

            //Render Harvy
            sHarvy.render(DrizzleGame.spriteBatch);

            //Render text
            sNotice.renderFull(DrizzleGame.spriteBatch);
            // Everything draws in every state, back to front. A closed bar is hidden only by its
            // alpha having reached zero.
            padInd.render();
        }

        public NoticeType getNoticeType() { return noticeType; }
        public void setType(NoticeType type) { noticeType = type; }
    }
}
