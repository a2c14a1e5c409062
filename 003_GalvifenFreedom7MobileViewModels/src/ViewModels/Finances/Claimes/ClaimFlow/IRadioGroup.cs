namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    /// <summary>
    /// A page whose choices are a group of buttons.
    /// </summary>
    public interface IRadioGroup<TItem>
    {
        RadioGroup<TItem> Items { get; }

        TItem SelectedItem { get; }
    }
}
