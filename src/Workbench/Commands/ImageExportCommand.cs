/*
 * Exports the current document as TIFF. It first asks for output options in a modal dialog over
 * the document's raster. It then takes a path from a string parameter or from a save dialog, and
 * remembers that folder. Under a busy cursor it screens the document with the chosen linearization
 * and writes one file, or one file per channel. Any failure while screening or writing shows an
 * error box.
 */
using System;
using System.IO;
using CSharp.Raster;
using CSharp.Wpf;
using Workbench.Properties;
using Workbench.Translations.Properties;
using Workbench.DocumentControls;
using Workbench.ViewModel;
using Workbench.Model;

namespace Workbench.Commands
{
  public class ImageExportCommand : DocumentCommand
  {
    private readonly IDialogService m_dialogService;
    private readonly ScreenSettingsViewModel m_screenSettings;

    public ImageExportCommand(IDialogService dialogService, IDocumentSource documentSource, ScreenSettingsViewModel screenSettings)
      : base(documentSource)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_screenSettings = screenSettings ?? throw new ArgumentNullException("screenSettings");
    }

    public override void Execute(object parameter)
    {
      var outputOptions = new TiffOutputViewModel(m_dialogService, Document.GetRaster());
      m_dialogService.ShowModalDialog(null, outputOptions, null);

      if (!outputOptions.Accepted)
        return;

      // A string parameter skips the save dialog entirely.
      var selectedPath = (parameter as string) ?? m_dialogService.ShowFileSaveDialog(Resources.OpenFile_Filter, InitialDirectory);
      if (string.IsNullOrEmpty(selectedPath))
        return;

      var fileInfo = new FileInfo(selectedPath);
      // The folder is stored before writing, so it is kept even if the export fails.
      Settings.Default.ExportDirectory = fileInfo.DirectoryName;

      try
      {
        using (new AutoBusyCursor())
        {
          // The cast assumes an 8-bit raster; an InvalidCastException is reported by the catch
          // below like any write error.
          var screened = (Raster8Bit)Document.CreateScreenedRaster(outputOptions.LinearizationOptions);
          // Normalize passes -1, the same value as WriteRaster's default drop count, instead of
          // the settings' drop count.
          WriteRaster(screened, fileInfo, outputOptions, outputOptions.Normalize ? -1 : m_screenSettings.DropCount);
        }
      }
      catch
      {
        m_dialogService.ShowMessageBox(this, Resources.ImageExport_Error_CannotWriteImage, Resources.MessageBoxTitle_Error,
          MessageButton.OK, MessageImage.Error);
      }
    }

    internal static void WriteRaster(Raster8Bit raster, FileInfo fileInfo, TiffOutputViewModel outputOptions, int dropCount = -1)
    {
      if (outputOptions.SplitChannels)
      {
        for (var c = 0; c < raster.ChannelCount; ++c)
        {
          // For example, C:\out\img.tif with 4 channels gives img_0.tif to img_3.tif in C:\out.
          var splitFileInfo = new FileInfo(string.Format(@"{0}\{1}_{2}{3}", fileInfo.Directory.FullName,
            Path.GetFileNameWithoutExtension(fileInfo.Name), c, fileInfo.Extension));
          raster.WriteToTiff(splitFileInfo, outputOptions.UseCompression, dropCount, c);
        }
      }
      else
        raster.WriteToTiff(fileInfo, outputOptions.UseCompression, dropCount);
    }

    private static string InitialDirectory
    {
      get
      {
        // Without a stored export folder it falls back to the user's Documents folder.
        if (!string.IsNullOrEmpty(Settings.Default.ExportDirectory))
          return Settings.Default.ExportDirectory;
        return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      }
    }
  }
}
