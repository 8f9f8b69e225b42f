namespace Workbench.DocumentControls
{
    /// <summary>
    /// The defect type.
    /// </summary>
    public interface IPresetShape
    {
        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the name of the icon.
        /// </summary>
        string IconName { get; }
    }
}
