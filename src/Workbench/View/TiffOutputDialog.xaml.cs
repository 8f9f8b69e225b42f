using System.Windows;
using Workbench.ViewModel;

namespace Workbench.View
{
    /// <summary>
    /// The TIFF export options of a TiffOutputViewModel.
    /// </summary>
    public partial class TiffOutputDialog
    {
        public TiffOutputDialog()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            ((TiffOutputViewModel)DataContext).Accepted = true;
            Close();
        }
    }
}
