/*
 * Colours a TextView's text from a one-way bool: true, meaning disabled, uses s2DarkGray, and
 * false uses Gray4.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using Android.Graphics;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TextDisabledBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        /// <summary>
        /// Accepts any View, but SetValueImpl acts only when the target is a TextView, so other
        /// views are left untouched.
        /// </summary>
        public TextDisabledBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (target is TextView && value is bool)
                SetTextColor((TextView)target, (bool)value);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetTextColor(TextView target, bool isdisabled)
        {
            if (isdisabled)
            {
                // The colour resource is resolved to a packed ARGB int against the view's context
                // and wrapped in Color so SetTextColor can apply it.
                int disabledColor = AndroidX.Core.Content.ContextCompat.GetColor(target.Context, Droid.Resource.Color.s2DarkGray);
                Color color = new Color(disabledColor);
                target.SetTextColor(color);
            }
            else
            {
                int enabledColor = AndroidX.Core.Content.ContextCompat.GetColor(target.Context, Droid.Resource.Color.Gray4);
                Color color = new Color(enabledColor);
                target.SetTextColor(color);
            }
        }
    }
}
