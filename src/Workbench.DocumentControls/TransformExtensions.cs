using System.Windows.Media;

namespace Workbench.DocumentControls
{
    public static class TransformExtensions
    {
        /// <summary>
        /// True when the transform mirrors the x axis, as a negative horizontal scale does.
        /// </summary>
        public static bool IsInvertedHorizontally(this Transform transform)
        {
            return transform.Value.M11 < 0;
        }

        /// <summary>
        /// True when the transform mirrors the y axis, as a negative vertical scale does.
        /// </summary>
        public static bool IsInvertedVertically(this Transform transform)
        {
            return transform.Value.M22 < 0;
        }
    }
}
