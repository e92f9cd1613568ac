/*
 * Plays an idle animation for a sheep, rabbit or elephant sprite and, after a random wait, one of
 * its action animations before returning to idle. initialise registers named frame ranges per type
 * on the AnimatedSprite and draws the first wait. update takes elapsed seconds, chooses the
 * animation from aState, then advances the sprite. render draws it with the shared sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynoRel;

namespace Drizzle_Xbox_360
{
    public class Animal
    {
        AnimatedSprite sAnimal = new AnimatedSprite();

        AnimalState aState;
        AnimalType aType;

        /// <summary>
        /// Seconds spent in Idle since the last action; compared against fAnimDelay and reset when
        /// an action starts.
        /// </summary>
        float fUpdateTime;
        /// <summary>
        /// Idle wait before the next action; it is replaced by a Rand.Next(4, 10) draw in
        /// initialise and after every wait.
        /// </summary>
        float fAnimDelay = 5.0f;

        /// <summary>
        /// The texture, framex and framey go straight to the AnimatedSprite. An AnimalType without
        /// a case registers no animations.
        /// </summary>
        public void initialise(AnimalType type, Texture2D texture, Vector2 pos, int framex, int framey)
        {
            sAnimal.initialise(texture, framex, framey);
            sAnimal.setPosition(pos);

            aType = type;

            switch (aType)
            {
                // Each animation gets a name, two bounds, 0.08 and a flag; only the WalkLoop
                // entries pass true for the flag. The bounds follow on along the sheet, e.g. Eat
                // 14 to 31, then Shit 32 to 50. Only the sheep registers Shit, which Action2 uses.
                case AnimalType.Sheep:
                    {
                        sAnimal.addAnimation("Idle", 0, 0, 0.08f, false);
                        sAnimal.addAnimation("WalkStart", 0, 4, 0.08f, false);
                        sAnimal.addAnimation("WalkLoop", 4, 9, 0.08f, true);
                        sAnimal.addAnimation("WalkEnd", 10, 13, 0.08f, false);
                        sAnimal.addAnimation("Eat", 14, 31, 0.08f, false);
                        sAnimal.addAnimation("Shit", 32, 50, 0.08f, false);
                        break;
                    }
                case AnimalType.Rabbit:
                    {
                        sAnimal.addAnimation("Idle", 0, 0, 0.08f, false);
                        sAnimal.addAnimation("WalkStart", 0, 1, 0.08f, false);
                        sAnimal.addAnimation("WalkLoop", 1, 14, 0.08f, true);
                        sAnimal.addAnimation("WalkEnd", 14, 16, 0.08f, false);
                        sAnimal.addAnimation("Eat", 16, 32, 0.08f, false);
                        break;
                    }
                case AnimalType.Elephant:
                    {
                        sAnimal.addAnimation("Idle", 0, 0, 0.08f, false);
                        sAnimal.addAnimation("WalkStart", 0, 4, 0.08f, false);
                        sAnimal.addAnimation("WalkLoop", 4, 12, 0.08f, true);
                        sAnimal.addAnimation("WalkEnd", 13, 20, 0.08f, false);
                        sAnimal.addAnimation("HeadShake", 20, 33, 0.08f, false);
                        break;
                    }
            }

            fAnimDelay = Rand.Next(4, 10);
        }

        public void update(float time)
        {
            switch (aState)
            {
                // Keeps Idle playing while adding elapsed time. Once fUpdateTime reaches
                // fAnimDelay, the timer is reset, a new delay is drawn and an action is chosen.
                case AnimalState.Idle:
                    {
                        sAnimal.setCurrentAnimation("Idle");
                        if (!sAnimal.isPlaying())
                        {
                            sAnimal.play();
                        }

                        fUpdateTime += time;

                        if (fUpdateTime >= fAnimDelay)
                        {
                            fUpdateTime = 0.0f;
                            fAnimDelay = Rand.Next(4, 10);
                            if (aType == AnimalType.Sheep)
                            {
                                // Sheep only: a draw above 60 from Rand.Next(0, 100) picks Action2
                                // (Shit); anything else picks Action1 (Eat).
                                if (Rand.Next(0, 100) > 60)
                                {
                                    aState = AnimalState.Action2;
                                }
                                else
                                {
                                    aState = AnimalState.Action1;
                                }
                            }
                            else
                            {
                                aState = AnimalState.Action1;
                            }
                        }
                        break;
                    }

                // Plays the type's action animation, Eat or HeadShake, and falls back to Idle once
                // isAnimationFinished reports the end.
                case AnimalState.Action1:
                    {
                        switch (aType)
                        {
                            case AnimalType.Sheep:
                                {
                                    sAnimal.setCurrentAnimation("Eat");
                                    break;
                                }
                            case AnimalType.Rabbit:
                                {
                                    sAnimal.setCurrentAnimation("Eat");
                                    break;
                                }
                            case AnimalType.Elephant:
                                {
                                    sAnimal.setCurrentAnimation("HeadShake");
                                    break;
                                }
                        }

                        if (!sAnimal.isPlaying())
                        {
                            sAnimal.play();
                        }

                        if (sAnimal.isAnimationFinished())
                        {
                            aState = AnimalState.Idle;
                        }
                        break;
                    }

                case AnimalState.Action2:
                    {
                        switch (aType)
                        {
                            case AnimalType.Sheep:
                                {
                                    sAnimal.setCurrentAnimation("Shit");
                                    break;
                                }
                            // Rabbits and elephants have no second action and return straight to
                            // Idle, but the play and finish checks below still run this frame.
                            case AnimalType.Rabbit:
                                {
                                    aState = AnimalState.Idle;
                                    break;
                                }
                            case AnimalType.Elephant:
                                {
                                    aState = AnimalState.Idle;
                                    break;
                                }
                        }

                        if (!sAnimal.isPlaying())
                        {
                            sAnimal.play();
                        }

                        if (sAnimal.isAnimationFinished())
                        {
                            aState = AnimalState.Idle;
                        }
                        break;
                    }
            }

            // Runs every frame after the state logic, so the sprite steps with whichever animation
            // was set above.
            sAnimal.update(time);
        }

        public void render()
        {
            sAnimal.render(DrizzleGame.spriteBatch);
        }
    }
}
