/*
 * Shows a modal dialog with the EDS parameter text generated from the current screen settings.
 */
using System;
using Workbench.ViewModel;
using CSharp.Framework.Commands;
using CSharp.Wpf;

namespace Workbench.Commands
{
  public class ShowJawsExampleCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;
    private readonly IJawsExampleViewModel m_jawsExampleViewModel;

    public ShowJawsExampleCommand(IDialogService dialogService, IJawsExampleViewModel jawsExampleViewModel)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      m_jawsExampleViewModel = jawsExampleViewModel ?? throw new ArgumentNullException("JawsExampleViewModel");
    }


    public override void Execute(object parameter)
    {
      // The text is rebuilt on each execute, so it always matches the settings at the moment the
      // dialog opens.
      m_jawsExampleViewModel.EDSParams = m_jawsExampleViewModel.ScreenSettingsViewModel.AsEdsParams();
      m_dialogService.ShowModalDialog(this, m_jawsExampleViewModel);
    }
  }
}
