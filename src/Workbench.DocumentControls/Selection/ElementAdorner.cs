/*
 * Connects the selection adorner to one page element. The adorner reads the element's bounding box
 * as a WPF Rect, and after a drag it writes the new box and inversion flags back to the element.
 */
using System.Windows;

namespace Workbench.DocumentControls.Selection
{
    /// <summary>
    /// This provides the rectangular selection adorner for a PageElement.
    /// </summary>
    public class ElementAdorner : ElementAdornerBase
    {
        private readonly IElement m_pageElement;

        public ElementAdorner(UIElement adornedElement, IElement pageElement, double scale, ThumbVisibility thumbVisibility)
            : base(adornedElement, scale, thumbVisibility) {
            m_pageElement = pageElement;
        }

        /// <summary>
        /// Returns the box in unscaled element units; the base class multiplies it by the adorner's
        /// scale.
        /// </summary>
        protected internal override Rect GetBoundingBox() => m_pageElement.GetBoundingBox().ToRect();

        public override void SetBoundingBox(RectangleD bounds, bool isHorizontallyInverted, bool isVerticallyInverted)
        {
            m_pageElement.SetBoundingBox(bounds, isHorizontallyInverted, isVerticallyInverted);
        }
    }
}
