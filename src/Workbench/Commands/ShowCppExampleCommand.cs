/*
 * Shows a modal dialog with C++ code generated from the current screen settings.
 */
using System;
using CSharp.Framework.Commands;
using CSharp.Wpf;
using Workbench.ViewModel;

namespace Workbench.Commands
{
  public class ShowCppExampleCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;
    private readonly ICppExampleViewModel m_cppExampleViewModel;

    public ShowCppExampleCommand(IDialogService dialogService, ICppExampleViewModel cppExampleViewModel)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_cppExampleViewModel = cppExampleViewModel ?? throw new ArgumentNullException("cppExampleViewModel");
    }

    public override void Execute(object parameter)
    {
      // The code is regenerated on every execute, so the dialog reflects the settings at the
      // moment it opens, not when the view model was built.
      m_cppExampleViewModel.CppCode = m_cppExampleViewModel.ScreenSettingsViewModel.AsCppTxt();
      m_dialogService.ShowModalDialog(this, m_cppExampleViewModel);
    }

  }
}
