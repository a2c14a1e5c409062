/*
 * Shows one expense category of the current move's budget: its name, the budget items as wrapped
 * models and as display rows, and estimate and actual totals. Prepare stores the navigation
 * filter, appearing on screen starts app-settings monitoring, and OnCurrentMoveSettingInit records
 * the current move and then loads data. The filter and the move must therefore be set before
 * RefreshData runs. RefreshData fetches all categories for the move, picks the one matching the
 * filter's category id, and fills Title, Budgets, the totals and BudgetList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class MyBudgetExpenseCategoryViewModel : BaseViewModel<MyBudgetFilterParameter>
    {
        /// <summary>
        /// Never null after Prepare, which substitutes an empty filter (no category id, no
        /// envelope) when none is passed.
        /// </summary>
        private MyBudgetFilterParameter _parameter;
        private MoveChooserItem _currentMove;
        private string _title;
        private List<Item> _lst;
        private List<MyBudgetItemModelWrapper> _budgets;
        private decimal _totalEstimate;
        private decimal _totalActual;
        private IBudgetService _budgetService;
        private IExpenseService _expenseService;

        public string SubTotalEstimateTitle => TextSource.GetText("_MOBILE_SUBTOTALESTIMATE");

        public string SubTotalActualTitle => TextSource.GetText("_MOBILE_SUBTOTALACTUAL");

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public List<Item> BudgetList
        {
            get => _lst;
            set
            {
                _lst = value;
                RaisePropertyChanged(() => BudgetList);
            }
        }

        public List<MyBudgetItemModelWrapper> Budgets
        {
            get => _budgets;
            set
            {
                _budgets = value;
                RaisePropertyChanged(() => Budgets);
            }
        }

        public decimal TotalEstimate
        {
            get => _totalEstimate;
            set
            {
                _totalEstimate = value;
                RaisePropertyChanged(()=>TotalEstimate);
            }
        }

        public decimal TotalActual
        {
            get => _totalActual;
            set
            {
                _totalActual = value;
                RaisePropertyChanged(()=>TotalActual);
            }
        }

        public IBudgetService BudgetService => _budgetService ??= Mvx.IoCProvider.Resolve<IBudgetService>();

        public IExpenseService ExpenseService => _expenseService ??= Mvx.IoCProvider.Resolve<IExpenseService>();

        /// <summary>
        /// Builds a new command on each get; running it closes this screen.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() =>
        {
            return Navigator.Close(this);
        });

        public override void Prepare(MyBudgetFilterParameter parameter)
        {
            _parameter = parameter ?? new MyBudgetFilterParameter();
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // Stored before the refresh because RefreshData reads its MoveId.
            _currentMove = AppSettings.CurrentMove;
            await RefreshData();
        }

        public async override void ViewAppearing()
        {
            base.ViewAppearing();
            await MonitorAppSettings(true);
        }

        public async Task RefreshData()
        {
            var categories = await BudgetService.GetMyBudgets(_currentMove.MoveId);
            // Takes the first category whose id equals the filter's. An empty filter has a null
            // id, so it matches only a category whose id is null.
            var item = categories.Find(c => c.ExpenseCategoryId == _parameter.ExpenseCategoryId);
            if (item != null)
            {
                Title = item.ExpenseCategoryName;
            }
            else
            {
                // With no match, the screen keeps whatever Title, lists and totals it already had.
                return;
            }

            // Budgets holds only the requested envelope (every item when none is), while the totals
            // and BudgetList below use every item in the category.
            Budgets = item.Items.Where(s => _parameter.Funding == null || s.FundingEnvelope == _parameter.Funding).Select(s => new MyBudgetItemModelWrapper(s,this)).ToList();

            // These are decimal sums, so cents add without binary rounding error. An empty Items
            // list gives 0.
            TotalActual = item.Items.Sum(b => b.Actual);
            TotalEstimate = item.Items.Sum(b => b.Estimate);

            // Set last. Its rows and subtotal row are computed again from item rather than taken
            // from the totals above.
            BudgetList = CreateItems(item);
        }

        /// <summary>
        /// Produces one row per budget item in Items order, then a final row with IsTotal true that
        /// holds the summed estimate and actual. Amounts use custom formats with up to two
        /// decimals, so 1234.5 shows as "$ 1,234.5" and 1234.567 as "$ 1,234.57", with separators
        /// from the current culture.
        /// </summary>
        private List<Item> CreateItems(MyBudgetModel budget)
        {
            var result = new List<Item>();
            var totalEstimate = default(decimal);
            var totalActual = default(decimal);
            foreach (var expense in budget.Items)
            {
                result.Add(new Item
                {
                    IsTotal = false,
                    ExpenseCategory = expense.ExpenseSubTypeName,
                    FundingName = TextSource.GetText("MYBUDGET_FUNDING"),
                    FundingValue = GetLocalizedValue(expense.FundingEnvelope.ToString()),
                    EstimateName = TextSource.GetText("MYBUDGET_ESTIMATE"),
                    EstimateValue = expense.Estimate.ToString("$ #,0.##"),
                    ActualName = TextSource.GetText("MYBUDGET_ACTUAL"),
                    ActualValue = expense.Actual.ToString("$ #,0.##")
                });
                totalEstimate += expense.Estimate;
                totalActual += expense.Actual;
            }
            result.Add(new Item
            {
                IsTotal = true,
                EstimateName = TextSource.GetText("_MOBILE_SUBTOTALESTIMATE"),
                EstimateValue = totalEstimate.ToString("$ #,#.##"),
                ActualName = TextSource.GetText("_MOBILE_SUBTOTALACTUAL"),
                ActualValue = totalActual.ToString("$ #,0.##")
            });
            return result;
        }

        /// <summary>
        /// Maps the envelope names Core, Custom and Personalized to localized labels. Any other
        /// text is returned unchanged, so other envelope values show their raw name.
        /// </summary>
        private string GetLocalizedValue(string text)
        {
            switch (text)
            {
                case "Core":
                    return TextSource.GetText("MYBUDGET_CORE");
                case "Custom":
                    return TextSource.GetText("MYBUDGET_CUSTOM");
                case "Personalized":
                    return TextSource.GetText("MYBUDGET_PERSONALIZED");
                default:
                    return text;
            }
        }
        
        /// <summary>
        /// One display row. On the subtotal row (IsTotal true), ExpenseCategory, FundingName and
        /// FundingValue stay null.
        /// </summary>
        public class Item
        {
            public string ExpenseCategory { get; set; }
            public string FundingName { get; set; }
            public string FundingValue { get; set; }
            public string EstimateName { get; set; }
            public string EstimateValue { get; set; }
            public string ActualName { get; set; }
            public string ActualValue { get; set; }
            public bool IsTotal { get; set; }
        }
    }
}
