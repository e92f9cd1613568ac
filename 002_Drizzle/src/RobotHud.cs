/*
 * Draws a HUD panel with three ability button icons and two horizontal bars for health and water.
 * initialise loads the textures and sets each sprite's pivot. setPosition then puts all ten
 * sprites at one shared point, so the pivots alone decide where each lands relative to the
 * background. render reads ability readiness from RobotController and the stored percentages on
 * every frame. The setters only store values, and nothing changes on screen until render runs.
 */
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public class RobotHud
    {
        Sprite sBackground = new Sprite();
        Sprite sOverlay = new Sprite();
        Sprite sB = new Sprite();
        Sprite sX = new Sprite();
        Sprite sY = new Sprite();
        Sprite sBDisabled = new Sprite();
        Sprite sXDisabled = new Sprite();
        Sprite sYDisabled = new Sprite();
        Sprite sHealth = new Sprite();
        Sprite sWater = new Sprite();

        /// <summary>
        /// When false, disabled covers are drawn only over abilities that are not ready; when true,
        /// all three active icons are drawn whatever their readiness.
        /// </summary>
        bool bShowButtons = false;

        /// <summary>
        /// Both start at 1, a full bar; render uses them unclamped as the bar's horizontal scale.
        /// </summary>
        float fWaterPerc = 1;
        float fHealthPerc = 1;

        public RobotHud()
        {

        }

        public void initialise()
        {
            sBackground.initialise(ContentLoader.getTexture("HudHarvyBackground"));
            sOverlay.initialise(ContentLoader.getTexture("HudHarvyOverlay"));
            sB.initialise(ContentLoader.getTexture("HudHarvyB"));
            sX.initialise(ContentLoader.getTexture("HudHarvyX"));
            sY.initialise(ContentLoader.getTexture("HudHarvyY"));
            sBDisabled.initialise(ContentLoader.getTexture("HudHarvyDisabled"));
            sXDisabled.initialise(ContentLoader.getTexture("HudHarvyDisabled"));
            sYDisabled.initialise(ContentLoader.getTexture("HudHarvyDisabled"));
            sHealth.initialise(ContentLoader.getTexture("HudHarvyBar"));
            sWater.initialise(ContentLoader.getTexture("HudHarvyBar"));

            // Pivot offsets are worked out from the background's size, so the layout follows that
            // texture; Y's disabled cover uses slightly different offsets from the Y icon.
            sX.setPivot(sBackground.getWidth() / 2 - 9, sBackground.getHeight() - 27);
            sXDisabled.setPivot(sBackground.getWidth() / 2 - 9, sBackground.getHeight() - 27);

            sY.setPivot(sBackground.getWidth() / 2 - 33, sBackground.getHeight() - 9);
            sYDisabled.setPivot(sBackground.getWidth() / 2 - 35, sBackground.getHeight() - 11);

            sB.setPivot(sBackground.getWidth() / 2 - 60, sBackground.getHeight() - 27);
            sBDisabled.setPivot(sBackground.getWidth() / 2 - 60, sBackground.getHeight() - 27);

            sHealth.setPivot(sBackground.getWidth() / 2 - 9, sBackground.getHeight() - 59);
            sWater.setPivot(sBackground.getWidth() / 2 - 9, sBackground.getHeight() - 68);

            // The background and overlay pivot on their bottom centre, so the shared position
            // marks the panel's bottom-centre point.
            sOverlay.setPivot(sOverlay.getWidth() / 2, sOverlay.getHeight());
            sBackground.setPivot(sBackground.getWidth() / 2, sBackground.getHeight());

            // Both bars use one texture and are told apart only by tint.
            sWater.setColour(Color.Blue);
            sHealth.setColour(Color.Green);
        }

        public void setPosition(Vector2 pos)
        {
            sBackground.setPosition(pos);
            sOverlay.setPosition(pos);
            sB.setPosition(pos);
            sX.setPosition(pos);
            sY.setPosition(pos);
            sBDisabled.setPosition(pos);
            sXDisabled.setPosition(pos);
            sYDisabled.setPosition(pos);
            sHealth.setPosition(pos);
            sWater.setPosition(pos);
        }

        public void setWaterPercent(float perc)
        {
            fWaterPerc = perc;
        }

        public void setHealthPercent(float perc)
        {
            fHealthPerc = perc;
        }

        public void showButtons()
        {
            bShowButtons = true;
        }

        public void hideButtons()
        {
            bShowButtons = false;
        }

        public void render()
        {
            sBackground.render(DrizzleGame.spriteBatch);

            if (!bShowButtons)
            {
                if (!RobotController.isShieldReady())
                    sXDisabled.render(DrizzleGame.spriteBatch);

                if (!RobotController.isFlyingReady())
                    sYDisabled.render(DrizzleGame.spriteBatch);

                if (!RobotController.isMedicReady())
                    sBDisabled.render(DrizzleGame.spriteBatch);

            }

            else
            {
                sX.render(DrizzleGame.spriteBatch);
                sY.render(DrizzleGame.spriteBatch);
                sB.render(DrizzleGame.spriteBatch);
            }

            // Scaling narrows the bar, and its position is pulled left by 37 times the missing
            // fraction; at 0.5 health the bar is half its width and moved 18.5 pixels left.
            sHealth.setScale(fHealthPerc, 1);
            sHealth.setPosition(sBackground.getPosition() - new Vector2(37 * (1-fHealthPerc), 0));
            sHealth.render(DrizzleGame.spriteBatch);

            sWater.setScale(fWaterPerc, 1);
            sWater.setPosition(sBackground.getPosition() - new Vector2(37 * (1 - fWaterPerc), 0));
            sWater.render(DrizzleGame.spriteBatch);

            // The overlay is drawn last, so it covers the buttons and bars.
            sOverlay.render(DrizzleGame.spriteBatch);
        }
    }
}
