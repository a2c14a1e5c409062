/*
 * Manages an editable, newest-first list of expense cards for a claim step. OnLoad adds one card
 * whose remove button is hidden, AddCommand adds more cards up to MaxNumberOfExpenses, and
 * RefreshExpenses replaces the list with supplied expenses. Each card's receipt, remove and height
 * events are wired when it enters the list and unwired when it is removed; ViewDestroy unwires the
 * remove and height events and disposes every card. OnNext validates every card and sets IsValid
 * before the base step runs. Prepare stores the flow parameter that later steps read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails
{
    public class BaseExpenseViewModel<TExpenseModel> : ClaimBaseViewModel, IDocumentPickerViewModel, IUploadReceipt,
        INotifyCardHeightChanged where TExpenseModel : ExpenseDetailsModel, new()
    {
        /// <summary>
        /// AddCommand stops adding once Count reaches this value. RefreshExpenses does not check
        /// it.
        /// </summary>
        public int MaxNumberOfExpenses { get; set; } = 40;

        /// <summary>
        /// Starts true and is not changed anywhere in this class.
        /// </summary>
        private bool _canAddMoreExpenses = true;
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

        #endregion

        public BaseExpenseViewModel()
        {
            // The check runs before each add: with the default of 40, the 40th card can be added,
            // and once Count is 40 the command does nothing.
            AddCommand = new MvxCommand(() =>
            {
                if (Expenses.Count < MaxNumberOfExpenses)
                {
                    AddExpense();
                }
            });
        }

        protected override Task OnLoad()
        {
            // Runs before base.OnLoad and goes through the virtual AddExpense, so subclass
            // overrides also apply to this first card.
            AddExpense(true);
            return base.OnLoad();
        }

        /// <summary>
        /// The remove and height handlers are unhooked before disposal. The receipt handler is not
        /// unhooked here.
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
            // A null collection gives false. An empty one gives true, because All over nothing is
            // true.
            IsValid = Expenses?.All(x => x.IsValid) ?? false;
            NextCommand?.RaiseCanExecuteChanged();
        }

        protected override Task OnNext()
        {
            // Validation runs first, so IsValid is current when base.OnNext runs.
            ValidateBaseExpenses();

            return base.OnNext();
        }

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
            // Created through the new() constraint, so the model must build its own receipt and
            // expense sub-models for the next lines to work.
            var expense = new TExpenseModel()
            {
                IsRemoveHidden = isRemoveHidden
            };

            expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
            expense.OnRemoveExpense += OnRemoveExpense;
            expense.OnHeightChanged += OnExpenseHeightChanged;
            expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
            expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;

            // Listeners are called before the card is in Expenses, so they cannot find it in the
            // list yet.
            ExpenseAdded?.Invoke(null, expense);
            // Inserted at index 0, so the newest card is at the top and the load-time card stays
            // at the bottom. Example: load gives [A], and one add gives [B, A].
            Expenses.Insert(0, expense);

            return expense;
        }

        protected void RefreshExpenses(IEnumerable<TExpenseModel> expenses)
        {
            // Null or empty input leaves the current cards untouched.
            if (expenses != null && expenses.Any())
            {
                // Clears the old cards without unhooking their events.
                Expenses.Clear();

                foreach (var expense in expenses)
                {
                    expense.IsRemoveHidden = false;
                    expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                    expense.ExpenseReceiptModel.ErrorMessage = string.Empty;
                    expense.OnRemoveExpense += OnRemoveExpense;
                    expense.OnHeightChanged += OnExpenseHeightChanged;
                    expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                    expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;
                    // Picks the location option whose Title equals the stored location text. With
                    // no match, FirstOrDefault passes null.
                    expense.ExpenseModel.LocationOptions.Select(
                        expense.ExpenseModel.LocationOptions.FirstOrDefault(loc =>
                            loc.Title == expense.ExpenseModel.ValidLocation.Location));

                    ExpenseAdded?.Invoke(null, expense);
                    Expenses.Add(expense);
                    // Repeated for every card, but the result is the same as setting them once.
                    _parameter.DraftState.ShowReceiptsRepo = false;
                    _parameter.DraftState.ShowDocumentsRepo = false;
                }

                // Keeps only the bottom card non-removable, which matches the layout OnLoad
                // produces.
                Expenses.Last().IsRemoveHidden = true;
            }
        }

        protected void OnRemoveExpense(object sender, EventArgs args)
        {
            // The cast result is used without a check, so a sender of another type throws at the
            // next line.
            var expense = sender as TExpenseModel;
            expense.ExpenseReceiptModel.AttachReceiptClicked -= ExpenseReceiptModel_AttachReceiptClicked;
            expense.OnRemoveExpense -= OnRemoveExpense;
            expense.OnHeightChanged -= OnExpenseHeightChanged;
            Expenses.Remove(expense);
        }

        protected void OnExpenseHeightChanged(object sender, EventArgs e)
        {
            OnCardHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stores the parameter without calling the base Prepare.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
        }
    }
}
