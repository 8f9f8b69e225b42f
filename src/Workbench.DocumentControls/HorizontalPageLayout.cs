/*
 * Lays pages out in a single left-to-right row. Each page starts one margin to the right of the
 * previous page's right edge and one margin below the top.
 */
using System.Windows;

namespace Workbench.DocumentControls
{
    public class HorizontalPageLayout : PageLayoutBase
    {
        public HorizontalPageLayout(int margin = 20) : base(margin, Alignment.TopLeft)
        {
        }

        protected override Rect CalcPageBounds(int pageIndex) {
            // The previous page's bounds come from the cache, so each page is computed at most
            // once. With margin 20 and zoomed widths 100 and 150, page 0 spans x 20 to 120 and
            // page 1 starts at 140.
            return new Rect(new Point((pageIndex == 0 ? 0 : GetPageBounds(pageIndex - 1).Right) + PageMargin,
                PageMargin), PageSizeInLayout(pageIndex));
        }

        public override bool UsesViewportSize => false;
    }
}
