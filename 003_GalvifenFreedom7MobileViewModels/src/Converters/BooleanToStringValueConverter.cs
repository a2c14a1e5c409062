/*
 * Maps a nullable boolean to a localized yes or no label read from the
 * "StaticBooleanToStringConverter" text source.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.ViewModels.Localization;
using MvvmCross.Converters;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class BooleanToStringValueConverter : MvxValueConverter<bool?, string>
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(FreedomConstants.VMNameSpace, "StaticBooleanToStringConverter");

        protected override string Convert(bool? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is treated as false, so an unset value reads as the no label rather than blank.
            if (value == null || !value.Value)
            {
                return TextSource.GetText("MOVEPROFILE_NOLBL");
            }

            return TextSource.GetText("MOVEPROFILE_YESLBL");
        }
    }
}
