/*
 * Shows or clears a validation error on a text view from a bound string. A null string clears the
 * error. Any other string first moves focus to the view and then becomes the error text. A failure
 * while taking focus is reported to App Center Crashes and does not stop the error from being set.
 */
using System;
using Android.Views;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TextViewErrorBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public TextViewErrorBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            var text = (string) value;

            // Only null clears the error; an empty string still requests focus and is passed to
            // Error.
            if (text == null)
            {
                _targetView.Error = null;
                return;
            }

            try
            {
                _targetView.RequestFocus();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            _targetView.Error = text;
        }

        public override void SetValue(object value)
        {
            var text = (string) value;

            if (text == null)
            {
                _targetView.Error = null;
                return;
            }

            try
            {
                _targetView.RequestFocus();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            _targetView.Error = text;
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(TextView);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
