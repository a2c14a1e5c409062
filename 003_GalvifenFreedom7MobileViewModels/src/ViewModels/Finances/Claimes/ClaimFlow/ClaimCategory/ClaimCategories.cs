namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory
{
    /// <summary>
    /// The claim categories offered per claim type. Each value is the category id its draft saves,
    /// so a selection can be compared with the category of an existing draft.
    /// </summary>
    public enum ClaimCategories
    {
        ForeignCosts = 2,
        HomeExpensesHomePurchase = 3,
        HomeExpensesHomeSale = 4,
        SundrySpecialized = 6,
        HomeExpensesTemporaryDualResidenceAssistance = 7,
        Utilities = 8,
        Vehicle = 9,
        DestinationInspectionTrip = 11,
        HouseHuntingTrip = 12,
        ReturnTripAssist = 14,
        ReturnTripFinalizeSale = 16,
        ReturnTripLongTermStorage = 17,
        SpousalEmploymentTrip = 18,
        UnaccompaniedTravel = 20,
        HomeExpensesReverseTemporaryDualResidenceAssistance = 21,
        SpousalEmploymentExpense = 24,
        RealEstateIncentive = 26,
        MoveToDestination = 28
    }
}
