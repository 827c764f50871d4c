/*
 * Shared random helpers: a chance gate that runs a callback and a float in a range, both drawing
 * on one static System.Random.
 */
using System;

namespace ClosedTunnel.System3D.TimeLine
{
    public class RandomFunction
    {
        /// <summary>
        /// Runs function with chance n in d, as random.Next(d) yields 0 to d-1; Random(5, 1, f)
        /// runs f one time in five.
        /// </summary>
        public static void Random(int d, int n, Function function)
        {
            if (random.Next(d) < n)
            {
                function();
            }
        }

        public static float NextFloat(float min, float max)
        {
            // Uniform in [min, max); NextFloat(1, 5) scales a value below 1 by 4 and adds 1.
            return (float)(random.NextDouble() * (max - min) + min);
        }
        
        public static System.Random random = new System.Random();
    }
}
