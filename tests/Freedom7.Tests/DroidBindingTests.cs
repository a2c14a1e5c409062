/*
 * Checks the app's Android target bindings by creating each one by name from the MvvmCross
 * target-binding registry, setting a value on it, and asserting the resulting state of a fresh
 * view. Most tests go through Bind, and the Background and TextColor helpers turn the bound view
 * into a resource id or colour number that can be compared with the expected resource. Groups and
 * Items build the list views that the expand and scroll bindings act on. The last test drives the
 * dialog service's time picker through the host's recorded dialogs.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Views;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The branches of the app's target bindings (001 Helpers/Bindings), created by name from the registry that
    /// Setup.FillTargetFactories filled, on the stand-in's views, and set as the binding engine sets them.
    /// </summary>
    public class DroidBindingTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test case, so this runs before every
        /// test, before Context or the IoC container is read.
        /// </summary>
        public DroidBindingTests()
        {
            TestHost.EnsureApp();
        }

        /// <summary>
        /// Every view, adapter and colour lookup in the tests uses this context.
        /// </summary>
        private static Android.Content.Context Context => Application.Context;

        [Theory]
        [InlineData(true, Resource.Color.grayButtonBackground)]
        [InlineData(false, Android.Resource.Color.Transparent)]
        [InlineData(null, 0)]
        public void ActiveBackgroundColorIsGrayWhenActive(bool? active, int background)
        {
            // The null row expects 0, which Background returns only when the binding left the view
            // with no background.
            Assert.Equal(background, Background("ActiveBackgroundColor", active));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.s2DisabledBackgroundBlackSolid)]
        [InlineData(false, Resource.Drawable.s2BackgroundBlackSolid)]
        public void BackgroundDisabledShowsTheDisabledShape(bool disabled, int background)
        {
            Assert.Equal(background, Background("BackgroundDisabled", disabled));
        }

        [Theory]
        [InlineData(true, ViewStates.Visible)]
        [InlineData(false, ViewStates.Gone)]
        public void BoolVisibilityGoneShowsOnlyForTrue(object value, ViewStates shown)
        {
            // Each test binds to a new View, so the visibility read back comes only from the
            // binding.
            Assert.Equal(shown, Bind(new View(Context), "BoolVisibilityGone", value).Visibility);
        }

        [Theory]
        [InlineData(true, ViewStates.Gone)]
        [InlineData(false, ViewStates.Visible)]
        public void BoolVisibilityGoneInvHidesForTrue(bool? value, ViewStates shown)
        {
            Assert.Equal(shown, Bind(new View(Context), "BoolVisibilityGoneInv", value).Visibility);
        }

        [Theory]
        [InlineData(true, ViewStates.Invisible)]
        [InlineData(false, ViewStates.Visible)]
        public void BoolVisibilityInvKeepsTheSpaceForTrue(bool? value, ViewStates shown)
        {
            Assert.Equal(shown, Bind(new View(Context), "BoolVisibilityInv", value).Visibility);
        }

        [Theory]
        [InlineData(true, Resource.Drawable.buttonFinishNew)]
        [InlineData(false, Resource.Drawable.buttonFinish)]
        public void ButtonSelectSwapsTheFinishButton(bool selected, int background)
        {
            Assert.Equal(background, Background("ButtonSelect", selected));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.rounded_button_transparent)]
        [InlineData(false, Resource.Drawable.rounded_button)]
        public void ButtonSelectBorderIsTransparentWhenSelected(bool selected, int background)
        {
            Assert.Equal(background, Background("ButtonSelectBorder", selected));
        }

        [Theory]
        [InlineData(true, Resource.Color.CustomPrimary)]
        [InlineData(false, Resource.Color.Gray4)]
        public void ButtonSelectTextIsPrimaryWhenSelected(bool selected, int color)
        {
            // CurrentTextColor holds a resolved ARGB value, not a resource id, so the expected id
            // is resolved through ColorOf before comparing.
            Assert.Equal(ColorOf(color), TextColor("ButtonSelectText", selected));
        }

        [Theory]
        [InlineData(true, 1f)]
        [InlineData(false, 0.2f)]
        public void CanExecuteAlphaDimsWhenTheCommandCannotRun(bool canExecute, float alpha)
        {
            // A command that can run leaves the view fully opaque (1), and one that cannot dims it
            // to 0.2.
            Assert.Equal(alpha, Bind(new View(Context), "CanExecuteAlpha", canExecute).Alpha);
        }

        [Theory]
        [InlineData(true, 30, 0)]
        [InlineData(false, 0, 30)]
        [InlineData(null, 0, 0)]
        public void ChatMessagePaddingIndentsOwnMessagesLeftOthersRight(bool? isMe, int left, int right)
        {
            // The padding is compared as the raw numbers 30 and 0: true indents the left side,
            // false the right side, and null leaves both at 0.
            var view = Bind(new View(Context), "ChatMessagePadding", isMe);

            // A tuple compares both sides in one assert, so a swapped left and right fails.
            Assert.Equal((left, right), (view.PaddingLeft, view.PaddingRight));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.round_checkbox_selected)]
        [InlineData(false, Resource.Drawable.checkbox_unselected)]
        public void CheckboxBackgroundFollowsTheCheck(bool isChecked, int background)
        {
            Assert.Equal(background, Background("CheckboxBackground", isChecked));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void ClickAndFocusRunsTheCommandAndLightsTheDatePicker(bool inDatePicker, bool canExecute)
        {
            // The rows vary both flags together: the first checks that the command runs and the
            // date-picker border lights up, and the second checks that neither happens.
            var executed = false;
            var view = new View(Context);
            // The inner border is a sibling of the bound view under the same container, which is
            // where the binding looks for it.
            var innerBorder = new View(Context) { Id = Resource.Id.datepickerInputInnerBorder };
            // Only the container's id changes between rows: with View.NoId the inner border is
            // expected to stay inactive.
            var container = new LinearLayout(Context) { Id = inDatePicker ? Resource.Id.datepickerInputContainer : View.NoId };
            container.AddView(innerBorder);
            container.AddView(view);
            // The binding must be set before the click, so the click reaches whatever listener the
            // binding installed.
            Bind(view, "ClickAndFocus", new MvxCommand(() => executed = true, () => canExecute));

            view.PerformClick();

            Assert.Equal(canExecute, executed);
            Assert.Equal(inDatePicker, innerBorder.Activated);
            // After the click the view is not focusable in touch mode, whatever the command's
            // state.
            Assert.False(view.FocusableInTouchMode);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void CollapseAllClosesEveryGroupWhenTrue(bool collapse, bool stillOpen)
        {
            // Both groups start open, so only a true value can close them. With false they are
            // still open afterwards.
            var list = Groups(0, 1);

            Bind(list, "CollapseAll", collapse);

            Assert.Equal(stillOpen, list.IsGroupExpanded(0));
            Assert.Equal(stillOpen, list.IsGroupExpanded(1));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.ic_chat_yes)]
        [InlineData(false, Resource.Drawable.ic_chat_no)]
        [InlineData(null, 0)]
        public void CorrespondenceChatEmailShowsWhetherChatIsOn(bool? enabled, int image)
        {
            // With null, ImageResource stays 0, meaning no image was set.
            Assert.Equal(image, Bind(new AppCompatImageView(Context), "CorrespondenceChatEmail", enabled).ImageResource);
        }

        [Theory]
        [InlineData(true, Resource.Color.CustomPrimary)]
        [InlineData(false, Resource.Color.Blue)]
        public void DarkButtonSelectTextIsPrimaryWhenSelected(bool selected, int color)
        {
            Assert.Equal(ColorOf(color), TextColor("DarkButtonSelectText", selected));
        }

        [Theory]
        [InlineData(true, Resource.Color.blackTextView)]
        [InlineData(false, Resource.Color.grayTextWhite)]
        [InlineData(null, 0)]
        public void DatePickerTextIsBlackOnceADateIsSet(bool? hasValue, int color)
        {
            // The null row expects a raw 0, so ColorOf is skipped for it, because 0 is not a
            // colour resource to resolve.
            Assert.Equal(color == 0 ? 0 : ColorOf(color), TextColor("DatePickerTextColor", hasValue));
        }

        [Theory]
        [InlineData("ic_task_new", true)]
        [InlineData(null, false)]
        public void DrawableToGrayScaleDisablesTheImageWithoutValue(string value, bool enabled)
        {
            // Only the image's enabled state is checked: a non-null name leaves it enabled, and
            // null disables it.
            Assert.Equal(enabled, Bind(new ImageView(Context), "DrawableToGrayScale", value).Enabled);
        }

        [Theory]
        [InlineData(InputType.Password, Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword)]
        [InlineData(InputType.Text, (Android.Text.InputTypes)0)]
        [InlineData(null, (Android.Text.InputTypes)0)]
        public void EditTextTypeSetsTheKeyboard(InputType? type, Android.Text.InputTypes keyboard)
        {
            // Password sets the text class with the password variation as flags, while Text and
            // null both leave InputType at 0.
            Assert.Equal(keyboard, Bind(new EditText(Context), "EditTextType", type).InputType);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void ExpandAllOpensEveryGroupWhenTrue(bool expand, bool open)
        {
            // Groups() opens nothing, so in the false row both groups are still closed.
            var list = Bind(Groups(), "ExpandAll", expand);

            Assert.Equal(open, list.IsGroupExpanded(0));
            Assert.Equal(open, list.IsGroupExpanded(1));
        }

        [Theory]
        [InlineData(1, true, 1)]
        [InlineData(null, false, -1)]
        public void ExpandCurrentOpensAndSelectsTheGroup(int? group, bool open, int selected)
        {
            // Group 1 is both expanded and selected at position 1. With null it stays closed and
            // the selection stays at -1, the list's position when nothing is selected.
            var list = Bind(Groups(), "ExpandCurrent", group);

            Assert.Equal(open, list.IsGroupExpanded(1));
            Assert.Equal(selected, list.SelectedItemPosition);
        }

        [Theory]
        [InlineData("5", Resource.Color.Blue)]
        [InlineData("0", Resource.Color.SubtleGray)]
        public void HintColorIsBlueForAValueOtherThanZero(string value, int color)
        {
            // The value is a string: "5" gives blue and "0" gives the subtle gray.
            Assert.Equal(ColorOf(color), TextColor("HintColor", value));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.mealentry_header_bacground_open)]
        [InlineData(false, Resource.Drawable.mealentry_header_bacground_closed)]
        public void MealEntryHeaderShowsOpenOrClosed(bool isOpen, int background)
        {
            Assert.Equal(background, Background("MealEntryHeaderBackground", isOpen));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.round_button_selected)]
        [InlineData(false, Resource.Drawable.round_button_unselected)]
        public void RoundButtonSelectFollowsTheSelection(bool selected, int background)
        {
            Assert.Equal(background, Background("RoundButtonSelect", selected));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.round_button_selected)]
        [InlineData(false, Resource.Drawable.round_button_unselected_border)]
        public void RoundButtonSelectBorderIsBorderedWhenUnselected(bool selected, int background)
        {
            Assert.Equal(background, Background("RoundButtonSelectBorder", selected));
        }

        [Theory]
        [InlineData(true, 2)]
        [InlineData(false, -1)]
        public void ScrollBottomSelectsTheLastItem(bool scroll, int selected)
        {
            // Items holds three entries, so the last index is 2. With false the selection stays at
            // -1.
            Assert.Equal(selected, Bind(Items(), "ScrollBottom", scroll).SelectedItemPosition);
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, -1)]
        public void ScrollTopSelectsTheFirstItem(bool scroll, int selected)
        {
            // True selects index 0 and false leaves the selection at -1.
            Assert.Equal(selected, Bind(Items(), "ScrollTop", scroll).SelectedItemPosition);
        }

        [Theory]
        [InlineData(true, Resource.Color.selected_row_background)]
        [InlineData(false, Android.Resource.Color.Transparent)]
        [InlineData(null, 0)]
        public void SelectedRowGetsTheSelectedColour(bool? selected, int background)
        {
            Assert.Equal(background, Background("SelectedRowBackgroundColor", selected));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShapeBackgroundColoursACardElseSetsTheBackground(bool card)
        {
            // The same drawable id is bound to either a CardView or a plain View, so the two rows
            // show which branch each view type takes.
            var view = Bind(card ? new CardView(Context) : new View(Context), "ShapeBackground", Resource.Drawable.shape_solid_blue);

            // A card is expected to get the id resolved as a colour and to keep no background
            // resource, while a plain view gets the id as its background and no card colour.
            Assert.Equal(card ? ColorOf(Resource.Drawable.shape_solid_blue) : 0, (view as CardView)?.CardBackgroundColor ?? 0);
            Assert.Equal(card ? 0 : Resource.Drawable.shape_solid_blue, view.Background?.ResourceId ?? 0);
        }

        [Theory]
        [InlineData(null, ViewStates.Gone)]
        [InlineData("x", ViewStates.Visible)]
        public void StringVisibilityGoneHidesNoText(string text, ViewStates shown)
        {
            // Null hides the view with Gone, and any text such as "x" shows it.
            Assert.Equal(shown, Bind(new View(Context), "StringVisibilityGone", text).Visibility);
        }

        [Theory]
        [InlineData("fonts/test-a.ttf", "fonts/test-a.ttf", true)]
        [InlineData("fonts/test-a.ttf", "fonts/test-b.ttf", false)]
        public void StyleTextViewLoadsEachFontOnce(string first, string second, bool same)
        {
            // Each binding works on its own new TextView, so one shared Typeface object can only
            // come from state kept between bindings.
            var one = Bind(new TextView(Context), "StyleTextView", first).Typeface;
            var two = Bind(new TextView(Context), "StyleTextView", second).Typeface;

            Assert.Equal(second, two.Path);
            // The same path must give back the same Typeface reference, and a different path must
            // give a different one.
            Assert.Equal(same, ReferenceEquals(one, two));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.ic_supplier_drarozo)]
        [InlineData(false, Resource.Drawable.ic_supplier_other)]
        public void SupplierImageMarksTheCompanysOwnSupplier(bool own, int image)
        {
            // True and false pick between the two supplier icons.
            Assert.Equal(image, Bind(new ImageView(Context), "SupplierImage", own).ImageResource);
        }

        [Theory]
        [InlineData(false, 1, Resource.Drawable.ic_task_new)]
        [InlineData(true, -1, Resource.Drawable.ic_task_overdue)]
        [InlineData(false, -1, Resource.Drawable.ic_task_overdue)]
        [InlineData(true, 1, 0)]
        public void TaskIconShowsOverdueOverNew(bool viewed, int dueInDays, int image)
        {
            // The due date is set relative to now, so +1 day is not yet due and -1 day is overdue,
            // whatever the test run's date.
            var task = new TaskModel { IsViewed = viewed, DueDate = DateTimeOffset.Now.AddDays(dueInDays) };

            // The rows show that overdue wins whether or not the task was viewed, and a viewed
            // task that is not overdue gets no image (0).
            Assert.Equal(image, Bind(new ImageView(Context), "TaskIcon", new TaskListModelWrapper(task, null)).ImageResource);
        }

        [Theory]
        [InlineData(true, Resource.Color.s2DarkGray)]
        [InlineData(false, Resource.Color.Gray4)]
        public void TextDisabledIsDarkGrayWhenDisabled(bool disabled, int color)
        {
            Assert.Equal(ColorOf(color), TextColor("TextDisabled", disabled));
        }

        [Theory]
        [InlineData("Required", true)]
        [InlineData(null, false)]
        public void TextViewErrorShowsAndFocusesOrClears(string error, bool focused)
        {
            // The field starts with an error, so the null row proves the binding clears it. With
            // "Required" the error is set and the field takes focus.
            var view = Bind(new EditText(Context) { Error = "old" }, "TextViewError", error);

            Assert.Equal(error, view.Error);
            Assert.Equal(focused, view.IsFocused);
        }

        [Theory]
        [InlineData(true, Resource.Drawable.shape_solid_blue)]
        [InlineData(false, Resource.Drawable.shape_solid_blue_invalid)]
        public void ValidBackgroundMarksInvalid(bool valid, int background)
        {
            Assert.Equal(background, Background("ValidBackground", valid));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.dialog_button)]
        [InlineData(false, Resource.Drawable.dialog_button_invalid_border)]
        public void ValidBorderMarksInvalid(bool valid, int background)
        {
            Assert.Equal(background, Background("ValidBorder", valid));
        }

        [Theory]
        [InlineData(true, Resource.Drawable.dialog_button_left_corner)]
        [InlineData(false, Resource.Drawable.dialog_button_left_corner_invalid)]
        public void ValidLeftCornersMarksInvalid(bool valid, int background)
        {
            Assert.Equal(background, Background("ValidLeftCorners", valid));
        }

        [Theory]
        [InlineData(ViewStates.Invisible, ViewStates.Invisible)]
        [InlineData(null, ViewStates.Gone)]
        public void VisibilityTakesTheStateAndHidesForNull(ViewStates? value, ViewStates shown)
        {
            // A non-null state passes through unchanged, and null maps to Gone.
            Assert.Equal(shown, Bind(new View(Context), "Visibility", value).Visibility);
        }

        [Theory]
        [InlineData("ClaimStatusBackground", ClaimStatus.Pending, Resource.Drawable.status_bg_pending, 0)]
        [InlineData("ClaimStatusBackground", ClaimStatus.Ok, Resource.Drawable.status_bg_ok, Resource.Color.claim_status_ok_text)]
        [InlineData("ClaimStatusBackground", ClaimStatus.Missing, Resource.Drawable.status_bg_missing, Resource.Color.claim_status_missing_text)]
        [InlineData("ClaimStatusBackground", ClaimStatus.Draft, Resource.Drawable.status_bg_saved, -1)]
        [InlineData("AdvanceStatusBackground", AdvanceStatus.Pending, Resource.Drawable.status_bg_saved, 1)]
        [InlineData("AdvanceStatusBackground", AdvanceStatus.Completed, Resource.Drawable.status_bg_synchronized, 0)]
        [InlineData("ExpenseStatusBackground", ExpenseStatus.Pending, Resource.Drawable.status_bg_saved, 1)]
        [InlineData("ExpenseStatusBackground", ExpenseStatus.Draft, Resource.Drawable.status_bg_unknown, 0)]
        [InlineData("TripStatusBackground", TripStatus.NonInvoiced, Resource.Drawable.status_bg_saved, 1)]
        [InlineData("TripStatusBackground", TripStatus.InProgress, Resource.Drawable.status_bg_called, 0)]
        [InlineData("CurrentStatusBackground", CurrentStatus.Started, Resource.Drawable.work_status_end_btn, 0)]
        [InlineData("CurrentStatusBackground", CurrentStatus.Active, Resource.Drawable.work_status_start_btn, 0)]
        public void StatusLabelsTakeTheStatusBackgroundAndTextColour(string name, object status, int background, int color)
        {
            // color: 0 white text, 1 black, -1 left as it was, else the colour resource.
            var label = Bind(new TextView(Context) { Text = "status" }, name, status);

            // Each status is expected to map to its own background drawable, read back as a
            // resource id.
            Assert.Equal(background, label.Background?.ResourceId ?? 0);
            // The switch turns the row's colour code into the expected ARGB number: white, black,
            // 0 for the -1 row, or the resolved colour resource.
            Assert.Equal(color switch { 0 => Android.Graphics.Color.White, 1 => Android.Graphics.Color.Black, -1 => 0, _ => ColorOf(color) }, (int)label.CurrentTextColor);
            // Only the claim binding upper-cases the label text ("status" becomes "STATUS"); the
            // other bindings leave it as set.
            Assert.Equal(name == "ClaimStatusBackground" ? "STATUS" : "status", label.Text);
        }

        [Theory]
        [InlineData(SearchCategory.Airlines, Resource.Drawable.icon_airlines_black)]
        [InlineData(SearchCategory.Faqs, 0)]
        public void CategoryToImageShowsTheCategorysIconAndKeepsTheImageForOthers(SearchCategory category, int image)
        {
            // Airlines gets its icon, while Faqs leaves ImageResource at 0, so no image was set.
            Assert.Equal(image, Bind(new ImageView(Context), "CategoryToImage", category).ImageResource);
        }

        [Fact]
        public void TimePickersOkButtonReportsThePickedTime()
        {
            // The callback stores the time reported by the picker; the cancel callback does
            // nothing.
            DateTime? picked = null;
            // The host keeps every dialog shown, so the count taken before the call lets the test
            // skip dialogs shown earlier and pick only this call's picker.
            var shown = AndroidHost.Dialogs.Count;
            Mvx.IoCProvider.Resolve<Galvifen.Freedom7.Mobile.ViewModels.Contracts.IDialogService>().ShowTimePicker(new DateTime(2024, 3, 5, 8, 30, 0), time => picked = time, () => { });
            var dialog = AndroidHost.Dialogs.Skip(shown).OfType<TimePickerDialog>().Last();
            ((TimePicker)dialog.ContentView).Hour = 21;

            // Clicking this button runs the time callback. After the hour was changed to 21, the
            // expected value has the new hour and the start minute (30) but not the start date.
            dialog.GetButton((int)Android.Content.DialogButtonType.Negative).PerformClick();

            Assert.Equal(new DateTime(2000, 1, 1, 21, 30, 0), picked);
        }

        /// <summary>Creates the binding Setup registered under the name, and sets the value as the binding engine does.</summary>
        private static T Bind<T>(T view, string name, object value) where T : class
        {
            // The assert turns a name missing from the registry into a test failure before
            // SetValue could be reached with no binding.
            Assert.True(Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>().TryCreateBinding(view, name, out var binding));
            // The value is set directly, as the binding engine sets it, with no source object or
            // converter in between.
            binding.SetValue(value);
            return view;
        }

        /// <summary>
        /// Returns the background's resource id, or 0 when the binding left the view with no
        /// background.
        /// </summary>
        private static int Background(string name, object value) => Bind(new View(Context), name, value).Background?.ResourceId ?? 0;

        /// <summary>
        /// Returns the raw ARGB text colour of a new TextView after binding.
        /// </summary>
        private static int TextColor(string name, object value) => Bind(new TextView(Context), name, value).CurrentTextColor;

        /// <summary>
        /// Resolves a colour resource id through the context into the ARGB value that text colours
        /// are compared with.
        /// </summary>
        private static int ColorOf(int id) => ContextCompat.GetColor(Context, id);

        /// <summary>An expandable list of two groups; the groups given are open.</summary>
        private static ExpandableListView Groups(params int[] open)
        {
            // The adapter gets two groups of one child each, so indexes 0 and 1 are the only valid
            // groups.
            var list = new ExpandableListView(Context);
            list.SetAdapter(new MvxExpandableListAdapter(Context, null) { ItemsSource = new[] { new[] { "a" }, new[] { "b" } } });
            // With no arguments no group is opened, so every group starts closed.
            foreach (var group in open)
            {
                list.ExpandGroup(group);
            }
            return list;
        }

        /// <summary>
        /// Three entries in a single-choice layout, with nothing selected until a binding selects a
        /// position.
        /// </summary>
        private static ListView Items() => new ListView(Context) { Adapter = new ArrayAdapter(Context, Android.Resource.Layout.SimpleListItemSingleChoice, new[] { "a", "b", "c" }) };
    }
}
