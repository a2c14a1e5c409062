/*
 * Runs the overview page of a claim flow. It offers travel-mode and lodging choice groups plus
 * meal-allowance and unaccompanied-baggage yes/no answers, restores them from the draft, and turns
 * them back into a list of claim steps. OnLoad must build the groups before OnRefresh, because
 * OnRefresh finds each button with First and copies the draft's saved flags onto it.
 * CreateOverviewDataModel reads the current selections into a new data model, and GetPageSteps
 * maps that model onto the draft's claim steps in a fixed order. RequiredSelectionsMade decides
 * IsValid and needs at least one travel mode and one lodging choice.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class UatOverviewViewModel : OverviewViewModel
    {
        public UatOverviewViewModel() : base()
        {
            SubmitClaimViewModelType = typeof(UatSubmitClaimViewModel);
            // Starts the baggage question answered as No; OnRefresh later overwrites it with the
            // draft's saved value.
            HasUnaccompaniedBaggage.NoSelectedCommand.Execute();
        }

        protected override async Task OnLoad()
        {
            UpdateProgressModel();
            // The null-conditional chain means a missing draft state passes null to string.Format,
            // which fills the placeholder with an empty string.
            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"), _parameter?.DraftState?.LongName);
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");
            TransportationInstruction = TextSource.GetText("HOW_DID_TRAVEL_DESTINATION");

            ShowTravelModes = true;
            ShowTransportationModes = false;
            ShowTransportationOrTravelModes = true;

            // The groups are rebuilt on every load, so any earlier selections are lost until
            // OnRefresh restores them from the draft.
            TravelModes = new RadioGroup<TravelMode>();
            // Several lodging types can be picked together, and the "did not use" option is an
            // ordinary button within the same group.
            Lodging = new RadioGroup<Lodging> { IsMultiSelect = true };
            TravelModes.Add(TextSource.GetText("CLAIMS_COMMERCIALTRAN"), TravelMode.CommercialTransportation);
            TravelModes.Add(TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"), TravelMode.Pmv);
            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Private);
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None);

            // The meal question is asked only for trips that are not international;
            // CreateOverviewDataModel saves false whenever it is not asked.
            AskForMealAllowance = !_parameter.IsInternational;

            // Offers the baggage question as an other-expense item whose answer model is
            // HasUnaccompaniedBaggage.
            OtherExpenses.Add(new OtherExpenseItem()
            {
                Description = TextSource.GetText("MDIWBVHPWKXIDNGX"),
                YesOrNo = HasUnaccompaniedBaggage
            });

            ShowOtherExpenses = true;
        }

        protected override async Task OnRefresh()
        {
            OverviewDataModel overviewData = _parameter.DraftState.GetOverviewData();

            // First throws if no button matches, so this relies on OnLoad having added every
            // TravelMode and Lodging value used here.
            TravelModes.Buttons.First(x => x.Data == TravelMode.CommercialTransportation).IsSelected = overviewData.IsTravelModeCommercialTransportationSelected;
            TravelModes.Buttons.First(x => x.Data == TravelMode.Pmv).IsSelected = overviewData.IsTravelModePmvSelected;
            Lodging.Buttons.First(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Commercial).IsSelected = overviewData.IsLodgingCommercialSelected;
            Lodging.Buttons.First(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.RecreationalVehicle).IsSelected = overviewData.IsLodgingRecreationalVehicleSelected;
            Lodging.Buttons.First(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Private).IsSelected = overviewData.IsLodgingPrivateSelected;
            Lodging.Buttons.First(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None).IsSelected = overviewData.IsLodgingNoneSelected;

            // Restores the answer through the model's commands; a saved false, including one
            // forced because the question was hidden, becomes No.
            if (overviewData.IsReceiveMealAllowanceSelected)
            {
                ReceiveMealAllowance.YesSelectedCommand.Execute();
            }
            else
            {
                ReceiveMealAllowance.NoSelectedCommand.Execute();
            }

            if (overviewData.HasUnaccompaniedBaggage)
            {
                HasUnaccompaniedBaggage.YesSelectedCommand.Execute();
            }
            else
            {
                HasUnaccompaniedBaggage.NoSelectedCommand.Execute();
            }

            // Recomputed after restoring, so a draft that already holds a travel mode and a
            // lodging choice is valid at once.
            IsValid = RequiredSelectionsMade;
        }

        protected override OverviewDataModel CreateOverviewDataModel()
        {
            OverviewDataModel data = new OverviewDataModel();

            // Where is lazy, so each Any below runs its own pass over the selected buttons.
            IEnumerable<ButtonSelectModel<TravelMode>> travelModes = TravelModes.Buttons
                .Where(x => x.IsSelected);
            data.IsTravelModeCommercialTransportationSelected = travelModes
                .Any(x => x.Data == TravelMode.CommercialTransportation);
            data.IsTravelModePmvSelected = travelModes
                .Any(x => x.Data == TravelMode.Pmv);

            IEnumerable<ButtonSelectModel<Lodging>> lodgingModes = Lodging.Buttons
                .Where(x => x.IsSelected);
            data.IsLodgingCommercialSelected = lodgingModes
                .Any(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Commercial);
            data.IsLodgingRecreationalVehicleSelected = lodgingModes
                .Any(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.RecreationalVehicle);
            data.IsLodgingPrivateSelected = lodgingModes
                .Any(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Private);
            data.IsLodgingNoneSelected = lodgingModes
                .Any(x => x.Data == Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None);

            // Example: for an international trip AskForMealAllowance is false, so false is saved
            // even if Yes was chosen earlier.
            if(AskForMealAllowance)
            {
                data.IsReceiveMealAllowanceSelected = ReceiveMealAllowance.IsYesSelected;
            }
            else
            {
                data.IsReceiveMealAllowanceSelected = false;
            }

            data.HasUnaccompaniedBaggage = HasUnaccompaniedBaggage.IsYesSelected;

            return data;
        }

        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            // The order of calls sets the order of steps. Example: commercial transport plus
            // baggage gives carrier type, then carrier travel, then any additional-fee, lodging
            // and meal steps, with the baggage question last.
            List<ClaimStep> steps = new List<ClaimStep>();

            AddStepsForToUatToDestination(overviewDataModel, steps);
            AddStepsForAdditionalFees(overviewDataModel, steps);
            AddStepsForLodging(overviewDataModel, steps);
            AddStepsForMeals(overviewDataModel, steps);
            AddStepsForUatOthers(overviewDataModel, steps);

            return steps;
        }

        private void AddStepsForToUatToDestination(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected)
            {
                // Commercial transport adds two steps, with carrier type before carrier travel.
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType.CarrierTypeViewModel)));
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel.CarrierTravelViewModel)));
            }

            if (overviewDataModel.IsTravelModePmvSelected)
            {
                // If both travel modes are selected, the vehicle expense step comes after the two
                // carrier steps.
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv.PmvToDestExpenseViewModel)));
            }
        }

        #region AddStepsForUatOthers

        protected void AddStepsForUatOthers(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            // Adds the baggage step only when Yes was answered; No adds nothing.
            if (overviewDataModel.HasUnaccompaniedBaggage)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage.BaggageAskViewModel)));
            }
        }

        #endregion

        public override bool RequiredSelectionsMade
        {
            get
            {
                // Comparing with true turns null groups, as they are before OnLoad, into false.
                // The lodging "did not use" button counts as a choice, while the meal and baggage
                // answers are not required.
                return TravelModes?.Buttons?.Any(x => x.IsSelected) == true
                && Lodging?.Buttons?.Any(x => x.IsSelected) == true;
            }
        }


        /// <summary>
        /// Auto-property initializers run before the base constructor, so this instance already
        /// exists when the constructor executes NoSelectedCommand.
        /// </summary>
        public YesNoModel HasUnaccompaniedBaggage { get; set; } = new YesNoModel();
    }
}
