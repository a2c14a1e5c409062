/*
 * Offsets a chat message view to one side from a boolean that tells whether the message is the
 * user's own. True pads the left by 30 dp and zeroes the right, and false does the reverse. Top
 * and bottom padding are kept, and null leaves the padding untouched.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ChatMessagePaddingBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public ChatMessagePaddingBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            // Density is the dp-to-pixel scale, not a dpi. Adding 0.5 before the int cast rounds
            // to the nearest pixel: density 2.75 gives 30 × 2.75 = 82.5, plus 0.5 is 83 px.
            var densityDpi = _targetView.Resources.DisplayMetrics.Density;
            var size = (int)(30 * densityDpi + 0.5f);

            var IsMe = (bool) value;

            if (IsMe)
            {
                // The opposite side is cleared, so a recycled view drops padding from an earlier
                // message.
                _targetView.SetPadding(size, _targetView.PaddingTop, 0, _targetView.PaddingBottom);
            }
            else
            {
                _targetView.SetPadding(0, _targetView.PaddingTop, size, _targetView.PaddingBottom);
            }
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            // Same conversion and side choice as SetValueImpl; keep the two in step.
            var densityDpi = _targetView.Resources.DisplayMetrics.Density;
            var size = (int) (30 * densityDpi + 0.5f);

            var IsMe = (bool) value;

            if (IsMe)
            {
                _targetView.SetPadding(size, _targetView.PaddingTop, 0, _targetView.PaddingBottom);
            }
            else
            {
                _targetView.SetPadding(0, _targetView.PaddingTop, size, _targetView.PaddingBottom);
            }
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
