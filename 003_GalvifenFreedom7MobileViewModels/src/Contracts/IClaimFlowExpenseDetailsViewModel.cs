namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Names the standard expense details step of the claim flow for NavigationSteps.
    /// </summary>
    public interface IClaimFlowExpenseDetailsViewModel
    {
    }
}
