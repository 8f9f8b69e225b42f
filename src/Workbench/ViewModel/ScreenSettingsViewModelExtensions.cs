/*
 * Turns screen settings into text in four forms: XML for saving and loading, C++ source as RTF and
 * as plain text, and a key/value dictionary block. The three code exports read the same fields
 * (drop count, weight matrix size, pixel column, denominator, serpentine flag, perturbation) in
 * slightly different orders, and each builds its string by appending fragments in sequence. XML is
 * the only format with a reverse path, through InitFromXml.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace Workbench.ViewModel
{
    public static class ScreenSettingsViewModelExtensions
    {
        public static string AsXml(this IScreenSettingsViewModel viewModel)
        {
            using (var sw = new StringWriter())
            {
                // Serializes as the concrete ScreenSettingsViewModel type, so the viewModel passed
                // in must be that type.
                var serializer = new XmlSerializer(typeof(ScreenSettingsViewModel));
                serializer.Serialize(sw, viewModel);
                // StringWriter reports UTF-16, so the XML declaration in the result names utf-16
                // as its encoding.
                return sw.ToString();
            }
        }

        /// <summary>
        /// Returns false on malformed XML rather than throwing, and leaves viewModel untouched in
        /// that case.
        /// </summary>
        public static bool InitFromXml(this IScreenSettingsViewModel viewModel, string xmlData)
        {
            try
            {
                // A null xmlData throws from the StringReader constructor before the try's catch
                // can apply, because that catch only takes InvalidOperationException.
                using (var sr = new StringReader(xmlData))
                {
                    var serializer = new XmlSerializer(typeof(ScreenSettingsViewModel));
                    var settings = (IScreenSettingsViewModel)serializer.Deserialize(sr);
                    // The settings are applied through InitFrom on the caller's object, so
                    // existing references and bindings to viewModel stay valid rather than
                    // pointing at a new instance.
                    viewModel.InitFrom(settings);
                    return true;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public static string AsCppRtf(this IScreenSettingsViewModel viewModel)
        {
            // Make sure this always ends with a plain-text black outside the tags.
            string cppCode = @"{\rtf1\ansi\ansicpg1252\deff0\nouicompat\deflang1033{\fonttbl{\f0\fnil Consolas; } {\f1\fnil\fcharset0 Calibri; } }";
            // Colour indices used below: cf1 is green for the comment, cf2 black for plain code,
            // cf3 dark cyan for the type name, cf4 dark red for member names, and cf5 blue for the
            // bool keyword. Index 0 is the default colour because the table starts with an empty
            // entry.
            cppCode += @"{\colortbl;\red0\green128\blue0;\red0\green0\blue0;\red0\green139\blue139;\red139\green0\blue0;\red0\green0\blue255; }";
            cppCode += @"{\*\generator Riched20 10.0.18362}\viewkind4\uc1";
            // fs19 sets 9.5 point Consolas, since RTF font sizes are in half-points.
            cppCode += @"\pard\sl240\slmult1\cf1\f0\fs19\lang9 // The halftone definition\cf2\f0\lang9\par";
            cppCode += "\\cf3 IJawsRenderer\\cf2::\\cf3 CEDSHalftone\\cf2 halftone;\\par";
            cppCode += $"halftone.\\cf4 dropSizes\\cf2 = {viewModel.DropCount};\\par";
            cppCode += $"halftone.\\cf4 rows\\cf2 = {viewModel.WeightMatrix.RowCount};\\par";
            cppCode += $"halftone.\\cf4 columns\\cf2 = {viewModel.WeightMatrix.ColumnCount};\\par";
            cppCode += $"halftone.\\cf4 pixelColumn\\cf2 = {viewModel.WeightMatrix.PixelColumn};\\par";
            cppCode += $"halftone.\\cf4 denominator\\cf2 = {viewModel.WeightMatrix.Denominator};\\par";
            // All 20 stored weights are written in storage order, unused cells included, with a
            // paragraph break before every fifth.
            for (var idx = 0; idx < viewModel.WeightMatrix.MaxRows * viewModel.WeightMatrix.MaxColumns; ++idx)
            {
                // The break also fires at index 0, so a blank paragraph separates the denominator
                // line from the first row of weights. With MaxColumns 5, breaks come before
                // indices 0, 5, 10 and 15.
                cppCode += (idx % viewModel.WeightMatrix.MaxColumns == 0 ? @"\par" : "");
                cppCode += $"halftone.\\cf4 weights\\cf2[{idx}] = {viewModel.WeightMatrix.Weights[idx].Value}; ";
            }
            // bool.ToString gives True or False, and lowering it produces the C++ literals true
            // and false.
            cppCode += "halftone.\\cf4 useSerpentine\\cf2 = \\cf5 " + viewModel.UseSerpentine.ToString().ToLower() + ";\\cf2;\\par";
            // N1 with the invariant culture always uses a period and one decimal, but it also
            // inserts comma group separators, so 1234.56 becomes 1,234.6.
            cppCode += $"halftone.\\cf4 perturbation\\cf2 = {viewModel.Perturbation.ToString("N1", CultureInfo.InvariantCulture)};\\cf0\\f1\\fs22\\par";

            return cppCode;
        }

        public static string AsCppTxt(this IScreenSettingsViewModel viewModel)
        {
            // The statements match AsCppRtf in the same order, with newlines instead of RTF
            // paragraph marks and no newline after the last statement.
            var cppCode = @"// The halftone definition";
            cppCode += "\nIJawsRenderer::CEDSHalftone halftone;";
            cppCode += $"\nhalftone.dropSizes = {viewModel.DropCount};";
            cppCode += $"\nhalftone.rows = {viewModel.WeightMatrix.RowCount};";
            cppCode += $"\nhalftone.columns = {viewModel.WeightMatrix.ColumnCount};";
            cppCode += $"\nhalftone.pixelColumn = {viewModel.WeightMatrix.PixelColumn};";
            cppCode += $"\nhalftone.denominator = {viewModel.WeightMatrix.Denominator};";
            for (var idx = 0; idx < viewModel.WeightMatrix.MaxRows * viewModel.WeightMatrix.MaxColumns; ++idx)
            {
                cppCode += (idx % viewModel.WeightMatrix.MaxColumns == 0 ? "\n" : "");
                cppCode += $"halftone.weights[{idx}] = {viewModel.WeightMatrix.Weights[idx].Value}; ";
            }
            cppCode += "\nhalftone.useSerpentine = " + viewModel.UseSerpentine.ToString().ToLower() + ";";
            cppCode += $"\nhalftone.perturbation = {viewModel.Perturbation.ToString("N1", CultureInfo.InvariantCulture)};";

            return cppCode;
        }

        /// <summary>
        /// Emits the settings as a dictionary for the print engine; UseSerpentine is written as 1
        /// or 0.
        /// </summary>
        public static string AsEdsParams(this IScreenSettingsViewModel viewModel)
        {
            // The output is a PostScript-style dictionary: a /EDSParams name followed by key/value
            // pairs between << and >>.
            var edsParams = "/EDSParams";
            edsParams += "\n<<";
            edsParams += $"\n  /WeightRows {viewModel.WeightMatrix.RowCount}";

            edsParams += $"\n  /WeightColumns {viewModel.WeightMatrix.ColumnCount}";

            edsParams += $"\n  /PixelColumn {viewModel.WeightMatrix.PixelColumn}";

            edsParams += "\n  /Weights [ ";
            // Writes the full 4×5 storage array, not just the active block.
            for (var idx = 0; idx < viewModel.WeightMatrix.MaxRows * viewModel.WeightMatrix.MaxColumns; ++idx)
            {
                edsParams += $"{viewModel.WeightMatrix.Weights[idx].Value} ";
            }
            // The closing bracket follows the trailing space left by the last weight.
            edsParams += $"]\n  /Denominator {viewModel.WeightMatrix.Denominator}";

            var useSerpentine = viewModel.UseSerpentine ? "1" : "0";
            edsParams += "\n  /UseSerpentine " + useSerpentine;

            // This uses the same N1 invariant formatting as the C++ exports, including group
            // separators for values of 1000 or more.
            edsParams += $"\n  /Perturbation {viewModel.Perturbation.ToString("N1", CultureInfo.InvariantCulture)}";

            edsParams += $"\n  /DropSizes {viewModel.DropCount}";

            edsParams += "\n>>";

            return edsParams;
        }
    }
}
