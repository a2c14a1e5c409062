/*
 * One-way bool binding that toggles a view's background: true gives the transparent rounded
 * drawable and false the plain rounded one.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ButtonSelectBorderBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ButtonSelectBorderBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Only a View target with a bool value is acted on; anything else, null included,
            // changes nothing.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }

        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isSelected)
        {
            // Both branches replace the whole background with a freshly loaded drawable rather
            // than altering the existing one.
            if (isSelected)
            {
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.rounded_button_transparent);
            }                
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.rounded_button);
        }
    }
}
