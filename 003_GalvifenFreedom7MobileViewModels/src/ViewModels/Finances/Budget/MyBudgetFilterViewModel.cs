/*
 * Builds the budget filter screen: two pick lists, one for expense category and one for funding
 * envelope, each headed by an "all" option. The selection callbacks of both lists write straight
 * into the shared filter parameter object. Prepare stores that object, and Initialize then runs
 * RefreshData, which loads categories from the expense service for the current move, builds the
 * funding list from one of two enums, restores any saved selection and wraps both lists as table
 * rows. Submit publishes the parameter object in a MyBudgetFilterMessage and closes the screen,
 * Cancel closes without publishing, and Reset returns both lists to their default selection.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class MyBudgetFilterViewModel : BaseViewModel<MyBudgetFilterParameter>
    {
        /// <summary>
        /// Filter state that both selection callbacks update and that SubmitCommand publishes as it
        /// is. It is never null after Prepare, because a missing parameter is replaced by a new
        /// instance.
        /// </summary>
        private MyBudgetFilterParameter _filterParameters;

        /// <summary>
        /// Id given to the "all" option placed at the top of each list.
        /// </summary>
        public const string EmptyKey = "";

        private IExpenseService _expenseService;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first use and cached in _expenseService.
        /// </summary>
        public IExpenseService ExpenseService => _expenseService ?? (_expenseService = Mvx.IoCProvider.Resolve<IExpenseService>());

        private List<Item> _items;

        private SelectableListModel<DictionaryItemStringModel> _fundings;
        private SelectableListModel<DictionaryItemStringModel> _expensetypes;

        public override async Task Initialize()
        {
            // MvvmCross calls Prepare before Initialize, so _filterParameters is already set when
            // RefreshData reads it.
            await RefreshData();
        }

        public override void Prepare(MyBudgetFilterParameter parameter)
        {
            _filterParameters = parameter ?? new MyBudgetFilterParameter();
        }

        public async Task RefreshData()
        {
            //### Populate your dropdown
            var expensecategories =
                (await this.ExpenseService.GetExpenseCategories(AppSettings.CurrentMove.MoveId))
                    .Select((s) => { return new DictionaryItemStringModel(s.ExpenseCategoryId.ToString(), s.Name); })
                    .ToList();

            // Inserted at index 0 so the "all" choice comes first, with EmptyKey as its Id instead
            // of a category id.
            var noFilterValue = new DictionaryItemStringModel(EmptyKey, TextSource.GetText("MYBUDGET_ALLOPT"));
            expensecategories.Insert(0, noFilterValue);

            //### Populate your expense category dropdown with some valid data
            this.Expensetypes =
                new SelectableListModel<DictionaryItemStringModel>(expensecategories, (rt) =>
                {
                    // An item with a null or empty Id means no category filter, so the parameter
                    // is cleared instead of holding the Id.
                    if (string.IsNullOrEmpty(rt.Id))
                        _filterParameters.ExpenseCategoryId = null;
                    else
                        _filterParameters.ExpenseCategoryId = rt.Id.ToString();
                });
            // Restores a saved category by matching its Id string; if nothing matches,
            // FirstOrDefault assigns null to Selected.
            if (!string.IsNullOrEmpty(_filterParameters.ExpenseCategoryId))
            {
                this.Expensetypes.Selected = this.Expensetypes.FirstOrDefault((s) =>
                {
                    return s.Id == _filterParameters.ExpenseCategoryId;
                });
            }
            else
                this.Expensetypes.SelectDefault();


            //### Populate your funding dropdown with some valid data
           
            var fundings =
                _filterParameters.ShouldHidePersonalized
                    ? ((FundingEnvelopeTypeNoPersonalized[])Enum.GetValues(typeof(FundingEnvelopeTypeNoPersonalized)))
                        .Cast<FundingEnvelopeTypeNoPersonalized>()
                        .Select((t) => { return new DictionaryItemStringModel(((int) t).ToString(), GetLocalizedValue(t.ToString())); })
                        .ToList()
                    : ((FundingEnvelopeType[])Enum.GetValues(typeof(FundingEnvelopeType)))
                    .Cast<FundingEnvelopeType>()
                    .Select((t) => { return new DictionaryItemStringModel(((int)t).ToString(), GetLocalizedValue(t.ToString())); })
                    .ToList();

            // When ShouldHidePersonalized is set, the list comes from
            // FundingEnvelopeTypeNoPersonalized instead of FundingEnvelopeType. Either way, each
            // member gets its integer value as text for the Id and a label from GetLocalizedValue,
            // and the "all" option then goes first.
            var noneFundingFilterValue = new DictionaryItemStringModel(EmptyKey, TextSource.GetText("MYBUDGET_ALLOPT"));
            fundings.Insert(0, noneFundingFilterValue);

            this.Fundings = new SelectableListModel<DictionaryItemStringModel>(fundings, (rt) =>
            {
                // The Id holds the enum's integer as text, so it is parsed back with
                // Convert.ToInt32 and cast to FundingEnvelopeType; for example, Id "1" yields the
                // member whose value is 1.
                if (string.IsNullOrEmpty(rt.Id))
                    _filterParameters.Funding = null;
                else
                    _filterParameters.Funding = (FundingEnvelopeType)Convert.ToInt32(rt.Id);
            });
            // Rebuilds the same text form used for the Ids, so a Funding whose integer value is 2
            // matches the item with Id "2".
            if (_filterParameters.Funding.HasValue)
            {
                this.Fundings.Selected = this.Fundings.FirstOrDefault((s) =>
                {
                    return s.Id == ((int)_filterParameters.Funding).ToString();
                });
            }
            else
                this.Fundings.SelectDefault();

            // Replaces Items, which raises a change notification for the table.
            this.CreateItems();
        }

        /// <summary>
        /// Maps an enum member name to its localized label; any name not listed is shown as it is.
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

        #region Properties

        public string Title => this.TextSource.GetText("_MOBILE_FILTER");

        public List<Item> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => this.Items);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Fundings
        {
            get => _fundings;
            set
            {
                _fundings = value;
                RaisePropertyChanged(() => this.Fundings);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Expensetypes
        {
            get => _expensetypes;
            set
            {
                _expensetypes = value;
                RaisePropertyChanged(() => this.Expensetypes);
            }
        }

        #endregion

        #region Command

        private IMvxCommand _cancelCommand;
        /// <summary>
        /// Closes without publishing, but any changes the callbacks already wrote into
        /// _filterParameters remain in that object.
        /// </summary>
        public IMvxCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new MvxCommand(async () => await Navigator.Close(this)));

        private IMvxAsyncCommand _resetFilterCommand;
        public IMvxAsyncCommand ResetFilterCommand => _resetFilterCommand ?? (_resetFilterCommand = new MvxAsyncCommand(async () =>
        {
            // Both lists stay null until RefreshData assigns them, for example when loading the
            // categories threw. In that case the command calls LogOut with the server request
            // error text instead of resetting.
            if (this.Fundings == null || this.Expensetypes == null )
            {
                await LogOut(TextSource.GetText("ACCOUNT_SERVERREQUESTERROR"), false);
            }
            else
            {
                this.Fundings.SelectDefault();
                this.Expensetypes.SelectDefault();
            }
        }));


        private IMvxCommand _submitCommand;
        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
        {
            // Listeners receive the same _filterParameters instance the selection callbacks have
            // been updating, and then the screen closes.
            var filterMsg = new MyBudgetFilterMessage(this);
            filterMsg.Parameters = _filterParameters;
            Messenger.Publish(filterMsg);

            await Navigator.Close(this);
        }));

        #endregion

        private void CreateItems()
        {
            // Each row fetches its list through a delegate, so it always reads the current
            // Expensetypes or Fundings property, even after RefreshData replaces them.
            this.Items = new List<Item>()
            {
                new Item
                {
                    Title = TextSource.GetText("MYBUDGET_EXPENSECATEGORY"),
                    GetDicts = () => { return Expensetypes; }
                },
                new Item
                {
                    Title = TextSource.GetText("MYBUDGET_FUNDING"),
                    GetDicts = () => { return Fundings; }
                },
            };

        }

        /// <summary>
        /// Table row for one filter list: Title is the caption and Dicts is the selectable list
        /// behind it.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public Item() : base(false)
            {
            }

            public string Title { get; set; }
            public string Text { get; set; }
            public Func<SelectableListModel<DictionaryItemStringModel>> GetDicts;

            /// <summary>
            /// Invokes GetDicts on every read, so GetDicts must be set before Dicts or Clear is
            /// used, since invoking a null delegate throws.
            /// </summary>
            public SelectableListModel<DictionaryItemStringModel> Dicts => this.GetDicts();

            public bool IsEditable => true;

            public void Clear()
            {
                // Resets only this row's list to its default selection.
                this.Dicts.SelectDefault();
            }
        }

    }

}
