/*
 * Shows one of two chat icons from a bound boolean: true gives ic_chat_yes, false gives
 * ic_chat_no, and null leaves the current icon.
 */
using System;
using Android.Views;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class CorrespondenceChatEmailBinding : MvxAndroidTargetBinding
    {
        /// <summary>
        /// Held as the base ImageView type, though the constructor only accepts an
        /// AppCompatImageView.
        /// </summary>
        private readonly Android.Widget.ImageView _targetView;

        public CorrespondenceChatEmailBinding(AppCompatImageView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            var enabled = (bool)value;

            _targetView.SetImageResource(enabled ? Resource.Drawable.ic_chat_yes : Resource.Drawable.ic_chat_no);
        }

        /// <summary>
        /// Same as SetValueImpl; a non-bool value makes the cast throw.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var enabled = (bool)value;

            _targetView.SetImageResource(enabled ? Resource.Drawable.ic_chat_yes : Resource.Drawable.ic_chat_no);
        }

        /// <summary>
        /// Falls back to View when the field is null.
        /// </summary>
        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
