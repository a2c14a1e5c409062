namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    /// <summary>
    /// Shows in which state is ReferenceKey.
    /// </summary>
    public enum PraPageState
    {
        /// <summary>
        /// Unchecked refernce key.
        /// </summary>
        Unchecked,

        /// <summary>
        /// Current reference key.
        /// </summary>
        Current,
        
        /// <summary>
        /// Valid reference key.
        /// </summary>
        Valid,

        /// <summary>
        /// Invalid reference key.
        /// </summary>
        Invalid,
        /// <summary>States the Android page icons (PraDrawableValueConverter) are drawn for.</summary>
        Prev,
        Next,
        Completed,
    }
}
