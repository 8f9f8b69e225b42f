/*
 * Internal contract for adorners that can take a new scale factor.
 */
namespace Workbench.DocumentControls.Selection
{
    internal interface IScalableAdorner
    {
        void SetScale(double newScale);
    }
}
