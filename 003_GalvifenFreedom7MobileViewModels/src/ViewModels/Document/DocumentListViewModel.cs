/*
 * Lists the current move's documents grouped by folder and handles removing, downloading and
 * opening them. Initialize hooks into app settings, and the init and change callbacks store the
 * current move and reload. A reload fetches documents, folders and file categories in turn, swaps
 * each category id for its name and rebuilds Documents with one group per folder. Service work
 * goes through LaunchServAction, and returning from the upload page triggers one reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class DocumentListViewModel : DocumentPresenterViewModel
    {
        protected List<DocumentListModel> DocumentList { get; set; }

        /// <summary>
        /// Set by UploadDocumentsCommand and cleared in ViewAppearing, so only the first appearance
        /// after opening the upload page reloads the list.
        /// </summary>
        private bool _refreshOnAppearing = false;
        private readonly IDocumentService _dataService;
        private MvxObservableCollection<DocumentListGroup> _documents;
        public readonly IDialogService _dialogService;
        private readonly IMoveChooserService _moveService;

        #region Constructors

        public DocumentListViewModel(IDocumentService dataService,
                                     IDialogService dialogService,
                                     IMoveChooserService moveService)
        {
            _dataService = dataService;
            _dialogService = dialogService;
            _moveService = moveService;
        }
        #endregion

        public string Title => TextSource.GetText("DOCUMENTS_DOCUMENTSBTN");

        public IDocumentService DataService => _dataService;

        public MvxObservableCollection<DocumentListGroup> Documents
        {
            get => _documents;
            set
            {
                _documents = value;
                RaisePropertyChanged(() => Documents);
            }
        }

        private MoveChooserItem _currentMove;

        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set => SetProperty(ref _currentMove, value);
        }

        public override Task Initialize()
        {
            return MonitorAppSettings();
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            // Assigns the field directly, so no CurrentMove change notification is raised here,
            // unlike OnCurrentMoveSettingChanged, which goes through the property.
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }


        protected override async Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            await RefreshData();
        }

        /// <summary>
        /// This method is async void because it overrides a void method. The flag is cleared before
        /// the await, so an appearance during the reload does not start another one.
        /// </summary>
        public override async void ViewAppearing()
        {
            if (_refreshOnAppearing)
            {
                _refreshOnAppearing = false;
                await RefreshData();
            }
        }

        private IMvxCommand _backCommand;

        public IMvxCommand BackCommand => _backCommand ?? (_backCommand = new MvxAsyncCommand(() => Navigator.Close(this)));

        private IMvxCommand _showMoveInfoMenuCommand;

        public IMvxCommand ShowMoveInfoMenuCommand => _showMoveInfoMenuCommand ?? (_showMoveInfoMenuCommand = new MvxAsyncCommand(() => Navigator.Navigate<MoveInfo.MoveInfoViewModel>()));

        private IMvxCommand _uploadDocumentsCommand;

        public IMvxCommand UploadDocumentsCommand => _uploadDocumentsCommand ?? (_uploadDocumentsCommand = new MvxAsyncCommand(() =>
        {
            _refreshOnAppearing = true;
            return Navigator.Navigate<DocumentUploadViewModel>();
        }));

        /// <summary>
        /// Set by the view with the move id, file id and file name. When it is null,
        /// DownloadDocument does nothing and still returns a completed task.
        /// </summary>
        public Action<int, int, string> DownloadFile;


        public async Task RemoveDocument(DocumentListModel item)
        {
            await LaunchServAction(DoRemoveDocument, item);
        }

        public void RemoveDocumentWithConfirm(DocumentListModel item)
        {
            ShowConfirmDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("DOCUMENTS_REMOVEDLG"),
                TextSource.GetText("TASK_OKBTN"), TextSource.GetText("DOCUMENTUPLOAD_CANCELBTN"),
                async () => { await LaunchServAction(DoRemoveDocument, item); });
        }

        /// <summary>
        /// Deletes on the server and then reloads through DoRefreshData rather than RefreshData,
        /// which keeps the reload inside the same LaunchServAction call.
        /// </summary>
        private async Task DoRemoveDocument(DocumentListModel item)
        {
            await _dataService.DeleteFile(_currentMove.MoveId, item.FileId);
            await DoRefreshData();
        }

        public Task DownloadDocument(DocumentListModel item)
        {
            DownloadFile?.Invoke(_currentMove.MoveId, item.FileId, item.FileName);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The service saves the file on the device and opens it.
        /// </summary>
        public Task DownloadAndShowDocument(DocumentListModel item)
        {
            return LaunchServAction(() => _dataService.DownloadFile(_currentMove.MoveId, item.FileId, item.FileName));
        }

        private IMvxAsyncCommand _refreshCommand;

        public IMvxAsyncCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new MvxAsyncCommand(async () => { await RefreshData(); }));

        public Task RefreshData()
        {
            return LaunchServAction(DoRefreshData);
        }

        /// <summary>
        /// Each of the three fetches returns early when the service gives null, which leaves
        /// Documents unchanged. DocumentList is assigned before the folder and category checks, so
        /// it can hold newer data than Documents. The finally block clears IsLoading on every path,
        /// including early returns and exceptions.
        /// </summary>
        protected virtual async Task DoRefreshData()
        {
            try
            {
                IsLoading = true;

                var documents = await _dataService.GetDocuments(_currentMove.MoveId);
                if (documents == null)
                    return;
                DocumentList = documents;

                var folders = await _dataService.GetFolders(_currentMove.MoveId);
                if (folders == null)
                    return;

                var categories =
                    await _dataService.GetFileCategories(_currentMove.MoveId);
                if (categories == null) return;

                foreach (var document in documents)
                {
                    // Overwrites the category id with its name in place; for example, id "7" whose
                    // category is named Invoices becomes "Invoices". When nothing matches, it
                    // becomes null.
                    document.Category = categories.FirstOrDefault(s => s.FileCategoryId == document.Category)?.Name;
                }

                // Folders define the groups, so a folder with no documents still yields an empty
                // group. A document whose FolderId matches no folder appears in no group. The
                // query is lazy and runs when the collection is built.
                var groupedData =
                    folders.Select(g => new DocumentListGroup(documents.Where(s => s.FolderId == g.FolderId)
                        .Select(s => new DocumentListModelWrapper(s, this)), g.Name));

                Documents = new MvxObservableCollection<DocumentListGroup>(groupedData);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }
    }
}
