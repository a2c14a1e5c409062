using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation
{
    /// <summary>
    /// The pages of the claim flow in their order and the page shown now.
    /// </summary>
    public interface IPageNodeManager
    {
        int CurrentPageNumber { get; }

        int NumberOfPages { get; }

        ClaimStep CurrentStep { get; }

        ClaimStep NextStep { get; }

        ClaimStep PreviousStep { get; }

        int GetPageNumberForStep(ClaimStep claimStep);

        void SetToFirstPage();

        /// <summary>
        /// The pages name the switch that opens the next page (navigate) also forwardTransition,
        /// onDoubleTap and enableDraft; the page opens unless one of them is false.
        /// </summary>
        Task Next(IMvxViewModel viewModel, ClaimFlowParameter parameter, bool navigate = true, bool forwardTransition = true, bool onDoubleTap = true, bool enableDraft = true);

        Task Back(IMvxViewModel viewModel, ClaimFlowParameter parameter);

        void ClearPagesAtCurrentPage();

        void RemovePagesAfterCurrentPage();

        void ClearAllPages();

        void ClearPagesAfterCurrentPage();

        void AddPagesToRoot(IEnumerable<ClaimStep> steps);

        void AddPagesInCurrentPage(IEnumerable<ClaimStep> steps);

        Task LoadDraft(ClaimDraft claimDraft, bool hasBankInfo, ClaimFlowParameter parameter = null);

        void SetPagesWithFixedNumberOfChildren(DraftState draftState);
    }
}
