/*
 * Shows a pop-up panel announcing an unlocked award: a background, a localized title, the award's
 * name, its icon and a pad indicator for the player who earned it. Once set up with initialise and
 * setPosition, it advances in update by elapsed seconds and draws in render. update drives two
 * separate state machines: one slides the panel toward a target Y set by move, the other fades it
 * in over 0.6 s, holds it for 3 s, then fades it out over 1 s while sliding it up past the top.
 * isClosed turns true when the fade-out ends, about 4.6 s after the start.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynoRel;

namespace Drizzle_Xbox_360
{
    public class AchievementBox
    {
        private Sprite sBackground = new Sprite();
        private Sprite sAward = new Sprite();
        private PadIndicator padInd = new PadIndicator();

        private ExString sAwardName = new ExString();
        private ExString sTitle = new ExString();

        private GameAward award;
        
        /// <summary>
        /// Alpha from 0 to 1 applied to every part of the panel in update; fFadeTransition counts
        /// the seconds spent in the current fade.
        /// </summary>
        private float fTransparancy;
        private float fFadeTransition;

        /// <summary>
        /// Seconds the panel stays fully visible; it is counted down only while the fade state is
        /// idle.
        /// </summary>
        private float fLifetime;

        private Vector2 vPosition;

        /// <summary>
        /// Target Y for the slide; update moves vPosition.Y, the background's top edge, until it
        /// equals this value.
        /// </summary>
        private float fEndHeight;

        /// <summary>
        /// idle means fully shown and counting down fLifetime; transparent is the end state that
        /// isClosed reports.
        /// </summary>
        private enum FadeState
        {
            idle,
            fadeIn,
            fadeOut,
            transparent,
        }

        /// <summary>
        /// idle stops the slide; moveUp and moveDown give the direction toward fEndHeight, chosen
        /// in move.
        /// </summary>
        private enum MoveState
        {
            idle,
            moveUp,
            moveDown,
        }

        private FadeState fadeState;
        private MoveState moveState;

        public AchievementBox()
        {
            
        }

        /// <summary>
        /// Sets up all parts for one award and starts the fade-in and a downward slide. The award's
        /// text and icon texture come from the switch below, and a GameAward without a case leaves
        /// both unset. fEndHeight starts at 0, so unless move is called first, the first update
        /// slides or snaps the panel toward Y 0.
        /// </summary>
        public void initialise(Texture2D bg, GameAward type, PlayerIndex index)
        {
            sBackground.initialise(bg);
            padInd.initialise();
            // Centre pivot, so placing the indicator at the award icon's centre in setPosition
            // lines up the two centres.
            padInd.setPivot(padInd.getWidth() / 2f,
                            padInd.getHeight() / 2f);
            // Half size; the layout code multiplies getWidth by getScale to get this displayed
            // width.
            padInd.setScale(0.5f);
            padInd.setActivePad( (int)index);

            sAwardName.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sAwardName.setAlignment(StringAlignment.Middle);

            award = type;

            // fLifetime only starts counting once the fade-in has finished, so the full 3 s is
            // spent at full opacity.
            fLifetime = 3.0f;

            fTransparancy = 0.0f;
            fFadeTransition = 0.0f;

            fadeState = FadeState.fadeIn;
            moveState = MoveState.moveDown;

            switch( type )
            {
                case GameAward.FirstFull:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardFirstFull);
                    sAward.initialise(ContentLoader.getTexture("AwardFirstFull"));
                    break;
                case GameAward.Rainbow:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardRainbow);
                    sAward.initialise(ContentLoader.getTexture("AwardRainbow"));
                    break;
                case GameAward.TwosMagic:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardTwosMagic);
                    sAward.initialise(ContentLoader.getTexture("AwardTwosMagic"));
                    break;
                case GameAward.FiveAlive:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardFiveAlive);
                    sAward.initialise(ContentLoader.getTexture("AwardFiveAlive"));
                    break;
                case GameAward.ProPlayer:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardProPlayer);
                    sAward.initialise(ContentLoader.getTexture("AwardProPlayer"));
                    break;
                case GameAward.AUp:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardAUp);
                    sAward.initialise(ContentLoader.getTexture("AwardAUp"));
                    break;
                case GameAward.GradesMatter:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardGradesMatter);
                    sAward.initialise(ContentLoader.getTexture("AwardGradesMatter"));
                    break;
                case GameAward.GradeTastic:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardGradeTastic);
                    sAward.initialise(ContentLoader.getTexture("AwardGradeTastic"));
                    break;
                case GameAward.BronzeDrop:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardBronzeDrop);
                    sAward.initialise(ContentLoader.getTexture("AwardBronzeDrop"));
                    break;
                case GameAward.SilverDrop:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardSilverDrop);
                    sAward.initialise(ContentLoader.getTexture("AwardSilverDrop"));
                    break;
                case GameAward.GoldDrop:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardGoldDrop);
                    sAward.initialise(ContentLoader.getTexture("AwardGoldDrop"));
                    break;
                case GameAward.NotADrop:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardNotADrop);
                    sAward.initialise(ContentLoader.getTexture("AwardNotADrop"));
                    break;
                case GameAward.Nooby:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardNooby);
                    sAward.initialise(ContentLoader.getTexture("AwardNooby" ));
                    break;
                case GameAward.Robo:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardRobo);
                    sAward.initialise(ContentLoader.getTexture("AwardRobo"));
                    break;
                case GameAward.Master:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardMaster);
                    sAward.initialise(ContentLoader.getTexture("AwardMaster"));
                    break;
                case GameAward.Nurturer:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardNurturer);
                    sAward.initialise(ContentLoader.getTexture("AwardNurturer"));
                    break;
                case GameAward.Gardener:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardGardener);
                    sAward.initialise(ContentLoader.getTexture("AwardGardener"));
                    break;
                case GameAward.Forester:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardForester);
                    sAward.initialise(ContentLoader.getTexture("AwardForester"));
                    break;
                case GameAward.Yoink:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardYoink);
                    sAward.initialise(ContentLoader.getTexture("AwardYoink"));
                    break;
                case GameAward.StarPlayer:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardStarPlayer);
                    sAward.initialise(ContentLoader.getTexture("AwardStarPlayer"));
                    break;
                case GameAward.FullSquad:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardFullSquad);
                    sAward.initialise(ContentLoader.getTexture("AwardTwosMagic"));
                    break;
                case GameAward.ThereThere:
                    sAwardName.setText(Drizzle_Xbox_360.Localization.Strings.AwardThereThere);
                    sAward.initialise(ContentLoader.getTexture("AwardThereThere"));
                    break;
            }

            // Centre pivot, so the positions given to sAward in setPosition mark its centre rather
            // than its corner.
            sAward.setPivot(sAward.getWidth() / 2, sAward.getHeight() / 2);

            // Fits the name into the background's width, less the scaled pad indicator and a 60 px
            // margin. For example, a 400 px background with a 64 px indicator at scale 0.5 leaves
            // 400 - 32 - 60 = 308 px.
            sAwardName.setAutoScale(sBackground.getWidth() - padInd.getWidth() * padInd.getScale() - 60,
                                    sBackground.getHeight());

            sTitle.initialise(DrizzleGame.sFont, Color.SkyBlue);
            sTitle.setText(Drizzle_Xbox_360.Localization.Strings.AwardUnlocked);
            sTitle.setAlignment(StringAlignment.Center);
        }

        /// <summary>
        /// Lays out every part relative to position, the background's top-left corner. While the
        /// panel slides, update calls this every frame so the parts move together.
        /// </summary>
        public void setPosition(Vector2 position)
        {
            vPosition = position;
            sBackground.setPosition(position);

            // The title sits centred horizontally, 1 px below the top edge.
            sTitle.setPosition(position + new Vector2(sBackground.getWidth()/2, 1));
            // The name's anchor is shifted left of centre by the scaled indicator width. It sits
            // half a title height below the vertical middle, less 3 px.
            sAwardName.setPosition(position + new Vector2(sBackground.getWidth() / 2f - padInd.getWidth() * padInd.getScale(), sBackground.getHeight() / 2f + sTitle.getHeight() / 2f - 3));
            // With the centre pivot, the icon's right edge sits 15 px inside the background's
            // right edge, at the same height as the name.
            sAward.setPosition(position + new Vector2(sBackground.getWidth() - sAward.getWidth() / 2f - 15, sBackground.getHeight() / 2f + sTitle.getHeight() / 2f - 3));
            // The pad indicator shares the icon's centre point; render draws the icon after it, so
            // the icon is on top.
            padInd.setPosition(sAward.getPosition());
        }

        /// <summary>
        /// A target greater than the current Y (lower on screen) picks moveDown. Anything else
        /// picks moveUp, including an equal target, which then snaps into place and goes idle on
        /// the next update.
        /// </summary>
        public void move(float height)
        {
            fEndHeight = height;

            if (fEndHeight > vPosition.Y)
            {
                moveState = MoveState.moveDown;
            }
            else
            {
                moveState = MoveState.moveUp;
            }
        }

        /// <summary>
        /// True only after the 1 s fade-out has ended; the transparent state has no case in update,
        /// so the box stays closed from then on.
        /// </summary>
        public bool isClosed()
        {
            return fadeState == FadeState.transparent;
        }

        public void update(float fElapsed)
        {
            // Slide step: up at 100 px/s, down at 400 px/s. The last step snaps to fEndHeight so
            // the panel never overshoots; for example, moving down at 60 fps adds about 6.7 px per
            // frame.
            if (moveState != MoveState.idle)
            {
                switch (moveState)
                {
                    case MoveState.moveUp:
                        if (fEndHeight < vPosition.Y)
                        {
                            vPosition.Y -= 100 * fElapsed;
                        }
                        // Checked after the step, so the frame that reaches or passes the target
                        // lands exactly on it and stops.
                        if (fEndHeight >= vPosition.Y)
                        {
                            vPosition.Y = fEndHeight;
                            moveState = MoveState.idle;
                        }
                        break;

                    case MoveState.moveDown:
                        if (fEndHeight > vPosition.Y)
                        {
                            vPosition.Y += 400 * fElapsed;
                        }

                        if (fEndHeight <= vPosition.Y)
                        {
                            vPosition.Y = fEndHeight;
                            moveState = MoveState.idle;
                        }
                        break;
                }

                // Re-lays out all parts only while a slide is in progress, including the frame on
                // which it ends.
                this.setPosition(vPosition);
            }

            switch (fadeState)
            {
                case FadeState.idle:
                    // Fully visible: count down the 3 s lifetime, then start the fade-out and
                    // slide up to minus the background height, which leaves the bottom edge at Y
                    // 0.
                    fLifetime -= fElapsed;
                    if (fLifetime <= 0)
                    {
                        fadeState = FadeState.fadeOut;
                        this.move(-sBackground.getHeight());
                    }
                    break;

                case FadeState.fadeIn:
                    fFadeTransition += fElapsed;
                    // Linear 0.6 s ramp; for example, 0.3 s in gives alpha 0.5. Once past 0.6 s,
                    // the alpha is pinned at 1 and the timer is reset for the later fade-out.
                    fTransparancy = fFadeTransition / 0.6f;

                    if (fFadeTransition > 0.6f)
                    {
                        fFadeTransition = 0.0f;
                        fTransparancy = 1.0f;
                        fadeState = FadeState.idle;
                    }
                    break;

                case FadeState.fadeOut:
                    fFadeTransition += fElapsed;
                    // Linear 1 s ramp down; for example, 0.25 s in gives alpha 0.75. When it
                    // finishes, the timer is reset and the alpha pinned at 0.
                    fTransparancy = (1.0f - fFadeTransition) / 1.0f;
                    
                    if (fFadeTransition > 1.0f)
                    {
                        fFadeTransition = 0.0f;
                        fTransparancy = 0.0f;
                        fadeState = FadeState.transparent;
                    }
                    break;
            }

            // Each colour is rebuilt each frame with its RGB kept and only the alpha replaced, so
            // tints set in initialise survive the fading.
            sBackground.setColour(new Color(new Vector4(sBackground.getColour().ToVector3(), fTransparancy )));
            sAward.setColour(new Color(new Vector4(sAward.getColour().ToVector3(), fTransparancy)));
            sAwardName.setColour(new Color(new Vector4(sAwardName.getColour().ToVector3(), fTransparancy)));
            sAwardName.setShadow(new Color(new Vector4(sAwardName.getShadowColour().ToVector3(), fTransparancy)));

            // The title takes its RGB from the award name's colour and shadow colour, with the
            // same alpha.
            sTitle.setColour(new Color(new Vector4(sAwardName.getColour().ToVector3(), fTransparancy)));
            sTitle.setShadow(new Color(new Vector4(sAwardName.getShadowColour().ToVector3(), fTransparancy)));

            padInd.setTransparancy(fTransparancy);
        }

        /// <summary>
        /// Draw order sets the layering: background at the back, then the name, the pad indicator,
        /// the award icon over it, and the title last.
        /// </summary>
        public void render()
        {
            sBackground.render(DrizzleGame.spriteBatch);
            sAwardName.renderFull(DrizzleGame.spriteBatch);
            padInd.render();
            sAward.render(DrizzleGame.spriteBatch);
            sTitle.renderFull(DrizzleGame.spriteBatch);
        }
    }
}
