namespace NorraTro.Peace.Code
{
    /// <summary>
    /// A reference to a contextual menu item - we still don't have display information
    /// for the item so we keep all references and delegate concrete implementation to
    /// each platform renderer.
    /// </summary>
    public interface IContextManager
    {
        /// <summary>
        /// Request the last popup be closed - a popup that was loaded by ContextMenuItem
        /// </summary>
        void CloseLastContextMenu();
    }
}
