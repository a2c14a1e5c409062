/*
 * Drives the overview page of a claim flow, where the user picks how they travelled to the
 * destination, how they got around on site, what lodging they used and whether they want a meal
 * allowance. OnLoad builds the three choice groups, and OnRefresh then restores their selections
 * from the draft state, so OnLoad must run first. CreateOverviewDataModel copies the current
 * selections into an OverviewDataModel. GetPageSteps turns that model into the ordered list of
 * claim pages the user goes through next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class RtltsOverviewViewModel : OverviewViewModel
    {
        #region Properties
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// The form counts as complete only when at least one travel mode and at least one lodging
        /// option is selected; on-site transport modes are optional. A group that has not been
        /// built yet makes this false rather than throwing.
        /// </summary>
        public override bool RequiredSelectionsMade => TravelModes?.Buttons?.Any(x => x.IsSelected) == true 
                                                       && Lodging?.Buttons?.Any(x => x.IsSelected) == true; 
        #endregion

        public RtltsOverviewViewModel()
        {
            // Tells the base overview which submit page ends this flow.
            SubmitClaimViewModelType = typeof(RtltsSubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            UpdateProgressModel();
            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"), _parameter?.DraftState?.LongName);
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");
            ShowTravelModes = true;
            ShowTransportationModes = true;
            ShowOtherExpenses = false;

            // Only the on-site transport and lodging groups are set to multi-select; the
            // travel-mode group is left at the group's default.
            TravelModes = new RadioGroup<TravelMode>();
            TransportModes = new RadioGroup<TransportMode>
            {
                IsMultiSelect = true
            };
            Lodging = new RadioGroup<Lodging>
            {
                IsMultiSelect = true
            };

            TravelModes.Add(TextSource.GetText("CLAIMS_COMMERCIALTRAN"), TravelMode.CommercialTransportation);
            TravelModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"), TravelMode.RentalCar);

            // Buttons are added in the same order that AddStepsForModeOfTransportation emits their
            // pages.
            TransportModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"), TransportMode.RentalCar);
            TransportModes.Add(TextSource.GetText("CLAIMS_PMVPASSENGER"), TransportMode.PmvPassenger);
            TransportModes.Add(TextSource.GetText("CLAIMS_TAXITITLE"), TransportMode.TaxiService);
            TransportModes.Add(TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"), TransportMode.PublicTransportation);
            TransportModes.Add(TextSource.GetText("CLAIMS_OTHER"), TransportMode.Other);
            // The enum is written out in full because the Lodging property on this class hides the
            // Lodging type name.
            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), ClaimFlow.Overview.Lodging.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), ClaimFlow.Overview.Lodging.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), ClaimFlow.Overview.Lodging.Private);
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), ClaimFlow.Overview.Lodging.None);

            // The meal-allowance question is asked only for non-international claims;
            // CreateOverviewDataModel depends on this flag.
            AskForMealAllowance = !_parameter.IsInternational;
        }

        protected override async Task OnRefresh()
        {
            // Selections are copied back from the saved draft, so they survive leaving and
            // reopening the page.
            var overviewDataModel = _parameter.DraftState.GetOverviewData();

            // First throws if a value has no button, so every value set here must have been added
            // in OnLoad.
            TravelModes.Buttons.First(x => x.Data == TravelMode.CommercialTransportation).IsSelected = overviewDataModel.IsTravelModeCommercialTransportationSelected;
            TravelModes.Buttons.First(x => x.Data == TravelMode.RentalCar).IsSelected = overviewDataModel.IsTravelModeRentalCarSelected;

            TransportModes.Buttons.First(x => x.Data == TransportMode.PublicTransportation).IsSelected = overviewDataModel.IsTransportModePublicTransportationSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PmvPassenger).IsSelected = overviewDataModel.IsTransportModePmvPassengerSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.RentalCar).IsSelected = overviewDataModel.IsTransportModeRentalCarSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.TaxiService).IsSelected = overviewDataModel.IsTransportModeTaxiServiceSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.Other).IsSelected = overviewDataModel.IsTransportModeOtherSelected;

            Lodging.Buttons.First(x => x.Data == ClaimFlow.Overview.Lodging.Commercial).IsSelected = overviewDataModel.IsLodgingCommercialSelected;
            Lodging.Buttons.First(x => x.Data == ClaimFlow.Overview.Lodging.RecreationalVehicle).IsSelected = overviewDataModel.IsLodgingRecreationalVehicleSelected;
            Lodging.Buttons.First(x => x.Data == ClaimFlow.Overview.Lodging.Private).IsSelected = overviewDataModel.IsLodgingPrivateSelected;
            Lodging.Buttons.First(x => x.Data == ClaimFlow.Overview.Lodging.None).IsSelected = overviewDataModel.IsLodgingNoneSelected;

            // The Yes or No command is run rather than setting a flag, so the allowance control
            // goes through its own selection logic.
            if (overviewDataModel.IsReceiveMealAllowanceSelected)
            {
                ReceiveMealAllowance.YesSelectedCommand.Execute();
            }
            else
            {
                ReceiveMealAllowance.NoSelectedCommand.Execute();
            }

            // IsValid is recomputed after all selections are restored, because restoring sets the
            // buttons directly.
            IsValid = RequiredSelectionsMade;
        }

        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var overviewDataModel = new OverviewDataModel();
            // Each query is lazy and is re-run by every Any call below, so each flag reflects the
            // buttons at the moment the model is built.
            var travelModeButtons = TravelModes.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsTravelModeCommercialTransportationSelected = travelModeButtons.Any((x) => x.Data == TravelMode.CommercialTransportation);
            overviewDataModel.IsTravelModeRentalCarSelected = travelModeButtons.Any((x) => x.Data == TravelMode.RentalCar);
            var transportModeButtons = TransportModes.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsTransportModeRentalCarSelected = transportModeButtons.Any(x => x.Data == TransportMode.RentalCar);
            overviewDataModel.IsTransportModePmvPassengerSelected = transportModeButtons.Any(x => x.Data == TransportMode.PmvPassenger);
            overviewDataModel.IsTransportModeTaxiServiceSelected = transportModeButtons.Any(x => x.Data == TransportMode.TaxiService);
            overviewDataModel.IsTransportModePublicTransportationSelected = transportModeButtons.Any(x => x.Data == TransportMode.PublicTransportation);
            overviewDataModel.IsTransportModeOtherSelected = transportModeButtons.Any(x => x.Data == TransportMode.Other);
            var lodgingButtons = Lodging.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsLodgingCommercialSelected = lodgingButtons.Any(x => x.Data == ClaimFlow.Overview.Lodging.Commercial);
            overviewDataModel.IsLodgingRecreationalVehicleSelected = lodgingButtons.Any(x => x.Data == ClaimFlow.Overview.Lodging.RecreationalVehicle);
            overviewDataModel.IsLodgingPrivateSelected = lodgingButtons.Any(x => x.Data == ClaimFlow.Overview.Lodging.Private);
            overviewDataModel.IsLodgingNoneSelected = lodgingButtons.Any(x => x.Data == ClaimFlow.Overview.Lodging.None);
            
            // When the question is not asked, the allowance is stored as false whatever the
            // control last held.
            if (AskForMealAllowance)
            {
                overviewDataModel.IsReceiveMealAllowanceSelected = this.ReceiveMealAllowance.IsYesSelected;
            }
            else
            {
                overviewDataModel.IsReceiveMealAllowanceSelected = false;
            }
            return overviewDataModel;
        }

        /// <summary>
        /// The order of these calls fixes the page order: travel to the destination, on-site
        /// transport, additional fees, lodging, then meals.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<ClaimStep>();
            AddStepsForToRtlsToDestination(overviewDataModel, steps);
            AddStepsForModeOfTransportation(overviewDataModel, steps);
            AddStepsForAdditionalFees(overviewDataModel, steps);
            AddStepsForLodging(overviewDataModel, steps);
            AddStepsForMeals(overviewDataModel, steps);
            return steps;
        }

        /// <summary>
        /// Adds the pages for getting to the destination. Commercial transportation adds two pages,
        /// carrier type and then carrier travel. Rental car adds one. If a saved model has both
        /// flags set, all three pages are added in that order. For example, commercial only gives
        /// [CarrierType, CarrierTravel].
        /// </summary>
        private void AddStepsForToRtlsToDestination(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected == true)
            {
                // Each step comes from the draft state, keyed by page view-model type, so any data
                // already entered on that page stays with the step.
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }
            if (overviewDataModel.IsTravelModeRentalCarSelected == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
            }
        }

        /// <summary>
        /// Adds one on-site page per selected transport mode. The order is fixed here (rental car,
        /// PMV passenger, taxi, public transportation, other), not by the order the user ticked
        /// them. For example, taxi plus other gives [TaxiServiceOnSite, OtherTranOnSite]. Selecting
        /// no modes adds nothing, which is allowed because RequiredSelectionsMade does not check
        /// this group.
        /// </summary>
        private void AddStepsForModeOfTransportation(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTransportModeRentalCarSelected == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
            }
            if (overviewDataModel.IsTransportModePmvPassengerSelected == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
            }
            if (overviewDataModel.IsTransportModeTaxiServiceSelected == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
            }
            if (overviewDataModel.IsTransportModePublicTransportationSelected == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
            }
            // The Other choice leads to a single generic on-site page, not a page for one specific
            // kind of transport.
            if (overviewDataModel.IsTransportModeOtherSelected == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
            }
        }
    }
}
