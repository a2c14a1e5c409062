/*
 * Switches a view's background between an open and a closed header drawable from a one-way bool,
 * where true means open.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class MealEntryHeaderBackgroundBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public MealEntryHeaderBackgroundBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null or non-bool values are ignored and leave the current background in place.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }
                
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isOpen)
        {
            // Each update loads a fresh drawable via ContextCompat with the view's context and
            // assigns it as the whole background.
            if (isOpen) 
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.mealentry_header_bacground_open);
            else
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.mealentry_header_bacground_closed);

        }
    }
}
