namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// How the member travelled to the destination.
    /// </summary>
    public enum TravelMode
    {
        CommercialTransportation,
        Pmv,
        RentalCar
    }

    /// <summary>
    /// How the member got around at the destination.
    /// </summary>
    public enum TransportMode
    {
        Airline,
        RentalCar,
        PmvPassenger,
        Pmv,
        PublicTransportation,
        TaxiService,
        Other,
        None
    }

    /// <summary>
    /// Where the member stayed.
    /// </summary>
    public enum Lodging
    {
        Commercial,
        RecreationalVehicle,
        Private,
        None
    }

    /// <summary>
    /// The pet services the member used.
    /// </summary>
    public enum PetBoardingServices
    {
        Shipment,
        Boarding,
        None
    }

    /// <summary>
    /// The sundry and specialized expenses offered.
    /// </summary>
    public enum Sundry
    {
        AntiqueAppraisal,
        CratingCharges,
        TransferMedicalFiles,
        ChangeOfAddress,
        AutomatedTellerMachine,
        OverweightCosts,
        SITCosts
    }

    /// <summary>
    /// The spousal employment expenses offered.
    /// </summary>
    public enum SEEExpenses
    {
        CopyTransmittal,
        CVPreparation,
        RegistrationNPA
    }

    /// <summary>
    /// The travel document expenses of foreign costs.
    /// </summary>
    public enum TransportDocuments
    {
        PassportPhoto,
        USFederalImmigrationDocument,
        VisaExpense,
        TravelExpenseForObtainingVisa
    }

    /// <summary>
    /// The foreign exchange expenses of foreign costs.
    /// </summary>
    public enum ForeignExchangeFees
    {
        CurrencyExchangeFees,
        LossOnExchange
    }

    /// <summary>
    /// The other expenses of foreign costs.
    /// </summary>
    public enum ForeignCostsOthers
    {
        LetterOfCompliance
    }

    /// <summary>
    /// The medical expenses of foreign costs.
    /// </summary>
    public enum Medical
    {
        MedicalExam,
        TransferMedicalFiles
    }

    /// <summary>
    /// The connection fees of utilities.
    /// </summary>
    public enum HydroWaterGas
    {
        Water,
        Hydro,
        Electrical,
        Gas
    }

    /// <summary>
    /// The phone, internet and TV connection fees of utilities.
    /// </summary>
    public enum PhoneInternetTV
    {
        Cable,
        Internet,
        Telephone
    }

    /// <summary>
    /// The other utility expenses.
    /// </summary>
    public enum OtherUS
    {
        HotTub,
        Alarm
    }

    /// <summary>
    /// The vehicle documents a claim can cover.
    /// </summary>
    public enum VehicleDocumentation
    {
        DriversLicense,
        VehicleSafety,
        VehicleRegistration,
        PMVModification,
        DrivingRecordUSA,
        InternationalLicense
    }

    /// <summary>
    /// The vehicle shipping expenses a claim can cover.
    /// </summary>
    public enum VehicleShipping
    {
        PMVPrepforLTS,
        ShipmentOfVehicle,
        TravelPMVDepot,
        PMVCommStorage,
        ShipmentRecVehicle
    }

    /// <summary>
    /// The expenses of temporary dual residence assistance.
    /// </summary>
    public enum TDRA
    {
        MortgageInterest,
        PropertyInsurance,
        RentalMobilePad,
        TaxesPropertySchool,
        Utilities,
        PropertyMaintenance
    }

    /// <summary>
    /// The rental expenses offered.
    /// </summary>
    public enum RentalEnum
    {
        RentalInAdvance,
        RentalInAdvanceParkingUtilities,
        LeaseLiability,
        RentalSearchAssistanceFee,
        RentalInspection
    }

    /// <summary>
    /// The other rental expenses offered.
    /// </summary>
    public enum OthersEnum
    {
        CreditVerification,
        CleaningAtOrigin,
        CleaningAtDestination,
        RentalInspection
    }
}
