/*
 * Sets a view's background from a bool pushed one way from the view model: true loads the round
 * selected checkbox drawable and false the unselected one.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class CheckboxBackgroundBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public CheckboxBackgroundBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null or non-bool values are skipped, so the background stays as it was.
            if (target is View && value is bool)
            {
                SetBackground((View)target, (bool)value);
            }
                
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetBackground(View target, bool isChecked)
        {
            // A new drawable instance is loaded on every update, through ContextCompat and with
            // the view's context.
            if (isChecked)               
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context, Droid.Resource.Drawable.round_checkbox_selected);
            else
                
                target.Background = AndroidX.Core.Content.ContextCompat.GetDrawable(target.Context,Droid.Resource.Drawable.checkbox_unselected);
        }
    }
}
