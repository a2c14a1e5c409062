/*
 * Sets how a RelativeLayout places its children by passing a bound GravityFlags value to
 * SetGravity, the same way in SetValue and SetValueImpl. Null leaves the gravity as it is, and any
 * other value must unbox to GravityFlags or the cast throws.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class RelativeLayoutGravityBinding : MvxAndroidTargetBinding
    {
        private readonly RelativeLayout _targetView;

        public RelativeLayoutGravityBinding(RelativeLayout view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var gravity = (GravityFlags)value;
            _targetView.SetGravity(gravity);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var gravity = (GravityFlags)value;
            _targetView.SetGravity(gravity);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
