/*
 * Presents a filterable document picker. After the base class refreshes DocumentList, each entry
 * is wrapped, filtered by folder and file extension, and published as FlatDocumentList for the
 * view to bind to. Tapping an item through ItemClickCommand marks it as the single selected
 * document. SelectDocumentCommand closes the view model and returns that document's item as the
 * navigation result, while BackCommand closes without a result. On Android both closing commands
 * first invoke OnSelectOrCancel with true.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class MobileDocumentsViewModel : DocumentListViewModel, IMvxViewModelResult<DocumentListModel>
    {
        public MobileDocumentsViewModel(IDocumentService dataService, IDialogService dialogService, IMoveChooserService moveService) : base(dataService, dialogService, moveService)
        {
        }

        private MvxObservableCollection<DocumentListModelWrapper> _flatDocumentList;
        public MvxObservableCollection<DocumentListModelWrapper> FlatDocumentList
        {
            get => _flatDocumentList;
            set
            {
                _flatDocumentList = value;
                RaisePropertyChanged(() => FlatDocumentList);
            }
        }

        private DocumentListModelWrapper _selectedDocument;
        public DocumentListModelWrapper SelectedDocument
        {
            get => _selectedDocument;
            set
            {
                _selectedDocument = value;
                RaisePropertyChanged(() => SelectedDocument);
            }
        }

        /// <summary>
        /// Awaits the base refresh first so DocumentList holds fresh data, then wraps each entry
        /// with this view model as its owner and keeps it only if IsDocumentAllowed passes. The
        /// collection is replaced as a whole rather than edited in place, so one property change
        /// notification rebinds the list.
        /// </summary>
        protected override async Task DoRefreshData()
        {
            await base.DoRefreshData();
            List<DocumentListModelWrapper> items = new List<DocumentListModelWrapper>();
            foreach(var d in this.DocumentList)
            {
                DocumentListModelWrapper m = new DocumentListModelWrapper(d, this);
                if (IsDocumentAllowed(m))
                {
                    items.Add(m);
                }
            }
            this.FlatDocumentList = new MvxObservableCollection<DocumentListModelWrapper>(items);
        }

        /// <summary>
        /// A document passes only when its FolderId is below 6 and its file name ends with a
        /// recognised extension. For example, "Report.PDF" in folder 2 passes, but the same file in
        /// folder 6, or "notes.txt" in any folder, does not.
        /// </summary>
        private bool IsDocumentAllowed(DocumentListModelWrapper d)
        {
            return d.Item.FolderId < 6 &&
                (IsPdf(d.Item.FileName) || IsImage(d.Item.FileName) ||
                IsWord(d.Item.FileName) || IsExcel(d.Item.FileName) || IsPpt(d.Item.FileName));
        }

        /// <summary>
        /// Each extension helper lowercases the path before comparing, so "SCAN.JPG" matches
        /// ".jpg". A null, empty or whitespace-only name returns false.
        /// </summary>
        private bool IsPdf(string filePath)
        {
            return !string.IsNullOrWhiteSpace(filePath) &&
                filePath.ToLower().EndsWith(".pdf");
        }

        private bool IsImage(string filePath)
        {
            return !string.IsNullOrWhiteSpace(filePath) &&
                (filePath.ToLower().EndsWith(".png") ||
                filePath.ToLower().EndsWith(".jpg") || filePath.ToLower().EndsWith(".jpeg"));
        }
        private bool IsWord(string filePath)
        {
            return !string.IsNullOrWhiteSpace(filePath) &&
                (filePath.ToLower().EndsWith(".doc") ||
                filePath.ToLower().EndsWith(".docx") || filePath.ToLower().EndsWith(".odt"));
        }

        private bool IsExcel(string filePath)
        {
            return !string.IsNullOrWhiteSpace(filePath) &&
                (filePath.ToLower().EndsWith(".xls") ||
                filePath.ToLower().EndsWith(".xlsx"));
        }

        private bool IsPpt(string filePath)
        {
            return !string.IsNullOrWhiteSpace(filePath) &&
                (filePath.ToLower().EndsWith(".ppt") ||
                filePath.ToLower().EndsWith(".pptx"));
        }

        public Action<bool> OnSelectOrCancel { get; set; }

        public IMvxCommand SelectDocumentCommand
        {
            get
            {
                // A new command is built on every read of this property. On close, the navigation
                // result is the selected wrapper's Item, or null when nothing has been selected.
                return new MvxAsyncCommand(async () =>
                {
                    if (DeviceHelper.IsAndroid)
                        OnSelectOrCancel?.Invoke(true);
                    await Navigator.Close(this, SelectedDocument?.Item, new System.Threading.CancellationToken());
                });
            }
        }

        private IMvxCommand _backCommand;

        public IMvxCommand BackCommand
        {
            get
            {
                // Created on first access and cached in _backCommand. It closes the view model
                // without passing a result value.
                return _backCommand ?? (_backCommand = new MvxAsyncCommand(async () =>
                {
                    if (DeviceHelper.IsAndroid)
                        OnSelectOrCancel?.Invoke(true);
                    await Navigator.Close(this, new System.Threading.CancellationToken());
                }));
            }
        }

        public IMvxCommand<DocumentListModelWrapper> ItemClickCommand
        {
            get
            {
                // Clears IsSelected on the previous selection before flagging the new item, so at
                // most one wrapper is marked selected at a time. IsBusy is raised and lowered
                // around the change.
                return new MvxCommand<DocumentListModelWrapper>(item =>
                {
                    if (!IsBusy)
                        IsBusy = true;

                    if (SelectedDocument != null)
                        SelectedDocument.IsSelected = false;

                    SelectedDocument = item;
                    SelectedDocument.IsSelected = true;

                    if (IsBusy)
                        IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Required by IMvxViewModelResult; MvvmCross uses it to hand the value passed to
        /// Navigator.Close back to the caller.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource
        {
            get;
            set;
        }
    }
}
