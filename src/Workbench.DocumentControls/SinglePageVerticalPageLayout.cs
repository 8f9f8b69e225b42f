using System.Windows;

namespace Workbench.DocumentControls
{
    public class SinglePageVerticalPageLayout : PageLayoutBase
    {
        public SinglePageVerticalPageLayout(int margin) : base(margin, Alignment.HCentered)
        {
        }

        /// <summary>
        /// Pages stand one margin apart from the top down, each centred in the widest page with its
        /// two margins; the scroll viewer centres that width in the viewport.
        /// </summary>
        protected override Rect CalcPageBounds(int pageIndex)
        {
            var size = PageSizeInLayout(pageIndex);
            var width = GetMaxPageWidth() * Zoom + 2 * PageMargin;
            var top = (pageIndex == 0 ? 0 : GetPageBounds(pageIndex - 1).Bottom) + PageMargin;
            return new Rect(new Point((width - size.Width) / 2, top), size);
        }

        public override bool UsesViewportSize => false;
    }
}
