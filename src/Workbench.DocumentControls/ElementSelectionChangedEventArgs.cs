using System;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// Tells that the selected elements changed; IElementSelectionManager tells which they are.
    /// </summary>
    public class ElementSelectionChangedEventArgs : EventArgs
    {
    }
}
