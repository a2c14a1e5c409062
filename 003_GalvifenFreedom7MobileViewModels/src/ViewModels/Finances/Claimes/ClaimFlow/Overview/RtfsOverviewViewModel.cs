/*
 * Drives the overview page of a claim flow. OnLoad builds three button groups for travel modes,
 * on-site transport modes and lodging, and OnRefresh restores their selections and the
 * meal-allowance answer from the draft state. CreateOverviewDataModel turns the current selections
 * back into an OverviewDataModel. GetPageSteps maps that model to an ordered list of claim steps.
 * OnRefresh looks buttons up by their data value, so it relies on the groups and buttons that
 * OnLoad creates.
 */
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmValidation;
using DTOMP = Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// Round-trip variant of the overview that asks how the traveller got back and what lodging
    /// they used, and builds the matching claim steps.
    /// </summary>
    public class RtfsOverviewViewModel : OverviewViewModel
    {
        /// <summary>
        /// Expression-bodied, so the service is resolved from the MvvmCross container on every
        /// access rather than held in a field.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// Assigned in OnRefresh from the move profile service for the current move.
        /// </summary>
        DTOMP.MoveProfile _moveProfile;
        /// <summary>
        /// Only travel mode and lodging are required; transport modes may all stay unselected.
        /// </summary>
        public override bool RequiredSelectionsMade
        {
            get
            {
                // The null-conditionals combined with "== true" make a missing group or button
                // list count as no selection rather than throwing.
                var travelModeSelected = TravelModes?.Buttons?.Any(x => x.IsSelected) == true;
                var lodgingSelected = Lodging?.Buttons?.Any(x => x.IsSelected) == true;
                return travelModeSelected && lodgingSelected;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RtfsOverviewViewModel"/> class.
        /// </summary>
        public RtfsOverviewViewModel()
        {
            // Tells the base overview which submit view model type belongs to this flow.
            SubmitClaimViewModelType = typeof(RtfsSubmitClaimViewModel);
        }
        protected override async Task OnLoad()
        {
            UpdateProgressModel();
            // If the draft state or its LongName is null, the null-conditional passes null, and
            // string.Format renders that argument as empty text.
            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"), _parameter?.DraftState?.LongName);
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");
            TravelInstruction = TextSource.GetText("HOW_DID_YOU_TRAVEL_BACK");
            ShowTravelModes = true;
            ShowTransportationModes = true;
            ShowOtherExpenses = false;
            // Travel modes keep the group's default selection mode, while transport modes and
            // lodging below are explicitly multi-select.
            TravelModes = new RadioGroup<TravelMode>();
            TransportModes = new RadioGroup<TransportMode>
            {
                IsMultiSelect = true
            };
            Lodging = new RadioGroup<Lodging>
            {
                IsMultiSelect = true
            };
            // Each data value matched later with First in OnRefresh must be added here, otherwise
            // First finds no button and throws.
            TravelModes.Add(TextSource.GetText("CLAIMS_COMMERCIALTRAN"), TravelMode.CommercialTransportation);
            TravelModes.Add(TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"), TravelMode.Pmv);
            TravelModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"), TravelMode.RentalCar);
            TransportModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"), TransportMode.RentalCar);
            TransportModes.Add(TextSource.GetText("CLAIMS_PMVPASSENGER"), TransportMode.PmvPassenger);
            TransportModes.Add(TextSource.GetText("CLAIMS_TAXITITLE"), TransportMode.TaxiService);
            TransportModes.Add(TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"), TransportMode.PublicTransportation);
            TransportModes.Add(TextSource.GetText("CLAIMS_OTHER"), TransportMode.Other);
            // Written as Overview.Lodging because the Lodging property of this class hides the
            // enum type of the same name.
            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), Overview.Lodging.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), Overview.Lodging.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), Overview.Lodging.Private);
            // Choosing None satisfies RequiredSelectionsMade but adds no step in
            // AddStepsForRtfsLodging.
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), Overview.Lodging.None);
            // The meal allowance question is asked only when the move is not international. Unlike
            // the title line, _parameter is not null-checked here.
            AskForMealAllowance = !_parameter.IsInternational;
        }
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                // This local variable hides the field of the same name, and the next line copies
                // it into the field.
                var _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                this._moveProfile = _moveProfile;
                // Previously saved answers for this draft. Each assignment below copies one flag
                // onto the button with the matching data value.
                var overviewDataModel = _parameter.DraftState.GetOverviewData();
                // First throws InvalidOperationException when no button carries the value, and the
                // catch below absorbs it.
                TravelModes.Buttons.First(x => x.Data == TravelMode.CommercialTransportation).IsSelected =
                overviewDataModel.IsTravelModeCommercialTransportationSelected;
                TravelModes.Buttons.First(x => x.Data == TravelMode.Pmv).IsSelected =
                    overviewDataModel.IsTravelModePmvSelected;
                TravelModes.Buttons.First(x => x.Data == TravelMode.RentalCar).IsSelected =
                    overviewDataModel.IsTravelModeRentalCarSelected;
                TransportModes.Buttons.First(x => x.Data == TransportMode.PublicTransportation).IsSelected =
                    overviewDataModel.IsTransportModePublicTransportationSelected;
                TransportModes.Buttons.First(x => x.Data == TransportMode.PmvPassenger).IsSelected =
                    overviewDataModel.IsTransportModePmvPassengerSelected;
                TransportModes.Buttons.First(x => x.Data == TransportMode.RentalCar).IsSelected =
                    overviewDataModel.IsTransportModeRentalCarSelected;
                TransportModes.Buttons.First(x => x.Data == TransportMode.TaxiService).IsSelected =
                    overviewDataModel.IsTransportModeTaxiServiceSelected;
                TransportModes.Buttons.First(x => x.Data == TransportMode.Other).IsSelected =
                    overviewDataModel.IsTransportModeOtherSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.Commercial).IsSelected =
                    overviewDataModel.IsLodgingCommercialSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.RecreationalVehicle).IsSelected =
                    overviewDataModel.IsLodgingRecreationalVehicleSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.Private).IsSelected =
                    overviewDataModel.IsLodgingPrivateSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.None).IsSelected =
                    overviewDataModel.IsLodgingNoneSelected;
                // The answer is restored by executing the Yes or No command on the group, rather
                // than by setting a flag directly.
                if (overviewDataModel.IsReceiveMealAllowanceSelected)
                {
                    ReceiveMealAllowance.YesSelectedCommand.Execute();
                }
                else
                {
                    ReceiveMealAllowance.NoSelectedCommand.Execute();
                }
                // Validity is recomputed only after every button has been restored, so it reflects
                // the loaded state.
                IsValid = RequiredSelectionsMade;
                IsBusy = false;
            }
            catch (Exception)
            {
                // Any exception only clears IsBusy. Buttons assigned before the failure keep their
                // new state, and IsValid keeps its earlier value.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds a model with one flag per button. It is the reverse of the restore in OnRefresh,
        /// so the two must cover the same values.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var model = new OverviewDataModel();
            // Where is deferred, so each Any below enumerates the buttons again and reads their
            // current IsSelected values.
            var travelModeSelections = TravelModes.Buttons.Where(x => x.IsSelected);
            model.IsTravelModeCommercialTransportationSelected = travelModeSelections
                .Any(x => x.Data == TravelMode.CommercialTransportation);
            model.IsTravelModePmvSelected = travelModeSelections
                .Any(x => x.Data == TravelMode.Pmv);
            model.IsTravelModeRentalCarSelected = travelModeSelections
                .Any(x => x.Data == TravelMode.RentalCar);
            var modeOfTransportationSelection = TransportModes.Buttons.Where(x => x.IsSelected);
            model.IsTransportModeRentalCarSelected = modeOfTransportationSelection
                .Any(x => x.Data == TransportMode.RentalCar);
            model.IsTransportModePmvPassengerSelected = modeOfTransportationSelection
                .Any(x => x.Data == TransportMode.PmvPassenger);
            model.IsTransportModeTaxiServiceSelected = modeOfTransportationSelection
                .Any(x => x.Data == TransportMode.TaxiService);
            model.IsTransportModePublicTransportationSelected = modeOfTransportationSelection
                .Any(x => x.Data == TransportMode.PublicTransportation);
            model.IsTransportModeOtherSelected = modeOfTransportationSelection
                .Any(x => x.Data == TransportMode.Other);
            var lodgingSelections = Lodging.Buttons.Where(x => x.IsSelected);
            model.IsLodgingCommercialSelected = lodgingSelections
                .Any(x => x.Data == Overview.Lodging.Commercial);
            model.IsLodgingRecreationalVehicleSelected = lodgingSelections
                .Any(x => x.Data == Overview.Lodging.RecreationalVehicle);
            model.IsLodgingPrivateSelected = lodgingSelections
                .Any(x => x.Data == Overview.Lodging.Private);
            model.IsLodgingNoneSelected = lodgingSelections
                .Any(x => x.Data == Overview.Lodging.None);
            // When the question is not asked (international moves), the stored answer is always
            // false, whatever the hidden Yes/No control holds.
            if (AskForMealAllowance)
            {
                model.IsReceiveMealAllowanceSelected = ReceiveMealAllowance.IsYesSelected;
            }
            else
            {
                model.IsReceiveMealAllowanceSelected = false;
            }
            return model;
        }
        /// <summary>
        /// Step order is fixed by the order of these calls, not by the order of the user's clicks.
        /// Example: commercial travel, a taxi and private lodging give CarrierType and
        /// CarrierTravel, then TaxiServiceOnSite, then any fee steps, then PrivateLodging, then any
        /// meal steps.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<ClaimStep>();
            AddStepsForToRtfsToDestination(overviewDataModel, steps);
            AddStepsForModeOfTransportation(overviewDataModel, steps);
            AddStepsForAdditionalFees(overviewDataModel, steps);
            AddStepsForRtfsLodging(overviewDataModel, steps);
            AddStepsForMeals(overviewDataModel, steps);
            return steps;
        }
        /// <summary>
        /// Commercial transportation adds two steps, with carrier type always before carrier
        /// travel. Pmv and rental car add one to-destination expense step each.
        /// </summary>
        private void AddStepsForToRtfsToDestination(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected)
            {
                // The step for each page comes from the draft state, keyed by the view model type.
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }
            if (overviewDataModel.IsTravelModePmvSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }
            if (overviewDataModel.IsTravelModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
            }
        }
        /// <summary>
        /// Adds one on-site expense step per selected transport mode, in the fixed order below. No
        /// step is added when nothing is selected.
        /// </summary>
        private void AddStepsForModeOfTransportation(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTransportModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
            }
            if (overviewDataModel.IsTransportModePmvPassengerSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
            }
            if (overviewDataModel.IsTransportModeTaxiServiceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
            }
            if (overviewDataModel.IsTransportModePublicTransportationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
            }
            if (overviewDataModel.IsTransportModeOtherSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
            }
        }
        /// <summary>
        /// Adds one step per selected lodging kind. None has no branch, so choosing only None adds
        /// no lodging step.
        /// </summary>
        private void AddStepsForRtfsLodging(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsLodgingCommercialSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
            }
            if (overviewDataModel.IsLodgingRecreationalVehicleSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            }
            if (overviewDataModel.IsLodgingPrivateSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));
            }
        }
    }
}
