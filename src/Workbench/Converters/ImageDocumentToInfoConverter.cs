/*
 * Turns an image document into a size label, such as "Size: 1,024 x 768". Any other value gives an
 * empty string.
 */
using System;
using System.Globalization;
using CSharp.Raster;
using CSharp.Wpf.Converters;
using Workbench.Model;

namespace Workbench.Converters
{
  public class ImageDocumentToInfoConverter : BaseConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var doc = value as IImageDocument;
      if (doc == null)
        return string.Empty;

      // N0 adds group separators, using the current culture because no culture is passed to
      // Format.
      return string.Format("Size: {0:N0} x {1:N0}", doc.GetRaster().Width, doc.GetRaster().Height);
    }
  }
}
