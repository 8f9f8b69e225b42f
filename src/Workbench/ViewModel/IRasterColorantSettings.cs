/*
 * Says whether to show all colorants, or only the one at the given index.
 */
namespace Workbench.ViewModel
{
  public interface IRasterColorantSettings
  {
    bool ShowAllColorants { get; }
    int VisibleColorantIndex { get; }
  }
}
