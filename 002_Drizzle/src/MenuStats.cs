/*
 * Provides the initialise, reset, update, checkInput and render methods of a menu screen, but
 * every body is empty, so calling them has no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using SynoRel;

namespace Drizzle_Xbox_360
{
    public class MenuStats
    {
        public void initialise()
        {

        }

        public void reset()
        {

        }

        public void update(GameTime time)
        { 
        
        }

        public void checkInput()
        { 
        
        }

        public void render()
        { 
        }
    }
}
