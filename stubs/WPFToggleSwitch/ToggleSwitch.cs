// Stand-in for the WPFToggleSwitch library: a plain ToggleButton in place of its animated switch.
using System.Windows.Controls.Primitives;

namespace WPFToggleSwitch
{
    /// <summary>
    /// An on/off switch; here it looks and acts like a ToggleButton.
    /// </summary>
    public class ToggleSwitch : ToggleButton
    {
    }
}
