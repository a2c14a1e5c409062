/*
 * Passes a bound ViewStates value straight to a view's Visibility. SetValue turns null into Gone
 * before any cast, while SetValueImpl has no null branch and casts directly.
 */
using System;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class VisibilityBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public VisibilityBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            _targetView.Visibility = (ViewStates)value;
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                _targetView.Visibility = ViewStates.Gone;
                return;
            }

            // A non-null value must unbox to ViewStates; for example, a boxed ViewStates.Invisible
            // hides the view but keeps its layout space.
            _targetView.Visibility = (ViewStates)value;
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
