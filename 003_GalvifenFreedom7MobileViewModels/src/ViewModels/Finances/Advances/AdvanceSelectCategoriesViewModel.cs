/*
 * Lets the user pick expense categories for an advance from the current move's advance info, then
 * passes the choice on. Prepare stores the parameter, and Initialize loads the categories through
 * IAdvanceService. Each category is wrapped as a CategoryInfo row whose starting selection comes
 * from the parameter's SelectedIds. Taps routed through AddCategory toggle a row and recompute
 * Title and CanSave. SaveBtnClickCommand turns the selected rows into ExpenseCategoryModel objects
 * for a message or for navigation to the edit screen. SubmitCommand instead reconciles a given
 * list with the service's current advance and stores the result back.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Commands;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Galvifen.Freedom7.Mobile.Services.Helpers;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Localization;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceSelectCategoriesViewModel : BaseViewModel<AdvanceSelectCategoriesParameter>
    {
        /// <summary>
        /// Resolved from the MvvmCross IoC container when the view model is constructed, so the
        /// service must be registered before this screen is created.
        /// </summary>
        public IAdvanceService DataService = MvvmCross.Mvx.IoCProvider.Resolve<IAdvanceService>();

        private AdvanceSelectCategoriesParameter _parameter;
        ObservableCollection<AdvanceCategoryInfoModel> _categories;
        public ObservableCollection<AdvanceCategoryInfoModel> Categories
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

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public override void Prepare(AdvanceSelectCategoriesParameter parameter)
        {
            _parameter = parameter;
            // A null SelectedIds becomes an empty array so the Contains call in ConvertToInfo
            // cannot fail; with no preselection every row starts unselected.
            if (_parameter.SelectedIds == null)
            {
                _parameter.SelectedIds = new int[0];
            }
            // Reset here and set true only once Initialize has finished loading.
            _init = false;
        }

        /// <summary>
        /// The categories an advance may be requested for come from the move's advance info.
        /// </summary>
        public override async Task Initialize()
        {
            Title = TextSource.GetText("_MOBILE_ADVANCESELECTCATEGORYTITLE");
            // DataLoaded and _init are set only if the lambda runs to its end, so a failed load
            // leaves both at their earlier values.
            await LaunchServAction(async () =>
            {
                var info = await DataService.GetAdvanceInfo(AppSettings.CurrentMove.MoveId);
                // Null AvailableCategories becomes an empty collection, so Items below ends up as
                // an empty list rather than the Select throwing.
                Categories = new ObservableCollection<AdvanceCategoryInfoModel>(info.AvailableCategories ?? new List<AdvanceCategoryInfoModel>());
                // Items is built from Categories, and each row keeps a reference back to this view
                // model for its commands and text.
                Items = Categories.Select(ConvertToInfo).ToList();
                _init = true;
                DataLoaded = true;
            });
        }

        /// <summary>
        /// Chooses between navigating on to a fresh AdvanceEditViewModel and publishing the
        /// selection back by message; it starts as true.
        /// </summary>
        private bool _isNewAdvace = true;

        private bool _init = false;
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
        private List<CategoryInfo> _items;
        public List<CategoryInfo> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged("Items");
            }
        }
        private bool _canSave;
        public bool CanSave
        {
            get { return _canSave; }
            set
            {
                _canSave = value;
                RaisePropertyChanged("CanSave");
            }
        }
        /// <summary>
        /// The setter raises no change notification, so a bound view will not see a new value.
        /// </summary>
        private List<AdvanceCategoryInfoModel> _selectedCategories;
        public List<AdvanceCategoryInfoModel> SelectedCategories
        {
            get
            {
                return _selectedCategories;
            }
            set
            {
                _selectedCategories = value;
            }
        }

        private IMvxAsyncCommand<List<ExpenseCategoryModel>> _submitCommand;
        public IMvxAsyncCommand<List<ExpenseCategoryModel>> SubmitCommand
        {
            get
            {
                // Created on first access and cached, so every binding shares one command
                // instance.
                _submitCommand = _submitCommand ?? new MvxAsyncCommand<List<ExpenseCategoryModel>>(async (categoryIds) =>
                {
                    // A null or empty list only sets ServiceError to the localized validation text
                    // and returns, leaving the current advance untouched.
                    if (categoryIds == null || categoryIds.Count == 0)
                    {
                        ServiceError = new System.Collections.Generic.KeyValuePair<string, string>("Validation error", TextSource.GetText("_MOBILE_ADVANCESCATEGORIESSELECTREQUIRED"));
                        return;
                    }

                    var currentAdvance = DataService.GetCurrentAdvance();
                    foreach (var selectedCategory in categoryIds)
                    {
                        // Adds only categories whose ExpenseCategoryId is not already present. For
                        // example, a current advance holding {1,2} with a selection of {2,3}
                        // becomes {1,2,3}.
                        if (currentAdvance.Categories.FirstOrDefault(s => selectedCategory.ExpenseCategoryId == s.ExpenseCategoryId) == null)
                        {
                            currentAdvance.Categories.Add(new AdvanceExpenseCategoryModel()
                            {
                                ExpenseCategoryId = selectedCategory.ExpenseCategoryId,
                                ExpenseCategoryName = selectedCategory.Name,
                                IsValid = true
                            });
                        }
                    }
                    // Removes entries that are no longer in the selection, and i-- re-checks the
                    // index that shifted down after RemoveAt. Continuing the example, {1,2,3}
                    // becomes {2,3}.
                    for (int i = 0; i < currentAdvance.Categories.Count; i++)
                    {
                        if (categoryIds.FirstOrDefault(s => s.ExpenseCategoryId == currentAdvance.Categories[i].ExpenseCategoryId) == null)
                        {
                            currentAdvance.Categories.RemoveAt(i);
                            i--;
                        }
                    }
                    // The reconciled advance is written back before the screen closes, so the next
                    // screen reads the updated categories.
                    DataService.UpdateCurrentAdvance(currentAdvance);

                    // This screen is closed first, so the edit screen opened next takes its place
                    // rather than stacking on top of it.
                    await Navigator.Close(this);
                    if(_isNewAdvace)
                    {
                        await Navigator.Navigate<AdvanceEditViewModel, AdvanceEditParameter>(new AdvanceEditParameter());
                    }
                });
                return _submitCommand;
            }
        }

        private IMvxCommand<CategoryInfo> _selectItemCommand;
        public IMvxCommand<CategoryInfo> SelectItemCommand
        {
            get
            {
                _selectItemCommand = _selectItemCommand ?? new MvxCommand<CategoryInfo>(item =>
                {
                    // Only flips IsSelected; unlike AddCategory it leaves Title and CanSave as
                    // they were.
                    item.IsSelected = !item.IsSelected;
                });
                return _selectItemCommand;
            }
        }

        public IMvxCommand SaveBtnClickCommand
        {
            get
            {
                // A new command is built on every get, unlike the cached commands above.
                return new MvxAsyncCommand(async () =>
                {
                    var categoryList = new List<ExpenseCategoryModel>();
                    // Reads only the selected rows, so Items must already be loaded when the
                    // command runs.
                    foreach (var s in Items.Where(s => s.IsSelected))
                    {
                        categoryList.Add(new ExpenseCategoryModel()
                        {
                            ExpenseCategoryId = s.CategoryId,
                            Name = s.Name
                        });
                    }
                    // For an existing advance the list goes out as an
                    // AdvancesSelectCategoriesMessage to whoever subscribes. Otherwise this screen
                    // closes and the edit screen opens with the list as CategoryIds.
                    if (!_isNewAdvace)
                    {
                        Messenger.Publish(new AdvancesSelectCategoriesMessage(this) { CategoryIds = categoryList });
                        await Navigator.Close(this);
                    }
                    else
                    {
                        await Navigator.Close(this);
                        await Navigator.Navigate<AdvanceEditViewModel, AdvanceEditParameter>(new AdvanceEditParameter() { CategoryIds = categoryList }, null, default(System.Threading.CancellationToken));
                    }
                });
            }
        }

        private IMvxCommand _cancelCommand;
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

        /// <summary>
        /// Toggles one row and then recounts all rows. For example, three selected rows give Title
        /// "3 " plus the localized suffix and CanSave true; zero restores the default title and
        /// sets CanSave false.
        /// </summary>
        public void AddCategory(CategoryInfo category)
        {
            category.IsSelected = !category.IsSelected;
            var count = Items.Where(s => s.IsSelected).Count();
            if(count > 0)
            {
                // Title raises a change notification, so a bound view shows the new text.
                Title = $"{count} {TextSource.GetText("ADVANCES_DOCSSELECTED")}";
            }
            else
            {
                Title = TextSource.GetText("_MOBILE_ADVANCESELECTCATEGORYTITLE");
            }

            CanSave = count > 0;
        }

        public IMvxCommand<CategoryInfo> SelectCommandItem
        {
            get
            {
                // Delegates to AddCategory, so taps bound here keep Title and CanSave in step.
                return new MvxCommand<CategoryInfo>((CategoryInfo item) =>
                {
                    AddCategory(item);
                });
            }
        }

        /// <summary>
        /// List row for one category, holding its id, name, selection state and a back-reference
        /// used for text and commands.
        /// </summary>
        public class CategoryInfo : MvxNotifyPropertyChanged, ISelectedListItem
        {
            public int CategoryId { get; set; }
            public string Name { get; set; }
            public bool IsValid { get; set; }
            private bool _isSelected;
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
            public ExpenseCategoryModel ExpenseCategoryModel { get; set; }
            public MvvmCross.Localization.IMvxLanguageBinder TextSource
            {
                // Reads through ViewModel, so ViewModel must be set before any text is requested;
                // ConvertToInfo sets it.
                get { return ViewModel.TextSource; }
            }

            public AdvanceSelectCategoriesViewModel ViewModel { get; set; }

            private IMvxCommand _selectCommand;
            public IMvxCommand SelectCommand
            {
                get
                {
                    _selectCommand = _selectCommand ?? new MvxCommand(() =>
                    {
                        ViewModel.AddCategory(this);
                    });
                    return _selectCommand;
                }
            }

            /// <summary>
            /// Alias for IsSelected: setting it raises change notifications for both IsSelected and
            /// Selected.
            /// </summary>
            public bool Selected
            {
                get { return IsSelected; }
                set
                {
                    IsSelected = value;
                    RaisePropertyChanged(() => Selected);
                }
            }
        }

        /// <summary>
        /// Uses _parameter.SelectedIds for the preselection, so Prepare must have run before
        /// Initialize calls this.
        /// </summary>
        CategoryInfo ConvertToInfo(AdvanceCategoryInfoModel d)
        {
            return new CategoryInfo()
            {
                CategoryId = d.ExpenseCategoryId,
                Name = d.ExpenseCategoryName,
                IsSelected = this._parameter.SelectedIds.Contains(d.ExpenseCategoryId),
                ViewModel = this,
                ExpenseCategoryModel = d.ToExpenseCategoryModel()
            };
        }
    }
}
