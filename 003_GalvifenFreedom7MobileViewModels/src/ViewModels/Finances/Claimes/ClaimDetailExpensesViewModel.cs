/*
 * Lists the expenses of one claim for the current move and lets the user open, add or delete them.
 * Prepare subscribes to ClaimExpenseMessage and reads the claim id and flags. When the current
 * move is set, OnCurrentMoveSettingInit calls RefreshData. RefreshData loads the claim through the
 * claim service, recomputes Total and rebuilds ExpenseList as wrappers that call back into this
 * view model. Deleting goes from a confirmation dialog to the service and then to a refresh, and
 * the back command publishes the claim's expenses before closing.
 */
#region references

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;

using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;

using Newtonsoft.Json;

using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimDetailExpensesViewModel : BaseViewModel<PageParameter>
	{
        /// <summary>
        /// Comes from AppSettings.CurrentClaimId in Prepare, not from the page parameter, and is
        /// reused by every refresh.
        /// </summary>
        private int _claimId;
        /// <summary>
        /// Kept as a field because the MvvmCross messenger drops a subscription once its token is
        /// no longer referenced.
        /// </summary>
        private MvxSubscriptionToken _tokenExpense;

        private IClaimService _claimService;
        private ObservableCollection<ClaimDetailExpensesViewModel.ExpenseListItemWrapper> _expenseList;
        private decimal _total;
		private IDialogService _dialogService;

        public ClaimModel Claim { get; private set; }

        public bool IsEditable { get; set; }

        public List<ExpenseInfo> Expenses { get; set; }

        /// <summary>
        /// The localized text is lowercased and then its first letter is raised, so "CLAIM
        /// EXPENSES" becomes "Claim expenses".
        /// </summary>
        public string Title => UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_EXPENSES"));

        public IClaimService ClaimService
        {
            get
            {
                // Resolved from the IoC container on first use and cached for the lifetime of this
                // view model.
                return _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());
            }
        }

        /// <summary>
        /// Runs before Initialize, so the flags below are set before any refresh builds rows that
        /// read them.
        /// </summary>
        public override void Prepare(PageParameter parameter)
        {
            //Messenger
            _tokenExpense = 
                Messenger.Subscribe<ClaimExpenseMessage>(
                    async message => await OnExpenseMessage(message));

            _claimId = AppSettings.CurrentClaimId;
            IsEditable = parameter.IsEditable;
            // Turns off opening an expense's detail and, through the CanDelete values, turning on
            // delete for rows.
            IsGrantAccountableCategory = parameter.BoolValue;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            cpk = AppSettings.CurrentMove;
            await RefreshData();
        }



        public async Task RefreshData()
        {
            try
            {
                // With no current move it returns early, leaving Claim, Total and ExpenseList as
                // they were.
                if (AppSettings.CurrentMove == null)
                    return;

                // Claim is replaced on every refresh. A failed call or a null result ends in the
                // catch below, which keeps the previous rows.
                Claim = await ClaimService.GetClaim(AppSettings.CurrentMove.MoveId, _claimId);

                if (Claim.Expenses != null)
                {
                    // Amounts of 12.50 and 7.50 give a Total of 20.00.
                    Total = Claim.Expenses.Sum(s => s.Amount);

                    // A new collection replaces the old one, so its setter notifies the view. A
                    // claim with null Expenses only resets Total to 0 and leaves ExpenseList
                    // unchanged.
                    ExpenseList = new ObservableCollection<ExpenseListItemWrapper>(
                        from exp in Claim.Expenses
                        select new ExpenseListItemWrapper(exp, this));
                    
                }
                else {
                    Total = 0;
                }
            }
            catch (Exception ex) {
                // The exception is logged and not rethrown, so commands and message handlers
                // calling this never see the failure.
                Services.Logger.Instance.Error(ex);
            }
        }

        public string UpperCaseFirstCharacter(string text)
        {
            // The whole string is lowered first so only its first character ends up capitalized.
            text = text.ToLower();
            // ^[a-z] matches only an ASCII letter at the very start, so text starting with a digit
            // or an accented letter stays fully lowercase.
            return Regex.Replace(text, "^[a-z]", m => m.Value.ToUpper());
        }

        public ObservableCollection<ExpenseListItemWrapper> ExpenseList
        {
            get { return _expenseList; }
            // Notifies only when the collection is swapped. Changes inside the collection are
            // reported by ObservableCollection itself.
            set { _expenseList = value; RaisePropertyChanged(() => ExpenseList); }
        }

        public IDialogService DialogService
        {
            get
            {
                return _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
            }
        }

        public decimal Total
        {
            get { return _total; }
            set { _total = value; RaisePropertyChanged(() => Total); }
        }

        public bool IsGrantAccountableCategory { get; set; }

        /// <summary>
        /// Refreshes after deleting so Total and the rows match the service's state. Failures are
        /// logged and the list stays as it was.
        /// </summary>
        private async Task Delete(int expenseId)
        {
            try
            {
                await ClaimService.DeleteExpense(AppSettings.CurrentMove.MoveId, expenseId);
                await RefreshData();
            }
            catch (Exception ex)
            {
                Services.Logger.Instance.Error(ex);
            }
        }

        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                // A new command instance is built on each read of the property.
                return new MvxAsyncCommand(async () =>
                {
                    // Publishing comes before Close so listeners get the expense list while this
                    // screen is still open. Nothing is published when no claim has been loaded.
                    if (Claim != null)
                    {
                        // Carries the claim's current expense list to the subscribers.
                        ClaimExpenseMessage claimExpenseMessage =
                            new ClaimExpenseMessage(this)
                            { Expenses = Claim.Expenses };

                        Messenger.Publish(claimExpenseMessage);
                    }

                    await Navigator.Close(this);

                });
            }
        }

        /// <summary>
        /// Delete runs only from the dialog's confirm callback. The confirm label is a fixed "Ok"
        /// while the other texts are localized.
        /// </summary>
        public void ConfirmDelete(int expenseId)
        {
            DialogService.ShowConfirmationDialog(
                TextSource.GetText("_MOBILE_DELETEEXPENSE"), 
                TextSource.GetText("_MOBILE_DELETEEXPENSECONFIRMMESSAGE"), 
                "Ok",
                TextSource.GetText("DOCUMENTUPLOAD_CANCELBTN"),
                async () => await Delete(expenseId));
               
        }

        /// <summary>
        /// A plain method despite its name: it navigates to the detail screen passing only the
        /// expense id.
        /// </summary>
        public void ShowExpenseDetailCommand(int expenseId)
        {
            var parameter = new ExpenseEditParameter() { ExpenseId = expenseId };
            Navigator.Navigate<ExpenseDetailViewModel, ExpenseEditParameter>(parameter);
        }

        public IMvxAsyncCommand EditCommand
        {
            get
            {
                return new MvxAsyncCommand(async () => {

                    // Set before the refresh because the rebuilt wrappers read IsEditable for
                    // CanDelete. Rows that already exist raise no change for it.
                    IsEditable = true;
                    await RefreshData();

                });
            }
        }

        public IMvxAsyncCommand AddExpenseCommand
        {
            get
            {
                return new MvxAsyncCommand(async () => {
                    // Opens the add screen with no parameter. New expenses reach this list through
                    // ClaimExpenseMessage or a later refresh.
                    await Navigator.Navigate<ClaimAddExpenseViewModel>();
                });
            }
        }

		/// <summary>
		/// Handles ClaimExpenseMessage from the subscription made in Prepare.
		/// </summary>
		private async Task OnExpenseMessage(ClaimExpenseMessage message) 
		{
			// When a claim is loaded, the incoming list replaces the claim's expenses
			// and the refresh then recomputes the total and rebuilds the rows.
			if (Claim != null)
				Claim.Expenses = message.Expenses;
			// Runs even without a loaded claim. In that case it simply loads the claim from the
			// service.
			await RefreshData();
		}

        #region helping class

        /// <summary>
        /// A flat row shape filled by MapClaimExpenseToExpenseInfo. Its commands act only when
        /// FieldType is Expenses and need Model to be set.
        /// </summary>
        public class ExpenseInfo
        {
            public int ExpenseId { get; set; }
            public string ExpenseName { get; set; }
            public string Subtype { get; set; }
            public string Merchant { get; set; }
            public decimal Amount { get; set; }
            public bool IsValid { get; set; }
            public bool CanDelete { get; set; }
            public ItemType FieldType { get; set; }
            public ClaimDetailExpensesViewModel Model { get; set; }
            public IMvxCommand DeleteClaimCommand
            {
                get
                {
                    return new MvxCommand(() => {
                        if (FieldType == ItemType.Expenses)
                        {
                            Model.ConfirmDelete(ExpenseId);
                        }
                    });
                }
            }
            public IMvxCommand ShowExpenseCommand
            {
                get
                {
                    return new MvxCommand(() => {
                        // Rows in a grant-accountable category never open the detail screen.
                        if (FieldType == ItemType.Expenses && !Model.IsGrantAccountableCategory)
                        {
                            Model.ShowExpenseDetailCommand(ExpenseId);
                        }
                    });
                }
            }
        }


        /// <summary>
        /// Wraps one ClaimExpenseModel for the list. Its texts and flags are computed on each read
        /// from the DTO and the owning view model, not stored.
        /// </summary>
        public class ExpenseListItemWrapper : MvxNotifyPropertyChanged
        {
            ClaimDetailExpensesViewModel _viewModel;
            private ClaimExpenseModel _dto;
            private IMvxCommand _removeExpenseCommand;
            private IMvxCommand _showExpenseCommand;

            public ExpenseListItemWrapper(ClaimExpenseModel dto, ClaimDetailExpensesViewModel viewModel)
            {
                _dto = dto;
                _viewModel = viewModel;


            }

            public IMvxLanguageBinder TextSource
            {
                get
                {
                    return _viewModel.TextSource;
                }
            }

            public string Subtype
            {
                // Builds "<localized label>: <subtype name>". The Merchant property follows the
                // same pattern.
                get { return TextSource.GetText("CLAIMS_COLSUBTYPE") + ": " + _dto.ExpenseSubTypeName; }
            }

            public string Merchant
            {
                get { return TextSource.GetText("CLAIMS_COLMERCHANT") + ": " + _dto.MerchantName; }
            }

            public bool CanDelete
            {
                // True only when the screen is editable and not in a grant-accountable category,
                // so editable plus non-grant gives true.
                get { return !_viewModel.IsGrantAccountableCategory && _viewModel.IsEditable; }

            }

            public ClaimExpenseModel Item
            {
                get { return _dto; }
            }

            public bool IsValid
            {
                get { return _dto.IsValid; }
            }

            public bool IsInvalid
            {
                get { return !_dto.IsValid; }
            }

            public IMvxCommand RemoveExpenseCommand
            {
                get
                {
                    // Created once per wrapper and reused on later reads, unlike the view model's
                    // commands.
                    return _removeExpenseCommand ??
                    (_removeExpenseCommand = new MvxCommand(() =>
                    {
                        // Requires ExpenseId to have a value; reading Value on a null one throws
                        // InvalidOperationException.
                        _viewModel.ConfirmDelete(_dto.ExpenseId.Value);
                    }));
                }
            }

            public IMvxCommand ShowExpenseCommand
            {
                get
                {
                    return _showExpenseCommand ??
                    (_showExpenseCommand = new MvxCommand(() =>
                    {
                        // This check is repeated on each execution, so a flag change takes effect
                        // without rebuilding the row.
                        if (!_viewModel.IsGrantAccountableCategory)
                        {
                            _viewModel.ShowExpenseDetailCommand(_dto.ExpenseId.Value);
                        }
                    }));
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// CanDelete is a snapshot taken when mapping, whereas the wrapper recomputes it on every
        /// read.
        /// </summary>
        private ExpenseInfo MapClaimExpenseToExpenseInfo(ClaimExpenseModel d)
        {
            return new ExpenseInfo
            {
                ExpenseId = d.ExpenseId.Value,
                ExpenseName = d.Name,
                Amount = d.Amount,
                IsValid = d.IsValid,
                CanDelete = IsEditable && !IsGrantAccountableCategory,
                FieldType = Utility.ItemType.Expenses,
                Merchant = $"{TextSource.GetText("CLAIMS_COLMERCHANT")}: {d.MerchantName}",
                Subtype = $"{TextSource.GetText("CLAIMS_COLSUBTYPE")}: {d.ExpenseSubTypeName}"

            };
        }

        /// <summary>
        /// Builds the same wrapper that RefreshData builds inline, tied to this view model.
        /// </summary>
        private ExpenseListItemWrapper MapExpenseToSGridItem(ClaimExpenseModel e)
        {
            return new ExpenseListItemWrapper(e, this);
        }
        #endregion
    }
}
