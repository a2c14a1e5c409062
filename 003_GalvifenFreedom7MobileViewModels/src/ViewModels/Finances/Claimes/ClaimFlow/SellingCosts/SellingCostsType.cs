namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts
{
    /// <summary>
    /// The selling costs of a home sale; each value is named after its flag in the draft's selling costs.
    /// </summary>
    public enum SellingCostsType
    {
        pse,
        rec,
        mi,
        hs
    }
}
