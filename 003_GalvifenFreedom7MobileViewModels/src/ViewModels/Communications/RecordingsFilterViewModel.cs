/*
 * Drives the recordings filter screen, which edits a RecordingFilterParameters object and hands it
 * back through the messenger. Prepare must run first, because FromDate, ToDate and the
 * type-selection callback all read or write _filterParameters directly. Initialize then builds
 * RecordingTypes and the Items groups; ResetFilterCommand and ResetDatesFilteriOS dereference
 * these and would hit null before that. Both submit commands publish a RecordingFilterMessage
 * carrying that same parameters object and close the view. CancelCommand only closes, so nothing
 * is published, even though edits were already written into _filterParameters.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using System.Collections.Generic;
using System;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
	public class RecordingsFilterViewModel
        : BaseViewModel<RecordingFilterParameters>
	{
		private RecordingFilterParameters _filterParameters;
		private SelectableListModel<DictionaryItemModel> _recordingTypes;

		private IMvxCommand _setFromDateCommand;
		private IMvxCommand _setToDateCommand;
		private IMvxCommand _submitCommand;
        private IMvxCommand _iosSubmitCommand;
		private IMvxCommand _cancelCommand;
		private IMvxCommand _resetDatesFilter;
		private IMvxCommand _resetDatesFilteriOS;

		private IDictionaryService _dictionaryService;
		private IDialogService _dialogService;

        /// <summary>
        /// Null until StartAsync runs; it is then filled with the date group first and the type
        /// group second.
        /// </summary>
        public Group[] Items { get; private set; }

		/// <summary>
		/// Create view model with specific DI
		/// </summary>
		public RecordingsFilterViewModel(
			IDictionaryService dictionaryService,
			IDialogService dialogService)
		{
			_dictionaryService = dictionaryService;
			_dialogService = dialogService;
		}

		/// <summary>
		/// Prepare VM for loading.
		/// Calls from Cirrious navigation system
		/// </summary>
		/// <param name="parameters">Filter parameters</param>
		public override void Prepare(RecordingFilterParameters parameters)
		{
			// A null argument is replaced with empty parameters so the property getters and
			// setters never dereference null.
			_filterParameters = parameters ?? new RecordingFilterParameters();
		}

		/// <summary>
		/// Call when all need data is loaded
		/// </summary>
		public override async Task Initialize()
		{
			await StartAsync();
		}

		public string Title => TextSource.GetText("_MOBILE_FILTER");

        public string Date => TextSource.GetText("_MOBILE_DATE");

        /// <summary>
        /// contain Recording type list in list element
        /// </summary>
        public SelectableListModel<DictionaryItemModel> RecordingTypes
		{
			get
			{
				return _recordingTypes;
			}
			set
			{
				_recordingTypes = value;
				RaisePropertyChanged(() => RecordingTypes);
			}
		}

		/// <summary>
		/// Date from for filtration
		/// </summary>
		public DateTimeOffset? FromDate
		{
			get
			{
				return _filterParameters.FromDate;
			}
			set
			{
				_filterParameters.FromDate = value;
                RaisePropertyChanged(() => FromDate);
			}
		}

		/// <summary>
		/// Date to for filtration
		/// </summary>
		public DateTimeOffset? ToDate
		{
			get
			{
				return _filterParameters.ToDate;
			}
			set
			{
				_filterParameters.ToDate = value;
                RaisePropertyChanged(() => ToDate);
            }
		}

        public string TypeFilterRecordingsType => TextSource.GetText("FilterRecordingsType");

		/// <summary>
		/// Clears both dates and resets the type selection; RecordingTypes must already have been
		/// built by Initialize.
		/// </summary>
		public IMvxCommand ResetFilterCommand => _resetDatesFilter ?? (_resetDatesFilter = new MvxCommand(() =>
		{
			FromDate = null;
			ToDate = null;
			RecordingTypes.SelectDefault();
		}));

        /// <summary>
        /// Cached in its own field, so it does not depend on whether ResetFilterCommand was read first.
        /// </summary>
        public IMvxCommand ResetDatesFilteriOS => _resetDatesFilteriOS ?? (_resetDatesFilteriOS = new MvxCommand(() =>
        {
            FromDate = null;
            ToDate = null;
            RecordingTypes.SelectDefault();

            // All is used here only to visit every item: the lambda always returns true, so
            // enumeration never stops early and Clear runs on each item of every group. For date
            // items, Clear sets DateF to null, which clears FromDate or ToDate again through
            // SetDateAction and raises DateF's change notification for the bound cells.
            Items.SelectMany(d => d).All(s => 
            { 
                s.Clear();
                return true; 
            });
        }));

        /// <summary>
        /// Show “From date” picker
        /// </summary>
        public IMvxCommand SetFromDateCommand => _setFromDateCommand ?? (_setFromDateCommand = new MvxCommand(() =>
        {
            // Opens the picker at the current FromDate; choosing a date stores it, and the second
            // callback clears the field to null.
            _dialogService.ShowDatePicker(
                FromDate,
                null,
                null,
                (DateTimeOffset date) =>
                {
                    FromDate = date;
                },
                () =>
                {
                    FromDate = null;
                });
        }));
        /// <summary>
        /// Show “To date” picker
        /// </summary>
        public IMvxCommand SetToDateCommand => _setToDateCommand ?? (_setToDateCommand = new MvxCommand(() =>
        {
            // Same flow as SetFromDateCommand, but it reads and writes ToDate.
            _dialogService.ShowDatePicker(
                ToDate,
                null,
                null,
                (DateTimeOffset date) =>
                {
                    ToDate = date;
                },
                () =>
                {
                    ToDate = null;
                });
        }));

        /// <summary>
        /// Command for “Submit” button. Publish filter message for recordings list and close
        /// </summary>
        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
		{
			// The message carries the _filterParameters object itself, so the receiver gets every
			// date and type edit made on this screen.
			Messenger.Publish(new RecordingFilterMessage(this)
			{
				Parameters = _filterParameters
			});

			// close
			await Navigator.Close(this);
		}));

        /// <summary>
        /// Does the same as SubmitCommand: it publishes the parameters and then closes.
        /// </summary>
        public IMvxCommand IosSubmitCommand => _iosSubmitCommand ?? (_iosSubmitCommand = new MvxCommand(async () =>
        {
            Messenger.Publish(new RecordingFilterMessage(this)
            {
                Parameters = _filterParameters
            });

            // close
            await Navigator.Close(this);
        }));

        /// <summary>
        /// Close without saving
        /// </summary>
        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async () =>
		{
			// Closes without publishing; edits already written into _filterParameters are left in
			// place.
			await Navigator.Close(this);
		}));

		/// <summary>
		/// Do actions to start
		/// </summary>
		private async Task StartAsync()
		{
			// The two type entries are fixed here; their Ids become RecordingType values through
			// the cast in the selection callback below.
			var list = new List<DictionaryItem>
				{
                    new DictionaryItem()
					{
						Id = "1",
						Title = "Audio"
					},
                    new DictionaryItem()
					{
						Id = "2",
						Title = "Video"
					}
				}
				.Select(d => new DictionaryItemModel(d))
				.ToList();
			// The "All" entry uses int.MinValue as its Id, so no real type can share it, and after
			// sorting by Id it always comes first, since no int is smaller.
			var allItem = new DictionaryItemModel(int.MinValue, TextSource.GetText("CORRESPONDENCE_ALL"));
			list.Add(allItem);
			list.Sort((a, b) =>
			{
				return a.Id.CompareTo(b.Id);
			});
			RecordingTypes = new SelectableListModel<DictionaryItemModel>
				(
					list,
					rt =>
					{
						// Selecting "All" removes the type filter by storing null. Any other item
						// is cast straight to RecordingType, so an Id of 2 stores
						// (RecordingType)2.
						if (rt.Id == int.MinValue)
						{
							_filterParameters.RecordingType = null;
						}
						else
						{
                            _filterParameters.RecordingType = (RecordingType)rt.Id;
						}
					}
				);
			// Restores an incoming type selection. First throws InvalidOperationException if the
			// stored type has no matching item, that is, any value other than the Audio and Video
			// Ids.
			if (_filterParameters.RecordingType.HasValue)
			{
				RecordingTypes.Selected = RecordingTypes.First(s =>
					s.Id == (int)_filterParameters.RecordingType.Value);
			}
			else
			{
				RecordingTypes.SelectDefault();
			}

			// Type picker row: choosing an entry sets RecordingTypes.Selected, and FilterItems
			// shares the same list so that Clear can reset it.
			var group1 = new Group()
			{
                new Item()
                {
                    Hint = TextSource.GetText("_MOBILE_TYPE"),
                    ItemType = ItemType.Select,
                    SetSelectedItem = (DictionaryItemModel s) =>
                    {
                        this.RecordingTypes.Selected = s;
                    },
                    FilterItems = RecordingTypes
                }
            };
            // Date rows read through GetDate and write through SetDateAction, so the table edits
            // FromDate and ToDate directly.
            var group2 = new Group(TextSource.GetText("_MOBILE_DATE").ToUpper())
            {
                new Item()
                {
                    Hint = TextSource.GetText("CORRESPONDENCE_FROM"),
                    ItemType = ItemType.Date,
                    Text = TextSource.GetText("_MOBILE_MMDDYYYY"),
                    GetDate = () =>
                    {
                        // With no date set, the picker starts on today. .DateTime drops the
                        // offset, so a stored 10:00 +02:00 becomes 10:00 with an unspecified kind.
                        return this.FromDate.HasValue ? this.FromDate.Value.DateTime : DateTime.Now;
                    },
                    SetDateAction = (DateTime? s) =>
                    {
                        // DateTime? converts implicitly to DateTimeOffset?. Null stays null, and a
                        // value gets its offset from its Kind: zero for Utc, the local offset for
                        // Local or Unspecified.
                        this.FromDate = s;
                    }
                },
                new Item()
                {
                    Hint = TextSource.GetText("CORRESPONDENCE_TO"),
                    ItemType = ItemType.Date,
                    Text = TextSource.GetText("_MOBILE_MMDDYYYY"),
                    GetDate = () =>
                    {
                        return this.ToDate.HasValue ? this.ToDate.Value.DateTime : DateTime.Now;
                    },
                    SetDateAction = (DateTime? s) =>
                    {
                        this.ToDate = s;
                    }
                }
            };
            Items = new Group[] { group2, group1 };
		}

        /// <summary>
        /// One editable row of the filter table, where ItemType decides which delegates matter.
        /// Select rows use FilterItems and SetSelectedItem, and Date rows use GetDate and
        /// SetDateAction.
        /// </summary>
        public class Item 
            : ValidatedItemModel, IEditableTableViewItem
        {
            private string _hint;

            public SelectableListModel<DictionaryItemModel> FilterItems { get; set; }
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDateAction;
            public Action<DictionaryItemModel> SetSelectedItem;
            private DictionaryItemModel _ctype;
            public ItemType ItemType;
            public string Text { get; set;}
            public bool IsEditable => true;

            public Item()
                : base(false)
            {
            }

            /// <summary>
            /// Setting CType forwards the choice to SetSelectedItem without raising a change
            /// notification of its own.
            /// </summary>
            public DictionaryItemModel CType
            {
                get
                {
                    return _ctype;
                }
                set
                {
                    _ctype = value;
                    SetSelectedItem?.Invoke(value);
                }
            }
            /// <summary>
            /// The getter calls GetDate with no null check, so DateF may only be read on Date rows,
            /// the only ones given GetDate. The setter stores the value through SetDateAction and
            /// then notifies.
            /// </summary>
            public DateTime? DateF
            {
                get
                {
                    return GetDate();
                }
                set
                {
                    SetDateAction?.Invoke(value);
                    RaisePropertyChanged(() => DateF);
                }
            }
            public string Hint
            {
                get
                {
                    return _hint;
                }
                set
                {
                    this.SetProperty(ref _hint, value);
                }
            }
            /// <summary>
            /// Resets the row according to its type: Select rows go back to the list default, and
            /// Date rows set DateF to null, which clears the bound filter date.
            /// </summary>
            public void Clear()
            {
                if(ItemType == ItemType.Select)
                {
                    FilterItems.SelectDefault();
                }
                if(ItemType == ItemType.Date)
                {
                    DateF = null;
                }
            }
        }
        /// <summary>
        /// A list of rows with an optional header; the type group is built without one, so its
        /// HeaderTitle stays null.
        /// </summary>
        public class Group : List<Item>
        {
            public Group(string header = null)
            {
                HeaderTitle = header;
            }
            public string HeaderTitle
            {
                get;
                set;
            }
        }
	}
}
