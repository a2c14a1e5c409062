using Android.OS;
using AndroidX.Fragment.App;
using MvvmCross.Localization;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace Galvifen.Freedom7.Mobile.Droid.Dialogs
{
    /// <summary>
    /// Tells the user that the claim needs bank information, which is entered in the user
    /// profile.
    /// </summary>
    public class MissingBankInfoDialogFragment : DialogFragment
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetMessage(TextSource.GetText("MISSING_BANK_INFORMATION_MESSAGE"))
                .SetPositiveButton(TextSource.GetText("_MOBILE_OK"), (s, a) => { })
                .Create();
        }
    }
}
