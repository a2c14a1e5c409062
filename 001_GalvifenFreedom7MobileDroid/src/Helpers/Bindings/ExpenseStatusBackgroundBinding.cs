/*
 * Styles an expense status label from a bound ExpenseStatus. Pending gets black text and every
 * other status white, then GetResourceIdByStatus supplies the background drawable. SetValueImpl
 * and SetValue repeat the same steps, and a null value leaves the label unchanged.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ExpenseStatusBackgroundBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public ExpenseStatusBackgroundBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            // The value must be a boxed ExpenseStatus, or the cast throws.
            var status = (ExpenseStatus) value;

            if (status is ExpenseStatus.Pending)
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

            // Mirrors SetValueImpl; change both together.
            var status = (ExpenseStatus) value;

            if (status is ExpenseStatus.Pending)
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
        /// Maps Pending to status_bg_saved, Approved to status_bg_approved and Refused to
        /// status_bg_synchronized. Unknown and any value not listed share the default case and get
        /// status_bg_unknown, so a new enum member shows that background until it is added here.
        /// </summary>
        private int GetResourceIdByStatus(ExpenseStatus status)
        {
            switch (status)
            {
                default:
                case ExpenseStatus.Unknown:
                    return Droid.Resource.Drawable.status_bg_unknown;
                case ExpenseStatus.Pending:
                    return Droid.Resource.Drawable.status_bg_saved;
                case ExpenseStatus.Approved:
                    return Droid.Resource.Drawable.status_bg_approved;
                case ExpenseStatus.Refused:
                    return Droid.Resource.Drawable.status_bg_synchronized;
            }
        }
    }
}
