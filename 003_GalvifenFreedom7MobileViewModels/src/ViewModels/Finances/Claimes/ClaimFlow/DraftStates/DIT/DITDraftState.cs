/*
 * Configures the claim flow for one travel claim category. It fixes that category's identifiers,
 * labels and document-upload routing, seeds the draft and flow state when constructed, and
 * supplies the ordered list that pairs each view model type with its claim step. Its eligibility
 * and other-considerations overrides call the base version first, then read or write
 * category-specific fields in UserFlowState.details: a list of uploaded forms and a leave flag.
 * The attachment count adds those stored forms to the receipts held by every expense.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PhoneFaxInternet;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DIT
{
    /// <summary>
    /// Subclass of TravelDraftState that overrides category settings and a few data hooks, leaving
    /// the rest of the travel flow behaviour to the base class.
    /// </summary>
    public class DITDraftState : TravelDraftState
    {
		/// <summary>
		/// Backing cache for OrderedStepsLookup; it stays null until the getter first runs and then
		/// holds the same list for the life of the instance.
		/// </summary>
		private List<KeyValuePair<Type, ClaimStep>> _steps;

        public override string ShortName => "DIT";
        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATDITTITLE");
        public override int ExpenseCategoryId => 11;
        public override bool RequiresPmvToDestAirfareQuote => true;
        
        public override ClaimStep StartingPageForProgressBar => ClaimStep.DitOverview;

        /// <summary>
        /// Built as "C" followed by the enum's integer value, so an enum value of 5 would give
        /// "C5"; changing the enum member changes the identifier sent for upload sync.
        /// </summary>
        public override string UploadSyncSelectClaimCategoryId => "C" + (int)ExpenseCategory.DestinationInspection;
        public override int UploadSyncSelectFolderId => 4;
        public override bool RedirectUploadToDocumentRepo => true;
        public override bool ShowReceiptsRepo => false;
        public override bool ShowDocumentsRepo => true;

        /// <summary>
        /// Step order is the list order, from claim type through overview, transport, lodging,
        /// meals, dependent care and other expenses, ending at review and submit; reordering
        /// entries reorders the flow.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                // The null-coalescing assignment builds the list on the first call only, and every
                // later call returns that same instance, so a caller that edits the returned list
                // changes it for all later lookups.
                return _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
                    {
                        new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.ClaimType),
                        new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.ClaimCategory),
                        new KeyValuePair<Type, ClaimStep>(typeof(EligibilityViewModel), ClaimStep.DitEligibility),
                        new KeyValuePair<Type, ClaimStep>(typeof(OtherConsViewModel), ClaimStep.DitOtherConsiderations),
                        new KeyValuePair<Type, ClaimStep>(typeof(TravellersViewModel), ClaimStep.DitTravellers),

                        new KeyValuePair<Type, ClaimStep>(typeof(DitOverviewViewModel), ClaimStep.DitOverview),

                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType.CarrierTypeViewModel), ClaimStep.DitCarrierType),
                        new KeyValuePair<Type, ClaimStep>(typeof(CarrierTravelViewModel), ClaimStep.DitTravelDate),

                        new KeyValuePair<Type, ClaimStep>(typeof(PmvToDestExpenseViewModel), ClaimStep.DitPmvToDest),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar.RentalCarToDestExpenseViewModel), ClaimStep.DitRentalCarToDest),
                        new KeyValuePair<Type, ClaimStep>(typeof(PmvpComCarrierExpenseViewModel), ClaimStep.DitPmvpComCarrier),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv.PmvComCarrierExpenseViewModel), ClaimStep.DitPmvComCarrier),
                        new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationComCarrierViewModel), ClaimStep.DitPublicTransportationComCarrier),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService.TaxiServiceComCarrierViewModel), ClaimStep.DitTaxiServiceComCarrier),
                        new KeyValuePair<Type, ClaimStep>(typeof(OtherTranComCarrierViewModel), ClaimStep.DitOtherTransportationComCarrier),
                        new KeyValuePair<Type, ClaimStep>(typeof(RentalCarOnSiteExpenseViewModel), ClaimStep.DitRentalCarOnSite),
                        new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationOnSiteViewModel), ClaimStep.DitPublicTransportationOnSite),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService.TaxiServiceOnSiteViewModel), ClaimStep.DitTaxiServiceOnSite),
                        new KeyValuePair<Type, ClaimStep>(typeof(OtherTranOnSiteViewModel), ClaimStep.DitOtherTransportationOnSite),
                        new KeyValuePair<Type, ClaimStep>(typeof(PmvpOnSiteExpenseViewModel), ClaimStep.DitPmpvOnSite),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv.PmvOnSiteExpenseViewModel), ClaimStep.DitPmvOnSite),
                        new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFeesViewModel), ClaimStep.DitAdditionalFees),
                        new KeyValuePair<Type, ClaimStep>(typeof(ParkingExpenseViewModel), ClaimStep.DitParking),
                        new KeyValuePair<Type, ClaimStep>(typeof(TollsExpenseViewModel), ClaimStep.DitTolls),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas.GasExpenseViewModel), ClaimStep.DitGas),
                        new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingAskViewModel), ClaimStep.DitCommLodging),
                        new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingExpenseViewModel), ClaimStep.DitCommLodgingExpense),
                        new KeyValuePair<Type, ClaimStep>(typeof(RecVehicleViewModel), ClaimStep.DitRecVehicle),
                        new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodgingViewModel), ClaimStep.DitPrivateLodging),
                        new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging.CommLodgingDepExpenseViewModel), ClaimStep.DitCommLodgingDep),
                        new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncViewModel), ClaimStep.DitMealsAndIncidentals),
                        new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncCustomViewModel), ClaimStep.DitMealsAndIncCustom),
                        new KeyValuePair<Type, ClaimStep>(typeof(ChangeFeeExpenseViewModel), ClaimStep.DitChangeFee),
                        new KeyValuePair<Type, ClaimStep>(typeof(TypeOfCareViewModel), ClaimStep.DitTptDependentCareType),
                        new KeyValuePair<Type, ClaimStep>(typeof(CommDepCareViewModel), ClaimStep.DitCommDepCare),
                        new KeyValuePair<Type, ClaimStep>(typeof(PrivateDependentCareViewModel), ClaimStep.DitPrivateDependentCare),
                        new KeyValuePair<Type, ClaimStep>(typeof(TptArrangeViewModel), ClaimStep.DitTptArrange),
                        new KeyValuePair<Type, ClaimStep>(typeof(TptDependentCareViewModel), ClaimStep.DitTptDependentCare),
                        new KeyValuePair<Type, ClaimStep>(typeof(PetBoardingViewModel), ClaimStep.DitPetBoarding),
                        new KeyValuePair<Type, ClaimStep>(typeof(PhoneFaxIntViewModel), ClaimStep.DitPhoneFaxInternet),
                        new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.DitOtherExpense),

                        new KeyValuePair<Type, ClaimStep>(typeof(DitSubmitClaimViewModel), ClaimStep.DitReviewSubmit),
                    });
            }
        }

        /// <summary>
        /// The moveId goes to the base constructor, which is expected to create ClaimDraft and
        /// UserFlowState before the assignments below run.
        /// </summary>
        public DITDraftState(int moveId) : base(moveId)
        {
            // UserFlowId and ClaimCategory both take the same ClaimUserFlow value.
            ClaimDraft.UserFlowId = (int)ClaimUserFlow.DestinationInspection;
            ClaimDraft.ClaimCategory = (int)ClaimUserFlow.DestinationInspection;
            // A new draft begins at the eligibility step, while StartingPageForProgressBar points
            // at the later overview step, so the first few steps sit before the progress bar's
            // starting point.
            UserFlowState.step = ClaimStep.DitEligibility;
            UserFlowState.type = Web.Finance1Models.ClaimType.TRAVEL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.DIT;
            UserFlowState.details.moveType = "POSTIN";
            UserFlowState.name = "Destination Inspection Trip";

        }

        /// <summary>
        /// Overlays the stored forms on the base model so the eligibility page shows documents
        /// already uploaded for this category.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            EligibilityModel data = base.GetEligibilityModel();

            // Assigns the stored list itself, not a copy; it can be null when UpdateEligibility
            // has never run for this draft.
            data.documents = UserFlowState.details.ditForms;
            return data;
        }

        /// <summary>
        /// Merges newly uploaded documents into the stored forms instead of replacing them, so
        /// forms saved earlier are kept.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);

            // Creates the list before merging, so after any call ditForms is non-null even when
            // model.documents is null.
            if (UserFlowState.details.ditForms == null)
                UserFlowState.details.ditForms = new List<ClaimDocument>();

            if (model.documents != null)
            {
                // An item is added only when no stored form matches both its fileName and its
                // documentId. Items added earlier in this loop count as stored, so duplicates
                // inside the incoming list are also dropped. Example: stored (a.pdf, 7) and
                // incoming (a.pdf, 7), (a.pdf, 8), (a.pdf, 8) add only one (a.pdf, 8).
                foreach (var uploadedItem in model.documents)
                {
                    var existing = UserFlowState.details.ditForms
                        .Where(x => x.fileName == uploadedItem.fileName && x.documentId == uploadedItem.documentId)
                        .Count();
                    // A match on only one of the two fields still counts as new, so the same file
                    // name with a different documentId is added.
                    if (existing == 0)
                        UserFlowState.details.ditForms.Add(uploadedItem);
                }
            }

        }

        /// <summary>
        /// The base update runs first, then the leave answer is copied into the category's own
        /// details field.
        /// </summary>
        public override void UpdateOtherConsiderations(OtherConsDataModel data, ClaimStep? nextStep = null)
        {
            base.UpdateOtherConsiderations(data, nextStep);

            // Stores the TookLeave value from the data model into ditLeave, where TookLeave,
            // DidTakeLeave and GetOtherConsData read it.
            UserFlowState.details.ditLeave = data.TookLeave;
        }

        /// <summary>
        /// Counterpart of UpdateOtherConsiderations: takes the base data and restores the stored
        /// leave answer so the page shows what was saved.
        /// </summary>
        public override OtherConsDataModel GetOtherConsData()
        {
            OtherConsDataModel data = base.GetOtherConsData();

            data.TookLeave = UserFlowState.details.ditLeave;
            return data;
        }

        /// <summary>
        /// Builds a new list on every call with five carrier travel choices in a fixed order, each
        /// title read from TextSource; this category lists only these five choices, with no rental
        /// car option.
        /// </summary>
        public override List<CarrierTravelListModel> GetCarrierTravelOptions()
        {
            return new List<CarrierTravelListModel>()
            {
                new CarrierTravelListModel { Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"), Type = CarrierTravel.CarrierTravel.PublicTransportation },
                new CarrierTravelListModel { Title = TextSource.GetText("CLAIMS_TAXITITLE"), Type = CarrierTravel.CarrierTravel.TaxiService },
                new CarrierTravelListModel { Title = TextSource.GetText("CLAIMS_PMV"), Type = CarrierTravel.CarrierTravel.Pmv },
                new CarrierTravelListModel { Title = TextSource.GetText("CLAIMS_PMVPASSENGER"), Type = CarrierTravel.CarrierTravel.PmvPassenger },
                new CarrierTravelListModel { Title = TextSource.GetText("KC_OTHERLABEL"), Type = CarrierTravel.CarrierTravel.Other },
            };
        }

        /// <summary>
        /// Every link is null-guarded, so a missing UserFlowState, details, form list, expense
        /// list, expense or receipt list counts as zero. Example: 2 stored forms plus expenses
        /// holding 3 receipts and a null receipt list give 2 + 3 + 0 = 5.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            return
                (UserFlowState?.details?.ditForms?.Count() ?? 0) +
                (UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0) ?? 0);
        }

        /// <summary>
        /// Passes the nullable leave flag to ToYesNo, so an unanswered question reaches ToYesNo as
        /// null rather than false.
        /// </summary>
        public override string TookLeave => ToYesNo(UserFlowState?.details?.ditLeave);

        /// <summary>
        /// Unlike TookLeave, an unanswered or missing value is treated here as false.
        /// </summary>
        public override bool DidTakeLeave => UserFlowState?.details?.ditLeave ?? false;

        /// <summary>
        /// Modified travel dates are never shown for this category.
        /// </summary>
        public override bool ShowModifiedTravelDates => false;
    }
}
