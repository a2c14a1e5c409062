namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// A row of an editable table whose answer is picked from a list.
    /// </summary>
    public interface ISelectableTableViewItem
    {
    }
}
