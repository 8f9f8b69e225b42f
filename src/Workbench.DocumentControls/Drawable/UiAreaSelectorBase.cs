namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// The abstract base of each UI area selector.
    /// </summary>
    public abstract class UiAreaSelectorBase : IUiSelector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UiAreaSelectorBase"/> class.
        /// </summary>
        /// <param name="pageSize">The page size.</param>
        /// <param name="drawable">The drawable.</param>
        protected UiAreaSelectorBase(Size pageSize, IDrawable drawable)
        {
            // Only Size.Empty is rejected; a zero or tiny size is still accepted.
            if (pageSize == Size.Empty)
            {
                throw new ArgumentException("Invalid pageSize", nameof(pageSize));
            }

            Drawable = drawable ?? throw new ArgumentNullException(nameof(drawable));
            Panel = new Canvas { Background = Brushes.Transparent };
            PageSize = pageSize;
            CreationData = new CreationData();
        }

        /// <inheritdoc />
        public CreationData CreationData { get; }

        /// <inheritdoc />
        public Size PageSize { get; }

        /// <inheritdoc />
        public IDrawable Drawable { get; }

        /// <inheritdoc />
        public Panel Panel { get; }

        /// <inheritdoc />
        public Func<CreationData, bool> FinishCondition { get; set; }

        /// <inheritdoc />
        public abstract void Start(Point point);

        /// <inheritdoc />
        public void Move(Point point, bool sameOffset)
        {
            // if the same offset is chosen, create a correct vector with the same distance
            var movePoint = sameOffset ? point.GetPointWithSameOffset(CreationData.StartPoint) : point;

            // Shift snapping is applied before clamping, so a snapped point near an edge can lose
            // equal offsets.
            CreationData.EndPoint = movePoint.GetPointWithinBounds(new Point(), new Point(PageSize.Width, PageSize.Height));
            var boundingBox = CreationData.BoundingBox;

            // The panel is placed at the box's top-left, so dragging up or left still gives a
            // positive size.
            Panel.Margin = new Thickness(boundingBox.Left, boundingBox.Top, 0, 0);
            Panel.Height = boundingBox.Height;
            // The panel size must equal the bounding box before Draw runs, or Draw throws.
            Panel.Width = boundingBox.Width;

            // draw the new shape
            Drawable.Draw(Panel, CreationData);
        }
    }
}
