/*
 * Holds the receipt side of an expense: a list of attached receipts or documents, a lost-receipt
 * flag, and the localized messages shown beside them. Attaching, deleting and toggling the lost
 * flag all end in Validate, which sets ErrorMessage and raises OnHeightChanged. The model counts
 * as valid when AlwaysValid is set, the receipt is marked lost, or at least one item is attached.
 * Clicking attach only raises AttachReceiptClicked; the item itself arrives through AttachReceipt
 * or AttachDocument.
 */
using System;
using System.Linq;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ExpenseReceiptModel : MvxNotifyPropertyChanged, IDisposable
    {
        public IMvxLanguageBinder TextSource =>
            new MvxLanguageBinder("", GetType().Name);

        public MvxObservableCollection<ReceiptOrDocumentItemModel> AttachedReceipts { get; private set; } = new MvxObservableCollection<ReceiptOrDocumentItemModel>();

        private string _lostReceiptCheckedMessage;
        private string _lostReceiptNotCheckedMessage;
        private bool _lostReceipt = false;
        public EventHandler OnHeightChanged;

        public bool LostReceipt { get => _lostReceipt;
            // Every assignment re-runs the steps below, even one that repeats the current value.
            // Marking the receipt lost disables attaching and swaps in the checked message. For
            // example, setting true makes IsValid true, so Validate clears ErrorMessage.
            set
            {
                SetProperty(ref _lostReceipt, value);

                CanAttachReceipt = !value;

                LostReceiptMessage = value ? _lostReceiptCheckedMessage : _lostReceiptNotCheckedMessage;

                Validate();
            }
        }
        private bool _canAttachReceipt = true;

        public bool CanAttachReceipt { get => _canAttachReceipt;
            set
            {
                SetProperty(ref _canAttachReceipt, value);
                // Lets bound controls re-query the attach command's can-execute state, which reads
                // CanAttachReceipt.
                AttachCommand?.RaiseCanExecuteChanged();
            }
        }
        private bool _attachedAtleastOneReceipt;

        public bool AttachedAtleastOneReceipt { get => _attachedAtleastOneReceipt;
            set => SetProperty(ref _attachedAtleastOneReceipt, value);
        }

        private string _lostReceiptMessage;

        public string LostReceiptMessage { get => _lostReceiptMessage;
            set => SetProperty(ref _lostReceiptMessage, value);
        }

        private string _errorMessage;

        public string ErrorMessage { get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        private string _receiptInstruction;

        public string PromilesInstruction { get => _receiptInstruction;
            set => SetProperty(ref _receiptInstruction, value);
        }

        public bool AlwaysValid { get; set; } 

        /// <summary>
        /// Computed on each read and never set through SetProperty, so the methods that change its
        /// inputs raise its change notice themselves.
        /// </summary>
        public bool IsValid => AlwaysValid || LostReceipt || AttachedReceipts.Any();

        private string _attachInvoiceMessage;

        public string AttachInvoiceMessage { get => _attachInvoiceMessage;
            set => SetProperty(ref _attachInvoiceMessage, value);
        }

        private string _attachInvoiceInstruction;

        public string AttachInvoiceInstruction { get => _attachInvoiceInstruction;
            set => SetProperty(ref _attachInvoiceInstruction, value);
        }
        public event EventHandler AttachReceiptClicked;

        public IMvxCommand AttachCommand { get; set; }
        public IMvxCommand LostReceiptCommand { get; set; }
        public IMvxCommand InitPickerCommand { get; set; }
        private bool _disposed;

        public ExpenseReceiptModel()
        {
            _lostReceiptCheckedMessage = TextSource.GetText("EXPENSES_RECEIPTLOSTMSG_CHECKED");
            _lostReceiptNotCheckedMessage = TextSource.GetText("EXPENSES_RECEIPTLOSTMSG");

            // Starts with the unchecked message because the backing flag begins false without
            // passing through the setter.
            LostReceiptMessage = _lostReceiptNotCheckedMessage;

            AttachInvoiceMessage = TextSource.GetText("CLAIMS_RECEIPTSSUBTITLE");

            AttachCommand = new MvxCommand(OnAttach, () => CanAttachReceipt);
            LostReceiptCommand = new MvxCommand(OnLostReceipt);
        }

        public void AttachReceipt(ReceiptItemModel receipt)
        {
            receipt.Deleted += ReceiptOrDocument_Deleted;
            AttachedReceipts.Add(receipt);
            // Attaching clears the lost flag, which re-enables attaching and already runs Validate
            // once through the setter.
            LostReceipt = false;
            AttachedAtleastOneReceipt = true;
            
            Validate();

            RaisePropertyChanged(() => IsValid);
        }

        public void AttachDocument(DocumentItemModel document)
        {
            document.Deleted += ReceiptOrDocument_Deleted;
            AttachedReceipts.Add(document);
            LostReceipt = false;
            AttachedAtleastOneReceipt = true;

            Validate();

            RaisePropertyChanged(() => IsValid);
        }

        /// <summary>
        /// Each attached item gets this handler in the attach methods, and the type check ignores
        /// events from other senders.
        /// </summary>
        private void ReceiptOrDocument_Deleted(object sender, EventArgs e)
        {
            if (sender is ReceiptOrDocumentItemModel r)
            {
                AttachedReceipts.Remove(r);
                // Recomputed from the list, so removing the last item clears the flag.
                AttachedAtleastOneReceipt = AttachedReceipts.Any();

                Validate();

                RaisePropertyChanged(() => IsValid);
            }
        }

        private void OnAttach()
        {
            AttachReceiptClicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnLostReceipt()
        {
            LostReceipt = !LostReceipt;
        }

        public void RaiseOnExpenseHeightChanged()
        {
            OnHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Validate()
        {
            // With AlwaysValid set, both the error message and the height event are left
            // untouched.
            if (AlwaysValid)
            {
                return;
            }

            ErrorMessage = IsValid ? string.Empty : TextSource.GetText("ATLEAST_ONE_RECEIPT_MUST_ATTACHED");
            // Raised on each validation, whatever the outcome.
            RaiseOnExpenseHeightChanged();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool isDisposing)
        {
            if (!isDisposing || _disposed)
                return;

            // Only unhooks the Deleted handlers; the list itself keeps its items.
            foreach (var a in AttachedReceipts)
            {
                a.Deleted -= ReceiptOrDocument_Deleted;
            }

            _disposed = true;
        }
    }
}
