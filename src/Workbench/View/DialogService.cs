/*
 * Maps each known view model type to a new instance of its dialog window.
 */
using System;
using System.Windows;
using CSharp.Wpf;
using Workbench.ViewModel;

namespace Workbench.View
{
    public class DialogService : DialogServiceBase
    {
        public override Window GetWindowForViewModel(object viewModel)
        {
            // The match is on the runtime type of the view model, and each call creates a new
            // window.
            switch (viewModel)
            {
                case AboutDialogViewModel _:        return new AboutDialog();
                case TiffOutputViewModel _:         return new TiffOutputDialog();
                case PreferencesDialogViewModel _:  return new PreferencesDialog();
                case CppExampleViewModel _:         return new CppCodeExample();
                case JawsExampleViewModel _:        return new JawsEdsParams();

                // Any other type falls through to this branch, and so does null, because null
                // matches none of the type patterns.
                default:
                    throw new ArgumentOutOfRangeException(nameof(viewModel), viewModel, null);
            }
        }
    }
}
