/*
 * Sets a view's width in pixels from a bound int and its height to match the parent, by assigning
 * fresh ViewGroup layout parameters.
 */
using Android.Widget;
using System;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class WidthBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public override Type TargetType => _targetView is null ? typeof(View) : _targetView.GetType();

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public WidthBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value is null)
                return;

            // The value must be a boxed int; a double or long makes the unboxing cast throw.
            // Example: 120 gives width 120 and height MatchParent.
            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams((int)value, ViewGroup.LayoutParams.MatchParent);
            _targetView.LayoutParameters = layoutParams;
        }

        public override void SetValue(object value)
        {
            if (value is null)
                return;

            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams((int)value, ViewGroup.LayoutParams.MatchParent);
            // Fresh params drop any margins or layout-specific settings held by the old
            // parameters.
            _targetView.LayoutParameters = layoutParams;
        }
    }
}
