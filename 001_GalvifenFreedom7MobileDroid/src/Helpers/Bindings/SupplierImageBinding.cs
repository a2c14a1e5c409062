/*
 * Picks a supplier icon for an ImageView from a bound bool and sets it as the image source, not
 * the background. True shows ic_supplier_drarozo and false shows ic_supplier_other. Both SetValue
 * and SetValueImpl make the same choice.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class SupplierImageBinding : MvxAndroidTargetBinding
    {
        private readonly ImageView _targetView;

        public SupplierImageBinding(ImageView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (value == null) return;

            var isDrarozoSupplier = (bool) value;
            var drawableResId = isDrarozoSupplier ? Droid.Resource.Drawable.ic_supplier_drarozo : Droid.Resource.Drawable.ic_supplier_other;
            _targetView.SetImageResource(drawableResId);
        }

        public override void SetValue(object value)
        {
            // Null keeps whatever icon the view last showed, and a value that is not a bool makes
            // the cast throw.
            if (value == null) return;

            var isDrarozoSupplier = (bool) value;
            var drawableResId = isDrarozoSupplier ? Droid.Resource.Drawable.ic_supplier_drarozo : Droid.Resource.Drawable.ic_supplier_other;
            _targetView.SetImageResource(drawableResId);
        }

        public override Type TargetType => _targetView == null ? typeof(View) : _targetView.GetType();

        public override MvvmCross.Binding.MvxBindingMode DefaultMode => MvvmCross.Binding.MvxBindingMode.OneWay;
    }
}
