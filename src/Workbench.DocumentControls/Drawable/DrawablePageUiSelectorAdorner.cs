namespace Workbench.DocumentControls.Drawable
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// This adorner is the view element which displays and allows interaction with a document and a UI selector.
    /// </summary>
    /// <remarks>
    /// This adorner uses a click-down / drag / click-up gesture for the most shapes.
    /// For drawings which consists of multiple points, e.g. like polygons, use the DocumentPageUiAreaPointSelectorAdorner instead.
    /// </remarks>
    public class DrawablePageUiSelectorAdorner : DrawablePageUiSelectorAdornerBase
    {
        private bool m_isSelecting;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawablePageUiSelectorAdorner"/> class.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        /// <param name="zoomable">Provides access to the current zoom level.</param>
        /// <param name="uiSelector">The selector to use.</param>
        public DrawablePageUiSelectorAdorner(UIElement pageView, IZoomable zoomable, IUiSelector uiSelector)
            : base(pageView, zoomable, uiSelector)
        {
        }

        /// <inheritdoc />
        public override void StartSelection(Point startPoint)
        {
            // the canvas should capture mouse to ensure mouse input
            m_canvas.CaptureMouse();

            // There is no guard here, so a second press restarts the selection from the new point.
            m_isSelecting = true;

            UiSelector.Start(startPoint);
        }

        /// <inheritdoc />
        protected override void MoveSelection(Point movePoint, bool sameOffset = false)
        {
            if (!m_isSelecting)
            {
                return;
            }

            // ignore minor movements
            var vector = movePoint - UiSelector.CreationData.StartPoint;
            // The threshold is 0.001, finer than the polygon adorner's 0.01, so small drags still
            // redraw.
            if (vector.Length < 0.001)
            {
                return;
            }

            UiSelector.Move(movePoint, sameOffset);
        }

        /// <inheritdoc />
        protected override void EndSelection(Point endPoint, bool sameOffset = false)
        {
            if (!m_isSelecting)
            {
                return;
            }

            // The flag is cleared first, so a late move or a repeated release does nothing.
            m_isSelecting = false;

            // the canvas should release the mouse capturing
            m_canvas.ReleaseMouseCapture();

            UiSelector.Move(endPoint, sameOffset);

            // set (page) coordinates
            UiSelector.CreationData.StartPoint = new Point(UiSelector.CreationData.StartPoint.X / m_zoomFactor, UiSelector.CreationData.StartPoint.Y / m_zoomFactor);
            // Division by the zoom turns view units into page units; e.g. (90,60) at zoom 2
            // becomes (45,30).
            UiSelector.CreationData.EndPoint = new Point(UiSelector.CreationData.EndPoint.X / m_zoomFactor, UiSelector.CreationData.EndPoint.Y / m_zoomFactor);

            OnSelectionFinished();
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StartSelection(e.GetPosition(this));
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(this).GetPointWithinBounds(new Point(), new Point(UiSelector.PageSize.Width, UiSelector.PageSize.Height));
            // Holding Shift when the button is released forces equal X and Y offsets, which gives
            // a square or a circle.
            EndSelection(point, (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift);
            e.Handled = true;
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // The pointer is clamped to the zoomed page before the move is applied.
            var point = e.GetPosition(this).GetPointWithinBounds(new Point(), new Point(UiSelector.PageSize.Width, UiSelector.PageSize.Height));
            MoveSelection(point, (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift);
            e.Handled = true;
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // prevent any events which are not the primary button
            if (e.ChangedButton != MouseButton.Left)
            {
                e.Handled = true;
            }
        }
    }
}
