namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// This is the base class for the view element which displays and allows interaction with a document and a UI selector.
    /// </summary>
    public abstract class DrawablePageUiSelectorAdornerBase : Adorner, IDisposable
    {
        /// <summary>
        /// The factor by which the document page is enlarged.
        /// </summary>
        protected readonly double m_zoomFactor;

        /// <summary>
        /// The canvas hosting the panel of the UI selector.
        /// </summary>
        protected Canvas m_canvas;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawablePageUiSelectorAdornerBase"/> class.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        /// <param name="zoomable">Provides access to the current zoom level.</param>
        /// <param name="uiSelector">The selector to use.</param>
        protected DrawablePageUiSelectorAdornerBase(UIElement pageView, IZoomable zoomable, IUiSelector uiSelector)
            : base(pageView)
        {
            // store references
            UiSelector = uiSelector;

            // setup control
            m_zoomFactor = zoomable.Zoom;
            // Anchoring to the top left keeps canvas coordinates aligned with the page origin, and
            // the zoom divisions depend on that.
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;

            // The canvas is sized to the selector's page size, which the factory already
            // multiplied by the zoom.
            m_canvas = new Canvas
            {
                Height = UiSelector.PageSize.Height,
                Width = UiSelector.PageSize.Width,
                Background = Brushes.Transparent,
                MaxHeight = UiSelector.PageSize.Height,
                MaxWidth = UiSelector.PageSize.Width,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };

            // A transparent background rather than none makes the whole canvas hit-testable, so it
            // receives every mouse event.
            Cursor = Cursors.Cross;
            m_canvas.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            m_canvas.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            m_canvas.PreviewMouseMove += OnPreviewMouseMove;
            m_canvas.PreviewMouseDown += OnPreviewMouseDown;

            // The selector's panel is the only child and is repositioned on every move.
            m_canvas.Children.Add(UiSelector.Panel);

            // register child elements with WPF
            AddLogicalChild(m_canvas);
            // An adorner shows only the visuals it reports, so the canvas must also be returned by
            // GetVisualChild.
            AddVisualChild(m_canvas);
        }

        /// <summary>
        /// Gets the underlying UI selector.
        /// </summary>
        public IUiSelector UiSelector { get; }

        /// <summary>
        /// Starts the selection process with the specified start-point (in page coordinates).
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        public abstract void StartSelection(Point startPoint);

        /// <summary>
        /// Moves the selection to the specified move-point (in page coordinates).
        /// </summary>
        /// <param name="movePoint">The movement point.</param>
        /// <param name="sameOffset">Whether the X and Y offset is logically linked.</param>
        protected abstract void MoveSelection(Point movePoint, bool sameOffset = false);

        /// <summary>
        /// Ends the selection with the specified end-point (in page coordinates).
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        /// <param name="sameOffset">Whether the X and Y offset is logically linked.</param>
        protected abstract void EndSelection(Point endPoint, bool sameOffset = false);

        /// <summary>
        /// Occurs when the selection process has been finished.
        /// </summary>
        public event EventHandler SelectionFinished;

        /// <summary>
        /// Invokes the selection-finished event.
        /// </summary>
        protected void OnSelectionFinished()
        {
            SelectionFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            // The adorner reports the adorned element's size, whatever the canvas wants.
            m_canvas.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size finalSize)
        {
            m_canvas.Arrange(new Rect(finalSize));
            return m_canvas.RenderSize;
        }

        /// <inheritdoc />
        protected override Visual GetVisualChild(int index)
        {
            // There is exactly one visual child, so every index returns the canvas; after Dispose
            // this is null.
            return m_canvas;
        }

        /// <inheritdoc />
        protected override int VisualChildrenCount => 1;

        /// <summary>
        /// Called when [preview mouse left button down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected abstract void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Called when [preview mouse left button up].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected abstract void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Called when [preview mouse move].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected abstract void OnPreviewMouseMove(object sender, MouseEventArgs e);

        /// <summary>
        /// Called when [preview mouse down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        protected abstract void OnPreviewMouseDown(object sender, MouseButtonEventArgs e);

        /// <inheritdoc />
        public void Dispose()
        {
            // Dispose can run more than once; the null canvas marks it as already disposed.
            if (m_canvas == null)
            {
                return;
            }

            RemoveLogicalChild(m_canvas);
            RemoveVisualChild(m_canvas);
            m_canvas.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            m_canvas.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            m_canvas.PreviewMouseMove -= OnPreviewMouseMove;
            m_canvas.PreviewMouseDown -= OnPreviewMouseDown;
            // Other members use the canvas without null checks, so none of them may be called
            // after Dispose.
            m_canvas = null;
        }
    }
}
