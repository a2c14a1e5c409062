namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Names the claim summary step of the claim flow for NavigationSteps.
    /// </summary>
    public interface IClaimFlowSummaryViewModel
    {
    }
}
