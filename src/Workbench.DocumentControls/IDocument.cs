namespace Workbench.DocumentControls
{
    using System;

    /// <summary>
    /// A document with its page count, sizes, selectable elements and a signal to refresh views.
    /// </summary>
    public interface IDocument
    {
        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        int PageCount { get; }
        
        /// <summary>
        /// Enables to select elements on particular pages.
        /// </summary>
        IElementSelectionManager ElementSelectionManager { get; }

        /// <summary>
        /// This event is signaled when rendered content needs to be updated.
        /// </summary>
        event EventHandler VisualsUpdated;

        /// <summary>
        /// Retrieves a given page size.
        /// </summary>
        /// <param name="pageIndex">The index of the page.</param>
        /// <returns>The size of the page.</returns>
        SizeD GetPageSize(int pageIndex);

        /// <summary>
        /// Signals there has been change to the document and 
        /// that all associated views should re-render their documents.
        /// </summary>
        void RefreshVisuals();
    }
}
