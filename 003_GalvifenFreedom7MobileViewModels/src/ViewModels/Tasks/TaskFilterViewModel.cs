/*
 * Backs a task filter screen. Prepare copies the incoming filter values into private working
 * fields, and Initialize loads the task categories and builds the status list. The view then edits
 * those fields through date setters and list selection callbacks. Both selectable lists begin with
 * an "all" entry whose id is int.MinValue as text, which maps back to a null filter value. Submit
 * packs the current fields into a new parameters object, publishes it in a TaskFilterMessage and
 * closes the screen, while Cancel closes without publishing. Prepare must run before Initialize,
 * since RefreshData reads _filterParameters.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskFilterViewModel : BaseViewModel<TaskFilterParameters>
    {
        #region Attributes

        /// <summary>
        /// Holds the incoming parameters and is never null after Prepare. RefreshData uses it to
        /// preselect list entries, and SubmitCommand replaces it with the submitted values.
        /// </summary>
        private TaskFilterParameters _filterParameters;

        private SelectableListModel<DictionaryItemStringModel> _categories;
        private SelectableListModel<DictionaryItemStringModel> _statuses;

        /// <summary>
        /// The shared "all" entry that heads both lists. Its id is int.MinValue as text, so the
        /// selection callbacks can tell it apart from real ids and map it to null.
        /// </summary>
        private DictionaryItemStringModel _allItemsValue;

        /// <summary>
        /// Working copies of the filter. Only these fields, not the list selections themselves,
        /// reach the submitted parameters.
        /// </summary>
        private DateTimeOffset? _fromDate;
        private DateTimeOffset? _toDueDate;

        private string _categoryId;
        private bool? _isCompleted;

        private IMvxAsyncCommand _resetFilterCommand;
        private IMvxCommand _setFromDueDateCommand;
        private IMvxCommand _setToDueDateCommand;
        private IMvxCommand _submitCommand;
        private IMvxCommand _cancelCommand;

        private readonly IDictionaryService _dictionaryService;
        private readonly IDialogService _dialogService;

        #endregion

        #region Constructors

        public TaskFilterViewModel(IDictionaryService dictionaryService, IDialogService dialogService)
        {
            _dictionaryService = dictionaryService;
            _dialogService = dialogService;
        }

        #endregion

        public override void Prepare(TaskFilterParameters parameters)
        {
            // A null argument becomes an empty parameter set, so every filter starts unset and
            // RefreshData can read it without null checks.
            _filterParameters = parameters ?? new TaskFilterParameters();

            _toDueDate = _filterParameters.ToDueDate;
            _fromDate = _filterParameters.FromDueDate;
            _categoryId = _filterParameters.CategoryId;
            _isCompleted = _filterParameters.IsCompleted;
        }

        public async override Task Initialize()
        {
            // RefreshData reads _filterParameters, so it relies on Prepare having run first.
            await RefreshData();
        }

        #region Properties

        public string Title => TextSource.GetText("_MOBILE_FILTER");
        public string FromDueDateLabel => TextSource.GetText("TASK_FROM");
        public string ToDueDateLabel => TextSource.GetText("ADVANCES_DATETO");

        public SelectableListModel<DictionaryItemStringModel> Categories
        {
            get => _categories;

            set
            {
                _categories = value;

                RaisePropertyChanged(() => Categories);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Statuses
        {
            get => _statuses;

            set
            {
                _statuses = value;

                RaisePropertyChanged(() => Statuses);
            }
        }

        public DateTimeOffset? FromDueDate
        {
            get { return _fromDate; }

            set
            {
                _fromDate = value;

                RaisePropertyChanged(() => FromDueDate);
            }
        }

        public DateTimeOffset? ToDueDate
        {
            get { return _toDueDate; }

            set
            {
                _toDueDate = value;

                RaisePropertyChanged(() => ToDueDate);
            }
        }

        /// <summary>
        /// Items is built anew on every read. Raising Items therefore hands bindings fresh groups
        /// whose delegates read the current lists and dates.
        /// </summary>
        public Group[] Items => CreateItems();

        #endregion

        #region Collection

        private Group[] CreateItems()
        {
            // Holds the two selection rows with no header. Their delegates read Categories and
            // Statuses only when called, so they follow any later reassignment of those lists.
            var headerFilters = new Group()
            {
                new Item
                {
                    Hint = TextSource.GetText("TASK_CATEGORY"),
                    ItemType = ItemType.Select,
                    SetSelectedItem = s => Categories.Selected = s,
                    GetFilters = () => Categories
                },
                new Item
                {
                    Hint = TextSource.GetText("TASK_COLUMNSTATUS"),
                    ItemType = ItemType.Select,
                    SetSelectedItem = s => Statuses.Selected = s,
                    GetFilters = () => Statuses
                }
            };

            // Holds the due-date rows. Each row shows today when its date is unset and writes back
            // through the view-model property so change notification fires. A cleared date becomes
            // null, and a picked DateTime becomes a DateTimeOffset whose offset follows from the
            // DateTime's Kind.
            var dateHeaderFilters = new Group(TextSource.GetText("TASK_DUEDATE"))
            {
                new Item
                {
                    Hint = TextSource.GetText("TASK_FROM"),
                    ItemType = ItemType.Date,
                    Text = TextSource.GetText("_MOBILE_MMDDYYYY"),
                    GetDate = () => FromDueDate.HasValue ? (DateTime?)FromDueDate.Value.DateTime : DateTime.Now,
                    SetDateAction = s => FromDueDate = s == null ? (DateTimeOffset?)null : new DateTimeOffset(s.Value)
                },
                new Item
                {
                    Hint = TextSource.GetText("TASK_TO"),
                    ItemType = ItemType.Date,
                    Text = TextSource.GetText("_MOBILE_MMDDYYYY"),
                    GetDate = () => ToDueDate.HasValue ? (DateTime?)ToDueDate.Value.DateTime : DateTime.Now,
                    SetDateAction = s => ToDueDate = s == null ? (DateTimeOffset?)null : new DateTimeOffset(s.Value)
                }
            };

            return new Group[]
            {
                headerFilters,
                dateHeaderFilters
            };
        }

        #endregion  

        #region Commands

        public IMvxAsyncCommand ResetFilterCommand => _resetFilterCommand ?? (_resetFilterCommand = new MvxAsyncCommand(async () =>
        {
            // Categories and Statuses stay null until RefreshData has finished. In that case the
            // command reports the server-request error through LogOut instead of resetting.
            if (Categories == null || Statuses == null)
            {
                await LogOut(TextSource.GetText("ACCOUNT_SERVERREQUESTERROR"), false);
            }
            else
            {
                FromDueDate = null;
                ToDueDate = null;

                Categories.SelectDefault();
                Statuses.SelectDefault();

                // Raising Items makes the rows re-read the cleared dates and the reset selections.
                RaisePropertyChanged(() => Items);
            }
        }));

        public IMvxCommand SetFromDueDateCommand => _setFromDueDateCommand ?? (_setFromDueDateCommand = new MvxCommand(() =>
           {
               // Opens the picker seeded with the current From date. Picking a date sets
               // FromDueDate and clearing sets it to null, both through the property so bindings
               // update.
               _dialogService.ShowDatePicker(
                   FromDueDate,
                   null,
                   null,
                   setUpDateAction: date => FromDueDate = date,
                   clearDateAction: () => FromDueDate = null
               );
           }));

        public IMvxCommand SetToDueDateCommand => _setToDueDateCommand ?? (_setToDueDateCommand = new MvxCommand(() =>
        {
            // Follows the same flow as the From picker, but writes ToDueDate.
            _dialogService.ShowDatePicker(
                 ToDueDate,
                 null,
                 null,
                 setUpDateAction: date => ToDueDate = date,
                 clearDateAction: () => ToDueDate = null
             );
        }));

        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
        {
            // The new object is built from the working fields, so the instance passed to Prepare
            // is never modified. Any filter left unset stays null.
            _filterParameters = new TaskFilterParameters()
            {
                CategoryId = _categoryId,
                IsCompleted = _isCompleted,

                FromDueDate = _fromDate,
                ToDueDate = _toDueDate
            };

            // The message is published before closing, so listeners receive the parameters chosen
            // on this screen.
            Messenger.Publish(new TaskFilterMessage(this) { Parameters = _filterParameters });

            await Navigator.Close(this);
        }));

        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async () =>
        {
            // Closes without publishing, so edits made here are discarded.
            await Navigator.Close(this);
        }));

        #endregion

        #region Private Methods

        private async Task RefreshData()
        {
            // Recreated on each refresh, so its caption comes from the current text source.
            _allItemsValue = new DictionaryItemStringModel(int.MinValue.ToString(), TextSource.GetText("DASHBOARD_ALLTASKSBTN"));

            // Each fetched category is wrapped and placed after the "all" entry, which therefore
            // sits first in the list.
            var categories = (await _dictionaryService.Get("taskcategories")).Select(d => new DictionaryItemStringModel(d));

            var categoriesWrapper = new DictionaryItemStringModel[] { _allItemsValue }.Concat(categories);

            // The lambda turns a chosen entry into the pending category: the "all" entry gives
            // null, and any other entry gives its own id.
            Categories = new SelectableListModel<DictionaryItemStringModel>(categoriesWrapper, c =>
            {
                if (c.Id == int.MinValue.ToString())
                {
                    _categoryId = null;
                }
                else
                {
                    _categoryId = c.Id;
                }
            });

            // Preselects the incoming category by id, or the first ("all") entry when no category
            // was given. An id that is missing from the loaded list leaves Selected null.
            Categories.Selected = _filterParameters.CategoryId != null ? Categories.FirstOrDefault(x => x.Id == _filterParameters.CategoryId) : Categories.FirstOrDefault();

            Statuses = GetStatuses();

            // Maps the incoming IsCompleted to an entry: true picks C1 (completed), false picks C2
            // (incomplete), and null picks the first entry, "all".
            Statuses.Selected = _filterParameters.IsCompleted != null ? _filterParameters.IsCompleted.Value ? Statuses.FirstOrDefault(x => x.Id == "C1") : Statuses.FirstOrDefault(x => x.Id == "C2") : Statuses.FirstOrDefault();

            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Builds a fixed three-entry list: "all", C1 and C2. Its lambda sets _isCompleted to null
        /// for "all", true for C1 and false for C2.
        /// </summary>
        private SelectableListModel<DictionaryItemStringModel> GetStatuses()
        {
            return new SelectableListModel<DictionaryItemStringModel>(new[] { _allItemsValue, new DictionaryItemStringModel("C1", TextSource.GetText("TASK_COMPLETED")), new DictionaryItemStringModel("C2", TextSource.GetText("TASK_STATUSINCOMPLETE")) }, s =>
            {
                if (s.Id == int.MinValue.ToString())
                {
                    _isCompleted = null;
                }
                else
                {
                    _isCompleted = s.Id == "C1";
                }
            });
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Represents one editable row. ItemType decides whether the date delegates or the
        /// selection delegates apply, and the owning view model supplies all of them.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            #region Properties

            public Action<DateTime?> SetDateAction;
            public Func<DateTime?> GetDate;
            public Func<SelectableListModel<DictionaryItemStringModel>> GetFilters;
            public Action<DictionaryItemStringModel> SetSelectedItem;

            public ItemType ItemType;

            public SelectableListModel<DictionaryItemStringModel> Filter => GetFilters();
            public string Text { get; set; }
            public bool IsEditable => true;

            /// <summary>
            /// Reads and writes go through the delegates, so the value itself lives in the view
            /// model. The item only raises its own change notification after writing.
            /// </summary>
            public DateTime? Date
            {
                get => GetDate();
                set
                {
                    SetDateAction?.Invoke(value);

                    RaisePropertyChanged(() => Date);
                }
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Date rows clear by writing null through SetDateAction, while selection rows reset
            /// their list through SelectDefault.
            /// </summary>
            public void Clear()
            {
                if (ItemType == ItemType.Date)
                {
                    Date = null;
                }
                else
                {
                    Filter.SelectDefault();
                }
            }

            #endregion

            public String Hint { get; set; }

            public Item() : base(false)
            {
            }
        }

        /// <summary>
        /// A list of rows with an optional header, which is null for the selection group.
        /// </summary>
        public class Group : System.Collections.Generic.List<Item>
        {
            public Group(String header = null) : base()
            {
                this.HeaderTitle = header;
            }

            public String HeaderTitle { get; set; }
        }

        #endregion
    }
}
