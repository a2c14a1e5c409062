/*
 * Sets an image view's icon from a bound SearchCategory, and the two entry points differ.
 * SetValueImpl sets the generic white logo for any non-null category. SetValue picks a drawable
 * per category through a switch. Both ignore null values and leave the current image.
 */
using System;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class CategoryToImageBinding : MvxAndroidTargetBinding
    {
        private readonly ImageView _targetView;

        public CategoryToImageBinding(ImageView view) : base(view)
        {
            _targetView = view;
        }

        /// <summary>
        /// This path never reads which category arrived, so every non-null value gives the same
        /// generic logo.
        /// </summary>
        protected override void SetValueImpl(object target, object value)
        {
            if (value == null)
            {
                return;
            }

            var category = (SearchCategory?) value;

            if (category == null)
            {
                return;
            }

            _targetView.SetImageResource(Resource.Drawable.logo_generic_white);
        }

        /// <summary>
        /// The value must be a boxed SearchCategory, or the cast throws.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var category = (SearchCategory?) value;

            if (category == null)
            {
                return;
            }

            // Seven categories have their own drawable. A category not listed falls through the
            // switch and leaves the image as it was, so a reused view can keep an earlier icon.
            switch (category)
            {
                case SearchCategory.AdvancesExpenses:
                    _targetView.SetImageResource(Resource.Drawable.icon_othercharges_black);
                    break;
                case SearchCategory.Airlines:
                    _targetView.SetImageResource(Resource.Drawable.icon_airlines_black);
                    break;
                case SearchCategory.Hotels:
                    _targetView.SetImageResource(Resource.Drawable.logo_premium_black);
                    break;
                case SearchCategory.Routes:
                    _targetView.SetImageResource(Resource.Drawable.routes_icon);
                    break;
                case SearchCategory.Transport:
                    _targetView.SetImageResource(Resource.Drawable.logo_volaris_adv_purple);
                    break;
                case SearchCategory.Vouchers:
                    _targetView.SetImageResource(Resource.Drawable.logo_otravuelta_adv_purple);
                    break;
                case SearchCategory.Requests:
                    _targetView.SetImageResource(Resource.Drawable.logo_eligetusboletos);
                    break;
            }
        }

        /// <summary>
        /// Reports the bound view's runtime type, or View when the field is null.
        /// </summary>
        public override Type TargetType => _targetView?.GetType() ?? typeof(View);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
