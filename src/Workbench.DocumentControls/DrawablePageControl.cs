/*
 * A page control that lets the user drag out an area for a new shape, and that puts move and
 * resize adorners on its page's selected elements. StartAreaSelectionMode adds a selector adorner
 * and listens for Escape. When the selector finishes, a valid area raises
 * ShapeCreationAreaSelected. An invalid area or Escape goes through CancelSelection, which resets
 * the mode and raises ShapeCreationCancelled. Selection changes rebuild the element adorners, zoom
 * changes rescale them, and edits through them refresh the source. The hooks on the selection
 * manager and DocumentControl live only from Loaded to Unloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Input;
using Workbench.DocumentControls.Drawable;
using Workbench.DocumentControls.Selection;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// A page on which shapes can be created by selecting an area, and whose selected elements get
    /// adorners that move and resize them.
    /// </summary>
    public class DrawablePageControl : PageControl
    {
        public delegate void ShapeCreationAreaSelectedHandler(PageControl sender, DrawableAndSelectionEventArgs args);

        public class DrawableAndSelectionEventArgs : EventArgs
        {
            public DrawableAndSelectionEventArgs(IDrawable drawable, CreationData creationData)
            {
                Drawable = drawable;
                CreationData = creationData;
            }

            public IDrawable Drawable { get; }
            public CreationData CreationData { get; }
        }

        private readonly IElementSelectionManager m_elementSelectionManager;
        private readonly List<ElementAdorner> m_elementAdorners = new List<ElementAdorner>();
        private DrawablePageUiSelectorAdornerBase m_selectorAdorner;

        public event ShapeCreationAreaSelectedHandler ShapeCreationAreaSelected;
        public event EventHandler ShapeCreationCancelled;

        public DrawablePageControl(IElementSelectionManager elementSelectionManager)
        {
            m_elementSelectionManager = elementSelectionManager ?? throw new ArgumentNullException(nameof(elementSelectionManager));
            PageLeftMouseDown += OnPageLeftMouseDown;
            // The adorner layer exists only while the page is in the visual tree, and a page taken
            // off it listens no more.
            Loaded += (sender, args) =>
            {
                m_elementSelectionManager.SelectionChanged += OnSelectionChanged;
                DocumentControl.RenderHintChanged += OnRenderHintChanged;
                // Selection changes made while the page was unloaded were missed, so the adorners
                // are rebuilt on each load.
                UpdateElementAdorners();
            };
            Unloaded += (sender, args) =>
            {
                m_elementSelectionManager.SelectionChanged -= OnSelectionChanged;
                DocumentControl.RenderHintChanged -= OnRenderHintChanged;
            };
        }

        /// <summary>
        /// Lets the user select an area on this page for the drawable.
        /// </summary>
        public void StartAreaSelectionMode(IDrawable drawable)
        {
            // Resetting first means a second call replaces the earlier selector, so its adorner
            // and Escape handler are not left behind.
            ResetSelectionMode();
            m_selectorAdorner = UiSelectorAdornerFactory.Create(this, PageSize.ToSize(), DocumentControl, drawable);
            // The factory can return null; the page then stays out of selection mode and raises
            // neither event.
            if (m_selectorAdorner == null)
            {
                return;
            }
            m_selectorAdorner.SelectionFinished += OnSelectionFinished;
            AdornerLayer.GetAdornerLayer(this).Add(m_selectorAdorner);
            // PreviewKeyDown tunnels, so Escape reaches this handler before any child of the
            // document control can handle it.
            DocumentControl.PreviewKeyDown += OnSelectionKeyDown;
        }

        public void ResetSelectionMode()
        {
            if (m_selectorAdorner == null)
            {
                return;
            }
            DocumentControl.PreviewKeyDown -= OnSelectionKeyDown;
            m_selectorAdorner.SelectionFinished -= OnSelectionFinished;
            // The page may already be off the visual tree, where there is no adorner layer; the
            // selector is still disposed.
            AdornerLayer.GetAdornerLayer(this)?.Remove(m_selectorAdorner);
            m_selectorAdorner.Dispose();
            m_selectorAdorner = null;
        }

        private void OnSelectionFinished(object sender, EventArgs e)
        {
            // After a valid area, the selector stays in place until ResetSelectionMode is called.
            var selector = m_selectorAdorner.UiSelector;
            if (selector.CreationData.IsValid)
            {
                ShapeCreationAreaSelected?.Invoke(this, new DrawableAndSelectionEventArgs(selector.Drawable, selector.CreationData));
            }
            else
            {
                CancelSelection();
            }
        }

        private void OnSelectionKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CancelSelection();
            }
        }

        private void CancelSelection()
        {
            ResetSelectionMode();
            ShapeCreationCancelled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A mouse down starts a drag only while no area selection runs; during area selection this
        /// handler does nothing.
        /// </summary>
        private void OnPageLeftMouseDown(PageControl sender, ScreenPointEventArgs args)
        {
            if (m_selectorAdorner == null)
            {
                OnStartingMouseDrag();
            }
        }

        private void OnSelectionChanged(object sender, ElementSelectionChangedEventArgs e)
        {
            UpdateElementAdorners();
        }

        /// <summary>
        /// Gives each selected element of this page an adorner of its own.
        /// </summary>
        private void UpdateElementAdorners()
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            // Before the page is in the visual tree there is no adorner layer, so the old adorners
            // stay as they are.
            if (adornerLayer == null)
            {
                return;
            }
            // Each old adorner is unhooked before removal, so it can no longer trigger a refresh
            // of the source.
            foreach (var adorner in m_elementAdorners)
            {
                adorner.ElementUpdated -= OnElementUpdated;
                adornerLayer.Remove(adorner);
            }
            m_elementAdorners.Clear();

            // GetElements gives the page's elements and Contains keeps only the selected ones.
            // Each adorner starts at the control's current zoom.
            foreach (var element in m_elementSelectionManager.GetElements(PageIndex).Where(m_elementSelectionManager.Contains))
            {
                var adorner = new ElementAdorner(this, element, DocumentControl.Zoom, ElementAdornerBase.ThumbVisibility.ShowAll);
                adorner.ElementUpdated += OnElementUpdated;
                adornerLayer.Add(adorner);
                m_elementAdorners.Add(adorner);
            }
        }

        private void OnRenderHintChanged(object sender, RenderHints renderHints)
        {
            foreach (var adorner in m_elementAdorners)
            {
                ((IScalableAdorner)adorner).SetScale(renderHints.Zoom);
                // After a rescale, the adorners are arranged again so that their thumbs match the
                // new zoom.
                adorner.InvalidateArrange();
            }
        }

        private void OnElementUpdated(object sender, EventArgs e)
        {
            // Any move or resize made through an element adorner redraws the source.
            Source.RefreshVisuals();
        }
    }
}
