namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    /// <summary>
    /// Possible modes for trip.
    /// </summary>
    public enum TripOpenMode
    {
        /// <summary>
        /// Edit mode.
        /// </summary>
        Edit,

        /// <summary>
        /// Create mode.
        /// </summary>
        Create,
    }
}
