/*
 * Data for the EDS example dialog: the source settings and the parameter text generated from them.
 */
namespace Workbench.ViewModel
{
  public interface IJawsExampleViewModel
  {
    ScreenSettingsViewModel ScreenSettingsViewModel { get; set; }
    string EDSParams { get; set; }
  }
}
