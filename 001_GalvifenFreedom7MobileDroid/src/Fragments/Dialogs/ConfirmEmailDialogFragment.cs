/*
 * Builds a modal alert dialog for entering an email confirmation code, bound to a
 * ChangeEmailViewModel. The content view is inflated through MvvmCross binding so its fields bind
 * to the view model. The title, message and button captions come from the view model's text
 * source. Submitting runs the view model's submit command, and cancelling only closes the dialog.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using MvvmCross.Platforms.Android.Views.Fragments;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs
{
    public class ConfirmEmailDialogFragment : MvxDialogFragment
    {
        readonly Context _context;
        /// <summary>
        /// A direct cast, so it throws InvalidCastException if a view model of another type is
        /// attached.
        /// </summary>
        public ChangeEmailViewModel ChangeEmailViewModel => (ChangeEmailViewModel) ViewModel;

        public ConfirmEmailDialogFragment(Context context)
        {
            _context = context;

        }

        public override Dialog OnCreateDialog(Bundle savedState)
        {
            base.OnCreateDialog(savedState);

            // The binding context has to exist before BindingInflate, or the inflated layout's
            // bindings have no data source.
            this.EnsureBindingContextIsSet();

            View view = this.BindingInflate(Resource.Layout.dialog_confirm_email, null); ;

            var alert = new AlertDialog.Builder(_context);
            alert.SetTitle(ChangeEmailViewModel.TextSource.GetText("_MOBILE_ENTERCODE"));
            alert.SetMessage(ChangeEmailViewModel.TextSource.GetText("_MOBILE_CHANGEEMAILMESSAGE"));
            alert.SetView(view);

            // The handler does nothing, so the button just closes the dialog, as alert dialog
            // buttons do by default.
            alert.SetNegativeButton(ChangeEmailViewModel.TextSource.GetText("_MOBILE_CANCEL"), (s, a) =>
            {
                
            });

            alert.SetPositiveButton(ChangeEmailViewModel.TextSource.GetText("_MOBILE_SUBMIT"), (s, a) =>
            {
                ChangeEmailViewModel.SubmitBtnClickCommand.Execute(ViewModel);
            });

            return alert.Create();
        }
    }
}
