/*
 * Variant of the expense-list manager for HP expense models. It wires each card's receipt, remove
 * and height events and validates all cards before the base OnNext, like BaseExpenseViewModel, but
 * it sets no count limit, copies no date titles, and refreshes cards with less preparation. OnLoad
 * adds one non-removable card, new cards go on top, and RefreshExpenses keeps the supplied order
 * and hides removal only on the last card.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails
{
    public class HPBaseExpenseViewModel<TExpenseModel> : ClaimBaseViewModel, IDocumentPickerViewModel, IUploadReceipt,
        INotifyCardHeightChanged where TExpenseModel : HPExpenseDetailsModel, new()
    {
#pragma warning disable IDE1006 // Naming Styles

        public event EventHandler<TExpenseModel> ExpenseAdded;
        public event EventHandler OnCardHeightChanged;

        #region Public

        public virtual MvxObservableCollection<TExpenseModel> Expenses { get; set; } =
            new MvxObservableCollection<TExpenseModel>();

        public IMvxCommand AddCommand { get; private set; }

        public virtual string StartDateTitle
        {
            get { return TextSource.GetText("TEXT_START_DATE"); }
        }

        public virtual string EndDateTitle
        {
            get { return TextSource.GetText("END_DATE_LABEL"); }
        }

        public virtual string LocationTitle
        {
            get { return TextSource.GetText("CLAIMS_LOCATIONTITLE"); }
        }

        public bool CanAddMoreExpenses
        {
            get { return _canAddMoreExpenses; }
            set
            {
                SetProperty(ref _canAddMoreExpenses, value);
            }
        }

        public HPBaseExpenseViewModel()
        {
            // No upper bound: every execution adds a card.
            AddCommand = new MvxCommand(() =>
            {
                AddExpense();
            });
        }

        protected override Task OnLoad()
        {
            // Uses the virtual AddExpense, so an overriding subclass also decorates this first
            // card.
            AddExpense(true);
            return base.OnLoad();
        }

        /// <summary>
        /// Unhooks the remove and height handlers and disposes each card. The receipt handler stays
        /// attached.
        /// </summary>
        public override void ViewDestroy()
        {
            foreach (var expense in Expenses)
            {
                expense.OnRemoveExpense -= OnRemoveExpense;
                expense.OnHeightChanged -= OnExpenseHeightChanged;
                expense.Dispose();
            }

            base.ViewDestroy();
        }

        private void IsValid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Sets false when Expenses is null and true when it is empty, then lets NextCommand
            // re-query whether it can run.
            IsValid = Expenses?.All(x => x.IsValid) ?? false;
            NextCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Defaults to false and is only changed through the CanAddMoreExpenses setter.
        /// </summary>
        private bool _canAddMoreExpenses;

        protected override Task OnNext()
        {
            // Cards are validated before base.OnNext so IsValid is current when the base runs.
            ValidateBaseExpenses();

            return base.OnNext();
        }

        #endregion

        private void ValidateBaseExpenses()
        {
            foreach (var expense in Expenses)
            {
                expense.ValidateExpenseDetails();
            }

            IsValid = Expenses.All(x => x.IsValid);
        }

        protected virtual TExpenseModel AddExpense(bool isRemoveHidden = false)
        {
            var expense = new TExpenseModel()
            {
                IsRemoveHidden = isRemoveHidden
            };

            expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
            expense.OnRemoveExpense += OnRemoveExpense;
            expense.OnHeightChanged += OnExpenseHeightChanged;
            // Unlike BaseExpenseViewModel, the card is inserted before ExpenseAdded fires, so
            // listeners already find it at index 0.
            Expenses.Insert(0, expense);
            ExpenseAdded?.Invoke(null, expense);

            return expense;
        }

        /// <summary>
        /// Null or empty input keeps the current list. Otherwise the list is rebuilt in input
        /// order, and receipt errors, titles and locations are left as they are.
        /// </summary>
        protected void RefreshExpenses(IEnumerable<TExpenseModel> expenses)
        {
            if (expenses != null && expenses.Any())
            {
                Expenses.Clear();

                foreach (var expense in expenses)
                {
                    expense.IsRemoveHidden = false;
                    expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                    expense.OnRemoveExpense += OnRemoveExpense;
                    expense.OnHeightChanged += OnExpenseHeightChanged;
                    Expenses.Add(expense);
                }

                // Only the last card loses its remove button. Example: input [X, Y] gives X
                // removable and Y not.
                Expenses.Last().IsRemoveHidden = true;
            }
        }

        protected void OnRemoveExpense(object sender, EventArgs args)
        {
            // The sender is cast without a check and used at once.
            var expense = sender as TExpenseModel;
            expense.ExpenseReceiptModel.AttachReceiptClicked -= ExpenseReceiptModel_AttachReceiptClicked;
            expense.OnRemoveExpense -= OnRemoveExpense;
            expense.OnHeightChanged -= OnExpenseHeightChanged;
            Expenses.Remove(expense);
        }

        protected void OnExpenseHeightChanged(object sender, EventArgs e)
        {
            // Re-raised with this view model as sender, so a listener sees one event source
            // whichever card changed height.
            OnCardHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            // Keeps the flow parameter for later navigation and does not call the base Prepare.
            _parameter = parameter;
        }
    }
}
