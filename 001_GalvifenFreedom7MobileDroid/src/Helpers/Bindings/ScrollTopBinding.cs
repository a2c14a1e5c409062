/*
 * Returns a ListView to its top when the bound value is true. It uses SetSelectionAfterHeaderView,
 * so the first row after any header views is selected rather than a header. SetValue and
 * SetValueImpl share this behaviour.
 */
using System;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ScrollTopBinding : MvxAndroidTargetBinding
    {
        private readonly ListView _targetView;

        public ScrollTopBinding(ListView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null and false both skip the move, so resetting the flag does not scroll.
            if (value == null) return;

            var shouldScrollTop = (bool) value;
            if (shouldScrollTop)
            {
                _targetView.SetSelectionAfterHeaderView();
            }
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var shouldScrollTop = (bool) value;
            if (shouldScrollTop)
            {
                _targetView.SetSelectionAfterHeaderView();
            }
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
