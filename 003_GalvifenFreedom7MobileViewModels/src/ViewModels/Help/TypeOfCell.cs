namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help
{
    /// <summary>
    /// Describes the type of cell
    /// </summary>
    public enum TypeOfCell
    {
        /// <summary>
        /// Search cell.
        /// </summary>
        Search,

        /// <summary>
        /// Agreements cell.
        /// </summary>
        Agreements
    }
}
