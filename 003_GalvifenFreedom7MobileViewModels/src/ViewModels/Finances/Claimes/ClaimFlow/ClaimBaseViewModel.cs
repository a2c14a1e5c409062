/*
 * Drives one page of a multi-step claim flow shown in a modal, with each page a subclass sharing
 * the ClaimFlowParameter that Prepare stores and the draft state it carries. When the view is
 * created, LoadCommand runs OnLoad to set the progress bar. Each time the view appears,
 * RefreshCommand runs OnRefresh, which recomputes progress and, on Android, hooks the flow
 * controller's save-before-close event. Next and Back go through overridable hooks and the page
 * node manager; closing saves the draft unless the page comes before a draft exists. Picked or
 * uploaded files go to the receipt service or the document service and are attached to the expense
 * whose attach button was pressed.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Presentation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MTD;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SET;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    /// <summary>
    /// Subclasses supply OnNext, UpdateDraft and the Attach overrides; the base keeps busy state,
    /// progress, the repository switches and the upload routing.
    /// </summary>
    public abstract class ClaimBaseViewModel : BaseViewModel<ClaimFlowParameter>, IDocumentPickerViewModel
    {
        public const string ProvinceCanadaId = "CAN";
        public const bool HidePolicyExpenses = false;

        /// <summary>
        /// Null until InitBusyOwner or SetSaveBeforeClose finds one; while it is null, the IsBusy
        /// and IsIdle setters do nothing and IsIdle reads true.
        /// </summary>
        private IBusyOwner _busyOwner;
        private IClaimFlowController _claimFlowController;
        protected bool _isLoaded;
        /// <summary>
        /// Set to true just before a picker opens (OnAttach, an expense's attach click,
        /// PickDocumentAction) and cleared at the start of OnRefresh; this class never reads it.
        /// </summary>
        protected bool _blockRefresh = false;
        private string _title;
        private string _instruction;
        private PartialBoldModel _partialBoldInstruction;
        private string _secondaryInstruction;
        private string _footerInstruction;
        private bool _secondaryInstructionVisible;
        private bool _footerInstructionVisible;
        private bool _isUploading;
        private bool _showNavigation;
        protected bool _canValidate;
        /// <summary>
        /// Assigned only in Prepare. SaveDraft, UploadFiles and the expense attach handler
        /// dereference it and its DraftState without null checks, so they need a prepared page with
        /// a draft.
        /// </summary>
        protected ClaimFlowParameter _parameter;
        /// <summary>
        /// View models that NavigationSteps may open by contract; no page of this flow adds one.
        /// </summary>
        protected readonly List<Type> _contractsList = new List<Type>();
        private ProgressModel _progressModel;
        /// <summary>
        /// Remembered from the sender of an expense's attach click; every base Attach method does
        /// nothing while it is null, so files picked through OnAttach or PickDocumentAction are not
        /// attached here.
        /// </summary>
        private ExpenseReceiptModel _expenseToAttachReceipt;
        /// <summary>
        /// Resolved again on every access, whereas the receipt and document services below are
        /// resolved once, when the field initializers run.
        /// </summary>
        protected IClaimService _claimService => Mvx.IoCProvider.Resolve<IClaimService>();
        protected IDictionaryService _dictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();
        private IReceiptService _receiptService = Mvx.IoCProvider.Resolve<IReceiptService>();
        private IDocumentService _docService = Mvx.IoCProvider.Resolve<IDocumentService>();

        /// <summary>
        /// Holds the page order and current page number that UpdateProgressModel reads and OnBack
        /// navigates with.
        /// </summary>
        protected IPageNodeManager _pageNodeManager => Mvx.IoCProvider.Resolve<IPageNodeManager>();
        /// <summary>
        /// Each typed accessor uses an 'as' cast, so it is null when no parameter is set or the
        /// draft is of an unrelated type.
        /// </summary>
        public TravelDraftState TravelDraftState => _parameter?.DraftState as TravelDraftState;
        public UATDraftState UATDraftState => _parameter?.DraftState as UATDraftState;
        public SETDraftState SETDraftState => _parameter?.DraftState as SETDraftState;
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        public MTDDraftState MTDDraftState => _parameter?.DraftState as MTDDraftState;
        public MGDraftState MGDraftState => _parameter?.DraftState as MGDraftState;
        public REDraftState REDraftState => _parameter?.DraftState as REDraftState;
        public HSDraftState HSDraftState => _parameter?.DraftState as HSDraftState;
        public REIDraftState REIDraftState => _parameter?.DraftState as REIDraftState;

        public ProgressModel ProgressModel { get => _progressModel; set => SetProperty(ref _progressModel, value); }
        bool _isValid;
        /// <summary>
        /// Writes both the base flag and the local field, then re-queries NextCommand, whose
        /// CanExecute reads IsValid, so the Next button is enabled exactly while the page is valid.
        /// </summary>
        public override bool IsValid { get => _isValid; set { base.IsValid = value; SetProperty(ref _isValid, value); NextCommand?.RaiseCanExecuteChanged(); } }

        /// <summary>
        /// The runtime type of the draft state, or null before Prepare or when the parameter has no
        /// draft.
        /// </summary>
        public Type ClaimType => _parameter?.DraftState?.GetType();

        public string ClaimDraftShortName => _parameter?.DraftState?.ShortName;

        /// <summary>
        /// MIME types the picker may accept; virtual so a page can allow more.
        /// </summary>
        public virtual string[] AcceptedFileTypes()
        {
            return new string[3] { "image/jpg", "image/jpeg", "image/png" };
        }
        #region Commands
        /// <summary>
        /// Raised by OnShowMessage with a null sender.
        /// </summary>
        public event EventHandler<string> ShowMessage;
        public IMvxAsyncCommand CloseModalCommand { get; set; }
        public IMvxCommand NextCommand { get; set; }
        public IMvxCommand ValidateThenNextCommand { get; set; }
        public IMvxCommand BackCommand { get; set; }
        public IMvxAsyncCommand RefreshCommand { get; private set; }
        public IMvxAsyncCommand LoadCommand { get; private set; }
        #endregion
        public string Title { get => _title; set => SetProperty(ref _title, value); }
        public string Instruction { get => _instruction; set => SetProperty(ref _instruction, value); }
        public PartialBoldModel PartialBoldInstruction { get => _partialBoldInstruction; set => SetProperty(ref _partialBoldInstruction, value); }
        public string SecondaryInstruction { get => _secondaryInstruction; set => SetProperty(ref _secondaryInstruction, value); }
        public string FooterInstruction { get => _footerInstruction; set => SetProperty(ref _footerInstruction, value); }
        public bool SecondaryInstructionVisible { get => _secondaryInstructionVisible; set => SetProperty(ref _secondaryInstructionVisible, value); }
        public bool FooterInstructionVisible { get => _footerInstructionVisible; set => SetProperty(ref _footerInstructionVisible, value); }
        /// <summary>
        /// Reads true when no busy owner exists. Unlike IsBusy, its setter raises no
        /// property-changed notifications.
        /// </summary>
        public bool IsIdle { get => _busyOwner?.IsBusy != true; set { if (_busyOwner != null) _busyOwner.IsBusy = !value; } }
        /// <summary>
        /// Notifications for both IsBusy and IsIdle are raised only when a busy owner exists, since
        /// otherwise nothing changes.
        /// </summary>
        public bool IsBusy
        {
            get => _busyOwner?.IsBusy == true;
            set
            {
                if (_busyOwner != null)
                {
                    _busyOwner.IsBusy = value;
                    RaisePropertyChanged(() => IsBusy);
                    RaisePropertyChanged(() => IsIdle);
                }
            }
        }
        /// <summary>
        /// TryResolve leaves the field null when no IBusyOwner is registered, instead of throwing.
        /// </summary>
        public void InitBusyOwner() { Mvx.IoCProvider.TryResolve(out _busyOwner); }
        public void ClearBusyOwner() { _busyOwner = null; }

        public bool IsUploading { get => _isUploading; set => SetProperty(ref _isUploading, value); }

        /// <summary>
        /// A null override means the value falls back to the draft's own setting; any assignment,
        /// including false, replaces it for this page.
        /// </summary>
        private bool? _showDocumentsRepo;
        private bool? _showReceiptsRepo;
        private bool? _redirectUploadToDocumentRepo;

        /// <summary>
        /// Until the page sets them, the repository switches are the draft's.
        /// </summary>
        public bool ShowDocumentsRepo { get => _showDocumentsRepo ?? _parameter?.DraftState?.ShowDocumentsRepo == true; set => SetProperty(ref _showDocumentsRepo, value); }
        public bool ShowReceiptsRepo { get => _showReceiptsRepo ?? _parameter?.DraftState?.ShowReceiptsRepo == true; set => SetProperty(ref _showReceiptsRepo, value); }
        public bool RedirectUploadToDocumentRepo { get => _redirectUploadToDocumentRepo ?? _parameter?.DraftState?.RedirectUploadToDocumentRepo == true; set => SetProperty(ref _redirectUploadToDocumentRepo, value); }
        /// <summary>
        /// Backed by the field named _showNavigation; UpdateProgressModel sets it.
        /// </summary>
        public bool ShowProgressBar { get => _showNavigation; set => SetProperty(ref _showNavigation, value); }


        #region CTOR
        /// <summary>
        /// NextCommand is gated on IsValid, while ValidateThenNextCommand runs the same OnNext
        /// without a gate and leaves validation to the override.
        /// </summary>
        public ClaimBaseViewModel()
        {
            ProgressModel = new ProgressModel();
            ProgressModel.OfLocalized = TextSource.GetText(TextStrings.CLAIMS_OF);
            CloseModalCommand = new MvxAsyncCommand(OnCloseModal);
            this.NextCommand = new MvxAsyncCommand(this.OnNext, () => this.IsValid);
            this.ValidateThenNextCommand = new MvxAsyncCommand(this.OnNext);
            this.BackCommand = new MvxAsyncCommand(this.OnBack);
            this.RefreshCommand = new MvxAsyncCommand(this.OnRefresh);
            this.LoadCommand = new MvxAsyncCommand(this.OnLoad);
            AttachCommand = new MvxCommand(OnAttach);
        }
        #endregion
        /// <summary>
        /// Only stores the parameter; every draft-dependent member reads it afterwards.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// The type and category pages come before a draft exists, so they close without saving.
        /// Every other page asks for confirmation, and confirming saves the draft before closing.
        /// </summary>
        protected async Task OnCloseModal()
        {
            if (ClaimIsNull())
            {
                await RefreshClaimsAndCloseModal(false);
            }
            else
            {
                ShowConfirmDialog(string.Empty, TextSource.GetText(TextStrings.YOUR_CLAIM_NOT_SUBMITTED), TextSource.GetText("IJXBKESGHHQWCBWD"), TextSource.GetText(TextStrings.DOCUMENTUPLOAD_CANCELBTN), async () => await RefreshClaimsAndCloseModal(true));
            }
        }

        /// <summary>
        /// True for ClaimTypeViewModel and ClaimCategoryViewModel pages and anything derived from
        /// them.
        /// </summary>
        private bool ClaimIsNull()
        {
            return this is ClaimTypeViewModel || this is ClaimCategoryViewModel;
        }
        /// <summary>
        /// Refreshes the claims summary only if one is registered in the container, then closes the
        /// modal whether or not a save was requested.
        /// </summary>
        protected async Task RefreshClaimsAndCloseModal(bool saveDraft = false)
        {
            try
            {
                if (saveDraft)
                {
                    await SaveBeforeClose();
                }
                Mvx.IoCProvider.TryResolve(out ClaimsSummaryViewModel vm);
                vm?.RefreshCommand?.Execute();
                await CloseClaimFlowModal();
            }
            finally
            {

            }

        }
        /// <summary>
        /// The page itself is closed only when the close-modal presentation hint reports success.
        /// </summary>
        protected async Task CloseClaimFlowModal()
        {
            if (await BaseViewModel.Navigator.ChangePresentation(new CloseModalHint()))
                await BaseViewModel.Navigator.Close(this);
        }
        /// <summary>
        /// Does nothing by default; each page overrides it to validate and advance.
        /// </summary>
        protected virtual async Task OnNext()
        {
        }
        /// <summary>
        /// Overridden by the older expense detail pages; no step of the present flow calls it.
        /// </summary>
        protected virtual void PassModel()
        {
        }
        /// <summary>
        /// The page node manager picks the previous page and passes it the same parameter, so the
        /// draft carries across.
        /// </summary>
        protected virtual async Task OnBack()
        {
            await _pageNodeManager.Back(this, _parameter);
        }
        protected virtual async Task OnLoad()
        {
            UpdateProgressModel();
        }
        /// <summary>
        /// The bar is shown only when IsResubmittingClaim is explicitly false; with no parameter
        /// the comparison is false and the bar is hidden. Steps count from the draft's starting
        /// page: with a starting page number of 2, current page 5 and 9 pages, CurrentStep is 3 and
        /// TotalSteps is 7.
        /// </summary>
        protected void UpdateProgressModel()
        {
            ShowProgressBar = _parameter?.IsResubmittingClaim == false;
            if (_parameter?.DraftState != null)
            {
                var startingPageNumber = _pageNodeManager.GetPageNumberForStep(_parameter.DraftState.StartingPageForProgressBar);
                ProgressModel.CurrentStep = _pageNodeManager.CurrentPageNumber - startingPageNumber;
                ProgressModel.TotalSteps = _pageNodeManager.NumberOfPages - startingPageNumber;
            }
        }
        /// <summary>
        /// Runs on every refresh. Resolve throws when nothing is registered, and the empty catch
        /// swallows that and any other error. On platforms other than Android it stops after taking
        /// the busy owner, so no close-time save is wired.
        /// </summary>
        protected void SetSaveBeforeClose()
        {
            try
            {
                _busyOwner = Mvx.IoCProvider.Resolve<IBusyOwner>();
                if (!DeviceHelper.IsAndroid)
                {
                    return;
                }
                _claimFlowController = Mvx.IoCProvider.Resolve<IClaimFlowController>();
                _claimFlowController.ClearSaveBeforeClose();


                // Removing the handler before adding it keeps a single subscription even though
                // OnRefresh calls this on each appearance.
                _claimFlowController.SaveBeforeClose -= ClaimFlowController_SaveBeforeClose;
                _claimFlowController.SaveBeforeClose += ClaimFlowController_SaveBeforeClose;

                _claimFlowController.IsSaveRequired = true;
            }
            catch { }

        }

        /// <summary>
        /// Starts the draft save when the flow controller raises SaveBeforeClose.
        /// </summary>
        private async void ClaimFlowController_SaveBeforeClose(object sender, EventArgs e)
        {
            SaveBeforeClose();
        }

        /// <summary>
        /// Drops unused expenses, lets the page copy its fields into the draft, then persists it.
        /// The finally block clears busy state and closes the flow controller even when saving
        /// throws; the controller is set only on the Android path of SetSaveBeforeClose.
        /// </summary>
        private async Task SaveBeforeClose()
        {
            try
            {
                IsBusy = true;
                if (_parameter.DraftState != null)
                {
                    _parameter.DraftState.RemoveUnusedExpenses();
                    await UpdateDraft();
                    await SaveDraft();
                }
            }
            finally
            {
                IsBusy = false;
                if (_claimFlowController != null)
                {
                    await _claimFlowController.Close();
                }
            }
        }

        /// <summary>
        /// Switches the picker to the document repository and raises AttachFormClicked with this
        /// page as sender. The expense attach handler instead passes a null sender.
        /// </summary>
        private void OnAttach()
        {
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = false;
            _blockRefresh = true;
            AttachFormClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The navigation result is null when the user leaves without choosing, and then nothing is
        /// attached.
        /// </summary>
        public virtual async Task GoToMobileReceipts()
        {
            var result = await BaseViewModel.Navigator.Navigate<ReceiptModel>(typeof(MobileReceiptsViewModel));

            if (result != null)
            {
                AttachDocuments(new[] { result });
            }
        }

        /// <summary>
        /// Target folder and file category for uploads redirected to the document repository; until
        /// set they are 0 and null.
        /// </summary>
        public int UploadDocumentToFolderId { get; set; }
        public string UploadDocumentAsFileCategoryId { get; set; }
        /// <summary>
        /// Attaches the chosen repository document to the remembered expense through the same
        /// override used after redirected uploads.
        /// </summary>
        public virtual async Task GoToDocuments()
        {
            var result = await BaseViewModel.Navigator.Navigate<DocumentListModel>(typeof(MobileDocumentsViewModel));
            if (result != null)
            {
                AttachFilesFromDocumentRepo(new[] { result });
            }
        }

        /// <summary>
        /// Hook that copies page input into the draft before SaveBeforeClose persists it.
        /// </summary>
        protected virtual async Task UpdateDraft() { }

        /// <summary>
        /// Runs on every appearance, so it re-enables refreshes, recomputes progress and re-wires
        /// the close-time save each time.
        /// </summary>
        protected virtual async Task OnRefresh()
        {
            _blockRefresh = false;
            UpdateProgressModel();
            SetSaveBeforeClose();
        }

        /// <summary>
        /// On iOS this page is registered as the IBusyOwner singleton, so later resolutions of
        /// IBusyOwner return the page that appeared last.
        /// </summary>
        public override void ViewAppearing()
        {
            if (DeviceHelper.IsIos)
                Mvx.IoCProvider.RegisterSingleton((IBusyOwner)this);
            base.ViewAppearing();
            RefreshCommand?.Execute();
        }
        /// <summary>
        /// Creation starts LoadCommand, while ViewAppearing starts RefreshCommand on each
        /// appearance.
        /// </summary>
        public override void ViewCreated()
        {
            base.ViewCreated();
            LoadCommand?.Execute();
        }
        /// <summary>
        /// Sends the draft to the claim service and feeds the returned draft back into the draft
        /// state, so the flow state matches the server copy.
        /// </summary>
        protected async Task SaveDraft()
        {
            var draft = await _claimService.UpdateClaimDraft(_parameter.DraftState.ClaimDraft);
            _parameter.DraftState.RefreshUserFlowState(draft);
        }

        /// <summary>
        /// Clearing the upload-sync category and setting the folder to 0 means UploadFiles skips
        /// its first route, because that route needs a category id. The expense that raised the
        /// click becomes the target for attachments.
        /// </summary>
        protected void ExpenseReceiptModel_AttachReceiptClicked(object sender, EventArgs e)
        {
            ShowDocumentsRepo = false;
            ShowReceiptsRepo = true;

            _parameter.DraftState.UploadSyncSelectClaimCategoryId = null;
            _parameter.DraftState.UploadSyncSelectFolderId = 0;

            _blockRefresh = true;
            _expenseToAttachReceipt = sender as ExpenseReceiptModel;
            AttachFormClicked?.Invoke(null, EventArgs.Empty);
            RaisePickingInteraction();
        }

        protected void OnShowMessage(string message)
        {
            ShowMessage?.Invoke(null, message);
        }

        public event EventHandler AttachFormClicked;
        public IMvxCommand AttachCommand { get; set; }

        #region Upload
        /// <summary>
        /// A redirected item goes to the document service with this page's folder and category.
        /// Otherwise the item is wrapped as one receipt page with id 0 and uploaded as type
        /// "single", with its extension used as the content type.
        /// </summary>
        public async Task UploadReceipt(DocumentForUploadListModel item)
        {      
            if (RedirectUploadToDocumentRepo)
                await DocumentServiceUpload(new[] { item}, AppSettings.CurrentMove.MoveId, UploadDocumentToFolderId, UploadDocumentAsFileCategoryId);                             
            else
            {
                var page = new ReceiptPageModel
                {
                    RawData = item.ReadData(),
                    FileName = item.FileName,
                    Size = item.Size,
                    ContentType = item.Extension,
                    ReceiptPageId = 0
                };
                await UploadFiles("single", new[] { page });
            }
        }

        /// <summary>
        /// Routes are tried in order: upload-sync when the draft has a category id, a folder of 0
        /// or more and the document repository is shown; then the redirect to the document
        /// repository; otherwise the receipt service. Sizes pass through Decimal.ToInt64, which
        /// drops any fraction. IsUploading is reset in the finally block even when a route throws.
        /// </summary>
        public async Task UploadFiles(string type, IEnumerable<ReceiptPageModel> pages)
        {
            try
            {
                IsUploading = true;
                if (_parameter.DraftState.UploadSyncSelectClaimCategoryId != null && _parameter.DraftState.UploadSyncSelectFolderId >= 0 && ShowDocumentsRepo)
                {
                    var toUpload = pages.Select(d => new RawDataDocumentForUploadList(d.FileName, Decimal.ToInt64(d.Size), d.RawData, d.ContentType)).ToList();

                    await this.LaunchServAction(DocumentServiceUploadSync, toUpload, AppSettings.CurrentMove.MoveId, _parameter.DraftState.UploadSyncSelectFolderId, _parameter.DraftState.UploadSyncSelectClaimCategoryId, false);
                    return;
                }
                if (RedirectUploadToDocumentRepo)
                {
                    var toUplaod = pages.Select(d => new RawDataDocumentForUploadList(d.FileName, Decimal.ToInt64(d.Size), d.RawData, d.ContentType)).ToList();

                    await DocumentServiceUpload(toUplaod, AppSettings.CurrentMove.MoveId, UploadDocumentToFolderId, UploadDocumentAsFileCategoryId);
                    return;
                }
                await this.LaunchServAction(ReceiptServiceUpload, AppSettings.CurrentMove.MoveId, type, pages, false);
            }            
            finally
            {
                IsUploading = false;
            }
        }

        /// <summary>
        /// Busy state uses whichever IBusyOwner is registered at call time, not the page's field;
        /// the receipts the service returns are attached to the remembered expense.
        /// </summary>
        private async Task ReceiptServiceUpload(int moveId, string type, IEnumerable<ReceiptPageModel> pages)
        {
            IBusyOwner busy = null;
            try
            {
                Mvx.IoCProvider.TryResolve(out busy);
                if (busy != null)
                    busy.IsBusy = true;
                var result = await _receiptService.UploadReceipt(moveId, type, pages);
                AttachDocuments(result);
            }
            finally
            {
                if (busy != null)
                    busy.IsBusy = false;
            }
        }


        /// <summary>
        /// Files whose names this page has already uploaded are not sent again. All files the
        /// server lists under those recorded names are still attached, old as well as new. Example:
        /// after a.jpg was uploaded, uploading a.jpg and b.jpg sends only b.jpg but attaches both.
        /// </summary>
        private async Task DocumentServiceUploadSync(IEnumerable<DocumentForUploadListModel> documents, int moveId, int folderId, string fileCategoryId)
        {
            IBusyOwner busy = null;
            try
            {
                Mvx.IoCProvider.TryResolve(out busy);
                if (busy != null)
                    busy.IsBusy = true;

                documents = documents.Where(w => !uploadedFilenames.Contains(w.FileName)).ToList();

                if (documents.Any())
                {
                    AppSettings.IsUploading = true;
                    await _docService.UploadSyncDocuments(moveId, folderId, fileCategoryId, documents);
                    documents.ToList().ForEach(d => uploadedFilenames.Add(d.FileName));
                    AppSettings.IsUploading = false;
                }
                var uploadedFiles = await DocumentServiceProcessFiles(moveId, folderId, fileCategoryId);
                AttachDocumentsByUploadSync(uploadedFiles);

            }
            finally
            {
                if (busy != null)
                    busy.IsBusy = false;
            }            
        }

        /// <summary>
        /// The names of the files this page has uploaded.
        /// </summary>
        private readonly List<string> uploadedFilenames = new List<string>();

        /// <summary>
        /// The files of the folder that this page has uploaded, as the server lists them.
        /// </summary>
        private async Task<IEnumerable<DocumentListModel>> DocumentServiceProcessFiles(int moveId, int folderId, string fileCategoryId)
        {
            // Fetches every document of the move and filters on the client by folder and recorded
            // file name, so a document with a matching name also counts when this page did not
            // upload it.
            var documents = await _docService.GetDocuments(moveId);
            return documents.Where(d => d.FolderId == folderId && uploadedFilenames.Contains(d.FileName)).ToList();
        }

        /// <summary>
        /// Attaches each document to the remembered expense, using the file id as the receipt id.
        /// </summary>
        protected virtual void UploadSyncFilesFromDocument(IEnumerable<DocumentListModel> documents)
        {         
            if (_expenseToAttachReceipt != null)
            {
                foreach(var doc in documents)
                    _expenseToAttachReceipt.AttachDocument(new DocumentItemModel() { ReceiptId = doc.FileId, Filename = doc.FileName });
            }
        }

        /// <summary>
        /// Same deduplication as the sync route, but it attaches only when nothing new was sent or
        /// the server lists at least one match. Example: a new file is sent, but the listing has no
        /// match yet, so nothing is attached.
        /// </summary>
        private async Task DocumentServiceUpload(IEnumerable<DocumentForUploadListModel> documents, int moveId, int folderId, string fileCategoryId )
        {
            IBusyOwner busy = null;
            try
            {
                Mvx.IoCProvider.TryResolve(out busy);
                if (busy != null)
                    busy.IsBusy = true;

                documents = documents.Where(w => !uploadedFilenames.Contains(w.FileName)).ToList();

                if (documents.Any())
                {
                    AppSettings.IsUploading = true;
                    await _docService.UploadSyncDocuments(moveId, folderId, fileCategoryId, documents);
                    documents.ToList().ForEach(d => uploadedFilenames.Add(d.FileName));
                    AppSettings.IsUploading = false;
                }
                

                var uploadedFiles = await DocumentServiceProcessFiles(moveId, folderId, fileCategoryId);

                if (!documents.Any() || uploadedFiles.Any())
                {
                    AttachFilesFromDocumentRepo(uploadedFiles);
                }
            }
            finally
            {
                if (busy != null)
                    busy.IsBusy = false;
            }
        }
        /// <summary>
        /// Repository documents become document items keyed by file id; also used when a file is
        /// chosen through GoToDocuments.
        /// </summary>
        protected virtual void AttachFilesFromDocumentRepo(IEnumerable<DocumentListModel> documents)
        {
            if(_expenseToAttachReceipt != null)
            {
                foreach (var doc in documents)
                    _expenseToAttachReceipt.AttachDocument(new DocumentItemModel() { ReceiptId = doc.FileId, Filename = doc.FileName });
            }
        }

        /// <summary>
        /// Receipts keep their receipt id and take the first page's file name, which is null when
        /// the receipt has no pages.
        /// </summary>
        protected virtual void AttachDocuments(IEnumerable<ReceiptModel> documents)
        {
            if(_expenseToAttachReceipt != null)
            {
                foreach (var doc in documents)
                    _expenseToAttachReceipt.AttachReceipt(new ReceiptItemModel() { ReceiptId = doc.ReceiptId, Filename = doc.Pages?.FirstOrDefault()?.FileName });
            }
        }

        /// <summary>
        /// Attaches the documents listed after an upload-sync to the remembered expense, keyed by
        /// file id.
        /// </summary>
        protected virtual void AttachDocumentsByUploadSync(IEnumerable<DocumentListModel> documents)
        {
            if (_expenseToAttachReceipt != null)
            {
                foreach (var doc in documents)                                    
                    _expenseToAttachReceipt.AttachDocument(new DocumentItemModel() { ReceiptId = doc.FileId, Filename = doc.FileName });
            }
        }
        #endregion
        #region DocumentPickerImplemtation
        /// <summary>
        /// The view subscribes to this interaction to open the picker menu; RaisePickingInteraction
        /// fires it.
        /// </summary>
        private MvxInteraction _pickingInteraction = new MvxInteraction();
        public IMvxInteraction PickingInteraction => _pickingInteraction;

        private MvxCommand _pickDocumentCommand;
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public IMvxCommand PickDocumentCommand => _pickDocumentCommand ?? (_pickDocumentCommand = new MvxCommand(PickDocumentAction));

        public string DocumentPickerMenuImagesTitle => TextSource.GetText(TextStrings.PHOTOS);
        public string DocumentPickerMenuCameraTitle => TextSource.GetText(TextStrings.CAMERA);
        public string DocumentPickerMenuDocumentsRepoTitle => TextSource.GetText(TextStrings.DOCUMENTS);
        public string DocumentPickerMenuReceiptsRepoTitle => TextSource.GetText(TextStrings.MOBILE_RECEIPTS);

        protected void RaisePickingInteraction() => _pickingInteraction?.Raise();

        /// <summary>
        /// Same repository switch and refresh block as OnAttach, but it raises the picking
        /// interaction instead of AttachFormClicked.
        /// </summary>
        protected virtual void PickDocumentAction()
        {
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = false;
            _blockRefresh = true;
            RaisePickingInteraction();
        }
        /// <summary>
        /// Opens the picker, then runs the given action.
        /// </summary>
        protected void PickDocument(Action pickerOpened)
        {
            PickDocumentAction();
            pickerOpened();
        }
        #endregion

        /// <summary>
        /// Builds a multi-select group with one entry per step, labeled and valued 1 to maxStep,
        /// selecting every step up to currentStep. Example: currentStep 2 and maxStep 4 give steps
        /// 1 and 2 selected and 3 and 4 not; a maxStep of 0 or less gives an empty group.
        /// </summary>
        public RadioGroup<int> CreateProgressStepList(int currentStep, int maxStep)
        {
            var list = new RadioGroup<int>();
            list.IsMultiSelect = true;
            for (int i = 1; i <= maxStep; i++)
            {
                list.Add($"{i}", string.Empty, i, i <= currentStep);
            }
            return list;
        }

    }
}
