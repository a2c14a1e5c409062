/*
 * Shows a 24-hour time picker in a dialog fragment and reports the picked time as a DateTime on 1
 * January 2000, so only hour and minute carry meaning. The time can reach the set-time action in
 * two ways. One is the TimeSet callback given to CusomTimePickerDialog, which passes it on only
 * while the ok flag is true. The other is OnClick for the OK button, which reads Hour and Minute
 * from the dialog. OK sets ok to true, while clear, other buttons, cancel and dismiss set it to
 * false, and clear calls the clear action.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;
using static Android.App.TimePickerDialog;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Common
{
    public class TimePickerDialogFragment : MvxDialogFragment, IDialogInterfaceOnClickListener
    {
        private readonly DateTime? _date;
        private readonly Action<DateTime> _setUpDateAction;
        private readonly Action _clearDateAction;
        private readonly string _positiveButton;
        private readonly string _negativeButton;
        private readonly string _clearButton;

        private bool ok;

        public TimePickerDialogFragment
        (
            Context context,
            DateTime? date,
            string positiveButton,
            string negativeButton,
            string clearButtton,
            Action<DateTime> action,
            Action clearDateAction)
        {
            _date = date;
            _positiveButton = positiveButton;
            _negativeButton = negativeButton;
            _clearButton = clearButtton;
            _setUpDateAction = action;
            _clearDateAction = clearDateAction;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedState)
        {
            // On API level 26 and above the callback is enabled from the start; on lower levels it
            // stays off until OK is pressed.
            if ((int)Android.OS.Build.VERSION.SdkInt > 25)
            {
                ok = true;
            }

            CusomTimePickerDialog dialog = new CusomTimePickerDialog(Activity, (e, o) =>
            {
                if (!ok)
                {
                    return;
                }
                var date = new DateTime(2000, 1, 1, o.HourOfDay, o.Minute, 0);
                _setUpDateAction.Invoke(date);
            }, _date == null ? 0 : _date.Value.Hour, _date == null ? 0 : _date.Value.Minute, true);

            // With a null listener, the negative button just closes the dialog without calling
            // either action.
            dialog.SetButton((int)DialogButtonType.Negative, _negativeButton, (IDialogInterfaceOnClickListener)null);
            dialog.SetButton((int)DialogButtonType.Positive, _positiveButton, this);
            dialog.SetButton((int)DialogButtonType.Neutral, _clearButton, this);
            return dialog;
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            ok = false;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            ok = false;
        }

        public int Hour { get; set; }
        public int Minute { get; set; }

        public void OnClick(IDialogInterface dialog, int which)
        {
            if (dialog is CusomTimePickerDialog dpd)
            {
                if (which == (int)DialogButtonType.Neutral)
                {
                    ok = false;
                    _clearDateAction.Invoke();
                    return;
                }

                if (which == (int)DialogButtonType.Positive)
                {
                    ok = true;
                    var date = new DateTime(2000, 1, 1, dpd.Hour, dpd.Minute, 0);
                    _setUpDateAction.Invoke(date);
                    return;
                }
                ok = false;
            }
        }
    }
}
