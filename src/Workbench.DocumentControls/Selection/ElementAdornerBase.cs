/*
 * Draws a rectangular selection frame with drag handles over an element and turns handle drags
 * into a new bounding box for it. A border thumb covering the box moves the element; with ShowAll,
 * a center thumb plus four corner and four edge thumbs are added, each tagged with the Drag flags
 * it changes. During a drag, the handlers record the start and current mouse positions and request
 * an arrange. In that arrange, GetBounds applies a translate or scale transform to the scaled box
 * to show a preview. When a drag ends with real movement, the previewed box is divided by the
 * scale and given to the subclass's SetBoundingBox, and then ElementUpdated is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Workbench.DocumentControls.Selection
{
    using Thumb = System.Windows.Controls.Primitives.Thumb;

    /// <summary>
    /// This provides the rectangular selection adorner for a PageElement.
    /// </summary>
    public abstract class ElementAdornerBase : Adorner, IScalableAdorner
    {
        /// <summary>
        /// NoResizers keeps only the border thumb, leaving a frame that can move the element but
        /// not resize it.
        /// </summary>
        public enum ThumbVisibility
        {
            ShowAll,
            NoResizers,
        }

        /// <summary>
        /// These stay null under NoResizers, so code touching them must check m_thumbVisibility
        /// first.
        /// </summary>
        private readonly Thumb m_topLeftThumb;
        private readonly Thumb m_topRightThumb;
        private readonly Thumb m_bottomLeftThumb;
        private readonly Thumb m_bottomRightThumb;
        private readonly Thumb m_topCenterThumb;
        private readonly Thumb m_rightCenterThumb;
        private readonly Thumb m_bottomCenterThumb;
        private readonly Thumb m_leftCenterThumb;
        private readonly Thumb m_centerThumb;
        private readonly Thumb m_borderThumb;
        /// <summary>
        /// Children are drawn in this order. The border thumb is added first, so handles added
        /// after it draw above it and take clicks where they overlap.
        /// </summary>
        protected readonly VisualCollection m_visualCollection;
        /// <summary>
        /// Holds the flags of the handle being dragged. It is Drag.None when idle, which makes
        /// GetBounds return the stored box unchanged.
        /// </summary>
        protected Drag m_currentDrag;
        /// <summary>
        /// Both positions are in this adorner's coordinates, read through Mouse.GetPosition(this),
        /// the same space as the scaled bounding box.
        /// </summary>
        private Point m_dragCurrentMousePosition;
        private Point m_dragStartMousePosition;
        /// <summary>
        /// Converts element units to adorner pixels: boxes are multiplied by it for display and
        /// divided by it when written back.
        /// </summary>
        protected double m_scale;
        private readonly ThumbVisibility m_thumbVisibility;
        /// <summary>
        /// Shared by every corner and edge handle, taken from the styled Width and Height of the
        /// top-left thumb.
        /// </summary>
        private readonly Size m_thumbSize;
        protected bool m_shouldMaintainAspectRatio;

        public abstract void SetBoundingBox(RectangleD bounds, bool isHorizontallyInverted, bool isVerticallyInverted);

        /// <summary>
        /// Raised only after a completed drag has written new bounds to the element.
        /// </summary>
        public event EventHandler ElementUpdated;

        private class DraggableThumb : Thumb, IDraggable
        {
            public DraggableThumb(Drag dragType, Style thumbStyle) {
                DragType = dragType;
                if (thumbStyle != null) {
                    Style = thumbStyle;
                }
            }

            public Drag DragType { get; }
        }

        protected ElementAdornerBase(UIElement adornedElement, double scale, ThumbVisibility thumbVisibility)
            : base(adornedElement) {
            // Thumb styles are looked up as resources from the adorned element, because the new
            // adorner is in no tree yet; they must be reachable from the element's resource scope.
            var thumbStyles = new ThumbStyles((FrameworkElement)adornedElement);

            m_scale = scale;
            m_thumbVisibility = thumbVisibility;
            m_visualCollection = new VisualCollection(this);
            // Created whatever the visibility setting, so the frame can always move the element.
            m_borderThumb = CreateThumb(Drag.Move, thumbStyles.Border);
            m_visualCollection.Add(m_borderThumb);

            // Made before the visibility check because its size is needed even with NoResizers. It
            // is added to the visuals only in the ShowAll case below.
            var topLeftThumb = CreateThumb(Drag.Top | Drag.Left, thumbStyles.DiagonalLeftRight);
            m_thumbSize = new Size(topLeftThumb.Width, topLeftThumb.Height);

            if (thumbVisibility == ThumbVisibility.NoResizers)
                return;
            m_centerThumb = CreateThumb(Drag.Move, thumbStyles.Center);
            m_visualCollection.Add(m_centerThumb);

            m_topLeftThumb = topLeftThumb;
            m_visualCollection.Add(m_topLeftThumb);

            m_leftCenterThumb = CreateThumb(Drag.Left, thumbStyles.Horizontal);
            m_visualCollection.Add(m_leftCenterThumb);

            m_bottomLeftThumb = CreateThumb(Drag.Bottom | Drag.Left, thumbStyles.DiagonalRightLeft);
            m_visualCollection.Add(m_bottomLeftThumb);

            m_bottomCenterThumb = CreateThumb(Drag.Bottom, thumbStyles.Vertical);
            m_visualCollection.Add(m_bottomCenterThumb);

            m_bottomRightThumb = CreateThumb(Drag.Right | Drag.Bottom, thumbStyles.DiagonalLeftRight);
            m_visualCollection.Add(m_bottomRightThumb);

            m_rightCenterThumb = CreateThumb(Drag.Right, thumbStyles.Horizontal);
            m_visualCollection.Add(m_rightCenterThumb);

            m_topRightThumb = CreateThumb(Drag.Top | Drag.Right, thumbStyles.DiagonalRightLeft);
            m_visualCollection.Add(m_topRightThumb);

            m_topCenterThumb = CreateThumb(Drag.Top, thumbStyles.Vertical);
            m_visualCollection.Add(m_topCenterThumb);
        }

        /// <summary>
        /// Only usable with ShowAll; under NoResizers the center thumb is never created.
        /// </summary>
        protected void HideCenterThumb() {
            m_centerThumb.Visibility = Visibility.Hidden;
        }

        protected override int VisualChildrenCount => m_visualCollection.Count;

        private DraggableThumb CreateThumb(Drag dragType, Style thumbStyle) {
            var thumb = new DraggableThumb(dragType, thumbStyle);
            // All thumbs share these three handlers; the sender's DragType tells them apart.
            thumb.DragStarted += DragStarted;
            thumb.DragDelta += DragDelta;
            thumb.DragCompleted += DragEnd;
            return thumb;
        }

        private void DragEnd(object sender, DragCompletedEventArgs e) {
            e.Handled = true;
            // A canceled drag, or one that moved no more than 0.01 on both axes, leaves the
            // element's bounds untouched.
            if (!e.Canceled && DragOccurred(e)) {
                // OnDragEnd must run while m_currentDrag still holds the drag, because GetBounds
                // builds the new box from it.
                OnDragEnd();
            }
            // Cleared in every case, and an arrange asked for, so the handles show the element's
            // stored bounds instead of a drag preview.
            m_currentDrag = Drag.None;
            InvalidateArrange();
        }

        /// <summary>
        /// Takes the previewed box, converts it back to element units, and stores it with its
        /// inversion flags. For example, at scale 2 a box previewed 160 pixels wide is stored 80
        /// units wide.
        /// </summary>
        protected virtual void OnDragEnd() {
            var bounds = GetBounds();
            var r = bounds.Bounds;
            r.Scale(1 / m_scale, 1 / m_scale);
            SetBoundingBox(r.ToRectangleD(), bounds.IsInvertedHorizontally, bounds.IsInvertedVertically);
            m_currentDrag = Drag.None;
            InvalidateArrange();
            OnElementUpdated();
        }

        /// <summary>
        /// Looks at the total change since the drag began, so pressing a handle without moving it
        /// is not a drag.
        /// </summary>
        private static bool DragOccurred(DragCompletedEventArgs e) {
            return Math.Abs(e.VerticalChange) > 0.01 || Math.Abs(e.HorizontalChange) > 0.01;
        }

        private void DragDelta(object sender, DragDeltaEventArgs e) {
            e.Handled = true;
            // The absolute mouse position is used because GetElementTransform puts the dragged
            // edge at the cursor itself, not at the distance moved.
            OnDragDelta(Mouse.GetPosition(this));
        }

        protected virtual void OnDragDelta(Point newMousePosition) {
            m_dragCurrentMousePosition = newMousePosition;
            InvalidateArrange();
        }

        private void DragStarted(object sender, DragStartedEventArgs e) {
            e.Handled = true;
            if (sender is IDraggable draggable) {
                OnDragStarted(draggable, Mouse.GetPosition(this));
            }
        }

        private void OnDragStarted(IDraggable draggable, Point newMousePosition) {
            m_currentDrag = draggable.DragType;
            m_dragStartMousePosition = newMousePosition;
        }

        protected override Visual GetVisualChild(int index) {
            return m_visualCollection[index];
        }

        /// <summary>
        /// During a drag, GetBounds returns the live preview, so the handles follow the cursor.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            var bounds = GetBounds();
            var r = bounds.Bounds;
            if (m_thumbVisibility == ThumbVisibility.ShowAll) {
                // Shifted by half a handle so each handle centers on its point. With 8x8 handles
                // and a box at (10,10), the top-left handle is placed at (6,6).
                var borderRect = r.WithTranslation(-m_thumbSize.Width / 2, -m_thumbSize.Height / 2);
                m_topLeftThumb.Arrange(new Rect(
                    GetTopLeftThumbPosition(bounds, borderRect), m_thumbSize));
                m_topRightThumb.Arrange(new Rect(
                    GetTopRightThumbPosition(bounds, borderRect), m_thumbSize));
                m_bottomLeftThumb.Arrange(new Rect(
                    GetBottomLeftThumbPosition(bounds, borderRect), m_thumbSize));
                m_bottomRightThumb.Arrange(new Rect(
                    GetBottomRightThumbPosition(bounds, borderRect), m_thumbSize));
                m_topCenterThumb.Arrange(new Rect(
                    bounds.IsInvertedVertically ? borderRect.BottomCenter() : borderRect.TopCenter(), m_thumbSize));
                m_rightCenterThumb.Arrange(new Rect(
                    bounds.IsInvertedHorizontally ? borderRect.LeftCenter() : borderRect.RightCenter(), m_thumbSize));
                m_bottomCenterThumb.Arrange(new Rect(
                    bounds.IsInvertedVertically ? borderRect.TopCenter() : borderRect.BottomCenter(), m_thumbSize));
                m_leftCenterThumb.Arrange(new Rect(
                    bounds.IsInvertedHorizontally ? borderRect.RightCenter() : borderRect.LeftCenter(), m_thumbSize));
                var centerSize = new Size(m_centerThumb.Width, m_centerThumb.Height);
                m_centerThumb.Arrange(new Rect(
                    borderRect.Center(), centerSize));
            }
            // Spans the unshifted box, so it covers the whole element area.
            m_borderThumb.Arrange(r);
            return finalSize;
        }

        /// <summary>
        /// Corner handles follow flips the same way: a flip on one axis moves the handle to the
        /// other side on that axis. Flips on both axes send it to the diagonally opposite corner.
        /// </summary>
        private static Point GetTopLeftThumbPosition(BoundingBox bounds, Rect thumbRect) {
            if (bounds.IsInvertedVertically && bounds.IsInvertedHorizontally)
                return thumbRect.BottomRight;
            if (bounds.IsInvertedVertically)
                return thumbRect.BottomLeft;
            if (bounds.IsInvertedHorizontally)
                return thumbRect.TopRight;
            return thumbRect.TopLeft;
        }

        private static Point GetTopRightThumbPosition(BoundingBox bounds, Rect thumbRect) {
            if (bounds.IsInvertedVertically && bounds.IsInvertedHorizontally)
                return thumbRect.BottomLeft;
            if (bounds.IsInvertedVertically)
                return thumbRect.BottomRight;
            if (bounds.IsInvertedHorizontally)
                return thumbRect.TopLeft;
            return thumbRect.TopRight;
        }

        private static Point GetBottomRightThumbPosition(BoundingBox bounds, Rect thumbRect) {
            if (bounds.IsInvertedVertically && bounds.IsInvertedHorizontally)
                return thumbRect.TopLeft;
            if (bounds.IsInvertedVertically)
                return thumbRect.TopRight;
            if (bounds.IsInvertedHorizontally)
                return thumbRect.BottomLeft;
            return thumbRect.BottomRight;
        }

        private static Point GetBottomLeftThumbPosition(BoundingBox bounds, Rect thumbRect) {
            if (bounds.IsInvertedVertically && bounds.IsInvertedHorizontally)
                return thumbRect.TopRight;
            if (bounds.IsInvertedVertically)
                return thumbRect.TopLeft;
            if (bounds.IsInvertedHorizontally)
                return thumbRect.BottomRight;
            return thumbRect.BottomLeft;
        }

        /// <summary>
        /// Move gives a translation; any other drag gives a scale anchored on the edge opposite
        /// each dragged edge. The box's width and height must be nonzero, since the scale factors
        /// divide by them.
        /// </summary>
        protected Transform GetElementTransform(Rect elementBounds) {
            var transform = new ScaleTransform();
            // Checked first and returned at once, so Move combined with other flags only
            // translates.
            if (m_currentDrag.HasFlag(Drag.Move)) {
                var offset = m_dragCurrentMousePosition - m_dragStartMousePosition;
                return new TranslateTransform(offset.X, offset.Y);
            }
            if (m_currentDrag.HasFlag(Drag.Top)) {
                // With Top 100, Bottom 200 and the cursor at y 50, ScaleY is 1.5 about y 200,
                // which puts the new top at 50. A cursor below 200 makes ScaleY negative and flips
                // the box.
                transform.ScaleY = (elementBounds.Bottom - m_dragCurrentMousePosition.Y) / elementBounds.Height;
                transform.CenterY = elementBounds.Bottom;
                // Copies ScaleY to ScaleX, anchored on the left edge, so a top or bottom drag
                // keeps the proportions.
                if (m_shouldMaintainAspectRatio) {
                    transform.ScaleX = transform.ScaleY;
                    transform.CenterX = elementBounds.Left;
                }
            }
            if (m_currentDrag.HasFlag(Drag.Bottom)) {
                transform.ScaleY = (m_dragCurrentMousePosition.Y - elementBounds.Top) / elementBounds.Height;
                transform.CenterY = elementBounds.Top;
                if (m_shouldMaintainAspectRatio) {
                    transform.ScaleX = transform.ScaleY;
                    transform.CenterX = elementBounds.Left;
                }
            }
            // Checked after Top and Bottom, so on a corner drag the horizontal factor overwrites
            // ScaleX. With the aspect ratio kept, it also overwrites ScaleY, anchored on the edge
            // opposite the dragged one.
            if (m_currentDrag.HasFlag(Drag.Left)) {
                transform.ScaleX = (elementBounds.Right - m_dragCurrentMousePosition.X) / elementBounds.Width;
                transform.CenterX = elementBounds.Right;
                if (m_shouldMaintainAspectRatio) {
                    transform.ScaleY = transform.ScaleX;
                    transform.CenterY = m_currentDrag.HasFlag(Drag.Top) ? elementBounds.Bottom : elementBounds.Top;
                }
            }
            if (m_currentDrag.HasFlag(Drag.Right)) {
                transform.ScaleX = (m_dragCurrentMousePosition.X - elementBounds.Left) / elementBounds.Width;
                transform.CenterX = elementBounds.Left;
                if (m_shouldMaintainAspectRatio) {
                    transform.ScaleY = transform.ScaleX;
                    transform.CenterY = m_currentDrag.HasFlag(Drag.Top) ? elementBounds.Bottom : elementBounds.Top;
                }
            }
            return transform;
        }

        protected BoundingBox GetBounds() {
            var scaledBoundingBox = GetScaledBoundingBox();
            // With no drag, this returns the stored box scaled to adorner pixels, with both flags
            // false.
            if (m_currentDrag == Drag.None) {
                return new BoundingBox(scaledBoundingBox);
            }
            var transform = GetElementTransform(scaledBoundingBox);
            var transformed = scaledBoundingBox;
            // Rect.Transform yields the axis-aligned bounds of the result, so a flipped box keeps
            // a positive size. The flip survives only in the flags taken from the transform below.
            transformed.Transform(transform.Value);
            transformed = transformed.ExtendToMinimumSize();
            return new BoundingBox(transformed, transform.IsInvertedHorizontally(), transform.IsInvertedVertically());
        }

        protected Rect GetScaledBoundingBox() {
            var bounds = GetBoundingBox();
            // For example, a 50x20 element box at scale 2 becomes 100x40 adorner pixels, and its
            // position is scaled too.
            bounds.Scale(m_scale, m_scale);
            return bounds;
        }

        protected internal abstract Rect GetBoundingBox();

        /// <summary>
        /// Only stores the factor; handles move at the next arrange.
        /// </summary>
        public virtual void SetScale(double newScale) {
            m_scale = newScale;
        }

        private void OnElementUpdated() {
            ElementUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void MaintainAspectRatio(bool shouldMaintainAspectRatio) {
            m_shouldMaintainAspectRatio = shouldMaintainAspectRatio;
        }

        public void SetHitTestVisible(bool isVisible) {
            // Affects only the border thumb; the resize handles stay hit-testable.
            m_borderThumb.IsHitTestVisible = isVisible;
        }
    }
}
