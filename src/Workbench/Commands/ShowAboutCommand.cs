/*
 * Opens the About dialog modally.
 */
using System;
using CSharp.Framework.Commands;
using CSharp.Wpf;
using Workbench.ViewModel;

namespace Workbench.Commands
{
  public class ShowAboutCommand : CommandBase
  {
    private readonly IDialogService m_dialogService;

    public ShowAboutCommand(IDialogService dialogService)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
    }

    public override void Execute(object parameter)
    {
      // A fresh view model is made on each call, so nothing carries over from an earlier opening.
      var viewModel = new AboutDialogViewModel();
      m_dialogService.ShowModalDialog(this, viewModel);
    }
  }
}
