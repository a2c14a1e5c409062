/*
 * Lets the user enter one or more private lodging expense cards and stores them in the claim draft
 * as PrivateLodging expenses. Prepare keeps the flow parameter. OnLoad adds a first blank card,
 * and OnRefresh replaces the cards with any lodging expenses already in the draft. Each card's
 * remove, height and date events come back here: the handler drops the card, passes the height
 * change on through OnCardHeightChanged, or validates the card once both dates are set.
 * UpdateDraft, OnNext and OnBack each turn the cards into ExpenseDetailsModel entries and hand
 * them to the draft.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging
{
    public class PrivateLodgingViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// Starts as true and is exposed through CanAddMoreExpenses; nothing in this class changes
        /// it.
        /// </summary>
        private bool _canAddMoreExpenses = true;
        /// <summary>
        /// Public delegate field, raised with this view model as sender whenever any card reports
        /// that its height changed.
        /// </summary>
        public EventHandler OnCardHeightChanged;

        public IMvxCommand AddCommand { get; private set; }

        /// <summary>
        /// AddCommand adds a card whose remove button is shown, unlike the first card added by
        /// OnLoad.
        /// </summary>
        public PrivateLodgingViewModel()
        {
            AddCommand = new MvxCommand(() =>
            {
                AddExpense(false);
            });
        }

        public bool CanAddMoreExpenses
        {
            get { return _canAddMoreExpenses; }
            set { SetProperty(ref _canAddMoreExpenses, value); }
        }

        public MvxObservableCollection<LodgingExpenseModel> Expenses { get; set; } = new MvxObservableCollection<LodgingExpenseModel>();

        /// <summary>
        /// The first card is added with its remove button hidden before the base load runs.
        /// </summary>
        protected override Task OnLoad()
        {
            Title = TextSource.GetText("CLAIMS_PRIVATELODGING");
            AddExpense(true);
            return base.OnLoad();
        }

        /// <summary>
        /// Detaches this view model's remove and height handlers from every card, then disposes the
        /// card.
        /// </summary>
        public override void ViewDestroy()
        {
            foreach (var expense in this.Expenses)
            {
                expense.OnRemoveExpense -= OnRemoveExpense;
                expense.OnExpenseHeightChanged -= OnExpenseHeightChanged;
                expense.Dispose();
            }

            base.ViewDestroy();
        }

        /// <summary>
        /// An empty card list counts as valid, because All returns true on no items; a null list
        /// gives false. NextCommand is then told to query its can-execute state again.
        /// </summary>
        void IsValid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsValid = this.Expenses?.All(x => x.IsValid) ?? false;
            NextCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Validates every card with an empty argument before combining the results. For example,
        /// three cards where one fails give IsValid false.
        /// </summary>
        private void ValidateLodgingExpenses()
        {
            foreach (var expense in this.Expenses)
            {
                expense.ValidateLodgingExpense("");
            }
            IsValid = Expenses.All(x => x.IsValid);
        }

        /// <summary>
        /// Inserting at index 0 puts the newest card at the top, so the first card added ends up
        /// last in the list.
        /// </summary>
        private void AddExpense(bool isRemoveHidden = false)
        {
            var expense = new LodgingExpenseModel
            {
                IsRemoveHidden = isRemoveHidden,
                Description = TextSource.GetText("CLAIMS_EXPENSEDETAILSSUBTITLE")
            };
            expense.OnRemoveExpense += OnRemoveExpense;
            expense.OnExpenseHeightChanged += OnExpenseHeightChanged;
            expense.ValidDateRange.DateChanged += ValidDateRange_DateChanged;
            Expenses.Insert(0, expense);
        }

        /// <summary>
        /// A sender that is not a LodgingExpenseModel casts to null, and nothing is removed.
        /// </summary>
        public void OnRemoveExpense(object sender, EventArgs args)
        {
            var expense = sender as LodgingExpenseModel;
            Expenses?.Remove(expense);
        }

        public void OnExpenseHeightChanged(object sender, EventArgs e)
        {
            this.OnCardHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// OnRefresh, UpdateDraft, OnNext and OnBack all read the draft through this stored
        /// parameter, so Prepare must run before them.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// When the draft holds lodging expenses, the cards are cleared and rebuilt in draft order,
        /// appended rather than inserted. If the draft holds none, the current cards, such as the
        /// blank one from OnLoad, stay as they are.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
                return base.OnRefresh();

            var expenses = _parameter?.DraftState?.GetExpenses(Web.Finance1Models.ExpenseType.PrivateLodging);
            if (expenses != null && expenses.Any())
            {
                Expenses.Clear();
                foreach (var expense in expenses)
                {
                    var exp = new LodgingExpenseModel();
                    exp.ValidDateRange = expense.ExpenseModel.ValidDateRange;
                    exp.DurationOfStay = expense.ExpenseModel.Quantity;
                    exp.TotalAllowance = expense.ExpenseModel.ValidAmount.Amount;
                    exp.Description = TextSource.GetText("CLAIMS_EXPENSEDETAILSSUBTITLE");

                    // Every rebuilt card starts with its remove button shown; the step after the
                    // loop hides it on the last card only.
                    exp.IsRemoveHidden = false;
                
                    exp.OnRemoveExpense += OnRemoveExpense;
                    exp.OnExpenseHeightChanged += OnExpenseHeightChanged;
                    exp.ValidDateRange.DateChanged += ValidDateRange_DateChanged;
                    exp.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_EXPENSEDETAILSARRIVAL");
                    exp.ValidDateRange.EndTitle = TextSource.GetText("CLAIMS_EXPENSEDETAILSDEPARTURE");

                    // A card with either date missing is not validated here.
                    if (exp.ValidDateRange.StartDate.HasValue && exp.ValidDateRange.EndDate.HasValue)
                    {
                        exp.ValidateLodgingExpense("");
                    }

                    Expenses.Add(exp);
                }
            }

            // Whether the cards were rebuilt or kept, only the last card's remove button is
            // hidden. For example, with two draft expenses the second card gets IsRemoveHidden
            // true.
            if (Expenses?.Any() == true)
                Expenses.Last().IsRemoveHidden = true;

            return base.OnRefresh();
        }

        /// <summary>
        /// The card is matched by reference against the date range that raised the event. It is
        /// validated only when both its start and end dates are set.
        /// </summary>
        private void ValidDateRange_DateChanged(object sender, EventArgs e)
        {
            foreach (var expense in this.Expenses)
            {
                if (expense.ValidDateRange == sender)
                {
                    if (expense.ValidDateRange.StartDate.HasValue && expense.ValidDateRange.EndDate.HasValue)
                    {
                        expense.ValidateLodgingExpense("");
                    }
                }
            }
        }


        /// <summary>
        /// Each card is mapped as follows: the date range is copied, the duration becomes Quantity
        /// and the allowance becomes ValidAmount.Amount. The list is written with NextStep and
        /// without validating first.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            var expenses = new List<ExpenseDetailsModel>();

            foreach (var expense in this.Expenses)
            {
                var exp = new ExpenseDetailsModel();
                exp.ExpenseModel.ValidDateRange = expense.ValidDateRange;
                exp.ExpenseModel.Quantity = expense.DurationOfStay;
                exp.ExpenseModel.ValidAmount.Amount = expense.TotalAllowance;
                // The lodging location is copied only when the draft is a travel draft; otherwise
                // it is left untouched.
                if (_parameter?.DraftState is DraftStates.TravelDraftState)
                    exp.ExpenseModel.ValidLocation.Location = (_parameter.DraftState as DraftStates.TravelDraftState).LodgingLocation;
                expenses.Add(exp);
            }

            _parameter.DraftState.UpdateExpenses(expenses, Web.Finance1Models.ExpenseType.PrivateLodging, _pageNodeManager.NextStep, true);
        }

        /// <summary>
        /// Invalid cards stop the method before anything is saved, and the finally block still
        /// clears IsBusy. Valid cards are written with NextStep, saved, and then used to move
        /// forward.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                ValidateLodgingExpenses();
                if (!IsValid)
                    return;

                var expenses = new List<ExpenseDetailsModel>();

                foreach (var expense in this.Expenses)
                {
                    var exp = new ExpenseDetailsModel();
                    exp.ExpenseModel.ValidDateRange = expense.ValidDateRange;
                    exp.ExpenseModel.Quantity = expense.DurationOfStay;
                    exp.ExpenseModel.ValidAmount.Amount = expense.TotalAllowance;
                    if (_parameter?.DraftState is DraftStates.TravelDraftState)
                        exp.ExpenseModel.ValidLocation.Location = (_parameter.DraftState as DraftStates.TravelDraftState).LodgingLocation;
                    expenses.Add(exp);
                }

                _parameter.DraftState.UpdateExpenses(expenses, Web.Finance1Models.ExpenseType.PrivateLodging, _pageNodeManager.NextStep, true);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back writes the cards with PreviousStep and saves them without validating, so
        /// incomplete cards are kept in the draft.
        /// </summary>
        protected override async Task OnBack()
        {
            var expenses = new List<ExpenseDetailsModel>();

            foreach (var expense in this.Expenses)
            {
                var exp = new ExpenseDetailsModel();
                exp.ExpenseModel.ValidDateRange = expense.ValidDateRange;
                exp.ExpenseModel.Quantity = expense.DurationOfStay;
                exp.ExpenseModel.ValidAmount.Amount = expense.TotalAllowance;
                if (_parameter?.DraftState is DraftStates.TravelDraftState)
                    exp.ExpenseModel.ValidLocation.Location = (_parameter.DraftState as DraftStates.TravelDraftState).LodgingLocation;
                expenses.Add(exp);
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(expenses, Web.Finance1Models.ExpenseType.PrivateLodging, _pageNodeManager.PreviousStep, true);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
