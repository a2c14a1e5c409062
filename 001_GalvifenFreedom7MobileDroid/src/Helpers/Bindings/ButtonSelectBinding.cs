/*
 * One-way binding that sets a view's background from a bool: true gives the buttonFinishNew
 * drawable and false gives buttonFinish.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ButtonSelectBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ButtonSelectBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Non-bool or null values leave the current background untouched.
            if (target is View && value is bool)
                SetBackground((View)target, (bool)value);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isSelected)
        {
            // ContextCompat resolves the drawable against the view's own context, so the view's
            // theme and configuration apply to it.
            if (isSelected)
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.buttonFinishNew);
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.buttonFinish);
        }
    }
}
