/*
 * Jumps a RecyclerView to position 0 whenever the bound value is true, using ScrollToPosition,
 * which moves the list without smooth scrolling. Null and false do nothing, and both SetValue and
 * SetValueImpl share this rule.
 */
using System;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class RecyclerViewScrollTopBinding : MvxAndroidTargetBinding
    {
        private readonly RecyclerView _targetView;

        public RecyclerViewScrollTopBinding(RecyclerView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Only true acts, so the view model can set the flag back to false without moving the
            // list.
            if (value == null) return;

            var shouldScroll = (bool) value;
            if (shouldScroll)
                _targetView.ScrollToPosition(0);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var shouldScroll = (bool) value;
            if (shouldScroll)
                _targetView.ScrollToPosition(0);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
