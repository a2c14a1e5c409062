/*
 * Extends the platform time picker dialog so the time currently shown can be read at any moment
 * through Hour and Minute. Each public constructor passes its arguments to the matching base
 * constructor and seeds both properties with the starting time. OnTimeChanged then keeps them in
 * step as the user turns the picker, so a button listener can read the picked time without waiting
 * for the time-set callback.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Common
{
    public class CusomTimePickerDialog : TimePickerDialog
    {
        public CusomTimePickerDialog(Context context, EventHandler<TimePickerDialog.TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context, callBack, hourOfDay, minute, is24HourView)
        {
            Hour = hourOfDay;
            Minute = minute;
        }

        public CusomTimePickerDialog(Context context, TimePickerDialog.IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context, listener, hourOfDay, minute, is24HourView)
        {
            Hour = hourOfDay;
            Minute = minute;
        }

        public CusomTimePickerDialog(Context context, int theme, EventHandler<TimePickerDialog.TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context, theme, callBack, hourOfDay, minute, is24HourView)
        {
            Hour = hourOfDay;
            Minute = minute;
        }

        public CusomTimePickerDialog(Context context, int themeResId, TimePickerDialog.IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context, themeResId, listener, hourOfDay, minute, is24HourView)
        {
            Hour = hourOfDay;
            Minute = minute;
        }

        /// <summary>
        /// This runtime constructor wraps an existing Java instance. Hour and Minute stay 0 until
        /// the first OnTimeChanged.
        /// </summary>
        protected CusomTimePickerDialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int Hour { get; set; }
        public int Minute { get; set; }

        public override void OnTimeChanged(TimePicker view, int hourOfDay, int minute)
        {
            base.OnTimeChanged(view, hourOfDay, minute);
            Hour = hourOfDay;
            Minute = minute;
        }
    }
}
