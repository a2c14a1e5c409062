/*
 * Shows a view when the bound value is present and removes it from layout with Gone when the value
 * is null or an empty string. The SetValue override applies this rule to the stored view, and
 * SetValueImpl holds the same rule for a passed target.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class StringVisibilityGoneBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public override Type TargetType => _targetView is null ? typeof(View) : _targetView.GetType();

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public StringVisibilityGoneBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (!(target is View view))
                return;

            // Only null and "" hide the view; whitespace such as " " and any non-string value,
            // even 0 or false, make it Visible.
            if (value is null || (value is string && (string)value == string.Empty))
            {
                view.Visibility = ViewStates.Gone;
                return;
            }

            view.Visibility = ViewStates.Visible;
        }

        public override void SetValue(object value)
        {
            if (_targetView is null)
                return;

            if (value is null || (value is string && (string)value == string.Empty))
            {
                _targetView.Visibility = ViewStates.Gone;
                return;
            }

            _targetView.Visibility = ViewStates.Visible;
        }
    }
}
