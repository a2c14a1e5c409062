/*
 * Lets the user pick any combination of seven sundry cost types for a claim draft, and turns those
 * picks into the list of claim steps that follow. OnLoad builds a multi-select radio group with
 * one button per sundry type. OnRefresh then copies the flags saved in the draft state onto those
 * buttons. CreateOverviewDataModel goes the other way and turns the current button selections into
 * a fresh OverviewDataModel. GetPageSteps maps that model's flags to one claim step per selected
 * type. OnLoad must run before OnRefresh or CreateOverviewDataModel, because both read the Sundry
 * group it creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Sundry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// Sundry-expense variant of the overview page; in the base class it switches on only the
    /// sundry section and names the submit view model used at the end of the flow.
    /// </summary>
    public class SSOverviewViewModel : OverviewViewModel
    {
        public SSOverviewViewModel() : base()
        {
            // The base class is given this type to decide which submit view model this flow ends
            // on.
            SubmitClaimViewModelType = typeof(SSSubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            // Null-conditional access leaves Title null, rather than throwing, when there is no
            // parameter or draft state.
            Title = _parameter?.DraftState?.LongName;
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");
            // Hides every expense section except the sundry one, so only the Sundry group below is
            // shown.
            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowForeignCostsExpenses = false;
            ShowMeals = false;
            ShowLodging = false;
            ShowSSExpenses = true;

            // Multi-select, so several sundry types can be chosen at once; each button carries its
            // Sundry value as Data, which later lookups match on.
            Sundry = new RadioGroup<Sundry> { IsMultiSelect = true };
            Sundry.Add(TextSource.GetText("COLLECTION_ANTIQUES_APPR"), Overview.Sundry.AntiqueAppraisal);
            Sundry.Add(TextSource.GetText("TITLE_CRATING_CHARGES"), Overview.Sundry.CratingCharges);
            Sundry.Add(TextSource.GetText("TRANSFER_MEDICAL_DENTAL"), Overview.Sundry.TransferMedicalFiles);
            Sundry.Add(TextSource.GetText("CHANGES_ADDRESS"), Overview.Sundry.ChangeOfAddress);
            Sundry.Add(TextSource.GetText("AUTOMATED_TELLER_MACHIN"), Overview.Sundry.AutomatedTellerMachine);
            Sundry.Add(TextSource.GetText("OVERWEIGHT_COST"), Overview.Sundry.OverweightCosts);
            Sundry.Add(TextSource.GetText("TITLE_SIT_COST"), Overview.Sundry.SITCosts);
        }

        /// <summary>
        /// Restores the saved selections from the draft into the buttons built by OnLoad, then
        /// recomputes validity.
        /// </summary>
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // Unlike OnLoad, this dereferences _parameter and DraftState directly, so a
                // missing draft state throws here; the finally block still clears IsBusy.
                OverviewDataModel overviewDataModel = _parameter.DraftState.GetOverviewData();

                // First throws if no button carries the value, so each of these lookups relies on
                // OnLoad having added all seven.
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.AntiqueAppraisal).IsSelected = overviewDataModel.IsAntiquesAppraisalSelected;
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.AutomatedTellerMachine).IsSelected = overviewDataModel.IsAutomatedTellerChargesSelected;
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.ChangeOfAddress).IsSelected = overviewDataModel.IsChangeOfAddressSelected;
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.CratingCharges).IsSelected = overviewDataModel.IsCratingChargesSelected;
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.OverweightCosts).IsSelected = overviewDataModel.IsOverweightCostsSelected;
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.SITCosts).IsSelected = overviewDataModel.IsSITCostsSelected;
                Sundry.Buttons.First(x => x.Data == Overview.Sundry.TransferMedicalFiles).IsSelected = overviewDataModel.IsTransferMedicalFilesSelected;

                // Set only after every button has been updated, so the base-class check sees the
                // restored selections.
                IsValid = RequiredSundryCostsSelectionsMade;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the state back from the buttons; a type counts as selected when any selected
        /// button carries its value.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            OverviewDataModel overviewDataModel = new OverviewDataModel();

            IEnumerable<ButtonSelectModel<Sundry>> buttons = Sundry.Buttons.Where(x => x.IsSelected);

            overviewDataModel.IsAntiquesAppraisalSelected = buttons.Any(x => x.Data == Overview.Sundry.AntiqueAppraisal);
            overviewDataModel.IsAutomatedTellerChargesSelected = buttons.Any(x => x.Data == Overview.Sundry.AutomatedTellerMachine);
            overviewDataModel.IsChangeOfAddressSelected = buttons.Any(x => x.Data == Overview.Sundry.ChangeOfAddress);
            overviewDataModel.IsCratingChargesSelected = buttons.Any(x => x.Data == Overview.Sundry.CratingCharges);
            overviewDataModel.IsOverweightCostsSelected = buttons.Any(x => x.Data == Overview.Sundry.OverweightCosts);
            overviewDataModel.IsSITCostsSelected = buttons.Any(x => x.Data == Overview.Sundry.SITCosts);
            overviewDataModel.IsTransferMedicalFilesSelected = buttons.Any(x => x.Data == Overview.Sundry.TransferMedicalFiles);

            return overviewDataModel;
        }

        protected override IEnumerable<Web.Finance1Models.ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            List<Web.Finance1Models.ClaimStep> steps = new List<Web.Finance1Models.ClaimStep>();
            AddStepsForSundry(overviewDataModel, steps);

            return steps;
        }

        /// <summary>
        /// Steps are appended in this fixed order, not in the order the buttons appear: selecting
        /// SIT costs and antique appraisal gives [antique appraisal, SIT costs]. With nothing
        /// selected the list stays empty.
        /// </summary>
        private void AddStepsForSundry(OverviewDataModel overviewDataModel, List<Web.Finance1Models.ClaimStep> steps)
        {
            if (overviewDataModel.IsAntiquesAppraisalSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(AntiquesAppraisalViewModel)));
            }

            if (overviewDataModel.IsCratingChargesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CratingChargesViewModel)));
            }

            if (overviewDataModel.IsAutomatedTellerChargesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(AutomatedTellerMachineViewModel)));
            }

            if (overviewDataModel.IsChangeOfAddressSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ChangeOfAddressViewModel)));
            }

            if (overviewDataModel.IsTransferMedicalFilesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TransferMedicalExpenseViewModel)));
            }

            if (overviewDataModel.IsOverweightCostsSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(OverweightCostsViewModel)));
            }

            if (overviewDataModel.IsSITCostsSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(SITCostsViewModel)));
            }
        }
    }
}
