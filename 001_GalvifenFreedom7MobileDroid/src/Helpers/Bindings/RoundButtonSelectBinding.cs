/*
 * One-way bool binding that gives a view the round_button_selected drawable when true and
 * round_button_unselected when false.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class RoundButtonSelectBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public RoundButtonSelectBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Values other than bool, null included, leave the background unchanged.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }
                
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isSelected)
        {
            // The selected drawable is the same one RoundButtonSelectBorderBinding uses; the two
            // bindings differ only in the unselected drawable, and each call loads a fresh one.
            if (isSelected)
                
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.round_button_selected);
            else
                
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.round_button_unselected);
        }
    }
}
