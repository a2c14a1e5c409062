/*
 * Lets the user pick expenses to add to the current claim. Initialize reads the claim id from app
 * settings, then loads the claim and every expense of its category. Only expenses not already on
 * the claim become sorted, selectable rows. Toggling a row updates the title and CanSave. Saving
 * appends the picked expenses to the claim's list, publishes that whole list in a
 * ClaimExpenseMessage and closes the view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Exceptions;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimAddExpenseViewModel : BaseViewModel
    {
        private int _claimId;
        private ClaimModel Claim;
        /// <summary>
        /// Holds the full category list from the service; save looks up the picked rows here by
        /// ExpenseId to get their original models.
        /// </summary>
        private List<ClaimExpenseModel> _allExpenses;


        private bool _canSave = false;
        private string _title;

        IClaimService _claimService;
        
        public List<ExpenseInfo> Items { get; set; }
        public bool CanSave { get { return _canSave; } set { _canSave = value; RaisePropertyChanged(nameof(CanSave)); } }
        public string Title { get { return _title; } set { _title = value; RaisePropertyChanged(nameof(Title)); } }
        /// <summary>
        /// Resolved from the IoC container on first access and cached in the field.
        /// </summary>
        public IClaimService ClaimService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());
        
        
        public override async Task Initialize()
        {
            // The id must be set before RefreshData, which uses it to fetch the claim.
            _claimId = AppSettings.CurrentClaimId;
            await RefreshData();
        }

        public async Task RefreshData()
        {
            var moveId = AppSettings.CurrentMove.MoveId;

            Claim = await ClaimService.GetClaim(moveId, _claimId);
            _allExpenses = await ClaimService.GetExpenseByCategory(moveId, Claim.ExpenseCategoryId);

            // With no expenses on the claim the filter is skipped, since IsNotInClaim would
            // dereference a null Expenses list. For example, category expenses 1, 2 and 3 with a
            // claim holding 2 give 1 and 3.
            var curExpenses = Claim.Expenses == null || Claim.Expenses.Count == 0 ? _allExpenses : _allExpenses.Where(e => IsNotInClaim(e)).ToList();

            // A null service result becomes an empty list; rows are sorted by ExpenseName.
            Items = (curExpenses ?? new List<ClaimExpenseModel>()).Select(d => CreateExpenseInfo(d)).OrderBy(s => s.ExpenseName).ToList();
            RaisePropertyChanged(nameof(Items));
        }

        public void AddExpense(ExpenseInfo expense)
        {
            // Toggles, so a second tap deselects. With two rows selected the title becomes "2"
            // followed by the SUPPLIER_SELECTED text; with none it falls back to CLAIMS_ADDEXPENSE
            // and saving is disabled.
            expense.IsSelected = !expense.IsSelected;
            var count = Items.Where(s => s.IsSelected).Count();
            Title = count > 0 ? $"{count} {TextSource.GetText("SUPPLIER_SELECTED")}" : TextSource.GetText("CLAIMS_ADDEXPENSE");
            CanSave = count > 0;
        }


        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxCommand SaveBtnClickCommand => new MvxAsyncCommand(async () =>
        {
            foreach (var expense in Items.Where(s => s.IsSelected))
            {
                if (Claim.Expenses == null)
                {
                    Claim.Expenses = new List<ClaimExpenseModel>();
                }
                // Adds to the loaded claim model itself, so the published list holds the earlier
                // expenses plus the new ones.
                Claim.Expenses.Add(_allExpenses.Where(s => s.ExpenseId == expense.ExpenseId).First());
            }
            
            var msg = new ClaimExpenseMessage(this)
            {
                Expenses = Claim.Expenses
            };
            Messenger.Publish(msg);
            
            await Navigator.Close(this);
        });

        public IMvxCommand<ExpenseInfo> SelectCommandItem => new MvxCommand<ExpenseInfo>((ExpenseInfo item) => AddExpense(item));

        public class ExpenseInfo : MvxNotifyPropertyChanged
        {
            private bool _isSelected;
            private IMvxCommand _selectCommand;

            public int ExpenseId { get; set; }
            public string ExpenseName { get; set; }
            public string Subtype { get; set; }
            public string Merchant { get; set; }
            public decimal Amount { get; set; }
            public bool IsSelected { get { return _isSelected; } set { _isSelected = value; RaisePropertyChanged(nameof(IsSelected)); } }
            public bool IsNotSelected => !IsSelected;
            /// <summary>
            /// Formats Amount with the current culture's currency format; needs ViewModel set, as
            /// CreateExpenseInfo does.
            /// </summary>
            public string AmountInfo => ViewModel.TextSource.GetText("EXPENSES_TOTALAMOUNT") + ": " + Amount.ToString("C");

            public ClaimAddExpenseViewModel ViewModel { get; set; }

            /// <summary>
            /// Created once per row and cached, unlike SelectCommandItem, which builds a new
            /// command on every read.
            /// </summary>
            public IMvxCommand SelectCommand => _selectCommand ?? (_selectCommand = new MvxCommand(() => ViewModel.AddExpense(this)));
        }

        private bool IsNotInClaim(ClaimExpenseModel e)
        {
            return Claim.Expenses.FirstOrDefault(ex => ex.ExpenseId == e.ExpenseId) == null;
        }

        /// <summary>
        /// ExpenseId.Value throws InvalidOperationException when the model has no id; merchant and
        /// subtype get localized column labels as prefixes.
        /// </summary>
        private ExpenseInfo CreateExpenseInfo(ClaimExpenseModel d)
        {
            return new ExpenseInfo
            {
                ExpenseId = d.ExpenseId.Value,
                ExpenseName = d.Name,
                Amount = d.Amount,
                Merchant = $"{TextSource.GetText("CLAIMS_COLMERCHANT")}: {d.MerchantName}",
                Subtype = $"{TextSource.GetText("CLAIMS_COLSUBTYPE")}: {d.ExpenseSubTypeName}",
                IsSelected = false,
                ViewModel = this
            };
        }
    }
}
