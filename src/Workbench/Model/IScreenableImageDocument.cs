/*
 * An image document that can switch screening on or off and can produce a screened copy of its
 * raster, optionally with linearization options.
 */
using CSharp.Raster;
using Workbench.DocumentControls;
using System.Collections.Generic;
using Workbench.ViewModel;

namespace Workbench.Model
{
  public interface IScreenableImageDocument : IImageDocument, IDocument
  {
    bool UseScreening { get; set; }
    IRaster<byte> CreateScreenedRaster(IList<LinearizationOption> linearizationOptions = null);
  }
}
