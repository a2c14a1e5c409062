/*
 * Colors a view from a bound resource id and chooses how by view type. A CardView gets the id
 * resolved as a color and applied as its card background color. Any other view gets the id as its
 * background resource. SetValue and SetValueImpl follow these same steps.
 */
using System;
using Android.Graphics;
using Android.Views;
using AndroidX.CardView.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class ShapeBackgroundBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public ShapeBackgroundBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            // The early return keeps a CardView from also receiving SetBackgroundResource. The
            // same integer means a color id in this branch and a background resource in the other.
            var cardView = _targetView as CardView;
            if (cardView != null)
            {
                cardView.SetCardBackgroundColor(cardView.Resources.GetColor((int)value).ToArgb());
                return;
            }

            _targetView.SetBackgroundResource((int)value);
        }

        public override void SetValue(object value)
        {
            if (value == null) return;

            var cardView = _targetView as CardView;
            if (cardView != null)
            {
                cardView.SetCardBackgroundColor(cardView.Resources.GetColor((int) value).ToArgb());
                return;
            }

            _targetView.SetBackgroundResource((int)value);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
