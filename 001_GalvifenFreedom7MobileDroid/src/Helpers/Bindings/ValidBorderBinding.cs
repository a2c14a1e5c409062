/*
 * Switches a view between a dialog button background and an invalid-border variant from a one-way
 * bool, where true means valid.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ValidBorderBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ValidBorderBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null and non-bool values are ignored.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isValid)
        {
            // Uses SetBackgroundResource, which loads the drawable from the id itself, instead of
            // fetching it through ContextCompat as the sibling bindings do.
            if (isValid)
                target.SetBackgroundResource(Droid.Resource.Drawable.dialog_button);
            else
                target.SetBackgroundResource(Droid.Resource.Drawable.dialog_button_invalid_border);
        }


    }
}
