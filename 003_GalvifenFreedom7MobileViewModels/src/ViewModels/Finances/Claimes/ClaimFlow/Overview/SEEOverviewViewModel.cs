/*
 * Specializes the claim overview page for SEE claims by hiding the other expense sections and
 * offering three SEE expense options that can be chosen together. OnLoad builds that option group
 * and sets the page text. OnRefresh restores the selections saved in the draft and recomputes
 * validity. CreateOverviewDataModel reads the selections back into a new model, and GetPageSteps
 * turns that model into the claim steps to visit. OnRefresh and CreateOverviewDataModel both rely
 * on the SEEExpenses group built in OnLoad.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// SEE Overview view model.
    /// </summary>
    public class SEEOverviewViewModel : OverviewViewModel
    {
        #region - Constructors -
        /// <summary>
        /// C'tor.
        /// </summary>
        public SEEOverviewViewModel()
        {
            SubmitClaimViewModelType = typeof(SEESubmitClaimViewModel);
        }
        #endregion

        #region - Overrides/Implementations -
        /// <inheritdoc/>
        protected override async Task OnLoad()
        {
            Title = _parameter?.DraftState?.LongName;
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");

            // Only the SEE section is shown, and the five other expense sections are turned off.
            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowForeignCostsExpenses = false;
            ShowLodging = false;
            ShowMeals = false;
            ShowSeeExpenses = true;

            // IsMultiSelect lets any combination of the three options be chosen, including none,
            // and each button's Data is the enum value the later lookups match on.
            SEEExpenses = new RadioGroup<SEEExpenses>() { IsMultiSelect = true };
            SEEExpenses.Add(TextSource.GetText("TITLE_TRANSMITTAL_FILES"), Overview.SEEExpenses.CopyTransmittal);
            SEEExpenses.Add(TextSource.GetText("TITLE_CV_RESUME"), Overview.SEEExpenses.CVPreparation);
            SEEExpenses.Add(TextSource.GetText("REGISTRATION_WITH_NEW_PROFESSIONAL_ASSOCIATE"), Overview.SEEExpenses.RegistrationNPA);
        }

        /// <inheritdoc/>
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // The selections come from the draft, so returning to this page shows what was
                // chosen before.
                OverviewDataModel model = _parameter.DraftState.GetOverviewData();

                // First throws if no button carries the value, so these lookups assume OnLoad
                // added all three options.
                SEEExpenses.Buttons.First(x => x.Data == Overview.SEEExpenses.CopyTransmittal).IsSelected = model.IsCopyTransmittalSelected;
                SEEExpenses.Buttons.First(x => x.Data == Overview.SEEExpenses.CVPreparation).IsSelected = model.IsCVPreparationSelected;
                SEEExpenses.Buttons.First(x => x.Data == Overview.SEEExpenses.RegistrationNPA).IsSelected = model.IsRegistrationNPASelected;

                // Validity is set after the buttons are restored, so it reflects the loaded
                // selections.
                IsValid = RequiredSEESelectionsMade;
            }
            finally
            {
                // The busy flag is cleared even if reading the draft or finding a button throws.
                IsBusy = false;
            }
        }

        /// <inheritdoc/>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            OverviewDataModel result = new OverviewDataModel();
            // Where is lazy, so each Any below scans the buttons again, which is at most nine
            // checks for three buttons.
            IEnumerable<ButtonSelectModel<SEEExpenses>> selectedFilters = SEEExpenses.Buttons.Where(x => x.IsSelected);

            result.IsCopyTransmittalSelected = selectedFilters.Any(x => x.Data == Overview.SEEExpenses.CopyTransmittal);
            result.IsCVPreparationSelected = selectedFilters.Any(x => x.Data == Overview.SEEExpenses.CVPreparation);
            result.IsRegistrationNPASelected = selectedFilters.Any(x => x.Data == Overview.SEEExpenses.RegistrationNPA);

            return result;
        }

        /// <inheritdoc/>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            List<ClaimStep> result = new List<ClaimStep>();

            AddStepsForSEE(overviewDataModel, result);

            return result;
        }
        #endregion

        #region - Helpers -
        /// <summary>
        /// Add the steps for SEE.
        /// </summary>
        /// <param name="overviewDataModel">Overview model.</param>
        /// <param name="steps">Steps collection.</param>
        private void AddStepsForSEE(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            // Steps follow the fixed order of transmittal, CV, then registration, whatever order
            // they were picked in, so selecting only CV and registration yields two steps.
            if (overviewDataModel.IsCopyTransmittalSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Finances.Claimes.ClaimFlow.SEEExpenses.CopyTransmittalViewModel)));
            }

            if (overviewDataModel.IsCVPreparationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Finances.Claimes.ClaimFlow.SEEExpenses.CVPrepViewModel)));
            }

            if (overviewDataModel.IsRegistrationNPASelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(Finances.Claimes.ClaimFlow.SEEExpenses.RegistrationNPAViewModel)));
            }
        }
        #endregion
    }
}
