/*
 * Shows one of two detail lists for the current move's advances: a per-category budget estimate
 * breakdown or the relocation card load history. Prepare reads which list to show from the
 * navigation parameter and sets the title. When the current move setting is initialised,
 * RefreshData fetches advance info and budgets for that move, and CreateItems turns them into flat
 * Item rows, each pairing a CellType with a display payload. The chosen type, the fetched data and
 * Items are shared fields, so Prepare must run before the data arrives for the right list to be
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceRemainingEstimateDetailViewModel : BaseViewModel<object>
    {
        /// <summary>
        /// Selects which list CreateItems builds; it is set once in Prepare and read again after
        /// every refresh.
        /// </summary>
        private PropertyType _infoType;

        public string Title { get; set; }

        private Services.DTO.Finance.Advances.AdvanceInfoModel _advanceInfo;
        private List<Services.DTO.Finance.Budget.MyBudgetModel> _myBudget;

        #region Initialize

        public override void Prepare(object parameter)
        {
            // The cast matches by underlying value, so a boxed PropertyType from the list view
            // model unboxes here as long as both enums keep the same member order.
            _infoType = (PropertyType)parameter;

            // If the parameter matches neither value, Title stays null.
            if (_infoType == PropertyType.ReloCard)
            {
                Title = TextSource.GetText("ADVANCES_VIEWRELOCARD");
            }

            if (_infoType == PropertyType.TotalEstimate)
            {
                Title = TextSource.GetText("ADVANCES_VIEWTOTALESTIMATE");
            }
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await MonitorAppSettings(true);
        }

        #endregion

        #region Monitor

        private Services.DTO.MoveChooser.MoveChooserItem _currentMove;

        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return LaunchServAction(RefreshData);
        }

        #endregion

        #region Implementation

        public IAdvanceService DataService = Mvx.IoCProvider.Resolve<IAdvanceService>();
        public IBudgetService BudgetService = Mvx.IoCProvider.Resolve<IBudgetService>();

        /// <summary>
        /// Both services are called for every list type, advance info first. If either call reports
        /// failure or returns null, the method returns early and Items keeps its previous value, so
        /// a failed refresh does not clear rows already shown. Both requests read the move id from
        /// AppSettings at call time.
        /// </summary>
        public async Task RefreshData()
        {
            _advanceInfo = await DataService.GetAdvanceInfo(AppSettings.CurrentMove.MoveId);
            if (!ServiceSucceeded || _advanceInfo == null)
            {
                return;
            }

            _myBudget = await BudgetService.GetMyBudgets(AppSettings.CurrentMove.MoveId);
            if (!ServiceSucceeded || _myBudget == null)
            {
                return;
            }

            CreateItems();
        }

        #endregion

        #region Action

        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Navigator.Close(this);
                });
            }
        }

        #endregion

        #region Items

        private List<Item> _items;
        /// <summary>
        /// The setter raises a change notification so bound views pick up the new list; adding to
        /// the existing List would raise nothing.
        /// </summary>
        public List<Item> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }


        /// <summary>
        /// If the type matches neither value, Items is left as it was.
        /// </summary>
        private void CreateItems()
        {
            if (_infoType == PropertyType.TotalEstimate)
            {
                Items = CreateTotalEstimateItems();
            }

            if (_infoType == PropertyType.ReloCard)
            {
                Items = CreateReloCardItems();
            }
        }

        /// <summary>
        /// Example: categories with ids "1" (estimates 100 and 50) then "2" (estimate 20) give rows
        /// 100 and 50, a "$150.00" subtotal when the id changes, then 20, a "$20.00" subtotal after
        /// the loop and a "$170.00" total. The "${0:#,#.00}" format shows 1234.5 as "$1,234.50",
        /// using the current culture's separators.
        /// </summary>
        private List<Item> CreateTotalEstimateItems()
        {
            var list = new List<Item>();
            // Holds title rows for categories that have no sub-items; they are appended after the
            // category-change check, so the preceding category's subtotal lands before them.
            var temp = new List<Item>();

            var total = (decimal)0;
            var subTotal = (decimal)0;

            // Id of the category being subtotalled. Grouping compares only consecutive entries, so
            // one id appearing in non-adjacent entries yields separate subtotals.
            string categoryName = "";


            foreach (var category in _myBudget)
            {
                // A title row's Info is the category name string, not a MyBudgetInfo like the
                // estimate rows.
                if (category.Items.Count() == 0)
                {
                    temp.Add(new Item
                    {
                        CellType = CellType.EstimateTitle,
                        Info = category.ExpenseCategoryName
                    });
                }

                if (categoryName != category.ExpenseCategoryId)
                {
                    // Skips the subtotal before the first category and for any group whose
                    // estimates sum to zero.
                    if (!string.IsNullOrEmpty(categoryName) && subTotal != 0)
                    {
                        list.Add(new Item
                        {
                            CellType = CellType.CategorySubtotal,
                            Info =
                                new MyBudgetInfo
                                {
                                    EstimateTitle = TextSource.GetText("_MOBILE_SUBTOTALESTIMATE"),
                                    Estimate = string.Format("${0:#,#.00}", subTotal)
                                }
                        });
                    }
                    categoryName = category.ExpenseCategoryId;
                    subTotal = default(decimal);
                }

                // Gives the first sub-item of each category a different cell type from the rows
                // that follow it.
                var isFirstItem = true;
                foreach (var subType in category.Items)
                {
                    list.Add(new Item
                    {
                        CellType = isFirstItem ? CellType.CompleteEstimate : CellType.SingeEstimate,
                        Info = new MyBudgetInfo
                        {
                            CategoryName = category.ExpenseCategoryName,
                            SubTypeName = subType.ExpenseSubTypeName,
                            EstimateTitle = TextSource.GetText("ADVANCES_BUDGETCOLUMNESTIMATE"),
                            Estimate = string.Format("${0:#,#.00}", subType.Estimate),
                            FundingTitle = TextSource.GetText("ADVANCES_BUDGETCOLUMNFUNDING"),
                            Funding = GetLocalizedValue(subType.FundingEnvelope.ToString())
                        }
                    });

                    subTotal += subType.Estimate;
                    total += subType.Estimate;
                    isFirstItem = false;
                }

                // A category with no sub-items added nothing to subTotal, so it is zeroed here and
                // no subtotal is written for that empty category on the next change.
                if (temp.Count() > 0)
                {
                    subTotal = default(decimal);

                    list.AddRange(temp);
                    temp.Clear();
                }
            }
            // Flushes the last group's subtotal, which the loop writes only when the category id
            // changes.
            if (!string.IsNullOrEmpty(categoryName) && subTotal != 0)
            {
                list.Add(new Item
                {
                    CellType = CellType.CategorySubtotal,
                    Info =
                        new MyBudgetInfo
                        {
                            EstimateTitle = TextSource.GetText("_MOBILE_SUBTOTALESTIMATE"),
                            Estimate = string.Format("${0:#,#.00}", subTotal)
                        }
                });
            }


            // total sums every sub-item estimate, including groups whose subtotal row was skipped.
            list.Add(new Item
            {
                CellType = CellType.Total,
                Info = new TotalInfo
                {
                    Title = TextSource.GetText("ADVANCES_TOTAL"),
                    Amount = string.Format("${0:#,#.00}", total)
                }
            });

            return list;
        }

        /// <summary>
        /// Maps the three known funding envelope names to localized text; any other value is
        /// returned unchanged.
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
        /// Adds one row per history entry, in the order the service returned them, then a total
        /// row.
        /// </summary>
        private List<Item> CreateReloCardItems()
        {
            var list = new List<Item>();

            foreach (var item in _advanceInfo.ReloCardHistory)
            {
                list.Add(new Item
                {
                    CellType = CellType.ReloCard,
                    Info = new RelocardInfo
                    {
                        CategoryName = item.ExpenseCategoryName,
                        AmountTitle = TextSource.GetText("ADVANCES_RELOCOLUMNLOADED"),
                        Amount = string.Format("${0:#,#.00}", item.LoadedAmount),
                        DateTitle = TextSource.GetText("MYBUDGET_LOADEDDATE"),
                        Date = item.Date
                    }
                });
            }

            // An empty history still produces a total row, and DefaultIfEmpty(0) makes its sum
            // zero.
            list.Add(new Item
            {
                CellType = CellType.Total,
                Info = new TotalInfo
                {
                    Title = TextSource.GetText("ADVANCES_TOTAL"),
                    Amount =
                        string.Format("${0:#,#.00}",
                            _advanceInfo.ReloCardHistory.Select(s => s.LoadedAmount).DefaultIfEmpty(0).Sum())
                }
            });
            return list;
        }

        /// <summary>
        /// Values cross from the list view model by number, so member order must match its enum of
        /// the same name.
        /// </summary>
        public enum PropertyType
        {
            TotalEstimate,
            ReloCard
        }

        public enum CellType
        {
            Total,
            ReloCard,
            EstimateTitle,
            CompleteEstimate,
            SingeEstimate,
            CategorySubtotal
        }

        /// <summary>
        /// CellType tells which payload Info holds: TotalInfo for Total, RelocardInfo for ReloCard,
        /// a string for EstimateTitle, and MyBudgetInfo for the estimate and subtotal rows.
        /// </summary>
        public class Item
        {
            public CellType CellType { get; set; }
            public object Info { get; set; }
        }

        public class TotalInfo
        {
            public string Title { get; set; }
            public string Amount { get; set; }
        }

        public class RelocardInfo
        {
            public string CategoryName { get; set; }

            public string DateTitle { get; set; }
            public DateTime Date { get; set; }

            public string AmountTitle { get; set; }
            public string Amount { get; set; }
        }

        public class MyBudgetInfo
        {
            public string CategoryName { get; set; }
            public string SubTypeName { get; set; }

            public string FundingTitle { get; set; }
            public string Funding { get; set; }

            public string EstimateTitle { get; set; }
            public string Estimate { get; set; }
        }

        #endregion
    }
}
