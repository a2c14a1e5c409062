namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    using System.Collections.Generic;

    using Galvifen.Freedom7.Web.Finance1Models;

    /// <summary>
    /// Overview data model.
    /// </summary>
    public class OverviewDataModel
    {
        #region Business travel

        #region Transportation

        #region Transportation Modes

        /// <summary>
        ///  Is the comercial transportation transport mode selected?
        /// </summary>
        public bool IsTravelModeCommercialTransportationSelected { get; set; }

        /// <summary>
        /// Is the pmv transport mode selected?
        /// </summary>
        public bool IsTravelModePmvSelected { get; set; }

        /// <summary>
        /// Is the rental car travel mode selected?
        /// </summary>
        public bool IsTravelModeRentalCarSelected { get; set; }

        #endregion

        #region Travel Mode

        #region Commercial Transportation

        /// <summary>
        /// Is the airline transport mode selected?
        /// </summary>
        public bool IsTransportModeAirlineSelected { get; set; }

        /// <summary>
        /// Is the rental car transport mode selected?
        /// </summary>
        public bool IsTransportModeRentalCarSelected { get; set; }

        /// <summary>
        /// Is the taxi service transport mode selected?
        /// </summary>
        public bool IsTransportModeTaxiServiceSelected { get; set; }

        /// <summary>
        /// Is the public transportation transport mode selected?
        /// </summary>
        public bool IsTransportModePublicTransportationSelected { get; set; }

        #endregion

        /// <summary>
        /// Is the pmv transport mode selected?
        /// </summary>
        public bool IsTransportModePmvSelected { get; set; }

        /// <summary>
        /// Is the pmv passenger transport mode selected?
        /// </summary>
        public bool IsTransportModePmvPassengerSelected { get; set; }

        /// <summary>
        /// Is the other transport mode selected?
        /// </summary>
        public bool IsTransportModeOtherSelected { get; set; }

        /// <summary>
        /// Is the none transport mode selected?
        /// </summary>
        public bool IsTransportModeNoneSelected { get; set; }

        #endregion

        #endregion

        #region Lodging

        /// <summary>
        /// Is the commercial lodging option selected?
        /// </summary>
        public bool IsLodgingCommercialSelected { get; set; }

        /// <summary>
        /// Is the RV lodging option selected?
        /// </summary>
        public bool IsLodgingRecreationalVehicleSelected { get; set; }

        /// <summary>
        /// Is the private lodging option selected?
        /// </summary>
        public bool IsLodgingPrivateSelected { get; set; }

        /// <summary>
        /// Is the none lodging option selected?
        /// </summary>
        public bool IsLodgingNoneSelected { get; set; }

        #endregion

        /// <summary>
        /// Is receive meal allowance selected?
        /// </summary>
        public bool IsReceiveMealAllowanceSelected { get; set; }

        /// <summary>
        /// Is modified travel dates selected?
        /// </summary>
        public bool IsModifiedTravelDatesSelected { get; set; }

        /// <summary>
        /// Is use dependent care selected?
        /// </summary>
        public bool IsUsedDependentCareSelected { get; set; }

        #region Pet Services

        /// <summary>
        /// Is the pet shipping service selected?
        /// </summary>
        public bool IsUsedPetShippingServicesServiceSelected { get; set; }

        /// <summary>
        /// Is the pet boarding service selected?
        /// </summary>
        public bool IsUsedPetBoardingServicesServiceSelected { get; set; }

        /// <summary>
        /// Is the none pet service selected?
        /// </summary>
        public bool IsPetServicesNoneSelected { get; set; }

        /// <summary>
        /// Is used pet boarding services selected?
        /// </summary>
        public bool IsUsedPetBoardingServicesSelected { get; set; }

        #endregion

        /// <summary>
        /// Is used phone/fax/internet services selected?
        /// </summary>
        public bool IsUsedPhoneFaxIntServicesSelected { get; set; }

        /// <summary>
        /// Does this claim have unaccompanied baggage?
        /// </summary>
        public bool HasUnaccompaniedBaggage { get; set; }
        #endregion

        #region Foreign costs and expenses

        /// <summary>
        /// Does this claim have excess baggage?
        /// </summary>
        public bool HasExcessBaggage { get; set; }

        /// <summary>
        /// Is passport photo selected?
        /// </summary>
        public bool IsPassportPhotoSelected { get; set; }

        /// <summary>
        /// Is US federal immigration document selected?
        /// </summary>
        public bool IsUSFederalImmigrationDocumentSelected { get; set; }

        /// <summary>
        /// Is visa expense selected?
        /// </summary>
        public bool IsVisaExpenseSelected { get; set; }

        /// <summary>
        /// Is travel expense for obtaining selected?
        /// </summary>
        public bool IsTravelExpenseForObtainingVisaSelected { get; set; }

        /// <summary>
        /// Is currency exchange fees selected?
        /// </summary>
        public bool IsCurrencyExchangeFeesSelected { get; set; }

        /// <summary>
        /// Is loss on exchange selected?
        /// </summary>
        public bool IsLossOnExchangeSelected { get; set; }

        /// <summary>
        /// Is letter of compliance selected?
        /// </summary>
        public bool IsLetterOfComplianceSelected { get; set; }

        /// <summary>
        /// Is medical exam selected?
        /// </summary>
        public bool IsMedicalExamSelected { get; set; }

        /// <summary>
        /// Is transfer medical files selected?
        /// </summary>
        public bool IsTransferMedicalFilesSelected { get; set; }

        #endregion

        #region Shipment and Storage of Goods

        /// <summary>
        /// Is antiques appraisal selected?
        /// </summary>
        public bool IsAntiquesAppraisalSelected { get; set; }

        /// <summary>
        /// Is automated teller charges selected?
        /// </summary>
        public bool IsAutomatedTellerChargesSelected { get; set; }

        /// <summary>
        /// Is change of address selected?
        /// </summary>
        public bool IsChangeOfAddressSelected { get; set; }

        /// <summary>
        /// Is crating charges selected?
        /// </summary>
        public bool IsCratingChargesSelected { get; set; }

        /// <summary>
        /// Is overweight costs selected?
        /// </summary>
        public bool IsOverweightCostsSelected { get; set; }

        /// <summary>
        /// Is SIT costs selected?
        /// </summary>
        public bool IsSITCostsSelected { get; set; }

        #endregion

        #region Residence Termination

        /// <summary>
        /// Is the water selected?
        /// </summary>
        public bool IsWaterSelected { get; set; }

        /// <summary>
        /// Is the Hydro selected?
        /// </summary>
        public bool IsHydroSelected { get; set; }

        /// <summary>
        /// Is the Electrical selected?
        /// </summary>
        public bool IsElectricalSelected { get; set; }

        /// <summary>
        /// Is the gas utility selected?
        /// </summary>
        public bool IsGasUtilitySelected { get; set; }

        /// <summary>
        /// Is the Internet selected?
        /// </summary>
        public bool IsInternetSelected { get; set; }

        /// <summary>
        /// Is the Cable selected?
        /// </summary>
        public bool IsCableSelected { get; set; }

        /// <summary>
        /// Is the Telephone selected?
        /// </summary>
        public bool IsTelephoneSelected { get; set; }

        /// <summary>
        /// Is the Hot tub selected?
        /// </summary>
        public bool IsHotTubSelected { get; set; }

        /// <summary>
        /// Is the Alarm selected?
        /// </summary>
        public bool IsAlarmSelected { get; set; }

        #endregion

        #region Expenses for Vehicle

        /// <summary>
        /// Is driver's license selected?
        /// </summary>
        public bool IsDriversLicenseSelected { get; set; }

        /// <summary>
        /// Is vehicle safety selected?
        /// </summary>
        public bool IsVehicleSafetySelected { get; set; }

        /// <summary>
        /// Is vehicle registration selected?
        /// </summary>
        public bool IsVehicleRegistrationSelected { get; set; }

        /// <summary>
        /// Is the PMV modification selected?
        /// </summary>
        public bool IsPMVModificationSelected { get; set; }

        /// <summary>
        /// Is the driving record (USA) selected?
        /// </summary>
        public bool IsDrivingRecordUSASelected { get; set; }

        /// <summary>
        /// Is the international license selected?
        /// </summary>
        public bool IsInternationalLicenseSelected { get; set; }

        /// <summary>
        /// Is the PMV prep for LTS selected?
        /// </summary>
        public bool IsPMVPrepforLTSSelected { get; set; }

        /// <summary>
        /// Is the shipment of vehicle selected?
        /// </summary>
        public bool IsShipmentOfVehicleSelected { get; set; }

        /// <summary>
        /// Is travel PMV depot selected?
        /// </summary>
        public bool IsTravelPMVDepotSelected { get; set; }

        /// <summary>
        /// Is PMV comm. storage selected?
        /// </summary>
        public bool IsPMVCommStorageSelected { get; set; }

        /// <summary>
        /// Is shipment vehicle selected?
        /// </summary>
        public bool IsShipmentRecVehicleSelected { get; set; }

        /// <summary>
        /// Did we make the required vehicle selections?
        /// </summary>
        public bool IsRequiredVehicleSelectionsMade =>
            this.IsDriversLicenseSelected
            || this.IsVehicleSafetySelected
            || this.IsVehicleRegistrationSelected
            || this.IsPMVModificationSelected
            || this.IsDrivingRecordUSASelected
            || this.IsDrivingRecordUSASelected
            || this.IsInternationalLicenseSelected
            || this.IsPMVPrepforLTSSelected
            || this.IsShipmentOfVehicleSelected
            || this.IsTravelPMVDepotSelected
            || this.IsPMVCommStorageSelected
            || this.IsShipmentRecVehicleSelected;

        #endregion

        #region Maintenance and Utilities of Quarters

        /// <summary>
        /// Is mortgage interest selected?
        /// </summary>
        public bool IsMortgageInterestSelected { get; set; }

        /// <summary>
        /// Is property insurance selected?
        /// </summary>
        public bool IsPropertyInsuranceSelected { get; set; }

        /// <summary>
        /// Is rental mobile pad selected?
        /// </summary>
        public bool IsRentalMobilePadSelected { get; set; }

        /// <summary>
        /// Is taxes, property (school) selected?
        /// </summary>
        public bool IsTaxesPropertySchoolSelected { get; set; }

        /// <summary>
        /// Is utilities selected?
        /// </summary>
        public bool IsUtilitiesSelected { get; set; }

        /// <summary>
        /// Is property maintenance selected?
        /// </summary>
        public bool IsPropertyMaintenanceSelected { get; set; }
        #endregion

        #region Rental

        /// <summary>
        /// Is copy of lease transmittal selected?
        /// </summary>
        public bool IsCopyTransmittalSelected { get; set; }

        /// <summary>
        /// Is CV preparation selected?
        /// </summary>
        public bool IsCVPreparationSelected { get; set; }

        /// <summary>
        /// Is registration NPA selected?
        /// </summary>
        public bool IsRegistrationNPASelected { get; set; }

        /// <summary>
        /// Is rental in advance selected?
        /// </summary>
        public bool IsRentalInAdvanceSelected { get; set; }

        /// <summary>
        /// Is rental in advance parking and utilities selected?
        /// </summary>
        public bool IsRentalInAdvanceParkingAndUtilitiesSelected { get; set; }

        /// <summary>
        /// Is lease liability selected?
        /// </summary>
        public bool IsLeaseLiabilitySelected { get; set; }

        /// <summary>
        /// Is rental search assitance fee selected?
        /// </summary>
        public bool IsRentalSearchAssistanceFeeSelected { get; set; }

        /// <summary>
        /// Is rental inspection selected?
        /// </summary>
        public bool IsRentalInspectionSelected { get; set; }

        /// <summary>
        /// Is credit verification selected?
        /// </summary>
        public bool IsCreditVerifactionSelected { get; set; }

        #endregion

        #region Cost for Establishing Residence

        /// <summary>
        /// Is cleaning at origin selected?
        /// </summary>
        public bool IsCleaningAtOriginSelected { get; set; }

        /// <summary>
        /// Is cleaning at destination selected?
        /// </summary>
        public bool IsCleaningAtDestinationSelected { get; set; }

        #endregion

        /// <summary>
        /// Is the TPSP claiming RSAF?
        /// </summary>
        public bool IsTPSPClaimingRSAF { get; set; }

        /// <summary>
        /// Documents attached to the claim, carried alongside the yes/no selections in this model.
        /// </summary>
        public List<ClaimDocument> Documents { get; set; }

    }
}
