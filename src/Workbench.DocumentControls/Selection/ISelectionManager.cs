/*
 * Internal contract for tracking selected page controls: mark one selected, refresh a set, query
 * which are selected, clear all.
 */
namespace Workbench.DocumentControls.Selection
{
    using System.Collections.Generic;

    internal interface ISelectionManager
    {
        void SetSelected(PageControlBase pageControl);
        void UpdatePageSelections(IEnumerable<PageControlBase> pageControls);
        IEnumerable<PageControlBase> GetSelected(IEnumerable<PageControlBase> pageControls);
        void Clear();
    }
}
