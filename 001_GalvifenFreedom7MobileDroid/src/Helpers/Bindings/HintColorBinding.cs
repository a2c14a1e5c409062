/*
 * Sets a TextView's text colour, not its hint, from a string value: a meaningful value shows in
 * Blue, while an absent value or "0" shows in SubtleGray.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using Android.Graphics;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class HintColorBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(string);

        public HintColorBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Any value type reaches SetColor; only the target must be a TextView.
            if (target is TextView)
                SetColor((TextView)target, value);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetColor(TextView target, Object value)
        {
            // The as-cast turns non-strings into null, so they count as empty. Examples: "5" gives
            // Blue, while "0", "" or a boxed int 0 give SubtleGray.
            if (!String.IsNullOrEmpty(value as string) && (string)value != "0")
            {
                int valueColor = AndroidX.Core.Content.ContextCompat.GetColor(target.Context, Droid.Resource.Color.Blue);
                Color color = new Color(valueColor);
                target.SetTextColor(color);
            }
                
            else
            {
                int noValueColor = AndroidX.Core.Content.ContextCompat.GetColor(target.Context, Droid.Resource.Color.SubtleGray);
                Color color = new Color(noValueColor);
                target.SetTextColor(color);
            }
                
        }
    }
}
