using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;


namespace Drizzle_Xbox_360
{


    /// <summary>
    /// All state is static and shared by the whole game. loadCloudScript resets it before each
    /// level.
    /// </summary>
    public static class CloudController
    {
    #region Properties

        //a list of all clouds currently as objects
        static List<Cloud> clouds;

        //a list used to store data for our cloud spawns
        static List<CloudData> cloudSpawnList;

        //textures for our bobbing clouds
        static Texture2D redCloud;
        static Texture2D blueCloud;
        static Texture2D greenCloud;
        static Texture2D yellowCloud;

        //an elapsed timer that tracks the elapsed game time
        static float fGameElapsed = 0f;

        //a standard elapsed timer
        static float fElapsed = 0f;

        //bounding points for spawning clouds
        static Vector2 vLowPoint;
        static Vector2 vHighPoint;

    #endregion

        //static constructor to prepare our class for initial start up
        static CloudController()
        {

            //create our lists
            clouds = new List<Cloud>();
            cloudSpawnList = new List<CloudData>();

            //create our boundary points
            vLowPoint = new Vector2(314, 258);
            // Evaluated once, on first use of this class, so the screen size must already be known
            // by then. At 1280x720 this gives (966, 360).
            vHighPoint = new Vector2(SynoRel.GameHelper.getScreenWidth() - 314, SynoRel.GameHelper.getScreenHeight() / 2);

        }

        //complete game reset
        public static void reset()
        {
            clouds.Clear();
            cloudSpawnList.Clear();
            fElapsed = 0;
            fGameElapsed = 0;
        }

        //loads our scripted cloud data for the current level
        public static void loadCloudScript(int levelid)
        {
            //reset first
            reset();

            //if we can find a cloud script
            if (SynoRel.ContentLoader.getXML("Level" + levelid.ToString() + "-CloudData") != null)
            {
                //get our XML data
                List<CloudData> cData = (List<CloudData>)SynoRel.ContentLoader.getXML("Level" + levelid.ToString() + "-CloudData");
                List<CloudData> tempData = new List<CloudData>();

                //some hacky shit here, adding them back into a temp list so we can add "clone" copies of the data into the real list we use
                //to spawn clouds with.  This is so that we don't SET the values of the actual XML data, so we can restore it for when we replay.
                for (int i = 0; i < cData.Count; i++)
                {
                    // Copies are made because update decrements iGroupSize and rewrites fNextSpawn
                    // through the list. CloudData must be a class for that to compile, so without
                    // copies those writes would change the objects returned by getXML.
                    CloudData temp = new CloudData();
                    temp.colour = cData[i].colour;
                    temp.fNextSpawn = cData[i].fNextSpawn;
                    temp.fSpawnDelay = cData[i].fSpawnDelay;
                    temp.fSpawnTime = cData[i].fSpawnTime;
                    temp.iGroupSize = cData[i].iGroupSize;

                    tempData.Add(temp);
                }

                for (int i = 0; i < tempData.Count; i++)
                {
                    cloudSpawnList.Add(tempData[i]);
                }
            }
            else
            {
                // reset has already emptied the list. This swaps in a fresh one for a level with
                // no cloud script.
                cloudSpawnList = new List<CloudData>();
            }
        }

        //adds a cloud to our cloud list from a given position and colour
        public static bool addCloud(Vector2 pos, CloudColour colour)
        {
            Cloud newCloud = new Cloud();
            switch (colour)
            {
                case CloudColour.Random:
                    {
                        //just use a random number on the fly rather than setting up a chance variable
                        System.Random rnd = new System.Random();
                        // The upper bound of Next is exclusive, so this yields a value from 1 to
                        // 4.
                        CloudColour cCol = (CloudColour)rnd.Next(1, 5);

                        switch (cCol)
                        {
                            case CloudColour.Red:
                                {
                                    newCloud.initialise(redCloud, cCol, pos);
                                    break;
                                }
                            case CloudColour.Green:
                                {
                                    newCloud.initialise(greenCloud, cCol, pos);
                                    break;
                                }
                            case CloudColour.Yellow:
                                {
                                    newCloud.initialise(yellowCloud, cCol, pos);
                                    break;
                                }
                            case CloudColour.Blue:
                                {
                                    newCloud.initialise(blueCloud, cCol, pos);
                                    break;
                                }
                        }

                        break;
                    }
                case CloudColour.Red:
                    {
                        newCloud.initialise(redCloud, colour, pos);
                        break;
                    }
                case CloudColour.Blue:
                    {
                        newCloud.initialise(blueCloud, colour, pos);
                        break;
                    }
                case CloudColour.Green:
                    {
                        newCloud.initialise(greenCloud, colour, pos);
                        break;
                    }
                case CloudColour.Yellow:
                    {
                        newCloud.initialise(yellowCloud, colour, pos);
                        break;
                    }
            }

            bool bIntersecting = false;
            bool bValidSpawn = false;

            // Any position passed in is replaced here by one picked between vLowPoint and
            // vHighPoint. With no clouds alive, the first attempt always succeeds.
            for (int i = 0; i < 100; i++)
            {
                newCloud.setPosition(SynoRel.Rand.NextVector2(vLowPoint, vHighPoint));
                bIntersecting = false;

                for (int ii = 0; ii < clouds.Count; ii++)
                {
                    if (newCloud.getExtendedBoundingBox().Intersects(clouds[ii].getExtendedBoundingBox()))
                    { bIntersecting = true; }
                }

                if (!bIntersecting) { break; }
            }

            // Only the last of the up to 100 attempts decides this. If every attempt overlapped,
            // the cloud is dropped and false is returned.
            if (!bIntersecting)
            {
                clouds.Add(newCloud);
                bValidSpawn = true;
            }

            return bValidSpawn;
        }

        //removes a cloud by id
        public static void removeCloud(int id)
        {
            // An out-of-range id is ignored.
            if (id >= 0 && id < clouds.Count) { clouds.RemoveAt(id); }
        }


        //sets our cloud textures once - this is more optimal because we share the same texture when creating new clouds rather than loading for each instance
        public static void setCloudTexture(Texture2D red, Texture2D blue, Texture2D green, Texture2D yellow)
        {
            // These start out null, so clouds created before this call get null textures.
            redCloud = red;
            blueCloud = blue;
            greenCloud = green;
            yellowCloud = yellow;
        }


        //returns the current number of clouds
        public static int getCloudCount() { return clouds.Count; }

        public static Cloud getCloud(int id)
        {
            // An out-of-range id returns null instead of throwing.
            if (id >= 0 && id < clouds.Count) { return clouds[id]; }
            else { return null; }
        }

        //returns the number of clouds remaining to spawn
        public static int getCloudsRemaining()
        {
            // This counts spawn groups, not clouds. An emptied group still counts until an update
            // after its spawn time removes it.
            return cloudSpawnList.Count;
        }


        //applies the forces to the clouds list
        public static void applyForce(SynoRel.Force force)
        {
            for (int i = 0; i < clouds.Count; i++)
            {
                // Clouds that died since the last update still receive the force until update
                // removes them.
                clouds[i].applyForce(force);
            }
        }

        //updates the clouds list
        public static void update(float time)
        {
            //update our regular elapsed timer and game timer
            fElapsed += time;
            // fGameElapsed is compared against fSpawnTime and fNextSpawn, so it must restart at
            // zero with each level.
            fGameElapsed += time;

            //Remember to -always- use a standard FOR loop for deleting/clearing objects from our lists.
            //If you use a standard "foreach" you will get a Modified (list) exception which will crash the game
            //at some point.
            //Another item to note is that we have to step the index back after a removal, otherwise the next
            //item in the list would be skipped.
            for (int i = 0; i < clouds.Count; i++)
            {
                if (clouds[i].getDead() == false)
                {
                    clouds[i].update(time);
                }
                else
                {
                    clouds.RemoveAt(i);
                    i--;
                }
            }


            //if we still have clouds to spawn
            if (cloudSpawnList.Count > 0)
            {
                //iterate through all cloud spawn data
                for (int i = 0; i < cloudSpawnList.Count; i++)
                {
                    //Try spawning some clouds
                    if (fGameElapsed >= cloudSpawnList[i].fSpawnTime)
                    {
                        //if this lot has clouds left to spawn
                        if (cloudSpawnList[i].iGroupSize > 0)
                        {
                            if (fGameElapsed >= cloudSpawnList[i].fNextSpawn)
                            {
                                System.Random rnd = new System.Random();
                                // addCloud overwrites this position with its own random one, so
                                // only the colour matters here.
                                bool bAdded = addCloud(new Vector2(rnd.Next(50, 800), rnd.Next(0, 300)), cloudSpawnList[i].colour);

                                // A failed spawn changes nothing, so the same group tries again on
                                // the next update.
                                if (bAdded)
                                {
                                    cloudSpawnList[i].iGroupSize--;
                                    // For example, a spawn at 12.5 seconds with a delay of 2 makes
                                    // the next one due at 14.5.
                                    cloudSpawnList[i].fNextSpawn = fGameElapsed + cloudSpawnList[i].fSpawnDelay;
                                }
                            }
                        }
                        else
                        {
                            //remove this spawn and iterate back to take account of the fact the list count reduced
                            cloudSpawnList.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }

        }


        //render our clouds
        public static void render(SpriteBatch batch)
        {
            for (int i = 0; i < clouds.Count; i++)
            {
                // A cloud can die after update has run, so dead ones are skipped here rather than
                // drawn.
                if (clouds[i].getDead() == false)
                {
                    clouds[i].render(batch);
                }
            }
        }
    }
}
