/*
 * Shows budget totals for the current move, filtered by the MyBudgetFilterParameter passed to
 * Prepare. Initialize starts app-settings monitoring, and OnCurrentMoveSettingInit takes the
 * current move and calls RefreshData. RefreshData runs three service queries in parallel and fills
 * ItemList with funding rows if any came back. Otherwise it uses relocation card rows built from
 * the totals and category names, and if both are empty it shows a single "no record" row. Views
 * choose each row's layout from its PropertyType.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class MyBudgetInfoViewModel : BaseViewModel<MyBudgetFilterParameter>
    {
        private List<Item> _lst;
        private MyBudgetFilterParameter _parameter;
        private Services.DTO.MoveChooser.MoveChooserItem _currentMove;

        public string Title { get; set; }
        private bool _isFunding;

        public List<Item> ItemList
        {
            get => _lst;
            set
            {
                _lst = value;
                RaisePropertyChanged(() => this.ItemList);
            }
        }

        private IBudgetService _budgetService;
        public IBudgetService BudgetService => _budgetService ?? (_budgetService = Mvx.IoCProvider.Resolve<IBudgetService>());

        private IExpenseService _expenseService;
        public IExpenseService ExpenseService => _expenseService ?? (_expenseService = Mvx.IoCProvider.Resolve<IExpenseService>());

        public override void Prepare(MyBudgetFilterParameter parameter)
        {
            // A null parameter is replaced here, so RefreshData can read ExpenseCategoryId and
            // Funding without a null check.
            _parameter = parameter ?? new MyBudgetFilterParameter();
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            // RefreshData reads _currentMove, so it must be assigned before the call.
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }

        public override async Task Initialize()
        {
            await this.MonitorAppSettings(true);
        }

        public async Task RefreshData()
        {

            // The tasks are created cold and started below, and each blocks on its service call
            // inside a thread pool task. A null Funding is passed as the enum's default value
            // through GetValueOrDefault.
            var totalTasks = new Task<List<Services.DTO.Finance.Budget.TotalDetailModel>>(() =>
                                this.BudgetService.GetTotal(_currentMove.MoveId, _parameter.ExpenseCategoryId,
                                                            _parameter.Funding.GetValueOrDefault())
                                .Result) { };

            var fundingTasks = new Task<List<Services.DTO.Finance.Budget.FundingDetailModel>>(() =>
                                this.BudgetService.GetFundingTotals(_currentMove.MoveId, _parameter.ExpenseCategoryId,
                                                                _parameter.Funding.GetValueOrDefault())
                                .Result) { };

            var expenses = new Task<List<Services.DTO.Finance.Expenses.ExpenseCategoryModel>>(() =>
                   ExpenseService.GetExpenseCategories(_currentMove.MoveId).Result) { };

            //Parallel
            totalTasks.Start();
            fundingTasks.Start();
            expenses.Start();
            // Waits for all three queries; ConfigureAwait(true) resumes on the captured context
            // before ItemList is set. An exception from any task surfaces here, and the awaits
            // that follow only read results of tasks that have already completed.
            await Task.WhenAll(totalTasks, fundingTasks, expenses).ConfigureAwait(true);

            var totals = await totalTasks;
            var fundings = await fundingTasks;
            var expense = await expenses;

            this.Title = TextSource.GetText("EXPENSE_MYBUDGET");
            // Funding rows take precedence: totals are shown only when the funding list is empty,
            // and if both are empty a single info row is shown.
            if (fundings.Count > 0 || totals.Count > 0)
            {
                var lst = new List<Item>();

                if (fundings.Count > 0)
                    lst.AddRange(this.CreateFundingItems(fundings));

                else if (totals.Count > 0)
                    lst.AddRange(this.CreateTotalItems(totals, expense));
                this.ItemList = lst;
            }
            else
                this.ItemList = this.CreateInfoItem(TextSource.GetText("MYBUDGET_NORECORD"));
        }

        /// <summary>
        /// A new command is built on each read of the property.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        /// <summary>
        /// Returns a single ETotal row that carries the message as its Title.
        /// </summary>
        public List<Item> CreateInfoItem(string text)
        {
            var it = new List<Item>();
            it.Add(new Item
            {
                ItemType = PropertyType.ETotal,
                Title = text
            });
            return it;
        }

        /// <summary>
        /// Produces a heading row, then a column-title row whose Text and Date hold captions, then
        /// one ReloCard row per total.
        /// </summary>
        public List<Item> CreateTotalItems(List<Services.DTO.Finance.Budget.TotalDetailModel> total, List<Services.DTO.Finance.Expenses.ExpenseCategoryModel> expenses)
        {
            var lst = new List<Item>();
            lst.Add(new Item
            {
                ItemType = PropertyType.ETotal,
                Title = TextSource.GetText("MYBUDGET_RELOCARDSUMDLG")
            });

            lst.Add(new Item
            {
                ItemType = PropertyType.ReloCardTitle,
                Title = "",
                Text = TextSource.GetText("MYBUDGET_LOADEDAMT"),
                Date = TextSource.GetText("MYBUDGET_LOADEDDATE")
            });

            foreach (var t in total)
            {
                // The category name comes from the entry with the matching ExpenseCategoryId; with
                // no match, Title is null.
                var temp = expenses.Where((s) => { return s.ExpenseCategoryId == t.ExpenseCategoryId; }).FirstOrDefault()?.Name;

                // Amounts use "$#,#0.00", so 1234.5 shows as "$1,234.50"; dates use day/month/year
                // with a trailing space.
                lst.Add(
                    new Item()
                    {
                        ItemType = PropertyType.ReloCard,
                        Title = temp,
                        Text = (t.Amount).ToString("$#,#0.00"),
                        Date = string.Format("{0:dd/MM/yyyy }" , t.Date)
                    }
                );
            }
            return lst;
        }

        public List<Item> CreateFundingItems(List<Services.DTO.Finance.Budget.FundingDetailModel> funding)
        {
            var lst = new List<Item>();
            // Running sum of Spent for the closing Total row; for example, 100 and 250.5 give
            // "$350.50".
            decimal subTotal = 0;
            foreach (var f in funding)
            {
                lst.Add(
                    new Item()
                    {
                        ItemType = PropertyType.Funding,
                        Title = f.Name,
                        Text = (f.Spent).ToString("$#,#0.00"),

                    }
                );
                subTotal += f.Spent;
            }
            // The label reads Custom only when the filter is FundingEnvelopeType.Custom; any other
            // value, including null, gets the personalized label.
            lst.Add(new Item { ItemType = PropertyType.Total, Title = _parameter.Funding == FundingEnvelopeType.Custom ? TextSource.GetText("_MOBILE_TOTALCUSTOM") : TextSource.GetText("_MOBILE_TOTALPERSONALIZED"), Text = (subTotal).ToString("$#,#0.00") });

            return lst;
        }

        /// <summary>
        /// Row kinds that the view uses to choose a layout.
        /// </summary>
        public enum PropertyType { Funding, Total, ReloCard, ETotal, CTotal, ReloCardTitle }

        /// <summary>
        /// Plain row data: its auto-properties raise no change notifications, so updates reach the
        /// view by replacing the whole list through ItemList.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public PropertyType ItemType
            {
                get;
                set;
            }

            public string Title
            {
                get;
                set;
            }

            public string Text
            {
                get;
                set;
            }

            public string Date
            {
                get;
                set;
            }
        }
    }
}
