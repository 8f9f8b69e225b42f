using System;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// How the pages are to be rendered; it travels with IRenderHintSource.RenderHintChanged.
    /// </summary>
    public class RenderHints : EventArgs
    {
        public double Zoom { get; set; } = 1;
    }
}
