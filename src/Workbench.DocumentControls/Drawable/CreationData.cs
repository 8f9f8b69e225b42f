namespace Workbench.DocumentControls.Drawable
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// The CreationData holds information about the state of the UI selector while being interacted with by the user.
    /// </summary>
    public class CreationData : ICreationData
    {
        /// <summary>
        /// When set, this box wins over any points or start/end pair, so later moves never change
        /// BoundingBox or IsValid.
        /// </summary>
        private readonly Rect? m_boundingBox;
        private List<Point> m_points;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreationData"/> class.
        /// </summary>
        /// <param name="boundingBox">An optional pre-defined bounding box.</param>
        public CreationData(Rect? boundingBox = null)
        {
            // clients can optionally set a bounding box to define the creation area
            m_boundingBox = boundingBox;
        }

        /// <inheritdoc />
        public Rect BoundingBox
        {
            get
            {
                // if we have a valid bounding box, use that
                if (m_boundingBox.HasValue)
                {
                    return m_boundingBox.Value;
                }

                // if we have a list with points use that to determine the bounding box
                if (Points != null && Points.Count >= 2)
                {
                    // Points holds at least two entries here, so the first one seeds a zero-size
                    // box that the loop widens; e.g. (2,3) and (5,1) give X 2, Y 1, width 3,
                    // height 2.
                    var firstPoint = Points.FirstOrDefault();
                    var boundingBox = new Rect(firstPoint, firstPoint);

                    foreach (var point in Points)
                    {
                        // Rect is a struct held in a local, so Union widens this copy in place and
                        // the result must be returned.
                        boundingBox.Union(point);
                    }

                    return boundingBox;
                }

                // if no points exist calculate the bounding box using the start and end point
                return new Rect(StartPoint, EndPoint);
            }
        }

        /// <inheritdoc />
        public Point StartPoint { get; set; }

        /// <inheritdoc />
        public Point EndPoint { get; set; }

        /// <summary>
        /// Gets or sets the (optional) points that form the outline of the polygon.
        /// </summary>
        public List<Point> Points
        {
            // The list is created on first read, so callers never see null here, even after a null
            // was assigned.
            get => m_points ?? (m_points = new List<Point>());
            set => m_points = value;
        }

        /// <summary>
        /// Gets a value indicating whether the CreationData is valid, e.g. it contains a bounding box of plausible dimensions.
        /// </summary>
        /// <remarks>
        /// Arbitrarily small selections should not be allowed.
        /// </remarks>
        public bool IsValid => BoundingBox.Height > 0.01 && BoundingBox.Width > 0.01;
    }
}
