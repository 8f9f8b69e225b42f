/*
 * Collects TIFF export options for a raster: compression, channel splitting, normalisation and a
 * linearization option list for its channel count. Compression and split defaults live in static
 * fields shared by all instances for the life of the process, while linearization choices are read
 * from and written to application settings. Setting Accepted to true copies the current choices
 * back as the new defaults; false leaves them unchanged. Only 1- and 4-channel rasters are
 * handled; any other count throws from the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CSharp.Framework.ViewModels;
using CSharp.Raster;
using CSharp.Wpf;
using Workbench.Properties;

namespace Workbench.ViewModel
{
    public class TiffOutputViewModel : ViewModelBase
    {
        private bool m_useCompression;
        private bool m_splitChannels;
        private bool m_normalize;
        private bool m_accepted;

        public TiffOutputViewModel(IDialogService dialogService, IRaster<byte> raster)
        {
            if (raster == null)
            {
                throw new ArgumentNullException(nameof(raster));
            }

            ImageWidth = raster.Width;
            ImageHeight = raster.Height;

            // ChannelCount must be set first, since the split default and the linearization lookup
            // both read it.
            ChannelCount = raster.ChannelCount;
            UseCompression = UseCompressionDefault;
            // A remembered true still yields false for a single-channel raster, since splitting
            // needs more than one channel.
            SplitChannels = SplitChannelsDefault && (ChannelCount > 1);
            LinearizationOptions = CreateDefaultLinearizationOptions(dialogService).ToList();
            // Normalize always starts true and is not remembered between dialogs.
            Normalize = true;
        }

        #region Properties
        public int ImageWidth { get; }
        public int ImageHeight { get; }
        public int ChannelCount { get; }
        /// <summary>
        /// Starts true, then holds the last accepted choice.
        /// </summary>
        private static bool UseCompressionDefault = true;
        private static bool SplitChannelsDefault = false;

        public bool UseCompression
        {
            get { return m_useCompression; }
            set
            {
                if (m_useCompression == value)
                {
                    return;
                }

                m_useCompression = value;
                OnPropertyChanged();
            }
        }

        public bool AllowSplitChannels => ChannelCount > 1;

        public bool Accepted
        {
            get { return m_accepted; }
            set
            {
                // Stored for either value, but only true updates the defaults.
                m_accepted = value;
                if (!value)
                {
                    return;
                }

                UseCompressionDefault = UseCompression;
                SplitChannelsDefault = SplitChannels;
                SaveDefaultLinearizationOptions();
            }
        }

        public bool SplitChannels
        {
            get { return m_splitChannels; }
            set
            {
                if (m_splitChannels == value)
                {
                    return;
                }

                m_splitChannels = value;
                OnPropertyChanged();
            }
        }

        public bool Normalize
        {
            get { return m_normalize; }
            set
            {
                if (m_normalize == value)
                {
                    return;
                }

                m_normalize = value;
                OnPropertyChanged();
            }
        }

        private IEnumerable<LinearizationOption> CreateDefaultLinearizationOptions(IDialogService dialogService)
        {
            // Linearization files are looked up in a Linearization folder beside the calling
            // assembly.
            var linearizationDir = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "Linearization"));
            switch (ChannelCount)
            {
                case 1:
                    return Settings.Default.LinearizationOptions_1.ToLinearizationOptions(dialogService, linearizationDir);

                case 4:
                    return Settings.Default.LinearizationOptions_4.ToLinearizationOptions(dialogService, linearizationDir);

                default:
                    throw new NotSupportedException("Unsupported number of color channels.");
            }
        }

        private void SaveDefaultLinearizationOptions()
        {
            // No default case is needed: the constructor has already thrown for counts other than
            // 1 and 4.
            switch (ChannelCount)
            {
                case 1:
                    Settings.Default.LinearizationOptions_1 = LinearizationOptions.ToSerializedData();
                    break;

                case 4:
                    Settings.Default.LinearizationOptions_4 = LinearizationOptions.ToSerializedData();
                    break;
            }
        }

        public IList<LinearizationOption> LinearizationOptions { get; } 
        #endregion
    }
}
