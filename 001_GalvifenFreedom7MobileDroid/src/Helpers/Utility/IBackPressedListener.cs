/*
 * Contract for objects reacting to back presses, with a flag recording whether they consumed the
 * press.
 */
namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Utility
{
    /// <summary>
    /// Back Pressed Listener.
    /// </summary>
    public interface IBackPressedListener
    {
        #region METHODS
        void OnBackPressed();
        #endregion

        #region PROPERTIES
        bool BackPressHandled { get; set; }
        #endregion
    }
}
