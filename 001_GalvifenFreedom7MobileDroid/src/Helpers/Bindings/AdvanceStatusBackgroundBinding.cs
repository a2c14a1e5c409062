/*
 * Styles an advance status label from a bound AdvanceStatus, which picks both the text color and a
 * background drawable. SetValueImpl and SetValue run the same steps. Each skips null, casts the
 * value, sets black text for Pending and white for every other status, then takes the drawable
 * from GetResourceIdByStatus. The binding is one way, so the label only follows the view model.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class AdvanceStatusBackgroundBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public AdvanceStatusBackgroundBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            var status = (AdvanceStatus)value;

            // Pending is the only status with black text.
            if (status is AdvanceStatus.Pending)
            {
                _targetView.SetTextColor(Color.Black);
            }
            else
            {
                _targetView.SetTextColor(Color.White);
            }

            var resId = GetResourceIdByStatus(status);
            _targetView.SetBackgroundResource(resId);
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var status = (AdvanceStatus)value;

            if (status is AdvanceStatus.Pending)
            {
                _targetView.SetTextColor(Color.Black);
            }
            else
            {
                _targetView.SetTextColor(Color.White);
            }

            var resId = GetResourceIdByStatus(status);
            _targetView.SetBackgroundResource(resId);
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        /// <summary>
        /// Maps Completed to status_bg_synchronized, Rejected to status_bg_pending and Unknown to
        /// status_bg_ok. Pending, and any value not listed, falls to status_bg_saved.
        /// </summary>
        private int GetResourceIdByStatus(AdvanceStatus status)
        {
            switch (status)
            {
                case AdvanceStatus.Completed:
                    return Droid.Resource.Drawable.status_bg_synchronized;
                case AdvanceStatus.Rejected:
                    return Droid.Resource.Drawable.status_bg_pending;
                case AdvanceStatus.Unknown:
                    return Droid.Resource.Drawable.status_bg_ok;
                default:
                case AdvanceStatus.Pending:
                    return Droid.Resource.Drawable.status_bg_saved;
            }
        }
    }
}
