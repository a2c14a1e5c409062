/*
 * Drives the overview page of a travel claim, where the user picks one or more transport modes and
 * lodging types and, for claims that are not international, answers the meal-allowance question.
 * OnLoad builds the two multi-select groups. OnRefresh restores their selections from the overview
 * data kept in the draft state. CreateOverviewDataModel turns the current selections back into
 * that data model. GetPageSteps then reads such a model to build the ordered list of claim steps
 * that follow the overview, looking each step up in the draft state by its view-model type.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Airline;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class SetOverviewViewModel : OverviewViewModel
    {
        /// <summary>
        /// True only when at least one transport mode and at least one lodging option are selected.
        /// The null-conditional chain yields false, rather than throwing, while either group has
        /// not been built yet, as before OnLoad runs.
        /// </summary>
        public override bool RequiredSelectionsMade
        {
            get
            {
                return TransportModes?.Buttons?.Any(x => x.IsSelected) == true
                    && Lodging?.Buttons?.Any(x => x.IsSelected) == true;
            }
        }

        public SetOverviewViewModel()
        {
            // Sets SetSubmitClaimViewModel as the submit page type for this claim flow.
            SubmitClaimViewModelType = typeof(SetSubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            UpdateProgressModel();

            // The draft state's long name fills the placeholder in the localized title. With no
            // parameter or draft state the argument is null, which string.Format renders as empty
            // text.
            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"), _parameter?.DraftState?.LongName);
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");
            TravelInstruction = string.Empty;
            TransportationInstruction = TextSource.GetText("WHAT_MODE_TRAN_EMPLOYMENT");

            ShowTransportationModes = true;
            ShowTravelModes = false;
            ShowOtherExpenses = false;

            // Both groups are multi-select, so a user may pick several modes and several lodging
            // types at once. They are rebuilt on every load, dropping earlier selections until
            // OnRefresh restores them.
            TransportModes = new RadioGroup<TransportMode> { IsMultiSelect = true };
            Lodging = new RadioGroup<Lodging> { IsMultiSelect = true };

            // The transport options come from the draft state rather than a fixed list, so which
            // modes appear depends on that state. Each option's Type is the value that OnRefresh
            // and CreateOverviewDataModel match on.
            var transportModes = TravelDraftState?.GetTransportationModes();
            foreach (var model in transportModes)
                TransportModes?.Add(model.Title, model.Type);

            // Lodging options are fixed: four entries whose data values are the Lodging enum
            // members, the last one for not using lodging at all.
            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), Overview.Lodging.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), Overview.Lodging.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), Overview.Lodging.Private);
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), Overview.Lodging.None);

            // International claims skip the meal-allowance question, and CreateOverviewDataModel
            // then records the answer as false.
            AskForMealAllowance = !_parameter.IsInternational;
        }

        protected override async Task OnRefresh()
        {
            // Each saved flag is written onto the button that holds the matching mode. First
            // throws if a mode has no button, so all seven modes set below must be among those the
            // draft state supplied at load.
            var viewModel = _parameter.DraftState.GetOverviewData();

            TransportModes.Buttons.First(x => x.Data == TransportMode.Airline).IsSelected = viewModel.IsTransportModeAirlineSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.RentalCar).IsSelected = viewModel.IsTransportModeRentalCarSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.Pmv).IsSelected = viewModel.IsTransportModePmvSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PmvPassenger).IsSelected = viewModel.IsTransportModePmvPassengerSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.TaxiService).IsSelected = viewModel.IsTransportModeTaxiServiceSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PublicTransportation).IsSelected = viewModel.IsTransportModePublicTransportationSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.Other).IsSelected = viewModel.IsTransportModeOtherSelected;

            Lodging.Buttons.First(x => x.Data == Overview.Lodging.Commercial).IsSelected = viewModel.IsLodgingCommercialSelected;
            Lodging.Buttons.First(x => x.Data == Overview.Lodging.RecreationalVehicle).IsSelected = viewModel.IsLodgingRecreationalVehicleSelected;
            Lodging.Buttons.First(x => x.Data == Overview.Lodging.Private).IsSelected = viewModel.IsLodgingPrivateSelected;
            Lodging.Buttons.First(x => x.Data == Overview.Lodging.None).IsSelected = viewModel.IsLodgingNoneSelected;

            // The answer is applied through the Yes/No commands rather than a property, so
            // whatever those commands update runs just as it would for a tap.
            if (viewModel.IsReceiveMealAllowanceSelected)
                ReceiveMealAllowance.YesSelectedCommand.Execute();
            else
                ReceiveMealAllowance.NoSelectedCommand.Execute();

            // Validity is recomputed after restoring, so a draft saved with no mode or no lodging
            // opens with the page invalid.
            IsValid = RequiredSelectionsMade;
        }

        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var viewModel = new OverviewDataModel();

            // Materialized once so the seven checks below scan only the selected buttons. For
            // example, with Airline and Pmv selected, only those two flags come out true.
            var transportModes = TransportModes.Buttons
                .Where(x => x.IsSelected).ToList();

            viewModel.IsTransportModeAirlineSelected = transportModes.Any(x => x.Data == TransportMode.Airline);
            viewModel.IsTransportModeRentalCarSelected = transportModes.Any(x => x.Data == TransportMode.RentalCar);
            viewModel.IsTransportModePmvSelected = transportModes.Any(x => x.Data == TransportMode.Pmv);
            viewModel.IsTransportModePmvPassengerSelected = transportModes.Any(x => x.Data == TransportMode.PmvPassenger);
            viewModel.IsTransportModeTaxiServiceSelected = transportModes.Any(x => x.Data == TransportMode.TaxiService);
            viewModel.IsTransportModePublicTransportationSelected = transportModes.Any(x => x.Data == TransportMode.PublicTransportation);
            viewModel.IsTransportModeOtherSelected = transportModes.Any(x => x.Data == TransportMode.Other);

            // Left lazy, so each Any below filters the four lodging buttons again. The result is
            // the same each time because nothing changes the selections in between.
            var lodging = Lodging.Buttons
                .Where(x => x.IsSelected);

            viewModel.IsLodgingCommercialSelected = lodging.Any(x => x.Data == Overview.Lodging.Commercial);
            viewModel.IsLodgingRecreationalVehicleSelected = lodging.Any(x => x.Data == Overview.Lodging.RecreationalVehicle);
            viewModel.IsLodgingPrivateSelected = lodging.Any(x => x.Data == Overview.Lodging.Private);
            viewModel.IsLodgingNoneSelected = lodging.Any(x => x.Data == Overview.Lodging.None);

            // A Yes left over from an earlier answer is not recorded when the question is not
            // asked.
            if (AskForMealAllowance)
                viewModel.IsReceiveMealAllowanceSelected = ReceiveMealAllowance.IsYesSelected;
            else
                viewModel.IsReceiveMealAllowanceSelected = false;

            return viewModel;
        }

        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            // The call order fixes the step order: transport steps come first, then additional
            // fees, lodging and meals, with each helper appending to the same list.
            List<ClaimStep> steps = new List<ClaimStep>();
            AddStepsForModeOfTransportation(overviewDataModel, steps);
            AddStepsForAdditionalFees(overviewDataModel, steps);
            AddStepsForLodging(overviewDataModel, steps);
            AddStepsForMeals(overviewDataModel, steps);
            return steps;
        }

        /// <summary>
        /// Appends one step per selected mode in a fixed order, not the order the user tapped. For
        /// example, Taxi and Airline selected give Airline's step and then Taxi's. Each step is
        /// fetched from the draft state by its page's view-model type.
        /// </summary>
        private void AddStepsForModeOfTransportation(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTransportModeAirlineSelected)
            {
                var step = _parameter.DraftState.GetClaimStep(typeof(AirlineExpenseViewModel));
                steps.Add(step);
            }
            if (overviewDataModel.IsTransportModeRentalCarSelected)
            {
                var step = _parameter.DraftState.GetClaimStep(typeof(SetRentalCarViewModel));
                steps.Add(step);
            }
            if (overviewDataModel.IsTransportModePmvSelected)
            {
                // The Pmv mode leads to the to-destination expense page, whereas PmvPassenger
                // below leads to an on-site page, as do the taxi, public transportation and other
                // modes.
                var step = _parameter.DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel));
                steps.Add(step);
            }
            if (overviewDataModel.IsTransportModePmvPassengerSelected)
            {
                var step = _parameter.DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel));
                steps.Add(step);
            }
            if (overviewDataModel.IsTransportModeTaxiServiceSelected)
            {
                var step = _parameter.DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel));
                steps.Add(step);
            }
            if (overviewDataModel.IsTransportModePublicTransportationSelected)
            {
                var step = _parameter.DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel));
                steps.Add(step);
            }
            if (overviewDataModel.IsTransportModeOtherSelected)
            {
                var step = _parameter.DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel));
                steps.Add(step);
            }
        }
    }
}
