/*
 * Sets a task icon from a TaskListModelWrapper: new tasks get ic_task_new and overdue tasks get
 * ic_task_overdue. Values of any other type are ignored. SetValue clears the image first but
 * SetValueImpl does not, so only SetValue leaves the view blank for a task that is neither new nor
 * overdue.
 */
using System;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TaskIconBinding : MvxAndroidTargetBinding
    {
        private readonly ImageView _targetView;

        public TaskIconBinding(ImageView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var wrapper = value as TaskListModelWrapper;
            if (wrapper == null) return;

            if (wrapper.IsNew)
            { 
                _targetView.SetImageResource(Droid.Resource.Drawable.ic_task_new);
            }

            // This is checked after IsNew, so a task that is both new and overdue ends with the
            // overdue icon.
            if (wrapper.IsOverdue)
            {
                _targetView.SetImageResource(Droid.Resource.Drawable.ic_task_overdue);
            }
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var wrapper = value as TaskListModelWrapper;
            if (wrapper == null) return;

            // Clearing first stops an icon from an earlier value from staying on screen when
            // neither flag is set.
            _targetView.SetImageDrawable(null);

            if (wrapper.IsNew)
            {
                _targetView.SetImageResource(Droid.Resource.Drawable.ic_task_new);
            }

            if (wrapper.IsOverdue)
            {
                _targetView.SetImageResource(Droid.Resource.Drawable.ic_task_overdue);
            }
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
