/*
 * Switches an EditText between editable and read-only from a bound bool by setting clickability,
 * cursor visibility and both focus flags to the same value. Enabled is never touched, so read-only
 * here does not mean disabled. SetValue and SetValueImpl carry identical steps.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class PraEditTextBinding : MvxAndroidTargetBinding
    {
        private readonly EditText _targetView;

        public PraEditTextBinding(EditText view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            // Null leaves the field unchanged. True turns all four settings on and false turns all
            // four off.
            var editable = (bool) value;
            _targetView.Clickable = editable;
            _targetView.SetCursorVisible(editable);
            _targetView.Focusable = editable;
            _targetView.FocusableInTouchMode = editable;
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var editable = (bool) value;
            _targetView.Clickable = editable;
            _targetView.SetCursorVisible(editable);
            _targetView.Focusable = editable;
            _targetView.FocusableInTouchMode = editable;
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
