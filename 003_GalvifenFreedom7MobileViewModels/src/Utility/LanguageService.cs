/*
 * Applies the chosen language at once: SetUpCurrentLanguage re-applies the stored one, and
 * SetUpLanguage turns null into English, sets the culture for every thread, then saves both the
 * locale name and the language.
 */
using System.Globalization;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Keeps the language in AppSettings.CurrentLanguage and makes its culture (en-US or fr-CA)
    /// the current one for texts and formats.
    /// </summary>
    public class LanguageService : ILanguageService
    {
        public Language CurrentLanguage => AppSettings.CurrentLanguage ?? Language.EN;

        public void SetUpCurrentLanguage()
        {
            SetUpLanguage(AppSettings.CurrentLanguage);
        }

        public void SetUpLanguage(Language? language)
        {
            var current = language ?? Language.EN;
            // Only FR gives fr-CA; any other value, such as EN, gives en-US.
            var culture = new CultureInfo(current == Language.FR ? "fr-CA" : "en-US");

            // The default cultures cover threads started later, while the two Current settings
            // below change the calling thread now.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;

            AppSettings.LocaleString = culture.Name;
            // Saves the resolved value, so a null input is stored as EN.
            AppSettings.CurrentLanguage = current;
        }
    }
}
