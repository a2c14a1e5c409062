/*
 * Backs the advances filter screen, where the user picks a status and a range of submit dates.
 * Prepare copies the incoming parameters into a private object, and Initialize builds the status
 * list and the table groups from it. The commands then edit, reset, publish or discard that same
 * object. Item rows hold no values of their own; their delegates read and write FromDate, ToDate
 * and Statuses, so a row edit and a command edit change the same state. Submitting publishes the
 * parameters through the messenger and closes the screen, while cancelling only closes it.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
	public class AdvanceFilterViewModel : BaseViewModel<AdvanceFilterParameters>
	{
		/// <summary>
		/// One editable table row: a Date row reads and writes through GetDate and SetDateAction,
		/// and a Select row works through FilterItems and SetSelectedItem, so only the delegates
		/// that match ItemType are set.
		/// </summary>
		public class Item : ValidatedItemModel, IEditableTableViewItem
		{
			private string _hint;
			public Func<DateTime?> GetDate;
			public Action<DateTime?> SetDateAction;

			public Action<DictionaryItemModel> SetSelectedItem;

			private DictionaryItemModel _ctype;
			public ItemType ItemType;
			public SelectableListModel<DictionaryItemModel> FilterItems { get; set; }
			public string Text { get; set; }
			public bool IsEditable => true;
			public AdvanceFilterViewModel Model { get; set; }

			/// <summary>
			/// Setting CType forwards the choice through SetSelectedItem, which for the status row
			/// sets Statuses.Selected.
			/// </summary>
			public DictionaryItemModel CType
			{
				get => _ctype;
				set
				{
					_ctype = value;
					SetSelectedItem?.Invoke(value);
				}
			}

			public DateTime? DateF
			{
				// GetDate is called without a null check, so reading DateF is valid only on Date
				// rows, the only ones that set it.
				get => GetDate();
				set
				{
					SetDateAction?.Invoke(value);
					RaisePropertyChanged(() => DateF);
				}
			}

			public string Hint
			{
				get => _hint;
				set => SetProperty(ref _hint, value);
			}

			/// <summary>
			/// For a Date row, null goes through DateF to SetDateAction, which clears FromDate or
			/// ToDate; for a Select row the shared status list returns to its default.
			/// </summary>
			public void Clear()
			{
				if (ItemType == ItemType.Date)
					DateF = null;
				if (ItemType == ItemType.Select)
					FilterItems.SelectDefault();
			}

			public Item() : base(false)
			{
			}
		}

		public class Group : List<Item>
		{
			public Group(string header = null)
			{
				HeaderTitle = header;
			}

			public string HeaderTitle { get; set; }
		}


		private readonly IDialogService _dialogService = Mvx.IoCProvider.Resolve<IDialogService>();


		private readonly IAdvanceService _advanceServices = Mvx.IoCProvider.Resolve<IAdvanceService>();
		private AdvanceFilterParameters _filterParameters;
		private IMvxCommand _setFromDateCommand;
		private IMvxCommand _setToDateCommand;
		private IMvxCommand _cancelCommand;
		private IMvxCommand _submitCommand;
		private IMvxCommand _resetFilterCommand;
		private IMvxCommand _resetFilterCommandiOS;
		private SelectableListModel<DictionaryItemModel> _statuses;
		public AdvanceFilterViewModel()
		{
		}

		public override void Prepare(AdvanceFilterParameters parameters)
		{
			// A fresh object is filled, so edits never touch the caller's instance, and a
			// cancelled screen leaves it as it was.
			_filterParameters = new AdvanceFilterParameters();
			if (parameters != null)
			{
				_filterParameters.FromDate = parameters.FromDate;
				_filterParameters.Status = parameters.Status;
				_filterParameters.ToDate = parameters.ToDate;
			}
		}

		private List<DictionaryItem> GetFinanseAdvanceStatuses()
		{
			var result = new List<DictionaryItem>();
			// Ids are given by position, pre-incremented from -1, so the first enum value gets "0"
			// and the second "1", whatever the enum's underlying numbers are.
			var id = -1;
			foreach (AdvanceStatus status in Enum.GetValues(typeof(AdvanceStatus)))
			{
				result.Add(new DictionaryItem()
				{
					Id = (++id).ToString(),
					Title = GetStatusLabel(status),
				});
			}
			return result;
		}
		private string GetStatusLabel(AdvanceStatus status)
		{
			switch (status)
			{
				case AdvanceStatus.Draft:
					return TextSource.GetText("ADVANCES_DRAFTST");
				case AdvanceStatus.Submitted:
					return TextSource.GetText("ADVANCES_SUBMITTEDST");
				case AdvanceStatus.Approved:
					return TextSource.GetText("ADVANCES_APPROVEDST");
				case AdvanceStatus.Rejected:
					return TextSource.GetText("ADVANCES_REJECTEDST");
				default:
					return TextSource.GetText("ADVANCES_DRAFTST");

			}
		}

		public override async Task Initialize()
		{
			var statuses = GetFinanseAdvanceStatuses().Select(d => new DictionaryItemModel(d)).ToList();
			// The int.MinValue id marks the "all" entry; after the ascending sort it precedes
			// every status, and choosing it sets Status to null instead of casting.
			var all = new DictionaryItemModel(int.MinValue, TextSource.GetText("ADVANCES_ALLST"));
			statuses.Add(all);
			statuses.Sort((a, b) => a.Id.CompareTo(b.Id));
			Statuses = new SelectableListModel<DictionaryItemModel>(statuses, (rt) =>
			{
				if (rt.Id == int.MinValue)
				{
					_filterParameters.Status = null;
				}
				else {
					_filterParameters.Status = (AdvanceStatus)rt.Id;
				}
			});
			if (_filterParameters.Status.HasValue)
			{
				// First throws InvalidOperationException if no entry's id equals the status's
				// numeric value.
				Statuses.Selected = Statuses.First(s => s.Id == (int)_filterParameters.Status.Value);
			}
			else
			{
				Statuses.SelectDefault();
			}
			// Runs after Statuses is assigned, because the status row stores that list as its
			// FilterItems.
			CreateItems();
			await CompletedTask;


		}
		public Group[] Items
		{
			get; private set;
		}
		public SelectableListModel<DictionaryItemModel> Statuses
		{
			get => _statuses;
			set
			{
				_statuses = value;
				RaisePropertyChanged(() => Statuses);
			}
		}

		public string Title => TextSource.GetText("_MOBILE_FILTER");

		public DateTimeOffset? FromDate
		{
			get => _filterParameters.FromDate;
			set
			{
				_filterParameters.FromDate = value;
				RaisePropertyChanged(() => FromDate);
			}
		}
		public DateTimeOffset? ToDate
		{
			get => _filterParameters.ToDate;
			set
			{
				_filterParameters.ToDate = value;
				RaisePropertyChanged(() => ToDate);
			}
		}

		/// <summary>
		/// Cached in its own field, so it does not depend on whether ResetFilterCommand was read first.
		/// </summary>
		public IMvxCommand ResetDatesFilteriOS => _resetFilterCommandiOS ?? (_resetFilterCommandiOS = new MvxCommand(() =>
		{
			FromDate = null;
			ToDate = null;
			Statuses.SelectDefault();
			// All is used only to visit rows, and the lambda always returns true so none is
			// skipped; Items must already exist, so Initialize has to run before this command.
			Items.SelectMany(d => d).All((s) =>
			{
				s.Clear();
				return true;
			});
		}));

		/// <summary>
		/// Clears only the view model's values and leaves the Item rows alone, unlike
		/// ResetDatesFilteriOS.
		/// </summary>
		public IMvxCommand ResetFilterCommand => _resetFilterCommand ?? (_resetFilterCommand = new MvxCommand(() =>
		{
			FromDate = null;
			ToDate = null;
			Statuses.SelectDefault();
		}));

		public IMvxCommand SetFromDateCommand => _setFromDateCommand ?? (_setFromDateCommand = new MvxCommand(() =>
		{
			// The first callback stores the picked date and the second clears FromDate, so the
			// picker can also remove the bound.
			_dialogService.ShowDatePicker(FromDate, null, null, (date) =>
			{
				FromDate = date;
			}, () => { FromDate = null; });
		}));

		public IMvxCommand SetToDateCommand => _setToDateCommand ?? (_setToDateCommand = new MvxCommand(() =>
		{
			_dialogService.ShowDatePicker(ToDate, null, null, (date) =>
			{
				ToDate = date;
			}, () => { ToDate = null; });
		}));

		public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
		{
			// A stored DateTime.MinValue in UTC counts as no bound and is sent as null.
			if (_filterParameters.FromDate == DateTime.MinValue.ToUniversalTime())
				_filterParameters.FromDate = null;
			if (_filterParameters.ToDate == DateTime.MinValue.ToUniversalTime())
				_filterParameters.ToDate = null;
			// Listeners receive the working object itself, so they see every change made on this
			// screen.
			Messenger.Publish(new AdvancesFilterMessage(this) { Parameters = _filterParameters });
			await Navigator.Close(this);
		}));

		public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(async () =>
		{
			await Navigator.Close(this);
		}));

		private void CreateItems()
		{
			var group_1 = new Group
			{
				new Item
				{
					Hint =  TextSource.GetText("ADVANCES_COLUMNSTATUS"),
					ItemType = ItemType.Select,
					SetSelectedItem = (s) =>
					{
						// This is the CType setter's target, so a row selection updates the same
						// list that ResetFilterCommand resets.
						Statuses.Selected = s;
					},
					FilterItems =  Statuses,
					Model = this,
				},
			};

			var group_2 = new Group(
				TextSource.GetText("_MOBILE_ADVANCESUBMITDATE").ToUpper()
				)
			{
				new Item
				{

					// When FromDate is unset the row shows DateTime.Now; a picked DateTime becomes
					// a DateTimeOffset, which takes the local offset unless its Kind is Utc, and
					// null clears FromDate.
					Hint = TextSource.GetText("ADVANCES_DATEFROM"),
					ItemType = ItemType.Date,
					Text = TextSource.GetText("_MOBILE_DDMMYYYY"),
					GetDate = () => FromDate.HasValue ? FromDate.Value.DateTime : DateTime.Now,
					SetDateAction = (s) => { FromDate = s == null ? (DateTimeOffset?)null : new DateTimeOffset(s.GetValueOrDefault()); },
					Model = this,
				},
				new Item
				{

					Hint = TextSource.GetText("ADVANCES_DATETO"),
					ItemType = ItemType.Date,
					Text = TextSource.GetText("_MOBILE_DDMMYYYY"),
					GetDate = () => ToDate.HasValue ? ToDate.Value.DateTime : DateTime.Now,
					SetDateAction = (s) => { ToDate = s == null ? (DateTimeOffset?)null : new DateTimeOffset(s.GetValueOrDefault()); },
					Model = this,
				},
			};

			// The status row comes first without a header, then the date rows under the
			// upper-cased submit-date header.
			Items = new[]
			{
				group_1,
				group_2
			};
		}
	}
}
