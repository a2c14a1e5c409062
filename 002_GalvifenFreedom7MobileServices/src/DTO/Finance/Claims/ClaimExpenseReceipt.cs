/*
 * Holds a receipt's ID and file details, and turns execution of its MvvmCross command into a
 * Clicked event raised with this receipt as sender.
 */
using MvvmCross.Commands;
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public class ClaimExpenseReceipt
    {
        public event EventHandler Clicked;
        public IMvxCommand OnClickCommand { get; private set; }
        public ClaimExpenseReceipt()
        {
            this.OnClickCommand = new MvxCommand(this.OnClick);
        }

        private void OnClick()
        {
            // If nothing has subscribed, running the command does nothing.
            this.Clicked?.Invoke(this, EventArgs.Empty);
        }

        public string ReceiptID { get; set; }
        public String FileName { get; set; }
        public String FileType { get; set; }
    }
}
