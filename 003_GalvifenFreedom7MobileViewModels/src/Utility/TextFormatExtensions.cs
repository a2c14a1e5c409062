using System.Linq;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// How amounts, phone numbers and optional texts are written on the screens.
    /// </summary>
    public static class TextFormatExtensions
    {
        /// <summary>
        /// The amount in the current culture's currency with two decimals.
        /// </summary>
        public static string FormatCurrencyString(this decimal amount) => amount.ToString("C2");

        /// <summary>
        /// A ten-digit number is written 613-555-0100, as the support number is; anything else is
        /// left as it is.
        /// </summary>
        public static string FormatPhoneNumber(this string phone)
        {
            var digits = new string((phone ?? "").Where(char.IsDigit).ToArray());
            return digits.Length == 10 ? $"{digits.Substring(0, 3)}-{digits.Substring(3, 3)}-{digits.Substring(6)}" : phone;
        }

        /// <summary>
        /// The text of the key, or the default when the texts have none.
        /// </summary>
        public static string GetTextOrDef(this IMvxLanguageBinder textSource, string key, string defaultText) =>
            textSource.GetText(key) ?? defaultText;
    }
}
