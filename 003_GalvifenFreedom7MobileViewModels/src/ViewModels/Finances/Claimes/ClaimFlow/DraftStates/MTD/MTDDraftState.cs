/*
 * Configures a travel claim draft for the MTD category and serves as the data bridge between the
 * flow's pages and the shared UserFlowState. The constructor stamps the draft and the flow state
 * with the MTD flow id, category, first step and display name. A block of overrides switches
 * base-class features on or off. Read-only properties turn UserFlowState.details into display
 * strings and flags. OrderedStepsLookup maps each page view model type to its ClaimStep in flow
 * order. GetEligibilityModel and UpdateEligibility copy the eligibility fields out of and back
 * into details, each calling the base version first, while GetOverviewData flattens the details
 * selections into an OverviewDataModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Ferry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MTD
{
    /// <summary>
    /// Holds the MTD-specific answers to the questions TravelDraftState asks, and reads and writes
    /// the MTD fields of UserFlowState.details. Most members read details through UserFlowState
    /// without their own null checks, so they expect the state to be populated.
    /// </summary>
    public class MTDDraftState : TravelDraftState
    {
        /// <summary>
        /// Cache for OrderedStepsLookup, filled on the first read. Every later read returns this
        /// same list instance, so a caller that changes the returned list changes what all later
        /// reads see.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;

        public override string ShortName => "MTD";

        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATMTDTITLE");

        /// <summary>
        /// Builds the id by putting the letter C in front of the numeric value of
        /// ClaimCategoryId.Mtd, so an underlying value n becomes "Cn".
        /// </summary>
        public override string UploadSyncSelectClaimCategoryId => "C" + (int)ClaimCategoryId.Mtd;

        public override int UploadSyncSelectFolderId => (int)DocsRepoFolderCategory.MTD;

        public override bool RedirectUploadToDocumentRepo => true;

        public override bool ShowReceiptsRepo => false;

        public override bool ShowDocumentsRepo => true;

        /// <summary>
        /// Runs after base(moveId), and dereferences ClaimDraft and UserFlowState directly, so it
        /// relies on the base constructor having created both.
        /// </summary>
        public MTDDraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = (int)UserFlows.UF_EXPENSE_MTD_DIRECT;
            ClaimDraft.ClaimCategory = (int)ClaimCategoryId.Mtd;

            // The flow starts at the eligibility step. The progress bar instead starts at
            // MTD_OVERVIEW, which comes after eligibility and travellers in OrderedStepsLookup.
            UserFlowState.step = ClaimStep.MTD_ELIGIBILITY;
            // Fully qualified because ClaimType and ClaimCategory are also the names of namespaces
            // and view models under ClaimFlow, as the full names in OrderedStepsLookup show.
            UserFlowState.type = Web.Finance1Models.ClaimType.TRAVEL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.MTD;
            UserFlowState.name = "Move To Destination";
        }

        public override ClaimStep StartingPageForProgressBar => ClaimStep.MTD_OVERVIEW;

        /// <summary>
        /// This flow records no leave, so the text is empty and DidTakeLeave is fixed at false.
        /// </summary>
        public override string TookLeave => string.Empty;

        public override bool DidTakeLeave => false;

        public override bool ShowModifiedTravelDates => false;

        public override bool ShowGasFeesOption => false;

        public override bool AskForArrageTpt => false;

        /// <summary>
        /// Allows more than one commercial carrier in this flow, and the ferry fee option below is
        /// switched on.
        /// </summary>
        public override bool MultiCommercialCarriers => true;

        public override bool ShowFerryFeesOption => true;

        public override int ExpenseCategoryId => (int)ClaimCategoryId.Mtd;

        public override bool ShowPetTravelMethods => true;

        /// <summary>
        /// True when either the bo or the sh flag is set. Unlike the date properties, it reads
        /// details and petServices with no null-conditional access, so both must already exist.
        /// </summary>
        public bool PetServices =>
            UserFlowState.details.petServices.bo ||
            UserFlowState.details.petServices.sh;

        /// <summary>
        /// Builds the pet services summary from the two flags. With sh only it gives the shipment
        /// text. With both flags it gives the shipment text, a newline, then the boarding text.
        /// With bo only it gives the boarding text. With neither flag it returns the no-services
        /// text at once.
        /// </summary>
        public string PetServicesFormatted
        {
            get
            {
                // Stays null only in theory: the outer test guarantees that one of the two inner
                // branches assigns it.
                string result = null;

                if (UserFlowState.details.petServices.bo || UserFlowState.details.petServices.sh)
                {
                    if (UserFlowState.details.petServices.sh)
                    {
                        result = TextSource.GetText("TEXT_SHIPMENT");

                        if (UserFlowState.details.petServices.bo)
                        {
                            result += System.Environment.NewLine +  TextSource.GetText("TEXT_BOARDING");
                        }
                    }
                    else if (UserFlowState.details.petServices.bo)
                    {
                        result = TextSource.GetText("TEXT_BOARDING");
                    }
                }
                else
                {
                    return TextSource.GetText("MTD_NO_PET_SERVICES");
                }

                return result;
            }
        }

        /// <summary>
        /// Every link in the chain is null-conditional, so a missing details, dates or date value
        /// gives an empty string instead of throwing. The six date properties below follow the same
        /// pattern.
        /// </summary>
        public string PackDateFormatted => UserFlowState?.details?.dates?.packDate?.ToLocalizedDateFormat() ?? "";

        public string LoadDateFormatted => UserFlowState?.details?.dates?.loadDate?.ToLocalizedDateFormat() ?? "";

        public string CleanDateFormatted => UserFlowState?.details?.dates?.cleanDate?.ToLocalizedDateFormat() ?? "";

        public string UnloadDateFormatted => UserFlowState?.details?.dates?.unloadDate?.ToLocalizedDateFormat() ?? "";

        public string UnpackDateFormatted => UserFlowState?.details?.dates?.unpackDate?.ToLocalizedDateFormat() ?? "";

        public string LeaveDateFormatted => UserFlowState?.details?.dates?.leaveDate?.ToLocalizedDateFormat() ?? "";

        public string ArriveDateFormatted => UserFlowState?.details?.dates?.arriveDate?.ToLocalizedDateFormat() ?? "";

        /// <summary>
        /// Passes a nullable flag straight to ToYesNo, so a missing details object reaches it as
        /// null, and ToYesNo decides how null is shown.
        /// </summary>
        public string RequestedAdditionalPackLoadCleanDate => ToYesNo(UserFlowState?.details?.isAdditionalDateRequested);

        public string ShipPmvToDest => ToYesNo(UserFlowState?.details?.isPmvShipped);

        public string LtsStorage => ToYesNo(UserFlowState?.details?.isHgeInLts);

        /// <summary>
        /// Boolean form of the same flag for bindings that need a bool, with a missing value
        /// treated as false.
        /// </summary>
        public bool ShipPmvToDestination => UserFlowState?.details?.isPmvShipped ?? false;

        public bool IsLtsStorageSelected => UserFlowState?.details?.isHgeInLts ?? false;

        /// <summary>
        /// String concatenation treats a null date as empty text, so with neither LTS date set the
        /// result is " - ", and with only a start date it is that date followed by " - ".
        /// </summary>
        public string LtsStorageDatesFormatted => UserFlowState?.details?.ltsStartDate?.ToLocalizedDateFormat() + " - " + UserFlowState?.details?.ltsEndDate?.ToLocalizedDateFormat();

        /// <summary>
        /// Declares that TypeOfCareViewModel has a fixed count of one child page. The same type
        /// maps to TPT_DEPENDENT_CARE in OrderedStepsLookup.
        /// </summary>
        public override List<KeyValuePair<Type, int>> PagesWithFixedNumberOfChildren()
        {
            return new List<KeyValuePair<Type, int>>
            {
                new KeyValuePair<Type, int>(typeof(TypeOfCareViewModel), 1)
            };
        }

        /// <summary>
        /// Lists every page of the MTD flow as a pair of view model type and ClaimStep. The list
        /// order is the step order: claim type and category selection come first, then eligibility,
        /// travellers and overview, then the carrier and transport expense pages, then lodging,
        /// dependent care, pet, baggage and other expenses, and submission comes last.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                // The ?? assignment builds the list once and stores it in _steps; later reads skip
                // construction.
                return _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
                {
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType.ClaimTypeViewModel), ClaimStep.STANDARD_CLAIM_TYPE_SELECT),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory.ClaimCategoryViewModel), ClaimStep.CLAIM_STEP_CLAIM_CAT_SELECT),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility.MtdEligibilityViewModel), ClaimStep.MTD_ELIGIBILITY),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers.TravellersViewModel), ClaimStep.MTD_TRAVELERS),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.MtdOverviewViewModel), ClaimStep.MTD_OVERVIEW),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType.CarrierTypeViewModel), ClaimStep.MTD_CARRIER_TYPE),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravelViewModel), ClaimStep.MTD_CARRIER_TRAVEL),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv.PmvToDestExpenseViewModel), ClaimStep.MTD_PMV_TO_DEST),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp.PmvpComCarrierExpenseViewModel), ClaimStep.MTD_PMPV_COM_CARIER_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation.PublicTransportationComCarrierViewModel), ClaimStep.MTD_PUBLIC_TRANSPORT_COM_CARIER),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService.TaxiServiceComCarrierViewModel), ClaimStep.MTD_TAXI_EXPENSE_COM_CARIER),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation.OtherTranComCarrierViewModel), ClaimStep.MTD_OTHER_TRAN_COM_CARIER),
                    new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv.PmvComCarrierExpenseViewModel), ClaimStep.CLAIM_STEP_PMV_COM_CARRIER_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(RentalCarOnSiteExpenseViewModel), ClaimStep.MTD_RENTAL_CAR_ON_SITE),
                    new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationOnSiteViewModel), ClaimStep.MTD_PUBLIC_TRANSPORT_ON_SITE),
                    new KeyValuePair<Type, ClaimStep>(typeof(TaxiServiceOnSiteViewModel), ClaimStep.MTD_TAXI_ON_SITE_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(OtherTranOnSiteViewModel), ClaimStep.MTD_OTHER_TRAN_ON_SITE),
                    new KeyValuePair<Type, ClaimStep>(typeof(PmvpOnSiteExpenseViewModel), ClaimStep.MTD_PMPV_ON_SITE_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFeesViewModel), ClaimStep.ADDITIONAL_FEES),
                    new KeyValuePair<Type, ClaimStep>(typeof(ParkingExpenseViewModel), ClaimStep.PARKING_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(TollsExpenseViewModel), ClaimStep.TOLLS_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(FerryExpenseViewModel), ClaimStep.FERRY_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncViewModel), ClaimStep.MEALS_INC_EXPENSES_DETAILED),
                    new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncCustomViewModel), ClaimStep.MEALS_INC_TE),
                    new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingAskViewModel), ClaimStep.MTD_COMM_LODGING_ASK),
                    new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingExpenseViewModel), ClaimStep.COMM_LODGING_EXPENSE),
                    new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingDepExpenseViewModel), ClaimStep.UF_DM_8_COMM_LODGING),
                    new KeyValuePair<Type, ClaimStep>(typeof(RecVehicleViewModel), ClaimStep.REC_VEHICLE),
                    new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodgingViewModel), ClaimStep.PRIVATE_LODGING),
                    new KeyValuePair<Type, ClaimStep>(typeof(TypeOfCareViewModel), ClaimStep.TPT_DEPENDENT_CARE),
                    new KeyValuePair<Type, ClaimStep>(typeof(CommDepCareViewModel), ClaimStep.UF_DM_8_COMM_TE_DEP_CARE),
                    new KeyValuePair<Type, ClaimStep>(typeof(PrivateDependentCareViewModel), ClaimStep.UF_DM_8_PRIVATE),
                    new KeyValuePair<Type, ClaimStep>(typeof(PetBoardingViewModel), ClaimStep.UF_THM_19_PET_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(PetShipmentViewModel), ClaimStep.UF_TS_PET_PPSVQ_EXP),
                    new KeyValuePair<Type, ClaimStep>(typeof(ExcessBaggageViewModel), ClaimStep.BAGGAGE_EXPENSE),
                    new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.OTHER_EXPENSES),
                    new KeyValuePair<Type, ClaimStep>(typeof(MtdSubmitClaimViewModel), ClaimStep.MTD_SUBMIT_CLAIM)
                });
            }
        }

        /// <summary>
        /// Adds up the ilmtnsForm entries and the receipts of every expense. For example, two
        /// ilmtnsForm entries plus expenses holding 3 receipts, 1 receipt and a null receipts list
        /// give 2 + (3 + 1) = 6, because Sum over nullable ints skips the null.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            var ilmtnsCount = UserFlowState?.details?.ilmtnsForm?.Count() ?? 0;
            // Each count is an int?, so the Sum overload for nullable ints is used, and the result
            // is itself nullable.
            var expenseCount = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count());
            // The + is evaluated before ??, so the fallback to 0 applies to the whole sum.
            return ilmtnsCount + expenseCount ?? 0;
        }

        /// <summary>
        /// Builds a new list on every call, so callers can reorder or filter it without affecting
        /// later calls. It offers five carrier travel choices, each titled by a TextSource key and
        /// tagged with a CarrierTravel value.
        /// </summary>
        public override List<CarrierTravelListModel> GetCarrierTravelOptions()
        {
            return new List<CarrierTravelListModel>
            {
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type  = CarrierTravel.CarrierTravel.PublicTransportation
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = CarrierTravel.CarrierTravel.TaxiService
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PMV"),
                    Type = CarrierTravel.CarrierTravel.Pmv
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = CarrierTravel.CarrierTravel.PmvPassenger
                },
                new CarrierTravelListModel
                {
                    Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"),
                    Type = CarrierTravel.CarrierTravel.Other
                }
            };
        }

        /// <summary>
        /// Offers three commercial carrier types. The titles for Air and Train come from
        /// TextSource, and the third uses a fixed literal title.
        /// </summary>
        public override List<CarrierTypeOptionsModel> GetCarrierTypes()
        {
            return new List<CarrierTypeOptionsModel>
            {
                new CarrierTypeOptionsModel
                {
                    Title = TextSource.GetText("TRIP_TRIPMODEOFTRAVELAIR"),
                    Type = CarrierType.CarrierType.Air
                },
                new CarrierTypeOptionsModel
                {
                    Title = TextSource.GetText("TRIP_TRIPMODEOFTRAVELTRAIN"),
                    Type = CarrierType.CarrierType.Train
                },
                new CarrierTypeOptionsModel
                {
                    Title = "Queen Mary",
                    Type = CarrierType.CarrierType.QueenMary
                }
            };
        }

        /// <summary>
        /// Offers six transport modes, ending with an explicit None entry so the user can state
        /// that no mode was used. Titles come from TextSource and a new list is built on each call.
        /// </summary>
        public override List<TransportModeModel> GetTransportationModes()
        {
            return new List<TransportModeModel>
            {
                new TransportModeModel
                {
                    Title = TextSource.GetText("CLAIMS_RENTALCAR"),
                    Type = TransportMode.RentalCar
                },
                new TransportModeModel
                {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = TransportMode.PmvPassenger
                },
                new TransportModeModel
                {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = TransportMode.TaxiService
                },
                new TransportModeModel
                {
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type = TransportMode.PublicTransportation
                },
                new TransportModeModel
                {
                    Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"),
                    Type = TransportMode.Other
                },
                new TransportModeModel
                {
                    Title = TextSource.GetText("CLAIMS_NONE"),
                    Type = TransportMode.None
                }
            };
        }

        /// <summary>
        /// Flattens the selections stored in details into the flags of OverviewDataModel. With no
        /// details at all it returns a model left at its defaults.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            var model = new OverviewDataModel();

            if (UserFlowState.details == null)
            {
                return model;
            }

            // toDestination holds a single value, so at most one of these two flags is true, and
            // both are false for any other value.
            model.IsTravelModeCommercialTransportationSelected = UserFlowState.details.toDestination == ToDestination.ct;
            model.IsTravelModePmvSelected = UserFlowState.details.toDestination == ToDestination.pv;

            // When onSite is null, every transport flag keeps its default, including the None
            // flag, even though noOnsiteTransport is stored on details itself.
            if (UserFlowState.details.onSite != null)
            {
                model.IsTransportModeAirlineSelected = UserFlowState.details.onSite.al;
                model.IsTransportModeRentalCarSelected = UserFlowState.details.onSite.rc;
                model.IsTransportModePmvPassengerSelected = UserFlowState.details.onSite.pp;
                model.IsTransportModePmvSelected = UserFlowState.details.onSite.pv;
                model.IsTransportModePublicTransportationSelected = UserFlowState.details.onSite.pt;
                model.IsTransportModeTaxiServiceSelected = UserFlowState.details.onSite.ts;
                model.IsTransportModeOtherSelected = UserFlowState.details.onSite.ot;
                model.IsTransportModeNoneSelected = UserFlowState.details.noOnsiteTransport;
            }

            // As with onSite, the noLodging flag is copied only when the lodging object exists.
            if (UserFlowState.details.lodging != null)
            {
                model.IsLodgingCommercialSelected = UserFlowState.details.lodging.co;
                model.IsLodgingRecreationalVehicleSelected = UserFlowState.details.lodging.rv;
                model.IsLodgingPrivateSelected = UserFlowState.details.lodging.pr;
                model.IsLodgingNoneSelected = UserFlowState.details.noLodging;
            }

            model.IsReceiveMealAllowanceSelected = UserFlowState.details.fullMeals;
            model.IsUsedDependentCareSelected = UserFlowState.details.dependantCare;

            // petServices is read without a null check, so it must exist whenever details does.
            model.IsUsedPetBoardingServicesServiceSelected = UserFlowState.details.petServices.bo;
            model.IsUsedPetShippingServicesServiceSelected = UserFlowState.details.petServices.sh;

            model.IsPetServicesNoneSelected = UserFlowState.details.noPetServices;

            model.HasExcessBaggage = UserFlowState.details.baggageService;

            return model;
        }

        /// <summary>
        /// Starts from the model the base class builds, then overlays the MTD-only fields. details
        /// is dereferenced directly, so it must be non-null before this is called.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var model = base.GetEligibilityModel();

            model.LtsStorage = UserFlowState.details.isHgeInLts;
            model.LtsStartDate = UserFlowState.details.ltsStartDate;
            model.LtsEndDate = UserFlowState.details.ltsEndDate;
            model.ShipPmvToDest = UserFlowState.details.isPmvShipped;
            model.RequestedAdditionalPackLoadCleanDate = UserFlowState.details.isAdditionalDateRequested;

            // The dates object is optional, and when it is missing the model date fields keep
            // whatever the base model set.
            if (UserFlowState.details.dates != null)
            {
                model.LeaveDate = UserFlowState.details.dates.leaveDate;
                model.ArriveDate = UserFlowState.details.dates.arriveDate;
                model.PackDate = UserFlowState.details.dates.packDate;
                model.LoadDate = UserFlowState.details.dates.loadDate;
                model.CleanDate = UserFlowState.details.dates.cleanDate;
                model.UnloadDate = UserFlowState.details.dates.unloadDate;
                model.UnpackDate = UserFlowState.details.dates.unpackDate;
            }

            // Always gives the model a new, separate list, so adding or removing receipts on the
            // model does not change details.ilmtnsForm until UpdateEligibility copies them back.
            model.Receipts = new List<ClaimReceipt>();
            if (UserFlowState.details.ilmtnsForm != null)
            {
                foreach (var receipt in UserFlowState.details.ilmtnsForm)
                {
                    model.Receipts.Add(receipt);
                }
            }

            return model;
        }

        /// <summary>
        /// Writes an edited EligibilityModel back into details, the reverse of GetEligibilityModel.
        /// The base version runs first, and then the MTD fields are written.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);

            // With LTS storage turned off, both LTS dates are cleared, so dates entered earlier
            // don't stay stored under a false flag.
            if (model.LtsStorage)
            {
                UserFlowState.details.isHgeInLts = true;
                UserFlowState.details.ltsStartDate = model.LtsStartDate;
                UserFlowState.details.ltsEndDate = model.LtsEndDate;
            }
            else
            {
                UserFlowState.details.isHgeInLts = false;
                UserFlowState.details.ltsStartDate = null;
                UserFlowState.details.ltsEndDate = null;
            }

            UserFlowState.details.isPmvShipped = model.ShipPmvToDest;
            UserFlowState.details.isAdditionalDateRequested = model.RequestedAdditionalPackLoadCleanDate;

            // Replaces the whole dates object instead of editing it, so every one of the seven
            // dates comes from the model, null values included.
            UserFlowState.details.dates = new MoveDates
            {
                leaveDate = model.LeaveDate,
                arriveDate = model.ArriveDate,
                packDate = model.PackDate,
                loadDate = model.LoadDate,
                cleanDate = model.CleanDate,
                unloadDate = model.UnloadDate,
                unpackDate = model.UnpackDate
            };

            // Creates the list only when it is missing, then clears and refills it, so an existing
            // list instance keeps its identity and only its contents are replaced.
            if (UserFlowState.details.ilmtnsForm == null)
            {
                UserFlowState.details.ilmtnsForm = new List<ClaimReceipt>();
            }

            UserFlowState.details.ilmtnsForm.Clear();

            // A null Receipts collection on the model leaves ilmtnsForm empty after the Clear
            // above.
            if (model.Receipts != null)
            {
                foreach (var receipt in model.Receipts)
                {
                    UserFlowState.details.ilmtnsForm.Add(receipt);
                }
            }
        }
    }
}
