/*
 * Configures a travel claim draft for the SET category. An ordered, lazily built table maps each
 * claim-flow view model type to its ClaimStep, and the constructor seeds ClaimDraft and
 * UserFlowState with the category's ids and initial step. The draft-state methods then read and
 * write the shared UserFlowState: they store the destination around the base eligibility handling,
 * set the traveller list to the spouse alone, derive overview flags from the stored details, and
 * build per-expense detail models and an attachment total from the recorded expenses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Airline;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SET
{
    /// <summary>
    /// Leave questions and modified travel dates are switched off further down, and the traveller
    /// is always the spouse.
    /// </summary>
    public class SETDraftState : TravelDraftState
    {
        public override string ShortName => "SET";
        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATSETTITLE");

        /// <summary>
        /// Keep this value in step with the 18 that the constructor assigns to
        /// ClaimDraft.UserFlowId and ClaimDraft.ClaimCategory.
        /// </summary>
        public override int ExpenseCategoryId => 18;

        //Data
        public override ClaimStep StartingPageForProgressBar => ClaimStep.SHOPPING_TIME;

        /// <summary>
        /// True here, so expense summaries for this category leave out the travel type.
        /// </summary>
        public override bool OmitTravelTypeFromExpenseSummary => true;

        /// <summary>
        /// Cache for OrderedStepsLookup; it stays null until the property is first read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                // The ??= style assignment builds the list on first read only, and every later
                // read returns that same instance, so any change a caller makes to it persists.
                // Entry order sets the step sequence, and the SHOPPING_TIME entry matches
                // StartingPageForProgressBar.
                return _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
                {
                    new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.INIT),
                    new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.CLAIM_CATEGORY),
                    new KeyValuePair<Type, ClaimStep>(typeof(SetEligibilityViewModel), ClaimStep.INIT_TRIP),
                    new KeyValuePair<Type, ClaimStep>(typeof(SetOverviewViewModel), ClaimStep.SHOPPING_TIME),
                    new KeyValuePair<Type, ClaimStep>(typeof(AirlineExpenseViewModel), ClaimStep.AIRLINE),
                    new KeyValuePair<Type, ClaimStep>(typeof(SetRentalCarViewModel), ClaimStep.RENTAL_CAR),
                    new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationOnSiteViewModel), ClaimStep.PUBLIC_TRANSPORT),
                    new KeyValuePair<Type, ClaimStep>(typeof(TaxiServiceOnSiteViewModel), ClaimStep.TAXI_SERVICE),
                    new KeyValuePair<Type, ClaimStep>(typeof(OtherTranOnSiteViewModel), ClaimStep.OTHER_TRANSPORTATION),
                    new KeyValuePair<Type, ClaimStep>(typeof(PmvpOnSiteExpenseViewModel), ClaimStep.PMV_PASSENGER),
                    new KeyValuePair<Type, ClaimStep>(typeof(PmvToDestExpenseViewModel), ClaimStep.PMV),
                    new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFeesViewModel), ClaimStep.ADDITIONAL_FEES),
                    new KeyValuePair<Type, ClaimStep>(typeof(ParkingExpenseViewModel), ClaimStep.PARKING),
                    new KeyValuePair<Type, ClaimStep>(typeof(TollsExpenseViewModel), ClaimStep.TOLLS),
                    new KeyValuePair<Type, ClaimStep>(typeof(GasExpenseViewModel), ClaimStep.GAS),
                    new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingExpenseViewModel), ClaimStep.COMMERCIAL_LODGING),
                    new KeyValuePair<Type, ClaimStep>(typeof(RecVehicleViewModel), ClaimStep.RECREATIONAL_VEHICLE),
                    new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodgingViewModel), ClaimStep.PRIVATE_LODGING),
                    new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncViewModel), ClaimStep.MEALS_INC),
                    new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncCustomViewModel), ClaimStep.MEALS_INC_CUSTOM),
                    new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.OTHER_EXPENSES),
                    new KeyValuePair<Type, ClaimStep>(typeof(SetSubmitClaimViewModel), ClaimStep.ADDITIONAL_INFO),
                });
            }
        }

        //view model overrides
        public override string TookLeave => string.Empty;
        /// <summary>
        /// With TookLeave empty and DidTakeLeave false, the leave question has a fixed "no leave"
        /// answer for this category.
        /// </summary>
        public override bool DidTakeLeave => false;

        /// <summary>
        /// This category never shows modified travel dates.
        /// </summary>
        public override bool ShowModifiedTravelDates => false;

        /// <summary>
        /// The base constructor runs before this body, so ClaimDraft and UserFlowState must already
        /// be set by it; if either is null, the assignments below throw.
        /// </summary>
        public SETDraftState(int moveId) : base(moveId)
        {
            //setting claim type for PMV Dest, and Per Diem properties
            ClaimDraft.UserFlowId = 18;
            // The value 18 is also used by ExpenseCategoryId, so all three must change together.
            ClaimDraft.ClaimCategory = 18;

            //initial use flow state for finnace 1 controller
            //to be updated with the first view model properties
            UserFlowState.step = ClaimStep.INIT_TRIP;
            // The initial step INIT_TRIP is the step paired with SetEligibilityViewModel in
            // OrderedStepsLookup.
            UserFlowState.type = Web.Finance1Models.ClaimType.TRAVEL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.SET;
            // This display name is written as a fixed string, not fetched through TextSource like
            // LongName.
            UserFlowState.name = "Spousal Employment Trip";
        }

        /// <summary>
        /// UserFlowState.details must be non-null here. The destination is stored before the base
        /// call, so it is already in place when the base logic runs.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            UserFlowState.details.destination = model.Destination;

            base.UpdateEligibility(model);
        }

        /// <summary>
        /// The base builds the model first, and the stored destination is then written over
        /// whatever Destination the base set, so the two methods round-trip the value.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var model = base.GetEligibilityModel();

            model.Destination = UserFlowState.details.destination;

            return model;
        }

        /// <summary>
        /// Despite the name, this replaces the traveller list on every call. The null-conditionals
        /// let string concatenation treat missing parts as empty: FirstName "A" with LastName "B"
        /// gives "A B", while a null profile or spouse gives a single space.
        /// </summary>
        public override void UpdateTravellersIfNeeded(Services.DTO.MoveProfile.MoveProfile moveProfile)
        {
            var spouseName = moveProfile?.FamilyDetails?.Spouse?.FirstName + " " + moveProfile?.FamilyDetails?.Spouse?.LastName;

            // The enum value is stored as its int in Type, and selected is true, so the spouse
            // starts out chosen.
            var spouse = new TravellersDetailSummary
            {
                Name = spouseName,
                Type = (int)Fin1PersonDataType.Spouse,
                selected = true
            };

            // This overwrites any travellers already stored; details must be non-null.
            UserFlowState.details.travellers = new List<TravellersDetailSummary> {spouse};
        }

        /// <summary>
        /// A null details object returns a fresh model with every flag at its default. The onSite
        /// and lodging blocks are guarded separately, so each missing block leaves only its own
        /// flags unset.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            var model = new OverviewDataModel();

            if (UserFlowState.details == null)
            {
                return model;
            }

            if (UserFlowState.details.onSite != null)
            {
                // The short onSite fields map in order to airline, PMV, rental car, PMV passenger,
                // taxi, public transportation and other.
                model.IsTransportModeAirlineSelected = UserFlowState.details.onSite.al;
                model.IsTransportModePmvSelected = UserFlowState.details.onSite.pv;
                model.IsTransportModeRentalCarSelected = UserFlowState.details.onSite.rc;
                model.IsTransportModePmvPassengerSelected = UserFlowState.details.onSite.pp;
                model.IsTransportModeTaxiServiceSelected = UserFlowState.details.onSite.ts;
                model.IsTransportModePublicTransportationSelected = UserFlowState.details.onSite.pt;
                model.IsTransportModeOtherSelected = UserFlowState.details.onSite.ot;
            }

            if (UserFlowState.details.lodging != null)
            {
                model.IsLodgingCommercialSelected = UserFlowState.details.lodging.co;
                model.IsLodgingRecreationalVehicleSelected = UserFlowState.details.lodging.rv;
                model.IsLodgingPrivateSelected = UserFlowState.details.lodging.pr;
                // Because noLodging is copied inside the lodging null check, it stays at its
                // default whenever lodging is null, even if noLodging itself is true.
                model.IsLodgingNoneSelected = UserFlowState.details.noLodging;
            }

            // These two flags are copied whenever details exists, whether or not onSite and
            // lodging are present.
            model.IsReceiveMealAllowanceSelected = UserFlowState.details.fullMeals;
            model.HasUnaccompaniedBaggage = UserFlowState.details.unaccompaniedBaggage;

            return model;
        }

        /// <summary>
        /// This filters by whatever expenseType the caller passes, not only by rental car. It
        /// returns an empty list, never null, when no expenses are recorded.
        /// </summary>
        public IEnumerable<SetRentalCarExpenseDetailsModel> GetSetRentalCarExpenses(ExpenseType expenseType)
        {
            var models = new List<SetRentalCarExpenseDetailsModel>();

            if (UserFlowState.expenses == null)
            {
                return models;
            }

            var rentalCarExpense = UserFlowState.expenses.Where(x => x.type == expenseType);

            foreach (var expense in rentalCarExpense)
            {
                var model = new SetRentalCarExpenseDetailsModel();
                // SetExpenseDetailsModel fills the model's shared detail fields from the raw
                // expense record.
                SetExpenseDetailsModel(model, expense);

                models.Add(model);
            }

            return models;
        }

        public override int GetAttachmentsCount()
        {
            // A null at any level counts as zero. For example, a uatForm with 2 entries plus
            // expenses holding 3, null and 1 receipts gives 2 + (3 + 0 + 1) = 6.
            var uatFormCount = UserFlowState?.details?.uatForm?.Count() ?? 0;
            var expenseReceiptsCount = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0) ?? 0;

            return uatFormCount + expenseReceiptsCount;
        }

        /// <summary>
        /// Each on-site title is looked up through TextSource on every read; none of them is
        /// cached.
        /// </summary>
        public override string RentalCarOnSiteTitle => TextSource.GetText("CLAIMS_RENTALCAR");
        public override string PmvOnSiteTitle => TextSource.GetText("CLAIMS_PERSONAL_MOTOR_VEHICLE_PASSENGER");
        public override string TaxiServiceOnSiteTitle => TextSource.GetText("CLAIMS_TAXITITLE");
        public override string PublicTransportationOnSiteTitle => TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION");
        public override string OtherTransportationOnSiteTitle => TextSource.GetText("CLAIMS_OTHER_TRANSPORTATION");
    }
}
