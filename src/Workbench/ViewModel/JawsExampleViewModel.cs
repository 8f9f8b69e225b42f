/*
 * Holds a screen settings view model and a parameter string; these auto-properties raise no change
 * notification when set.
 */
using System.Runtime.CompilerServices;
using CSharp.Framework.ViewModels;

namespace Workbench.ViewModel
{
    public class JawsExampleViewModel : ViewModelBase, IJawsExampleViewModel
    {
        #region IJawsExampleViewModel
        public ScreenSettingsViewModel ScreenSettingsViewModel { get; set; }
        public string EDSParams { get; set; }
        #endregion
    }
}
