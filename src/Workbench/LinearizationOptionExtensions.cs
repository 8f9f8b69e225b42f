/*
 * Converts linearization options to and from a StringCollection in which each entry is '+'
 * (enabled) or '-' (disabled) followed by a file path. It also reads the curve file of an option
 * as a sequence of doubles.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using CSharp.Framework.Extensions;
using CSharp.Wpf;
using Workbench.ViewModel;

namespace Workbench
{
    public static class LinearizationOptionExtensions
    {
        public static IList<LinearizationOption> ToLinearizationOptions(this StringCollection serializedData,
            IDialogService dialogService, DirectoryInfo linearizationDir)
        {
            // The first character is the flag and the rest is the path, so "+a.dat" gives an
            // enabled option for a.dat. Any other first character means disabled, and an empty
            // entry throws at o[0].
            return serializedData.Cast<string>().Select(o =>
                new LinearizationOption(
                    dialogService,
                    o[0] == '+',
                    new FileInfo(o.Substring(1)),
                    linearizationDir)
            ).ToList();
        }

        public static StringCollection ToSerializedData(this IEnumerable<LinearizationOption> options)
        {
            return options.Select(o => $"{(o.IsEnabled ? '+' : '-')}{o.File.FullName}").ToStringCollection();
        }

        public static IEnumerable<double> ReadCurveData(this LinearizationOption option)
        {
            if (option.File == null || !option.IsEnabled || !option.File.Exists)
            {
                // A disabled option, or one whose file is unset or missing, yields 256 values of
                // -1.0 in place of a curve.
                return Enumerable.Repeat(-1.0, 256);
            }

            // One double per line, with a decimal point on any machine. Parsing is deferred until
            // enumeration, so a bad line throws there.
            return option.File.ReadAllLines().Select(o => double.Parse(o, CultureInfo.InvariantCulture));
        }
    }
}
