namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices
{
    /// <summary>
    /// The other services of a home purchase or sale; each value is named after its flag in the draft.
    /// </summary>
    public enum OtherServicesType
    {
        lal,
        nhw,
        hrd,
        cd,
        co,
        aia
    }
}
