namespace Workbench.DocumentControls.Drawable
{
    using System;

    /// <summary>
    /// The defect type.
    /// </summary>
    public class PresetShape : IPresetShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PresetShape" /> class.
        /// </summary>
        /// <param name="name">The name of the type.</param>
        /// <param name="iconName">The name of the icon.</param>
        /// <param name="drawable">Any drawable of this type.</param>
        public PresetShape(string name, string iconName, IDrawable drawable)
        {
            // A null value throws ArgumentException rather than ArgumentNullException; empty
            // strings are accepted.
            Name = name ?? throw new ArgumentException("name");
            IconName = iconName ?? throw new ArgumentException("iconName");
            Drawable = drawable ?? throw new ArgumentException("drawable");
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the name of the icon.
        /// </summary>
        public string IconName { get; }

        /// <summary>
        /// Gets the drawable of this type.
        /// </summary>
        public IDrawable Drawable { get; }
    }
}
