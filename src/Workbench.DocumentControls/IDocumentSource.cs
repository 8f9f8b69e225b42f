namespace Workbench.DocumentControls
{
    using System;

    /// <summary>
    /// A holder for the current document that raises an event when it is replaced.
    /// </summary>
    public interface IDocumentSource
    {
        /// <summary>
        /// This event is signaled when the IDocument provided by this IDocumentSource instance changes.
        /// </summary>
        event EventHandler DocumentChanged;

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        IDocument Document { get; set; }
    }
}
