namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees
{
    /// <summary>
    /// The additional fees a travel claim can list.
    /// </summary>
    public enum AdditionalFeeOptions
    {
        Parking,
        Tolls,
        Gas,
        Ferry
    }
}
