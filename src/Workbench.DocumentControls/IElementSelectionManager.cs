namespace Workbench.DocumentControls
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Tracks which elements are selected on each page and reports changes through
    /// SelectionChanged.
    /// </summary>
    public interface IElementSelectionManager
    {
        /// <summary>
        /// Gets the elements of a particular page.
        /// </summary>
        /// <param name="pageIndex">The index of the page.</param>
        /// <returns>The list of elements</returns>
        IEnumerable<IElement> GetElements(int pageIndex);

        /// <summary>
        /// Sets the elements.
        /// </summary>
        /// <param name="elements">The elements of a particular page.</param>
        void SetElements(IEnumerable<IElement> elements);

        /// <summary>
        /// This event is signaled when some elements are selected.
        /// </summary>
        event EventHandler<ElementSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Clears the selection of all elements.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds the specified element to the selected ones.
        /// </summary>
        /// <param name="element">The element.</param>
        void Add(IElement element);

        /// <summary>
        /// Removes an element from the selected elements.
        /// </summary>
        /// <param name="element">The element.</param>
        void Remove(IElement element);

        /// <summary>
        /// Removes a collection if elements from the selected ones.
        /// </summary>
        /// <param name="elements">A collection of elements.</param>
        void Remove(IEnumerable<IElement> elements);

        /// <summary>
        /// Determines if a particular element has been selected by ID.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>True if the element is contained in the list, otherwise false.</returns>
        bool Contains(IElement element);
    }
}
