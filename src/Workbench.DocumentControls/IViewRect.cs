/*
 * Pairs a read-only pixel size with a read-only bounds rectangle.
 */
namespace Workbench.DocumentControls
{
    using System.Windows;

    public interface IViewRect
    {
        Size PixelSize { get; }
        Rect Bounds { get; }
    }
}
