/*
 * Shows the current move's claims, newest first, and sends each tap to the right place. A tapped
 * draft is fetched and passed to the page node manager. Any other claim opens
 * ClaimDetailsViewModel with its id, status and name. A new claim starts at ClaimTypeViewModel.
 * Both the new-claim path and the draft path first ask the profile service whether the user has
 * bank info, and pass that answer along. The list reloads in OnCurrentMoveSettingInit, on the
 * refresh command and after each delete, always through RefreshData, which replaces RecentClaims
 * as a whole.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// The claims tab: the move's claims, latest first, where a draft can be deleted; a new claim
    /// starts the claim flow, a draft reopens in it and any other claim opens in its details, and
    /// the full list with its filter is one tap away.
    /// </summary>
    public class ClaimsSummaryViewModel : BaseViewModel
    {
        /// <summary>
        /// Cached by ClaimService on first use.
        /// </summary>
        private IClaimService _claimService;
        private List<RecentClaimViewModel> _recentClaims;

        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        public string Title => TextSource.GetText("CLAIMS_RECENTTITLE");

        public List<RecentClaimViewModel> RecentClaims
        {
            get => _recentClaims;
            set
            {
                _recentClaims = value;
                RaisePropertyChanged(() => RecentClaims);
            }
        }

        /// <summary>
        /// async void, so whatever shows the view does not wait for the settings monitoring to
        /// finish.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await MonitorAppSettings(true);
        }

        protected override Task OnCurrentMoveSettingInit() => LaunchServAction(RefreshData);

        public async Task RefreshData()
        {
            // A null answer becomes an empty sequence, so RecentClaims ends up as an empty list
            // rather than null.
            var claims = await ClaimService.GetClaimList(cpk.MoveId) ?? Enumerable.Empty<ClaimListModel>();
            // The submitted date wins over the created date: a claim created on day 1 and
            // submitted on day 5 sorts as day 5, and an unsubmitted claim sorts by its creation
            // date. Each row gets a DeleteCommand so that it can delete itself.
            RecentClaims = claims
                .OrderByDescending(c => c.SubmittedDate ?? c.CreatedDate)
                .Select(c => new RecentClaimViewModel(c, DeleteCommand))
                .ToList();
        }

        /// <summary>
        /// MvxCommand with an async lambda: the caller does not wait. The delete and the reload
        /// both run inside one LaunchServAction.
        /// </summary>
        public IMvxCommand<ClaimListModel> DeleteCommand => new MvxCommand<ClaimListModel>(async claim =>
            await LaunchServAction(async () =>
            {
                await ClaimService.Delete(cpk.MoveId, claim.ClaimId);
                // Reloads the whole list from the server instead of removing the row locally.
                await RefreshData();
            }));

        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(() => LaunchServAction(RefreshData));

        /// <summary>
        /// The bank-info answer is fetched at the moment of the tap and stored in the flow
        /// parameter.
        /// </summary>
        public IMvxAsyncCommand NewClaimCommand => new MvxAsyncCommand(() => LaunchServAction(async () =>
            await Navigator.Navigate<ClaimTypeViewModel, ClaimFlowParameter>(new ClaimFlowParameter { MoveId = cpk.MoveId, HasBankInfo = await HasBankInfo() })));

        /// <summary>
        /// Only a draft goes through LaunchServAction here; the details navigation is returned
        /// directly.
        /// </summary>
        public IMvxAsyncCommand<RecentClaimViewModel> ItemClickCommand => new MvxAsyncCommand<RecentClaimViewModel>(item => item.Model.Status == ClaimStatus.Draft
            ? LaunchServAction(async () => await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(await ClaimService.GetClaimDraft(cpk.MoveId, item.Model.ClaimId), await HasBankInfo()))
            : Navigator.Navigate<ClaimDetailsViewModel, ClaimFlowParameter>(new ClaimFlowParameter
            {
                MoveId = cpk.MoveId,
                ClaimId = item.Model.ClaimId,
                ClaimStatus = item.Model.Status,
                Title = item.Model.Name
            }));

        /// <summary>
        /// The answer may come JSON-quoted and in any case ("\"yes\"").
        /// </summary>
        private async Task<bool> HasBankInfo() =>
            (await Mvx.IoCProvider.Resolve<IUserProfileService>().UserHasBankInfo(cpk.MoveId)).Replace("\"", "").ToLower() == "yes";

        /// <summary>
        /// Opens the full list with no parameter.
        /// </summary>
        public IMvxAsyncCommand ViewAllCommand => new MvxAsyncCommand(() => Navigator.Navigate<ClaimListViewModel>());
    }
}
