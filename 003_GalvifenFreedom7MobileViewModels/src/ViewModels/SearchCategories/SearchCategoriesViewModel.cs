/*
 * Drives a filter screen where the user ticks search categories. The constructor builds one
 * SearchCategoryItem for each SearchCategory enum value. Prepare restores the marks from an
 * incoming SearchParameter, and ChangeCategory keeps the All item in step with the others after
 * each toggle. SaveCommand splits the marked categories into backend and Kc lists, publishes them
 * in a SearchFilterMessage and closes the screen. Each SearchCategoryItem keeps its parent so that
 * it can reach TextSource and ChangeCategory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.SearchCategories
{
    public class SearchCategoriesViewModel : BaseViewModel<SearchParameter>
    {
        /// <summary>
        /// Navigation without a parameter is routed to Prepare(null), which leaves every item
        /// marked.
        /// </summary>
        public override void Prepare() => Prepare(null);

        public HashSet<SearchCategory> _backendCategories;
        public HashSet<SearchCategory> _kcCategories;

        public override void Prepare(SearchParameter parameter)
        {
            // The new SearchParameter wraps the same two list references. With null input both
            // lists stay null, so RefreshData skips restoring the marks.
            _filterParameters = parameter != null ?
                new SearchParameter(parameter.BackendCategories, parameter.KcCategories) :
                new SearchParameter();
            // Every item starts marked, so without a saved filter the screen opens with all
            // categories selected.
            foreach (var item in Items)
            {
                item.IsMarked = true;
            }
            RefreshData();
        }


        private IMvxCommand<SearchCategoryItem> _changeCategoryCommand;
        private IMvxCommand _cancelCommand;
        private IMvxCommand _saveCommand;
        private SearchParameter _filterParameters;
        private List<SearchCategoryItem> _items;

        /// <summary>
        /// Holds every member of SearchCategory, All included.
        /// </summary>
        private readonly IEnumerable<SearchCategory> AllCategories =
            (IEnumerable<SearchCategory>)Enum.GetValues(typeof(SearchCategory));

        public List<SearchCategoryItem> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public string Title => TextSource.GetText("_MOBILE_FILTER");

        public string CancelButtonTitle => TextSource.GetText("_MOBILE_CANCEL");

        public string SaveButtonTitle => TextSource.GetText("_MOBILE_DONE");

        public SearchCategoriesViewModel()
        {
            // Enum.GetValues orders members by underlying value, so the highest-valued member is
            // moved to index 0 and listed first. Other code finds All by its value, not by its
            // position.
            var all = AllCategories.Last();
            var items = AllCategories.ToList();
            items.Remove(all);
            items.Insert(0, all);

            Items = items
                .Select(c => new SearchCategoryItem(this, c))
                .ToList();
        }


        public IMvxCommand<SearchCategoryItem> ChangeCategoryCommand
        {
            get
            {
                // The command is created once. It flips the tapped item's mark first, so
                // ChangeCategory then syncs the other items against the new state.
                return _changeCategoryCommand ?? (_changeCategoryCommand = new MvxCommand<SearchCategoryItem>
                           (i =>
                           {
                               i.InvertMark();
                               ChangeCategory(i);
                           }));
            }
        }

        public IMvxCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new MvxAsyncCommand(() => Navigator.Close(this))); }
        }

        public IMvxCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand =
                           new MvxAsyncCommand
                           (async () =>
                           {
                               // Example: if All, Correspondence and Faqs are marked, back =
                               // [Correspondence] and kc = [Faqs]. All lands in neither list,
                               // because it is not a backend category and the kc filter excludes
                               // it.
                               var back = Items
                                   .Where(i => i.IsMarked && IsBackendCategory(i.Category))
                                   .Select(i => i.Category)
                                   .ToList();
                               var kc = Items
                                   .Where(i => i.IsMarked && !IsBackendCategory(i.Category) && i.Category != SearchCategory.All)
                                   .Select(i => i.Category)
                                   .ToList();
                               _filterParameters = new SearchParameter(back, kc);
                               // The new filter reaches other view models through the messenger,
                               // and then the screen closes.
                               Messenger.Publish(new SearchFilterMessage(this)
                               { Parameter = _filterParameters });
                               await Navigator.Close(this);
                           })
                );
            }
        }

        public void ChangeCategory(SearchCategoryItem categoryItem)
        {
            // except is a lazy query, so it reads IsMarked values only when it is enumerated
            // below.
            var except = Items.Where(i => i.Category != SearchCategory.All);
            // Toggling All copies its new mark onto every other item.
            if (categoryItem.Category == SearchCategory.All)
            {
                foreach (var item in except)
                {
                    item.IsMarked = categoryItem.IsMarked;
                }
            }
            else
            {
                // Toggling any other item marks All only when every non-All item is marked. For
                // example, unmarking Faqs also unmarks All, and re-marking the last unmarked item
                // marks All again.
                var allItem = Items.FirstOrDefault(i => i.Category == SearchCategory.All);
                if (allItem != null)
                {
                    allItem.IsMarked = except.All(i => i.IsMarked);
                }
            }
        }

        /// <summary>
        /// Only these three categories count as backend. Every other value except All goes into the
        /// Kc list when the filter is saved.
        /// </summary>
        public bool IsBackendCategory(SearchCategory category)
        {
            return category == SearchCategory.PersonalDocuments
                || category == SearchCategory.Correspondence
                || category == SearchCategory.Recordings;
        }

        private void RefreshData()
        {
            // Marks are restored only when both lists are present; otherwise the all-marked state
            // set in Prepare stays. An item is marked if its category appears in either list.
            if (_filterParameters.BackendCategories != null && _filterParameters.KcCategories != null)
            {
                foreach (var item in Items)
                {
                    item.IsMarked = _filterParameters.BackendCategories.Contains(item.Category) ||
                        _filterParameters.KcCategories.Contains(item.Category);
                }
            }
            // All is recomputed rather than read from the lists, so it ends up marked exactly when
            // every other item is marked.
            var allItem = Items.FirstOrDefault(c => c.Category == SearchCategory.All);
            var except = Items.Where(i => i.Category != SearchCategory.All);
            if (allItem != null)
            {
                allItem.IsMarked = except.All(i => i.IsMarked);
            }
        }
    }

    public class SearchCategoryItem : MvxNotifyPropertyChanged
    {
        private SearchCategoriesViewModel _parent;

        public SearchCategory Category { get; }

        public IMvxLanguageBinder TextSource
        {
            get => _parent.TextSource;
        }


        /// <summary>
        /// Maps each category to a localized label key, and any unlisted value falls back to the
        /// All label.
        /// </summary>
        public string CategoryLabel
        {
            get
            {
                switch (this.Category)
                {
                    case SearchCategory.PersonalDocuments:
                        return TextSource.GetText("SEARCH_DOCUMENTS");
                    case SearchCategory.Correspondence:
                        return TextSource.GetText("SEARCH_CORRESPONDENCE");
                    case SearchCategory.Recordings:
                        return TextSource.GetText("SEARCH_RECORDINGS");
                    case SearchCategory.FactSheets:
                        return TextSource.GetText("SEARCH_FACTSHEETS");
                    case SearchCategory.QuickTips:
                        return TextSource.GetText("SEARCH_QUICKTIPS");
                    case SearchCategory.Vips:
                        return TextSource.GetText("SEARCH_VIP");
                    case SearchCategory.Faqs:
                        return TextSource.GetText("SEARCH_FAQ");
                    case SearchCategory.All:
                        return TextSource.GetText("SEARCH_ALL");
                    default:
                        return TextSource.GetText("SEARCH_ALL");
                }
            }
        }

        private bool _isMarked;

        public bool IsMarked
        {
            get => _isMarked;
            set
            {
                _isMarked = value;
                RaisePropertyChanged(() => IsMarked);
            }
        }

        /// <summary>
        /// A new command is built on each read. It calls ChangeCategory without inverting the mark,
        /// so the sync works from IsMarked as it already stands.
        /// </summary>
        public System.Windows.Input.ICommand CheckCommand
        {
            get { return new MvxCommand(() => _parent.ChangeCategory(this)); }
        }

        public SearchCategoryItem(SearchCategoriesViewModel parent, SearchCategory category)
        {
            _parent = parent;
            Category = category;
        }

        /// <summary>
        /// ChangeCategoryCommand calls this before ChangeCategory so that the sync sees the toggled
        /// value.
        /// </summary>
        public void InvertMark()
        {
            IsMarked = !IsMarked;
        }
    }
}
