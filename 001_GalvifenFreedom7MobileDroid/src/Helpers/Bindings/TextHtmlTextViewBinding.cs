/*
 * Renders a bound HTML string into a TextView as styled text, one way from the view model.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class TextHtmlTextViewBinding : MvxAndroidTargetBinding
    {
        public override Type TargetType => typeof(string);

        public TextHtmlTextViewBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            // A null value fails the string check, so the existing text stays.
            if (target is TextView && value is string)
                SetText((TextView)target, (string)value);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;


        void SetText(TextView target, string htmlText)
        {            
            // The plain text is cleared first, then the spanned result of Html.FromHtml in legacy
            // mode is assigned through TextFormatted.
            target.Text = null;
            target.TextFormatted = Html.FromHtml(htmlText, FromHtmlOptions.ModeLegacy);
        }
    }
}
