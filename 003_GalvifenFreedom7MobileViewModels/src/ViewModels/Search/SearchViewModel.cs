/*
 * Runs a text search over two sources, backend data for the current move and the knowledge centre,
 * merges the results into Items and opens the one clicked. Two category lists, split by
 * IsBackendCategory, decide which sources are queried. On move init they are set to every
 * category. Each SearchFilterMessage replaces them and re-runs the search when text is present. A
 * clicked result becomes a document download, a correspondence or recording screen, or a
 * knowledge-centre page, with separate Android screens. The message subscription token is held
 * until ViewDestroy releases it.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Xamarin.Essentials;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.SearchCategories;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search
{
    public partial class SearchViewModel : BaseCorrespondenceViewModel
    {
        private readonly IDocumentService _documentService;
        /// <summary>
        /// Both lists are null until RefreshData or a filter message sets them; DoSearch skips any
        /// source whose list is null or empty.
        /// </summary>
        public List<SearchCategory> _backendCategories;
        public List<SearchCategory> _kcCategories;
        /// <summary>
        /// Every declared value of SearchCategory; RefreshData splits this pool into the two lists.
        /// </summary>
        readonly IEnumerable<SearchCategory> AllCategories = ((SearchCategory[])Enum.GetValues(typeof(SearchCategory))).Cast<SearchCategory>();
        ISearchService _searchServ;

        /// <summary>
        /// It starts empty, so DoSearch clears the results until text is given.
        /// </summary>
        string _searchString = string.Empty;
        private IList<SearchResultItem> _allItems;
        /// <summary>
        /// Kept so ViewDestroy can unsubscribe. Holding it also keeps the subscription alive, since
        /// the MvvmCross messenger drops a subscription whose token is collected.
        /// </summary>
        MvxSubscriptionToken _token;

        /// <summary>
        /// The current filter, handed to the categories screen; each message replaces it.
        /// </summary>
        SearchParameter _searchFilterParameters;

        MvvmCross.Commands.IMvxCommand<SearchResultItem> _itemClickCommandIOS;

        MvvmCross.Commands.IMvxCommand _backCommand;
        MvvmCross.Commands.IMvxCommand _filterCommand;

        /// <summary>
        /// The Android document path raises this interaction, so the view performs the download
        /// itself.
        /// </summary>
        MvxInteraction<DocumentInfo> _downloadfileInteraction = new MvxInteraction<DocumentInfo>();

        public string Title
        {
            get
            {
                return TextSource.GetText("SEARCH_SEARCHHINT");
            }
        }

        public IList<SearchResultItem> Items
        {
            get { return _allItems; }
            set { SetProperty(ref _allItems, value); }
        }

        public string SearchString
        {
            get { return _searchString; }
            // Setting this through binding does not start a search. DoSearch(string) writes the
            // field directly, so that path raises no change notification.
            set { SetProperty(ref _searchString, value); }
        }

        public IMvxInteraction<DocumentInfo> DownloadfileInteraction
        {
            get { return _downloadfileInteraction; }
        }

        public SearchViewModel(ISearchService searchServ, IDocumentService documentService, ICommunicationsService communicationsService)
        {
            _searchServ = searchServ;
            _documentService = documentService;
            _communicationsService = communicationsService;
            // Subscribed in the constructor, so filter messages are handled even before Initialize
            // runs.
            _token = Messenger.Subscribe<SearchFilterMessage>(async message => { await OnMessage(message); });
            _searchFilterParameters = new SearchParameter();
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;

            // Whenever this runs, it resets both category lists to the full split, overwriting any
            // filter chosen earlier.
            LaunchAction(RefreshData);

            // The work is synchronous, so a completed task is returned.
            return BaseViewModel.CompletedTask;
        }

        public override void ViewDestroy()
        {
            if (_token != null)
            {
                Messenger.Unsubscribe<SearchFilterMessage>(_token);
            }
            base.ViewDestroy();
        }

        public async Task DoSearch(string text)
        {
            _searchString = text;
            await DoSearch();
        }

        public async Task DoSearch()
        {
            // Null or empty text clears Items without calling either service.
            if (string.IsNullOrEmpty(_searchString))
            {
                Items = new List<SearchResultItem>();
                return;
            }

            // The move is read from AppSettings here, not from _currentMove, which the click
            // handlers use.
            MoveChooserItem move = AppSettings.CurrentMove;

            List<SearchResult> backendDtoItems = new List<SearchResult>();
            List<SearchKnowledgeCenterResult> kcDtoItems = new List<SearchKnowledgeCenterResult>();
            // The two searches run one after the other inside one action. Because the lists start
            // empty, a skipped source adds nothing; for example, no backend categories and four
            // knowledge-centre categories make only the knowledge-centre call.
            await LaunchServAction(async () =>
            {
                if (_backendCategories != null && _backendCategories.Any())
                {

                    backendDtoItems = await _searchServ.SearchBackend(move.MoveId, _searchString, _backendCategories);
                }

                if (_kcCategories != null && _kcCategories.Any())
                {
                    kcDtoItems = await _searchServ.SearchKnowledgeCenter(_searchString,
                                                                         _kcCategories);
                }
            }, false);

            #region map UI model

            // Backend results come first in Items, followed by knowledge-centre results, each in
            // service order.
            var backendItems = backendDtoItems.Select(i => new SearchResultItem(i, this)).ToList();
            var kcItems = kcDtoItems.Select(i => new SearchResultItem(i, this)).ToList();

            Items = backendItems.Concat(kcItems).ToList(); 
            #endregion
        }

        public MvvmCross.Commands.IMvxCommand<SearchResultItem> ItemClickCommandIOS
        {
            get
            {
                // The null canExecute and false allowConcurrentExecutions mean a second tap while
                // a click is still running is not executed. This path always passes isDroidSearch
                // as false.
                return _itemClickCommandIOS ?? (_itemClickCommandIOS = new MvvmCross.Commands.MvxAsyncCommand<SearchResultItem>(item => ItemClickAction(item, false), null, false));
            }
        }

        /// <summary>
        /// Documents, correspondence and recordings are the only backend categories; every other
        /// category is resolved through the knowledge-centre branch of ItemClickAction.
        /// </summary>
        public bool IsBackendCategory(SearchCategory category) =>
              category == SearchCategory.PersonalDocuments
            || category == SearchCategory.Correspondence
            || category == SearchCategory.Recordings;

        /// <summary>
        /// Backend items are resolved from their DTO; knowledge-centre items use UrlToContent as
        /// the content id.
        /// </summary>
        public Task ItemClickAction(SearchResultItem item, bool isDroidSearch)
        {
            if (IsBackendCategory(item.Category))
            {
                return SearchItemBackend(item.Category, item.DTO, isDroidSearch);
            }
            else
            {
                return SearchItemKnowledgeCentre(item.Category, item.UrlToContent);
            }
        }

        /// <summary>
        /// Documents are downloaded, correspondence opens its e-mail or chat and recordings their
        /// player; the Android screens differ from the others as in the lists.
        /// </summary>
        private async Task SearchItemBackend(SearchCategory category, SearchResult dto, bool isDroidSearch)
        {
            switch (category)
            {
                case SearchCategory.PersonalDocuments:
                    // Both paths pass the move id, the result's DocumentID and its title as the
                    // file name.
                    if (isDroidSearch)
                        _downloadfileInteraction.Raise(new DocumentInfo { MoveId = _currentMove.MoveId, FileId = dto.DocumentID, FileName = dto.Title });
                    else
                        await LaunchServAction(() => _documentService.DownloadFile(_currentMove.MoveId, dto.DocumentID, dto.Title));
                    break;
                case SearchCategory.Correspondence:
                    // All correspondence groups are fetched again on each click. The result is
                    // matched by comparing its UrlToContent to a correspondence Id, and with no
                    // match nothing happens.
                    var groups = await GetCorrespondenceData();
                    var item = groups.SelectMany(g => g).FirstOrDefault(c => c.Id == dto.UrlToContent);
                    if (item == null)
                        break;
                    var group = GetGroup(item, groups);
                    if (!isDroidSearch)
                        await Navigator.Navigate<CorrespondenceDetailViewModel, CorrespondenceListGroup>(group);
                    else if (item.CorrespondenceType == CorrespondenceType.Chat)
                        await Navigator.Navigate<CorrespondenceChatViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(Tuple.Create(group, item));
                    else
                        await Navigator.Navigate<CorrespondenceEmailViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(Tuple.Create(group, item));
                    break;
                case SearchCategory.Recordings:
                    // Recordings are matched on the result's DocumentID; if none matches, the
                    // click does nothing.
                    var recordings = await _communicationsService.GetRecordings(_currentMove.MoveId, null);
                    var recording = recordings.FirstOrDefault(r => r.Id == dto.DocumentID);
                    if (recording == null)
                        break;
                    // Non-Android screens use one detail screen; Android chooses the video or
                    // audio screen by RecordingType.
                    if (!isDroidSearch)
                        await Navigator.Navigate<RecordingDetailViewModel, Recording>(recording);
                    else if (recording.RecordingType == RecordingType.Video)
                        await Navigator.Navigate<RecordingsVideoViewModel, Recording>(recording);
                    else
                        await Navigator.Navigate<RecordingsAudioViewModel, Recording>(recording);
                    break;
            }
        }

        /// <summary>
        /// Categories other than the four listed fall to the default case and do nothing.
        /// </summary>
        private async Task SearchItemKnowledgeCentre(SearchCategory category, string id)
        {
            // The navigation with the id of the content
            switch (category)
            {
                case SearchCategory.FactSheets:
                    await Navigator.Navigate<FactSheetViewModel, KCParameter>(new KCParameter { ContentId = id });
                    break;
                case SearchCategory.QuickTips:
                    await Navigator.Navigate<QuickTipViewModel, KCParameter>(new KCParameter { ContentId = id });
                    break;
                case SearchCategory.Vips:
                    await Navigator.Navigate<VIPViewModel, KCParameter>(new KCParameter { ContentId = id });
                    break;
                case SearchCategory.Faqs:
                    await Navigator.Navigate<FAQViewModel, KCParameter>(new KCParameter { ContentId = id });
                    break;
                default: break;
            }
        }

        public MvvmCross.Commands.IMvxCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new MvxAsyncCommand(() => Navigator.Close(this)));
            }
        }

        public MvvmCross.Commands.IMvxCommand FilterCommand
        {
            get
            {
                return _filterCommand ?? (_filterCommand = new MvxAsyncCommand(async () =>
                {
                    // The same parameter object is passed, not a copy; the filter changes only
                    // when a SearchFilterMessage replaces it.
                    await Navigator.Navigate<SearchCategoriesViewModel, SearchParameter>(_searchFilterParameters);
                }));
            }
        }

        private void RefreshData()
        {
            // Three categories go to the backend and every remaining enum value goes to the
            // knowledge centre.
            _backendCategories = AllCategories
                .Where(c => IsBackendCategory(c))
                .ToList();

            _kcCategories = AllCategories
                .Where(c => (!IsBackendCategory(c))).ToList();
        }

        async Task OnMessage(SearchFilterMessage message)
        {
            _searchFilterParameters = message.Parameter;

            // Null lists become empty lists, so that source is skipped. For example, null
            // BackendCategories with KcCategories holding only FactSheets searches only the
            // knowledge centre.
            _backendCategories = _searchFilterParameters.BackendCategories != null ? _searchFilterParameters.BackendCategories : new List<SearchCategory>();
            _kcCategories = _searchFilterParameters.KcCategories != null ? _searchFilterParameters.KcCategories : new List<SearchCategory>();

            // With no current text, the new filter is stored but no search runs.
            if (!string.IsNullOrEmpty(_searchString))
            {
                await DoSearch();
            }
        }
    }

    /// <summary>
    /// The payload of DownloadfileInteraction: the move id, the result's DocumentID as FileId, and
    /// its title as FileName.
    /// </summary>
    public class DocumentInfo
    {
        public int MoveId { get; set; }
        public int FileId { get; set; }
        public string FileName { get; set; }
    }
}
