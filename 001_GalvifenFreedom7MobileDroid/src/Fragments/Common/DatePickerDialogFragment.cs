/*
 * Shows a date picker dialog in a dialog fragment and hands the outcome to callbacks given by the
 * caller. OK passes the picked date to the set-date action, the clear button calls the clear
 * action, and the negative button leaves both alone. OnCreateDialog builds the dialog, applies the
 * optional range and routes all three buttons to OnClick. It also rewrites the picker's built-in
 * header in a weekday, month and day format for the default locale. It keeps that format by
 * hooking the header's text changes, with headerChangeFlag stopping its own rewrite from
 * triggering another.
 */
using Android.App;
using Android.Content;
using Android.Icu.Text;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;
using Locale = Java.Util.Locale;
using TextView = Android.Widget.TextView;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Common
{
    public class DatePickerDialogFragment : MvxDialogFragment, IDialogInterfaceOnClickListener
    {
        private readonly Context _context;
        private readonly DateTime _date;
        private readonly Action<DateTime> _setUpDateAction;
        private readonly Action _clearDateAction;
        private readonly string _positiveButton;
        private readonly string _negativeButton;
        private readonly string _clearButton;

        private TextView headerTextView;
        private string headerDatePatternLocale;
        private SimpleDateFormat monthDayFormatLocale;

        private readonly DateTimeOffset? _minDate;
        private readonly DateTimeOffset? _maxDate;

        private bool headerChangeFlag = true;

        public DatePickerDialogFragment
        (
            Context context,
            DateTime date,
            string positiveButton,
            string negativeButton,
            string clearButtton,
            Action<DateTime> action,
            Action clearDateAction,
            DateTimeOffset? minDate = null,
            DateTimeOffset? maxDate = null)
        {
            _context = context;
            _date = date;
            _positiveButton = positiveButton;
            _negativeButton = negativeButton;
            _clearButton = clearButtton;
            _setUpDateAction = action;
            _clearDateAction = clearDateAction;
            _minDate = minDate;
            _maxDate = maxDate;
        }

        /// <summary>
        /// The picker opens on the given date, within the given range; its three buttons report to
        /// OnClick.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = new DatePickerDialog(_context);
            dialog.DatePicker.DateTime = _date;
            if (_minDate.HasValue)
            {
                // Android takes the range limits as milliseconds since the Unix epoch, which
                // ToUnixTimeMilliseconds yields from the offset-aware value.
                dialog.DatePicker.MinDate = _minDate.Value.ToUnixTimeMilliseconds();
            }
            if (_maxDate.HasValue)
            {
                dialog.DatePicker.MaxDate = _maxDate.Value.ToUnixTimeMilliseconds();
            }
            // The dialog is built without a date-set listener, so these registrations are the only
            // way the button clicks reach code here, all through OnClick.
            dialog.SetButton((int)DialogButtonType.Positive, _positiveButton, this);
            dialog.SetButton((int)DialogButtonType.Negative, _negativeButton, this);
            dialog.SetButton((int)DialogButtonType.Neutral, _clearButton, this);
            SetHeaderMonthDay(dialog, Locale.Default);
            return dialog;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Only OK and clear act. The negative button, or a dialog that is not a
            // DatePickerDialog, falls through with no callback.
            if (dialog is DatePickerDialog dpd)
            {

                if (which == (int)DialogButtonType.Neutral)
                {
                    _clearDateAction.Invoke();
                    return;
                }

                if (which == (int)DialogButtonType.Positive)
                {
                    // DatePicker months run from 0 to 11, so 1 is added: Month 0 with DayOfMonth 5
                    // becomes 5 January.
                    var date = new DateTime(dpd.DatePicker.Year, dpd.DatePicker.Month + 1, dpd.DatePicker.DayOfMonth);
                    _setUpDateAction.Invoke(date);
                    return;
                }
            }
        }

        void SetHeaderMonthDay(DatePickerDialog dialog, Locale locale)
        {
            try
            {
                // The header view, its pattern and its formatter are set up on the first call
                // only; later calls just rewrite the text.
                if (headerTextView == null)
                {
                    // This looks up the platform's own header view by resource name. If it is
                    // missing, subscribing to its TextChanged throws, and the empty catch leaves
                    // the default header in place.
                    var headerDateId = Resources.GetIdentifier("date_picker_header_date", "id", "android");
                    headerTextView = dialog.DatePicker.FindViewById<TextView>(headerDateId);
                    headerDatePatternLocale = Android.Text.Format.DateFormat.GetBestDateTimePattern(locale, "EMMMd");
                    monthDayFormatLocale = new SimpleDateFormat(headerDatePatternLocale, locale);
                    headerTextView.TextChanged += (object sender, TextChangedEventArgs e) =>
                    {
                        // The setup write flips the flag to false and is skipped. After that, each
                        // platform update flips it to true and triggers a rewrite, and the
                        // rewrite's own change flips it back to false and returns, so it never
                        // recurses.
                        headerChangeFlag = !headerChangeFlag;
                        if (!headerChangeFlag)
                        {
                            return;
                        }

                        SetHeaderMonthDay(dialog, locale);
                    };
                }
                // The picker's date becomes milliseconds since 1 January 1970 UTC for
                // java.util.Date, then is formatted with the pattern built from the EMMMd
                // skeleton.
                string date = monthDayFormatLocale.Format(new Java.Util.Date((long)dialog.DatePicker.DateTime.ToUniversalTime().Subtract( new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds ));
                headerTextView.Text = date;
            }
            catch (Exception)
            {
            }
        }
    }


}
