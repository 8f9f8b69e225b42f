/*
 * Hosts the main window: it creates the app view model with a dialog service, binds it as
 * DataContext and turns its zoom events into calls on the document control. Controls declared in
 * markup hand themselves over through their Initialized and Loaded handlers, which store them in
 * fields that the later handlers rely on. The screening switch is kept in step with the view
 * model, a dropped file goes to the open-file command, and a link click animates the third content
 * row open. Closing the window tells the view model it will exit.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Workbench.Animations;
using Workbench.DocumentControls;
using Workbench.ViewModel;

namespace Workbench.View
{
    public partial class MainWindow : Window
    {
        private readonly AppViewModel m_appViewModel;
        private ToggleButton m_screeningToggleSwitch;
        private DocumentControl m_documentControl;
        private Grid m_contentGrid;

        public MainWindow()
        {
            InitializeComponent();

            m_appViewModel = new AppViewModel(new DialogService());

            DataContext = m_appViewModel;
            m_appViewModel.PropertyChanged += OnAppViewModelPropertyChanged;
            m_appViewModel.ZoomReset += OnZoomReset;
            m_appViewModel.ZoomToWidth += OnZoomToWidth;
            m_appViewModel.ZoomToImage += OnZoomToImage;

            Closing += (sender, args) =>
            {
                m_appViewModel?.WillExit();
            };
        }

        private void OnScreeningToggleSwitchInitialized(object sender, EventArgs e)
        {
            m_screeningToggleSwitch = (ToggleButton)sender;
        }

        /// <summary>
        /// Runs for every property name raised, so any change re-reads IsScreeningApplied into the
        /// switch; the switch must already have been captured by its Initialized handler.
        /// </summary>
        private void OnAppViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Sync material switch in case toggled remotely from menu
            m_screeningToggleSwitch.IsChecked = m_appViewModel.IsScreeningApplied;
        }

        private void OnScreeningToggleSwitchClicked(object sender, RoutedEventArgs e)
        {
            m_appViewModel.OnToggleScreening.Execute(null);
        }

        private void OnDocumentControlsLoaded(object sender, RoutedEventArgs e)
        {
            m_documentControl = (DocumentControl)sender;
        }

        private void OnZoomReset(object sender, EventArgs e)
        {
            m_documentControl.Zoom = 1.0;
        }

        private void OnZoomToWidth(object sender, EventArgs e)
        {
            // Zooms page 0 to page width; nothing happens while no document is loaded.
            if (m_documentControl.Document != null)
            {
                m_documentControl.NavigateTo(0, new ZoomTarget(ZoomTarget.ZoomType.PageWidth));
            }
        }

        private void OnZoomToImage(object sender, EventArgs e)
        {
            if (m_documentControl.Document != null)
            {
                m_documentControl.NavigateTo(0, new ZoomTarget(ZoomTarget.ZoomType.WholePage));
            }
        }

        private void OnFileDrop(object sender, DragEventArgs e)
        {
            // Goal: loading of single file
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }

            // Only the first path of a multi-file drop is opened; the others are ignored.
            var file = ((string[])e.Data.GetData(DataFormats.FileDrop)).FirstOrDefault();

            if (file == null)
            {
                return;
            }

            m_appViewModel.OnOpenFile.Execute(file);
        }

        private void OnContentGridLoaded(object sender, RoutedEventArgs e)
        {
            m_contentGrid = (Grid)sender;
        }

        private void Hyperlink_OnRequestNavigate(object sender, RoutedEventArgs routedEventArgs)
        {
            var rowDefinition = m_contentGrid.RowDefinitions[2];
            var targetHeight = rowDefinition.MaxHeight;
            var initialUnitType = rowDefinition.Height.GridUnitType;

            // Duration scales with the distance left, 0.2 s for the full MinHeight-to-MaxHeight
            // range: with MinHeight 100, MaxHeight 300 and Height 200 the fraction is 100 / 200 =
            // 0.5, giving 0.1 s, and a row already at or past MaxHeight gives 0 s.
            var fraction = Math.Max(0, targetHeight - rowDefinition.Height.Value) / (targetHeight - rowDefinition.MinHeight);
            var animation = new GridLengthAnimation
            {
                Duration = new Duration(TimeSpan.FromSeconds(fraction * 0.2)),
                // Note: can't directly work with the RowDefinition.Height - only the value, so we use
                // a local variable to keep track.
                From = rowDefinition.Height,
                To = new GridLength(targetHeight)
            };

            animation.Completed += (o, args) =>
            {
                // To allow dragging again, need to release the fixed value we've just set with the animation
                rowDefinition.BeginAnimation(RowDefinition.HeightProperty, null);
                // Restores the unit type the row had before the animation, so the row keeps that
                // kind of sizing with the new value.
                rowDefinition.Height = new GridLength(targetHeight, initialUnitType);
            };

            rowDefinition.BeginAnimation(RowDefinition.HeightProperty, animation);
        }
    }
}
