/*
 * Shows a generic single-value edit dialog whose layout depends on the view model's CurrentType:
 * numeric, multiline or plain text. The chosen layout is inflated with MvvmCross binding, so its
 * edit field reads and writes DialogValueViewModel<T>.Value. The title and button captions come
 * from the constructor. The positive button passes the current Value to the caller's setUpValue
 * callback, and the negative button only closes the dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross.Platforms.Android.Views.Fragments;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs
{
    public class EditTextDialogFragment<T> : MvxDialogFragment<DialogValueViewModel<T>>
    {
        readonly Context _context;
        readonly Action<T> _setUpValue;
        readonly string _title;
        readonly string _positiveButton;
        readonly string _negativeButton;

        /// <summary>
        /// setUpValue receives the edited value only when the user confirms; cancelling never calls
        /// it.
        /// </summary>
        public EditTextDialogFragment(Context context, string title, string positiveButton, string negativeButton, Action<T> setUpValue)
        {
            _context = context;
            _title = title;
            _positiveButton = positiveButton;
            _negativeButton = negativeButton;
            _setUpValue = setUpValue;
        }

        public override Dialog OnCreateDialog(Bundle savedState)
        {
            base.OnCreateDialog(savedState);

            this.EnsureBindingContextIsSet();

            // Only the multiline branch reassigns this variable, because it needs the inflated
            // view to find the edit field.
            View view = new View(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext); 

            var alert = new AlertDialog.Builder(_context);
            alert.SetTitle(_title);

            switch (ViewModel.CurrentType)
            {
                case InputType.Number:
                    alert.SetView(this.BindingInflate(Resource.Layout.dialog_numeric_edit, null));
                    break;
                case InputType.Multiline:
                    view = this.BindingInflate(Resource.Layout.dialog_multiline, null); ;
                    alert.SetView(view);
                    var multilineValueEdit = view.FindViewById<EditText>(Resource.Id.multiline_value_edit);

                    // A failed focus request is reported to App Center and swallowed, so the
                    // dialog still opens, just without initial focus.
                    try
                    {
                        multilineValueEdit.RequestFocus();
                    }
                    catch (Exception e)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                    }

                    break;
                // Any other CurrentType falls back to the plain text layout.
                default:
                    alert.SetView(this.BindingInflate(Resource.Layout.dialog_text_edit, null));
                    break;
            }
            
            alert.SetNegativeButton(_negativeButton, (s, a) =>
            {

            });

            alert.SetPositiveButton(_positiveButton, (s, a) =>
            {
                _setUpValue(ViewModel.Value);
            });

            return alert.Create();
        }
    }
}
