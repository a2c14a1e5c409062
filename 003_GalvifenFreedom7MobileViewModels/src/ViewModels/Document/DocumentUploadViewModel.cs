/*
 * Drives the screen that uploads picked documents into a chosen folder and category of the current
 * move. After the current move is captured, StartAsync loads folders and categories, selects
 * defaults and builds the two parameter rows. Picked documents enter through AddDocument and leave
 * through RemoveDocument, and each change is followed by Validate. Items2D joins the parameter
 * rows with the document rows and a trailing picker row. An upload first checks the folder's file
 * count limit with the service, then reports the created count and closes the screen.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using System;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;
using MvvmValidation;
using System.Linq.Expressions;
using Xamarin.Essentials;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents.Output;
using Galvifen.Freedom7.Mobile.Services.Exceptions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class DocumentUploadViewModel : DocumentPickerViewModel
    {
        /// <summary>
        /// When false, PopupValidationError returns a default pair with null key and value.
        /// </summary>
        public bool ShowPopupValidation = true;

        public DocumentUploadViewModel(IDocumentService docService)
        {
            _docService = docService;
        }
        private MoveChooserItem _currentMove;
        private readonly IDocumentService _docService;

        private const string _folderValidationKey = "Folder";
        private const string _categoryValidationKey = "Category";
        private IDialogService _dialogService;
        private SelectableListModel<FolderListModelWrapper> _folders;
        private SelectableListModel<FileCategoryWrapper> _categories;

        public string Title => TextSource.GetText("DOCUMENTUPLOAD_TITLE");
        public string DocumentsTitle => TextSource.GetText("DOCUMENTS_DOCUMENTSBTN");
        public string CancelButtonTitle => TextSource.GetText("DOCUMENTUPLOAD_CANCELBTN");
        public string UploadButtonTitle => TextSource.GetText("DOCUMENTUPLOAD_DOCUMENTSGROUP");

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        /// <summary>
        /// StartAsync and the upload path both read _currentMove.MoveId, so the move is captured
        /// before StartAsync is launched.
        /// </summary>
        protected async override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;

            await LaunchServAction(StartAsync);
        }

        /// <summary>
        /// Items2D is computed from this collection, so replacing it also raises Items2D.
        /// </summary>
        public ObservableCollection<ParameterItem> Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                RaisePropertyChanged(() => Parameters);
                RaisePropertyChanged(() => Items2D);
            }
        }

        private ObservableCollection<ParameterItem> _parameters = new ObservableCollection<ParameterItem>();

        /// <summary>
        /// Only replacing the collection raises Items2D here. Add and Remove do not, so AddDocument
        /// and RemoveDocument raise Items2D themselves.
        /// </summary>
        public ObservableCollection<DocumentForUploadListModelWrapper> Documents
        {
            get => _documents;
            set
            {
                _documents = value;
                RaisePropertyChanged(() => Documents);
                RaisePropertyChanged(() => Items2D);
            }
        }

        private ObservableCollection<DocumentForUploadListModelWrapper> _documents = new ObservableCollection<DocumentForUploadListModelWrapper>();

        #region Picker 

        /// <summary>
        /// A new picker item is built on each read, bound to the PickDocumentCommand that comes
        /// from the base class.
        /// </summary>
        private PickDocumentItem PickerDocumentItem => new PickDocumentItem(TextSource.GetText("DOCUMENTUPLOAD_NEWDOCUMENTBTN"), PickDocumentCommand);

        /// <summary>
        /// Rebuilt on every read. The first list holds the folder and category rows. The second
        /// holds the document wrappers followed by one picker row, so two documents give three
        /// entries.
        /// </summary>
        public IList<IList<object>> Items2D => new[]{
                Parameters.ToList<object>(),
                Documents
                .Concat<object>(new[] { PickerDocumentItem })
                .ToList(DocumentsTitle)
            };

        protected override void PickDocumentAction()
        {
            RaisePickingInteraction();
        }

        #endregion

        public SelectableListModel<FolderListModelWrapper> Folders
        {
            get => _folders;
            set
            {
                _folders = value;
                RaisePropertyChanged(() => Folders);
            }
        }

        public SelectableListModel<FileCategoryWrapper> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        private IMvxAsyncCommand _cancelCommand;
        /// <summary>
        /// Closes the screen without uploading anything.
        /// </summary>
        public IMvxAsyncCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxAsyncCommand(() => Navigator.Close(this)));

        private IMvxAsyncCommand _uploadIosCommand;
        /// <summary>
        /// iOS passes true and Android passes false, which decides whether UploadCommandAction
        /// validates first.
        /// </summary>
        public IMvxAsyncCommand UploadIosCommand => _uploadIosCommand ?? (_uploadIosCommand = new MvxAsyncCommand(() => UploadCommandAction(true)));

        private IMvxAsyncCommand _uploadAndroidCommand;
        public IMvxAsyncCommand UploadAndroidCommand => _uploadAndroidCommand ?? (_uploadAndroidCommand = new MvxAsyncCommand(() => UploadCommandAction(false)));


        /// <summary>
        /// With false, a failed Validate shows the Documents error as an alert and stops. With
        /// true, no validation runs here and the upload starts directly.
        /// </summary>
        private async Task UploadCommandAction(bool useAlertInteraction)
        {
            if (!useAlertInteraction)
            {
                if (!Validate())
                {
                    await ShowAlertDialog(PopupValidationError.Key, PopupValidationError.Value, TextSource.GetText("_MOBILE_OK"));
                    return;
                }
            }

            await ProcessUpload();

        }

        /// <summary>
        /// IsBusy is set for the whole attempt, and the finally block clears it on every exit,
        /// including both early returns.
        /// </summary>
        private async Task ProcessUpload()
        {
            try
            {
                IsBusy = true;

                // The count limit is checked against the server before anything is sent.
                if (await UserFilesCountExceeded())
                {
                    await ShowAlertDialog(TextSource.GetText("_MOBILE_WARNING_HEADER"), string.Format(TextSource.GetText("DOCUMENTUPLOAD_FILECOUNTEXCEEDED"),
                        AppSettings.DocumentsUploadCount), TextSource.GetText("_MOBILE_OK"));
                    return;
                }

                // If no folder or category is selected, reading Selected throws a
                // NullReferenceException, which the first catch handles.
                UploadDocumentsOutput result = await _docService.UploadDocuments(new UploadDocumentsModel
                {
                    MoveId = _currentMove.MoveId,
                    FolderId = Folders.Selected.FolderId,
                    Category = Categories.Selected.FileCategoryId,
                    Documents = Documents.Select(d => d.Item).ToList()
                });

                // A null result is reported as the service being unavailable, with SelfUiVersion
                // in the message.
                if (result == null)
                {
                    await ShowAlertDialog(TextSource.GetText("_MOBILE_EXCEPTION_HEADER"), string.Format(TextSource.GetText("DOCUMENTUPLOAD_UINAVAILABLE"), AppSettings.SelfUiVersion), TextSource.GetText("_MOBILE_OK"));
                    return;
                }

                // The screen closes only from the alert's callback, after the user confirms the
                // success message.
                await ShowAlertDialog(TextSource.GetText("DOCUMENTUPLOAD_NEWDOCUMENTSADDED"), string.Format(TextSource.GetText("DOCUMENTUPLOAD_NDOCUMENTSADDED"), result.CreatedFilesCount, Folders.Selected.Name), TextSource.GetText("_MOBILE_OK"),
                    async () => { await Navigator.Close(this); }
                );
            }
            catch (Exception ex) when (ex is TransportException || ex.InnerException is TransportException || ex is NullReferenceException)
            {
                // Transport failures, whether thrown directly or wrapped once as InnerException,
                // and null references all get the same message as a null result.
                await ShowAlertDialog(TextSource.GetText("_MOBILE_EXCEPTION_HEADER"), string.Format(TextSource.GetText("DOCUMENTUPLOAD_UINAVAILABLE"), AppSettings.SelfUiVersion), TextSource.GetText("_MOBILE_OK"));
            }
            catch(Exception ex) when (!ex.Assert(ApplicationExceptionAssert.Empty))
            {
                // Other exceptions show their own Message. When
                // ex.Assert(ApplicationExceptionAssert.Empty) holds, the filter is false and the
                // exception propagates instead.
                await ShowAlertDialog(TextSource.GetText("_MOBILE_EXCEPTION_HEADER"), ex.Message, TextSource.GetText("_MOBILE_OK"));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Folder and category pass only when there is a selected item with a non-empty name; a
        /// null Selected fails through the ?. operator. The keys match those StartAsync gives the
        /// ParameterItem rows. The documents rule fails on an empty list.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRule(_folderValidationKey, () => RuleResult.Assert(!string.IsNullOrEmpty(Folders.Selected?.Name), TextSource.GetText("DOCUMENTUPLOAD_FOLDERREQUIRED")));
            Validator.AddRule(_categoryValidationKey, () => RuleResult.Assert(!string.IsNullOrEmpty(Categories.Selected?.Name), TextSource.GetText("DOCUMENTUPLOAD_CATEGORYREQUIRED")));
            Validator.AddRule(nameof(Documents), () => RuleResult.Assert(!DocsListEmpty(), TextSource.GetText("_MOBILE_DOCUMENTUPLOADEMPTYDOCS")));
        }

        /// <summary>
        /// Counts documents already stored with the selected folder and category, then adds the
        /// queued ones. With 8 stored, 3 queued and a limit of 10, 11 &gt; 10 returns true.
        /// Reaching exactly 10 is still allowed.
        /// </summary>
        private async Task<bool> UserFilesCountExceeded()
        {
            List<DocumentListModel> currentUserFolderDocumentsResult = await _docService.GetFolderDocument(_currentMove.MoveId, Folders.Selected.FolderId);

            List<DocumentListModel> filteredByCategoryAndMimetype = currentUserFolderDocumentsResult
                .Where(s => s.Category == Categories.Selected.FileCategoryId && s.FolderId == Folders.Selected.FolderId)
                .ToList();

            return filteredByCategoryAndMimetype.Count + Documents.Count > AppSettings.DocumentsUploadCount;
        }

        /// <summary>
        /// Only the Documents error is offered as a popup; folder and category errors are left to
        /// their rows.
        /// </summary>
        public override KeyValuePair<string, string> PopupValidationError => ShowPopupValidation
            ? ValidationErrors.FirstOrDefault(c => c.Key == nameof(Documents))
            : default(KeyValuePair<string, string>);

        private bool DocsListEmpty()
        {
            return !Documents.Any();
        }

        /// <summary>
        /// Reached uses &gt;= while Exceeded uses &gt;. With a limit of 5, five documents count as
        /// reached but not exceeded.
        /// </summary>
        private bool DocsCountReached()
        {
            return Documents.Count >= AppSettings.DocumentsUploadCount;
        }

        private bool DocsCountExceeded()
        {
            return Documents.Count > AppSettings.DocumentsUploadCount;
        }

        /// <summary>
        /// The setting is multiplied by 1024 * 1024, so a setting of 10 compares the summed
        /// Item.Size values against 10485760.
        /// </summary>
        private bool DocsSizeReached()
        {
            return Documents.Sum(d => d.Item.Size) >= AppSettings.DocumentsUploadSize * 1024 * 1024;
        }

        private bool DocsSizeExceeded()
        {
            return Documents.Sum(d => d.Item.Size) > AppSettings.DocumentsUploadSize * 1024 * 1024;
        }

        /// <summary>
        /// A document whose FileName equals an existing one by == replaces it. The old wrapper is
        /// removed and a new one is appended at the end. A new name just triggers validation. A
        /// duplicate also raises a warning, either as an alert or through ServiceError.
        /// </summary>
        public void AddDocument(DocumentForUploadListModel item, bool useAlertInteraction = false)
        {
            DocumentForUploadListModelWrapper exist = Documents.FirstOrDefault(d => d.Item.FileName == item.FileName);
            if (exist != null) { Documents.Remove(exist); }
            DocumentForUploadListModelWrapper newItem = new DocumentForUploadListModelWrapper(item, this);
            Documents.Add(newItem);
            RaisePropertyChanged(() => Items2D);

            if (exist == null) { Validate(); return; }

            if (useAlertInteraction)
            {
                // The alert is not awaited; Validate runs from its callback once it is dismissed.
                ShowAlertDialog(TextSource.GetText("_MOBILE_WARNING"), TextSource.GetText("DOCUMENTUPLOAD_DOCUMENTEXISTSTRANSFEREE"), TextSource.GetText("_MOBILE_OK"),
                    () => Validate());
                return;
            }

            ServiceError = new KeyValuePair<string, string>(TextSource.GetText("_MOBILE_WARNING"), TextSource.GetText("DOCUMENTUPLOAD_DOCUMENTEXISTSTRANSFEREE"));
            Validate();
        }

        /// <summary>
        /// Raises Items2D and revalidates, since the documents rule and the popup error depend on
        /// the list.
        /// </summary>
        public void RemoveDocument(DocumentForUploadListModelWrapper wrapper)
        {
            Documents.Remove(wrapper);
            RaisePropertyChanged(() => Items2D);
            Validate();
        }

        /// <summary>
        /// Folders and categories are fetched one after the other, and both must finish before any
        /// property is replaced.
        /// </summary>
        private async Task StartAsync()
        {
            List<FolderListModel> folders = await _docService.GetFolders(_currentMove.MoveId);
            List<FileCategory> cat = await _docService.GetFileCategories(_currentMove.MoveId);


            //CustomerApplication must not see "GALVIFEN Upload" folder

            List <FolderListModelWrapper> resultFolders = folders.Select(f => new FolderListModelWrapper(f)).ToList();
            // The folder named "GALVIFEN Upload" is hidden from this list. Remove does nothing
            // when no such folder exists, since FirstOrDefault gives null.
            resultFolders.Remove(resultFolders.FirstOrDefault(s => s.Name == "GALVIFEN Upload"));

            List<FileCategoryWrapper> resultCat = cat.Select(c => new FileCategoryWrapper(c)).ToList();

            // SelectDefault runs before the rows are built, so the rules see a selection from the
            // start.
            Folders = new SelectableListModel<FolderListModelWrapper>(resultFolders);
            Folders.SelectDefault();

            Categories = new SelectableListModel<FileCategoryWrapper>(resultCat);
            Categories.SelectDefault();

            // Both rows use this view model as validator owner, under the same keys as the folder
            // and category rules.
            Parameters = new ObservableCollection<ParameterItem>
            {
                new ParameterItem(this, _folderValidationKey, Folders, TextSource.GetText("DOCUMENTUPLOAD_FOLDER")),
                new ParameterItem(this, _categoryValidationKey, Categories, TextSource.GetText("DOCUMENTUPLOAD_CATEGORY"))
            };
        }

        #region HelperClasses

        /// <summary>
        /// A row in the first section that edits one selectable list. Clear resets the row to the
        /// list's default selection.
        /// </summary>
        public class ParameterItem : ValidatedItemModel, IEditableTableViewItem
        {
            public ISelectableListModel Values { get; }
            public string Name { get; }

            public bool IsEditable => true;

            public void Clear()
            {
                Values.SelectDefault();
            }

            public ParameterItem(IValidatorOwner validatorOwner, string key, ISelectableListModel values, string name) : base(validatorOwner, key, false)
            {
                Values = values;
                Name = name;
            }
        }

        /// <summary>
        /// The final row of the documents section, which opens the picker.
        /// </summary>
        public class PickDocumentItem
        {
            public string Title { get; }
            public IMvxCommand PickDocumentCommand { get; }

            public PickDocumentItem(string title, IMvxCommand pickDocumentCommand)
            {
                Title = title;
                PickDocumentCommand = pickDocumentCommand;
            }
        }

        #endregion

        /// <summary>
        /// The view model's own rules run first, then parameter rows refresh their validation
        /// state. Writing d.Validate() before &amp;&amp; ensures every document is validated and
        /// refreshed, even after an earlier failure.
        /// </summary>
        public override bool Validate()
        {
            var result = base.Validate();
            foreach (var p in Parameters)
            {
                p.RaiseValidationProperties();
            }
            //Documents Validation
            foreach (var d in Documents)
            {
                result = d.Validate() && result;
                d.RaiseValidationProperties();
            }
            return result;
        }
    }
}
