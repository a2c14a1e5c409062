using System;
using Android.OS;
using AndroidX.Fragment.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace Galvifen.Freedom7.Mobile.Droid.Dialogs
{
    /// <summary>
    /// The outcome of a claim submission: title, message and one button that closes it.
    /// DestroyCalled tells the screen once the dialog is gone, however it was closed.
    /// </summary>
    public class SubmitClaimSuccessDialogFragment : DialogFragment
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string ButtonText { get; set; }

        public event EventHandler DestroyCalled;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetTitle(Title)
                .SetMessage(Message)
                .SetPositiveButton(ButtonText, (s, a) => { })
                .Create();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            DestroyCalled?.Invoke(this, EventArgs.Empty);
        }
    }
}
