using System;
using Microsoft.Xna.Framework;

namespace SynoRel
{
    /// <summary>
    /// Provides methods that return random numbers, strings and vectors.  This a static class, so
    /// you can refer to the random number generator anywhere in your code.
    /// </summary>
    public static class Rand
    {
        #region Fields
        /// <summary>
        /// One generator is shared by every caller. System.Random is not synchronized, so the
        /// caller must serialize any concurrent use from several threads.
        /// </summary>
        private static Random mRandom;
        #endregion

        #region Constructors
        static Rand()
        {
            // Created once, before Rand is first used, with the default seed. Nothing in this
            // class reseeds it, so a sequence cannot be replayed.
            mRandom = new Random();
        }
        #endregion

        #region Basic random number functions

        /// <summary>
        /// Returns a random number.
        /// </summary>
        /// <returns>A 32-bit integer that is greater than or 
        /// equal to 0 and less than Int32.MaxValue.</returns>
        /// <seealso cref="System.Random.Next()" />
        public static int Next()
        {
            return mRandom.Next();
        }

        /// <summary>
        /// Returns a random number less than the specified maximum.
        /// </summary>
        /// <param name="maxValue">The exclusive upper bound of the random number to
        /// be generated. maxValue must be greater than or equal to 0.</param>
        /// <returns>A 32-bit signed integer that is greater than or equal to 0, and 
        /// less than maxValue; that is, the range of return values includes 0 but not maxValue.</returns>
        /// <seealso cref="System.Random.Next(System.Int32)" />
        public static int Next(int maxValue)
        {
            // Throws ArgumentOutOfRangeException when maxValue is negative; a maxValue of 0
            // returns 0.
            return mRandom.Next(maxValue);
        }

        /// <summary>
        /// Returns a random number within a specified range.
        /// </summary>
        /// <param name="minValue">The inclusive lower bound of the random number
        /// returned.</param>
        /// <param name="maxValue">The exclusive upper bound of the random number returned.
        /// maxValue must be greater than or equal to minValue.</param>
        /// <returns>A 32-bit signed integer greater than or equal to minValue and less
        /// than maxValue; that is, the range of return values includes minValue but not maxValue.
        /// If minValue equals maxValue, minValue is returned.</returns>
        /// <seealso cref="System.Random.Next(System.Int32,System.Int32)" />
        public static int Next(int minValue, int maxValue)
        {
            // Throws ArgumentOutOfRangeException when minValue exceeds maxValue.
            return mRandom.Next(minValue, maxValue);
        }

        /// <summary>
        /// Returns a random number between 0.0 and 1.0.
        /// </summary>
        /// <returns>A double-precision floating point number that is greater than or equal to 0.0,
        /// and less than 1.0.</returns>
        /// <seealso cref="System.Random.NextDouble" />
        public static double NextDouble()
        {
            return mRandom.NextDouble();
        }

        /// <summary>
        /// Fills an array with random numbers.
        /// </summary>
        /// <param name="Buffer">An array of bytes to contain random numbers.</param>
        /// <exception cref="System.ArgumentNullException">
        /// buffer is a null reference (Nothing in Visual Basic).</exception>
        /// <seealso cref="System.Random.NextBytes(System.Byte[])" />
        public static void NextBytes(byte[] Buffer)
        {
            mRandom.NextBytes(Buffer);
        }
        #endregion

        #region Single random number functions

        /// <summary>
        /// Returns a random number.
        /// </summary>
        /// <returns>A float that is greater than zero, and less than max int.</returns>
        public static float NextFloat()
        {
            // This is the product of two independent draws, so results cluster near zero rather
            // than spreading evenly across the range. For example, 0.5 times 1000 gives 500. Each
            // call consumes two values from the shared generator.
            return (float)mRandom.NextDouble() * mRandom.Next();
        }

        /// <summary>
        /// Returns a random number less than the specified maximum.
        /// </summary>
        /// <param name="maxValue">The exclusive upper bound of the random number to
        /// be generated.</param>
        /// <returns>A float that is greater than zero, and less than maxValue; 
        /// that is, the range of return values are zero to maxValue</returns>
        public static float NextFloat(float maxValue)
        {
            // A negative maxValue yields values between maxValue and zero instead of throwing;
            // e.g. a draw of 0.25 with maxValue 10 gives 2.5.
            return (float)mRandom.NextDouble() * maxValue;
        }

        /// <summary>
        /// Returns a random number within a specified range.
        /// </summary>
        /// <param name="minValue">The inclusive lower bound of the random number
        /// returned.</param>
        /// <param name="maxValue">The exclusive upper bound of the random number returned.</param>
        /// <returns>A float greater than or equal to minValue and less
        /// than maxValue; that is, the range of return values are 
        /// minValue to maxValue.</returns>
        public static float NextFloat(float minValue, float maxValue)
        {
            // Scales the unit draw to the span; e.g. min 2, max 5 and a draw of 0.5 give 2 + 0.5 *
            // 3 = 3.5. If maxValue is below minValue the span is negative and results fall between
            // the two in reverse, with no exception.
            return minValue + (float)mRandom.NextDouble() * (maxValue - minValue);
        }
        #endregion

        #region Random vector functions
        /// <summary>
        /// Returns a random Vector4, setting each value to a random number in
        /// the default range.
        /// </summary>
        /// <returns>A random Vector4.</returns>
        public static Vector4 NextVector4()
        {
            // Components are drawn in X, Y, Z, W order, each from the skewed NextFloat range, so
            // values cluster toward zero.
            return new Vector4(
                NextFloat(),
                NextFloat(),
                NextFloat(),
                NextFloat()
                );
        }

        /// <summary>
        /// Returns a random Vector4, given the maximum values 
        /// for each vector component.
        /// </summary>
        /// <param name="maxValue">A Vector4 indicating the max values for
        /// each vector component.</param>
        /// <returns>A random Vector4.</returns>
        public static Vector4 NextVector4(Vector4 maxValue)
        {
            // Each component is scaled independently, so a zero component in maxValue always
            // yields zero.
            return new Vector4(
                NextFloat(maxValue.X),
                NextFloat(maxValue.Y),
                NextFloat(maxValue.Z),
                NextFloat(maxValue.W)
                );
        }

        /// <summary>
        /// Returns a random Vector4, given the minimum and maximum values
        /// for each component.
        /// </summary>
        /// <param name="minValue">A Vector4 indicating the minimum values for
        /// each vector component.</param>
        /// <param name="maxValue">A Vector4 indicating the maximum values for
        /// each vector component.</param>
        public static Vector4 NextVector4(Vector4 minValue, Vector4 maxValue)
        {
            // Each component uses its own min and max; a component whose bounds are equal always
            // gets that bound.
            return new Vector4(
                NextFloat(minValue.X, maxValue.X),
                NextFloat(minValue.Y, maxValue.Y),
                NextFloat(minValue.Z, maxValue.Z),
                NextFloat(minValue.W, maxValue.W)
                );
        }

        /// <summary>
        /// Returns a random Vector3, setting each value to a random number in
        /// the default range.
        /// </summary>
        /// <returns>A random Vector3.</returns>
        public static Vector3 NextVector3()
        {
            // Same clustering as NextVector4; components draw in X, Y, Z order from the one shared
            // generator.
            return new Vector3(
                NextFloat(),
                NextFloat(),
                NextFloat()
                );
        }

        /// <summary>
        /// Returns a random Vector3, given the maximum values 
        /// for each vector component.
        /// </summary>
        /// <param name="maxValue">A Vector3 indicating the max values for
        /// each vector component.</param>
        /// <returns>A random Vector3.</returns>
        public static Vector3 NextVector3(Vector3 maxValue)
        {
            return new Vector3(
                NextFloat(maxValue.X),
                NextFloat(maxValue.Y),
                NextFloat(maxValue.Z)
                );
        }

        /// <summary>
        /// Returns a random Vector3, given the minimum and maximum values
        /// for each component.
        /// </summary>
        /// <param name="minValue">A Vector3 indicating the minimum values for
        /// each vector component.</param>
        /// <param name="maxValue">A Vector3 indicating the maximum values for
        /// each vector component.</param>
        public static Vector3 NextVector3(Vector3 minValue, Vector3 maxValue)
        {
            return new Vector3(
                NextFloat(minValue.X, maxValue.X),
                NextFloat(minValue.Y, maxValue.Y),
                NextFloat(minValue.Z, maxValue.Z)
                );
        }

        /// <summary>
        /// Returns a random Vector2, setting each value to a random number in
        /// the default range.
        /// </summary>
        /// <returns>A random Vector2.</returns>
        public static Vector2 NextVector2()
        {
            return new Vector2(
                NextFloat(),
                NextFloat()
                );
        }

        /// <summary>
        /// Returns a random Vector2, given the maximum values 
        /// for each vector component.
        /// </summary>
        /// <param name="maxValue">A Vector2 indicating the max values for
        /// each vector component.</param>
        /// <returns>A random Vector2.</returns>
        public static Vector2 NextVector2(Vector2 maxValue)
        {
            return new Vector2(
                NextFloat(maxValue.X),
                NextFloat(maxValue.Y)
                );
        }

        /// <summary>
        /// Returns a random Vector2, given the minimum and maximum values
        /// for each component.
        /// </summary>
        /// <param name="minValue">A Vector2 indicating the minimum values for
        /// each vector component.</param>
        /// <param name="maxValue">A Vector2 indicating the maximum values for
        /// each vector component.</param>
        public static Vector2 NextVector2(Vector2 minValue, Vector2 maxValue)
        {
            return new Vector2(
                NextFloat(minValue.X, maxValue.X),
                NextFloat(minValue.Y, maxValue.Y)
                );
        }
        #endregion
    }
}
