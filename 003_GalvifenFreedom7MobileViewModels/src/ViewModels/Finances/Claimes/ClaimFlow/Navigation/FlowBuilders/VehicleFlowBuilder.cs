/*
 * Builds the page list for the vehicle claim flow. The constructor forces the claim type to Other
 * and creates and refreshes a VehicleDraftState for the move. The list holds the claim type and
 * category pages, then an overview node that grows in two stages as the saved step advances: first
 * the shipping overview page, then the chosen expense pages. The other-expense and submit pages
 * follow only once the step is past the shipping overview.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Vehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class VehicleFlowBuilder : FlowBuilder
    {
        public VehicleFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) :
            base(claimDraft, parameter)
        {
            // Overwrites whatever claim type the caller set, as the utilities builder also does.
            parameter.SelectedClaimType = ClaimTypes.Other;
            DraftState = new VehicleDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();

            SetIsInternational();
        }

        /// <summary>
        /// Build page nodes for claim flow
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            ClaimStep step = DraftState.UserFlowState.step;

            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            // This flow adds no eligibility page, unlike the UAT and utilities builders.
            pageNodes.Add(CreateOverviewPageNode());

            // The trailing pages are gated on the shipping overview, not on the documentation
            // overview that heads the node.
            if (DraftState.IsStepAfterViewModelType(typeof(VehicleShippingOverviewViewModel), step))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(VehicleSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        private PageNode CreateOverviewPageNode()
        {
            ClaimStep step = DraftState.UserFlowState.step;
            // The node is keyed to the documentation overview step; the shipping overview sits
            // inside it as a sub-page.
            PageNode node = new PageNode(DraftState.GetClaimStep(typeof(VehicleDocsOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(VehicleDocsOverviewViewModel), step))
            {
                node.AddPagesInCurrentPage(new List<ClaimStep> { DraftState.GetClaimStep(typeof(VehicleShippingOverviewViewModel)) });
            }
            // This check is independent of the one above. A step past both overviews gets the
            // shipping page followed by the expense pages, but the expense pages do not themselves
            // require the first check.
            if (DraftState.IsStepAfterViewModelType(typeof(VehicleShippingOverviewViewModel), step))
            {
                node.AddPagesInCurrentPage(GetVehicleExpensesSteps());
            }

            return node;
        }

        /// <summary>
        /// Get steps for "Vehicle Expenses" screen
        /// </summary>
        private IEnumerable<ClaimStep> GetVehicleExpensesSteps()
        {
            // Documentation flags are read first, in the order dlpf, vsc, vr, pmrr, ddru, idl, all
            // into one flat list; with no flag set in either group the list is empty.
            var vehicleExpensesSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.vehicleDocumentation.dlpf)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(DriverLicenseExpenseViewModel)));
            if (DraftState.UserFlowState.details.vehicleDocumentation.vsc)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(SafetyCertificateExpenseViewModel)));
            if (DraftState.UserFlowState.details.vehicleDocumentation.vr)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(VehicleRegistrationExpenseViewModel)));
            if (DraftState.UserFlowState.details.vehicleDocumentation.pmrr)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(PMVModificationsExpenseViewModel)));
            if (DraftState.UserFlowState.details.vehicleDocumentation.ddru)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(DriversRecordUSAExpenseViewModel)));
            if (DraftState.UserFlowState.details.vehicleDocumentation.idl)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(InternationalDriversLicenseExpenseViewModel)));


            // Shipping and storage steps, in the order ppls, sv, tpd, pcs, srv, come after every
            // documentation step whichever flags are set.
            if (DraftState.UserFlowState.details.vehicleShippingStorage.ppls)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(PMVPreparationLTSViewModel)));
            if (DraftState.UserFlowState.details.vehicleShippingStorage.sv)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(ShipmentOfVehicleViewModel)));
            if (DraftState.UserFlowState.details.vehicleShippingStorage.tpd)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(TravelPmvDepotViewModel)));
            if (DraftState.UserFlowState.details.vehicleShippingStorage.pcs)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(PmvCommStorageViewModel)));
            if (DraftState.UserFlowState.details.vehicleShippingStorage.srv)
                vehicleExpensesSteps.Add(DraftState.GetClaimStep(typeof(ShipmentRecVehicleViewModel)));

            return vehicleExpensesSteps;
        }
    }
}
