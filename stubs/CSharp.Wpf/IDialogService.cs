// Stand-in for the CSharp.Wpf library.
namespace CSharp.Wpf
{
    /// <summary>
    /// The buttons of a message box; the values are WPF's MessageBoxButton ones.
    /// </summary>
    public enum MessageButton
    {
        OK = 0,
    }

    /// <summary>
    /// The icon of a message box; the values are WPF's MessageBoxImage ones.
    /// </summary>
    public enum MessageImage
    {
        Error = 16,
    }

    /// <summary>
    /// Shows dialogs for view models, so that they need no window of their own.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Shows the window for the view model modally; a title, when given, replaces the window's.
        /// </summary>
        void ShowModalDialog(object owner, object viewModel, string title = null);

        /// <summary>
        /// Returns the chosen file's path, or null when cancelled.
        /// </summary>
        string ShowFileSelectionDialog(string filter, string initialDirectory);

        /// <summary>
        /// Returns the chosen file's path, or null when cancelled.
        /// </summary>
        string ShowFileSaveDialog(string filter, string initialDirectory);

        void ShowMessageBox(object owner, string text, string caption, MessageButton button, MessageImage image);
    }
}
