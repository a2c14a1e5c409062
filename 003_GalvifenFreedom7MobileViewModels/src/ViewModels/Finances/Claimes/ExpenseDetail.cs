/*
 * Holds one expense's amounts, comments, labels and receipts, and turns its command into one of
 * two events depending on the receipt count.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    using System;
    using System.Collections.Generic;
    using MvvmCross.Commands;
    using Services.DTO.Finance.Claims;

    public class ExpenseDetail
    {
        public ExpenseDetail()
        {
            // The private setter makes this the only place the command is assigned.
            ShowReceiptPickerCommand = new MvxCommand(OnClick);
        }

        public string Name { get; set; }

        public string AgentComment { get; set; }

        public string MemberComment { get; set; }

        public decimal RequestedAmount { get; set; }

        public decimal ApprovedAmount { get; set; }

        public string ApprovedAmountFormatted { get; set; }

        public string DateOfExpense { get; set; }

        public bool RoundBottomCorners { get; set; }

        public bool HideReceiptList { get; set; }

        public string NoReceiptsLabel { get; set; }

        public string ReceiptAttachmentLabel { get; set; }

        public string ReceiptAttachmentLabelNoAttributes { get; set; }

        public string ReceiptPickerTitle { get; set; }

        public event EventHandler ShowReceiptPickerClicked;

        public event EventHandler DownloadReceiptClicked;

        public IMvxCommand ShowReceiptPickerCommand { get; private set; }

        public List<ClaimExpenseReceipt> Receipts { get; set; }

        /// <summary>
        /// With more than one receipt the picker event fires; with exactly one the download event
        /// fires; a null or empty list raises nothing.
        /// </summary>
        private void OnClick()
        {
            if (Receipts?.Count > 1)
            {
                ShowReceiptPickerClicked?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (Receipts?.Count == 1)
            {
                // The receipt itself is the sender, so handlers cast sender to ClaimExpenseReceipt
                // rather than ExpenseDetail.
                DownloadReceiptClicked?.Invoke(Receipts[0], EventArgs.Empty);
            }
        }
    }
}
