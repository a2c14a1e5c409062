/*
 * Sets a TextView's text color from a bound color resource id. It resolves the id with
 * ContextCompat.GetColor against the view's context and wraps the packed int in an Android Color.
 * SetValue and SetValueImpl do the same.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TextColorBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public TextColorBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            // The value is a resource id, not a color value; an id with no matching color resource
            // makes the lookup throw.
            _targetView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(_targetView.Context, (int)value)));
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            _targetView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(_targetView.Context, (int)value)));
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
