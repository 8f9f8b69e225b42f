/*
 * Data for the C++ example dialog: the source settings and the code text generated from them.
 */
namespace Workbench.ViewModel
{
  public interface ICppExampleViewModel
  {
    ScreenSettingsViewModel ScreenSettingsViewModel { get; set; }
    string CppCode { get; set; }
  }
}
