namespace Workbench.DocumentControls
{
    using System;

    /// <summary>
    /// Allows a client to change the way the document is rendered (anti-aliasing, annotation rendering, etc.)
    /// </summary>
    public interface IRenderHintSource
    {
        /// <summary>
        /// This event is signaled when the render hints change, in which case the view
        /// needs to be updated.
        /// </summary>
        event EventHandler<RenderHints> RenderHintChanged;

        /// <summary>
        /// Gets the render hints.
        /// </summary>
        RenderHints RenderHints { get; }
    }
}
