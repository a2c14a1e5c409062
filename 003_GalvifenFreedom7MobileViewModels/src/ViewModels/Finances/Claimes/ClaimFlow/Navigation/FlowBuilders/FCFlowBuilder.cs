/*
 * Builds the ordered tree of claim steps for an FC claim draft from the categories and expenses
 * saved in its user flow state. The constructor marks the claim type as Other, loads and refreshes
 * an FCDraftState for the draft's move, and copies travel dates into Parameter. BuildPageNodes
 * emits the type, category and eligibility steps, then an overview node. Once the current step is
 * past the overview, the overview gains the selected expense pages and the flow appends
 * OtherExpense and Submit.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.FC;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ForeignExchange;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LetterOfCompliance;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class FCFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// The body runs after the base constructor has received parameter, so the claim type
        /// assigned here is not visible to the base constructor.
        /// </summary>
        public FCFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // This is set on the argument object, which is not necessarily the base's Parameter.
            parameter.SelectedClaimType = ClaimTypes.Other;
            DraftState = new FCDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            // Dates are copied only when both start and end are present.
            if (TravelDraftState.TravelStart != null)
                if (TravelDraftState.TravelEnd != null)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            SetIsInternational();
        }

        /// <summary>
        /// There are four nodes up to the overview. When the current step is past it, OtherExpense
        /// and Submit are added, giving six.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            var pageNodes = new List<PageNode>();
            var currentStep = DraftState.UserFlowState.step;

            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(FCEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());

            if (DraftState.IsStepAfterViewModelType(typeof(FCOverviewViewModel), currentStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(FCSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        private PageNode CreateOverviewPageNode()
        {
            var currentStep = DraftState.UserFlowState.step;

            var overviewPage = new PageNode(DraftState.GetClaimStep(typeof(FCOverviewViewModel)));
            // The expense pages become children of the overview only after the user has moved past
            // it, using the same test as BuildPageNodes.
            if (DraftState.IsStepAfterViewModelType(typeof(FCOverviewViewModel), currentStep))
            {
                overviewPage.AddPagesInCurrentPage(GetFCExpensesSteps());
            }

            return overviewPage;
        }

        /// <summary>
        /// A category flag gates its own sub-flags, and pages follow a fixed order: travel
        /// documents, foreign exchange, other, medical. For example, td with pp and ve plus med
        /// with mei gives PassportPhoto, VisaExpense, MedicalExam. No categories selected gives an
        /// empty list.
        /// </summary>
        private List<ClaimStep> GetFCExpensesSteps()
        {
            var stepsList = new List<ClaimStep>();

            if(DraftState.UserFlowState.details.fcCategories.td)
            {
                if (DraftState.UserFlowState.details.tdExpenses.pp)
                    stepsList.Add(DraftState.GetClaimStep(typeof(PassportPhotoViewModel)));
                if (DraftState.UserFlowState.details.tdExpenses.ufid)
                    stepsList.Add(DraftState.GetClaimStep(typeof(USFederalImmigrationViewModel)));
                if (DraftState.UserFlowState.details.tdExpenses.ve)
                    stepsList.Add(DraftState.GetClaimStep(typeof(VisaExpenseViewModel)));
                if (DraftState.UserFlowState.details.tdExpenses.tve)
                    stepsList.Add(DraftState.GetClaimStep(typeof(VisaTravelExpenseViewModel)));
            }
            // Sub-flags are ignored when their category is off, so a set cef without fe adds
            // nothing.
            if (DraftState.UserFlowState.details.fcCategories.fe)
            {
                if (DraftState.UserFlowState.details.feExpenses.cef)
                    stepsList.Add(DraftState.GetClaimStep(typeof(CurrencyExchangeViewModel)));
                if (DraftState.UserFlowState.details.feExpenses.le)
                    stepsList.Add(DraftState.GetClaimStep(typeof(LossOnExchangeViewModel)));
            }
            if (DraftState.UserFlowState.details.fcCategories.ot)
            {
                if (DraftState.UserFlowState.details.otherExpenses.lc)
                    stepsList.Add(DraftState.GetClaimStep(typeof(LetterOfComplianceViewModel)));
            }
            if (DraftState.UserFlowState.details.fcCategories.med)
            {
                if (DraftState.UserFlowState.details.medExpenses.mei)
                    stepsList.Add(DraftState.GetClaimStep(typeof(MedicalExamViewModel)));
                if (DraftState.UserFlowState.details.medExpenses.tmdf)
                    stepsList.Add(DraftState.GetClaimStep(typeof(TransferMedicalExpenseViewModel)));
            }

            return stepsList;
        }
    }
}
