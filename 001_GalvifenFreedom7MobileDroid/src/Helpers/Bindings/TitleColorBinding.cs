/*
 * Applies one of two text appearance styles to a TextView from a bool: true gives InputStyle and
 * false gives ViolationTitleStyle.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;


namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TitleColorBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(bool);

        public TitleColorBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (target is TextView)
                SetColor((TextView)target, value);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        void SetColor(TextView target, Object value)
        {
            bool hasValue = false;

            // Null or non-bool values leave hasValue false, so they get ViolationTitleStyle rather
            // than being skipped.
            if (value is bool)
                hasValue = (bool)value;

            // TextViewCompat.SetTextAppearance copies the chosen style's text attributes onto the
            // view.
            if (hasValue)
                AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(target, Droid.Resource.Style.InputStyle);
            else
                AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(target, Droid.Resource.Style.ViolationTitleStyle);
        }
    }
}
