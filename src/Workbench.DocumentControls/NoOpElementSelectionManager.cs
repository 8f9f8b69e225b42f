/*
 * A selection manager that ignores every change: it stores no handlers or elements, and it reports
 * nothing selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// The selection manager of a document without elements: nothing is ever selected.
    /// </summary>
    public class NoOpElementSelectionManager : IElementSelectionManager
    {
        public event EventHandler<ElementSelectionChangedEventArgs> SelectionChanged
        {
            // Handlers are dropped rather than stored, so SelectionChanged can never reach anyone.
            add { }
            remove { }
        }

        public IEnumerable<IElement> GetElements(int pageIndex)
        {
            return Enumerable.Empty<IElement>();
        }

        public void SetElements(IEnumerable<IElement> elements)
        {
        }

        public void Clear()
        {
        }

        public void Add(IElement element)
        {
        }

        public void Remove(IElement element)
        {
        }

        public void Remove(IEnumerable<IElement> elements)
        {
        }

        public bool Contains(IElement element)
        {
            // Because nothing counts as selected, DrawablePageControl creates no element adorners
            // for such a document.
            return false;
        }
    }
}
