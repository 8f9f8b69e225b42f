/*
 * Code-behind of the preferences dialog: OK marks the view model as accepted and closes. Any other
 * close leaves Accepted unchanged.
 */
using System.Windows;
using Workbench.ViewModel;

namespace Workbench.View
{
    /// <summary>
    /// The ICC profile of a PreferencesDialogViewModel.
    /// </summary>
    public partial class PreferencesDialog
    {
        public PreferencesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a PreferencesDialogViewModel, or the cast throws.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            ((PreferencesDialogViewModel)DataContext).Accepted = true;
            Close();
        }
    }
}
