namespace Workbench.DocumentControls.Drawable
{
    /// <summary>
    /// An enumeration of the selector types. Currently only one type exists.
    /// </summary>
    public enum SelectorType
    {
        /// <summary>
        /// A mechanism which provides catching of an up-event, a succession of move-events and finally a down-event.
        /// </summary>
        AreaSelection
    }
}
