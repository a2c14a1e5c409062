/*
 * Styles a status label from a ClaimStatus. It uppercases the label's current text, picks a text
 * color by status and applies a status-specific background drawable. SetValue and SetValueImpl
 * repeat these steps on the view held since construction, and both take the background from
 * GetResourceIdByStatus. A status outside the five handled gets the saved background and keeps
 * whatever text color the view already had.
 */
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.VectorDrawable.Graphics.Drawable;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Platforms.Android.Binding.Target;
using ClaimStatus = Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims.ClaimStatus;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ClaimStatusBackgroundBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public ClaimStatusBackgroundBinding(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // A null value leaves the text, color and background as they were. A value that can't
            // be unboxed to ClaimStatus makes the cast throw.
            if (value == null) return;

            var status = (ClaimStatus)value;

            // This uppercases only the text present at this moment, so text assigned to the view
            // later is not converted.
            _targetView.Text = _targetView.Text.ToUpperInvariant();

            // Saved, Synchronized and Pending share white text. Ok and Missing read their text
            // colors from color resources through the view's context.
            if (status == ClaimStatus.Saved
                || status == ClaimStatus.Synchronized
                || status == ClaimStatus.Pending)
            {
                _targetView.SetTextColor(Android.Graphics.Color.White);
            }
            else if (status == ClaimStatus.Ok)
            {
                _targetView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(_targetView.Context, Droid.Resource.Color.claim_status_ok_text)));
            }
            else if (status == ClaimStatus.Missing)
            {
                _targetView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(_targetView.Context, Droid.Resource.Color.claim_status_missing_text)));
            }

            // The background is set for every non-null status, including those with no color
            // branch. For example, an unlisted status keeps its old text color but gets
            // status_bg_saved.
            int resourceId = GetResourceIdByStatus(status);
            _targetView.SetBackgroundResource(resourceId);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;
            
            // Here the text is uppercased before the cast, so a value of the wrong type still
            // changes the text before the cast throws.
            _targetView.Text = _targetView.Text.ToUpperInvariant();

            var status = (ClaimStatus)value;
            if (status == ClaimStatus.Saved 
                || status == ClaimStatus.Synchronized
                || status == ClaimStatus.Pending)
            {
                _targetView.SetTextColor(Android.Graphics.Color.White);
            }
            else if (status == ClaimStatus.Ok)
            {
                _targetView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(_targetView.Context, Droid.Resource.Color.claim_status_ok_text)));
            }
            else if (status == ClaimStatus.Missing)
            {
                _targetView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(_targetView.Context, Droid.Resource.Color.claim_status_missing_text)));
            }

            int resourceId = GetResourceIdByStatus(status);
            _targetView.SetBackgroundResource(resourceId);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;

        /// <summary>
        /// Maps each status to a background drawable id.
        /// </summary>
        private int GetResourceIdByStatus(ClaimStatus status)
        {
            // Each listed status has its own drawable, and the default branch repeats the Saved
            // drawable so any other value still gets a background.
            switch (status)
            {
                case ClaimStatus.Saved:
                    return Droid.Resource.Drawable.status_bg_saved;
                case ClaimStatus.Pending:
                    return Droid.Resource.Drawable.status_bg_pending;
                case ClaimStatus.Ok:
                    return Droid.Resource.Drawable.status_bg_ok;
                case ClaimStatus.Missing:
                    return Droid.Resource.Drawable.status_bg_missing;
                case ClaimStatus.Synchronized:
                    return Droid.Resource.Drawable.status_bg_synchronized;
                default:
                    return Droid.Resource.Drawable.status_bg_saved;
            }
        }
    }
}
