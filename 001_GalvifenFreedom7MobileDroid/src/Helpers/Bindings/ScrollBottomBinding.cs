/*
 * Moves a ListView to its last row when the bound value is true, by selecting that row with
 * SetSelection, which also brings it into view. Null and false leave the list where it is.
 * SetValue and SetValueImpl apply the same rule.
 */
using System;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ScrollBottomBinding : MvxAndroidTargetBinding
    {
        private readonly ListView _targetView;

        public ScrollBottomBinding(ListView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var shouldScrollBottom = (bool) value;
            if (shouldScrollBottom)
            {
                // Reads the adapter's count at call time, so 5 rows give SetSelection(4).
                _targetView.SetSelection(_targetView.Adapter.Count - 1);
            }
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var shouldScrollBottom = (bool) value;
            if (shouldScrollBottom)
            {
                _targetView.SetSelection(_targetView.Adapter.Count - 1);
            }
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
