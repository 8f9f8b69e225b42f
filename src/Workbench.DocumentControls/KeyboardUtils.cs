/*
 * Reads the modifiers when called; Control counts even with Shift or Alt held.
 */
using System.Windows.Input;

namespace Workbench.DocumentControls
{
    public static class KeyboardUtils
    {
        public static bool IsCtrlPressed => (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
    }
}
