/*
 * Maps true to a DodgerBlue border brush and false to no brush. Any input that is not a bool
 * throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using CSharp.Wpf.Converters;

namespace Workbench.Converters
{
  public class BoolToBorderBrushConverter : BaseConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var boolValue = (bool)value;

      return boolValue ? Brushes.DodgerBlue : null;
    }
  }
}
