/*
 * Shows a bound integer one lower; for example, 5 is shown as 4.
 */
using System;
using System.Globalization;
using CSharp.Wpf.Converters;

namespace Workbench.Converters
{
  public class IntegerDecrementingConverter : BaseConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return (int)value - 1;
    }
  }
}
