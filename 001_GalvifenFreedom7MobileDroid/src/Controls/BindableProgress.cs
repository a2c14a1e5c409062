using Android.App;
using Android.Content;
using Android.Widget;

namespace Galvifen.Freedom7.Mobile.Droid.Controls
{
    /// <summary>
    /// A busy indicator bound to a view model's IsBusy: while Visible it shows a dialog with a
    /// spinning progress bar and the optional title.
    /// </summary>
    public class BindableProgress
    {
        private readonly Context _context;
        private readonly string _title;
        private readonly bool _cancelable;
        private Dialog _dialog;

        public BindableProgress(Context context, string title = null, bool cancelable = true)
        {
            _context = context;
            _title = title;
            _cancelable = cancelable;
        }

        public bool Visible
        {
            get => _dialog != null;
            set
            {
                if (value == Visible)
                {
                    return;
                }

                if (value)
                {
                    _dialog = new Dialog(_context);
                    _dialog.SetTitle(_title);
                    _dialog.SetCancelable(_cancelable);
                    _dialog.SetContentView(new ProgressBar(_context));
                    _dialog.Show();
                }
                else
                {
                    _dialog.Dismiss();
                    _dialog = null;
                }
            }
        }
    }
}
