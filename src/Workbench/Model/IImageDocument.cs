/*
 * A document whose image can be read as a byte raster.
 */
using CSharp.Raster;
using Workbench.DocumentControls;

namespace Workbench.Model
{
  public interface IImageDocument : IDocument
  {
    IRaster<byte> GetRaster();
  }
}
