/*
 * Turns a touch pinch into a zoom request: it limits manipulation on the control to scaling and
 * raises m_zoomChanged with the control's zoom times each step's scale. It never sets the zoom
 * itself.
 */
using System;
using System.Windows.Input;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// Turns a touch pinch on a DocumentControl into a new zoom.
    /// </summary>
    public class ZoomGestureHandler
    {
        public class ZoomChangedEventArgs : EventArgs
        {
            public ZoomChangedEventArgs(double newZoom)
            {
                NewZoom = newZoom;
            }

            public double NewZoom { get; }
        }

        private readonly DocumentControl m_documentControl;

        /// <summary>
        /// Raised on each step of a pinch, with the control's zoom times the pinch's scale.
        /// </summary>
        public event EventHandler<ZoomChangedEventArgs> m_zoomChanged;

        public ZoomGestureHandler(DocumentControl documentControl)
        {
            m_documentControl = documentControl ?? throw new ArgumentNullException(nameof(documentControl));
            m_documentControl.IsManipulationEnabled = true;
            m_documentControl.ManipulationStarting += OnManipulationStarting;
            m_documentControl.ManipulationDelta += OnManipulationDelta;
        }

        private void OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // With Scale as the only mode, drags and rotations produce no manipulation deltas.
            e.Mode = ManipulationModes.Scale;
            e.ManipulationContainer = m_documentControl;
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // DeltaManipulation holds the change since the last step, so the product is correct
            // only if the control's Zoom has taken the previous step. The handler reads only the X
            // scale.
            var scale = e.DeltaManipulation.Scale.X;
            // A nonpositive scale, or one within 0.0001 of 1, raises nothing. At zoom 2, a scale
            // of 1.1 gives 2.2.
            if (scale > 0 && !scale.IsClose(1, 0.0001))
            {
                m_zoomChanged?.Invoke(this, new ZoomChangedEventArgs(m_documentControl.Zoom * scale));
            }
            // Marking the delta handled stops it from bubbling to the control's ancestors.
            e.Handled = true;
        }
    }
}
