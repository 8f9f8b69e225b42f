// Stand-in for the CSharp.Wpf library.
using System;
using System.Globalization;
using System.Windows.Data;

namespace CSharp.Wpf.Converters
{
    /// <summary>
    /// Base of one-way value converters.
    /// </summary>
    public abstract class BaseConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
