// Stand-in for the CSharp.Wpf library.
using System.Windows;
using Microsoft.Win32;

namespace CSharp.Wpf
{
    /// <summary>
    /// Shows WPF windows and the common file dialogs. Subclasses say which window a view model gets.
    /// </summary>
    public abstract class DialogServiceBase : IDialogService
    {
        public abstract Window GetWindowForViewModel(object viewModel);

        public void ShowModalDialog(object owner, object viewModel, string title = null)
        {
            var window = GetWindowForViewModel(viewModel);
            window.DataContext = viewModel;
            window.Owner = Application.Current.MainWindow;
            if (title != null)
            {
                window.Title = title;
            }
            window.ShowDialog();
        }

        public string ShowFileSelectionDialog(string filter, string initialDirectory)
        {
            var dialog = new OpenFileDialog { Filter = filter, InitialDirectory = initialDirectory };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public string ShowFileSaveDialog(string filter, string initialDirectory)
        {
            var dialog = new SaveFileDialog { Filter = filter, InitialDirectory = initialDirectory };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public void ShowMessageBox(object owner, string text, string caption, MessageButton button, MessageImage image)
        {
            MessageBox.Show(Application.Current.MainWindow, text, caption, (MessageBoxButton)button, (MessageBoxImage)image);
        }
    }
}
