/*
 * Jumps a RecyclerView to its last item whenever the bound value is true, while false and null
 * leave the position alone. The index is read from the adapter at call time, so the adapter must
 * already be attached and hold the items. SetValue and SetValueImpl do the same.
 */
using System;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class RecyclerViewScrollBottomBinding : MvxAndroidTargetBinding
    {
        private readonly RecyclerView _targetView;

        public RecyclerViewScrollBottomBinding(RecyclerView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var shouldScrollBottom = (bool) value;
            if (shouldScrollBottom)
            {
                // The last index is ItemCount minus one: 10 items give position 9, and an empty
                // adapter gives -1.
                _targetView.ScrollToPosition(_targetView.GetAdapter().ItemCount - 1);
            }
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var shouldScrollBottom = (bool) value;
            if (shouldScrollBottom)
            {
                _targetView.ScrollToPosition(_targetView.GetAdapter().ItemCount - 1);
            }
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
