/*
 * Tracks which colorants of the current document are shown, either all of them or the single one
 * at VisibleColorantIndex, with MaxColorantIndex as the highest index. It reinitialises from the
 * document source at construction and on every DocumentChanged event.
 */
using System;
using CSharp.Framework.ViewModels;
using Workbench.DocumentControls;
using Workbench.Model;

namespace Workbench.ViewModel
{
    public class ViewSettingsViewModel : ViewModelBase, IRasterColorantSettings
    {
        private bool m_showAllColorants;
        private int m_visibleColorantIndex;
        private int m_maxColorantIndex;

        public ViewSettingsViewModel(IDocumentSource documentSource)
        {
            if (documentSource == null)
            {
                throw new ArgumentNullException(nameof(documentSource));
            }

            documentSource.DocumentChanged += (sender, args) =>
            {
                InitFromDocument(documentSource.Document);
            };
            InitFromDocument(documentSource.Document);
        }

        private void InitFromDocument(IDocument document)
        {
            // Each document starts with all colorants shown and index 0 selected, even when no
            // document is loaded.
            ShowAllColorants = true;
            VisibleColorantIndex = 0;

            if (document == null)
            {
                // With no document MaxColorantIndex keeps its previous value.
                return;
            }

            // The document must be an IImageDocument or the cast throws; a 4-channel raster gives
            // a maximum index of 3.
            MaxColorantIndex = ((IImageDocument)document).GetRaster().ChannelCount - 1;
        }

        public bool ShowAllColorants
        {
            get { return m_showAllColorants; }
            set
            {
                if (m_showAllColorants == value)
                {
                    return;
                }

                m_showAllColorants = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Values are stored unchecked; nothing here keeps the index within 0 to MaxColorantIndex.
        /// </summary>
        public int VisibleColorantIndex
        {
            get { return m_visibleColorantIndex; }
            set
            {
                if (value == m_visibleColorantIndex)
                {
                    return;
                }

                m_visibleColorantIndex = value;
                OnPropertyChanged();
            }
        }

        public int MaxColorantIndex
        {
            get { return m_maxColorantIndex; }
            set
            {
                if (value == m_maxColorantIndex)
                {
                    return;
                }

                m_maxColorantIndex = value;
                OnPropertyChanged();
            }
        }
    }
}
