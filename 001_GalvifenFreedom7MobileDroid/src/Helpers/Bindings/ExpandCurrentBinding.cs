/*
 * Expands one group of an expandable list, picked by a bound integer, then passes the same number
 * to SetSelection. Null and non-integer values do nothing.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ExpandCurrentBinding : MvxAndroidTargetBinding
    {
        private readonly ExpandableListView _targetView;

        public ExpandCurrentBinding(ExpandableListView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            // The as-cast yields null for any boxed value that is not an int, such as a long or a
            // string. Those values are ignored without an exception.
            var number = value as int?;

            if (number != null)
            {
                _targetView.ExpandGroup((int) number);
                _targetView.SetSelection((int) number);
            }
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var number = value as int?;

            if (number != null)
            {
                // Same steps as SetValueImpl; keep the two in step.
                _targetView.ExpandGroup((int) number);
                _targetView.SetSelection((int) number);
            }
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
