/*
 * Plays the start-up splash: two logos over a white screen, the first fading in and out, then the
 * second. initialise makes both transparent and centred, and update advances one timer that drives
 * every fade. isFinished turns true once that timer passes 7.25 s, or once checkInput sees A
 * pressed on a connected pad.
 */
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public class Intro
    {
        Sprite sXna;
        Sprite sSolbeVel;

        bool bIsFinished;

        bool bXnaDone;
        bool bSolbeVelDone;

        float fIntroTimer;

        public Intro()
        {
            sXna = new Sprite();
            sSolbeVel = new Sprite();
        }

        public void initialise()
        {
            sSolbeVel.initialise(ContentLoader.getTexture("IntroSolbeVel"));
            sXna.initialise(ContentLoader.getTexture("IntroXna"));

            // Both logos start at alpha 0, so only the white clear shows until update fades them
            // in.
            Vector4 colorVec = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
            
            sXna.setColour(new Color(colorVec));
            sSolbeVel.setColour(new Color(colorVec));

            // Centred by offsetting the top-left corner, whereas sXna below is centred through a
            // centre pivot.
            sSolbeVel.setPosition((GameHelper.getScreenWidth() / 2) - (sSolbeVel.getWidth() / 2), (GameHelper.getScreenHeight() / 2) - (sSolbeVel.getHeight() / 2));

            sXna.setPivot(sXna.getWidth() / 2, sXna.getHeight() / 2);
            sXna.setPosition(GameHelper.getScreenWidth() / 2, GameHelper.getScreenHeight() / 2);
        }

        public void checkInput()
        {
            // Any of the four pad slots can skip the intro; pads that are not connected are not
            // read.
            for (int i = 0; i < 4; i++)
            {
                if (GamePadManager.isConnected((PlayerIndex)i))
                {
                    if (GamePadManager.aButtonPressed((PlayerIndex)i))
                    {
                        bIsFinished = true;
                    }
                }
            }
        }

        public bool isFinished()
        {
            return bIsFinished;
        }

        public void update(float time)
        {
            fIntroTimer += time;

            Vector4 drawVec;
            drawVec = sXna.getColour().ToVector4();

            // The first logo fades in during the first 1.5 s at 1.5 alpha per second, reaching
            // full after about 0.67 s. It fades out from 3 s and is gone by about 3.67 s.
            if (fIntroTimer < 1.5f)
            {
                if (drawVec.W < 1.0f)
                {
                    drawVec.W += 1.5f * time;
                    sXna.setColour(new Color(drawVec));
                }
            }

            if (fIntroTimer >= 3.0f)
            {
                if (drawVec.W > 0.0f)
                {
                    drawVec.W -= 1.5f * time;
                    sXna.setColour(new Color(drawVec));
                }
            }

            // The second logo's fade-in window lasts 0.5 s, so at 1.5 per second its alpha rises
            // by at most 0.75. Fading out from 6.75 s brings that back to 0 by about 7.25 s, when
            // the intro ends.
            if (fIntroTimer >= 3.5f && fIntroTimer < 4.0f)
            {
                drawVec = sSolbeVel.getColour().ToVector4();
                if (drawVec.W < 1.0f)
                {
                    drawVec.W += 1.5f * time;
                    sSolbeVel.setColour(new Color(drawVec));
                }
            }

            if (fIntroTimer >= 6.75f)
            {
                drawVec = sSolbeVel.getColour().ToVector4();
                if (drawVec.W > 0.0f)
                {
                    drawVec.W -= 1.5f * time;
                    sSolbeVel.setColour(new Color(drawVec));
                }
            }

            if (fIntroTimer >= 7.25f)
            {
                bIsFinished = true;
            }
        }

        public void render()
        {
            // Both logos are drawn every frame, and their alpha decides which one shows.
            GameHelper.getDevice().Clear(Color.White);
            sXna.render(DrizzleGame.spriteBatch);
            sSolbeVel.render(DrizzleGame.spriteBatch);
        }

    }
}
