/*
 * Gives a view a solid blue background when the bound bool is true and the invalid variant of that
 * shape when it is false.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ValidBackgroundBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ValidBackgroundBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null and non-bool values are skipped, keeping whichever background was set last.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isValid)
        {
            // Each branch loads a new drawable from the view's context and replaces the
            // background.
            if (isValid)
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.shape_solid_blue);
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.shape_solid_blue_invalid);
        }
    }
}
