/*
 * MenuBar holds a list of Menu entries, a background texture and a selected index. Its constructor
 * does nothing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public class MenuBar
    {
        private List<Menu> menuOptions = new List<Menu>();
        private Texture2D menuBG;

        private int iSelectedOption;

        public MenuBar()
        {

        }
    }
}
