/*
 * Applies a bound resource id as a view's background through SetBackgroundResource, not as an
 * image source. SetValue and SetValueImpl do the same thing on the view held since construction.
 */
using System;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ImageDrawableBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public ImageDrawableBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null keeps the current background, and a non-null value must unbox to int or the
            // cast throws.
            if (value == null) return;

            _targetView.SetBackgroundResource((int)value);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            _targetView.SetBackgroundResource((int)value);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
