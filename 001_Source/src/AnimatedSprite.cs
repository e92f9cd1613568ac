using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    /// <summary>
    /// Sprite animation class
    /// </summary>
    public class AnimatedSprite:Sprite
    {
        private bool bPlaying;

        private List<Animation> animList;
        private int iCurrentAnimation;

        private int iFramesX = 1;
        private int iFramesY = 1;
        private int iFrameSizeX;
        private int iFrameSizeY;

        private int iFrameCount = 1;
        private bool bAnimationFinished = true;

        private List<Rectangle> frameBounds;
        private List<float[]> frameAlphas;

        public int iCurrentFrame;
        public float fLastUpdate;
        public float fUpdateTime;
        public float fElapsed;

        public AnimatedSprite()
        {
            animList = new List<Animation>();
            frameBounds = new List<Rectangle>();
            frameAlphas = new List<float[]>();

            fRotation = 0.0f;
            vPosition = Vector2.Zero;
            vScale = Vector2.One;

            tSource = null;
            cTint = Color.White;

            vPivot = Vector2.Zero;

            iWidth = iFrameSizeX;
            iHeight = iFrameSizeY;
        }

        /// <summary>
        /// Initialise an animated sprite
        /// </summary>
        /// <param name="image">The spritesheet</param>
        /// <param name="framex">The width of one frame of the spritesheet</param>
        /// <param name="framey">The height of one frame of the spritesheet</param>
        /// <param name="loop">True if the animation loops</param>
        /// <param name="delay">The amount of time between frame changes</param>
        public void initialise(Texture2D image, int framex, int framey, bool loop = false, float delay = 0.08f)
        {
            tSource = image;
            // Integer division drops any partial frame at the right or bottom edge; a 256x128
            // sheet with 64x64 frames gives 4 columns, 2 rows and 8 frames. A frame size of zero
            // throws.
            iFramesX =image.Width/framex;
            iFramesY = image.Height/framey;
            iFrameSizeX = framex;
            iFrameSizeY = framey;
            iFrameCount = iFramesX * iFramesY;
            fUpdateTime = delay;

            // This must follow the frame count, because addAnimation clamps the end frame to
            // iFrameCount - 1. As the first entry in animList it is index 0, which
            // iCurrentAnimation already selects.
            addAnimation("default", 0, iFrameCount - 1, delay, loop, false);

            ExTexture sheet = new ExTexture();
            sheet.initialise(image, true, false, framex, framey, true);
            colourData = sheet.colourData;
            frameBounds = sheet.frameBounds;
            frameAlphas = sheet.frameAlphas;
        }

        /// <summary>
        /// Initialise using an existing ExTexture
        /// </summary>
        /// <param name="image">ExTexture to use as an image source</param>
        /// <param name="loop">True if animation should repeat</param>
        /// <param name="delay">Time between in-animation frame changes</param>
        public void initialise(ExTexture image, bool loop, float delay)
        {
            tSource = image.texture;
            iFramesX = image.iFramesX;
            iFramesY = image.iFramesY;
            iFrameSizeX = image.iFrameSizeX;
            iFrameSizeY = image.iFrameSizeY;
            iFrameCount = image.iFrameCount;
            fUpdateTime = delay;

            addAnimation("default", 0, iFrameCount - 1, delay, loop, false);

            colourData = image.colourData;
            // These lists are the ExTexture's own instances, so changes on either side show on
            // both.
            frameBounds = image.frameBounds;
            frameAlphas = image.frameAlphas;
        }

        public Rectangle getBoundingBox()
        {
            // Only a single flip is mirrored; FlipHorizontally combined with FlipVertically falls
            // through to the unflipped box.
            switch (effect)
            {
                case SpriteEffects.FlipHorizontally:
                    // Mirrors the frame's tight bounds inside the frame. With 64-wide frames and
                    // bounds X=10, Width=20, Right is 30, so the box starts 34 pixels in. The
                    // offset is unscaled; only width and height take vScale.
                    return new Rectangle((int)(vPosition.X - vPivot.X + (iFrameSizeX - frameBounds[iCurrentFrame].Right)), (int)(vPosition.Y - vPivot.Y + frameBounds[iCurrentFrame].Y), (int)(frameBounds[iCurrentFrame].Width * vScale.X), (int)(frameBounds[iCurrentFrame].Height * vScale.Y));
                case SpriteEffects.FlipVertically:
                    return new Rectangle((int)(vPosition.X - vPivot.X + frameBounds[iCurrentFrame].X), (int)(vPosition.Y - vPivot.Y + (iFrameSizeY - frameBounds[iCurrentFrame].Bottom)), (int)(frameBounds[iCurrentFrame].Width * vScale.X), (int)(frameBounds[iCurrentFrame].Height * vScale.Y));
                default:
                    return new Rectangle((int)(vPosition.X - vPivot.X + frameBounds[iCurrentFrame].X), (int)(vPosition.Y - vPivot.Y + frameBounds[iCurrentFrame].Y), (int)(frameBounds[iCurrentFrame].Width * vScale.X), (int)(frameBounds[iCurrentFrame].Height * vScale.Y));
            }
        }

        /// <summary>
        /// Returns a bounding box which is the size of one entire frame
        /// </summary>
        /// <returns></returns>
        public Rectangle getFrameBoundingBox()
        {
            return new Rectangle((int)(vPosition.X - vPivot.X), (int)(vPosition.Y - vPivot.Y), (int)((iFrameSizeX) * vScale.X), (int)((iFrameSizeY) * vScale.Y));
        }

        /// <summary>
        /// Gets the width of a single frame
        /// </summary>
        /// <returns>The width of a single frame</returns>
        public int getWidth()
        {
            return iFrameSizeX;
        }

        /// <summary>
        /// Gets the height of a single frame
        /// </summary>
        /// <returns>The height of a single frame</returns>
        public int getHeight()
        {
            return iFrameSizeY;
        }

        /// <summary>
        /// Gets the alpha data of the current frame
        /// </summary>
        /// <returns>An array of alpha data for the current frame</returns>
        public float[] getAlphaData()
        {
            // No bounds check; a frame index past the list throws.
            return frameAlphas[iCurrentFrame];
        }

        public Color[] getColourData()
        {
            Color[] frameData = new Color[iFrameSizeX * iFrameSizeY];
            int i = 0;

            for(int y = 0; y < iFrameSizeY; y++)
                for(int x = 0; x < iFrameSizeX; x++)
                {
                    // colourData covers the whole sheet row by row, tSource.Width pixels per row.
                    // With a 256-wide sheet and 64x32 frames, column 1 and row 2 start at 64 +
                    // 2*32*256 = 16448, and pixel (x, y) adds x + y*256.
                    frameData[i] = colourData[(getFrameColumn() * iFrameSizeX) + x + (y * tSource.Width) + (getFrameRow() * (iFrameSizeY * tSource.Width))];
                    i++;
                }

            return frameData;
        }

        /// <summary>
        /// Gets the current frame as an individual texture
        /// </summary>
        /// <returns>The current frame as a texture</returns>
        public Texture2D getFrameTexture()
        {
            // Builds a new texture on every call, and the caller is responsible for disposing it.
            Texture2D tempTexture = new Texture2D(GameHelper.getDevice(), iFrameSizeX, iFrameSizeY, false, SurfaceFormat.Color);
            tempTexture.SetData(getColourData());

            return tempTexture;
        }

        /// <summary>
        /// Gets the frame count of the entire animation
        /// </summary>
        /// <returns>The number of frames making up the animation</returns>
        public int getFrameCount()
        {
            return iFrameCount;
        }

        /// <summary>
        /// Add an animation
        /// </summary>
        /// <param name="name">Name of the animation</param>
        /// <param name="startframe">First frame of the animation</param>
        /// <param name="endframe">Last frame of the animation</param>
        /// <param name="updaterate">Time between frames</param>
        /// <param name="loop">True if the animation is to repeat</param>
        public void addAnimation(string name, int startframe, int endframe, float updaterate, bool loop, bool reverse = false)
        {
            // Calls with a null or empty name are ignored without any signal.
            if ((name == null) || (name == ""))
                return;
            else
            {
                //Ensure good introduction of data
                if (updaterate < 0.0f)
                    updaterate = 0.0f;

                //Check forward direction case
                if (reverse == false)
                {
                    if (endframe > iFrameCount - 1)
                        endframe = iFrameCount - 1;

                    // Forward ranges keep start below end. ("a", 5, 5) becomes 4..5. With a
                    // single-frame sheet the end is 0, start falls to -1 and is then clamped back
                    // to 0.
                    if (startframe >= endframe)
                        startframe = endframe - 1;

                    if (startframe < 0)
                        startframe = 0;
                }
                //Backward direction case
                else
                {
                    //Check if the end frame is past the front boundary
                    if (endframe < 0)
                        endframe = 0;

                    //Check for an over-lap generated by too small a frame range
                    if (startframe <= endframe)
                        startframe = endframe + 1;

                    //Check if the start frame is out of bounds
                    if (startframe > iFrameCount - 1)
                        startframe = iFrameCount - 1;
                }

                Animation tempAnim = new Animation();
                tempAnim.sName = name;
                tempAnim.iStartFrame = startframe;
                tempAnim.iEndFrame = endframe;
                tempAnim.fUpdateRate = updaterate;
                tempAnim.bLoop = loop;
                tempAnim.bReverse = reverse;
                // Duplicate names are kept; setCurrentAnimation selects the last one added.
                animList.Add(tempAnim);
            }
        }

        /// <summary>
        /// Change the current animation
        /// </summary>
        /// <param name="name">Name of the new animation</param>
        public void setCurrentAnimation(string name)
        {
            int animIndex = -1;

            // No break, so the last matching entry wins.
            for (int i = 0; i < animList.Count; i++)
            {
                if (name == animList[i].sName)
                    animIndex = i;
            }

            // An unknown name does nothing. Selecting the animation that is already current does
            // not rewind it. Neither case touches bPlaying or fElapsed.
            if (animIndex >= 0 && animIndex != iCurrentAnimation)
            {
                iCurrentAnimation = animIndex;
                iCurrentFrame = animList[iCurrentAnimation].iStartFrame;
                bAnimationFinished = false;
            }
        }

        public bool isPlaying()
        {
            return bPlaying;
        }

        public void resetAnimation()
        {
            //Reset to beginning
            iCurrentFrame = animList[iCurrentAnimation].iStartFrame;
            fLastUpdate = 0.0f;
            fUpdateTime = 0.0f;
            fElapsed = 0.0f;
            // Unlike reset(), this also stops playback and clears the timers.
            pause();
            bAnimationFinished = true;
        }

        public bool isAnimationFinished()
        {
            return bAnimationFinished;
        }

        public string getCurrentAnimation()
        {
            return animList[iCurrentAnimation].sName;
        }

        public void setCurrentFrame(int frame)
        {
            iCurrentFrame = frame;
        }

        public int getCurrentFrame()
        {
            return iCurrentFrame;
        }

        /// <summary>
        /// Which row of frames the current frame is located in
        /// as a representation of which "line" of animation the sprite is using
        /// i.e. 2nd row of 3 frames on an 4x8 spritesheet is frame 7
        /// </summary>
        /// <returns>The row</returns>
        public int getFrameRow()
        {
            // Frames are numbered row by row from 0. With 4 columns, frame 7 is row 1, column 3.
            return iCurrentFrame / iFramesX;
        }

        /// <summary>
        /// Which column of frames the current frame is located in
        /// as a representation of which "frame" of animation the sprite is using
        /// </summary>
        /// <returns>The column</returns>
        public int getFrameColumn()
        {
            return iCurrentFrame % iFramesX;
        }

        /// <summary>
        /// Begins animation playback
        /// </summary>
        public void play()
        {
            bPlaying = true;
            bAnimationFinished = false;
        }

        /// <summary>
        /// Pauses animation playback
        /// </summary>
        public void pause()
        {
            bPlaying = false;
        }

        /// <summary>
        /// Returns the animation to the beginning
        /// </summary>
        public void reset()
        {
            // Rewinds without pausing, so a playing sprite carries on from the start frame on the
            // next tick.
            iCurrentFrame = animList[iCurrentAnimation].iStartFrame;
            bAnimationFinished = true;
        }

        /// <summary>
        /// Manages frame updating along with various animation effects such as
        /// looping and stopping
        /// </summary>
        /// <param name="elapsed">The time elapsed since the last update in seconds</param>
        public void update(float elapsed)
        {
            // Time builds up even while paused, so the first update after play() can advance at
            // once.
            fElapsed += elapsed;
            if((fElapsed >= animList[iCurrentAnimation].fUpdateRate) && bPlaying)
            {
                // Any time beyond the rate is discarded rather than carried over, so a call
                // advances at most one frame however large elapsed is.
                fElapsed = 0.0f;

                //If the animation isn't going backwards
                if (animList[iCurrentAnimation].bReverse == false)
                {
                    //If the current frame is past/at the boundary of the sprite sheet or the end of the animation
                    if ((iCurrentFrame >= iFrameCount - 1) || (iCurrentFrame >= animList[iCurrentAnimation].iEndFrame))
                    {
                        //Check if the animation is to repeat
                        if (animList[iCurrentAnimation].bLoop == true)
                        {
                            iCurrentFrame = animList[iCurrentAnimation].iStartFrame;
                        }
                        else
                        {
                            //Ensure the animation doesn't get too long
                            iCurrentFrame = animList[iCurrentAnimation].iEndFrame;
                            // Playback is not stopped. The sprite holds the end frame and bPlaying
                            // stays true.
                            bAnimationFinished = true;
                        }
                    }
                    else
                        iCurrentFrame++;
                }
                //If it does go backwards
                else
                {
                    //If the current frame is at the front boundary or past the last frame of the animation
                    if ((iCurrentFrame <= 0 || (iCurrentFrame <= animList[iCurrentAnimation].iEndFrame)))
                    {
                        //Check if the animation is to repeat
                        if (animList[iCurrentAnimation].bLoop == true)
                        {
                            iCurrentFrame = animList[iCurrentAnimation].iStartFrame;
                        }
                        else
                        {
                            //Ensure the frame range is maintained
                            iCurrentFrame = animList[iCurrentAnimation].iEndFrame;
                            bAnimationFinished = true;
                        }
                    }
                    else
                        iCurrentFrame--;
                }
            }
        }

        /// <summary>
        /// Renders the current frame of animation
        /// </summary>
        /// <param name="batch">SpriteBatch used for drawing</param>
        public void render(SpriteBatch batch)
        {
            // Begin and End happen here, so the batch must not already be between Begin and End
            // when this is called.
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Rectangle destination = new Rectangle((int)vPosition.X, (int)vPosition.Y, (int)(iFrameSizeX * vScale.X), (int)(iFrameSizeY * vScale.Y));
            Rectangle source = new Rectangle(iFrameSizeX * getFrameColumn(), iFrameSizeY * getFrameRow(), iFrameSizeX, iFrameSizeY);
            // vPivot is used as the origin in source-frame pixels for rotation and placement.
            batch.Draw(tSource, destination, source, cTint, fRotation, vPivot,
                effect, 0.0f);
            batch.End();
        }

        public int getEndFrame()
        {
            return animList[iCurrentAnimation].iEndFrame;
        }

        public int getStartFrame()
        {
            return animList[iCurrentAnimation].iStartFrame;
        }

        public int getAnimationFrameCount()
        {
            // This is end minus start, so 2..5 gives 3 although four frames are shown. It is
            // negative for reverse animations.
            return (animList[iCurrentAnimation].iEndFrame - animList[iCurrentAnimation].iStartFrame);
        }
    }
}
