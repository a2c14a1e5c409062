/*
 * Configures the shared travel claim draft for the RTA flow. It sets the fixed ids for the flow,
 * the upload targets, the ordered mapping of view models to claim steps, and the carrier choices
 * on offer. The constructor seeds ClaimDraft and UserFlowState, and every later override reads or
 * writes UserFlowState.details. UpdateEligibility and GetEligibilityModel form a round trip:
 * storage answers and RTA forms written by one are read back by the other. Traveller details are
 * rebuilt from the move profile rather than merged.
 */
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTA
{
    public class RTADraftState : TravelDraftState
    {

        /// <summary>
        /// Cache for OrderedStepsLookup: null until the property is first read, then the same list
        /// is returned on every later read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;
        public override string ShortName => "RTA";
        public override string LongName => TextSource.GetText("TITLE_RETURN_TRIP_ASSIST");
        /// <summary>
        /// This flow never reports leave, so the leave text is empty and the flag is always false.
        /// </summary>
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;
        public override bool ShowGasFeesOption => false;
        /// <summary>
        /// The progress bar starts at ClaimOverview, the fourth entry in OrderedStepsLookup, rather
        /// than at the first step of the flow.
        /// </summary>
        public override ClaimStep StartingPageForProgressBar => ClaimStep.ClaimOverview;


        /// <summary>
        /// Matches the flow id and claim category that the constructor assigns to ClaimDraft.
        /// </summary>
        public override int ExpenseCategoryId => 14;

        /// <summary>
        /// Concatenation yields the string "C204".
        /// </summary>
        public override string UploadSyncSelectClaimCategoryId => "C" + 204.ToString();

        public override int UploadSyncSelectFolderId => 4;

        /// <summary>
        /// Uploads go to the document repository. That is why the documents repo is shown and the
        /// receipts repo is hidden.
        /// </summary>
        public override bool RedirectUploadToDocumentRepo => true;
        public override bool ShowReceiptsRepo => false;
        public override bool ShowDocumentsRepo => true;

        /// <summary>
        /// Adds the stored RTA forms to the receipts across all expenses. For example, 2 forms plus
        /// expenses holding 3 receipts and a null receipt list gives 2 + 3 + 0 = 5. The expense sum
        /// is an int?, so the final ?? turns a null total into 0.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            var rtaForms = UserFlowState?.details?.rtaForms?.Count() ?? 0;
            var expenses = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0);
            var count = rtaForms + expenses;
            return count ?? 0;
        }

        /// <summary>
        /// Entries are listed in flow order, from type selection through SubmitClaim. The
        /// eligibility, overview and submit steps use RTA view models, while the expense steps
        /// reuse the shared carrier, lodging, meals and other expense view models.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup => _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>()
        {
            new KeyValuePair<Type, ClaimStep>(typeof(ClaimType.ClaimTypeViewModel), ClaimStep.dd_selecttype),
            new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategory.ClaimCategoryViewModel), ClaimStep.SelectCategory),
            new KeyValuePair<Type, ClaimStep>(typeof(RtaEligibilityViewModel), ClaimStep.EligibilityPage),
            new KeyValuePair<Type, ClaimStep>(typeof(RtaOverviewViewModel), ClaimStep.ClaimOverview),
            new KeyValuePair<Type, ClaimStep>(typeof(CarrierTypeViewModel), ClaimStep.SelectCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(CarrierTravelViewModel), ClaimStep.SelectCarrierTravel),
            new KeyValuePair<Type, ClaimStep>(typeof(PmvToDestExpenseViewModel), ClaimStep.PmvLocalCarrierList),
            new KeyValuePair<Type, ClaimStep>(typeof(PmvpComCarrierExpenseViewModel), ClaimStep.PmvpComCarrierList),
            new KeyValuePair<Type, ClaimStep>(typeof(PublicTransportationComCarrierViewModel), ClaimStep.PublicTransportationComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(PmvComCarrierExpenseViewModel), ClaimStep.PmvComCarrierList),
            new KeyValuePair<Type, ClaimStep>(typeof(TaxiServiceComCarrierViewModel), ClaimStep.TaxiServiceComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherTranComCarrierViewModel), ClaimStep.OtherTranComCarrier),
            new KeyValuePair<Type, ClaimStep>(typeof(RentalCarToDestExpenseViewModel), ClaimStep.RentalCarToDestList),
            new KeyValuePair<Type, ClaimStep>(typeof(AdditionalFeesViewModel), ClaimStep.RentalCarAdditionalFees),
            new KeyValuePair<Type, ClaimStep>(typeof(ParkingExpenseViewModel), ClaimStep.RentalCarParkingList),
            new KeyValuePair<Type, ClaimStep>(typeof(TollsExpenseViewModel), ClaimStep.RentalCarTollsList),
            new KeyValuePair<Type, ClaimStep>(typeof(CommLodgingExpenseViewModel), ClaimStep.CommLodgingList),
            new KeyValuePair<Type, ClaimStep>(typeof(RecVehicleViewModel), ClaimStep.RecVehicleList),
            new KeyValuePair<Type, ClaimStep>(typeof(PrivateLodgingViewModel), ClaimStep.PrivateLodgingList),
            new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncViewModel), ClaimStep.MealsAndIncidentals),
            new KeyValuePair<Type, ClaimStep>(typeof(MealsAndIncCustomViewModel), ClaimStep.MealsIncidentalsCustom),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.AllowableList),
            new KeyValuePair<Type, ClaimStep>(typeof(RtaSubmitClaimViewModel), ClaimStep.SubmitClaim)
        });


        /// <summary>
        /// The base constructor runs first. ClaimDraft, UserFlowState and its details are
        /// dereferenced here without null checks, so they must already exist after base(moveId).
        /// </summary>
        public RTADraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 14; //flow id for RTA    
            ClaimDraft.ClaimCategory = 14; //category id for rta
            // Starting at EligibilityPage skips the type and category selection entries that come
            // earlier in OrderedStepsLookup.
            UserFlowState.step = ClaimStep.EligibilityPage; //starting position for rta flow
            UserFlowState.type = Web.Finance1Models.ClaimType.TRAVEL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.RTA;
            UserFlowState.details.moveType = "ENROLM"; //origin and return location type
            UserFlowState.details.moveName = PLACE_OF_ENROLLMENT_MOVE_NAME;
            UserFlowState.name = "Return Trip To Assist";
        }
        /// <summary>
        /// Builds a new list on each call with five carrier choices. Each title is looked up
        /// through TextSource at call time, so the text follows the current language.
        /// </summary>
        public override List<CarrierTravelListModel> GetCarrierTravelOptions()
        {
            return new List<CarrierTravelListModel>(new[] {
                new CarrierTravelListModel()
                {
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type = CarrierTravel.CarrierTravel.PublicTransportation
                },
                new CarrierTravelListModel()
                {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = CarrierTravel.CarrierTravel.TaxiService
                },
                new CarrierTravelListModel()
                {
                    Title = TextSource.GetText("CLAIMS_PMV"),
                    Type = CarrierTravel.CarrierTravel.Pmv
                },
                new CarrierTravelListModel()
                {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = CarrierTravel.CarrierTravel.PmvPassenger
                },
                new CarrierTravelListModel()
                {
                    Title = TextSource.GetText("PRAPROVINCEDICT_OTHER"),
                    Type = CarrierTravel.CarrierTravel.Other
                }
            });
        }

        /// <summary>
        /// The base update runs first, and then the RTA-specific fields are applied on top of it.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);

            // A null answer keeps the previously stored storage status instead of clearing it. The
            // same holds for the crown payment status below.
            if(model.HgeStorage != null)
            {
                UserFlowState.details.hgeStatus = model.HgeStorage;
            }
            if(model.IsCrownPayingStorageFees != null)
            {
                UserFlowState.details.crownPayStatus = model.IsCrownPayingStorageFees;
            }
            // Creating the list when it is missing lets the Clear and Add calls below run without
            // null checks.
            if(UserFlowState.details.rtaForms == null)
            {
                UserFlowState.details.rtaForms = new List<ClaimReceipt>();
            }
            // Clearing before refilling makes the forms exactly match model.Receipts, so repeated
            // updates don't add duplicates. If Receipts is null, the list ends up empty.
            UserFlowState.details.rtaForms.Clear();
            if (model.Receipts != null)
            {
                foreach (var rta in model.Receipts)
                {
                    UserFlowState.details.rtaForms.Add(rta);
                }
            }
        }

        /// <summary>
        /// The stored answers are copied onto the model built by the base class.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            EligibilityModel model = base.GetEligibilityModel();
            model.IsCrownPayingStorageFees = UserFlowState.details.crownPayStatus;
            model.HgeStorage = UserFlowState.details.hgeStatus;
            // Receipts is given the same list instance held in details, not a copy, so any change
            // made through model.Receipts also changes the stored forms.
            model.Receipts = UserFlowState.details.rtaForms;
            return model;
        }

        /// <summary>
        /// Any existing travellers are discarded and replaced with a single selected entry of type
        /// 0.
        /// </summary>
        public override void UpdateTravellersIfNeeded(Services.DTO.MoveProfile.MoveProfile moveProfile)
        {
            // With a null profile or null names, the interpolation still succeeds, giving " " (a
            // single space) or a name with one part missing.
            var name = $"{moveProfile?.BasicInfo?.FirstName} {moveProfile?.BasicInfo?.LastName}";
            var traveller = new TravellersDetailSummary() { Name = name, Type = 0, selected = true };
            UserFlowState.details.travellers = new List<TravellersDetailSummary> { traveller };
        }

    }
}
