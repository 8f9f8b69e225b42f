using System;
using System.Windows.Controls;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// A control that shows one page of a document on DocumentControl's canvas.
    /// </summary>
    public abstract class PageControlBase : UserControl
    {
        public event EventHandler<PageEventArgs> PageSelected;

        public int PageIndex { get; private set; }

        /// <summary>
        /// The control that shows this page; it sets this before Initialize.
        /// </summary>
        public DocumentControl DocumentControl { get; set; }

        public virtual void Initialize(IDocument source, IBitmapProvider bitmapProvider, int pageIndex, IRenderHintSource renderHintSource = null)
        {
            PageIndex = pageIndex;
        }

        public abstract void UnloadVisual();

        public abstract void Render();

        /// <summary>
        /// Drops the page's image, so the next render fetches a new one.
        /// </summary>
        public abstract void Invalidate();

        public abstract bool HasVisual { get; }

        protected void OnPageSelected(PageEventArgs args)
        {
            PageSelected?.Invoke(this, args);
        }
    }
}
