/*
 * Internal contract exposing a flag that can be read and set.
 */
namespace Workbench.DocumentControls.Selection
{
    internal interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
