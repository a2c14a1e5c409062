/*
 * Two-way binding converter between the nullable Language value and a display name, falling back
 * to localized hint text when no language is chosen.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using MvvmCross.Converters;
using MvvmCross.Localization;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class LanguageToStringValueConverter : MvxValueConverter<Language?, string>
    {
        protected override string Convert(Language? value, Type targetType, object parameter, CultureInfo culture)
        {
            // A new binder is built on each call, and it is consulted only when the value is
            // neither FR nor EN, including null.
            var localBinder = new MvxLanguageBinder(null, null);

            if (value == Language.FR)
                return "Français";

            if (value == Language.EN)
                return "English";

            return localBinder.GetText("COMMON_DROPDOWNHINT");
        }

        /// <summary>
        /// Returns null for null input or any unrecognized name, which clears the selection instead
        /// of throwing.
        /// </summary>
        protected override Language? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Lower-casing makes the match case-insensitive, so "ENGLISH" and "English" both map
            // to EN.
            value = value?.ToLower();

            // Both the native "français" and the English "french" spellings map to FR.
            if (value == "français" || value == "french")
                return Language.FR;

            if (value == "english")
                return Language.EN;

            return null;
        }
    }
}
