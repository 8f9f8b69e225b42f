/*
 * Tests the screen settings panel by driving its view models and the stub dialog service, then
 * reading what reaches the screener, the saved files and the C++ and EDS texts. Each test sets
 * values through properties or commands and checks the result with no real window. Commands that
 * ask for a file take the next path queued in the stub, so a test queues one path before each such
 * command. Error boxes and shown dialogs are recorded by the stub and checked afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Workbench.Translations.Properties;
using Workbench.ViewModel;
using Xunit;

namespace Workbench.Tests
{
    /// <summary>
    /// The settings panel: the values, their files and their C++ and EDS texts.
    /// </summary>
    public class ScreenSettingsTests : TestBase
    {
        /// <summary>
        /// A fresh stub per test, since xUnit creates a new class instance for each fact, so queued
        /// paths and recorded messages never carry over.
        /// </summary>
        private readonly TestDialogService m_dialogs = new TestDialogService();

        [Fact]
        public void ChangedWeightsAndDropCountReachTheScreener()
        {
            var appViewModel = new AppViewModel(m_dialogs);
            var settings = appViewModel.ScreenSettings;

            // Cell 7 of the panel's matrix reaches the screener as entry 5, divided by the default
            // denominator of 16, so setting it to 2 gives 0.125.
            settings.WeightMatrix.Weights[7].Value = 2;
            Assert.Equal(2 / 16.0, ProgramTests.GetScreeningData(appViewModel).weights[5]);

            settings.DropCount = 3;
            Assert.Equal(3, ProgramTests.GetScreeningData(appViewModel).dropCount);

            settings.WeightMatrix.PixelColumn = 0;
            Assert.Equal(0, ProgramTests.GetScreeningData(appViewModel).pixelColumn);
        }

        [Fact]
        public void AMatrixWhoseWeightsMissTheDenominatorIsInvalidUntilAutoFixed()
        {
            var matrix = new AppViewModel(m_dialogs).ScreenSettings.WeightMatrix;
            Assert.False(matrix.IsMatrixInvalid);

            // The default weights 7, 3, 5 and 1 sum to 16; raising cell 2 from 7 to 8 makes them
            // sum to 17, which no longer matches the denominator.
            matrix.Weights[2].Value = 8;
            Assert.True(matrix.IsMatrixInvalid);

            // The auto-fix sets the denominator to the new sum, 17, which makes the matrix valid
            // again.
            matrix.OnAutoFixDenominator.Execute(null);
            Assert.Equal(17, matrix.Denominator);
            Assert.False(matrix.IsMatrixInvalid);
        }

        [Fact]
        public void AMatrixTakesOnlyCountsItCanHoldAndKeepsThePixelInsideItsColumns()
        {
            var matrix = new WeightMatrixViewModel { PixelColumn = 4 };

            // Shrinking to two columns pulls the pixel from column 4 back to the last column, 1.
            matrix.ColumnCount = 2;

            Assert.Equal(1, matrix.PixelColumn);
            // Rejected values throw and leave the earlier values in place, as the next assertion
            // checks.
            Assert.Throws<ArgumentOutOfRangeException>(() => matrix.RowCount = 7);
            Assert.Throws<ArgumentOutOfRangeException>(() => matrix.Denominator = 0);
            Assert.Equal(new[] { 4, 1 }, new[] { matrix.RowCount, matrix.Denominator });
            // Cells left of the pixel in its row, and those outside the counts, take no error.
            Assert.Equal(new[] { false, true, false, true, true, false }, new[] { 0, 1, 2, 5, 6, 7 }.Select(o => matrix.Weights[o].IsRequired));
        }

        [Fact]
        public void SavedSettingsLoadIntoAnotherInstance()
        {
            var source = new AppViewModel(m_dialogs).ScreenSettings;
            source.WeightMatrix.RowCount = 3;
            source.WeightMatrix.Weights[11].Value = 4;
            source.UseSerpentine = true;
            source.Perturbation = 12.5;
            source.DropCount = 3;
            var target = new ScreenSettingsViewModel(m_dialogs);
            var file = PathOf("settings.xml");

            // Save and load each ask for one file, so the same path is queued once for each
            // command.
            m_dialogs.FilePaths.Enqueue(file);
            source.OnSaveConfig.Execute(null);
            m_dialogs.FilePaths.Enqueue(file);
            target.OnLoadConfig.Execute(null);

            // Comparing the XML of both instances checks every setting at once, not just the ones
            // changed here.
            Assert.Equal(source.AsXml(), target.AsXml());
            Assert.Equal(4, target.WeightMatrix.Weights[11].Value);
            // No message box means neither the save nor the load reported an error.
            Assert.Empty(m_dialogs.Messages);
        }

        [Fact]
        public void AFileThatIsNotSettingsShowsAnErrorAndChangesNothing()
        {
            var settings = new AppViewModel(m_dialogs).ScreenSettings;
            var before = settings.AsXml();
            var file = PathOf("other.xml");
            // Valid XML with the wrong root element, so the load fails on its content rather than
            // on parsing.
            File.WriteAllText(file, "<Other />");

            m_dialogs.FilePaths.Enqueue(file);
            settings.OnLoadConfig.Execute(null);

            // Exactly one bad-format message is shown, and the XML comparison after it shows the
            // failed load left every value as it was.
            Assert.Equal(new[] { Resources.LoadConfig_Error_BadFormat }, m_dialogs.Messages);
            Assert.Equal(before, settings.AsXml());
        }

        [Fact]
        public void CppAndEdsTextsAreBuiltFromTheSettingsAndShown()
        {
            var settings = new AppViewModel(m_dialogs).ScreenSettings;
            settings.DropCount = 3;
            settings.UseSerpentine = true;

            settings.CppExample.Execute(null);
            settings.JawsExample.Execute(null);

            // The dialogs appear in the order the commands ran: the C++ example first, the EDS
            // example second.
            var cpp = Assert.IsType<CppExampleViewModel>(m_dialogs.ShownViewModels[0]);
            Assert.Contains("halftone.dropSizes = 3;", cpp.CppCode);
            Assert.Contains("halftone.weights[2] = 7; ", cpp.CppCode);
            Assert.Contains("halftone.useSerpentine = true;", cpp.CppCode);
            // The RTF text holds the same line with a colour switch between the name and the
            // index.
            Assert.Contains("weights\\cf2[2] = 7; ", settings.AsCppRtf());
            var eds = Assert.IsType<JawsExampleViewModel>(m_dialogs.ShownViewModels[1]);
            Assert.Contains("/Weights [ 0 0 7 0 0 3 5 1 0 ", eds.EDSParams);
            // Serpentine is written as 1 on the line after the denominator.
            Assert.Contains("/Denominator 16\n  /UseSerpentine 1", eds.EDSParams);
            Assert.Contains("/DropSizes 3", eds.EDSParams);
        }

        [Fact]
        public void CppAndEdsTextsWritePerturbationWithADecimalPointOnAnyMachine()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // German uses a comma as its decimal separator, so a culture-dependent format
                // would write 12,5.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var settings = new ScreenSettingsViewModel(m_dialogs) { Perturbation = 12.5 };

                Assert.EndsWith("halftone.perturbation = 12.5;", settings.AsCppTxt());
                Assert.Contains("perturbation\\cf2 = 12.5;", settings.AsCppRtf());
                Assert.Contains("/Perturbation 12.5\n", settings.AsEdsParams());
            }
            finally
            {
                // Restores the culture so later tests on this thread do not run under German
                // formatting.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
