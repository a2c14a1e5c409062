/*
 * Presents two single-choice lists for filtering a claim's allowances and expenses: expense
 * subtypes fetched from the expense service for the parameter's category, and a fixed set of
 * funding envelopes. Each list also gets an "all" entry with id int.MinValue. Prepare copies the
 * incoming selections into pending fields, and Initialize then builds both lists from
 * _filterParameters. The selection callbacks update only the pending fields. Submit writes them
 * into the same parameter instance it received and publishes it in a
 * ClaimAllowancesExpensesFilterMessage; cancel closes without touching it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimAllowancesExpensesFilterViewModel : BaseViewModel<ClaimAllowancesExpensesFilterParameter>
    {
        /// <summary>
        /// The instance handed in by the caller; submit writes the chosen values into this object
        /// itself and publishes it.
        /// </summary>
        private ClaimAllowancesExpensesFilterParameter _filterParameters;
        /// <summary>
        /// Pending subtype title, where null stands for "all"; it starts from the parameter and
        /// changes only through OnSubtypeSelected.
        /// </summary>
        private string _subtypeName;
        /// <summary>
        /// Pending funding envelope, where null stands for "all"; it changes only through
        /// OnFundingSelected.
        /// </summary>
        private FundingEnvelopeType? _funding;


        private IExpenseService _expenseService;
        /// <summary>
        /// Resolved from the IoC container on first use and reused afterwards.
        /// </summary>
        public IExpenseService ExpenseService =>
            _expenseService ?? (_expenseService = Mvx.IoCProvider.Resolve<IExpenseService>());

        private List<Item> _items;
        private SelectableListModel<DictionaryItemModel> _fundings;
        private SelectableListModel<DictionaryItemModel> _subtypes;

        public override void Prepare(ClaimAllowancesExpensesFilterParameter parameter)
        {
            // With no parameter a fresh one is created, so submit can always write to it.
            _filterParameters = parameter ?? new ClaimAllowancesExpensesFilterParameter();
            _subtypeName = _filterParameters.SubtypeName;
            _funding = _filterParameters.Funding;
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }


        public async Task RefreshData()
        {
            // Depends on Prepare having set _filterParameters for ExpenseCategoryId, and on
            // AppSettings.CurrentMove being set for the move id.
            var subtypes = await ExpenseService.GetExpenseSubTypes(AppSettings.CurrentMove.MoveId, _filterParameters.ExpenseCategoryId);

            // Selection callbacks write into pending fields, which are copied into
            // _filterParameters only on submit.
            var all = new SelectableListModel<DictionaryItemModel>(subtypes.ConvertAll(s => new DictionaryItemModel(s.ExpenseSubTypeId, s.Name)), OnSubtypeSelected);
            // With a subtype already chosen, the "all" entry is added and the matching title is
            // selected. With none chosen, "all" itself is added and selected.
            if (_filterParameters?.SubtypeName != null)
            {
                // int.MinValue keeps this entry apart from real subtype ids. It is the value the
                // callbacks turn into null, and it sorts first: ids 7, 3 and MinValue end up as
                // MinValue, 3, 7.
                all.Add(new DictionaryItemModel(int.MinValue, TextSource.GetText("CLAIMS_SUBTYPEFILTER_ALL")), true);
                // Matched by title because the filter stores the subtype name, not its id.
                all.SelectItem(s => s.Title == _filterParameters.SubtypeName);
            }
            else
            {
                all.AddAndSelect(new DictionaryItemModel(int.MinValue, TextSource.GetText("CLAIMS_SUBTYPEFILTER_ALL")));
            }
            all.Sort((a, b) => a.Id.CompareTo(b.Id));
            Subtypes = all;


            // Ids are the enum's integer values and titles are the enum member names, so
            // OnFundingSelected can cast the id straight back.
            var fundings = new SelectableListModel<DictionaryItemModel>(new[]
            {
                FundingEnvelopeType.BusinessMissions,
                FundingEnvelopeType.CostCenterOrBudget,
                FundingEnvelopeType.PersonalDevelopment,
                FundingEnvelopeType.EmployeeWellBeing,
                FundingEnvelopeType.SharedCars,
            }.Select(t => new DictionaryItemModel((int) t, t.ToString())).ToList(), OnFundingSelected);
            if (_filterParameters?.Funding != null)
            {
                fundings.Add(new DictionaryItemModel(int.MinValue, TextSource.GetText("CLAIMS_SUBTYPEFILTER_ALL")), true);
                // The stored enum is cast to int to find its entry among the ids built above.
                fundings.SelectItem(s => s.Id == (int)_filterParameters.Funding.Value);
            }
            else
            {
                fundings.AddAndSelect(new DictionaryItemModel(int.MinValue, TextSource.GetText("CLAIMS_SUBTYPEFILTER_ALL")));
            }
            fundings.Sort((a, b) => a.Id.CompareTo(b.Id));
            Fundings = fundings;

            // Runs after both lists are assigned, although the rows read the lists lazily through
            // GetDicts.
            CreateItems();
        }

        /// <summary>
        /// Maps the "all" entry to null, which ApplyFilters on the detail screen treats as no
        /// subtype filter.
        /// </summary>
        void OnSubtypeSelected(DictionaryItemModel rt)
        {
            if (rt.Id == int.MinValue)
            {
                _subtypeName = null;
                return;
            }
            _subtypeName = rt.Title;
        }

        /// <summary>
        /// As with subtypes, "all" becomes null; any other id is cast back to the enum it was built
        /// from.
        /// </summary>
        void OnFundingSelected(DictionaryItemModel rt)
        {
            if (rt.Id == int.MinValue)
            {
                _funding = null;
                return;
            }
            _funding = (FundingEnvelopeType)rt.Id;
        }

        public string Title => TextSource.GetText("_MOBILE_FILTER");

        public List<Item> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public SelectableListModel<DictionaryItemModel> Fundings
        {
            get => _fundings;
            set
            {
                _fundings = value;
                RaisePropertyChanged(() => Fundings);
            }
        }

        public SelectableListModel<DictionaryItemModel> Subtypes
        {
            get => _subtypes;
            set
            {
                _subtypes = value;
                RaisePropertyChanged(() => Subtypes);
            }
        }

        private IMvxCommand _cancelCommand;

        /// <summary>
        /// Closes without publishing, so the pending selections are dropped and the parameter
        /// instance keeps its earlier values.
        /// </summary>
        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async () =>
        {
            await Navigator.Close(this);
        }));

        private IMvxCommand _submitCommand;

        /// <summary>
        /// Copies the pending selections into the parameter instance, publishes it, then closes the screen.
        /// </summary>
        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
        {
            // If a list was never touched, its pending field still holds the value copied in
            // Prepare, so submitting unchanged keeps that part of the filter.
            _filterParameters.SubtypeName = _subtypeName;
            _filterParameters.Funding = _funding;
            var message = new ClaimAllowancesExpensesFilterMessage(this)
            {
                Parameters = _filterParameters
            };
            Messenger.Publish(message);
            await Navigator.Close(this);
        }));

        private IMvxCommand _resetFilterCommand;
        /// <summary>
        /// Reset only changes the selections; the pending values change only through the selection
        /// callbacks.
        /// </summary>
        public IMvxCommand ResetFilterCommand => _resetFilterCommand ?? (_resetFilterCommand = new MvxCommand(() =>
        {
            Fundings.SelectDefault();
            Subtypes.SelectDefault();
        }));

        /// <summary>
        /// Builds one row per list, subtype first and funding second.
        /// </summary>
        void CreateItems()
        {
            Items = new List<Item>
            {
                new Item
                {
                    Title = TextSource.GetText("CLAIMS_COLSUBTYPE"),
                    GetDicts = () => Subtypes
                },
                new Item
                {
                    Title = TextSource.GetText("CLAIMS_COLFUNDING"),
                    GetDicts = () => Fundings
                }
            };
        }

        /// <summary>
        /// Editable row bound to one of the lists. Dicts calls GetDicts on every read, so GetDicts
        /// must be assigned before Dicts is read. Clear does nothing, and Text is not set anywhere
        /// here.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public string Title { get; set; }
            public string Text { get; set; }
            public SelectableListModel<DictionaryItemModel> Dicts => GetDicts();
            public bool IsEditable => true;

            public Item() : base(false)
            {
            }
            public void Clear()
            {
            }

            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;
        }
    }
}
