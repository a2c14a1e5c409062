/*
 * Checks the Android binding converters by calling each one directly through
 * IMvxValueConverter.Convert, the same entry a binding uses. Each result is compared with a colour
 * or drawable resource id, a ViewStates value, a gravity, a padding, a string or a bitmap. Each
 * theory feeds one or a few values, usually one on either side of the converter's branch. Every
 * call goes through the private Convert helper, which supplies the target type, an optional
 * parameter and the current culture. The constructor sets that culture first, and the Time helper
 * turns test text into the nullable DateTime the time converters take.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Converters;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Converters;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The branches of the Android value converters (001 Helpers/Converters), called as a binding calls them,
    /// in the started app (its resources, English culture).
    /// </summary>
    public class DroidConverterTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test case, so the culture is set again before every
        /// conversion, not once for the class.
        /// </summary>
        public DroidConverterTests()
        {
            TestHost.English();
        }

        [Theory]
        [InlineData(false, Resource.Color.dark_gray)]
        [InlineData(true, Resource.Color.teal_dark)]
        public void AdvanceCategoryColorIsTealWhenSet(bool value, int color)
        {
            // This converter yields the colour resource id itself, not a resolved colour, so the
            // id is compared directly.
            Assert.Equal(color, Convert(new AdvanceCategoryColorValueConverter(), value));
        }

        [Theory]
        [InlineData(AdvanceStatus.Draft, ViewStates.Visible)]
        [InlineData(AdvanceStatus.Submitted, ViewStates.Gone)]
        public void AdvanceDeleteShowsOnlyForDrafts(AdvanceStatus status, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new AdvanceDeleteVisibilityValueConverter(), status));
        }

        [Theory]
        [InlineData(AdvanceStatus.Approved, ViewStates.Visible)]
        [InlineData(AdvanceStatus.Draft, ViewStates.Gone)]
        public void ApprovedAmountShowsOnlyWhenApproved(AdvanceStatus status, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new AdvancesApprovedAmountVisibilityValueConverter(), status));
        }

        [Fact]
        public void NoBytesGiveNoBitmap()
        {
            // An empty byte array yields null, the no-image result, rather than a bitmap.
            Assert.Null(Convert(new ByteArrayToImageValueConverter(), new byte[0]));
        }

        [Theory]
        [InlineData(300, 150, 1)]
        [InlineData(1600, 1200, 4)]
        public void SampleSizeHalvesWhileBothHalvesExceedTheBounds(int width, int height, int sampleSize)
        {
            var options = new BitmapFactory.Options { OutWidth = width, OutHeight = height };

            // The static helper is called directly, with bounds taken as 100 wide and 200 high.
            // The expected values fit doubling the sample size while both halved sides, divided by
            // it, stay at or above the bounds. For 1600×1200 the halves are 800×600: that holds at
            // 1 and at 2 (300 high) but not at 4 (150 high), so the result is 4. For 300×150 the
            // half height of 75 is already under 200, so the result is 1.
            Assert.Equal(sampleSize, ByteArrayToImageValueConverter.CalculateInSampleSize(options, 100, 200));
        }

        [Theory]
        [InlineData(true, Resource.Color.light_gray_2)]
        [InlineData(false, Resource.Color.gray)]
        public void ChatMessageBackgroundIsTheResolvedColour(bool value, int color)
        {
            // This converter returns the colour value, not an id, so the expected value is the
            // resource resolved through the app context with no theme and cast to its packed int.
            Assert.Equal((int)Android.App.Application.Context.Resources.GetColor(color, null), Convert(new ChatMessageBackgroundValueConverter(), value));
        }

        [Theory]
        [InlineData(false, GravityFlags.Right)]
        [InlineData(true, GravityFlags.Left)]
        public void ChatMessageGravityIsLeftWhenTrue(bool value, GravityFlags gravity)
        {
            Assert.Equal(gravity, Convert(new ChatMessageGravityValueConverter(), value));
        }

        [Theory]
        [InlineData(false, 100)]
        [InlineData(true, 0)]
        public void ChatMessageIsIndentedWhenFalse(bool value, int padding)
        {
            Assert.Equal(padding, Convert(new ChatMessagePaddingLeftValueConverter(), value));
        }

        [Theory]
        [InlineData(false, ViewStates.Gone)]
        [InlineData(true, ViewStates.Visible)]
        public void DateIsNotNullShowsASetDate(bool hasDate, ViewStates shown)
        {
            // A null DateTimeOffset? boxes to a null reference, so the converter sees null in the
            // no-date case and a boxed DateTimeOffset otherwise. The current time is used because
            // only presence matters.
            Assert.Equal(shown, Convert(new DateIsNotNullVisibilityValueConverter(), hasDate ? DateTimeOffset.Now : (DateTimeOffset?)null));
        }

        [Theory]
        [InlineData(false, ViewStates.Visible)]
        [InlineData(true, ViewStates.Gone)]
        public void DateIsNullShowsOnlyWithoutDate(bool hasDate, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new DateIsNullVisibilityValueConverter(), hasDate ? DateTimeOffset.Now : (DateTimeOffset?)null));
        }

        [Theory]
        [InlineData(null, ViewStates.Gone)]
        [InlineData(0, ViewStates.Visible)]
        public void DecimalIsNotNullCountsZeroAsSet(int? amount, ViewStates shown)
        {
            // The int? data is cast to decimal?, so a boxed decimal reaches the converter. Zero
            // stays a value, which is why it counts as set, while null boxes to null.
            Assert.Equal(shown, Convert(new DecimalIsNotNullVisibilityValueConverter(), (decimal?)amount));
        }

        [Theory]
        [InlineData(null, ViewStates.Visible)]
        [InlineData(0, ViewStates.Gone)]
        public void DecimalIsNullShowsOnlyWithoutAmount(int? amount, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new DecimalIsNullVisibilityValueConverter(), (decimal?)amount));
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("2024-03-05", "Date")]
        public void DateLabelAppearsOncePicked(string date, string label)
        {
            // The parameter is the label text. It comes back only when a date is present, and the
            // result is null, not an empty string, when none is.
            Assert.Equal(label, Convert(new DynamicDateLabelValueConverter(), date, "Date"));
        }

        [Theory]
        [InlineData(null, "Pick a date")]
        [InlineData("2024-03-05T10:00:00", "05 March, 2024")]
        public void PickedDateShowsDayMonthNameYearElsePlaceholder(string date, string shown)
        {
            // Here the parameter is the placeholder shown when there is no date. A picked date
            // string comes out as a two-digit day, the full English month name, a comma and a
            // four-digit year, so the culture set in the constructor matters.
            Assert.Equal(shown, Convert(new DynamicDatePickerFormatValueConverter(), date, "Pick a date"));
        }

        [Theory]
        [InlineData(null, false, ViewStates.Visible)]
        [InlineData(7, false, ViewStates.Gone)]
        public void AddReceiptShowsForANonPhotoEntryWithoutClaim(int? claimId, bool isPhoto, ViewStates shown)
        {
            // The claim id is the value and the photo flag travels as the parameter. A non-photo
            // entry shows the button only while it has no claim.
            Assert.Equal(shown, Convert(new ExpenseAddReceiptVisibilityValueConverter(), claimId, isPhoto));
        }

        [Theory]
        [InlineData(0, ViewStates.Gone)]
        [InlineData(3, ViewStates.Visible)]
        public void IntIsNotNullOrZeroShowsOnlyANonZeroValue(int? value, ViewStates shown)
        {
            // Zero is grouped with null here, unlike the IsNotNull and IsNull converters, where
            // zero counts as a value.
            Assert.Equal(shown, Convert(new IntIsNotNullOrZeroVisibilityValueConverter(), value));
        }

        [Theory]
        [InlineData(null, ViewStates.Gone)]
        [InlineData(0, ViewStates.Visible)]
        public void IntIsNotNullCountsZeroAsSet(int? value, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new IntIsNotNullVisibilityValueConverter(), value));
        }

        [Theory]
        [InlineData(0, ViewStates.Visible)]
        [InlineData(3, ViewStates.Gone)]
        public void IntIsNullOrZeroTreatsZeroAsNull(int? value, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new IntIsNullOrZeroVisibilityValueConverter(), value));
        }

        [Theory]
        [InlineData(null, ViewStates.Visible)]
        [InlineData(0, ViewStates.Gone)]
        public void IntIsNullShowsOnlyWithoutValue(int? value, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new IntIsNullVisibilityValueConverter(), value));
        }

        [Theory]
        [InlineData(PraPageState.Unchecked, Resource.Drawable.ic_pra_panic_1_active)]
        [InlineData(PraPageState.Prev, Resource.Drawable.ic_pra_active)]
        public void PraPageStateChoosesItsDrawable(PraPageState state, int drawable)
        {
            Assert.Equal(drawable, Convert(new PraDrawableValueConverter(), state));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.item_background_selected)]
        [InlineData(false, Resource.Drawable.item_background_unselected)]
        public void SelectedItemGetsTheSelectedBackground(bool selected, int drawable)
        {
            Assert.Equal(drawable, Convert(new SelectedItemBackgroundValueConverter(), selected));
        }

        [Theory]
        [InlineData("TRUE", ViewStates.Visible)]
        [InlineData("false", ViewStates.Gone)]
        public void BooleanTextSetsVisibility(string text, ViewStates shown)
        {
            // The text is read without regard to case, so upper-case TRUE still shows the view.
            Assert.Equal(shown, Convert(new StringBoolVisibilityValueConverter(), text));
        }

        [Theory]
        [InlineData(null, ViewStates.Gone)]
        [InlineData(" ", ViewStates.Visible)]
        public void StringIsNotNullHidesNoContent(string text, ViewStates shown)
        {
            // Only null hides the view. A single space counts as text, so blank text is not
            // treated as empty.
            Assert.Equal(shown, Convert(new StringIsNotNullVisibilityValueConverter(), text));
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("2024-03-05 21:05", "Time")]
        public void TimeLabelAppearsOnceATimeIsSet(string time, string label)
        {
            // The time reaches the converter as a boxed DateTime from the Time helper. The label
            // follows the date label's rule: null gives null, and any time gives the parameter
            // back.
            Assert.Equal(label, Convert(new TimeLabelValueConverter(), Time(time), "Time"));
        }

        [Theory]
        [InlineData(null, "Pick a time")]
        [InlineData("2024-03-05 21:05", "21:05")]
        public void TimeShowsAs24HourElsePlaceholder(string time, string shown)
        {
            // A set time is shown as hours and minutes on the 24-hour clock, so 21:05 stays 21:05.
            Assert.Equal(shown, Convert(new TimePickerFormatValueConverter(), Time(time), "Pick a time"));
        }

        [Theory]
        [InlineData("", false)]
        [InlineData("/no-such-image.png", false)]
        [InlineData("/Freedom7API/api/account/registration/none", true)]
        public void UrlImageIsDownloadedOrNothingOnFailure(string path, bool image)
        {
            // An empty path is passed as it stands rather than as the bare server address, so the
            // converter gets the empty string. Other paths are joined to the test server's base
            // URL.
            var url = path.Length == 0 ? path : TestHost.ServerUrl + path;

            // Anything other than a Bitmap, null included, counts as no image, so the test checks
            // the result's type and not just that it is non-null.
            Assert.Equal(image, Convert(new UrlToImageValueConverter(), url) is Bitmap);
        }

        [Theory]
        [InlineData(SearchCategory.Photo, Resource.Drawable.photo)]
        [InlineData(SearchCategory.Faqs, Resource.Drawable.header_diogenes)]
        public void CategoryImageIsThePhotoOnlyForPhotos(SearchCategory category, int image)
        {
            Assert.Equal(image, Convert(new CategoryToImageValueConverter(), category));
        }

        [Theory]
        [InlineData(TripStatus.Tontative, ViewStates.Visible)]
        [InlineData(TripStatus.Booked, ViewStates.Gone)]
        public void TripDeleteShowsOnlyForTentativeTrips(TripStatus status, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new TripDeleteVisibilityValueConverter(), status));
        }

        [Theory]
        [InlineData(ExpenseStatus.Claimed, ViewStates.Gone)]
        [InlineData(ExpenseStatus.Draft, ViewStates.Visible)]
        public void ExpenseDeleteHidesOnceClaimed(ExpenseStatus status, ViewStates shown)
        {
            Assert.Equal(shown, Convert(new ExpenseDeleteVisibilityValueConverter(), status));
        }

        [Theory]
        [InlineData(ExpenseStatus.Validated, null, ViewStates.Visible)]
        [InlineData(ExpenseStatus.Validated, 7, ViewStates.Gone)]
        public void SelectClaimShowsForValidatedExpensesInNoClaim(ExpenseStatus status, int? claimId, ViewStates shown)
        {
            // This converter takes the whole expense because it needs both the status and the
            // claim id. The same validated status flips when a claim id is set.
            Assert.Equal(shown, Convert(new ExpenseSelectClaimVisibilityValueConverter(), new ExpenseModel { Status = status, ClaimId = claimId }));
        }

        [Theory]
        [InlineData(true, ViewStates.Visible)]
        [InlineData(false, ViewStates.Invisible)]
        [InlineData(null, ViewStates.Gone)]
        public void NullableVisibilityHasThreeStates(bool? visible, ViewStates shown)
        {
            // A nullable bool boxes to null, true or false, giving three states: false keeps the
            // view's space (Invisible), while null removes it (Gone).
            Assert.Equal(shown, Convert(new VisNullableValueConverter(), visible));
        }

        [Theory]
        [InlineData(true, ViewStates.Visible)]
        [InlineData(false, ViewStates.Gone)]
        public void VisibilityCollapsesWhenFalse(bool visible, ViewStates shown)
        {
            // False collapses the view to Gone rather than Invisible, unlike false in the nullable
            // converter.
            Assert.Equal(shown, Convert(new VisValueConverter(), visible));
        }

        private static object Convert(IMvxValueConverter converter, object value, object parameter = null)
        {
            // The target type is always object, and the parameter defaults to null for converters
            // that take none. The culture is the one the constructor set.
            return converter.Convert(value, typeof(object), parameter, CultureInfo.CurrentCulture);
        }

        private static DateTime? Time(string text)
        {
            // Null stays null, so the converters see their no-time case. The text min gives
            // DateTime.MinValue, and any other text is parsed with the invariant culture, so the
            // test data read the same under any device culture.
            return text == null ? null : text == "min" ? DateTime.MinValue : DateTime.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
