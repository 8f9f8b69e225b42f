/*
 * Gives true for any non-null bound value, for example to enable controls once a document exists.
 */
using System;
using System.Globalization;
using CSharp.Wpf.Converters;

namespace Workbench.Converters
{
  public class StateToEnabledConverter : BaseConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value != null;
    }
  }
}
