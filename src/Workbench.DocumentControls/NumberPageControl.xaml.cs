/*
 * Wraps an inner page control named PageControl and a text block that shows the page number.
 * Rendering, invalidation, unloading and the visual check all pass straight to the inner control.
 * Initialize sets up the inner control and writes the label before calling the base
 * implementation. A left mouse click raises the page-selected notification with this control's
 * page index.
 */
using System.Windows;
using System.Windows.Input;
using Workbench.DocumentControls.Selection;

namespace Workbench.DocumentControls
{
    public partial class NumberPageControl : PageControlBase, ISelectable
    {
        /// <summary>
        /// Defaults to false, and as a dependency property it can be bound or styled from XAML.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty
            = DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(NumberPageControl),
                new PropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public NumberPageControl()
        {
            InitializeComponent();
        }

        public override void Initialize(IDocument source,IBitmapProvider bitmapProvider, int pageIndex, IRenderHintSource renderHintSource = null)
        {
            PageControl.Initialize(source, bitmapProvider, pageIndex, renderHintSource);
            // pageIndex is zero-based, so index 0 shows "1".
            PageNumberTextBlock.Text = string.Format("{0}", pageIndex + 1);
            base.Initialize(source, bitmapProvider, pageIndex, renderHintSource);
        }

        public override void UnloadVisual()
        {
            PageControl.UnloadVisual();
        }

        public override void Render()
        {
            PageControl.Render();
        }

        public override void Invalidate()
        {
            PageControl.Invalidate();
        }

        public override bool HasVisual
        {
            get { return PageControl.HasVisual; }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Leaves IsSelected unchanged and only raises the page-selected notification.
            OnPageSelected(new PageEventArgs(this.PageIndex));
        }
    }
}
