/*
 * Highlights a row view with the selected_row_background resource when the bound bool is true, and
 * sets the platform transparent color when it is false. SetValue and SetValueImpl share the rule,
 * and null leaves the background unchanged.
 */
using System;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class SelectedRowBackgroundColorBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public SelectedRowBackgroundColorBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var isSelected = (bool) value;
            // The value must be a boxed bool.
            _targetView.SetBackgroundResource(isSelected ? Droid.Resource.Color.selected_row_background : Android.Resource.Color.Transparent);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var isSelected = (bool) value;
            // SetBackgroundResource replaces the whole background, so any background set elsewhere
            // on the view is lost whenever this runs.
            _targetView.SetBackgroundResource(isSelected ? Droid.Resource.Color.selected_row_background : Android.Resource.Color.Transparent);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
