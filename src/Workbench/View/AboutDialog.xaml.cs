/*
 * An about box that closes on the Escape key or on any mouse button release.
 */
using System.Windows;
using System.Windows.Input;

namespace Workbench.View
{
    public partial class AboutDialog
    {
        public AboutDialog()
        {
            InitializeComponent();
            // PreviewKeyDown sees Escape before any child control can handle the key.
            PreviewKeyDown += (sender, args) =>
            {
                if (args.Key == Key.Escape)
                {
                    Close();
                }
            };
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
