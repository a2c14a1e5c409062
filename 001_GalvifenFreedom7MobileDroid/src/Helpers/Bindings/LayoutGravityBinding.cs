/*
 * Sets a child view's own gravity inside a LinearLayout parent by writing the Gravity field of its
 * LinearLayout.LayoutParams and assigning the params back. SetValue creates wrap-content params
 * when the view has none of that type. SetValueImpl works only with the params already attached.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class LayoutGravityBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public LayoutGravityBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var gravity = (GravityFlags)value;
            // The as-cast yields null when the view carries params of another layout type, and
            // this method creates none.
            var layoutParams = _targetView.LayoutParameters as LinearLayout.LayoutParams;
            layoutParams.Gravity = gravity;
            // Assigning the params back, rather than only changing the object, makes the view
            // request a new layout so the gravity change shows.
            _targetView.LayoutParameters = layoutParams;
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var gravity = (GravityFlags)value;
            // Keeps the existing LinearLayout params when present; otherwise creates wrap-content
            // params so the gravity can take effect.
            var layoutParams = _targetView.LayoutParameters as LinearLayout.LayoutParams
                ?? new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParams.Gravity = gravity;
            _targetView.LayoutParameters = layoutParams;
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
