using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynoRel;

//////////////////////////
/// Drizzle_Xbox_360
/// Achievement.cs
/// 
/// Simple messge box displayed when a 
/// player completes an achievement.
/// A static class sits behind the achievement box
/// so that any box can be created safely.
/// 
/// created: 10/11/2009
/// modified: 13/11/2009
/// </summary>

namespace Drizzle_Xbox_360
{
    public static class Achievement
    {
        static List<AchievementBox> achivements;        //List of undisplayed or currently displayed achievements

        static Texture2D background;                    //background texture of the achievement box

        /// <summary>
        /// Initialises the static class
        /// </summary>
        static Achievement()
        {
            achivements = new List<AchievementBox>();
        }

        /// <summary>
        /// Must be called before give, which reads background.Width and would throw while
        /// background is still null.
        /// </summary>
        public static void initialise(Texture2D bg)
        {
            background = bg;
        }

        /// <summary>
        /// Creates a new achievement box.
        /// Adds the new achievement box to the list.
        /// </summary>
        /// <param name="type">the award granted</param>
        /// <param name="index">the player index</param>
        public static void give(GameAward type, PlayerIndex index)
        {
            AchievementBox newBox = new AchievementBox();                               //box instance
            newBox.initialise(background, type, index);                                 //initialise
            // Centres the box horizontally and starts it one box height above the top of the
            // screen. For example, a 1280-wide screen and a 400-wide background give x = 640 - 200
            // = 440.
            newBox.setPosition(new Vector2(GameHelper.getScreenWidth() / 2f - background.Width / 2f, -background.Height));      //set position
            newBox.move(100);                                                           //move down a bit
            achivements.Add(newBox);                                                    //add to list
        }

        /// <summary>
        /// Updates the first achievement box.
        /// If the box is finished, remove it and display the next one.
        /// </summary>
        /// <param name="fElapsed">time elapsed</param>
        public static void update(float fElapsed)
        {
            if (achivements.Count <= 0)
                return;

            // Only the oldest box is updated, so queued boxes wait and are shown one at a time in
            // the order given.
            achivements[0].update(fElapsed);

            if (achivements[0].isClosed())
            {
                // Removing the closed box lets the next one become index 0 on the following update
                // and render.
                achivements.RemoveAt(0);
            }
        }

        /// <summary>
        /// Render the first achievement box. 
        /// If there are no achievement boxes, don't render anything.
        /// </summary>
        public static void render()
        {
            if (achivements.Count <= 0)
                return;

            achivements[0].render(); 
        }

    }
}
