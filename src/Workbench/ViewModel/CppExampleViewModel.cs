/*
 * Holds a screen settings view model and a code string; these auto-properties raise no change
 * notification when set.
 */
using System.Runtime.CompilerServices;
using CSharp.Framework.ViewModels;

namespace Workbench.ViewModel
{
    public class CppExampleViewModel : ViewModelBase, ICppExampleViewModel
    {
        #region ICppExampleViewModel
        public ScreenSettingsViewModel ScreenSettingsViewModel { get; set; }
        public string CppCode { get; set; }
        #endregion
    }
}
