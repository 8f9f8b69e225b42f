/*
 * Compares two doubles within an inclusive tolerance: 1.00005 is close to 1 at tolerance 0.0001.
 */
using System;

namespace Workbench.DocumentControls
{
    public static class DoubleExtensions
    {
        public static bool IsClose(this double value, double other, double tolerance)
        {
            return Math.Abs(value - other) <= tolerance;
        }
    }
}
