/*
 * Drives AppViewModel through its commands and events as the main window would. TestDialogService
 * stands in for the dialogs: a test sets OnModalDialog to act on the view model being shown, then
 * reads back ShownViewModels and Messages. What the screener receives is read from AppViewModel's
 * private m_screener field through GetScreeningData. The tests change the process-wide
 * Settings.Default, so the assembly attribute turns off parallel runs, and the exit test resets
 * the settings when it is done.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BitMiracle.LibTiff.Classic;
using Workbench.Model;
using Workbench.Properties;
using Workbench.ScreeningInterop;
using Workbench.Translations.Properties;
using Workbench.ViewModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Workbench.Tests
{
    /// <summary>
    /// The main window's jobs, through AppViewModel as MainWindow builds it.
    /// </summary>
    public class ProgramTests : TestBase
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts with an empty
        /// record of dialogs and messages.
        /// </summary>
        private readonly TestDialogService m_dialogs = new TestDialogService();

        /// <summary>
        /// Reads the private field by reflection and returns the data object last handed to the
        /// screener. If the field is renamed, GetField returns null and the call throws. The method
        /// is internal static so that other tests can use it too.
        /// </summary>
        internal static EdsData GetScreeningData(AppViewModel appViewModel)
        {
            var screener = (IRasterScreener)typeof(AppViewModel).GetField("m_screener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(appViewModel);
            return screener.ScreeningData;
        }

        [Fact]
        public void StartRestoresTheCachedDefaultSettings()
        {
            var appViewModel = new AppViewModel(m_dialogs);

            var matrix = appViewModel.ScreenSettings.WeightMatrix;
            // The cached defaults are a matrix of 2 rows and 3 columns, pixel column 1,
            // denominator 16 and a drop count of 1.
            Assert.Equal(new[] { 2, 3, 1, 16, 1 }, new[] { matrix.RowCount, matrix.ColumnCount, matrix.PixelColumn, matrix.Denominator, appViewModel.ScreenSettings.DropCount });
            // Weights holds at least eight entries, more than the 2×3 block; only the first eight
            // are checked here.
            Assert.Equal(new[] { 0, 0, 7, 0, 0, 3, 5, 1 }, matrix.Weights.Take(8).Select(o => o.Value));
            var data = GetScreeningData(appViewModel);
            Assert.Equal(new[] { 2, 3, 1, 1 }, new[] { data.weightRows, data.weightColumns, data.pixelColumn, data.dropCount });
            // The screener gets just six weights, each divided by the denominator, so 7 becomes
            // 7/16. The two zeros that follow the 7 in Weights are not among them.
            Assert.Equal(new[] { 0, 0, 7 / 16.0, 3 / 16.0, 5 / 16.0, 1 / 16.0 }, data.weights);

            // An empty cache keeps the constructor's values, and the screener gets them too.
            Settings.Default.CachedScreenSettings = "";
            // Four rows instead of the cached two show that the constructor's matrix is what
            // reached the screener.
            Assert.Equal(4, GetScreeningData(new AppViewModel(m_dialogs)).weightRows);
        }

        [Theory]
        [InlineData("rgb")]
        [InlineData("16-bit")]
        [InlineData("not an image")]
        public void OpeningAnythingButAn8BitGreyOrCmykImageShowsTheContoneError(string kind)
        {
            var appViewModel = new AppViewModel(m_dialogs);
            // The three kinds are an 8-bit RGB TIFF with three channels, a 16-bit grey TIFF, and a
            // file named .png that holds plain text.
            var file = kind == "rgb" ? CreateOtherTiff(8, 3, Photometric.RGB)
                : kind == "16-bit" ? CreateOtherTiff(16, 1, Photometric.MINISBLACK)
                : new FileInfo(PathOf("text.png"));
            // When the file is not there yet, the kind's name is written as its text, which gives
            // the "not an image" case a file that exists but cannot be read as an image.
            if (!file.Exists)
                File.WriteAllText(file.FullName, kind);

            appViewModel.OnOpenFile.Execute(file.FullName);

            // Each of the three kinds yields exactly one message, the contone error, and no
            // document is set.
            Assert.Equal(new[] { Resources.OpenFile_Error_Require8BitContone }, m_dialogs.Messages);
            Assert.Null(appViewModel.Document);
        }

        [Fact]
        public void ZoomCommandsAskTheWindowToZoom()
        {
            var appViewModel = new AppViewModel(m_dialogs);
            var raised = new List<string>();
            appViewModel.ZoomReset += (sender, args) => raised.Add("reset");
            appViewModel.ZoomToWidth += (sender, args) => raised.Add("width");
            appViewModel.ZoomToImage += (sender, args) => raised.Add("image");

            appViewModel.OnZoomReset.Execute(null);
            appViewModel.OnZoomToWidth.Execute(null);
            appViewModel.OnZoomToImage.Execute(null);

            // Each command raises its own event once, in the order the commands ran.
            Assert.Equal(new[] { "reset", "width", "image" }, raised);
        }

        [Fact]
        public void ToggleScreeningFlipsTheDocumentAndTellsTheWindowAndTheView()
        {
            var appViewModel = new AppViewModel(m_dialogs);
            // Without a document there is nothing to screen, so the command cannot run.
            Assert.False(appViewModel.OnToggleScreening.CanExecute(null));
            var document = new ScreenableImageDocument(CreateTiff(1), new EDSRasterScreener());
            appViewModel.Document = document;
            var changed = new List<string>();
            appViewModel.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);
            var visualsUpdated = 0;
            document.VisualsUpdated += (sender, args) => ++visualsUpdated;

            appViewModel.OnToggleScreening.Execute(null);

            Assert.True(document.UseScreening);
            Assert.True(appViewModel.IsScreeningApplied);
            // A single toggle turns screening on, raises only the IsScreeningApplied change, and
            // asks the document to redraw once.
            Assert.Equal(new[] { "IsScreeningApplied" }, changed);
            Assert.Equal(1, visualsUpdated);

            appViewModel.Document = new ScreenableImageDocument(CreateTiff(1), new EDSRasterScreener());
            // Replacing the document raises Document and then IsScreeningApplied again, because
            // the new document's screening state is reported afresh.
            Assert.Equal(new[] { "IsScreeningApplied", "Document", "IsScreeningApplied" }, changed);
        }

        [Fact]
        public void ToggleSerpentineFlipsTheSettingAndGivesTheScreenerNewData()
        {
            var appViewModel = new AppViewModel(m_dialogs);
            // As with screening, serpentine cannot be toggled until a document is open.
            Assert.False(appViewModel.OnToggleSerpentine.CanExecute(null));
            appViewModel.Document = new ScreenableImageDocument(CreateTiff(1), new EDSRasterScreener());
            var before = GetScreeningData(appViewModel);

            appViewModel.OnToggleSerpentine.Execute(null);

            Assert.True(appViewModel.ScreenSettings.UseSerpentine);
            // NotSame shows the screener is given a new data object rather than having the old one
            // changed in place.
            Assert.NotSame(before, GetScreeningData(appViewModel));
            Assert.True(GetScreeningData(appViewModel).useSerpentine);
        }

        [Fact]
        public void ColorantChoiceFollowsTheDocumentAndANewDocumentShowsAllColorants()
        {
            var appViewModel = new AppViewModel(m_dialogs);
            appViewModel.Document = new ScreenableImageDocument(CreateTiff(4), new EDSRasterScreener());
            // A four-channel document gives colorant indexes 0 to 3.
            Assert.Equal(3, appViewModel.ViewSettings.MaxColorantIndex);
            appViewModel.ViewSettings.ShowAllColorants = false;
            appViewModel.ViewSettings.VisibleColorantIndex = 2;

            appViewModel.Document = new ScreenableImageDocument(CreateTiff(1), new EDSRasterScreener());

            // The colorant choice made for the CMYK document does not carry over: a new grey
            // document shows all colorants, at index 0, with 0 as the highest index.
            Assert.True(appViewModel.ViewSettings.ShowAllColorants);
            Assert.Equal(0, appViewModel.ViewSettings.VisibleColorantIndex);
            Assert.Equal(0, appViewModel.ViewSettings.MaxColorantIndex);
        }

        [Fact]
        public void PreferencesKeepAnAcceptedProfileAndNothingOfACancelledDialog()
        {
            // The profile file is written first, so the chosen path points to a file that exists.
            var profile = PathOf("printer.icc");
            File.WriteAllText(profile, "profile");
            var appViewModel = new AppViewModel(m_dialogs);
            // OnModalDialog acts as the user on the shown preferences view model: it picks the
            // profile and accepts.
            m_dialogs.OnModalDialog = viewModel =>
            {
                var preferences = (PreferencesDialogViewModel)viewModel;
                preferences.OnSelectIccProfile.Execute(profile);
                preferences.Accepted = true;
            };

            appViewModel.OnShowPreferences.Execute(null);
            // Only an accepted dialog writes its profile to Settings.Default.
            Assert.Equal(profile, Settings.Default.IccProfile);

            // This second dialog clears the profile but is never marked Accepted.
            m_dialogs.OnModalDialog = viewModel => ((PreferencesDialogViewModel)viewModel).OnClearIccProfile.Execute(null);
            appViewModel.OnShowPreferences.Execute(null);
            Assert.Null(((PreferencesDialogViewModel)m_dialogs.ShownViewModels[1]).IccProfile);
            // The dialog's own value is null, yet the stored setting keeps the first path.
            Assert.Equal(profile, Settings.Default.IccProfile);
        }

        [Fact]
        public void AboutShowsTheVersionAndCopyright()
        {
            new AppViewModel(m_dialogs).OnShowAbout.Execute(null);

            var about = Assert.IsType<AboutDialogViewModel>(m_dialogs.ShownViewModels.Single());
            Assert.Equal("v" + typeof(AppViewModel).Assembly.GetName().Version, about.Version);
            Assert.Equal(Resources.AppCopyright, about.Copyright);
        }

        [Fact]
        public void ExitCachesTheSettingsForTheNextStart()
        {
            try
            {
                var appViewModel = new AppViewModel(m_dialogs);
                appViewModel.ScreenSettings.DropCount = 3;
                // Weights[2] holds the 7 of the cached defaults; it is changed to 6 here.
                appViewModel.ScreenSettings.WeightMatrix.Weights[2].Value = 6;

                appViewModel.WillExit();
                // Reading the stored settings again proves they were saved.
                Settings.Default.Reload();

                var restarted = new AppViewModel(m_dialogs);
                Assert.Equal(3, restarted.ScreenSettings.DropCount);
                Assert.Equal(6, restarted.ScreenSettings.WeightMatrix.Weights[2].Value);
                // The restarted view model hands the restored drop count of 3 on to the screener
                // as well.
                Assert.Equal(3, GetScreeningData(restarted).dropCount);
            }
            finally
            {
                // The drop count and weight saved above would otherwise be what every later test's
                // AppViewModel starts with.
                Settings.Default.Reset();
            }
        }
    }
}
