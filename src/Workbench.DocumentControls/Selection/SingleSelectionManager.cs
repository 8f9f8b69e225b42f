/*
 * Tracks at most one selected page by index, with -1 meaning none. Selecting the already selected
 * page clears the selection. The other methods apply that index to, or look it up among, the page
 * controls passed in.
 */
using System.Collections.Generic;
using System.Linq;

namespace Workbench.DocumentControls.Selection
{
    internal class SingleSelectionManager : ISelectionManager
    {
        private int m_selectedIndex = (int)Selection.None;

        public void SetSelected(PageControlBase pageControl) {
            // If page 3 is selected, selecting page 3 again clears it; selecting page 5 instead
            // makes 5 the selection.
            if (m_selectedIndex == pageControl.PageIndex) {
                m_selectedIndex = (int)Selection.None;
                return;
            }
            m_selectedIndex = pageControl.PageIndex;
        }

        public void UpdatePageSelections(IEnumerable<PageControlBase> pageControls)
        {
            foreach (var pageControlBase in pageControls)
            {
                // Controls that are not ISelectable are skipped. Every selectable control gets its
                // flag set, which clears the flag on the others.
                if (pageControlBase is ISelectable selectable)
                {
                    selectable.IsSelected = pageControlBase.PageIndex == m_selectedIndex;
                }
            }
        }

        public IEnumerable<PageControlBase> GetSelected(IEnumerable<PageControlBase> pageControls)
        {
            // Returns a list with the first control whose index matches. The list is empty when
            // nothing is selected or the page is not among the given controls.
            var pageControlBase = pageControls.FirstOrDefault(p => p.PageIndex == m_selectedIndex);
            if (pageControlBase != null) {
                return new List<PageControlBase> { pageControlBase };
            }
            return new List<PageControlBase>();
        }

        public void Clear()
        {
            m_selectedIndex = (int)Selection.None;
        }
        enum Selection
        {
            None = -1
        }
    }
}
