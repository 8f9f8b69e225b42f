/*
 * Looks up six named thumb styles once, from a framework element's resource scope, and exposes
 * them read-only.
 */
using System.Windows;

namespace Workbench.DocumentControls.Selection
{
    public class ThumbStyles
    {
        public ThumbStyles(FrameworkElement frameworkElement)
        {
            // FindResource throws when a key cannot be found, so any missing style makes
            // construction fail.
            Center = (Style)frameworkElement.FindResource("ElementSelectionCenterThumb");
            Border = (Style)frameworkElement.FindResource("ElementSelectionBorderThumb");
            DiagonalLeftRight = (Style)frameworkElement.FindResource("ElementSelectionThumbDiagonalLeftRight");
            Horizontal = (Style)frameworkElement.FindResource("ElementSelectionThumbHorizontal");
            DiagonalRightLeft = (Style)frameworkElement.FindResource("ElementSelectionThumbDiagonalRightLeft");
            Vertical = (Style)frameworkElement.FindResource("ElementSelectionThumbVertical");
        }

        public Style Vertical { get; }
        public Style DiagonalRightLeft { get; }
        public Style Horizontal { get; }
        public Style DiagonalLeftRight { get; }
        public Style Border { get; }
        public Style Center { get; }
    }
}
