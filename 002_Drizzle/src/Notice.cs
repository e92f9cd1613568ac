/*
 * Static manager for on-screen notice bars, keyed by NoticeType. show and hide reuse the first bar
 * of a matching type and otherwise create a new one, so normal use keeps one bar per type.
 * initialise must be called first, because it creates the list and stores the textures every new
 * bar is built from. Each update drops closed bars and stacks the rest upward from the bottom
 * margin in list order.
 */
using System.Collections.Generic;

using SynoRel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    public static class Notice
    {
        static List<NoticeBar> notices;

        static Texture2D background;
        static ExTexture harvy;

        static Notice() { }

        public static void initialise(Texture2D bg, ExTexture robot)
        {
            notices = new List<NoticeBar>();

            background = bg;
            harvy = robot;
        }


        /// <summary>
        /// If a bar of this type exists, it is reused with the new player index and text. Otherwise
        /// a new bar is created, given one zero-time update, and added to the list.
        /// </summary>
        public static void show(NoticeType type, PlayerIndex index, string notice)
        {
            for(int i = 0; i < notices.Count; i++)
            {
                if(notices[i].getNoticeType() == type)
                {
                    notices[i].show(index, notice);
                    return;
                }
            }

            NoticeBar bar = new NoticeBar();
            bar.initialise(background, harvy);
            bar.setType(type);
            bar.show(index, notice);
            bar.update(0);

            notices.Add(bar);
        }

        /// <summary>
        /// Unlike the single-argument overload, this one creates a bar for the type when none
        /// exists and calls hide on it.
        /// </summary>
        public static void hide(NoticeType type, PlayerIndex index, string notice)
        {
            for(int i = 0; i < notices.Count; i++)
            {
                if(notices[i].getNoticeType() == type)
                {
                    notices[i].hide(index, notice);
                    return;
                }
            }

            NoticeBar bar = new NoticeBar();
            bar.initialise(background, harvy);
            bar.setType(type);
            bar.hide(index, notice);
            notices.Add(bar);
        }

        /// <summary>
        /// Affects only an existing bar of the type. If there is none, nothing happens.
        /// </summary>
        public static void hide(NoticeType type)
        {
            for(int i = 0; i < notices.Count; i++)
            {
                if (notices[i].getNoticeType() == type)
                {
                    notices[i].hide();
                    return;
                }
            }
        }

        /// <summary>
        /// Reports whether a bar of the type is still in the list, whatever state it is in, until
        /// update removes it as closed.
        /// </summary>
        public static bool isActive(NoticeType type)
        {
            for(int i = 0; i < notices.Count; i++)
            {
                if (notices[i].getNoticeType() == type)
                {
                    return true;
                }
            }

            return false;
        }

        public static void update(float fElapsed)
        {
            for (int i = 0; i < notices.Count; i++)
            {
                // Stepping i back after RemoveAt keeps the next bar from being skipped.
                if (notices[i].isClosed())
                {
                    notices.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < notices.Count; i++)
            {
                // Bar i sits (i + 1) background heights plus 80 px above the bottom margin. For
                // example, with a 60 px background and a bottom margin of 680, bar 0 is at y 540
                // and bar 1 at 480. Removing a bar moves every later bar down one slot.
                notices[i].setPosition(new Vector2(GameHelper.MarginLeft, 
                    GameHelper.MarginBottom - (background.Height * (i + 1)) - 80f));

                notices[i].update(fElapsed);
            }
        }

        public static void render()
        {
            for (int i = 0; i < notices.Count; i++)
            {
                notices[i].render();
            }
        }
    }
}
