/*
 * Switches an EditText's Android input type from a bound InputType value of the view-model layer.
 * Password maps to text with the password variation, Regular to the number class, and Email to the
 * cap-words text flag alone. Any other value, and null, leaves the current input type.
 * SetValueImpl and SetValue run the same switch, so change both together.
 */
using System;
using Android.Text;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class EditTextTypeBinding : MvxAndroidTargetBinding
    {
        private readonly EditText _targetView;

        public EditTextTypeBinding(EditText view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            // The value must be a boxed InputType. This is the view-model enum, not the Android
            // InputTypes flags set below.
            var type = (InputType?)value;

            if (type == null)
            {
                return;
            }

            switch (type)
            {
                case InputType.Password:
                    // Combining the text class with the password variation hides the typed
                    // characters.
                    _targetView.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    return;
                case InputType.Regular:
                    _targetView.InputType = InputTypes.ClassNumber;
                    return;
                case InputType.Email:
                    // Only the cap-words flag is set here, with no class bits beside it.
                    _targetView.InputType = InputTypes.TextFlagCapWords;
                    return;
            }
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var type = (InputType?)value;

            if (type == null)
            {
                return;
            }

            switch (type)
            {
                case InputType.Password:
                    _targetView.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    return;
                case InputType.Regular:
                    _targetView.InputType = InputTypes.ClassNumber;
                    return;
                case InputType.Email:
                    _targetView.InputType = InputTypes.TextFlagCapWords;
                    return;
            }
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(Android.Views.View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
