/*
 * Shows or removes a view from a bound value. Null or a boxed false makes it Gone, so it takes no
 * layout space, and true or any non-bool value makes it Visible. SetValue works on the view held
 * since construction and SetValueImpl on the target it is handed. They apply the same rule without
 * calling each other, so a change to one must be copied to the other.
 */
using System;
using Android.Widget;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class BoolVisibilityGoneBinding
        : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public BoolVisibilityGoneBinding(View view) 
            : base(view)
        {
            _targetView = view;
        }

        public override void SetValue(object value)
        {
            if (_targetView == null)
                return;

            if (value == null
                || (value is bool && (bool)value == false))
            {
                _targetView.Visibility = ViewStates.Gone;
            }
            else
            {
                _targetView.Visibility = ViewStates.Visible;
            }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var textView = target as View;
            if (textView == null)
                return;

            if (value == null
                || (value is bool && (bool)value == false))
            {
                textView.Visibility = ViewStates.Gone;
            }
            else
            {
                textView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Reports the view's concrete type once a view is held, and falls back to View when the
        /// binding was built with null.
        /// </summary>
        public override Type TargetType 
            => _targetView == null
                ? typeof(View)
                : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode 
            => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
