/*
 * Handles a file chosen through the base FileOpenCommand. It remembers the file's folder, then
 * reads TIFF info. If the file is not a loadable TIFF, an external converter turns it into a
 * temporary TIFF at 600, adding the ICC profile when one is set. Only 8-bit rasters with 1 or 4
 * channels are accepted. An accepted file becomes a new ScreenableImageDocument, which replaces
 * the source's current document.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using CSharp.Framework;
using CSharp.Framework.Extensions;
using CSharp.Raster;
using CSharp.Wpf;
using CSharp.Wpf.Commands;
using Workbench.Properties;
using Workbench.Translations.Properties;
using Workbench.DocumentControls;
using Workbench.Model;
using Workbench.ScreeningInterop;

namespace Workbench.Commands
{
  public class OpenFileCommand : FileOpenCommand
  {
    private readonly IDialogService m_dialogService;
    private readonly IDocumentSource m_documentSource;
    private readonly IRasterScreener m_screener;

    public OpenFileCommand(IDialogService dialogService, IDocumentSource documentSource, IRasterScreener screener)
      : base(dialogService, Resources.OpenFile_Filter)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_documentSource = documentSource ?? throw new ArgumentNullException("documentSource");
      m_screener = screener ?? throw new ArgumentNullException("screener");

      // Falls back to the user's Documents folder when no folder was remembered.
      InitialDirectory = string.IsNullOrEmpty(Settings.Default.InitialDirectory)
        ? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
        : Settings.Default.InitialDirectory;
    }

    protected override void OnFileSelected(FileInfo fileInfo)
    {
      Settings.Default.InitialDirectory = fileInfo.DirectoryName;

      // Passed by ref so that, after a conversion, the document is built from the temporary TIFF
      // and not from the original file.
      var tiffInfo = LoadFile(ref fileInfo);
      // A null result covers every load or conversion failure, so all of them show the same "8-bit
      // contone" message.
      if (tiffInfo == null || !IsSupported(tiffInfo))
      {
        m_dialogService.ShowMessageBox(this, Resources.OpenFile_Error_Require8BitContone, Resources.MessageBoxTitle_Error,
          MessageButton.OK, MessageImage.Error);
        return;
      }

      using (new AutoBusyCursor())
        m_documentSource.Document = new ScreenableImageDocument(fileInfo, m_screener);
    }

    private static ITiffInfo LoadFile(ref FileInfo fileInfo)
    {
      try
      {
        return fileInfo.GetTiffInfo();
      }
      catch (TiffRaster.LoadException)
      {
        // attempt to convert
        try
        {
          var temp = new TempFile(".tif", true);
          var converterPath = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "MakoConvertToTiff.exe");
          using (var converterProcess = new Process())
          {
            // Arguments are the quoted input and output paths, then 600, then the quoted ICC
            // profile path if one is set.
            var args = $"\"{fileInfo.FullName}\" \"{temp.File.FullName}\" 600";
            if (!string.IsNullOrWhiteSpace(Settings.Default.IccProfile))
              args += $" \"{Settings.Default.IccProfile}\"";

            // A null captured output counts as failure.
            if (converterProcess.StartAndCaptureOutput(converterPath, args) == null)
              return null;

            fileInfo = temp.File;
            // The temporary file is handed to TempFileDeleter, so it outlives this method while
            // the document uses it.
            TempFileDeleter.Instance.Add(temp);
            // The converter may exit without writing anything; a missing output gives null.
            return File.Exists(fileInfo.FullName)
              ? fileInfo.GetTiffInfo()
              : null;
          }
        }
        catch (TiffRaster.LoadException)
        {
          return null;
        }
        catch (FileNotFoundException)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Requires 8 bits per channel and exactly 1 or 4 channels; for example, an 8-bit 3-channel
    /// file is rejected.
    /// </summary>
    private static bool IsSupported(IRasterInfo raster)
    {
      if (raster.BitsPerChannel != 8)
        return false;

      var channelCount = raster.ChannelCount;
      if (channelCount == 1 || channelCount == 4)
        return true;

      return false;
    }
  }
}
