/*
 * Colours a TextView's text from a bool pushed one way from the view model: true uses the
 * CustomPrimary colour resource and false uses Gray4.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using Android.Graphics;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ButtonSelectTextBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public ButtonSelectTextBinding(TextView view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The type check makes null and non-bool values a no-op, so the previous text colour
            // stays.
            if (target is TextView && value is bool)
                SetTextColor((TextView)target, (bool)value);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetTextColor(TextView target, bool isSelected)
        {
            if (isSelected)
            {
                // GetColor returns a packed ARGB int; wrapping it in Color lets SetTextColor apply
                // one colour for every view state.
                int selectedColor = AndroidX.Core.Content.ContextCompat.GetColor(target.Context, Droid.Resource.Color.CustomPrimary);
                Color color = new Color(selectedColor);
                target.SetTextColor(color);
            }
            else
            {
                // Unselected text uses the Gray4 resource, resolved against the same context.
                int unselectedColor = AndroidX.Core.Content.ContextCompat.GetColor(target.Context, Droid.Resource.Color.Gray4);
                Color color = new Color(unselectedColor);
                target.SetTextColor(color);
            }
        }
    }
}
