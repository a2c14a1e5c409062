/*
 * Two one-way bool bindings share the same shape: each swaps a view's background between a valid
 * and an invalid drawable, one using left-corner dialog button drawables and the other
 * right-corner ones. A true value selects the valid drawable, and null or non-bool values change
 * nothing.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    /// <summary>
    /// Handles the left-corner pair; the right-corner class below differs only in its two drawable
    /// ids.
    /// </summary>
    public class ValidLeftCornersBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ValidLeftCornersBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isValid)
        {
            // True loads dialog_button_left_corner and false loads its _invalid variant, fresh
            // from the view's context on each call.
            if (isValid)
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.dialog_button_left_corner);
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.dialog_button_left_corner_invalid);
        }
    }

    public class ValidRightCornersBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ValidRightCornersBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }

        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isValid)
        {
            // Mirrors the left-corner logic: true gives dialog_button_right_corner and false gives
            // its invalid variant.
            if (isValid)                
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.dialog_button_right_corner);
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.dialog_button_right_corner_invalid);
        }
    }
}
