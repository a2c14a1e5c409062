/*
 * Sets up a claim draft for the sundry and specialized expense path, reusing travel draft
 * behaviour while fixing its leave and travel-date members to constant values. The constructor
 * stamps the draft and its flow state with flow id, category, starting step, type and display
 * name. OrderedStepsLookup pairs each page view model type with its claim step, is built once and
 * is then cached. UpdateOverview and GetOverviewData move the seven overview checkbox values
 * between an OverviewDataModel and the flow state's sundry flags, using the same pairing in both
 * directions, so saved selections read back unchanged.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SS
{
    public class SSDraftState : TravelDraftState
    {
        /// <summary>
        /// Cache behind OrderedStepsLookup; stays null until the property is first read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;

        public override string ShortName => "SS";
        public override string LongName => this.TextSource.GetText("TITLE_SUNDRY_SPECIALIZED");
        public override int ExpenseCategoryId => 6;
        public override ClaimStep StartingPageForProgressBar => ClaimStep.SundrySpecialized;

        /// <summary>
        /// The list order is the step order. It is built on first access and stored in _steps, so
        /// every later read returns the same instance, and changes made to it by a caller remain
        /// for the life of this object.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
            => _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
            {
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimType.ClaimTypeViewModel), ClaimStep.ClaimType),
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategory.ClaimCategoryViewModel), ClaimStep.ClaimCategory),

                new KeyValuePair<Type, ClaimStep>(typeof(SSOverviewViewModel), ClaimStep.SundrySpecialized),
                new KeyValuePair<Type, ClaimStep>(typeof(Sundry.AntiquesAppraisalViewModel), ClaimStep.AntiquesAppraisalMenu),
                new KeyValuePair<Type, ClaimStep>(typeof(Sundry.CratingChargesViewModel), ClaimStep.CratingCharges),
                new KeyValuePair<Type, ClaimStep>(typeof(Sundry.AutomatedTellerMachineViewModel), ClaimStep.AutomatedTellerMachine),
                new KeyValuePair<Type, ClaimStep>(typeof(Sundry.ChangeOfAddressViewModel), ClaimStep.ChangeOfAddress),
                new KeyValuePair<Type, ClaimStep>(typeof(MedicalExpenses.TransferMedicalExpenseViewModel), ClaimStep.TransferMedicalFiles),
                new KeyValuePair<Type, ClaimStep>(typeof(Sundry.OverweightCostsViewModel), ClaimStep.OverweightCosts),
                new KeyValuePair<Type, ClaimStep>(typeof(Sundry.SITCostsViewModel), ClaimStep.SITCosts),
                new KeyValuePair<Type, ClaimStep>(typeof(OtherExpense.OtherExpenseViewModel), ClaimStep.SSOther),
                new KeyValuePair<Type, ClaimStep>(typeof(SubmitClaim.SSSubmitClaimViewModel), ClaimStep.SSSummary)
            });

        /// <summary>
        /// These overrides fix the leave and modified-travel-date members to constants for this
        /// path, whatever the base class computes.
        /// </summary>
        public override string TookLeave => String.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;

        /// <summary>
        /// The body dereferences ClaimDraft and UserFlowState directly, so the base constructor
        /// must already have created both.
        /// </summary>
        public SSDraftState( int moveId ) : base( moveId )
        {
            this.ClaimDraft.UserFlowId = UserFlow.claimTypeSpecial;
            this.ClaimDraft.ClaimCategory = ExpenseCategory.sundry;

            // The saved step starts at the same step used by StartingPageForProgressBar and by the
            // overview entry in the lookup.
            this.UserFlowState.step = ClaimStep.SundrySpecialized;
            this.UserFlowState.type = Web.Finance1Models.ClaimType.MISC;
            this.UserFlowState.category = Web.Finance1Models.ClaimCategory.SS;
            this.UserFlowState.name = "Sundry & Specialized";
        }

        /// <summary>
        /// Adds the number of ss forms to the receipts summed over every expense. A null at any
        /// level counts as zero. For example, 2 forms plus expenses holding 3 receipts and null
        /// receipts gives 2 + 3 + 0 = 5.
        /// </summary>
        public override int GetAttachmentsCount()
            => (this.UserFlowState?.details?.ssForms?.Count() ?? 0) + (this.UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() ?? 0) ?? 0);

        /// <summary>
        /// Writes the overview checkboxes into the draft's sundry flags, optionally advancing the
        /// saved step first. Details are created when missing, as GetOverviewData allows.
        /// </summary>
        public override void UpdateOverview(OverviewDataModel overviewDataModel, ClaimStep? nextStep = null)
        {
            // A null nextStep leaves the saved step as it was, and the cast unwraps the nullable
            // value.
            if(nextStep != null)
                this.UserFlowState.step = (ClaimStep)nextStep;

            // Creates details and the flag holder on first use so the assignments below cannot
            // hit a null target.
            if(this.UserFlowState.details == null)
                this.UserFlowState.details = new ClaimDetails();

            if(this.UserFlowState.details.sundryExpenses == null)
                this.UserFlowState.details.sundryExpenses = new SundryExpenses();

            // Each flag is overwritten whether its box is checked or not, so unchecking a box
            // clears a flag set earlier.
            this.UserFlowState.details.sundryExpenses.atm = overviewDataModel.IsAutomatedTellerChargesSelected;
            this.UserFlowState.details.sundryExpenses.ca = overviewDataModel.IsChangeOfAddressSelected;
            this.UserFlowState.details.sundryExpenses.caa = overviewDataModel.IsAntiquesAppraisalSelected;
            this.UserFlowState.details.sundryExpenses.cc = overviewDataModel.IsCratingChargesSelected;
            this.UserFlowState.details.sundryExpenses.tmd = overviewDataModel.IsTransferMedicalFilesSelected;
            this.UserFlowState.details.sundryExpenses.oc = overviewDataModel.IsOverweightCostsSelected;
            this.UserFlowState.details.sundryExpenses.sc = overviewDataModel.IsSITCostsSelected;
        }

        public override OverviewDataModel GetOverviewData()
        {
            var data = new OverviewDataModel();
            // With no details, or with details but no sundry flags, a fresh model is returned
            // whose selections keep their default values.
            if(this.UserFlowState.details == null)
                return data;

            if(this.UserFlowState.details.sundryExpenses != null)
            {
                data.IsAntiquesAppraisalSelected = this.UserFlowState.details.sundryExpenses.caa;
                data.IsAutomatedTellerChargesSelected = this.UserFlowState.details.sundryExpenses.atm;
                data.IsChangeOfAddressSelected = this.UserFlowState.details.sundryExpenses.ca;
                data.IsTransferMedicalFilesSelected = this.UserFlowState.details.sundryExpenses.tmd;
                data.IsCratingChargesSelected = this.UserFlowState.details.sundryExpenses.cc;
                data.IsOverweightCostsSelected = this.UserFlowState.details.sundryExpenses.oc;
                data.IsSITCostsSelected = this.UserFlowState.details.sundryExpenses.sc;
            }

            return data;
        }
    }
}
