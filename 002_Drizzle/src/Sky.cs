/*
 * Animates the sky behind play: a background tinted between two colours, a planet faded in, fixed
 * stars and clouds drifting right. initialiseDay or initialiseNight chooses colours and counts,
 * setTextures must supply the sprites before update or render, and update each frame moves clouds
 * and blends every colour by a 0–1 percentage. One shared cloud sprite and one star sprite are
 * repositioned and drawn once per entry in each list.
 */
using System;
using System.Collections.Generic;
using SynoRel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// Only the position, velocity and live flag are stored per cloud; all clouds share one sprite.
    /// </summary>
    public class SkyCloud
    {
        public Vector2 vPosition;
        public Vector2 vVelocity;
        public bool bAlive;
        public SkyCloud() { }
    }

    public static class Sky
    {
        static private Sprite sBackground = new Sprite();

        static private List<SkyCloud> sClouds = new List<SkyCloud>();

        static private Sprite sCloud = new Sprite();

        static private Sprite sPlanet = new Sprite();

        static private Sprite sStar = new Sprite();

        /// <summary>
        /// Star positions, fixed when initialiseNight runs; initialiseDay empties this list.
        /// </summary>
        static private List<Vector2> vStars = new List<Vector2>();

        static private Vector2 vCloudVelocity = Vector2.Zero;

        static private int iMaxClouds = 0;

        static private int iMaxStars = 0;

        static private float fCloudSpawnDelay = 0.0f;

        /// <summary>
        /// Seconds since the last cloud spawned; it is reset only when a cloud is actually added.
        /// </summary>
        static private float fElapsed = 0.0f;

        static private Color cBadColour;

        static private Color cGoodColour;

        static public void initialiseDay()
        {
            cBadColour = new Color(164, 164, 164);
            cGoodColour = new Color(94, 162, 255);
           
            iMaxClouds = 8;
            fCloudSpawnDelay = 4.0f;
            iMaxStars = 0;

            sClouds.Clear();
            vStars.Clear();

            for ( int i=0; i < iMaxClouds; i++ )
            {
                SkyCloud cloud = new SkyCloud();
                cloud.bAlive = true;
                // Day clouds start scattered across the full width and the upper half of the
                // screen, all moving right at 25 pixels per second.
                cloud.vPosition = new Vector2( Rand.Next( GameHelper.getScreenWidth() ), Rand.NextFloat( 0.0f, GameHelper.getScreenHeight() / 2 ) );
                cloud.vVelocity = new Vector2( 25.0f, 0.0f );
                sClouds.Add( cloud );
            }
        }

        /// <summary>
        /// Night keeps the existing clouds, spawn delay and cloud list, and only changes colours
        /// and stars.
        /// </summary>
        static public void initialiseNight()
        {
            cBadColour = Color.Black;
            cGoodColour = Color.MidnightBlue;
            
            iMaxClouds = 8;
            iMaxStars = 50;

            vStars.Clear();

            for ( int i=0; i < iMaxStars; i++ )
                vStars.Add( new Vector2( Rand.Next( GameHelper.getScreenWidth() ), Rand.Next( GameHelper.getScreenHeight() - 200 ) ) );
        }

        static public void setTextures( Microsoft.Xna.Framework.Graphics.Texture2D background,
                                        Microsoft.Xna.Framework.Graphics.Texture2D cloud,
                                        Microsoft.Xna.Framework.Graphics.Texture2D planet,
                                        Microsoft.Xna.Framework.Graphics.Texture2D star)
        {
            sBackground.initialise( background );
            sCloud.initialise( cloud );
            sPlanet.initialise( planet );
            sStar.initialise( star );
        }

        static public void setPlanetPosition( Vector2 pos )
        {
            sPlanet.setPosition( pos );
        }

        static public void setPlanetPosition( float x, float y )
        {
            sPlanet.setPosition( x, y );
        }

        static public void update( float time, float percentage )
        {
            fElapsed += time;

            // Update the clouds.
            for ( int i=0; i < sClouds.Count; i++ )
            {
                // A cloud dies once it has passed the right edge by half a sprite width, or sits
                // more than one and a half widths left of the screen; new clouds start at minus
                // one width, inside that limit.
                if ( sClouds[i].vPosition.X > GameHelper.getScreenWidth() + sCloud.getWidth() / 2 ||
                     sClouds[i].vPosition.X < -sCloud.getWidth() + -sCloud.getWidth() / 2 )
                        sClouds[i].bAlive = false;

                if ( !sClouds[i].bAlive )
                {
                    sClouds.RemoveAt( i );
                    // Stepping back after RemoveAt makes the next pass read the entry that shifted
                    // into slot i.
                    i--;
                    continue;
                }

                sClouds[i].vPosition += sClouds[i].vVelocity * time;
            }

            if ( fElapsed >= fCloudSpawnDelay )
            {
                // With the list full, fElapsed keeps growing, so a cloud spawns on the first
                // update after one dies.
                if ( sClouds.Count < iMaxClouds )
                {
                    SkyCloud cloud = new SkyCloud();
                    cloud.bAlive = true;
                    cloud.vPosition = new Vector2( -sCloud.getWidth(), Rand.NextFloat( 0.0f, GameHelper.getScreenHeight() / 2 ) );
                    cloud.vVelocity = new Vector2( 25.0f, 0.0f );
                    sClouds.Add( cloud );
                    fElapsed = 0.0f;
                }
            }

            // The planet's alpha equals percentage, so it is invisible at 0 and opaque at 1.
            sPlanet.setColour( new Color( new Vector4( 1.0f, 1.0f, 1.0f, percentage ) ) );
            sCloud.setColour( new Color( Vector4.Lerp( Color.DarkGray.ToVector4(), Color.White.ToVector4(), percentage ) ) );
            // At percentage 0.5 by day, the background is about (129, 163, 210), midway between
            // the grey and the blue.
            sBackground.setColour( new Color( Vector4.Lerp( cBadColour.ToVector4(), cGoodColour.ToVector4(), percentage ) ) );
		}

        /// <summary>
        /// Draws back to front: background, planet, stars, then clouds over them.
        /// </summary>
        static public void render()
        {
            sBackground.render( DrizzleGame.spriteBatch );

            sPlanet.render( DrizzleGame.spriteBatch );

            for ( int i = 0; i < vStars.Count; i++ )
            {
                sStar.setPosition( vStars[i] );
                sStar.render( DrizzleGame.spriteBatch );
            }

            for ( int i=0; i < sClouds.Count; i++ )
            {
                sCloud.setPosition( sClouds[i].vPosition );
                sCloud.render( DrizzleGame.spriteBatch );
            }
        }
    }
}
