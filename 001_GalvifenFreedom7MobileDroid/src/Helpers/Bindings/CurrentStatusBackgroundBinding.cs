/*
 * Styles a status TextView from a CurrentStatus value: the text is set to white, and the
 * background becomes the end-button drawable for Started or the start-button drawable for any
 * other status. The SetValue override does this directly on the stored view, and SetValueImpl
 * repeats the same steps.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;


namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class CurrentStatusBackgroundBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public override Type TargetType => _targetView is null ? typeof(Android.Views.View) : _targetView.GetType();
        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public CurrentStatusBackgroundBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value is null)
                return;

            // The value must be a boxed CurrentStatus; null returns early, and any other type
            // makes the cast throw.
            CurrentStatus currentStatus = (CurrentStatus)value;

            if (currentStatus == CurrentStatus.Started)
            {
                _targetView.SetTextColor(Color.White);
            }
            else
            {
                _targetView.SetTextColor(Color.White);
            }

            var bgRes = GetResourceIdByStatus(currentStatus);
            _targetView.SetBackgroundResource(bgRes);
        }

        public override void SetValue(object value)
        {
            if (value is null)
                return;

            // Does not call base.SetValue, so the base class's handling is skipped and the stored
            // view is updated here.
            CurrentStatus currentStatus = (CurrentStatus)value;
            _targetView.SetTextColor(Color.White);
            var bgRes = GetResourceIdByStatus(currentStatus);
            _targetView.SetBackgroundResource(bgRes);
        }

        private int GetResourceIdByStatus(CurrentStatus currentStatus)
        {
            // Example: Started maps to work_status_end_btn; every other status reaches the default
            // case and maps to work_status_start_btn.
            switch (currentStatus)
            {
                case CurrentStatus.Started:
                    return Droid.Resource.Drawable.work_status_end_btn;
                default:
                    return Droid.Resource.Drawable.work_status_start_btn;
            }
        }
    }
}
