/*
 * Lets the user pick any combination of six TDRA housing cost types for a claim draft, and turns
 * those picks into the claim steps that follow. OnLoad builds the title and a multi-select Tdra
 * radio group with one button per type. OnRefresh restores each button from the flags saved in the
 * draft state, and then sets IsValid. CreateOverviewDataModel turns the current selections back
 * into flags. GetPageSteps adds one claim step per set flag, in the same order as the buttons.
 * OnLoad must run first, because the other methods depend on the Tdra group it creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// TDRA-expense variant of the overview page; it enables only the TDRA section and names the
    /// submit view model used at the end of the flow.
    /// </summary>
    public class TDRAOverviewViewModel : OverviewViewModel
    {
        public TDRAOverviewViewModel() : base()
        {
            // Tells the base class which submit view model this flow leads to.
            SubmitClaimViewModelType = typeof(TDRASubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            // Combines the long name with the localized short name, for example long name "A" and
            // localized short name "B" give "A (B)". When the draft state is null, the
            // null-conditional chain yields null for both parts and the title becomes " ()".
            Title = $"{_parameter?.DraftState?.LongName} ({_parameter?.DraftState?.ShortName.ShortNameToLocalizedString(TextSource)})";
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");
            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowForeignCostsExpenses = false;
            ShowTDRAExpenses = true;
            ShowMeals = false;
            ShowLodging = false;

            // Multi-select group whose buttons carry their TDRA value as Data; OnRefresh and
            // CreateOverviewDataModel find buttons by that value.
            Tdra = new RadioGroup<TDRA> { IsMultiSelect = true };
            Tdra.Add(TextSource.GetText("TITLE_MORTGAGE_INTEREST"), TDRA.MortgageInterest);
            Tdra.Add(TextSource.GetText("TITLE_PROPERTY_INSURANCE"), TDRA.PropertyInsurance);
            Tdra.Add(TextSource.GetText("TITLE_MIBILE_PAD"), TDRA.RentalMobilePad);
            Tdra.Add(TextSource.GetText("TITLE_TAXES_PROPERTY"), TDRA.TaxesPropertySchool);
            Tdra.Add(TextSource.GetText("TITLE_UTILITIES"), TDRA.Utilities);
            Tdra.Add(TextSource.GetText("TITLE_PROPERTY_MAINTANANCE"), TDRA.PropertyMaintenance);
        }

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // _parameter and DraftState are dereferenced without null checks here, so this
                // method needs a loaded draft; the finally block resets IsBusy even if it throws.
                OverviewDataModel overviewDataModel = _parameter.DraftState.GetOverviewData();

                // Each First call throws if OnLoad has not added the matching button.
                Tdra.Buttons.First(x => x.Data == TDRA.MortgageInterest).IsSelected = overviewDataModel.IsMortgageInterestSelected;
                Tdra.Buttons.First(x => x.Data == TDRA.PropertyInsurance).IsSelected = overviewDataModel.IsPropertyInsuranceSelected;
                Tdra.Buttons.First(x => x.Data == TDRA.RentalMobilePad).IsSelected = overviewDataModel.IsRentalMobilePadSelected;
                Tdra.Buttons.First(x => x.Data == TDRA.TaxesPropertySchool).IsSelected = overviewDataModel.IsTaxesPropertySchoolSelected;
                Tdra.Buttons.First(x => x.Data == TDRA.Utilities).IsSelected = overviewDataModel.IsUtilitiesSelected;
                Tdra.Buttons.First(x => x.Data == TDRA.PropertyMaintenance).IsSelected = overviewDataModel.IsPropertyMaintenanceSelected;

                // Computed after every button is restored, so validity reflects the saved draft.
                IsValid = RequiredTDRASelectionsMade;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns a new model each call, built only from the currently selected buttons; a type
        /// with no selected button gets false.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            OverviewDataModel overviewDataModel = new OverviewDataModel();

            IEnumerable<ButtonSelectModel<TDRA>> buttons = Tdra.Buttons.Where(x => x.IsSelected);

            overviewDataModel.IsMortgageInterestSelected = buttons.Any(x => x.Data == TDRA.MortgageInterest);
            overviewDataModel.IsPropertyInsuranceSelected = buttons.Any(x => x.Data == TDRA.PropertyInsurance);
            overviewDataModel.IsRentalMobilePadSelected = buttons.Any(x => x.Data == TDRA.RentalMobilePad);
            overviewDataModel.IsTaxesPropertySchoolSelected = buttons.Any(x => x.Data == TDRA.TaxesPropertySchool);
            overviewDataModel.IsUtilitiesSelected = buttons.Any(x => x.Data == TDRA.Utilities);
            overviewDataModel.IsPropertyMaintenanceSelected = buttons.Any(x => x.Data == TDRA.PropertyMaintenance);

            return overviewDataModel;
        }

        protected override IEnumerable<Web.Finance1Models.ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            List<Web.Finance1Models.ClaimStep> steps = new List<Web.Finance1Models.ClaimStep>();
            AddStepsForTdra(overviewDataModel, steps);

            return steps;
        }

        /// <summary>
        /// Appends steps in the same order as the buttons: selecting utilities and mortgage
        /// interest yields [mortgage interest, utilities]. If nothing is selected, no steps are
        /// added.
        /// </summary>
        private void AddStepsForTdra(OverviewDataModel overviewDataModel, List<Web.Finance1Models.ClaimStep> steps)
        {
            if (overviewDataModel.IsMortgageInterestSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(MortgageInterestViewModel)));
            }

            if (overviewDataModel.IsPropertyInsuranceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PropertyInsuranceViewModel)));
            }

            if (overviewDataModel.IsRentalMobilePadSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalMobilePadViewModel)));
            }

            if (overviewDataModel.IsTaxesPropertySchoolSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TaxesPropertySchoolViewModel)));
            }

            if (overviewDataModel.IsUtilitiesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(UtilitiesViewModel)));
            }

            if (overviewDataModel.IsPropertyMaintenanceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PropertyMaintenanceViewModel)));
            }
        }
    }
}
