/*
 * Polls up to four XNA gamepads into a cached state array, answers button, stick and trigger
 * queries from that cache, and times rumble on each pad. The caller is expected to call update
 * once per frame with the elapsed time. Every query reads gState as it was at the last update, and
 * the static constructor runs one update so the cache is filled before the first query. Rumble
 * requests from vibrate are stored per pad and counted down by update, which sends the current
 * motor strengths to the hardware on every call. The Pressed methods differ because they poll
 * again in the middle of a frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SynoRel
{
    static public class GamePadManager
    {
        /// <summary>
        /// Last polled state for each pad, indexed by the integer value of PlayerIndex, so One is 0
        /// and Four is 3.
        /// </summary>
        static GamePadState[] gState;
        /// <summary>
        /// Time run so far by the current left rumble, in the units the caller passes to update;
        /// fRightVibrate is the right-motor counterpart.
        /// </summary>
        static float[] fLeftVibrate;
        /// <summary>
        /// Motor speeds passed to GamePad.SetVibration, from 0 for off to 1 for full; vibrate sets
        /// them, and update zeroes them when their timer runs out.
        /// </summary>
        static float[] fRightVibrateStrength;
        static float[] fLeftVibrateStrength;
        static float[] fRightVibrate;
        /// <summary>
        /// How long each motor should keep running; a length of 0 means the motor stops on the next
        /// update, because a counter of 0 already meets it.
        /// </summary>
        static float[] fLeftVibrateLength;
        static float[] fRightVibrateLength;
        /// <summary>
        /// Sizes every per-pad array to four and zeroes the rumble state, then polls once so gState
        /// holds real states before any query runs; update(0) here also sends zero vibration to all
        /// four pads.
        /// </summary>
        static GamePadManager()
        {
            fLeftVibrate = new float[4];
            fRightVibrateStrength = new float[4];
            fLeftVibrateStrength = new float[4];
            fRightVibrate = new float[4];
            fLeftVibrateLength = new float[4];
            fRightVibrateLength = new float[4];
            gState = new GamePadState[4];
            for (int i = 0; i < 4; i++)
            {
                fLeftVibrate[i] = 0;
                fRightVibrate[i] = 0;
                fLeftVibrateLength[i] = 0;
                fRightVibrateLength[i] = 0;
                fLeftVibrateStrength[i] = 0;
                fRightVibrateStrength[i] = 0;
            }
            update(0);
        }

        /// <summary>
        /// Reads the cached connection flag, so a pad plugged in or removed since the last update
        /// is not seen yet.
        /// </summary>
        static public bool isConnected(PlayerIndex player)
        {
            return gState[(int)player].IsConnected;
        }

        /// <summary>
        /// Counts the pads whose cached state reports a connection, giving a value from 0 to 4.
        /// </summary>
        static public int connectedCount()
        {
            int iCount = 0;
            for (int i = 0; i < 4; i++)
            {
                if (gState[i].IsConnected)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>
        /// Each Down method reports whether the named button or D-pad direction was held at the
        /// last poll. ButtonState has only Pressed and Released, so the matching Up method below is
        /// always the exact opposite for the same cached state.
        /// </summary>
        static public bool aButtonDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.A == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool bButtonDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.B == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool xButtonDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.X == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool yButtonDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.Y == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool backButtonDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.Back == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool startButtonDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.Start == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool leftStickDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.LeftStick == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool rightStickDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.RightStick == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool leftBumperDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.LeftShoulder == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool rightBumperDown(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.RightShoulder == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool dPadLeftDown(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Left == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool dPadRightDown(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Right == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool dPadUpDown(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Up == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        static public bool dPadDownDown(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Down == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each Up method returns true when the cached state shows the button released.
        /// </summary>
        static public bool aButtonUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.A == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool bButtonUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.B == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool xButtonUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.X == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool yButtonUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.Y == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool backButtonUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.Back == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool startButtonUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.Start == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool leftStickUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.LeftStick == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool rightStickUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.RightStick == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool leftBumperUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.LeftShoulder == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool rightBumperUp(PlayerIndex id)
        {
            if (gState[(int)id].Buttons.RightShoulder == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool dPadLeftUp(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Left == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool dPadRightUp(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Right == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool dPadUpUp(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Up == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        static public bool dPadDownUp(PlayerIndex id)
        {
            if (gState[(int)id].DPad.Down == ButtonState.Released)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each Pressed method first checks the cached state. If the button was held, it polls all
        /// four pads again at once and returns true only if the fresh state shows that button
        /// released. A button still held through the re-poll gives false, and a button not held at
        /// the last update gives false without polling.
        /// </summary>
        static public bool aButtonPressed(PlayerIndex id)
        {
            if (aButtonDown(id))
            {
                // Re-polls with elapsed 0, so rumble timers do not advance, but gState is replaced
                // for every pad and later queries in the same frame see this newer state.
                update(0);
                if (aButtonUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool bButtonPressed(PlayerIndex id)
        {
            if (bButtonDown(id))
            {
                update(0);
                if (bButtonUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool xButtonPressed(PlayerIndex id)
        {
            if (xButtonDown(id))
            {
                update(0);
                if (xButtonUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool yButtonPressed(PlayerIndex id)
        {
            if (yButtonDown(id))
            {
                update(0);
                if (yButtonUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool backButtonPressed(PlayerIndex id)
        {
            if (backButtonDown(id))
            {
                update(0);
                if (backButtonUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool startButtonPressed(PlayerIndex id)
        {
            if (startButtonDown(id))
            {
                update(0);
                if (startButtonUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool leftStickPressed(PlayerIndex id)
        {
            if (leftStickDown(id))
            {

                update(0);
                if (leftStickUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool rightStickPressed(PlayerIndex id)
        {
            if (rightStickDown(id))
            {
                update(0);
                if (rightStickUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool leftBumperPressed(PlayerIndex id)
        {
            if (leftBumperDown(id))
            {
                update(0);
                if (leftBumperUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool rightBumperPressed(PlayerIndex id)
        {
            if (rightBumperDown(id))
            {
                update(0);
                if (rightBumperUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool dPadLeftPressed(PlayerIndex id)
        {
            if (dPadLeftDown(id))
            {
                update(0);
                if (dPadLeftUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool dPadRightPressed(PlayerIndex id)
        {
            if (dPadRightDown(id))
            {
                update(0);
                if (dPadRightUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool dPadUpPressed(PlayerIndex id)
        {
            if (dPadUpDown(id))
            {
                update(0);
                if (dPadUpUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        static public bool dPadDownPressed(PlayerIndex id)
        {
            if (dPadDownDown(id))
            {
                update(0);
                if (dPadDownUp(id))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Axes come from states read with a circular dead zone, so small deflections in any
        /// direction read as 0; each axis lies between -1 and 1, and positive Y means up.
        /// </summary>
        static public float getLeftStickX(PlayerIndex id)
        {
            return gState[(int)id].ThumbSticks.Left.X;
        }
        static public float getLeftStickY(PlayerIndex id)
        {
            return gState[(int)id].ThumbSticks.Left.Y;
        }
        static public float getRightStickX(PlayerIndex id)
        {
            return gState[(int)id].ThumbSticks.Right.X;
        }
        static public float getRightStickY(PlayerIndex id)
        {
            return gState[(int)id].ThumbSticks.Right.Y;
        }
        /// <summary>
        /// Negates Y, so pushing the stick fully up gives (0, -1), which points up in a space where
        /// Y grows downward, such as screen coordinates.
        /// </summary>
        static public Vector2 getLeftStickDirection(PlayerIndex id)
        {
            return new Vector2(gState[(int)id].ThumbSticks.Left.X, -gState[(int)id].ThumbSticks.Left.Y);
        }
        /// <summary>
        /// Reads the left analog trigger from the cached state, from 0 when released to 1 when
        /// fully pulled; getRightShoulder does the same for the right trigger.
        /// </summary>
        static public float getLeftShoulder(PlayerIndex id)
        {
            return gState[(int)id].Triggers.Left;
        }
        static public float getRightShoulder(PlayerIndex id)
        {
            return gState[(int)id].Triggers.Right;
        }

        /// <summary>
        /// Starts or replaces a rumble on one pad. pad is a raw index from 0 to 3, and any other
        /// value throws because each array holds four entries. Lengths use the units of update's
        /// elapsed argument, and the strengths reach the hardware only at the next update.
        /// </summary>
        static public void vibrate(int pad, float leftLength, float leftStrength, float rightLength, float rightStrength)
        {
            fLeftVibrateLength[pad] = leftLength;
            fRightVibrateLength[pad] = rightLength;
            fLeftVibrateStrength[pad] = leftStrength;
            fRightVibrateStrength[pad] = rightStrength;
            // Resetting both counters lets a new call override a rumble that is still running
            // instead of adding to its remaining time.
            fLeftVibrate[pad] = 0;
            fRightVibrate[pad] = 0;
        }

        /// <summary>
        /// Refreshes gState for all four pads, advances each rumble timer by elapsed, ends any
        /// timer that has reached its length, then sends both motor strengths to the pad.
        /// </summary>
        static public void update(float elapsed)
        {
            for (int i = 0; i < 4; i++)
            {
                gState[i] = GamePad.GetState((PlayerIndex)i, GamePadDeadZone.Circular);
                // Both counters advance even when no rumble is active; the checks below clear them
                // again at once, since an idle length of 0 is always met.
                fRightVibrate[i] += elapsed;
                fLeftVibrate[i] += elapsed;
                // Ends the left rumble once its time is used up. Example: vibrate(0, 0.5f, 0.8f,
                // 0, 0) followed by three updates of 0.2 gives counters 0.2, 0.4 and 0.6. The
                // first two updates send 0.8, and the third meets 0.5 and clears everything, so 0
                // is sent. The right side of that call, with length 0, is cleared on the first
                // update.
                if (fLeftVibrate[i] >= fLeftVibrateLength[i])
                {
                    fLeftVibrate[i] = 0;
                    fLeftVibrateLength[i] = 0;
                    fLeftVibrateStrength[i] = 0;
                }
                // The same expiry rule applied to the right motor on its own, so the two sides can
                // stop at different times.
                if (fRightVibrate[i] >= fRightVibrateLength[i])
                {
                    fRightVibrate[i] = 0;
                    fRightVibrateLength[i] = 0;
                    fRightVibrateStrength[i] = 0;
                }
                // Runs on every update, including the update(0) calls from the Pressed methods, so
                // the hardware always gets the strengths left after the expiry checks.
                GamePad.SetVibration((PlayerIndex)i, fLeftVibrateStrength[i], fRightVibrateStrength[i]);
            }
        }
    }
}
