namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// A row of a multiple-choice list, ticked or not.
    /// </summary>
    public interface ISelectedListItem
    {
        bool Selected { get; set; }
    }
}
