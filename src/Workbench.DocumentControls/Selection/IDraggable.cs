namespace Workbench.DocumentControls.Selection
{
    using System;

    /// <summary>
    /// Flags can be combined, e.g. Top | Left is 9 for a corner handle.
    /// </summary>
    [Flags]
    public enum Drag
    {
        None = 0,
        Top = 1,
        Right = 2,
        Bottom = 4,
        Left = 8,
        Move = 16,
    }

    /// <summary>
    /// Tells which edges or motion a drag changes.
    /// </summary>
    public interface IDraggable
    {
        /// <summary>
        /// Gets the type of the drag.
        /// </summary>
        Drag DragType { get; }
    }
}
