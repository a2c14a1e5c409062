/*
 * Puts a drawable, given as a resource id, at the left of a TextView's text. SetValue does all the
 * work and SetValueImpl is empty, so only calls through SetValue change the view.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class LeftDrawableId : MvxAndroidTargetBinding
    {
        private readonly TextView _targetView;

        public LeftDrawableId(TextView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var resourceId = (int) value;
            // The zeros clear the top, right and bottom drawables on every call, and a value of 0
            // clears the left one as well.
            _targetView.SetCompoundDrawablesWithIntrinsicBounds(resourceId, 0, 0, 0);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
