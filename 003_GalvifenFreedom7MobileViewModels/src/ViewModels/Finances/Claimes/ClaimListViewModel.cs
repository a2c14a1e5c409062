/*
 * Loads the claims of the current move from the claim service, filters and sorts them in memory,
 * and exposes them as wrappers for the list. The filter screen reports its choices through a
 * ClaimFilterMessage; the message replaces the stored filter and triggers a reload. The
 * subscription is made on the first appearance and dropped when the view is destroyed. Opening a
 * claim goes through the app settings, and deleting a claim reloads the list with the same filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// Every claim of the current move, narrowed and sorted by the filter that the filter screen
    /// sends back; a claim opens on the claim screen and is deleted after a confirmation.
    /// </summary>
    public class ClaimListViewModel : BaseViewModel
    {
        private IClaimService _claimService;
        /// <summary>
        /// Sort code 4 has no case of its own, so the first load uses the default order: newest
        /// created claim first.
        /// </summary>
        private ClaimFilterParameters _filterParameters = new ClaimFilterParameters { SortById = 4 };
        private MvxSubscriptionToken _token;
        private List<ClaimItemWrapper> _claims;

        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        public string Title => TextSource.GetText("FINANCESCOMMON_CLAIMSSEC");

        public List<ClaimItemWrapper> Claims
        {
            get => _claims;
            set
            {
                _claims = value;
                // Claims is replaced as a whole on each refresh, so a single change notification
                // is enough for the list to rebind.
                RaisePropertyChanged(() => Claims);
            }
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            // The token check stops repeated appearances from subscribing again. Holding the token
            // in a field also keeps the subscription alive, because the MvvmCross messenger holds
            // subscribers weakly by default.
            if (_token == null)
            {
                _token = Messenger.Subscribe<ClaimFilterMessage>(async message =>
                {
                    _filterParameters = message.Parameters;
                    await LaunchServAction(RefreshData);
                });
            }
            await MonitorAppSettings(true);
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            if (_token != null)
            {
                // Clearing the token lets a later appearance subscribe again.
                Messenger.Unsubscribe<ClaimFilterMessage>(_token);
                _token = null;
            }
        }

        protected override Task OnCurrentMoveSettingInit() => LaunchServAction(RefreshData);

        /// <summary>
        /// Date bounds are inclusive and compare calendar dates; the sort codes are those of the
        /// filter screen, and ties keep the newest claim first.
        /// </summary>
        public async Task RefreshData()
        {
            // A null result from the service is treated as no claims, so the filters and the sort
            // run on an empty sequence.
            IEnumerable<ClaimListModel> data = await ClaimService.GetClaimList(cpk.MoveId) ?? Enumerable.Empty<ClaimListModel>();
            var f = _filterParameters;
            if (f.FromCreatedDate != null)
            {
                // The bounds compare only the Date part, so a claim created late on the end day
                // still passes ToCreatedDate.
                data = data.Where(s => s.CreatedDate.Date >= f.FromCreatedDate.Value.Date);
            }
            if (f.ToCreatedDate != null)
            {
                data = data.Where(s => s.CreatedDate.Date <= f.ToCreatedDate.Value.Date);
            }
            if (f.FromSubmittedDate != null)
            {
                // A claim with no submitted date compares as false against either bound, so
                // setting any submitted-date bound drops unsubmitted claims.
                data = data.Where(s => s.SubmittedDate?.Date >= f.FromSubmittedDate.Value.Date);
            }
            if (f.ToSubmittedDate != null)
            {
                data = data.Where(s => s.SubmittedDate?.Date <= f.ToSubmittedDate.Value.Date);
            }
            if (f.CategoryId != null)
            {
                data = data.Where(s => s.ExpenseCategoryId == f.CategoryId);
            }
            if (f.Status != null)
            {
                data = data.Where(s => s.Status == f.Status);
            }

            // Sort codes: 0 sorts by name ascending, 1 by name descending, 2 by category name and
            // 3 by status. Code 5 sorts by submitted date, newest first, with unsubmitted claims
            // last, and 6 by amount ascending. Code 4 and any other code sort by created date,
            // newest first.
            switch (f.SortById)
            {
                case 0:
                    data = data.OrderBy(s => s.Name).ThenByDescending(s => s.ClaimId);
                    break;
                case 1:
                    data = data.OrderByDescending(s => s.Name).ThenByDescending(s => s.ClaimId);
                    break;
                case 2:
                    data = data.OrderBy(s => s.ExpenseCategoryName).ThenByDescending(s => s.ClaimId);
                    break;
                case 3:
                    data = data.OrderBy(s => s.Status).ThenByDescending(s => s.ClaimId);
                    break;
                case 5:
                    data = data.OrderByDescending(s => s.SubmittedDate).ThenByDescending(s => s.ClaimId);
                    break;
                case 6:
                    data = data.OrderBy(s => s.Amount).ThenByDescending(s => s.ClaimId);
                    break;
                default:
                    data = data.OrderByDescending(s => s.CreatedDate).ThenByDescending(s => s.ClaimId);
                    break;
            }

            // The filtered and sorted query runs only here, once, when ToList builds the wrappers.
            Claims = data.Select(c => new ClaimItemWrapper(c, this)).ToList();
        }

        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(() => LaunchServAction(RefreshData));

        public IMvxAsyncCommand FilterCommand => new MvxAsyncCommand(() =>
            Navigator.Navigate<ClaimFilterViewModel, ClaimFilterParameters>(_filterParameters));

        /// <summary>
        /// The claim screen reads the claim to show from the app settings.
        /// </summary>
        public IMvxAsyncCommand<ClaimItemWrapper> ItemClickCommand => new MvxAsyncCommand<ClaimItemWrapper>(item =>
        {
            AppSettings.CurrentClaimId = item.Item.ClaimId;
            AppSettings.CurrentClaimStatus = item.Item.Status;
            return Navigator.Navigate<ClaimDetailViewModel>();
        });

        /// <summary>
        /// The claim is deleted only once the dialog is confirmed; the list is then read again.
        /// </summary>
        public void ConfirmDelete(int claimId)
        {
            // After confirmation, the delete and the reload run inside a single LaunchServAction,
            // and the reload applies the current filter.
            Mvx.IoCProvider.Resolve<IDialogService>().ShowConfirmationDialog(
                TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
                TextSource.GetText("CLAIMS_DELETECLAIMDLG"),
                TextSource.GetText("ADVANCES_OKBTN"),
                TextSource.GetText("CLAIMS_CANCELBTN"),
                async () => await LaunchServAction(async () =>
                {
                    await ClaimService.Delete(cpk.MoveId, claimId);
                    await RefreshData();
                }));
        }
    }
}
