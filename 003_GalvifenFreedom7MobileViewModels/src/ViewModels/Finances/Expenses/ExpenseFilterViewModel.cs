/*
 * Edits a working copy of the expense filter parameters and hands it back through the messenger.
 * Prepare builds that copy, and every getter, setter and list callback here reads or writes it, so
 * Prepare must run first. OnCurrentMoveSettingInit stores the current move and launches
 * RefreshData, which loads the category, status and sort lists; each list's selection callback
 * writes its choice back into the copy. Items and Items2D rebuild the table rows on every read and
 * group them into sections by GroupId. SubmitCommand publishes the copy and closes the screen,
 * while CancelCommand closes without publishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public partial class ExpenseFilterViewModel : BaseViewModel<ExpensesFilterParameters>
    {
        /// <summary>
        /// Working copy created in Prepare; FromDate, ToDate, the commands and the selection
        /// callbacks all dereference it.
        /// </summary>
        private ExpensesFilterParameters _filterParameters;
        private IDictionaryService _dictionaryService;
        private IDialogService _dialogService;
        private IExpenseService _expenseServices;

        public ExpenseFilterViewModel(
            IDictionaryService dictionaryService,
            IDialogService dialogService,
            IExpenseService expenseServices)
        {
            _dictionaryService = dictionaryService;
            _dialogService = dialogService;
            _expenseServices = expenseServices;
        }

        public override void Prepare(ExpensesFilterParameters parameters)
        {
            // A new instance is always built, so a null argument still leaves a usable object
            // whose only set field is SortById 6.
            _filterParameters = new ExpensesFilterParameters
            {
                SortById = 6
            };

            // Fields are copied rather than the reference kept, so the caller's object is left
            // untouched and only SubmitCommand hands this copy out.
            if (parameters != null)
            {
                _filterParameters.CategoryId = parameters.CategoryId;
                _filterParameters.FromDate = parameters.FromDate;
                _filterParameters.SortById = parameters.SortById;
                _filterParameters.Status = parameters.Status;
                _filterParameters.ToDate = parameters.ToDate;
            }
        }

        /// <summary>
        /// Set only in OnCurrentMoveSettingInit; RefreshData reads its MoveId, so the lists cannot
        /// be loaded before this is set.
        /// </summary>
        private MoveChooserItem _currentMove;
        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// List loading is not started here; it happens in OnCurrentMoveSettingInit once the
        /// current move is known.
        /// </summary>
        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// Builds the category, status and sort lists; each selects what the filter holds, else
        /// its "all" entry, and the sort falls back to the newest transactions first (6).
        /// </summary>
        private async Task RefreshData()
        {
            // A null service result becomes an empty list, so the category picker still shows its
            // lone "all" entry.
            var categories = (await _expenseServices.GetExpenseCategories(_currentMove.MoveId) ?? new List<ExpenseCategoryModel>())
                .Select(c => new DictionaryItemModel(c.ExpenseCategoryId, c.Name)).ToList();
            // int.MinValue is the sentinel for "all", and the callback maps it back to null;
            // picking category 12 stores CategoryId 12, while picking "all" stores null, meaning
            // no category filter.
            categories.Insert(0, new DictionaryItemModel(int.MinValue, TextSource.GetText("COMMON_ALL")));
            Categories = new SelectableListModel<DictionaryItemModel>(categories,
                c => _filterParameters.CategoryId = c?.Id == int.MinValue ? null : c?.Id);
            // A null CategoryId is looked up as int.MinValue and finds "all"; an id missing from
            // the list falls back to First(), which is also "all" because it was inserted at index
            // 0.
            Categories.Selected = Categories.FirstOrDefault(c => c.Id == (_filterParameters.CategoryId ?? int.MinValue)) ?? Categories.First();

            // Status ids are the ExpenseStatus values; the titles are the app's own labels.
            var statuses = (await _dictionaryService.Get(DictionaryConstants.FinanseExpenseStatuses) ?? new List<DictionaryItem>())
                .Select(d => new DictionaryItemModel(int.Parse(d.Id), GetStatusLabel((ExpenseStatus)int.Parse(d.Id)))).ToList();
            // This uses the same sentinel scheme as categories, and the status ids above come from
            // int.Parse, so a non-numeric dictionary id throws FormatException.
            statuses.Insert(0, new DictionaryItemModel(int.MinValue, TextSource.GetText("COMMON_ALL")));
            Statuses = new SelectableListModel<DictionaryItemModel>(statuses,
                st => _filterParameters.Status = st == null || st.Id == int.MinValue ? null : (ExpenseStatus?)st.Id);
            // The nullable status is cast to int? so that null becomes int.MinValue and selects
            // "all"; a stored status of 2 selects the entry whose id is 2.
            Statuses.Selected = Statuses.FirstOrDefault(st => st.Id == ((int?)_filterParameters.Status ?? int.MinValue)) ?? Statuses.First();

            // The sort list gets no "all" entry, so every real choice leaves SortById set.
            var sortBy = (await _dictionaryService.Get(DictionaryConstants.FinanseExpenseSortBy) ?? new List<DictionaryItem>())
                .Select(d => new DictionaryItemModel(d)).ToList();
            // A null selection stores a null SortById.
            SortByItems = new SelectableListModel<DictionaryItemModel>(sortBy, so => _filterParameters.SortById = so?.Id);
            // A stored id missing from the list falls back to id 6; if 6 is absent too, Selected
            // ends up null.
            SortByItems.Selected = SortByItems.FirstOrDefault(so => so.Id == _filterParameters.SortById) ?? SortByItems.FirstOrDefault(so => so.Id == 6);

            // These run only after all three lists are assigned; raising Items2D rebuilds the
            // table, and its sort section appears only now that SortByItems is non-null.
            DataLoaded = true;
            RaisePropertyChanged(() => Items2D);
        }

        /// <summary>
        /// Any status other than the three listed gets the draft label.
        /// </summary>
        private string GetStatusLabel(ExpenseStatus status)
        {
            switch (status)
            {
                case ExpenseStatus.Draft:
                    return TextSource.GetText("EXPENSES_DRAFTST");
                case ExpenseStatus.Submitted:
                    return TextSource.GetText("EXPENSES_SUBMITTEDST");
                case ExpenseStatus.Assigned:
                    return TextSource.GetText("EXPENSES_ASSIGNEDST");
                default:
                    return TextSource.GetText("EXPENSES_DRAFTST");
            }
        }

        /// <summary>
        /// DataLoaded raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        private bool _dataLoaded;
        public bool DataLoaded
        {
            get
            {
                return _dataLoaded;
            }

            set
            {
                _dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        private SelectableListModel<DictionaryItemModel> _statuses;
        public SelectableListModel<DictionaryItemModel> Statuses
        {
            get
            {
                return _statuses;
            }

            set
            {
                _statuses = value;
                RaisePropertyChanged(() => Statuses);
            }
        }

        private SelectableListModel<DictionaryItemModel> _sortByItems;
        public SelectableListModel<DictionaryItemModel> SortByItems
        {
            get
            {
                return _sortByItems;
            }

            set
            {
                _sortByItems = value;
                RaisePropertyChanged(() => SortByItems);
            }
        }

        private SelectableListModel<DictionaryItemModel> _categories;
        public SelectableListModel<DictionaryItemModel> Categories
        {
            get
            {
                return _categories;
            }

            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        public string Title
        {
            get
            {
                return TextSource.GetText("_MOBILE_FILTERANDSORT");
            }
        }

        /// <summary>
        /// FromDate reads and writes straight through _filterParameters, so bound views and the
        /// date rows stay in step with the copy that gets published.
        /// </summary>
        public DateTimeOffset? FromDate
        {
            get { return _filterParameters.FromDate; }
            set
            {
                _filterParameters.FromDate = value;
                RaisePropertyChanged(() => FromDate);
            }
        }

        public DateTimeOffset? ToDate
        {
            get { return _filterParameters.ToDate; }
            set
            {
                _filterParameters.ToDate = value;
                RaisePropertyChanged(() => ToDate);
            }
        }

        /// <summary>
        /// Each command is created on first access and then reused by later reads.
        /// </summary>
        private IMvxCommand _resetFilterCommand;
        public IMvxCommand ResetFilterCommand
        {
            get
            {
                _resetFilterCommand = _resetFilterCommand ?? new MvxCommand(() =>
                {
                    FromDate = null;
                    ToDate = null;
                    Statuses.SelectDefault();
                    Categories.SelectDefault();
                    // The sort is set explicitly to id 6, the same fallback RefreshData uses,
                    // rather than through SelectDefault.
                    SortByItems.Selected = SortByItems.First(x => x.Id == 6);

                    // Notifies any subscriber of SortResetted; with no subscriber nothing happens.
                    this.SortResetted?.Invoke();

                    // Items2D builds new rows on each read, so raising it makes the bound table
                    // read them again.
                    RaisePropertyChanged(() => Items2D);
                });

                return _resetFilterCommand;
            }
        }

        private IMvxCommand<int> _setSortByCommand;
        public IMvxCommand<int> SetSortByCommand
        {
            get
            {
                // Only SortById changes here; SortByItems.Selected is not updated, so the list's
                // selection can differ from the stored id.
                _setSortByCommand = _setSortByCommand ?? new MvxCommand<int>(sortByID =>
                {
                    _filterParameters.SortById = sortByID;
                });

                return _setSortByCommand;
            }
        }

        private IMvxCommand _setFromDateCommand;
        public IMvxCommand SetFromDateCommand
        {
            get
            {
                _setFromDateCommand = _setFromDateCommand ?? new MvxCommand(() =>
                {
                    // The picker opens on the current FromDate; the first callback stores the
                    // picked date and the second clears FromDate to null.
                    _dialogService.ShowDatePicker(
                        this.FromDate,
                        null,
                        null,
                        date =>
                        {
                            FromDate = date;
                        },
                        () =>
                        {
                            FromDate = null;
                        });
                });

                return _setFromDateCommand;
            }
        }

        private IMvxCommand _setToDateCommand;

        public IMvxCommand SetToDateCommand
        {
            get
            {
                _setToDateCommand = _setToDateCommand ?? new MvxCommand(() =>
                {
                    // Works like SetFromDateCommand, but for ToDate.
                    _dialogService.ShowDatePicker(
                        this.ToDate,
                        null,
                        null,
                        date =>
                        {
                            ToDate = date;
                        },
                        () =>
                        {
                            ToDate = null;
                        });
                });

                return _setToDateCommand;
            }
        }

        private IMvxCommand _submitCommand;
        public IMvxCommand SubmitCommand
        {
            get
            {
                _submitCommand = _submitCommand ?? new MvxCommand(async () =>
                {
                    // The working instance itself is published, so subscribers receive every edit
                    // made on this screen; the close is awaited only after publishing.
                    Messenger.Publish(
                        new ExpensesFilterMessage(this)
                        {
                            Parameters = _filterParameters
                        });

                    await Navigator.Close(
                        this);
                });
                return _submitCommand;
            }
        }

        private IMvxCommand _cancelCommand;
        public IMvxCommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(async () =>
                {
                    // Closing without publishing drops the edits, because the caller's parameters
                    // were never modified.
                    await Navigator.Close(this);
                });
                return _cancelCommand;
            }
        }

        private IMvxCommand<object> _selectCommandIOS;
        public IMvxCommand<object> SelectCommandIOS
        {
            get
            {
                // An argument that is not a SelectableItemModel is ignored through the as cast and
                // the null-conditional call.
                _selectCommandIOS = _selectCommandIOS ?? new MvxCommand<object>((object i) =>
                {
                    (i as SelectableItemModel)?.Select();
                });
                return _selectCommandIOS;
            }
        }

        public System.Action SortResetted;

        /// <summary>
        /// Each read returns new Item objects built by CreateItems.
        /// </summary>
        public List<IEditableTableViewItem> Items
        {
            get
            {
                return CreateItems();
            }
        }

        public IList<IList<IEditableTableViewItem>> Items2D
        {
            get
            {
                return CreateItems2D();
            }
        }

        /// <summary>
        /// A table row whose Date and Dicts read through the GetDate and GetDicts delegates set by
        /// CreateItems, so it always shows the view model's current values instead of holding its
        /// own.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDate;
            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;
            public int GroupId { get; set; }
            public ItemType ItemType { get; set; }
            public string Title { get; set; }
            public string Text { get; set; }
            public DateTime? Date
            {
                get
                {
                    return GetDate();
                }
                set
                {
                    // Writes go through SetDate to the view model's FromDate or ToDate; a row
                    // without SetDate only raises the notification.
                    SetDate?.Invoke(value);
                    RaisePropertyChanged(() => Date);
                }
            }
            public SelectableListModel<DictionaryItemModel> Dicts
            {
                get
                {
                    return GetDicts();
                }
            }
            public bool IsEditable
            {
                get
                {
                    // The sort row has ItemType.Undefined and is therefore not editable.
                    return ItemType == ItemType.Picker || ItemType == ItemType.Date;
                }
            }

            public Item() : base(false)
            {
            }

            /// <summary>
            /// Clearing a date row sets the view model's date to null through SetDate; clearing a
            /// picker row returns its list to the default selection.
            /// </summary>
            public void Clear()
            {
                if (ItemType == ItemType.Date)
                {
                    Date = null;
                }

                if (ItemType == ItemType.Picker)
                {
                    Dicts.SelectDefault();
                }
            }
        }

        /// <summary>
        /// Rows are equal when their GroupId matches, which lets GroupBy collect them into
        /// sections: group 0 holds the two pickers, group 1 the two dates and group 2 the sort row.
        /// </summary>
        private class ItemViewModelComparer : IEqualityComparer<Item>
        {
            public bool Equals(Item x, Item y)
            {
                return x.GroupId == y.GroupId;
            }

            public int GetHashCode(Item obj)
            {
                return obj.GroupId.GetHashCode();
            }
        }

        private List<IEditableTableViewItem> CreateItems()
        {
            return new List<IEditableTableViewItem>
            {
                new Item
                {
                    GroupId = 0,
                    Title = TextSource.GetText("EXPENSES_CATEGORY"),
                    ItemType = ItemType.Picker,
                    GetDicts = () => Categories
                },
                new Item
                {
                    GroupId = 0,
                    Title = TextSource.GetText("EXPENSES_COLUMNSTATUS"),
                    ItemType = ItemType.Picker,
                    GetDicts = () => Statuses
                },
                new Item
                {
                    GroupId = 1,
                    Title = TextSource.GetText("EXPENSES_DATEFROM"),
                    ItemType = ItemType.Date,
                    GetDate = () =>
                    {
                        // An unset date reads as DateTime.Now, so the row shows today even though
                        // the filter holds null; .DateTime drops the offset.
                        return this.FromDate != null ? this.FromDate.Value.DateTime : DateTime.Now;
                    },
                    SetDate = s =>
                    {
                        // A DateTime converts implicitly to DateTimeOffset, and null stays null,
                        // which clears the filter date.
                        this.FromDate = s != null ? (DateTimeOffset?)s : null;
                    },
                    Text = TextSource.GetText("_MOBILE_DDMMYYYY")
                },
                new Item
                {
                    GroupId = 1,
                    Title = TextSource.GetText("EXPENSES_DATETO"),
                    ItemType = ItemType.Date,
                    GetDate = () =>
                    {
                        return this.ToDate != null ? this.ToDate.Value.DateTime : DateTime.Now;
                    },
                    SetDate = s =>
                    {
                        this.ToDate = s != null ? (DateTimeOffset?)s : null;
                    },
                    Text = TextSource.GetText("_MOBILE_DDMMYYYY")
                },
                new Item
                {
                    GroupId = 2,
                    ItemType = ItemType.Undefined,
                    GetDicts = () => SortByItems
                }
            };
        }

        private IList<IList<IEditableTableViewItem>> CreateItems2D()
        {
            // GroupBy keeps keys in first-appearance order, so the sections come out as 0, 1, 2,
            // and each key is the first row of its group.
            var lists = Items.GroupBy(item => item as Item, new ItemViewModelComparer())
                .SelectMany(group =>
                {
                    var result = new List<List<IEditableTableViewItem>>();

                    var itemModel = group.Key;

                    // The two date rows form one section under the transaction-date heading.
                    if (itemModel.ItemType == ItemType.Date)
                    {
                        result.Add(
                            group.ToList(
                                title: TextSource.GetText("EXPENSES_COLUMNTRANSDATE").ToUpper()));
                    }
                    else if (itemModel.ItemType == ItemType.Undefined && SortByItems != null)
                    {
                        // The single placeholder row is replaced by the sort list's own entries;
                        // before RefreshData sets SortByItems, the else branch adds the
                        // placeholder row as it is.
                        result.Add(
                            SortByItems.ToList<IEditableTableViewItem>(
                                title: TextSource.GetText("_MOBILE_SORT").ToUpper()));
                    }
                    else
                    {
                        // Picker rows form a section with no heading.
                        result.Add(group.ToList());
                    }

                    // Each group yields exactly one list, so SelectMany produces one list per
                    // section.
                    return result;
                })
                .ToArray();

            return lists;
        }
    }
}
