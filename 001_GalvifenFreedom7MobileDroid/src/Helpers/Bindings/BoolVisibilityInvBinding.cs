/*
 * Shows a view when the bound value is null or a boxed false, and makes it Invisible for true or
 * any non-bool value. Invisible hides the view but keeps its layout space, so the surrounding
 * views don't shift. SetValue and SetValueImpl repeat the same rule independently.
 */
using System;
using Android.Widget;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class BoolVisibilityInvBinding
        : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public BoolVisibilityInvBinding(View view) 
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
                _targetView.Visibility = ViewStates.Visible;
            }
            else
            {
                _targetView.Visibility = ViewStates.Invisible;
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
                textView.Visibility = ViewStates.Visible;
            }
            else
            {
                textView.Visibility = ViewStates.Invisible;
            }
        }

        public override Type TargetType 
            => _targetView == null
                ? typeof(View)
                : _targetView.GetType();

        /// <summary>
        /// OneWay means values only flow from the view model into the view; nothing reads the
        /// visibility back.
        /// </summary>
        public override MvvmCross.Binding.MvxBindingMode DefaultMode 
            => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
