/*
 * Wraps one search hit for display by copying its fields into read-only properties, from either a
 * SearchResult or a SearchKnowledgeCenterResult. Tapping the item calls back into the owning
 * SearchViewModel, which handles what happens next.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search
{
    public class SearchResultItem : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the SearchResult constructor, so it is null for items built from a
        /// SearchKnowledgeCenterResult.
        /// </summary>
        public SearchResult DTO { get; }
        public int Rank { get; }
        public string Title { get; }
        public SearchCategory Category { get; }
        public string Description { get; }
        public string UrlToContent { get; }
        public int DocumentID { get; }
        private SearchViewModel _viewModel;

        public SearchResultItem(SearchResult dto, SearchViewModel viewModel)
        {
            DTO = dto;
            Rank = dto.Rank;
            Title = dto.Title;
            Category = dto.Category;
            Description = dto.Description;
            UrlToContent = dto.UrlToContent;
            DocumentID = dto.DocumentID;
            _viewModel = viewModel;
        }
        /// <summary>
        /// This overload leaves DTO null and fills Category from the result's TemplateCode.
        /// </summary>
        public SearchResultItem(SearchKnowledgeCenterResult dto, SearchViewModel viewModel)
        {
            Rank = dto.Rank;
            Title = dto.Title;
            Category = dto.TemplateCode;
            Description = dto.Description;
            UrlToContent = dto.UrlToContent;
            DocumentID = dto.DocumentID;
            _viewModel = viewModel;
        }

        private IMvxCommand _itemClickCommand;

        public IMvxCommand ItemClickCommand
        {
            get
            {
                // The command is created once, on first read. It passes this item and true to
                // SearchViewModel.ItemClickAction and awaits the task that call returns.
                return _itemClickCommand ?? (_itemClickCommand = new MvxAsyncCommand
                        (() =>
                            _viewModel.ItemClickAction(this, true)
                        )
                );
            }
        }
    }
}
