/*
 * Lets the user pick a receipt for an expense. ExpenseSelectReceiptModelWrapper copies a
 * ReceiptModel and adds the file name of its first page for display. The view model loads the
 * current move's receipts on Initialize and on RefreshCommand, keeps only those with status
 * Available, and wraps each one. SubmitCommand publishes the chosen receipt id in an
 * ExpensesReceiptAddedMessage and closes the view; the iOS command takes a row and forwards its
 * ReceiptId. Each refresh reads AppSettings.CurrentMove directly instead of caching the move.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Linq;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    /// <summary>
    /// Derives from ReceiptModel, so a wrapper can stand wherever a receipt is expected and also
    /// carry FileName.
    /// </summary>
    public class ExpenseSelectReceiptModelWrapper : Mobile.Services.DTO.Finances.Receipts.ReceiptModel
    {
        public ExpenseSelectReceiptModelWrapper(Mobile.Services.DTO.Finances.Receipts.ReceiptModel _base)
        {
            this.ExpenseId = _base.ExpenseId;
            this.Pages = _base.Pages;
            this.ReceiptId = _base.ReceiptId;
            this.Status = _base.Status;
            this.UploadDate = _base.UploadDate;
            // FileName is null when Pages is null or empty; otherwise it is the first page's
            // FileName. For a receipt with three pages, only page one's name is shown.
            this.FileName = _base.Pages == null || _base.Pages.Count() == 0 ? null : _base.Pages.FirstOrDefault().FileName;
        }

        public string FileName { get; set; }
    }
    /// <summary>
    /// Lists the receipts of the current move that are still Available and publishes the picked receipt's
    /// id as an ExpensesReceiptAddedMessage.
    /// </summary>
    public class ExpenseSelectReceiptViewModel : BaseViewModel<ExpenseModel>
    {
        #region PROPERTIES

        private ExpenseModel _expense;
        private IReceiptService _dataService;
        private List<ExpenseSelectReceiptModelWrapper> _receipts;
        private bool _isRefreshing;
        private bool _isSubmiting;
        private IMvxAsyncCommand _refreshCommand;
        private IMvxCommand<int> _submitCommand;
        private IMvxCommand<ExpenseSelectReceiptModelWrapper> _submitCommandIOS;
        public override void Prepare(ExpenseModel expense)
        {
            _expense = expense;
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            // Set before the call and cleared after the list is replaced, so bindings see a load
            // in progress for the whole fetch.
            IsRefreshing = true;
            // The move is read at call time, so a refresh after the move changes loads the new
            // move's receipts.
            var receipts = await DataService.GetAll(AppSettings.CurrentMove.MoveId);

            // Only receipts in status Available are offered, wrapped so each row has a FileName.
            Receipts = receipts.Where(s => s.Status == ReceiptStatus.Available).Select(s => new ExpenseSelectReceiptModelWrapper(s)).ToList();
            // Cleared only after Receipts is assigned, so the indicator ends once the new list has
            // been raised.
            IsRefreshing = false;
        }

        public IReceiptService DataService
        {
            get
            {
                // Resolved from the MvvmCross IoC container on first access and cached in the
                // field.
                return _dataService ??
                       (_dataService = Mvx.IoCProvider.Resolve<IReceiptService>());
            }
        }
        public List<ExpenseSelectReceiptModelWrapper> Receipts
        {
            get => _receipts;
            set
            {
                _receipts = value;
                RaisePropertyChanged(() => Receipts);
            }
        }
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }
        public bool IsSubmiting
        {
            get => _isSubmiting;
            set => SetProperty(ref _isSubmiting, value);
        }


        #endregion //PROPERTIES
        #region TEXTS
        public string Title => TextSource.GetText("EXPENSES_SELECTRECEIPTDLGHEAD");
        #endregion
        #region COMMANDS
        public IMvxCommand CancelCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Navigator.Close(this);
                });
            }
        }
        public IMvxAsyncCommand RefreshCommand
        {
            get
            {
                // Cached so that bindings keep one command instance; each execution reloads the
                // list through RefreshData.
                return _refreshCommand ??
                       (_refreshCommand = new MvxAsyncCommand(async () =>
                       {
                           await RefreshData();
                       }));
            }
        }
        public IMvxCommand<int> SubmitCommand
        {
            get
            {
                return _submitCommand ??
                       (_submitCommand = new MvxCommand<int>(async (receiptID) =>
                       {
                           // The message carries only the receipt id, not the wrapper.
                           Messenger.Publish(new ExpensesReceiptAddedMessage(this) { ReceiptID = receiptID });
                           await Navigator.Close(this);

                       }));
            }
        }
        public IMvxCommand<ExpenseSelectReceiptModelWrapper> SubmitCommandIOS
        {
            get
            {
                return _submitCommandIOS ??
                       (_submitCommandIOS = new MvxCommand<ExpenseSelectReceiptModelWrapper>((receipt) =>
                       {
                           // Forwards the row's ReceiptId to SubmitCommand, so both platforms
                           // publish the same message and close the same way.
                           SubmitCommand.Execute(receipt.ReceiptId);
                       }));
            }
        }
        #endregion

    }
}
