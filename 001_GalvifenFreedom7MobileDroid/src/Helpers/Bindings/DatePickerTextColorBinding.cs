/*
 * Colors a text view's text from a nullable boolean that tells whether a date has a value. False
 * gives the grayTextWhite color, true the blackTextView color, and null leaves the color alone.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class DatePickerTextColorBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public DatePickerTextColorBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
        }

        public override void SetValue(object value)
        {
            // The cast to bool? lets null through to the check below; any non-bool value throws.
            var hasValue = (bool?) value;

            if (hasValue == null)
            {
                return;
            }

            int color;

            if (!hasValue.Value)
            {
                color = ContextCompat.GetColor(_targetView.Context, Resource.Color.grayTextWhite);
            }
            else
            {
                color = ContextCompat.GetColor(_targetView.Context, Resource.Color.blackTextView);
            }

            // Rebuilds the resolved color from its red, green and blue parts only. Color.Rgb sets
            // alpha to full, so a translucent color such as 0x80RRGGBB is shown as 0xFFRRGGBB.
            var converted = Color.Rgb(Color.GetRedComponent(color), Color.GetGreenComponent(color),
                Color.GetBlueComponent(color));
            _targetView.SetTextColor(converted);
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(ImageView);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
