/*
 * Each test builds a fresh converter, feeds it one value through the same arguments a binding
 * passes, and compares the result with the expected text or value. The constructor sets the
 * culture before each test, and the two helpers at the end keep the expected data simple.
 * `Convert` sends every call to a string target, and `Decimal` turns invariant text into a
 * nullable decimal.
 */
using System;
using System.Globalization;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.ViewModels.Converters;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Converters;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The branches of the view-model converters, called as a binding calls them, in the culture
    /// the app sets for English (en-US). Decimals and dates are written as invariant text.
    /// </summary>
    public class ConverterTests
    {
        public ConverterTests()
        {
            // xUnit makes a new instance for every test case, so the culture is set again before
            // each one runs.
            TestHost.English();
        }

        [Theory]
        [InlineData(0L, "0 B")]
        [InlineData(-2048L, "-2.00 KB")]
        [InlineData(1023500L, "0.98 MB")]
        public void BytesSizeMovesUpAUnitBeforeFourDigits(long bytes, string shown)
        {
            // 1023500 / 1024 is about 999.5 KB, which is one step short of four digits, so it
            // shows as 1023500 / 1024 / 1024 ≈ 0.976, rounded to "0.98 MB".
            Assert.Equal(shown, Convert(new BytesSizeValueConverter(), bytes));
        }

        [Theory]
        [InlineData(null, false, "1234.5", "1,234.5")]
        [InlineData("$", false, "1234.5", "$1,234.50")]
        [InlineData("$", false, "-3", "")]
        [InlineData("$", true, "0", "$0.00")]
        public void DecimalToFormattedStringShowsOnlyPositiveAmounts(string prefix, bool fallback, string value, string shown)
        {
            // Without a prefix the value keeps its own decimals ("1,234.5"). With "$" it gets two.
            // A negative value gives empty text, and zero shows only when the fallback flag is
            // true.
            Assert.Equal(shown, Convert(new DecimalToFormattedString(prefix, fallback), Decimal(value)));
        }

        [Theory]
        [InlineData(" 12.5 ", "12.5")]
        [InlineData("abc", null)]
        public void TypedDecimalReadsBackOrClears(string typed, string value)
        {
            // Spaces around a number are ignored, and text that isn't a number reads back as null
            // instead of throwing.
            Assert.Equal(Decimal(value), new DecimalToStringValueConverter().ConvertBack(typed, typeof(decimal?), null, CultureInfo.CurrentCulture));
        }

        [Theory]
        [InlineData(Language.FR, "Français", "FRENCH", Language.FR)]
        [InlineData(Language.EN, "English", "english", Language.EN)]
        [InlineData(null, "COMMON_DROPDOWNHINT", "Deutsch", null)]
        public void LanguageShowsItsNameAndReadsBackAnyCase(Language? language, string shown, string typed, Language? read)
        {
            var converter = new LanguageToStringValueConverter();

            Assert.Equal(shown, Convert(converter, language));
            // Reading back ignores case, so "FRENCH" gives FR. Unknown text such as "Deutsch"
            // gives null, the same value that shows the hint key.
            Assert.Equal(read, converter.ConvertBack(typed, typeof(Language?), null, CultureInfo.CurrentCulture));
        }

        [Theory]
        [InlineData(0, "00:00")]
        [InlineData(65, "00:01:05")]
        public void SecondsShowHoursOnlyWhenThereAreAny(int seconds, string shown)
        {
            Assert.Equal(shown, Convert(new SecondsToStringValueConverter(), seconds));
        }

        [Theory]
        [InlineData("Confirmed", "CONFIRMED")]
        [InlineData("Rescheduled", "STATUS_UNKOWN")]
        public void SessionStatusText(string status, string shown)
        {
            // This converter is called through its own one-argument `Convert`, not through the
            // binding interface.
            Assert.Equal(shown, new SessionStatusToStringConverter().Convert(status));
        }

        [Theory]
        [InlineData(ExpenseType.Kilometrage, "PERSONAL_MOTOR_VEHICLE_PMV")]
        [InlineData(ExpenseType.TO_DESTINATION_PMV, "")]
        public void ExpenseTypeTitleIsSharedWithinAGroupAndBlankWhenUnmapped(ExpenseType type, string shown)
        {
            Assert.Equal(shown, Convert(new ExpenseTypeToStringConverter(), type));
        }

        [Theory]
        [InlineData(null, "")]
        [InlineData("maybe", "")]
        [InlineData("false", "MOVEPROFILE_NOLBL")]
        [InlineData(" TRUE ", "MOVEPROFILE_YESLBL")]
        public void BoolTextShowsYesNoOrNothing(string value, string shown)
        {
            // Spaces and case are ignored for "true"/"false", and anything else, null included,
            // shows nothing.
            Assert.Equal(shown, Convert(new BoolStringToStringValueConverter(), value));
        }

        [Theory]
        [InlineData(null, "_MOBILE_NO")]
        [InlineData("_mobile_true", "_MOBILE_YES")]
        public void BooleanTextShowsYesOnlyForTheTrueWord(string value, string shown)
        {
            Assert.Equal(shown, Convert(new BooleanStringToStringValueConverter(), value));
        }

        [Theory]
        [InlineData(true, false, false)]
        [InlineData(false, false, true)]
        public void TaskEditDisplayShowsOnlyWhenNeitherFlagIsSet(bool value, bool parameter, bool shown)
        {
            // The bound value and the parameter are the two flags, and the result is true only
            // when both are false.
            Assert.Equal(shown, new TaskEditDisplayValueConverter().Convert(value, typeof(bool), parameter, CultureInfo.CurrentCulture));
        }

        [Theory]
        [InlineData("0001-01-01T00:00:00+00:00", null)]
        [InlineData("2024-03-05T23:30:00-05:00", "Start: 05/03/2024 ")]
        public void DateWithPrefixIsEmptyWhenUnset(string date, string shown)
        {
            // The unset minimum date gives null, not empty text. 23:30 at -05:00 is already 6
            // March in UTC, yet the text shows 05/03, the offset's own day, followed by a trailing
            // space.
            Assert.Equal(shown, Convert(new DateTimeOffsetToFormatedStringValueConverter("Start"), (DateTimeOffset?)DateTimeOffset.Parse(date, CultureInfo.InvariantCulture)));
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("", null)]
        [InlineData("x", null)]
        [InlineData("1.5", "1.5")]
        public void PraDecimalReadsBackANumberOrNothing(string typed, string value)
        {
            Assert.Equal(Decimal(value), new PraDecimalValueConverter().ConvertBack(typed, typeof(decimal?), null, CultureInfo.CurrentCulture));
        }

        private static object Convert(IMvxValueConverter converter, object value)
        {
            // Every conversion asks for a string target with no parameter, in the current culture
            // that the constructor set.
            return converter.Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
        }

        private static decimal? Decimal(string text)
        {
            // Null text stands for "no value". Invariant parsing keeps "1.5" from being read by
            // the test culture.
            return text == null ? (decimal?)null : decimal.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
