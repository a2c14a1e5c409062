using Galvifen.Freedom7.Mobile.Services.DTO.Language;

namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// The app's language: kept in AppSettings and applied to the texts and formats.
    /// </summary>
    public interface ILanguageService
    {
        Language CurrentLanguage { get; }

        /// <summary>
        /// Applies the stored language.
        /// </summary>
        void SetUpCurrentLanguage();

        /// <summary>
        /// Stores and applies the language; none means English.
        /// </summary>
        void SetUpLanguage(Language? language);
    }
}
