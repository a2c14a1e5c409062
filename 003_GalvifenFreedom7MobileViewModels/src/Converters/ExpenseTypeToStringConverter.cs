/*
 * Turns an ExpenseType enum value into localized display text for MvvmCross bindings. Convert runs
 * one switch that picks a text key for the value and asks the TextSource binder for the string
 * stored under that key, returning what the binder gives back. Several enum members share a key,
 * so different expense types can show identical text. Any value matched by no case, including a
 * number cast to the enum that names no member, yields an empty string. Only the one-way Convert
 * is overridden.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    /// <summary>
    /// The typed base means Convert receives the bound value already as an ExpenseType, and the
    /// returned string is what the view displays.
    /// </summary>
    public class ExpenseTypeToStringConverter : MvxValueConverter<ExpenseType, string>
    {
        /// <summary>
        /// Public and writable, so a caller can assign another IMvxLanguageBinder; every branch
        /// below reads its text through this single instance, so a replacement changes only
        /// conversions made after it.
        /// </summary>
        public IMvxLanguageBinder  TextSource = new MvxLanguageBinder(null,null);

        protected override string Convert(ExpenseType value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every branch, including default, assigns this exactly once before the single return
            // at the end.
            var description = "";
            // C# rejects two case labels with the same constant, so every member listed has its
            // own underlying value, and case order has no effect on the result. Stacked labels
            // share one branch: AirTickets alone uses one key, while the three members starting at
            // PersonalMotorVehicle all read the same key and show the same text.
            switch (value) {
                    case ExpenseType.AirTickets:
                        description=TextSource.GetText("TITLE_AIRLINE");
                        break;
                    // The enum holds both camel-case and underscore-separated names for related
                    // vehicle expenses; each must be listed here or it falls to the default empty
                    // text.
                    case ExpenseType.PersonalMotorVehicle:
                    case ExpenseType.Kilometrage:
                    case ExpenseType.Personal_Motor_Vehicle_per_km__for_driver_:
                        description=TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV");
                        break;
                    // The two car-rental members and the rental-truck member share one key, so a
                    // truck rental shows the same text as a car rental.
                    case ExpenseType.CarRental:
                    case ExpenseType.Car_rental:
                    case ExpenseType.RENTAL_TRUCK___40:
                        description=TextSource.GetText("CLAIMS_RENTALCAR");
                        break;
                    // Camel-case and underscore members are paired onto one key, as in the taxi
                    // pair below.
                    case ExpenseType.PublicTransportation:
                    case ExpenseType.Public_transportation:
                        description= TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION");
                        break;
                    case ExpenseType.TaxiService:
                    case ExpenseType.Taxi_services:
                        description= TextSource.GetText("CLAIMS_TAXISERVICE");
                        break;
                    // OtherPersonalMotorVehicle is grouped with the per-km passenger member, not
                    // with the driver group above, so it shows passenger text.
                    case ExpenseType.OtherPersonalMotorVehicle:
                    case ExpenseType.Personal_Motor_Vehicle_per_km__for_passsenger_:
                        description= TextSource.GetText("CLAIMS_PERSONAL_MOTOR_VEHICLE_PASSENGER");
                        break;
                    case ExpenseType.OtherTransportation:
                        description= TextSource.GetText("CLAIMS_OTHER_TRANSPORTATION");
                        break;
                    // The partly qualified enum name must resolve to the same ExpenseType as the
                    // other labels, since a case label of another enum type would not compile
                    // against this switch.
                    case Web.Finance1Models.ExpenseType.OtherStepTransportation:
                        description = TextSource.GetText("PRADESTINTENTIONDICT_OTHER");
                        break;
                    // From here down, most members map one-to-one to a key. Key names do not
                    // consistently mirror member names, so check a key in the text resources
                    // rather than deriving it from the enum name when adding or changing a case.
                    case ExpenseType.IndividuallyQuoted:
                        description= TextSource.GetText("ClAIM_ITEM_TEXT");
                        break;
                    case ExpenseType.TollsRoad:
                        description= TextSource.GetText("ClAIM_TOLLS_TEXT");
                        break;
                    case ExpenseType.GasMileage:
                        description= TextSource.GetText("ClAIM_GAS_TEXT");
                        break;
                    case ExpenseType.FerryIce:
                        description= TextSource.GetText("ClAIM_FERRY_TEXT");
                        break;
                    // The lodging members each have their own key; LodgingDependant here and
                    // LodgingDependentCommercial and LodgingDependentPrivate further down are
                    // separate members with separate keys.
                    case ExpenseType.LodgingNumber:
                        description= TextSource.GetText("TITLE_LOGGIN_NUMBER");
                        break;
                    case ExpenseType.LodgingDependant:
                        description= TextSource.GetText("TITLE_LOGGING_DEPENDANT");
                        break;
                    case ExpenseType.RVLodging:
                        description= TextSource.GetText("CLAIMS_RV_LODGING_TITLE");
                        break;
                    case ExpenseType.PrivateLodging:
                        description= TextSource.GetText("CLAIMS_PRIVATELODGING");
                        break;
                    case ExpenseType.Meals:
                        description= TextSource.GetText("CLAIMS_MEALSTITLE");
                        break;
                    // Both numbered baggage-fee members read one key and so show the same text;
                    // BaggageExcess further down uses a different key.
                    case ExpenseType.AdditionalBaggageFee1:
                    case ExpenseType.AdditionalBaggageFee2:
                        description= TextSource.GetText("CLAIMS_UNACCOMPANIED_BAGGAGE_TITLE");
                        break;
                    // The key is passed to the binder exactly as written; the displayed text
                    // depends on an entry existing under that exact key.
                    case ExpenseType.MiscellaneousDocument:
                        description= TextSource.GetText("VGJGTXUTVXBCIHQY");
                        break;
                    case ExpenseType.LodgingDependentCommercial:
                        description= TextSource.GetText("TITLE_COMMERCIAL_DEPENDANT_CARE");
                        break;
                    case ExpenseType.LodgingDependentPrivate:
                        description= TextSource.GetText("PRIVATE_DEPENDANT_CARE");
                        break;
                    case ExpenseType.ThirdParty:
                        description= TextSource.GetText("TITLE_THIRD_PARTY");
                        break;
                    case ExpenseType.PetBoarding:
                        description= TextSource.GetText("PET_BOARDING");
                        break;
                    case ExpenseType.PetShipping:
                        description= TextSource.GetText("CLAIMS_PET_SHIPPING_TITLE");
                        break;
                    case ExpenseType.Phone:
                        description= TextSource.GetText("CLAIMS_PHONETITLE");
                        break;
                    case ExpenseType.BaggageExcess:
                        description= TextSource.GetText("EXCESS_BAGGAGE_FEE");
                        break;
                    // Miscellaneous and MiscellaneousDocument are separate members with different
                    // keys, so they can show different text.
                    case ExpenseType.Miscellaneous:
                        description= TextSource.GetText("PRA_MISCELLANRPAGE");
                        break;
                    // The document and fee members from here to LossOnExchange each map to their
                    // own key, with no shared branches.
                    case ExpenseType.UsaVisaPhoto:
                        description= TextSource.GetText("TITLE_PASSPORT_PHOTO");
                        break;
                    case ExpenseType.USFederalFee:
                        description= TextSource.GetText("TITLE_US_FEDERAL");
                        break;
                    case ExpenseType.VisaExpenses:
                        description= TextSource.GetText("TITLE_VISA_EXPENSE");
                        break;
                    case ExpenseType.CurrencyExchangeFee:
                        description= TextSource.GetText("TITLE_CURRENCY_EXCHANGE_FEE");
                        break;
                    case ExpenseType.TravelDocObtaining:
                        description= TextSource.GetText("TITLE_TRAVEL_OBTAINING");
                        break;
                    case ExpenseType.LossOnExchange:
                        description= TextSource.GetText("TITLE_LOSS_ON_EXCHANGE");
                        break;
                    // Medical, appraisal and crating members map singly; ExtraStopAtm reads a key
                    // of its own.
                    case ExpenseType.MedicalExamination:
                        description= TextSource.GetText("TITLE_MEDICAL_EXAM");
                        break;
                    case ExpenseType.TransferOfMedicalFile:
                        description= TextSource.GetText("TRANSFER_MED");
                        break;
                    case ExpenseType.LetterOfConformance:
                        description= TextSource.GetText("LETTER_OF_COMPLAIENCE");
                        break;
                    case ExpenseType.WeaponsCollectiblesAppraisal:
                        description= TextSource.GetText("COLLECTION_ANTIQUES_APPR");
                        break;
                    case ExpenseType.CratingCharges:
                        description= TextSource.GetText("TITLE_CRATING_CHARGES");
                        break;
                    case ExpenseType.ExtraStopAtm:
                        description= TextSource.GetText("AUTOMATED_TELLER_MACHIN");
                        break;
                    case ExpenseType.ChangeOfAddress:
                        description= TextSource.GetText("TITLE_CHANGE_ADDRESS");
                        break;
                    case ExpenseType.OverWeight:
                        description= TextSource.GetText("OVERWEIGHT_COST");
                        break;
                    // Storage-in-transit has its own key, separate from the overweight member
                    // above.
                    case ExpenseType.StorageInTransitSectionSit:
                        description= TextSource.GetText("TITLE_SIT_COST");
                        break;
                    // MF_ members use keys with a matching mortgage-financing prefix;
                    // MF_EarlyRepaymentPenalty sits further down with the same key pattern, which
                    // works because case placement does not matter.
                    case ExpenseType.MF_AppraisalFee:
                        description= TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE");
                        break;
                    case ExpenseType.MF_InterestRate_Differential:
                        description= TextSource.GetText("MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_TITLE");
                        break;
                    case ExpenseType.MF_Bridge_HELOC_Financing:
                        description= TextSource.GetText("MORTGAGE_FINANCING_BRIDGE_FINANCING_TITLE");
                        break;
                    case ExpenseType.MF_Default_Insurance:
                        description= TextSource.GetText("MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE"); 
                        break; 
                    // Also partly qualified; it still has to name the same enum as the surrounding
                    // labels to compile.
                    case Web.Finance1Models.ExpenseType.MF_Short_Term_Loan:       
                        description= TextSource.GetText("MORTGAGE_FINANCING_SHORT_TERM_LOAN_TITLE");  
                        break;           
                    case ExpenseType.MF_SecondOrUnsoldResidence:  
                        description= TextSource.GetText("MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_TITLE");
                        break;       
                    // LF_ members mostly use legal-fees keys, but LF_LawyerFeesAndDisbursements
                    // reads a home-purchase key and LF_TransmittalFiles further down reads a
                    // TITLE_ key.
                    case ExpenseType.LF_Attending_Power_of_attorney:      
                        description= TextSource.GetText("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_TITLE");  
                        break;       
                    case ExpenseType.LF_LawyerFeesAndDisbursements:       
                        description= TextSource.GetText("HOME_PURCHASE_LEGALFEE_DISBURSEMENT_TITLE");  
                        break;     
                    case ExpenseType.LF_MunicipalLandTransferTax:  
                        description= TextSource.GetText("LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_TITLE");      
                        break;     
                    case ExpenseType.LF_TitleInssurance:  
                        description= TextSource.GetText("LEGAL_FEES_TITLE_INSURANCE_TITLE");       
                        break;    
                    case ExpenseType.LF_LandTransferTax:  
                        description= TextSource.GetText("LEGAL_FEES_LAND_TRANSFER_TITLE");     
                        break;    
                    // The OS_ members have separate keys;
                    // OS_RenovationsForDisabled__NewHomeWarranty reads the new-home-warranty key,
                    // not the renovations key, despite its name.
                    case ExpenseType.OS_CleaningAtDestination:    
                        description= TextSource.GetText("OTHER_SERVICES_CLEANING_AT_DESTINATION_TITLE"); 
                        break;  
                    case ExpenseType.OS_RenovationsForDisabled:   
                        description= TextSource.GetText("OTHER_SERVICES_RENOVATIONS_FOR_DISABLED_TITLE");
                        break;  
                    case ExpenseType.OS_RenovationsForDisabled__NewHomeWarranty:  
                        description= TextSource.GetText("OTHER_SERVICES_NEW_HOME_WARRANTY_TITLE");       
                        break;   
                    case ExpenseType.OS_OtherServicesAlteringLocks:      
                        description= TextSource.GetText("OTHER_SERVICES_ALTERING_LOCKS_TITLE");   
                        break;   
                    // TerminateInspection_ members cover both inspections and, further down,
                    // utility and service connections; their keys mix the INSPECTIONS_, CLAIMS_
                    // and TITLE_ prefixes.
                    case ExpenseType.TerminateInspection_TermiteInspection:      
                        description= TextSource.GetText("INSPECTIONS_TERMITE_TITLE");    
                        break;   
                    case ExpenseType.TerminateInspection_PyriteInspection:       
                        description= TextSource.GetText("INSPECTIONS_PYRITE_TITLE");     
                        break;   
                    case ExpenseType.TerminateInspection_SepticSystemInspection: 
                        description= TextSource.GetText("INSPECTIONS_SEPTIC_SYSTEM_TITLE");   
                        break;   
                    case ExpenseType.TerminateInspection_WaterPotabilityInspection:      
                        description= TextSource.GetText("INSPECTIONS_WATER_POTABILITY_TITLE");   
                        break;  
                    case ExpenseType.TerminateInspection_SpecializedInspection:  
                        description= TextSource.GetText("INSPECTIONS_SPECIALIZED_TITLE");     
                        break;  
                    case ExpenseType.TerminateInspection_SurveyForLocationOfWaterLines: 
                        description= TextSource.GetText("INSPECTIONS_SURVEY_LOCATION_TITLE");  
                        break;  
                    case ExpenseType.TerminateInspection_OtherHomeOrBuilding:    
                        description= TextSource.GetText("TITLE_HOME_INSP_BUIL_STRUC");       
                        break;  
                    // The HVAC member reads a CLAIMS_ key, unlike the INSPECTIONS_ keys around it.
                    case ExpenseType.TerminateInspection_HVACInspection:         
                        description= TextSource.GetText("CLAIMS_HVAC_TITLE");  
                        break;  
                    // In the two adjacent wood-related cases, the key chosen for each does not
                    // follow the member name word for word; keep the pairing as written when
                    // editing.
                    case ExpenseType.TerminateInspection_WoodEnergyRESERent:     
                        description= TextSource.GetText("INSPECTIONS_WOOD_BASEMENT_TITLE");      
                        break;  
                    case ExpenseType.TerminateInspection_InspectionOrDe_ratingVentilationSystemsAndWoodBurningAppliancesForResale:     
                        description= TextSource.GetText("INSPECTIONS_WOOD_ENERGY_TITLE");    
                        break;  
                    // The key is used as written; its pairing with this member is not derivable
                    // from either name.
                    case ExpenseType.TerminateInspection_TREPerformanceApplicationFee:   
                        description= TextSource.GetText("TITLE_RODON");  
                        break; 
                    // The connection and activation members from here to the fire-alarm case keep
                    // the TerminateInspection_ prefix but read TITLE_ keys.
                    case ExpenseType.TerminateInspection_HydroActivation:        
                        description= TextSource.GetText("TITLE_HYDRO_CONENCT");    
                        break; 
                    case ExpenseType.TerminateInspection_WaterConnection:        
                        description= TextSource.GetText("TITLE_WATTER_CONNECT");    
                        break; 
                    case ExpenseType.TerminateInspection_ElectricalAppliancesConnection:         
                        description= TextSource.GetText("TITLE_ELECTRICAL_CONNECT"); 
                        break; 
                    case ExpenseType.TerminateInspection_GasActivationForStoveAndHeating:        
                        description= TextSource.GetText("TITLE_GAS_CONNECT");  
                        break; 
                    case ExpenseType.TerminateInspection_CableAndSatelitte:      
                        description= TextSource.GetText("TITLE_CABLE_SETEILLITE");   
                        break; 
                    case ExpenseType.TerminateInspection_InternetConnection:     
                        description= TextSource.GetText("TITLE_INTERNET_CONNECT");   
                        break; 
                    case ExpenseType.TerminateInspection_Connect2Followme:       
                        description= TextSource.GetText("TITLE_TELE_CONNECT"); 
                        break; 
                    case ExpenseType.TerminateInspection_HotTub_Pool_Chimney_ElevatorService_Inspection:         
                        description= TextSource.GetText("TITLE_HOT_TUBE");   
                        break; 
                    case ExpenseType.TerminateInspection_FireAlarmSystemInspection:      
                        description= TextSource.GetText("TITLE_ALLERM");   
                        break; 
                    // TD_ members map one-to-one, mostly to TITLE_ keys; the
                    // vehicle-safety-certificate key has no prefix.
                    case ExpenseType.TD_Driver_s_license:         
                        description= TextSource.GetText("TITLE_DRIVER_LICENSE");     
                        break; 
                    case ExpenseType.TD_Vehicle_safety_certificate:      
                        description= TextSource.GetText("VEHICLE_SAFETY_CERTIFICATE");    
                        break; 
                    case ExpenseType.TD_Vehicle_registration:    
                        description= TextSource.GetText("TITLE_VEHICLE_REGISTRATION");    
                        break; 
                    case ExpenseType.TD_PMV_modification:        
                        description= TextSource.GetText("TITLE_PMV_MODIFICATION"); 
                        break; 
                    case ExpenseType.TD_DrivingRecord:   
                        description=TextSource.GetText("TITLE_DRIVING_RECORD"); 
                        break; 
                    case ExpenseType.TD_International_Drivers_licence:   
                        description=TextSource.GetText("TITLE_INTERNATIONAL_DRIVING_LICENSE"); 
                        break; 
                    case ExpenseType.TD_Vehicle_preparation:      
                        description= TextSource.GetText("TITLE_PMV_PREPARATION");        
                        break; 
                    case ExpenseType.TD_Shipment_of_vehicle:      
                        description= TextSource.GetText("TITLE_SHIPMNT_VEHICLE");      
                        break; 
                    // Even long generated member names get an ordinary key; the label must match
                    // the enum member exactly or the case will not compile.
                    case ExpenseType.TD_Travel_to_the_Depot_for_the_Movers__truck_seal:  
                        description=TextSource.GetText("TITLE_TRAVEL_DEPOT");      
                        break; 
                    case ExpenseType.TD_PMV_Commercial_Insurance_Documents:      
                        description= TextSource.GetText("TITLE_PMV_COMERCIAL");    
                        break; 
                    // This bond-fee member and TD_Shipment_of_vehicle above read keys that differ
                    // by letters, so the two can show different text.
                    case ExpenseType.TD_Shipment_of_vehicle_Bond_Fee:    
                        description= TextSource.GetText("TITLE_SHIPMENT_VEHICLE"); 
                        break; 
                    // FC_ members map singly; more FC_ cases appear further down, including two
                    // rent-in-advance members.
                    case ExpenseType.FC_Mortgage_Interest:       
                        description= TextSource.GetText("TITLE_MORTGAGE_INTEREST");    
                        break; 
                    case ExpenseType.FC_Property_Insurance:      
                        description= TextSource.GetText("TITLE_PROPERTY_INSURANCE");     
                        break; 
                    case ExpenseType.FC_Phone_and_Internet:      
                        description= TextSource.GetText("TITLE_MIBILE_PAD");          
                        break; 
                    case ExpenseType.FC_Property_Tax:    
                        description= TextSource.GetText("TITLE_TAXES_PROPERTY");     
                        break; 
                    case ExpenseType.FC_Utitlites:       
                        description= TextSource.GetText("TITLE_UTILITIES");     
                        break; 
                    case ExpenseType.FC_Rental_Accommodation__Properties_maintenance:            
                        description= TextSource.GetText("TITLE_PROPERTY_MAINTANANCE");   
                        break; 
                    // The HP_ member is the only one with that prefix and reads a home-purchase
                    // key.
                    case ExpenseType.HP_EquityAssistence:        
                        description= TextSource.GetText("HOME_PURCHASE_EQUITY_ASSISTANCE_TITLE");    
                        break; 
                    // A later MF_ member, using the same mortgage-financing key pattern as the MF_
                    // group above.
                    case ExpenseType.MF_EarlyRepaymentPenalty:   
                        description= TextSource.GetText("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_TITLE");  
                        break; 
                    // Later LF_ members, each mapped to its own legal-fees key.
                    case ExpenseType.LF_DischargeMortgage_conversionSubdivisionToLandTitlesAct:  
                        description= TextSource.GetText("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_TITLE");
                        break; 
                    case ExpenseType.LF_CourierServices:         
                        description= TextSource.GetText("LEGAL_FEES_COURIER_SERVICE_TITLE");   
                        break; 
                    // SC_ members map one-to-one to selling-costs keys.
                    case ExpenseType.SC_PrivateExpenses:         
                        description= TextSource.GetText("SELLING_COSTS_PRIVATE_EXPENSES_TITLE");   
                        break; 
                    case ExpenseType.SC_RealEstateCommissions:   
                        description= TextSource.GetText("SELLING_COSTS_REAL_ESTATE_COMMISSIONS_TITLE");  
                        break; 
                    case ExpenseType.SC_MarketingIncentive:      
                        description= TextSource.GetText("SELLING_COSTS_MARKETING_INCENTIVE_TITLE");    
                        break; 
                    case ExpenseType.SC_HomeStaging:     
                        description= TextSource.GetText("SELLING_COSTS_HOME_STAGING_TITLE");     
                        break; 
                    // Later OS_ members, separate from the OS_ group above but using the same key
                    // pattern.
                    case ExpenseType.OS_CleaningAtOrigin:        
                        description= TextSource.GetText("OTHER_SERVICES_CLEANING_AT_ORIGIN_TITLE");    
                        break; 
                    case ExpenseType.OS_Appraisal_Income_Acreage:        
                        description= TextSource.GetText("OTHER_SERVICES_APPRAISAL_INCOME_ACREAGE_TITLE"); 
                        break; 
                    case ExpenseType.LF_TransmittalFiles:        
                        description= TextSource.GetText("TITLE_TRANSMITTAL_FILES");     
                        break; 
                    // T_ members map singly; the registration-fees key does not follow the TITLE_
                    // pattern.
                    case ExpenseType.T_CVResume:      
                        description= TextSource.GetText("TITLE_CV_RESUME");     
                        break; 
                    case ExpenseType.T_RegistrationFees:         
                        description= TextSource.GetText("REGISTRATION_WITH_NEW_PROFESSIONAL_ASSOCIATE");   
                        break; 
                    case ExpenseType.FC_Lease_liability_to_former_Owners:        
                        description= TextSource.GetText("TITLE_LEASE_LIABILITY");    
                        break; 
                    // FC_RentInAdvance and FC_RentInAdvanced are distinct members reading distinct
                    // keys, so their text can differ.
                    case ExpenseType.FC_RentInAdvance:   
                        description= TextSource.GetText("TITLE_RENT_IN_ADVANCE");  
                        break; 
                    case ExpenseType.FC_RentInAdvanced:  
                        description= TextSource.GetText("RENT_IN_ADVANCED");  
                        break; 
                    // The key is sent as written; the displayed text depends on an entry under
                    // that exact key.
                    case ExpenseType.FC_RentInspection:  
                        description= TextSource.GetText("FTUROBQGFLRBIDDI");  
                        break; 
                    // The rental-inspection member sits in the TerminateInspection_ family but is
                    // placed here with the other rental cases; placement has no effect.
                    case ExpenseType.TerminateInspection_RentalInspection:       
                        description= TextSource.GetText("TITLE_RENTAL_INSPECTOIN");  
                        break; 
                    // The credit-report member reads a credit-verification key.
                    case ExpenseType.TD_CreditReport:    
                        description= TextSource.GetText("TITLE_CREDIT_VERIFICATION"); 
                        break; 
                    // A new enum member, or a numeric cast matching no label, lands here and shows
                    // blank until a case is added.
                    default:      
                        description= "";    
                        break; 
            }
            // Returns the chosen branch's text unchanged, or "" from the default branch.
            return description;   
        }   
        
              
    }
}
