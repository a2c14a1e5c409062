/*
 * Drives the receipt filter screen, where the user edits upload dates and a status that are stored
 * directly in one ReceiptFilterParameters object. Prepare supplies that object, and Initialize
 * runs StartAsync, which builds the status list and the two row groups that the view binds to. The
 * date properties, the status callback and the rows' delegates all read and write the same object.
 * Submit publishes that object in a ReceiptFilterMessage and closes the screen. Cancel closes
 * without publishing.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    /// <summary>
    /// Prepare must run before any date property is read, because their getters dereference
    /// _filterParameters without a null check.
    /// </summary>
    public class ReceiptFilterViewModel : BaseViewModel<ReceiptFilterParameters>
    {
        private ReceiptFilterParameters _filterParameters;
        private SelectableListModel<DictionaryItemModel> _statuses;
        private DictionaryItemModel _allItemsValue;
        private readonly IDialogService _dialogService;
        private IMvxCommand _setUploadDateFromCommand;
        private IMvxCommand _setUploadDateToCommand;
        private IMvxCommand _submitCommand;
        private IMvxCommand _resetFilterCommand;
        private IMvxCommand _resetFilterCommandiOS;
        private IMvxCommand _cancelCommand;
        public Group[] Items { get; private set; }

        public ReceiptFilterViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public override void Prepare(ReceiptFilterParameters parameter)
        {
            // A null parameter is replaced by a fresh, empty parameter object, so every later
            // getter and setter has an instance to use.
            _filterParameters = parameter is null ? new ReceiptFilterParameters() : parameter;
        }

        public override async Task Initialize()
        {
            await StartAsync();
        }

        public string Title => TextSource.GetText("_MOBILE_FILTER");

        public SelectableListModel<DictionaryItemModel> Statuses
        {
            get => _statuses;
            set
            {
                _statuses = value;
                RaisePropertyChanged(() => Statuses);
            }
        }

        public DateTimeOffset? FromUploadDate
        {
            get => _filterParameters.FromUploadDate;
            set
            {
                _filterParameters.FromUploadDate = value;
                RaisePropertyChanged(() => FromUploadDate);
            }
        }

        public DateTimeOffset? ToUploadDate
        {
            get => _filterParameters.ToUploadDate;
            set
            {
                _filterParameters.ToUploadDate = value;
                RaisePropertyChanged(() => ToUploadDate);
            }
        }

        /// <summary>
        /// The picked date is written through FromUploadDate so that change notification fires. The
        /// last callback clears the date to null.
        /// </summary>
        public IMvxCommand SetUploadDateFromCommand => _setUploadDateFromCommand ?? (_setUploadDateFromCommand = new MvxCommand(() =>
        {
            _dialogService.ShowDatePicker(FromUploadDate, null, null, date => FromUploadDate = date, () => FromUploadDate = null);

        }));

        public IMvxCommand SetUploadDateToCommand => _setUploadDateToCommand ?? (_setUploadDateToCommand = new MvxCommand(() =>
        {
            _dialogService.ShowDatePicker(ToUploadDate, null, null, date => ToUploadDate = date, () => ToUploadDate = null);
        }));

        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
       {
           // The message carries the same object the screen has been editing, so subscribers
           // receive every change made here.
           Messenger.Publish(new ReceiptFilterMessage(this) { Parameters = _filterParameters });
           await Navigator.Close(this);
       }));

        public IMvxCommand ResetFilterCommand => _resetFilterCommand ?? (_resetFilterCommand = new MvxCommand(() =>
        {
            FromUploadDate = null;
            ToUploadDate = null;
            // Statuses is only created by StartAsync, so this command depends on Initialize having
            // completed.
            Statuses.SelectDefault();
        }));

        /// <summary>
        /// Cached in its own field, so it does not depend on whether ResetFilterCommand was read first.
        /// </summary>
        public IMvxCommand ResetDatesFilteriOS => _resetFilterCommandiOS ?? (_resetFilterCommandiOS = new MvxCommand(() =>
        {
            FromUploadDate = null;
            ToUploadDate = null;
            Statuses.SelectDefault();
            // All is given a predicate that always returns true, so it visits every row in both
            // groups and calls Clear on each. Its boolean result is discarded.
            Items.SelectMany(d => d).All(s =>
            {
                s.Clear();
                return true;
            });
        }));

        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async () =>
        {
            await Navigator.Close(this);
        }));

        private async Task StartAsync()
        {
            // int.MinValue marks the "all statuses" entry. It cannot collide with a cast
            // ReceiptStatus value, and the callback below turns it into a null Status.
            _allItemsValue = new DictionaryItemModel(int.MinValue, TextSource.GetText("RECEIPTS_ALLBTN"));

            var statuses = new DictionaryItemModel[]
            {
                _allItemsValue,
                new DictionaryItemModel((int)ReceiptStatus.Available, TextSource.GetText("RECEIPTS_AVAILABLEBTN")),
                new DictionaryItemModel((int)ReceiptStatus.Assigned, TextSource.GetText("RECEIPTS_ASSIGNEDBTN")),
                new DictionaryItemModel((int)ReceiptStatus.Submitted, TextSource.GetText("RECEIPTS_SUBMITTEDST"))
            };

            Statuses = new SelectableListModel<DictionaryItemModel>(statuses, c =>
            {
                // For example, picking the Assigned entry stores ReceiptStatus.Assigned, while
                // picking the "all" entry stores null, meaning no status filter.
                if (c.Id == int.MinValue)
                    _filterParameters.Status = null;
                else
                    _filterParameters.Status = (ReceiptStatus)c.Id;
            });
            // When a status is already set, the matching entry is selected; otherwise the first
            // entry, "all", is selected. A status outside the three listed values matches nothing,
            // so Selected becomes null.
            Statuses.Selected = _filterParameters.Status.HasValue ? Statuses.FirstOrDefault(x => x.Id == ((int)_filterParameters.Status)) : Statuses.FirstOrDefault();

            // The status group is built without a header, so its HeaderTitle stays null; only the
            // date group gets a title.
            var values = new Group
            {
                new Item()
                {
                    Hint = TextSource.GetText("RECEIPTS_STATUS"),
                    ItemType = ItemType.Select,
                    SetSelectedItem = s => { Statuses.Selected = s; },
                    FilterItems = Statuses
                }
            };
            var dates = new Group(TextSource.GetText("_MOBILE_UPLOADDATE").ToUpper())
                {
                    new Item()
                    {
                        Hint = TextSource.GetText("RECEIPTS_FROM"),
                        ItemType = ItemType.Date,
                        Text = TextSource.GetText("_MOBILE_DDMMYYYY"),

                        GetDate = () => (FromUploadDate != null ? FromUploadDate.Value.DateTime : DateTime.Now),
                        SetDateAction = s => { FromUploadDate = s; }
                    },
                    new Item()
                    {
                        Hint = TextSource.GetText("RECEIPTS_TO"),
                        ItemType = ItemType.Date,
                        Text = TextSource.GetText("_MOBILE_DDMMYYYY"),

                        GetDate = () => (ToUploadDate != null ? ToUploadDate.Value.DateTime : DateTime.Now),
                        SetDateAction = s => { ToUploadDate = s; }
                   }
                };

            Items = new[] { values, dates };
        }

        /// <summary>
        /// One row type serves both kinds of filter row. ItemType selects the behaviour, and the
        /// delegates assigned in StartAsync route reads and writes back to the view model.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDateAction;
            public Action<DictionaryItemModel> SetSelectedItem;
            private string _hint;
            private DictionaryItemModel _ctype;
            public ItemType ItemType;

            public Item() : base(false)
            {
            }

            public SelectableListModel<DictionaryItemModel> FilterItems { get; set; }
            public string Text { get; set; }
            public bool IsEditable => true;

            public DictionaryItemModel CType
            {
                get => _ctype;
                set
                {
                    _ctype = value;
                    // The value is stored locally and also forwarded, so the view model's
                    // Statuses.Selected follows the row's choice.
                    SetSelectedItem?.Invoke(value);
                }
            }

            public DateTime? DateF
            {
                // The date is not cached here: each read goes through GetDate, so the row always
                // reflects the view model's current value.
                get => GetDate();
                set
                {
                    SetDateAction?.Invoke(value);
                    // The notification is raised after the write so that bound views re-read the
                    // date through GetDate.
                    RaisePropertyChanged(() => DateF);
                }
            }

            public string Hint { get => _hint; set => SetProperty(ref _hint, value); }

            /// <summary>
            /// A select row resets its list to the default entry. A date row sets DateF to null,
            /// which flows through SetDateAction and clears the matching upload date.
            /// </summary>
            public void Clear()
            {
                if (ItemType == ItemType.Select)
                    FilterItems.SelectDefault();
                if (ItemType == ItemType.Date)
                    DateF = null;
            }
        }

        /// <summary>
        /// A list of rows with an optional header, which defaults to null when none is passed.
        /// </summary>
        public class Group : List<Item>
        {
            public Group(string header = null)
            {
                HeaderTitle = header;
            }
            public string HeaderTitle { get; set; }
        }
    }
}
