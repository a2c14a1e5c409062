namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Names the start-over summary step of the claim flow for NavigationSteps.
    /// </summary>
    public interface IStartOverSummaryViewModel
    {
    }
}
