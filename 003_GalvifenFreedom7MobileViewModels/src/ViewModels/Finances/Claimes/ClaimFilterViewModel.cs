/*
 * Backs a claim filter-and-sort screen. Prepare copies the incoming parameters, or a default that
 * sorts by id 4, into private fields and the date properties. Initialize then builds three
 * selectable lists (statuses, categories fetched for the current move, sort options) and the
 * grouped rows in Items2D. Selection callbacks, date-picker commands and SelectCommandIOS write
 * into the fields. SubmitCommand packs those fields into fresh ClaimFilterParameters, publishes
 * them in a ClaimFilterMessage and closes; CancelCommand just closes. Prepare must run before
 * Initialize, and Initialize before the reset and row commands, because each step reads what the
 * previous one set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimFilterViewModel : BaseViewModel<ClaimFilterParameters>
    {
        /// <summary>
        /// Holds the incoming filter, or the default one created in Prepare. Initialize reads it to
        /// choose the starting selections, so Prepare has to run first.
        /// </summary>
        private ClaimFilterParameters _filterParameters;
        private IMvxCommand _setFromCreatedDateCommand;
        private IMvxCommand _setToCreatedDateCommand;
        private IMvxCommand _setFromSubmittedDateCommand;
        private IMvxCommand _setToSubmittedDateCommand;
        private IMvxCommand _cancelCommand;
        private IMvxCommand _submitCommand;
        private IMvxCommand _resetFilterCommand;
        /// <summary>
        /// These are the working filter values that SubmitCommand copies into the published
        /// parameters. Null means no filter on that field. The selection callbacks, the date
        /// setters and SelectCommandIOS write them.
        /// </summary>
        private ClaimStatus? _status;
        private int? _category;
        private int? _sortBy;
        private DateTimeOffset? _fromCreatedDate;
        private DateTimeOffset? _toCreatedDate;
        private DateTimeOffset? _fromSubmittedDate;
        private DateTimeOffset? _toSubmittedDate;

        private readonly IDictionaryService _dictionaryService;
        private readonly IDialogService _dialogService;
        private readonly IClaimService _claimService;

        private IMvxCommand<object> _selectCommandIOS;
        private Group[] _items;
        private SelectableListModel<DictionaryItemModel> _statuses;
        private SelectableListModel<DictionaryItemModel> _sortByItems;
        private SelectableListModel<DictionaryItemModel> _categories;
        private IMvxCommand<int> _setSortByCommand;

        /// <summary>
        /// Holds the sections of the grouped row list. CreateItems replaces the whole array at
        /// once, and assigning it raises PropertyChanged for Items2D.
        /// </summary>
        public Group[] Items2D
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items2D);
            }
        }

        public ClaimFilterViewModel(IDictionaryService dictionaryService, IDialogService dialogService, IClaimService claimService)
        {
            _dictionaryService = dictionaryService;
            _dialogService = dialogService;
            _claimService = claimService;
        }

        public override void Prepare(ClaimFilterParameters parameters)
        {
            // A null argument gets a default filter with SortById 4. That is the created-date
            // entry of GetFinanseClaimSortBy and the same id ResetFilterCommand restores.
            _filterParameters = parameters ?? new ClaimFilterParameters
            {
                SortById = 4
            };

            // Dates go through their properties so bindings get change notifications. Category,
            // status and sort go straight to fields, because their lists are not built until
            // Initialize.
            ToSubmittedDate = _filterParameters.ToSubmittedDate;
            FromSubmittedDate = _filterParameters.FromSubmittedDate;
            ToCreatedDate = _filterParameters.ToCreatedDate;
            FromCreatedDate = _filterParameters.FromCreatedDate;
            _category = _filterParameters.CategoryId;
            _status = _filterParameters.Status;
            _sortBy = _filterParameters.SortById;
        }

        /// <summary>
        /// Builds the status, category and sort lists; each selects what the incoming filter
        /// holds, else its "all" entry (int.MinValue, first after sorting by id).
        /// </summary>
        public override async Task Initialize()
        {
            // Each status becomes an item whose id is its position in GetFinanseClaimStatuses, not
            // a value read from the enum.
            var statuses = GetFinanseClaimStatuses().Select(d => new DictionaryItemModel(d)).ToList();
            statuses.Add(new DictionaryItemModel(int.MinValue, TextSource.GetText("CLAIMS_ALL")));
            // Sorting by id puts the int.MinValue "all" entry first, which is what
            // Statuses.First() picks when no status is filtered. For example, ids 0, 1, 2 plus
            // int.MinValue sort to int.MinValue, 0, 1, 2.
            statuses.Sort((a, b) => a.Id.CompareTo(b.Id));
            Statuses = new SelectableListModel<DictionaryItemModel>(statuses, OnStatusSelected);
            // When the filter has a status, this picks the item whose id equals that status cast
            // to int. If nothing matches, FirstOrDefault yields null.
            Statuses.Selected = _filterParameters.Status != null ? Statuses.FirstOrDefault(IsFilteredStatus) : Statuses.First();

            // A null result from LaunchServAction is treated as no categories, which leaves only
            // the "all" entry in the list.
            var categories = (await LaunchServAction(() => _claimService.GetCategories(AppSettings.CurrentMove.MoveId)) ?? Enumerable.Empty<ExpenseCategoryModel>())
                .Select(c => new DictionaryItemModel(c.ExpenseCategoryId, c.Name)).ToList();
            categories.Add(new DictionaryItemModel(int.MinValue, TextSource.GetText("CLAIMS_ALL")));
            categories.Sort((a, b) => a.Id.CompareTo(b.Id));
            Categories = new SelectableListModel<DictionaryItemModel>(categories, OnCategorySelected);
            Categories.Selected = _filterParameters.CategoryId != null ? Categories.FirstOrDefault(IsFilteredCategory) : Categories.First();

            // Sort options get no "all" entry. The incoming SortById picks the selection, and with
            // no match Selected is null.
            SortByItems = new SelectableListModel<DictionaryItemModel>(GetFinanseClaimSortBy().Select(d => new DictionaryItemModel(d)), OnSortBySelected);
            SortByItems.Selected = SortByItems.FirstOrDefault(IsFilteredSortBy);

            // CreateItems iterates SortByItems and captures Categories and Statuses, so it must
            // come after all three are built.
            CreateItems();
        }

        private List<Services.DTO.Dictionary.DictionaryItem> GetFinanseClaimStatuses()
        {
            var statuses = new List<Services.DTO.Dictionary.DictionaryItem>();
            int index = 0;
            // The ids form a counter starting at 0, in the order Enum.GetValues returns, which is
            // ascending underlying value. OnStatusSelected later casts a selected id back to
            // ClaimStatus.
            foreach (ClaimStatus status in Enum.GetValues(typeof(ClaimStatus)))
            {
                statuses.Add(new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = index++.ToString(),
                    Title = GetStatusLabel(status)
                });
            }

            return statuses;
        }

        private string GetStatusLabel(ClaimStatus status)
        {
            switch (status)
            {
                case ClaimStatus.Draft:
                    return TextSource.GetText("CLAIMS_DRAFTST");

                case ClaimStatus.Submitted:
                    return TextSource.GetText("CLAIMS_SUBMITTEDST");

                case ClaimStatus.Returned:
                    return TextSource.GetText("CLAIMS_RETURNEDST");

                case ClaimStatus.Reviewed:
                    return TextSource.GetText("CLAIMS_REVIEWEDST");

                case ClaimStatus.Reconciled:
                    return TextSource.GetText("CLAIMS_RECONCILEDST");

                // Any status without its own case shows the draft label.
                default:
                    return TextSource.GetText("CLAIMS_DRAFTST");
            }
        }

        /// <summary>
        /// Returns fixed sort options with ids 0 to 6. Id 4, created date, is the default used by
        /// Prepare and by ResetFilterCommand.
        /// </summary>
        private List<Services.DTO.Dictionary.DictionaryItem> GetFinanseClaimSortBy()
        {
            return new List<Services.DTO.Dictionary.DictionaryItem>
            {
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "0",
                    Title = TextSource.GetText("MOBILE_FINANCES_SORT_A_Z"),
                },
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "1",
                    Title = TextSource.GetText("MOBILE_FINANCES_SORT_Z_A"),
                },
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "2",
                    Title = TextSource.GetText("CLAIMS_COLCATEGORY"),
                },
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "3",
                    Title = TextSource.GetText("CLAIMS_COLSTATUS"),
                },
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "4",
                    Title = TextSource.GetText("CLAIMS_COLCREATEDDATE"),
                },
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "5",
                    Title = TextSource.GetText("CLAIMS_COLSUBMITDATE"),
                },
                new Services.DTO.Dictionary.DictionaryItem
                {
                    Id = "6",
                    Title = TextSource.GetText("CLAIMS_COLAMOUNT"),
                },
            };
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

        public SelectableListModel<DictionaryItemModel> SortByItems
        {
            get => _sortByItems;
            set
            {
                _sortByItems = value;
                RaisePropertyChanged(() => SortByItems);
            }
        }

        public SelectableListModel<DictionaryItemModel> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        public string Title => TextSource.GetText("_MOBILE_FILTERANDSORT");

        public DateTimeOffset? FromCreatedDate
        {
            get => _fromCreatedDate;
            set
            {
                _fromCreatedDate = value;
                RaisePropertyChanged(() => FromCreatedDate);
            }
        }

        public DateTimeOffset? ToCreatedDate
        {
            get => _toCreatedDate;
            set
            {
                _toCreatedDate = value;
                RaisePropertyChanged(() => ToCreatedDate);
            }
        }

        public DateTimeOffset? FromSubmittedDate
        {
            get => _fromSubmittedDate;
            set
            {
                _fromSubmittedDate = value;
                RaisePropertyChanged(() => FromSubmittedDate);
            }
        }

        public DateTimeOffset? ToSubmittedDate
        {
            get => _toSubmittedDate;
            set
            {
                _toSubmittedDate = value;
                RaisePropertyChanged(() => ToSubmittedDate);
            }
        }

        /// <summary>
        /// The command is created on first read and cached. It clears all four dates, returns
        /// status and category to their default selections and sets sort back to id 4. It neither
        /// publishes nor closes, so the reset only takes effect on submit.
        /// </summary>
        public IMvxCommand ResetFilterCommand => _resetFilterCommand ?? (_resetFilterCommand =
            new MvxCommand(() =>
            {
                FromCreatedDate = default(DateTimeOffset?);
                ToCreatedDate = default(DateTimeOffset?);
                FromSubmittedDate = default(DateTimeOffset?);
                ToSubmittedDate = default(DateTimeOffset?);
                // Statuses has no null check here, unlike the two lists below, so this command
                // expects Initialize to have finished.
                Statuses.SelectDefault();
                Categories?.SelectDefault();

                if (SortByItems != null)
                {
                    SortByItems.Selected = SortByItems.FirstOrDefault(s => s.Id == 4);
                }
            }));

        /// <summary>
        /// Builds a new command on every read. After the shared reset it rebuilds Items2D so the
        /// sort rows pick up the restored selection.
        /// </summary>
        public IMvxCommand ResetFilterCommandiOS => new MvxCommand(() =>
        {
            ResetFilterCommand.Execute();
            CreateItems();
        });

        public IMvxCommand<int> SetSortByCommand => _setSortByCommand ?? (_setSortByCommand =
            new MvxCommand<int>(sortByID =>
            {
                // This writes the sort id into the incoming parameters object, which SubmitCommand
                // does not read, and into _sortBy, which SubmitCommand publishes.
                _filterParameters.SortById = sortByID;
                _sortBy = sortByID;
            }));

        /// <summary>
        /// Opens the picker at the current value. The first callback stores the chosen date and the
        /// second clears it to null. The three commands below do the same for the other dates.
        /// </summary>
        public IMvxCommand SetFromCreatedDateCommand => _setFromCreatedDateCommand ?? (_setFromCreatedDateCommand =
                     new MvxCommand(() =>
                     {
                         _dialogService.ShowDatePicker(
                             FromCreatedDate,
                             null,
                             null,
                             date => FromCreatedDate = date,
                             () => FromCreatedDate = null);
                     }));

        public IMvxCommand SetToCreatedDateCommand => _setToCreatedDateCommand ?? (_setToCreatedDateCommand =
                    new MvxCommand(() =>
                    {
                        _dialogService.ShowDatePicker(
                            ToCreatedDate,
                            null,
                            null,
                            date => ToCreatedDate = date,
                            () => ToCreatedDate = null);
                    }));

        public IMvxCommand SetFromSubmittedDateCommand => _setFromSubmittedDateCommand ?? (_setFromSubmittedDateCommand =
                     new MvxCommand(() =>
                     {
                         _dialogService.ShowDatePicker(
                             FromSubmittedDate,
                             null,
                             null,
                             date => FromSubmittedDate = date,
                             () => FromSubmittedDate = null);
                     }));

        public IMvxCommand SetToSubmittedDateCommand => _setToSubmittedDateCommand ?? (_setToSubmittedDateCommand =
                    new MvxCommand(() =>
                    {
                        _dialogService.ShowDatePicker(
                            ToSubmittedDate,
                            null,
                            null,
                            date => ToSubmittedDate = date,
                            () => ToSubmittedDate = null);
                    }));

        /// <summary>
        /// Cached after first read. The fresh parameters object is built only from the working
        /// fields, so subscribers get a ClaimFilterMessage carrying exactly what the screen shows.
        /// </summary>
        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
        {
            var parameters = new ClaimFilterParameters
            {
                CategoryId = _category,
                Status = _status,
                SortById = _sortBy,
                FromCreatedDate = _fromCreatedDate,
                ToCreatedDate = _toCreatedDate,
                FromSubmittedDate = _fromSubmittedDate,
                ToSubmittedDate = _toSubmittedDate,
            };
            Messenger.Publish(new ClaimFilterMessage(this)
            {
                Parameters = parameters,
            });
            // Close runs after Publish, so subscribers have already received the new filter when
            // closing starts.
            await Navigator.Close(this);
        }));

        /// <summary>
        /// Closes without publishing, so every change made on this screen is dropped.
        /// </summary>
        public IMvxCommand CancelCommand => _cancelCommand
            ?? (_cancelCommand = new MvxCommand(async () => await Navigator.Close(this)));

        /// <summary>
        /// Created on first read and kept through the assignment. Only sort rows
        /// (ItemType.Collection) react; tapping any other row type does nothing.
        /// </summary>
        public IMvxCommand<object> SelectCommandIOS
        {
            get
            {
                return _selectCommandIOS = _selectCommandIOS
                ?? new MvxCommand<object>((object i) =>
                {
                    if (((Item)i).ItemType == ItemType.Collection)
                    {
                        foreach (var itm in Items2D)
                        {
                            // All stops at the first false, so the lambda returns true to reach
                            // every row in the group. With the outer loop and the line below, the
                            // tapped row ends up as the only selected one.
                            itm.All((s) => { s.IsSelected = false; return true; });

                        }
                        ((Item)i).IsSelected = true;
                        // Only _sortBy changes here; SortByItems.Selected keeps its old value.
                        // SubmitCommand reads _sortBy, so this tap is what gets sent.
                        _sortBy = ((Item)i).Id;
                    }
                });
            }
        }
        /// <summary>
        /// Represents one row of Items2D. Date rows use GetDate and SetDate, picker rows use
        /// GetDicts, and sort rows use Id and IsSelected.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            /// <summary>
            /// Points back into the owning view model, so a date row reads and writes its date
            /// property instead of holding a copy.
            /// </summary>
            public Func<DateTime?> GetDate;

            public Action<DateTime?> SetDate;

            private bool _isSelected;

            /// <summary>
            /// Resolved on every read of Dicts, so the row always sees whichever list instance the
            /// view model holds at that moment.
            /// </summary>
            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;

            public int Id { get; set; }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
            public ItemType ItemType { get; set; }

            public string Title { get; set; }

            public string Text { get; set; }

            public ClaimFilterViewModel Model { get; set; }

            public DateTime? Date
            {
                // The delegates set in CreateItems return DateTime.Now when the stored date is
                // null. An unset filter date therefore shows today while the underlying value
                // stays null.
                get => GetDate();
                set
                {
                    // Stores through SetDate into the view model, where the DateTime? converts
                    // implicitly to DateTimeOffset?. The change is raised on the row as well so
                    // its own binding refreshes.
                    SetDate?.Invoke(value);
                    RaisePropertyChanged(() => Date);
                }
            }

            /// <summary>
            /// Date rows clear to null and picker rows go back to their default selection. Sort
            /// rows are left unchanged.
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

            public SelectableListModel<DictionaryItemModel> Dicts => GetDicts();

            public bool IsEditable
            {
                get { return ItemType == ItemType.Picker || ItemType == ItemType.Date || ItemType == ItemType.Claims; }
            }

            public Item()
                : base(false)
            {
            }
        }

        /// <summary>
        /// Rebuilds every row. A headerless section holds the category and status pickers; two
        /// sections hold From and To rows for created and submitted dates; the last holds one row
        /// per sort option. Initialize and ResetFilterCommandiOS call it.
        /// </summary>
        private void CreateItems()
        {
            var item = new Group();

            item.Add(new Item()
            {
                Model = this,
                Title = TextSource.GetText("CLAIMS_CATEGORY"),
                ItemType = ItemType.Picker,
                GetDicts = () => Categories,
            });

            item.Add(new Item()
            {
                Model = this,
                Title = TextSource.GetText("CLAIMS_COLSTATUS"),
                ItemType = ItemType.Picker,
                GetDicts = () => Statuses,
            });

            // Section headers are upper-cased using the current culture's rules.
            var date = new Group(TextSource.GetText("_MOBILE_CREATEDDATE").ToUpper());

            date.Add(new Item()
            {
                Model = this,
                Title = TextSource.GetText("CLAIMS_FROM"),
                ItemType = ItemType.Date,
                GetDate = () => FromCreatedDate?.DateTime ?? DateTime.Now,
                SetDate = s => FromCreatedDate = s,
                Text = TextSource.GetText("_MOBILE_DDMMYYYY"),
            });

            date.Add(new Item()
            {
                Model = this,
                Title = TextSource.GetText("CLAIMS_TO"),
                ItemType = ItemType.Date,
                GetDate = () => ToCreatedDate?.DateTime ?? DateTime.Now,
                SetDate = s => ToCreatedDate = s,
                Text = TextSource.GetText("_MOBILE_DDMMYYYY"),
            });

            var submissionDate = new Group(TextSource.GetText("_MOBILE_SUBMITTEDDATE").ToUpper());
            submissionDate.Add(new Item()
            {
                Model = this,
                Title = TextSource.GetText("CLAIMS_FROM"),
                ItemType = ItemType.Date,
                GetDate = () => FromSubmittedDate?.DateTime ?? DateTime.Now,
                SetDate = s => FromSubmittedDate = s,
                Text = TextSource.GetText("_MOBILE_DDMMYYYY"),
            });

            submissionDate.Add(new Item()
            {
                Model = this,
                Title = TextSource.GetText("CLAIMS_TO"),
                ItemType = ItemType.Date,
                GetDate = () => ToSubmittedDate?.DateTime ?? DateTime.Now,
                SetDate = s => ToSubmittedDate = s,
                Text = TextSource.GetText("_MOBILE_DDMMYYYY"),
            });
            var itemSort = new Group(TextSource.GetText("_MOBILE_SORT").ToUpper());

            // Each sort row copies Title, IsSelected and Id when it is created. Later changes to
            // SortByItems are not shown until CreateItems runs again.
            foreach (var sort in SortByItems)
            {
                itemSort.Add(new Item()
                {
                    Model = this,
                    ItemType = ItemType.Collection,
                    Title = sort.Title,
                    IsSelected = sort.IsSelected,
                    Id = sort.Id
                });
            }

            // The array order here is the section order on screen.
            Items2D = new[] { item, date, submissionDate, itemSort };
        }

        /// <summary>
        /// Represents a section: its rows plus an optional header. The first section in CreateItems
        /// has no header.
        /// </summary>
        public class Group : List<Item>
        {
            public Group(string header = null)
            {
                HeaderTitle = header;
            }

            public string HeaderTitle { get; set; }
        }

        /// <summary>
        /// Id int.MinValue is the "all" entry and maps to null, meaning no status filter. Any other
        /// id is cast directly to ClaimStatus.
        /// </summary>
        private void OnStatusSelected(DictionaryItemModel rt)
        {
            if (rt.Id == int.MinValue)
            {
                _status = null;

                return;
            }

            _status = (ClaimStatus)rt.Id;
        }

        /// <summary>
        /// Initialize calls this only when _filterParameters.Status is non-null, so .Value has a
        /// status to read.
        /// </summary>
        private bool IsFilteredStatus(DictionaryItemModel s)
        {
            return s.Id == (int)_filterParameters.Status.Value;
        }

        private void OnCategorySelected(DictionaryItemModel rt)
        {
            if (rt.Id == int.MinValue)
            {
                _category = null;

                return;
            }

            _category = rt.Id;
        }

        /// <summary>
        /// Initialize calls this only when CategoryId is non-null. The list ids come from
        /// ExpenseCategoryId, so they compare directly with the filter value.
        /// </summary>
        private bool IsFilteredCategory(DictionaryItemModel s)
        {
            return s.Id == _filterParameters.CategoryId.Value;
        }

        /// <summary>
        /// Unlike status and category, sort has no "all" entry, so the id is stored as it is.
        /// </summary>
        private void OnSortBySelected(DictionaryItemModel rt)
        {
            _sortBy = rt.Id;
        }

        /// <summary>
        /// Compares against the incoming SortById. Prepare sets it to 4 only when no parameters
        /// were passed.
        /// </summary>
        private bool IsFilteredSortBy(DictionaryItemModel s)
        {
            return s.Id == _filterParameters.SortById.Value;
        }
    }
}
