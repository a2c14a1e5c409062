namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Names the medical expenses step of the claim flow for NavigationSteps.
    /// </summary>
    public interface IClaimFlowMedicalExpensesViewModel
    {
    }
}
