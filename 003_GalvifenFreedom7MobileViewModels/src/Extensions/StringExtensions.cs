/*
 * String and date helpers for display text. They append a comma, split identifiers into words,
 * capitalize the first letter, format offset dates with the default claim pattern in the current
 * culture, and map fixed short codes to localized names.
 */
using System;
using System.Text.RegularExpressions;
using Galvifen.Freedom7.Mobile.ViewModels.Constants;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Extensions
{
    public static class StringExtensions
    {
        private static string comma = ",";

        public static string AddComma(this string str)
        {
            return str + comma;
        }

        public static string ToLowercaseNamingConvention(this string s)
        {
            // A space goes in at three kinds of boundary. One is before the last capital of an
            // uppercase run followed by lowercase ("XMLFile" to "XML File"). Another is before a
            // capital after any non-capital ("fooBar" to "foo Bar"). The third is between a letter
            // and a non-letter ("abc1" to "abc 1"). The result is not lowercased.
            var regEx = new Regex(@"
            (?<=[A-Z])(?=[A-Z][a-z]) |
                (?<=[^A-Z])(?=[A-Z]) |
                (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);
            return regEx.Replace(s, " ");

        }

        /// <summary>
        /// Splits a Pascal-cased string `value` into space-separated words
        /// </summary>
        public static String SplitPascalCase(this string value)
        {
            // The first alternative splits before a capital-plus-lowercase pair that follows a
            // letter ("HTMLParser" to "HTML Parser"). The second splits after a lowercase letter
            // or digit when an optional digit and a capital follow. So "Page2Title" becomes "Page
            // 2 Title", and Trim removes any edge spaces.
            return Regex.Replace(value, "(?<=[A-Za-z])(?=[A-Z][a-z])|(?<=[a-z0-9])(?=[0-9]?[A-Z])", " ").Trim();
        }

        public static string ToTitleCase(this string s)
        {
            // Lowercases the whole string and then capitalizes only its first character, and only
            // if that is a-z. So "HELLO WORLD" becomes "Hello world"; later words stay lowercase.
            return Regex.Replace(s.ToLower(), "^[a-z]",
                m => m.Value.ToUpper());
        }

        /// <summary>
        /// Null passes through as null; any other value is formatted the same way as the
        /// non-nullable overload.
        /// </summary>
        public static string ToLocalizedDateFormat(this DateTimeOffset? d)
        {
            if (d == null)
                return null;

            // A culture built from the current culture's name supplies the month and day names
            // used by DefaultClaimFormat.
            var enCulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);

            return d.Value.ToString(DateFormats.DefaultClaimFormat, enCulture);
        }

        public static string ToLocalizedDateFormat(this DateTimeOffset d)
        {
            var enCulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);

            return d.ToString(DateFormats.DefaultClaimFormat, enCulture);
        }

        /// <summary>
        /// Matches the seven codes exactly and case-sensitively, returning text resolved through
        /// the given binder. Any other value, including null, which falls to default, returns an
        /// empty string.
        /// </summary>
        public static string ShortNameToLocalizedString(this string value, IMvxLanguageBinder TextSource)
        {
            switch (value)
            {
                case "HHT":
                    return TextSource.GetText("HHT_SHORT_NAME");
                case "DIT":
                    return TextSource.GetText("DIT_SHORT_NAME");
                case "TDRA":
                    return TextSource.GetText("TDRA_SHORT_NAME");
                case "RTDRA":
                    return TextSource.GetText("RTDRA_SHORT_NAME");
                case "MTD":
                    return TextSource.GetText("MTD_SHORT_NAME");
                case "RTFS":
                    return TextSource.GetText("RTFS_SHORT_NAME");
                case "RTA":
                    return TextSource.GetText("RTA_SHORT_NAME");
                default:
                    return string.Empty;
            }
        }
    }
}
