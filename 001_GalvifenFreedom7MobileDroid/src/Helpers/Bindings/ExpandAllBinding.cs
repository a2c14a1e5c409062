/*
 * Expands every group of an expandable list when a bound boolean turns true. False and null do
 * nothing, so collapsing is left to other code or the user. SetValueImpl and SetValue hold the
 * same loop.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ExpandAllBinding : MvxAndroidTargetBinding
    {
        private readonly ExpandableListView _targetView;

        public ExpandAllBinding(ExpandableListView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            if ((bool) value)
            {
                // GroupCount is read from the adapter on each pass, so an adapter has to be
                // attached first. Groups already open are skipped.
                for (var i = 0; i < _targetView.ExpandableListAdapter.GroupCount; i++)
                {
                    if (!_targetView.IsGroupExpanded(i))
                    {
                        _targetView.ExpandGroup(i);
                    }
                }
            }
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            // False collapses nothing; CollapseAllBinding does that.
            if ((bool) value)
            {
                for (var i = 0; i < _targetView.ExpandableListAdapter.GroupCount; i++)
                {
                    if (!_targetView.IsGroupExpanded(i))
                    {
                        _targetView.ExpandGroup(i);
                    }
                }
            }
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
