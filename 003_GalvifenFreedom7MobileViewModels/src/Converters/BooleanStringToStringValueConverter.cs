using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.ViewModels.Localization;
using MvvmCross.Converters;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    /// <summary>
    /// True only when the text equals the localized "_MOBILE_TRUE" string, ignoring case; anything
    /// else, null included, shows "No".
    /// </summary>
    public class BooleanStringToStringValueConverter: MvxValueConverter<string, string>
    {
        /// <summary>
        /// A new binder is created on every access.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(FreedomConstants.VMNameSpace, "StaticBoolStringToStringConverter");

        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = (value?.ToLower() == TextSource.GetText("_MOBILE_TRUE").ToLower());

            if (!result)
            {
                return TextSource.GetText("_MOBILE_NO");
            }

            return TextSource.GetText("_MOBILE_YES");
        }
    }
}
