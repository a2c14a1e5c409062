/*
 * Builds a plain alert dialog in code with no layout resource: the constructor stores the context,
 * message, button label and icon resource, and OnCreateDialog stacks the icon above the text in a
 * vertical layout and sets that as the dialog's custom view.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs
{
    /// <summary>
    /// An icon, a text and one button that closes the dialog.
    /// </summary>
    public class InformationalDialogFragment : DialogFragment
    {
        private readonly Context _context;
        private readonly string _text;
        private readonly string _button;
        private readonly int _icon;

        public InformationalDialogFragment(Context context, string text, string button, int icon)
        {
            _context = context;
            _text = text;
            _button = button;
            _icon = icon;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var content = new LinearLayout(_context) { Orientation = Orientation.Vertical };
            var icon = new ImageView(_context);
            icon.SetImageResource(_icon);
            content.AddView(icon);
            content.AddView(new TextView(_context) { Text = _text });

            // The button handler is empty; the dialog still closes because AlertDialog dismisses
            // itself after a button click.
            return new AlertDialog.Builder(_context)
                .SetView(content)
                .SetPositiveButton(_button, (s, a) => { })
                .Create();
        }
    }
}
