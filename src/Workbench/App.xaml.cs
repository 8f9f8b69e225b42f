using System.Windows;

namespace Workbench
{
    /// <summary>
    /// The program; it opens View/MainWindow.xaml at start.
    /// </summary>
    public partial class App : Application
    {
    }
}
