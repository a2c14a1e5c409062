/*
 * Sets a view's linear layout weight from a bound number by replacing its layout parameters with
 * zero width, match-parent height and that weight.
 */
using Android.Widget;
using System;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using Android.Views;
using static Android.Views.ViewGroup;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class WeightBinding : MvxAndroidTargetBinding
    {
        private readonly View _targetView;

        public override Type TargetType => _targetView is null ? typeof(View) : _targetView.GetType();

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public WeightBinding(View view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value is null)
                return;

            // The (float) cast needs a boxed float; SetValue uses Convert.ToSingle instead, so
            // there an int 2 becomes weight 2f.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(0, -1, (float)value);
            // A new params object replaces the old one, so margins or gravity set earlier are
            // lost.
            _targetView.LayoutParameters = layoutParams;
        }

        public override void SetValue(object value)
        {
            if (value is null)
                return;

            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(0, -1, Convert.ToSingle(value));
            _targetView.LayoutParameters = layoutParams;
        }
    }
}
