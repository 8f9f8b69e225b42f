/*
 * A drawable that reports area selection as its selector type and answers selector requests with a
 * UiAreaSelector for the page size. Subclasses supply shape creation and drawing.
 */
using System.Windows;

namespace Workbench.DocumentControls.Drawable
{
    public abstract class AreaSelectionDrawableBase : DrawableBase
    {
        public override SelectorType SelectorType => SelectorType.AreaSelection;

        public abstract override void CreatePresetShape(IDocument document, int pageIndex, CreationData creationData);

        protected abstract override FrameworkElement DrawImpl(CreationData creationData);

        public override IUiSelector CreateUiSelector(Size pageSize) {
            return new UiAreaSelector(pageSize, this);
        }
    }
}
