/*
 * Builds the receipt picker from the expense bound as DataContext: one button per receipt, in the
 * order of Expense.Receipts, under its ReceiptPickerTitle.
 */
using Android.OS;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Platforms.Android.Views.Fragments;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace Galvifen.Freedom7.Mobile.Droid.Dialogs
{
    /// <summary>
    /// Lists the receipts of an expense (its DataContext); choosing one opens it through the
    /// receipt's own command.
    /// </summary>
    public class SelectReceiptsDialogFragment : MvxDialogFragment
    {
        /// <summary>
        /// A DataContext that is not an ExpenseDetail makes this cast throw.
        /// </summary>
        public ExpenseDetail Expense => (ExpenseDetail)DataContext;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var receipts = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
            // With no receipts the dialog shows only its title.
            foreach (var receipt in Expense.Receipts)
            {
                var receiptButton = new Button(Activity) { Text = receipt.FileName };
                receiptButton.Click += (s, e) =>
                {
                    // The receipt's command runs with a null parameter, then the picker closes.
                    receipt.OnClickCommand.Execute(null);
                    Dismiss();
                };
                receipts.AddView(receiptButton);
            }

            return new AlertDialog.Builder(Activity)
                .SetTitle(Expense.ReceiptPickerTitle)
                .SetView(receipts)
                .Create();
        }
    }
}
