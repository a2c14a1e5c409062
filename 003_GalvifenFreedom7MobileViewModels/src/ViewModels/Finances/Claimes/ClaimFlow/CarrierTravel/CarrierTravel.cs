namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel
{
    /// <summary>
    /// How the member travelled to and from the commercial carrier.
    /// </summary>
    public enum CarrierTravel
    {
        PublicTransportation,
        TaxiService,
        Pmv,
        PmvPassenger,
        Other,
        RentalCar
    }
}
