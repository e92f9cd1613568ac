using System;
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Evil Harvey: walks along the ground across the screen and damages each tree it passes.
    /// Acid rain destroys it; otherwise it leaves at the far side.
    /// </summary>
    public class GroundMonster
    {
        private AnimatedSprite sMonster = new AnimatedSprite();

        private bool bMovingLeft = true;

        private bool bAlive = true;

        private bool bDying = false;

        private int iHealth = 100;

        private RobotState rState = RobotState.Moving;

        private Tree tTarget = null;

        private float fLastTreeX; // Only trees beyond this point, in the walking direction, are attacked

        public void initialise(ExTexture monster, Vector2 pos)
        {
            // Initialise sprite
            sMonster.initialise(monster, false, 0.08f);

            // Add animations to monster, laid out as Harvey's strip
            sMonster.addAnimation("Walk", 0, 7, 0.08f, true, false);
            sMonster.addAnimation("Die", 12, 54, 0.08f, false, false);
            sMonster.addAnimation("Attack", 55, 74, 0.08f, false, false);

            // Stand on the ground at the given position
            sMonster.setPivot(new Vector2(sMonster.getWidth() / 2, sMonster.getHeight()));
            sMonster.setPosition(pos);

            // Store direction of movement
            bMovingLeft = pos.X > GameHelper.getScreenWidth() / 2;
            // Starting at the spawn X means only trees ahead of the spawn point can be attacked.
            fLastTreeX = pos.X;
        }

        public bool isAlive()
        {
            return bAlive;
        }

        public void update(float time)
        {
            // Rain drops hurt the monster as they hurt Harvey
            for (int i = 0; i < RainController.getRainDropCount() && !bDying; i++)
            {
                if (Collision2D.PerPixelSprite(sMonster, RainController.getRainDrop(i).getBackground()))
                {
                    // With 100 health, three hits kill: 100 - 3 × 34 = -2.
                    iHealth -= 34;
                    RainController.removeRainDrop(i, true);
                    // The drop at i was removed, so i-- makes the loop check index i again instead
                    // of skipping a drop.
                    i--;
                }
            }

            // Checking bDying starts the Die animation only once. A dying monster takes no more
            // hits and no longer walks or attacks.
            if (iHealth <= 0 && !bDying)
            {
                bDying = true;
                sMonster.setCurrentAnimation("Die");
                sMonster.play();
            }

            if (bDying)
            {
                if (sMonster.isAnimationFinished())
                {
                    bAlive = false;
                }
            }
            else if (rState == RobotState.Action)
            {
                // Attack the tree, damaging it once the animation ends
                sMonster.setCurrentAnimation("Attack");
                if (!sMonster.isPlaying())
                {
                    sMonster.play();
                }

                if (sMonster.isAnimationFinished())
                {
                    // The tree may have died during the attack animation; only a living tree costs
                    // 16 eco points and 16 score.
                    if (tTarget.isAlive())
                    {
                        PlayerController.modifyEcoDeductions(16);
                        ScoreController.addScore(tTarget.getPosition(), -16, true);
                        tTarget.damage();
                    }
                    // Moving the threshold to this tree stops it being targeted again, whether or
                    // not it was damaged.
                    fLastTreeX = tTarget.getPosition().X;
                    tTarget = null;
                    rState = RobotState.Moving;
                }
            }
            else
            {
                sMonster.setCurrentAnimation("Walk");
                if (!sMonster.isPlaying())
                {
                    sMonster.play();
                }

                // Walks at 100 pixels per second.
                sMonster.setPosition(sMonster.getPosition().X + (bMovingLeft ? -100.0f : 100.0f) * time, sMonster.getPosition().Y);

                // Stop at the next living tree ahead
                for (int i = 0; i < TreeController.getMaxCount(); i++)
                {
                    Tree tree = TreeController.getTree(i);
                    if (tree != null && tree.isAlive() && tree.checkBoundCollision(sMonster) &&
                        (bMovingLeft ? tree.getPosition().X < fLastTreeX : tree.getPosition().X > fLastTreeX))
                    {
                        tTarget = tree;
                        rState = RobotState.Action;
                        break;
                    }
                }

                // Leave once out of the scene
                if ((bMovingLeft && sMonster.getPosition().X < -200) || (!bMovingLeft && sMonster.getPosition().X > GameHelper.getScreenWidth() + 200))
                {
                    bAlive = false;
                }
            }

            // Update sprite orientation (Harvey's strip faces left)
            sMonster.setEffect(bMovingLeft ? SpriteEffects.None : SpriteEffects.FlipHorizontally);

            // Update sprite
            sMonster.update(time);
        }

        public void render()
        {
            // Draw sprite
            sMonster.render(DrizzleGame.spriteBatch);
        }
    }
}
