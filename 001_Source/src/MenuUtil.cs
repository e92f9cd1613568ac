/*
 * Holds a menu's label, option strings, visibility flag and background texture, with the selected
 * index starting at -1; the constructor sets nothing else.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public class Menu
    {
        private ExString esLabel;

        private List<ExString> esMenuOptions = new List<ExString>();

        private int iSelectedOption = -1;

        private bool bVisible;

        private Texture2D background;

        public Menu()
        {

        }
    }
}
