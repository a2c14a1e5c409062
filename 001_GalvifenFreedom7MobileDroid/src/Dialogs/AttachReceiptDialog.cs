/*
 * Builds a receipt-source picker on each Show call: a vertical list of buttons inside an
 * AlertDialog, each of which closes the dialog and then raises one event for the caller to handle.
 */
using System;
using Android.Content;
using Android.Widget;
using MvvmCross.Localization;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Galvifen.Freedom7.Mobile.Droid.Dialogs
{
    /// <summary>
    /// Asks where a receipt comes from: the camera, the photos on the device and, when the page
    /// allows them, the stored mobile receipts and documents. Each choice raises its event.
    /// </summary>
    public class AttachReceiptDialog
    {
        /// <summary>
        /// Each read returns a new binder, used only to look up the text keys below.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        /// <summary>
        /// Both flags are read only inside Show, so set them before calling it; later changes do
        /// not alter an open dialog.
        /// </summary>
        public bool ShowDocumentsRepo { get; set; }

        public bool ShowReceiptRepo { get; set; }

        public event EventHandler TakePhotoSelected;

        public event EventHandler ChoosePhotoSelected;

        public event EventHandler MobileReceiptsSelected;

        public event EventHandler DocumentsSelected;

        public void Show(Context context)
        {
            var options = new LinearLayout(context) { Orientation = Orientation.Vertical };
            // The cancel button's handler is empty, so it only closes the dialog and raises no
            // event.
            var dialog = new AlertDialog.Builder(context)
                .SetView(options)
                .SetNegativeButton(TextSource.GetText("_MOBILE_CANCEL"), (s, a) => { })
                .Create();

            // Options are added in this order, so camera and photo choice always come first.
            AddOption(options, dialog, "CAMERA", () => TakePhotoSelected?.Invoke(this, EventArgs.Empty));
            AddOption(options, dialog, "CHOOSE_PHOTO", () => ChoosePhotoSelected?.Invoke(this, EventArgs.Empty));
            if (ShowReceiptRepo)
            {
                AddOption(options, dialog, "MOBILE_RECEIPTS", () => MobileReceiptsSelected?.Invoke(this, EventArgs.Empty));
            }
            if (ShowDocumentsRepo)
            {
                AddOption(options, dialog, "MENU_DOCUMENTS", () => DocumentsSelected?.Invoke(this, EventArgs.Empty));
            }

            dialog.Show();
        }

        private void AddOption(LinearLayout options, AlertDialog dialog, string textKey, Action selected)
        {
            var option = new Button(options.Context) { Text = TextSource.GetText(textKey) };
            // Dismissing before raising the event means the picker is already closing when the
            // handler runs; with no subscriber the dialog still closes and nothing else happens.
            option.Click += (s, e) =>
            {
                dialog.Dismiss();
                selected();
            };
            options.AddView(option);
        }
    }
}
