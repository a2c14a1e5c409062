/*
 * Shows the receipts of the current move and handles uploading, deleting and filtering them. Each
 * load fetches every receipt for the move from the receipt service, narrows the list with the
 * stored filter parameters, then keeps only Available receipts, newest first, each wrapped with
 * this view model and the move. Filter parameters arrive through a ReceiptFilterMessage, which is
 * subscribed on appearing and unsubscribed on destroy, and every new filter reloads the list.
 * Uploads and deletes also finish by rebuilding the list, and the commands navigate to receipt
 * details, the filter screen or move info, or close the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    public class ReceiptListViewModel : DocumentPickerViewModel
    {
        private IReceiptService _receiptService;
        private IDialogService _dialogService;
        private ObservableCollection<ReceiptItemWrapper> _receiptes;
        private ReceiptFilterParameters _filterParameters;
        private Services.DTO.MoveChooser.MoveChooserItem _currentMove;
        /// <summary>
        /// Kept so that ViewDestroy can remove the filter-message subscription made in
        /// ViewAppearing.
        /// </summary>
        private MvxSubscriptionToken _token;
        /// <summary>
        /// Public switch: when false, OnCurrentMoveSettingInit only caches the move and does not
        /// load the list.
        /// </summary>
        public bool needToRefreshData = true;
        private bool _isLoading;
        private bool _isUploading;

        public ReceiptListViewModel()
        {
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            _token = Messenger.Subscribe<ReceiptFilterMessage>(async message => await OnMessage(message));
            await MonitorAppSettings(true);


        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            if (_token != null)
            {
                Messenger.Unsubscribe<ReceiptFilterMessage>(_token);
            }
        }
        protected override async Task OnCurrentMoveSettingInit()
        {
            // RefreshData, UploadFiles and Delete all read MoveId from this field, so it has to be
            // set before any of them run.
            _currentMove = AppSettings.CurrentMove;
            if (needToRefreshData)
            {
                await RefreshData();
            }

        }

        private void InitializeReceipts(List<ReceiptModel> models)
        {
            // Filtering to Available runs after ApplyFilters, so a Status filter set to any other
            // value always leaves the list empty.
            var data = models
                .OrderByDescending(r => r.UploadDate)
                .Where(r => r.Status == ReceiptStatus.Available)
                .Select(r => new ReceiptItemWrapper(r, this, _currentMove));

            Receipts = new ObservableCollection<ReceiptItemWrapper>(data);
            // Raises change notices for every property, not just Receipts, so bound values such as
            // titles are read again as well.
            RaiseAllPropertiesChanged();
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }
        public bool IsUploading
        {
            get { return _isUploading; }
            set
            {
                _isUploading = value;
                RaisePropertyChanged(() => IsUploading);
            }
        }

        /// <summary>
        /// Both services are resolved from the IoC container on first use and then cached in their
        /// fields.
        /// </summary>
        public IReceiptService ReceiptService => _receiptService ?? (_receiptService = Mvx.IoCProvider.Resolve<IReceiptService>());
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
        public ObservableCollection<ReceiptItemWrapper> Receipts
        {
            get { return _receiptes; }
            set
            {
                _receiptes = value;
                RaisePropertyChanged(() => Receipts);
            }
        }
        public string Title => TextSource.GetText("FINANCESCOMMON_FINANCETITLE");

        public string TitleiOS => TextSource.GetText("FINANCESCOMMON_RECEIPTSSEC");
        public void FixFilterValues()
        {
            if (_filterParameters != null)
            {

                // A date picker left blank can hand back MinValue; that value, whatever its
                // offset, is treated as "no bound" and turned into null.
                if (_filterParameters.FromUploadDate?.DateTime == DateTime.MinValue)
                {
                    _filterParameters.FromUploadDate = null;
                }

                if (_filterParameters.FromUploadDate != null)
                {
                    // Only the time of day is dropped here; the range itself is applied later by
                    // ApplyFilters.
                    _filterParameters.FromUploadDate = _filterParameters.FromUploadDate.Value.Date;
                }

                if (_filterParameters.ToUploadDate?.DateTime == DateTime.MinValue)
                {
                    _filterParameters.ToUploadDate = null;
                }

                if (_filterParameters.ToUploadDate != null)
                {
                    _filterParameters.ToUploadDate = _filterParameters.ToUploadDate.Value.Date;
                }
            }
        }
        /// <summary>
        /// Each filter that is set narrows the list further, so the result is their intersection.
        /// With no filter object at all, a copy of the whole list is returned.
        /// </summary>
        private List<ReceiptModel> ApplyFilters(List<ReceiptModel> receipts)
        {
            if (_filterParameters == null)
            {
                return receipts.ToList();
            }

            if (_filterParameters.Status != null)
            {
                receipts = receipts.Where(r => r.Status == _filterParameters.Status)
                    .ToList();
            }

            if (_filterParameters.FromUploadDate != null)
            {
                // Only the date parts are compared and both ends are inclusive, so a receipt
                // uploaded late on the To day still passes.
                receipts = receipts.Where(r => r.UploadDate.Date >= _filterParameters.FromUploadDate.Value.Date)
                    .ToList();
            }

            if (_filterParameters.ToUploadDate != null)

            { receipts = receipts.Where(r => r.UploadDate.Date <= _filterParameters.ToUploadDate.Value.Date).ToList(); }

            return receipts.ToList();
        }


        /// <summary>
        /// Loads the list again, as the current filter shows it.
        /// </summary>
        public Task LoadPaginatorData() => RefreshData();

        public async Task RefreshData()
        {
            // The service returns every receipt of the move; filtering happens on the client after
            // the call.
            var list = await ReceiptService.GetAll(_currentMove.MoveId);
            var model = ApplyFilters(list);
            InitializeReceipts(model);
        }

        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() =>
                Navigator.Navigate<MoveInfoViewModel>());

        private IMvxCommand<ReceiptItemWrapper> _itemClickCommand;
        public IMvxCommand<ReceiptItemWrapper> ItemClickCommand
        {
            get => _itemClickCommand ?? (_itemClickCommand = new MvxCommand<ReceiptItemWrapper>(async item =>
            {
                // IsBusy is set before the navigation is awaited and cleared once it returns, so
                // the view can block other input while the details screen opens.
                if (!IsBusy)
                {
                    IsBusy = true;
                }
                await Navigator.Navigate<ReceiptDetailsViewModel, ReceiptModel>(item.Item);
                if (IsBusy)
                {
                    IsBusy = false;
                }
            }));
            set => _itemClickCommand = value;
        }

        private IMvxAsyncCommand _filterCommand;
        /// <summary>
        /// Sends the current parameters, which may be null, to the filter screen. The list itself
        /// changes only when a ReceiptFilterMessage reaches OnMessage.
        /// </summary>
        public IMvxAsyncCommand FilterCommand => _filterCommand ??
                                                 (_filterCommand =
                                                     new MvxAsyncCommand(async () =>
                                                     {
                                                         await Navigator.Navigate<ReceiptFilterViewModel,
                                                             ReceiptFilterParameters>(_filterParameters);
                                                     }));
        public IMvxCommand FilterCommandiOS => new MvxCommand(() =>
                Navigator.Navigate<ReceiptFilterViewModel, ReceiptFilterParameters>(_filterParameters));

        private IMvxAsyncCommand _refreshCommand;
        public IMvxAsyncCommand RefreshCommand => _refreshCommand ??
                                                  (_refreshCommand = new MvxAsyncCommand(async () => await RefreshData()));

        public IMvxCommand UploadReceipts => new MvxAsyncCommand(() => Navigator.Close(this));
        /// <summary>
        /// Wraps one picked document in a single page with id 0 and uploads it as type "single".
        /// </summary>
        public async void UploadReceipt(DocumentForUploadListModel item)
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
        public async Task UploadFiles(string type, IEnumerable<ReceiptPageModel> pages)
        {
            // The upload returns the move's full receipt list, which then goes through the same
            // filter and Available step as a normal load.
            var receipts = await ReceiptService.UploadReceipt(_currentMove.MoveId, type, pages);
            var model = ApplyFilters(receipts.ToList());
            // Only the list rebuild and the success dialog run inside the try; the upload call
            // comes before it.
            try
            {
                InitializeReceipts(model);
                {
                    // The type is part of the text key: "single" gives RECEIPTES_SINGLEUPLOAD. The
                    // OK button of either dialog closes this screen.
                    await ShowAlertDialog(null, TextSource.GetText($"RECEIPTES_{type.ToUpperInvariant()}UPLOAD"),
                        TextSource.GetText("ADVANCES_OKBTN"), async () => await Navigator.Close(this));
                }
            }
            catch(Exception ex)
            {
                await ShowAlertDialog(TextSource.GetText("Error"), ex.Message,
                    TextSource.GetText("ADVANCES_OKBTN"), async () => await Navigator.Close(this));
            }
        }

        public IMvxCommand UploadSingleReceipt => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxCommand UploadMultypleReceipts => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxCommand BackBtnClickCommand =>
                new MvxAsyncCommand(async () => await Navigator.Close(this));

        private Task OnMessage(ReceiptFilterMessage message)
        {
            // Stores the new parameters before reloading, because ApplyFilters reads them from the
            // field.
            _filterParameters = message.Parameters;
            return RefreshData();
        }

        /// <summary>
        /// IsLoading frames only the service call; the list is then loaded again, so it no longer
        /// shows the deleted receipt.
        /// </summary>
        private async Task Delete(int receiptId)
        {
            IsLoading = true;
            var response = await ReceiptService.Delete(_currentMove.MoveId, receiptId);
            IsLoading = false;
            await RefreshData();

            TextSource.GetText(response ? "RECEIPTS_DELETERESPONSE" : "RECEIPTS_DELETEFAILDRESPONSE");
        }

        public void ConfirmDelete(int receiptId)
        {
            // The delete runs only from the positive button; cancelling leaves the list unchanged.
            DialogService.ShowConfirmationDialog(
                title: TextSource.GetText("RECEIPTS_DELETERECEIPT"),
                message: TextSource.GetText("RECEIPTS_DELETERECEIPTDLG"),
                positiveButton: TextSource.GetText("ADVANCES_OKBTN"),
                negativeButton: TextSource.GetText("CLAIMS_CANCELBTN"),
                positiveHandler: async () => { await this.Delete(receiptId); });
        }
        public Task ViewExpense(ReceiptModel model)
        {
            // Navigates only when the receipt is linked to an expense, meaning ExpenseId has a
            // value other than 0. For null or 0 the method opens no screen.
            if (model.ExpenseId != null && model.ExpenseId != 0)
            {
                var eep = new ExpenseEditParameter()
                {
                    ExpenseId = model.ExpenseId.Value
                };
                return Navigator.Navigate<ExpenseDetailViewModel, ExpenseEditParameter>(eep);
            }
            return null;
        }
    }
}
