/*
 * Swaps a view's background between two solid drawables from a bool pushed one way from the view
 * model; true selects the disabled variant and false the normal one.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class BackgroundDisabledBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public BackgroundDisabledBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Values that are not bool, including null, are ignored, so the view keeps whatever
            // background it had.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }

        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isdisabled)
        {
            // Each call loads a new drawable from the view's context and replaces the whole
            // background.
            if (isdisabled)
                
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.s2DisabledBackgroundBlackSolid); 
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.s2BackgroundBlackSolid); 
        }
    }
}
