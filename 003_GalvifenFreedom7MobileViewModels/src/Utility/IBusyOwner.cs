namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// The screen that shows the busy indicator for the pages hosted in it.
    /// </summary>
    public interface IBusyOwner
    {
        bool IsBusy { get; set; }
    }
}
