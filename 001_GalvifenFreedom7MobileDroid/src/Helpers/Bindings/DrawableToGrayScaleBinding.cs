/*
 * Grays out an image view when the bound value is null and restores it when any non-null value
 * arrives. SetEnabled sets the view's Enabled flag. It then either clears the color filter from
 * the current drawable or swaps in a mutated, gray-filtered drawable from
 * ConvertDrawableToGrayScale.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class DrawableToGrayScaleBinding : MvxAndroidTargetBinding
    {
        private readonly ImageView _targetView;

        public DrawableToGrayScaleBinding(ImageView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
            SetEnabled(value != null);
        }

        public override void SetValue(object value)
        {
            SetEnabled(value != null);
        }

        /// <summary>
        /// The value's content is never read; only whether it is null decides the state.
        /// </summary>
        private void SetEnabled(bool enabled)
        {
            _targetView.Enabled = enabled;
            var drawable = _targetView.Drawable;
			
            // Re-enabling reuses the current drawable, so a gray filter set earlier is
            // cleared from it.
            if (enabled)
            {
                drawable?.ClearColorFilter();
            }
            var newDrawable = enabled ? drawable : ConvertDrawableToGrayScale(drawable);
            _targetView.SetImageDrawable(newDrawable);
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(ImageView);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        private Drawable ConvertDrawableToGrayScale(Drawable drawable)
        {
            if (drawable == null)
            {
                return null;
            }
            // Mutate gives this drawable its own state, so the gray filter does not spread to
            // other drawables loaded from the same resource. SrcIn keeps the drawable's alpha and
            // paints its visible pixels gray.
            var result = drawable.Mutate();
            result.SetColorFilter(Color.Gray, PorterDuff.Mode.SrcIn);

            return result;
        }
    }
}
