/*
 * Loads a vector drawable by its resource name from a bound string and shows it in an image view.
 * A name ending in _active loses that text to find the base drawable, which is then tinted with
 * the app's orange color. Other names show the drawable as is, and null values are ignored.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content.Resources;
using AndroidX.VectorDrawable.Graphics.Drawable;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class DrawableNameToResourceIdBinding : MvxAndroidTargetBinding
    {
        private readonly ImageView _targetView;

        public DrawableNameToResourceIdBinding(AppCompatImageView view) : base(view)
        {
            _targetView = view;
        }

        protected override void SetValueImpl(object target, object value)
        {
        }

        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var drawableName = (string) value;

            var clearDrawableName = drawableName;

            // Replace removes every occurrence of _active, not only the ending; for example,
            // ic_home_active becomes ic_home.
            if (drawableName.EndsWith("_active"))
            {
                clearDrawableName = drawableName.Replace("_active", "");
            }

            // Looks the name up at run time among the app package's drawable resources. Android
            // returns 0 when no drawable has that name.
            var resourceId = _targetView.Context.Resources.GetIdentifier(clearDrawableName, "drawable",
                _targetView.Context.PackageName);

            var vectorDrawable =
                VectorDrawableCompat.Create(_targetView.Context.Resources, resourceId, null);

            if (drawableName.EndsWith("_active"))
            {
                var orange = new Color(ResourcesCompat.GetColor(_targetView.Context.Resources,
                    Resource.Color.orange, null));

                // SrcAtop paints orange over the drawable's opaque pixels only, keeping its shape
                // and transparency.
                var colorFilter = new PorterDuffColorFilter(orange, PorterDuff.Mode.SrcAtop);

                vectorDrawable.SetColorFilter(colorFilter);
            }

            _targetView.SetImageDrawable(vectorDrawable);
        }

        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
