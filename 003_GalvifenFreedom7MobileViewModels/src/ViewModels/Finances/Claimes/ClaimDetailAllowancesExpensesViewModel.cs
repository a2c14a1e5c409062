/*
 * Lists the current claim's allowances and expenses with their requested and eligible totals,
 * optionally filtered by funding envelope and subtype. Initialize subscribes to filter messages
 * and captures the claim id. Each time the view appears, the claim is fetched again and the stored
 * filter is applied locally, so a filter published from the filter screen takes effect when this
 * list reappears. FilterCommand hands the same parameter object to the filter screen, which fills
 * it in and publishes it back. Rows can open a read-only comment screen or the expense detail
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{

    public class ClaimDetailAllowancesExpensesViewModel : BaseViewModel
    {
        private int _claimId;
        private ClaimAllowancesExpensesFilterParameter _filterParameters;
        /// <summary>
        /// Held so ViewDestroy can unsubscribe; the MvvmCross messenger also drops a subscription
        /// once its token is no longer referenced.
        /// </summary>
        private MvxSubscriptionToken _token;


        private IClaimService _claimService;
        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        private ObservableCollection<ClaimExpenseReadonlyModelWrapper> _expenses;

        public override async Task Initialize()
        {
            _token = Messenger.Subscribe<ClaimAllowancesExpensesFilterMessage>(
                async (message) =>
                    await OnMessage(message));

            // Read once, so a later change to AppSettings.CurrentClaimId does not affect this
            // screen.
            _claimId = AppSettings.CurrentClaimId;
        }


        public override void ViewDestroy()
        {
            base.ViewDestroy();
            Messenger.Unsubscribe<ClaimAllowancesExpensesFilterMessage>(_token);
        }

        /// <summary>
        /// async void because it overrides a lifecycle method; an exception in RefreshData is caught
        /// here and IsBusy is always cleared.
        /// </summary>
        public override async void ViewAppearing()
        {
            IsBusy = true;

            try
            {
                await RefreshData();
            }
            catch (Exception)
            {
                // The previously loaded data stays shown when the claim cannot be fetched.
            }
            finally
            {
                IsBusy = false;
            }
        }


        public async Task RefreshData()
        {
            // Claim is assigned before filtering and is the full unfiltered claim; its property
            // raises no change notification.
            var claim = await ClaimService.GetClaimDetailExpenses(AppSettings.CurrentMove.MoveId, _claimId);
            Claim = claim;

            var expenses = Claim.Expenses.AsEnumerable();
            // A null filter shows every expense. After the first visit to the filter screen it
            // stays non-null, but null fields inside it filter nothing.
            if (_filterParameters != null)
            {
                expenses = ApplyFilters(expenses);
            }

            // A fresh collection on each refresh; the setter also signals both totals, which are
            // computed from it.
            Expenses = new ObservableCollection<ClaimExpenseReadonlyModelWrapper>(
                expenses.Select(e => new ClaimExpenseReadonlyModelWrapper(this, e)));
        }

        public string Title => TextSource.GetText("CLAIMS_ALLOWANCESEXPENSES");

        public ClaimReadonlyModel Claim { get; private set; }

        public ObservableCollection<ClaimExpenseReadonlyModelWrapper> Expenses
        {
            get => _expenses;
            set
            {
                _expenses = value;
                RaisePropertyChanged(() => Expenses);
                RaisePropertyChanged(() => TotalRequestedAmount);
                RaisePropertyChanged(() => TotalEligibleAmount);
            }
        }

        public string TotalRequestedAmountLabel => TextSource.GetText("_MOBILE_TOTALREQUESTEDAMOUNT");
        public string TotalEligibleAmountLabel => TextSource.GetText("_MOBILE_TOTALELIGIBLEAMOUNT");
        /// <summary>
        /// Totals cover only the filtered rows: two rows of 10.50 and 4.50 give 15.00, and no rows
        /// give 0.
        /// </summary>
        public decimal TotalRequestedAmount => Expenses.Select(s => s.Item.RequestedAmount).DefaultIfEmpty(0).Sum();
        public decimal TotalEligibleAmount => Expenses.Select(s => s.Item.EligibleAmount).DefaultIfEmpty(0).Sum();

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public async Task ViewComment(string comment)
        {
            var parameter = new ClaimCommentsParameter
            {
                IsReadOnly = true,
                Comment = comment
            };
            await Navigator.Navigate<ClaimCommentsViewModel, ClaimCommentsParameter>(parameter);
        }


        /// <summary>
        /// A row without an expense id opens nothing.
        /// </summary>
        public async Task ViewExpense(int? expenseId)
        {
            if (expenseId.HasValue)
            {
                var parameter = new ExpenseEditParameter
                {
                    ExpenseId = expenseId.Value
                };
                await Navigator.Navigate<ExpenseDetailViewModel, ExpenseEditParameter>(parameter);
            }
        }

        public IMvxAsyncCommand<ClaimExpenseReadonlyModelWrapper> ViewExpenseCommand => new MvxAsyncCommand<ClaimExpenseReadonlyModelWrapper>(async item =>
        {
            await ViewExpense(item.Item.ExpenseId);
        });


        /// <summary>
        /// Only stores the filter; the list is rebuilt on the next ViewAppearing, not here.
        /// </summary>
        async Task OnMessage(ClaimAllowancesExpensesFilterMessage message)
        {
            _filterParameters = message.Parameters;
            await CompletedTask;
        }


        /// <summary>
        /// The filters combine as AND. Funding SharedCars with subtype "Fuel" keeps only rows
        /// matching both, and subtype names must match exactly.
        /// </summary>
        IEnumerable<ClaimExpenseReadonlyModel> ApplyFilters(IEnumerable<ClaimExpenseReadonlyModel> expenses)
        {
            if (_filterParameters.Funding.HasValue)
            {
                expenses = expenses.Where(e => e.FundingEnvelope == _filterParameters.Funding);
            }
            if (!string.IsNullOrEmpty(_filterParameters.SubtypeName))
            {
                expenses = expenses.Where(e => e.ExpenseSubTypeName == _filterParameters.SubtypeName);
            }
            return expenses;
        }

        private IMvxCommand _filterCommand;

        public IMvxCommand FilterCommand => _filterCommand ?? (_filterCommand = new MvxCommand(() =>
        {
            // Claim is still null before the first load succeeds, and in that case the command
            // does nothing.
            if (Claim == null)
            {
                return;
            }
            if (_filterParameters == null)
            {
                // The first filter carries the claim's expense category so the filter screen loads
                // that category's subtypes.
                _filterParameters = new ClaimAllowancesExpensesFilterParameter
                {
                    ExpenseCategoryId = Claim.ExpenseCategoryId
                };
            }
            // Passes the stored instance itself, so the values the filter screen writes on submit
            // land in _filterParameters, as does the published message.
            Navigator.Navigate<ClaimAllowancesExpensesFilterViewModel, ClaimAllowancesExpensesFilterParameter>(_filterParameters);
        }));
    }
}
