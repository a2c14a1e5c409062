/*
 * Sets how a LinearLayout places its own children by passing a bound GravityFlags value to
 * SetGravity. LayoutGravityBinding differs: it positions a view within its parent. SetValue and
 * SetValueImpl both act on the view held since construction.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class LinearLayoutGravityBinding : MvxAndroidTargetBinding
    {
        private readonly LinearLayout _targetView;

        public LinearLayoutGravityBinding(LinearLayout view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null keeps the current gravity, and any other value must unbox to GravityFlags.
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
