/*
 * Screening parameters shared by the commands and the view models. InitFrom copies the matrix,
 * serpentine, perturbation and drop count from another instance.
 */
using CSharp.Framework.Commands;
using CSharp.Framework.ViewModels;
using CSharp.Raster;
using CSharp.Wpf;
using System.Windows;
using Workbench.Commands;

namespace Workbench.ViewModel
{
  public interface IScreenSettingsViewModel
  {
    WeightMatrixViewModel WeightMatrix { get; set; }
    bool UseSerpentine { get; set; }
    double Perturbation { get; set; }
    int DropCount { get; set; }
    void InitFrom(IScreenSettingsViewModel source);
  }
}
