/*
 * Sets a view's right padding from a bound integer and keeps the left, top and bottom padding.
 * SetValue treats the value as dp and scales it by the display density. SetValueImpl uses the
 * value directly as pixels.
 */
using System;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class RightPaddingBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public RightPaddingBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            _targetView.SetPadding(_targetView.PaddingLeft, _targetView.PaddingTop, (int)value, _targetView.PaddingBottom);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var scale = _targetView.Resources.DisplayMetrics.Density;
            // Rounds to the nearest pixel. For example, 12 dp at density 3.0 gives 36.5, which
            // truncates to 36, and 6 dp at 1.5 gives exactly 9.
            var paddingDp = (int)(((int)value) * scale + 0.5f);

            _targetView.SetPadding(_targetView.PaddingLeft, _targetView.PaddingTop, paddingDp, _targetView.PaddingBottom);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
