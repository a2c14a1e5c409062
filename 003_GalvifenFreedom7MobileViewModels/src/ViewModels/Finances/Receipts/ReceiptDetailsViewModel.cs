/*
 * Shows one receipt with its pages as image view models and offers delete, download and navigation
 * to its linked expense. Prepare takes the ReceiptModel passed in and builds page view models from
 * it at once. ViewAppearing starts MonitorAppSettings; the init hook stores the current move and
 * calls RefreshData, which fetches the receipt again and fills in image bytes through InitImages.
 * Every service call uses _currentMove.MoveId, so the commands expect that hook to have run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Common;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using MvvmCross;
using MvvmCross.Commands;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    public class ReceiptDetailsViewModel : DocumentPresenterViewModel<ReceiptModel>
    {
        private ReceiptModel _receiptDto;
        private readonly IReceiptService _receiptService;
        private readonly IDialogService _dialogService;
        private MoveChooserItem _currentMove;
        private IMvxAsyncCommand _viewOrCreateExpenseCommand;
        private IMvxCommand _deleteReceiptCommand;
        private bool _isAddingExpenseLink;
        private List<ReceiptImageViewModel> _receiptsViewModels;
        private bool _isLoading;
        private string _downloadSuccessfull;
        private bool _hasExpense;
        private int _drawableId;
        private IMvxAsyncCommand _downloadReceiptCommand;
        private IMvxAsyncCommand _downloadAndShowReceiptCommand;

        public List<ReceiptImageViewModel> ReceiptsViewModels
        {
            get => _receiptsViewModels;
            set
            {
                _receiptsViewModels = value;
                RaisePropertyChanged(() => ReceiptsViewModels);
            }
        }
      
        public ReceiptDetailsViewModel(IReceiptService receiptService, IDialogService dialogService)
        {
            _receiptService = receiptService;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Pages must not be null here. Page view models are built before any download, so the list
        /// can show before RefreshData adds image data.
        /// </summary>
        public override void Prepare(ReceiptModel param)
        {
            ReceiptDto = param;
            
            ReceiptsViewModels = new List<ReceiptImageViewModel>();
            foreach (ReceiptPageModel receiptPageModel in ReceiptDto.Pages)
            {
                ReceiptsViewModels.Add(new ReceiptImageViewModel() {Page = receiptPageModel});
            }
            
            // ExpenseId turns 0 into null, so a receipt with ExpenseId 0 counts as having no
            // expense.
            HasExpense = ExpenseId.HasValue;
            _isAddingExpenseLink = false;
        }
        
        protected override async Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            await RefreshData();
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await MonitorAppSettings();
        }

        /// <summary>
        /// If the service returns null, the receipt from Prepare is kept. If the fetched receipt
        /// has no pages, the page list built in Prepare stays as it is.
        /// </summary>
        public async Task RefreshData()
        {
            IsLoading = true;
            
            var receiptDto = await _receiptService.Get(_currentMove.MoveId, ReceiptDto.ReceiptId);
            if (receiptDto != null)
            {
                ReceiptDto = receiptDto;
                if (ReceiptDto.Pages != null && ReceiptDto.Pages.Count() > 0)
                {
                    await InitImages(ReceiptDto.Pages, false);
                }
            }
            
            IsLoading = false;
        }

        /// <summary>
        /// Downloads run in parallel, one task for each image or PDF page, and results are matched
        /// back by position after all finish. For pages a.jpg, b.txt, c.pdf and d.png, tasks 0, 1
        /// and 2 belong to a, c and d. In the second loop b is skipped without moving the index. c
        /// moves it from 1 to 2 without storing data, and d gets tasks[2].
        /// </summary>
        private async Task InitImages(IEnumerable<ReceiptPageModel> pages, bool isThumb)
        {
            var tasks = new List<Task<byte[]>>();
            
            foreach (var page in pages)
            {
                if (!(page.FileName.IsImageOrPDF()))
                {
                    continue;
                }
                
                tasks.Add(Task.Run(async () => 
                {
                    return await _receiptService.DownloadReceiptPage(_currentMove.MoveId, page.ReceiptPageId, isThumb);
                }));
            }
            
            await Task.WhenAll(tasks.ToArray());
            
            int index = 0;
            // Only the same image-or-PDF pages may advance index, or results would land on the
            // wrong page.
            foreach (var page in pages)
            {
                if (!page.FileName.IsImageOrPDF())
                {
                    continue;
                }
                if (page.FileName.IsImage())
                {
                    ReceiptPageModel receiptPage = page; 
                    receiptPage.RawData = await tasks[index];
                }
                index++;
            }
            
            var receiptsViewModels = new List<ReceiptImageViewModel>();
            // Every page gets a view model, including ones with no downloaded data.
            foreach (ReceiptPageModel page in pages)
            {
                receiptsViewModels.Add(new ReceiptImageViewModel() {Page = page});
            }
            
            ReceiptsViewModels = receiptsViewModels;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        public string DownloadSuccessfull
        {
            get => _downloadSuccessfull;
            set
            {
                _downloadSuccessfull = value;
                RaisePropertyChanged(() => DownloadSuccessfull);
            }
        }

        public string Title => TextSource.GetText("RECEIPTS_RECEIPTDETAILS");

        public ReceiptModel ReceiptDto
        {
            get => _receiptDto;
            set
            {
                _receiptDto = value;
                RaisePropertyChanged(() => ReceiptDto);
            }
        }

        /// <summary>
        /// Returns null when ExpenseId is 0, and otherwise the model's value, which may itself be
        /// null.
        /// </summary>
        public int? ExpenseId => ReceiptDto.ExpenseId == 0 ? null : ReceiptDto.ExpenseId;

        public bool HasExpense
        {
            get => _hasExpense;
            set
            {
                _hasExpense = value;
                RaisePropertyChanged(() => HasExpense);
                // The label depends on HasExpense, so its binding is refreshed too.
                RaisePropertyChanged(() => ViewOrCreateExpenseLabel);
            }
        }

        public string ViewOrCreateExpenseLabel =>
            HasExpense
                ? TextSource.GetText("RECEIPTS_VIEWEXPENSEBTN")
                : string.Empty;

        /// <summary>
        /// Gives null when Pages is null (Count yields null) or empty, and otherwise the first
        /// page's file name.
        /// </summary>
        public string FileName => ReceiptDto.Pages?.Count() is null or 0
            ? null
            : ReceiptDto.Pages.FirstOrDefault().FileName;

        public int DrawableId
        {
            get => _drawableId;
            set
            {
                _drawableId = value;
                RaisePropertyChanged(() => DrawableId);
            }
        }

        /// <summary>
        /// Any status other than the three listed falls back to the Available text.
        /// </summary>
        public string StatusLabel => ReceiptDto.Status switch
        {
            ReceiptStatus.Available => TextSource.GetText("RECEIPTS_AVAILABLEST"),
            ReceiptStatus.Assigned => TextSource.GetText("RECEIPTS_ASSIGNEDST"),
            ReceiptStatus.Submitted => TextSource.GetText("RECEIPTS_SUBMITTEDST"),
            _ => TextSource.GetText("RECEIPTS_AVAILABLEST")
        };

        /// <summary>
        /// Created once and cached. When HasExpense is false it does nothing, which matches the
        /// empty label.
        /// </summary>
        public IMvxAsyncCommand ViewOrCreateExpenseCommand => _viewOrCreateExpenseCommand ??=
            new MvxAsyncCommand(async () =>
            {
                if (HasExpense)
                {
                    var expenseParameters = new ExpenseEditParameter()
                    {
                        ExpenseId = ReceiptDto.ExpenseId.Value
                    };

                    await Navigator.Navigate<ExpenseDetailViewModel, ExpenseEditParameter>(expenseParameters);
                }
            });

        private async Task Delete()
        {
            // The delete result is discarded. The receipts list owned by FinancesViewModel is
            // reloaded before closing, so it is current when it shows again.
            _ = await _receiptService.Delete(_currentMove.MoveId, ReceiptDto.ReceiptId);
            var vm = (ReceiptListViewModel) MainTabContainerViewModel.Instance.Finances.Receipts;
            await vm.LoadPaginatorData();

            await Navigator.Close(this);
        }

        /// <summary>
        /// Delete runs only from the dialog's confirm callback. Cancelling leaves the receipt
        /// untouched.
        /// </summary>
        public IMvxCommand DeleteReceiptCommand => _deleteReceiptCommand ?? (_deleteReceiptCommand = new MvxCommand(
                                                       () =>
                                                       {
                                                           _dialogService.ShowConfirmationDialog(
                                                               TextSource.GetText("RECEIPTS_DELETERECEIPT"),
                                                               TextSource.GetText("RECEIPTS_DELETERECEIPTDLG"),
                                                               TextSource.GetText("ADVANCES_OKBTN"),
                                                               TextSource.GetText("CLAIMS_CANCELBTN"),
                                                               async () => await Delete());
                                                       }));

        /// <summary>
        /// Saves only PDF pages. The success dialog appears even when the receipt has no PDF pages.
        /// </summary>
        public IMvxAsyncCommand DownloadReceiptCommand => _downloadReceiptCommand ?? (_downloadReceiptCommand =
            new MvxAsyncCommand(async () =>
            {
                IsLoading = true;
                
                foreach (var page in ReceiptDto.Pages)
                {
                    if (!(page.FileName.IsPDF()))
                    {
                        continue;
                    }
                    
                    var rawData = await _receiptService.DownloadReceiptPage(_currentMove.MoveId, page.ReceiptPageId, false);
                    Mvx.IoCProvider.Resolve<IFileStorageService>().WriteFile(rawData, page.FileName, false);
                }

                IsLoading = false;

                DownloadSuccessfull = TextSource.GetText("RECEIPTS_DOWNLOADSUCCESS");

                _dialogService.ShowInformationDialog(DownloadSuccessfull, TextSource.GetText("ADVANCES_OKBTN"));
            }));
        
        /// <summary>
        /// Unlike DownloadReceiptCommand, this writes every page regardless of file type and uses
        /// WriteFile's default for its third argument.
        /// </summary>
        public IMvxAsyncCommand DownloadAndShowReceiptCommand => _downloadAndShowReceiptCommand ?? (_downloadAndShowReceiptCommand =
            new MvxAsyncCommand(async () =>
            {
                foreach (var page in ReceiptDto.Pages)
                {
                    var rawData = await _receiptService.DownloadReceiptPage(_currentMove.MoveId, page.ReceiptPageId, false);
                    Mvx.IoCProvider.Resolve<IFileStorageService>().WriteFile(rawData, page.FileName);
                }
            }));

        /// <summary>
        /// This getter builds a new command on each access instead of caching one.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(async () =>
        {
            await Navigator.Close(this);
        });
    }
}
