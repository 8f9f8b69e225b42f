/*
 * Lists the alignment choices a page layout reports through its Alignment property.
 */
namespace Workbench.DocumentControls
{
    public enum Alignment
    {
        None,
        HCentered,
        VCentered,
        TopLeft,
    }
}
