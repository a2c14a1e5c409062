/*
 * Paints a view's background gray or transparent from a boolean bound one way from the view model.
 * A null value is ignored, so the previous background stays.
 */
using System;
using Android.Views;
using AndroidX.Core.Content;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ActiveBackgroundColorBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public ActiveBackgroundColorBinding(View view) : base(view)
        {
            _targetView = view;
        }

        /// <summary>
        /// The value must be a boxed bool, or the cast throws. True uses the app's gray button
        /// color resource and false the platform transparent color. SetValue repeats these steps,
        /// so change both together.
        /// </summary>
        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }
            
            _targetView.SetBackgroundResource((bool)value ? Resource.Color.grayButtonBackground : Android.Resource.Color.Transparent);
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }
            
            _targetView.SetBackgroundResource((bool)value ? Resource.Color.grayButtonBackground : Android.Resource.Color.Transparent);
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
