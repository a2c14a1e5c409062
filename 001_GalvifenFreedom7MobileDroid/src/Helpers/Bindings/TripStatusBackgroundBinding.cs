/*
 * Styles a trip status label from a TripStatus. NonInvoiced gets black text and every other status
 * gets white, and then GetResourceIdByStatus supplies the background drawable. SetValue and
 * SetValueImpl run these steps on the view held since construction. Unlike
 * ClaimStatusBackgroundBinding, the text is not uppercased and every status sets a text color.
 */
using System;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using MvvmCross.Platforms.Android.Binding.Target;
using ClaimStatus = Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims.ClaimStatus;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TripStatusBackgroundBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public TripStatusBackgroundBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Null keeps the current styling, and a non-null value must unbox to TripStatus or the
            // cast throws.
            if (value == null) return;

            var status = (TripStatus)value;

            if (status == TripStatus.NonInvoiced)
            {
                _targetView.SetTextColor(Android.Graphics.Color.Black);
            }
            else
            {
                _targetView.SetTextColor(Android.Graphics.Color.White);
            }

            int resourceId = GetResourceIdByStatus(status);
            _targetView.SetBackgroundResource(resourceId);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var status = (TripStatus)value;
            if (status == TripStatus.NonInvoiced)
            {
                _targetView.SetTextColor(Android.Graphics.Color.Black);
            }
            else
            {
                _targetView.SetTextColor(Android.Graphics.Color.White);
            }

            int resourceId = GetResourceIdByStatus(status);
            _targetView.SetBackgroundResource(resourceId);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        private int GetResourceIdByStatus(TripStatus status)
        {
            // Several statuses share drawables. Called and InProgress use status_bg_called, and
            // Accepted and Assigned use status_bg_synchronized. NonInvoiced and any unlisted
            // status fall to status_bg_saved. For example, InProgress gives white text on
            // status_bg_called.
            switch (status)
            {
                case TripStatus.Called:
                case TripStatus.InProgress:
                    return Droid.Resource.Drawable.status_bg_called;
                case TripStatus.Accepted:
                case TripStatus.Assigned:
                    return Droid.Resource.Drawable.status_bg_synchronized;
                case TripStatus.Completed:
                    return Droid.Resource.Drawable.status_bg_completed;
                case TripStatus.Arrived:
                    return Droid.Resource.Drawable.status_bg_arrived;
                case TripStatus.NonInvoiced:
                default:
                    return Droid.Resource.Drawable.status_bg_saved;
            }
        }
    }
}
