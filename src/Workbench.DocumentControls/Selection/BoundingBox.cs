/*
 * Carries a rectangle plus flags that tell whether it is mirrored horizontally or vertically. Both
 * flags default to false.
 */
using System.Windows;

namespace Workbench.DocumentControls.Selection
{
    public class BoundingBox
    {
        public bool IsInvertedHorizontally { get; }
        public bool IsInvertedVertically { get; }

        public BoundingBox(Rect bounds, bool isInvertedHorizontally = false, bool isInvertedVertically = false)
        {
            IsInvertedHorizontally = isInvertedHorizontally;
            IsInvertedVertically = isInvertedVertically;
            Bounds = bounds;
        }

        public Rect Bounds { get; }
    }
}
