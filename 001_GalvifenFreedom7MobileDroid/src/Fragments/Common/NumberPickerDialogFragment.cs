/*
 * Asks the user for a whole number within a range in a dialog fragment and passes the chosen value
 * to a callback when OK is pressed. OnCreateDialog inflates the picker layout, sets its range and
 * start value, and registers the fragment as listener so OnValueChange records each new value in
 * _newValue. The OK button hands that field to the action, while the negative button closes the
 * dialog without calling it.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Common
{
    public class NumberPickerDialogFragment : MvxDialogFragment, NumberPicker.IOnValueChangeListener
    {
        private readonly Context _context;
        private readonly int _min;
        private readonly int _max;
        private readonly int _current;

        private readonly Action<int> _action;
        private int _newValue;
        private readonly string _label;
        private readonly string _positiveBtn;
        private readonly string _negativeBtn;

        public NumberPickerDialogFragment(Context context,
            string label,
            string positiveBtn,
            string negativeBtn,
            int min,
            int max,
            int current,
            Action<int> action)
        {
            _context = context;
            _min = min;
            _max = max;
            _current = current;
            _action = action;
            // Starting from the current value means pressing OK without moving the picker reports
            // the starting value unchanged.
            _newValue = current;
            _label = label;
            _positiveBtn = positiveBtn;
            _negativeBtn = negativeBtn;
        }

        public void OnValueChange(NumberPicker picker, int oldVal, int newVal)
        {
            _newValue = newVal;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var inflater = (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService);
            var rootView = inflater.Inflate(Resource.Layout.fragment_number_picker, null);

            var numberPicker = rootView.FindViewById<NumberPicker>(Resource.Id.nm_number_picker);
            numberPicker.MaxValue = _max;
            numberPicker.MinValue = _min;
            numberPicker.Value = _current;
            numberPicker.SetOnValueChangedListener(this);

            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle(_label);
            builder.SetView(rootView);


            // The negative button only closes the dialog; the action is not called.
            builder.SetNegativeButton(_negativeBtn, (s, a) =>
            {
                return;
            });

            builder.SetPositiveButton(_positiveBtn, (s, a) =>
            {
                _action.Invoke(_newValue);
            });

            return builder.Create();

        }
    }
}
