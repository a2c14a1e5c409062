/*
 * Backs a correspondence filter screen. Prepare takes a CorrespondenceFilterParameters object, or
 * a new one when given null, and RefreshData builds the type list and two sections of editable
 * rows from it. Date and type edits write straight into that same parameters object, whether they
 * come through the commands or through the nested Item rows. Submitting publishes the object in a
 * CorrespondenceFilterMessage and closes the view, while cancelling only closes it. Prepare must
 * run before FromDate, ToDate or the reset commands are used, because they read _filterParameters
 * and CorrespondenceTypes without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceFilterViewModel : BaseViewModel<CorrespondenceFilterParameters>
    {
        /// <summary>
        /// This is the instance handed to Prepare, not a copy, and it is shared by the date
        /// properties, the type selection callback and the submitted message.
        /// </summary>
        CorrespondenceFilterParameters _filterParameters;
        MoveChooserItem _currentMove;

        IMvxCommand _setFromDateCommand;
        IMvxCommand _setToDateCommand;
        IMvxCommand _submitCommand;
        IMvxCommand _iosSubmitCommand;
        IMvxCommand _cancelCommand;
        IMvxCommand _resetDatesFilter;
        IMvxCommand _resetDatesFilteriOS;
        /// <summary>
        /// This is the "All" entry, marked by Id Int32.MinValue, and choosing it clears the type
        /// filter to null.
        /// </summary>
        DictionaryItemModel _typeAllItemsValue;

        SelectableListModel<DictionaryItemModel> _correspondenceTypes;

        IDictionaryService _dictionaryService;
        IDialogService _dialogService;

        /// <summary>
        /// RefreshData fills this with two groups in display order: the date section first, then
        /// the type section.
        /// </summary>
        List<Group> _items;

        public List<Group> Items
        {
            get => _items;
            set { _items = value; RaisePropertyChanged(() => Items); }
        }

        public CorrespondenceFilterViewModel(IDictionaryService dictionaryService, IDialogService dialogService)
        {
            _dictionaryService = dictionaryService;
            _dialogService = dialogService;
        }
        public override void Prepare(CorrespondenceFilterParameters parameters)
        {
            _filterParameters = parameters ?? new CorrespondenceFilterParameters();
            RefreshData();
        }

        public string Title => TextSource.GetText("_MOBILE_FILTER");

        public DateTimeOffset? FromDate
        {
            get => _filterParameters.FromDate;
            set { _filterParameters.FromDate = value; RaisePropertyChanged(() => FromDate); }
        }

        public DateTimeOffset? ToDate
        {
            get => _filterParameters.ToDate;
            set { _filterParameters.ToDate = value; RaisePropertyChanged(() => ToDate); }
        }

        public string Date => TextSource.GetText("_MOBILE_DATE");

        public SelectableListModel<DictionaryItemModel> CorrespondenceTypes
        {
            get => _correspondenceTypes;
            set { _correspondenceTypes = value; RaisePropertyChanged(() => CorrespondenceTypes); }
        }
        public IMvxCommand ResetFilterCommand
        {
            get
            {
                // Each command is built on its first read and then cached, so bindings always get
                // the same instance.
                _resetDatesFilter = _resetDatesFilter ?? new MvxCommand(() =>
                {
                    FromDate = null;
                    ToDate = null;
                    CorrespondenceTypes.SelectDefault();
                });
                return _resetDatesFilter;
            }
        }
        public IMvxCommand ResetDatesFilteriOS
        {
            get
            {
                _resetDatesFilteriOS = _resetDatesFilteriOS ?? new MvxCommand(() =>
                {
                    FromDate = null;
                    ToDate = null;
                    CorrespondenceTypes.SelectDefault();
                    // All is used here only to run Clear on every row of every group. The lambda
                    // always returns true, so enumeration never stops early: each date row nulls
                    // its date and the type row reselects the default.
                    Items.SelectMany(d => d).All(s => { s.Clear(); return true; });
                });
                return _resetDatesFilteriOS;
            }
        }
        public IMvxCommand SetFromDateCommand
        {
            get
            {
                _setFromDateCommand = _setFromDateCommand ?? new MvxCommand(() =>
                {
                    // The picker opens at the current date. The first callback stores the chosen
                    // date and the second clears it to null.
                    _dialogService.ShowDatePicker(FromDate, null, null, 
                            (date) => {
                                FromDate = date;
                            }, () => {
                                FromDate = null;
                            });
                });
                return _setFromDateCommand;
            }
        }
        public IMvxCommand SetToDateCommand
        {
            get
            {
                _setToDateCommand = _setToDateCommand ?? new MvxCommand(() =>
                {
                    _dialogService.ShowDatePicker(ToDate, null, null, 
                         (date)=> { ToDate = date; },
                        () => { ToDate = null; });
                });
                return _setToDateCommand;
            }
        }
        public IMvxCommand SubmitCommand
        {
            get
            {
                _submitCommand = _submitCommand ?? new MvxCommand(async () =>
                {
                    // The message carries the live parameters object, so subscribers see every
                    // edit made on this screen; it is published before the view closes.
                    Messenger.Publish(new CorrespondenceFilterMessage(this) { Parameters = _filterParameters });
                    await Navigator.Close(this);
                });
                return _submitCommand;
            }
        }

        public IMvxCommand IosSubmitCommand
        {
            get
            {
                _iosSubmitCommand = _iosSubmitCommand ?? new MvxCommand(async () =>
                {
                    Messenger.Publish(new CorrespondenceFilterMessage(this) { Parameters = _filterParameters });
                    await Navigator.Close(this);
                });
                return _iosSubmitCommand;
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(async () =>
                {
                    await Navigator.Close(this);
                });
                return _cancelCommand;
            }
        }
        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            await MonitorAppSettings(true);
        }

        void RefreshData()
        {
            List<DictionaryItemModel> ctypefilter =  new List<DictionaryItem> { new DictionaryItem(){Id = "1", Title = TextSource.GetText("CORRESPONDENCE_CHAT")},
                new DictionaryItem(){Id = "2", Title = TextSource.GetText("CORRESPONDENCE_EMAIL")}}.Select(d => new DictionaryItemModel(d)).ToList();

            _typeAllItemsValue = new DictionaryItemModel(Int32.MinValue, TextSource.GetText("CORRESPONDENCE_ALL"));
            ctypefilter.Add(_typeAllItemsValue);
            // Sorting by Id puts the Int32.MinValue "All" entry first, so Ids 1, 2 and MinValue
            // end up ordered MinValue, 1, 2.
            ctypefilter.Sort((a,b)=> {return a.Id.CompareTo(b.Id);});
            // The callback runs on each selection. The sentinel maps to a null CorrespondenceType,
            // meaning no type filter, and any other Id is cast straight to the enum.
            CorrespondenceTypes = new SelectableListModel<DictionaryItemModel>(ctypefilter, (ct) =>
            {
                if (ct.Id == Int32.MinValue)
                    _filterParameters.CorrespondenceType = null;
                else
                    _filterParameters.CorrespondenceType = (CorrespondenceType)ct.Id;
            });
            // A type already set in the parameters is reselected by using its enum value as a list
            // index. After the sort, index 0 is "All", so a value of 1 picks the entry at index 1.
            // In every other case the default entry is selected.
            if (_filterParameters.CorrespondenceType.HasValue && CorrespondenceTypes.Selected == null)
            {
                CorrespondenceTypes[(int)_filterParameters.CorrespondenceType.Value].Select();
            }
            else CorrespondenceTypes.SelectDefault();         

            // The type row writes its choice back through SetSelectedItem, which assigns
            // CorrespondenceTypes.Selected.
            var section1 = new Group()
                {
                    new Item() {Hint = TextSource.GetText("_MOBILE_TYPE"), ItemType = ItemType.Select, SetSelectedItem = s => CorrespondenceTypes.Selected = s, FilterItems = CorrespondenceTypes, Model = this }
                };
            // Date rows read through GetDate, which falls back to DateTime.Now when no date is
            // set, so a row shows today's date even while the filter date is null. SetDateAction
            // writes the value back to FromDate or ToDate, converting DateTime implicitly to
            // DateTimeOffset.
            var section = new Group(TextSource.GetText("_MOBILE_DATE").ToUpper())
                {
                    new Item() {Hint = TextSource.GetText("CORRESPONDENCE_FROM"), ItemType = ItemType.Date, Text = TextSource.GetText("_MOBILE_MMDDYYYY"),  GetDate =()=> {return FromDate.HasValue? FromDate.Value.DateTime : DateTime.Now; }, SetDateAction =(s) => {FromDate = s??null; },  Model = this},
                    new Item() {Hint = TextSource.GetText("CORRESPONDENCE_TO"), ItemType = ItemType.Date, Text = TextSource.GetText("_MOBILE_MMDDYYYY"), GetDate =()=> {return ToDate.HasValue? ToDate.Value.DateTime : DateTime.Now; },  SetDateAction =(s) => { ToDate = s??null;}, Model = this  }
                };

            //then put them together
            Items = new List<Group>();
            Items.Add(section);
            Items.Add(section1);
        }

        /// <summary>
        /// Each Item is one editable row. ItemType decides whether it uses the date delegates or
        /// the type list, and Model links it back to the owning view model for Clear.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            string _hint;
            //for the date picker
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDateAction;

            public Action<DictionaryItemModel> SetSelectedItem;

            public bool IsEditable => true;

            public SelectableListModel<DictionaryItemModel> FilterItems { get; set; }

            public string Text { get; set; }

            DictionaryItemModel _ctype;
            /// <summary>
            /// Setting CType forwards the value through SetSelectedItem, so the row's choice
            /// reaches the owning list.
            /// </summary>
            public DictionaryItemModel CType { get => _ctype;
                set { _ctype = value; SetSelectedItem?.Invoke(value); } }

            public DateTime? DateF
            {
                // GetDate is called without a null check, so reading DateF on a row that never set
                // it throws NullReferenceException.
                get => GetDate();
                set { SetDateAction?.Invoke(value); RaisePropertyChanged(() => DateF); }
            }

            public string Hint { get => _hint; set => SetProperty(ref _hint, value); }

            public CorrespondenceFilterViewModel Model;
            public Item():base(false)
            {

            }

            public ItemType ItemType;

            /// <summary>
            /// A date row writes null through DateF into the view model's date. A type row
            /// reselects the list default and pushes it back through CType.
            /// </summary>
            public void Clear()
            {
                if (ItemType == ItemType.Date)
                {
                    DateF = null;            
                }
                if (ItemType == ItemType.Select)
                {
                    Model.CorrespondenceTypes.SelectDefault();
                    CType = Model.CorrespondenceTypes.Selected;
                }
            }
        }

        /// <summary>
        /// A section of rows with an optional header: the type section has none, and the date
        /// section uses the upper-cased date label.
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
