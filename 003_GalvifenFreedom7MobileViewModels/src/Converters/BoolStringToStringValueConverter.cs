/*
 * Turns a textual boolean into a localized yes or no label read from the
 * "StaticBoolStringToStringConverter" text source; empty, null or unparseable text shows an empty
 * string instead of a label.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.ViewModels.Localization;
using MvvmCross.Converters;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class BoolStringToStringValueConverter : MvxValueConverter<string, string>
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(FreedomConstants.VMNameSpace, "StaticBoolStringToStringConverter");

        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            bool boolValue = false;
            // bool.TryParse accepts only "true" or "false" in any letter case. "True" therefore
            // gives the yes label, while "1" or "yes" fail here and return empty.
            var convertionSuccess = bool.TryParse(value, out boolValue);


            if (!convertionSuccess)
                return string.Empty;


            if (!boolValue)
            {
                return TextSource.GetText("MOVEPROFILE_NOLBL");
            }

            return TextSource.GetText("MOVEPROFILE_YESLBL");
        }
    }
}
