/*
 * Lets the user attach an expense to a claim. Prepare stores the expense, whose ExpenseCategoryId
 * filters the list. ViewAppearing restarts app-settings monitoring on every appearance, and the
 * base class's OnCurrentMoveSettingInit hook caches the current move and reloads the claims.
 * Submitting a claim id fetches the full claim, publishes it in a ClaimModifyMessage and closes
 * the view. The iOS command takes a list row instead of an id and forwards its ClaimId. The cached
 * _currentMove is shared by the refresh and the submit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    /// <summary>
    /// Lists claims of the current move that are in state Draft or Rejected and share the expense's
    /// category, then publishes the full claim the user picks.
    /// </summary>
    public class ExpenseSelectClaimViewModel : BaseViewModel<ExpenseModel>
    {
        #region PROPERTIES
        private ExpenseModel _expense;
        private MoveChooserItem _currentMove;
        private List<ClaimListModel> _claims;
        private IClaimService _dataService;
        private bool _isRefreshing;
        private bool _isSubmiting;
        private IMvxAsyncCommand<int> _submitCommand;
        private IMvxAsyncCommand<ClaimListModel> _submitCommandIOS;
        public List<ClaimListModel> Claims
        {
            get => _claims;
            set
            {
                _claims = value;
                RaisePropertyChanged(() => Claims);
            }
        }
        public IClaimService DataService
        {
            get
            {
                return _dataService ??
                       (_dataService = Mvx.IoCProvider.Resolve<IClaimService>());
            }
        }

        #endregion //PROPERTIES

        public override void Prepare(ExpenseModel expense)
        {
            _expense = expense;
        }

        /// <summary>
        /// ViewAppearing is a void hook, so the override is async void to await the monitoring. It
        /// runs on every appearance rather than once, as Initialize would.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            await MonitorAppSettings(true);
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            // Cached for both RefreshData and SubmitCommand, so a claim is fetched from the same
            // move the list came from.
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public async Task RefreshData()
        {

            // A claim must match both rules: status Draft or Rejected, and the same
            // ExpenseCategoryId as the expense passed to Prepare. Example: an expense of category
            // 5 shows only new or rejected claims of category 5.
            Claims = (await DataService.GetClaimList(_currentMove.MoveId)).Where(s => (s.Status == ClaimStatus.Draft || s.Status == ClaimStatus.Rejected) && s.ExpenseCategoryId == _expense.ExpenseCategoryId).ToList();
        }

        public bool IsSubmiting
        {
            get => _isSubmiting;
            set => SetProperty(ref _isSubmiting, value);
        }

        #region COMMANDS
        public IMvxAsyncCommand<int> SubmitCommand
        {
            get
            {
                return _submitCommand ??
                       (_submitCommand = new MvxAsyncCommand<int>(async (claimId) =>
                       {

                           // List rows are ClaimListModel, so the full claim is fetched by id
                           // before publishing; the message carries that full ClaimModel.
                           var claim = await DataService.GetClaim(_currentMove.MoveId, claimId);

                           // Published before Navigator.Close, so subscribers get the claim while
                           // this view model is still on the stack.
                           Messenger.Publish(new ClaimModifyMessage<Mobile.Services.DTO.Finance.Claims.ClaimModel>(this)
                           {
                               Selected = claim
                           });

                           await Navigator.Close(this);
                       }));
            }
        }

        public IMvxAsyncCommand<ClaimListModel> SubmitCommandIOS
        {
            get
            {
                return _submitCommandIOS ??
                       (_submitCommandIOS = new MvxAsyncCommand<ClaimListModel>((claim) =>
                       {
                           // Forwards the row's ClaimId so that both platforms share one submit
                           // path; returning the task lets the async command await the fetch and
                           // the close.
                           return SubmitCommand.ExecuteAsync(claim.ClaimId);
                       }));
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                // Built anew on every access; it closes the view without publishing anything.
                return new MvxCommand(async () => {
                    await Navigator.Close(this);
                });
            }
        }
        /// <summary>
        /// The localized title is read from the text source on every get.
        /// </summary>
        public string Title => TextSource.GetText("_MOBILE_SELECTCLAIM");
        #endregion
    }
}
