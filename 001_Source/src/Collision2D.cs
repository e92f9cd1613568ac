/*
 * Tests 2D overlap between rectangles, points and sprites, from cheap rectangle checks up to
 * per-pixel checks. Each per-pixel method first calls the matching SpriteCollision overload, which
 * compares getBoundingBox of both objects. Only when those boxes overlap does it walk the
 * intersection of the two rectangles pixel by pixel, and for an AnimatedSprite that walk uses
 * getFrameBoundingBox. Each pixel lookup turns world coordinates into an index into the object's
 * one-dimensional getAlphaData array, mirrored by GetPerPixelIndex according to the object's
 * SpriteEffects. The PerPixelPoint methods map a single point back into texture space through
 * position, pivot and scale, then read the alpha of colourData there.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

namespace SynoRel
{
    public static class Collision2D
    {
        /// <summary>
        /// Rectangle.Intersects needs an overlap with positive area, so two boxes that only share
        /// an edge, such as one ending at X 10 and another starting at X 10, return false.
        /// </summary>
        public static bool BoundingBoxCollision(Rectangle source, Rectangle destination)
        {
            // Check to see if the a and b intersect each other.
            if (source.Intersects(destination))
            {
                // Collided!
                return true;
            }

            return false;
        }

        /// <summary>
        /// The int casts truncate toward zero, so X -0.5 becomes 0 and can land inside a box whose
        /// Left is 0. Contains includes the left and top edges and excludes the right and bottom
        /// ones.
        /// </summary>
        public static bool PointInBox(Vector2 point, Rectangle destination)
        {
            if (destination.Contains((int)point.X, (int)point.Y))
            {
                //collision happened
                return true;
            }

            return false;
        }

        /// <summary>
        /// The four SpriteCollision overloads run the same test and differ only in argument types.
        /// Each reads getBoundingBox, even for an AnimatedSprite, and each serves as the early-out
        /// for the matching per-pixel overload.
        /// </summary>
        public static bool SpriteCollision(Sprite source, Sprite destination)
        {
            Rectangle recSourceBounding = source.getBoundingBox();
            Rectangle recDestinationBounding = destination.getBoundingBox();

            if (recSourceBounding.Intersects(recDestinationBounding))
            {
                //collision happened
                return true;
            }

            return false;
        }

        public static bool SpriteCollision(AnimatedSprite source, Sprite destination)
        {
            Rectangle recSourceBounding = source.getBoundingBox();
            Rectangle recDestinationBounding = destination.getBoundingBox();

            if (recSourceBounding.Intersects(recDestinationBounding))
            {
                //collision happened
                return true;
            }

            return false;
        }

        public static bool SpriteCollision(Sprite source, AnimatedSprite destination)
        {
            Rectangle recSourceBounding = source.getBoundingBox();
            Rectangle recDestinationBounding = destination.getBoundingBox();

            if (recSourceBounding.Intersects(recDestinationBounding))
            {
                //collision happened
                return true;
            }

            return false;
        }

        public static bool SpriteCollision(AnimatedSprite source, AnimatedSprite destination)
        {
            Rectangle recSourceBounding = source.getBoundingBox();
            Rectangle recDestinationBounding = destination.getBoundingBox();

            if (recSourceBounding.Intersects(recDestinationBounding))
            {
                //collision happened
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when some pixel in the overlap of the two boxes has a nonzero value in both
        /// alpha arrays; the bounding-box test runs first so sprites that do not overlap skip the
        /// pixel loop.
        /// </summary>
        public static bool PerPixelSprite(Sprite source, Sprite destination)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            return IntersectPixels(source.getBoundingBox(),
                                    source.getAlphaData(), source.getEffect(),
                                    destination.getBoundingBox(),
                                    destination.getAlphaData(), destination.getEffect());

        }

        /// <summary>
        /// For an AnimatedSprite the early-out uses getBoundingBox, while the pixel walk uses
        /// getFrameBoundingBox, and its alpha array is indexed with that frame rectangle's width
        /// and height.
        /// </summary>
        public static bool PerPixelSprite(AnimatedSprite source, Sprite destination)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            return IntersectPixels(source.getFrameBoundingBox(),
                                    source.getAlphaData(), source.getEffect(),
                                    destination.getBoundingBox(),
                                    destination.getAlphaData(), destination.getEffect());
        }

        /// <summary>
        /// Same as the previous overload with the roles swapped: here the destination
        /// AnimatedSprite supplies getFrameBoundingBox.
        /// </summary>
        public static bool PerPixelSprite(Sprite source, AnimatedSprite destination)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            return IntersectPixels(source.getBoundingBox(),
                                    source.getAlphaData(), source.getEffect(),
                                    destination.getFrameBoundingBox(),
                                    destination.getAlphaData(), destination.getEffect());
        }

        public static bool PerPixelSprite(AnimatedSprite source, AnimatedSprite destination)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            return IntersectPixels(source.getFrameBoundingBox(),
                                    source.getAlphaData(), source.getEffect(),
                                    destination.getFrameBoundingBox(),
                                    destination.getAlphaData(), destination.getEffect());
        }

        /// <summary>
        /// Scans the overlap of the two rectangles in world coordinates and stops at the first
        /// pixel where both data arrays are nonzero. Each array must hold Width times Height
        /// entries for its rectangle in row-major order, or an index can fall outside it.
        /// </summary>
        private static bool IntersectPixels(Rectangle rectangleA, float[] dataA, SpriteEffects effectA,
                                            Rectangle rectangleB, float[] dataB, SpriteEffects effectB)
        {
            // The overlap bounds are the larger of the tops and lefts and the smaller of the
            // bottoms and rights. For A at Left 0, Width 10 and B at Left 6, Width 10, left is 6
            // and right is 10, giving four columns. With no overlap, top is not below bottom or
            // left is not below right, so the loops run zero times and the method returns false.
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // The same world pixel maps to a different index in each array, because each
                    // rectangle has its own origin, size and flip.
                    float colorA = dataA[GetPerPixelIndex(x, y, rectangleA.Top, rectangleA.Left, rectangleA.Width, rectangleA.Height, effectA)];

                    float colorB = dataB[GetPerPixelIndex(x, y, rectangleB.Top, rectangleB.Left, rectangleB.Width, rectangleB.Height, effectB)];

                    // Any nonzero value counts as solid here; the overloads that take alpha use a
                    // strict greater-than threshold instead.
                    if (colorA != 0 && colorB != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Converts a world pixel to a row-major index inside a rectangle, mirroring the column,
        /// the row or both to match the sprite's flip. Example with Left 10, Top 20, Width 4,
        /// Height 3 and pixel (12, 20): no flip gives 2, horizontal gives 1, vertical gives 10,
        /// both give 9.
        /// </summary>
        private static int GetPerPixelIndex(int x, int y, int top, int left, int width, int height, SpriteEffects effect)
        {
            switch (effect)
            {
                case SpriteEffects.FlipHorizontally:
                    // The column is read from the right, so local column c becomes Width - 1 - c
                    // while the row is unchanged.
                    return (width - 1) - (x - left) + (y - top) * width;
                case SpriteEffects.FlipVertically:
                    // The row is read from the bottom, so local row r becomes Height - 1 - r,
                    // still multiplied by Width as the row stride.
                    return (x - left) + ((height - 1) - (y - top)) * width;
                case SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically:
                    // Only the exact combination of both flags reaches this case, and it mirrors
                    // both the column and the row.
                    return (width - 1) - (x - left) + ((height - 1) - (y - top)) * width;
                default:
                    // SpriteEffects.None, and any value not matched above, uses the unmirrored
                    // row-major index.
                    return (x - left) + (y - top) * width;
            }
        }


        // now one with alpha checks

        public static bool PerPixelSprite(Sprite source, Sprite destination, int alpha)
        {
            // The four overloads that take alpha repeat the IntersectPixels loop inline. They
            // count a pixel as solid only when its value is strictly greater than alpha, so alpha
            // 0 treats every positive value as solid and ignores zero and negative values.
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            Rectangle recSourceBounding = source.getBoundingBox();
            Rectangle recDestinationBounding = destination.getBoundingBox();

            float[] srcColor = source.getAlphaData();
            float[] destColor = destination.getAlphaData();

            //// Find the bounds of the rectangle intersection
            int top = Math.Max(recSourceBounding.Top, recDestinationBounding.Top);
            int bottom = Math.Min(recSourceBounding.Bottom, recDestinationBounding.Bottom);
            int left = Math.Max(recSourceBounding.Left, recDestinationBounding.Left);
            int right = Math.Min(recSourceBounding.Right, recDestinationBounding.Right);

            for (int y = top; y < bottom; ++y)
            {
                for (int x = left; x < right; ++x)
                {
                    // Get the color of both pixels at this point
                    float colorSrc = srcColor[GetPerPixelIndex(x, y, recSourceBounding.Top, recSourceBounding.Left, recSourceBounding.Width, recSourceBounding.Height, source.getEffect())];

                    // The int alpha is converted to float for the comparison, so the threshold
                    // must be on the same scale as the values getAlphaData returns.
                    float colorDest = destColor[GetPerPixelIndex(x, y, recDestinationBounding.Top, recDestinationBounding.Left, recDestinationBounding.Width, recDestinationBounding.Height, destination.getEffect())];

                    // If both pixels are within the alpha limit,
                    // then an intersection has been found
                    if (colorSrc > alpha && colorDest > alpha)
                    {
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        public static bool PerPixelSprite(AnimatedSprite source, Sprite destination, int alpha)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            // The source frame rectangle from getFrameBoundingBox sets both the overlap bounds and
            // the source index, while the early-out above used getBoundingBox.
            Rectangle recSourceBounding = source.getFrameBoundingBox();
            Rectangle recDestinationBounding = destination.getBoundingBox();

            float[] srcColor = source.getAlphaData();
            float[] destColor = destination.getAlphaData();

            //// Find the bounds of the rectangle intersection
            int top = Math.Max(recSourceBounding.Top, recDestinationBounding.Top);
            int bottom = Math.Min(recSourceBounding.Bottom, recDestinationBounding.Bottom);
            int left = Math.Max(recSourceBounding.Left, recDestinationBounding.Left);
            int right = Math.Min(recSourceBounding.Right, recDestinationBounding.Right);

            for (int y = top; y < bottom; ++y)
            {
                for (int x = left; x < right; ++x)
                {
                    // Get the color of both pixels at this point
                    float colorSrc = srcColor[GetPerPixelIndex(x, y, recSourceBounding.Top, recSourceBounding.Left, recSourceBounding.Width, recSourceBounding.Height, source.getEffect())];

                    float colorDest = destColor[GetPerPixelIndex(x, y, recDestinationBounding.Top, recDestinationBounding.Left, recDestinationBounding.Width, recDestinationBounding.Height, destination.getEffect())];

                    // If both pixels are within the alpha limit,
                    // then an intersection has been found
                    if (colorSrc > alpha && colorDest > alpha)
                    {
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        public static bool PerPixelSprite(Sprite source, AnimatedSprite destination, int alpha)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            Rectangle recSourceBounding = source.getBoundingBox();
            Rectangle recDestinationBounding = destination.getFrameBoundingBox();

            float[] srcColor = source.getAlphaData();
            float[] destColor = destination.getAlphaData();

            //// Find the bounds of the rectangle intersection
            int top = Math.Max(recSourceBounding.Top, recDestinationBounding.Top);
            int bottom = Math.Min(recSourceBounding.Bottom, recDestinationBounding.Bottom);
            int left = Math.Max(recSourceBounding.Left, recDestinationBounding.Left);
            int right = Math.Min(recSourceBounding.Right, recDestinationBounding.Right);

            for (int y = top; y < bottom; ++y)
            {
                for (int x = left; x < right; ++x)
                {
                    // Get the color of both pixels at this point

                    float colorSrc = srcColor[GetPerPixelIndex(x, y, recSourceBounding.Top, recSourceBounding.Left, recSourceBounding.Width, recSourceBounding.Height, source.getEffect())];

                    float colorDest = destColor[GetPerPixelIndex(x, y, recDestinationBounding.Top, recDestinationBounding.Left, recDestinationBounding.Width, recDestinationBounding.Height, destination.getEffect())];

                    // If both pixels are within the alpha limit,
                    // then an intersection has been found
                    if (colorSrc > alpha && colorDest > alpha)
                    {
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        public static bool PerPixelSprite(AnimatedSprite source, AnimatedSprite destination, int alpha)
        {
            if (!SpriteCollision(source, destination))
            {
                return false;
            }

            Rectangle recSourceBounding = source.getFrameBoundingBox();
            Rectangle recDestinationBounding = destination.getFrameBoundingBox();

            float[] srcColor = source.getAlphaData();
            float[] destColor = destination.getAlphaData();

            //// Find the bounds of the rectangle intersection
            int top = Math.Max(recSourceBounding.Top, recDestinationBounding.Top);
            int bottom = Math.Min(recSourceBounding.Bottom, recDestinationBounding.Bottom);
            int left = Math.Max(recSourceBounding.Left, recDestinationBounding.Left);
            int right = Math.Min(recSourceBounding.Right, recDestinationBounding.Right);

            for (int y = top; y < bottom; ++y)
            {
                for (int x = left; x < right; ++x)
                {
                    // Get the color of both pixels at this point
                    float colorSrc = srcColor[GetPerPixelIndex(x, y, recSourceBounding.Top, recSourceBounding.Left, recSourceBounding.Width, recSourceBounding.Height, source.getEffect())];

                    float colorDest = destColor[GetPerPixelIndex(x, y, recDestinationBounding.Top, recDestinationBounding.Left, recDestinationBounding.Width, recDestinationBounding.Height, destination.getEffect())];

                    // If both pixels are within the alpha limit,
                    // then an intersection has been found
                    if (colorSrc > alpha && colorDest > alpha)
                    {
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        /// <summary>
        /// Checks one point against a non-animated sprite: first the bounding box, then the alpha
        /// byte of the texel under the point, which must be above zero for a hit.
        /// </summary>
        public static bool PerPixelPoint(Vector2 point, Sprite destination)
        {
            if (!PointInBox(point, destination.getBoundingBox()))
            {
                return false;
            }

            // Subtracting position and adding pivot gives the point relative to the texture's
            // top-left corner, and the division below undoes scaling. Example: point (110, 60),
            // position (100, 50), pivot (8, 8) and scale (2, 2) give (18, 18), then (9, 9).
            Vector2 vPixel = point - destination.getPosition() + destination.getPivot();

            //This is same as dividing point by destination.getScale()
            vPixel /= destination.getScale();

            //This give you the index of a 2D array in a 1D format. 
            //Much better then making a 2d array and saves using the loops to 
            //find the index in a 2D array  
            int index = (int)vPixel.X + (int)vPixel.Y * destination.getSource().Width;

            // Color.A is a byte, so any alpha from 1 to 255 counts as a hit.
            if (destination.colourData[index].A > 0)
            {
                return true;
            }
            return false;
        }

        public static bool PerPixelPoint(Vector2 point, AnimatedSprite destination)
        {
            if (!PointInBox(point, destination.getBoundingBox()))
            {
                return false;
            }

            Vector2 vPixel = point - destination.getPosition() + destination.getPivot();
            vPixel /= destination.getScale();

            // Finds the frame's cell by shifting the local texel by frame column times getWidth
            // and frame row times getHeight, with getSource().Width as the row stride. Example:
            // column 2, row 1, a 32 by 32 frame, stride 128 and local (5, 3) give X 69, Y 35 and
            // index 69 + 35 * 128 = 4549.
            int index = (int)vPixel.X + destination.getFrameColumn() * destination.getWidth() + ((int)vPixel.Y + destination.getFrameRow() * destination.getHeight()) * destination.getSource().Width;

            if (destination.colourData[index].A > 0)
            {
                return true;
            }
            return false;
        }

        // alpha checks
        public static bool PerPixelPoint(Vector2 point, Sprite destination, int alpha)
        {
            if (!PointInBox(point, destination.getBoundingBox()))
            {
                return false;
            }

            Vector2 vPixel = point - destination.getPosition() + destination.getPivot();

            vPixel /= destination.getScale();

            // Uses the same mapping as the first PerPixelPoint overload, with no frame offset.
            int index = (int)vPixel.X + (int)vPixel.Y * destination.getSource().Width;

            // A hit needs the alpha byte to be strictly above alpha, so alpha 0 behaves like the
            // overload without a threshold, and alpha 255 or more never hits.
            if (destination.colourData[index].A > alpha)
            {
                return true;
            }

            return false;
        }
    }
}
