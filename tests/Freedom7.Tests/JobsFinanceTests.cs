/*
 * Drives the app's Finances screens end to end on the UI thread and checks both what the screens
 * show and what the test server's store holds for move 1001. Each test reaches a tab through
 * AppSession.Finances or ClaimsTab, walks pages with Page, Pick, Next and the AppSession tap and
 * type calls, and uses AppSession.Until wherever screens load asynchronously. The claim helpers
 * must run in order: claims tab, NewClaimCommand, Pick of a type, Next, Pick of a category, Next.
 * Store reads go through Claims and Advances, and tests that change shared store content restore
 * it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Comment;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using Xunit;
using static Freedom7.Tests.Sections;
using ItemType = Galvifen.Freedom7.Mobile.ViewModels.Utility.ItemType;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 10 to 12 from the menu's Finances section: claims (the claim flow and the claim form),
    /// advances, and the budget with receipts, expenses, payments and the final statement; then
    /// the rules they rest on.
    /// </summary>
    public class JobsFinanceTests
    {
        /// <summary>
        /// Every store read, service call and draft state in this class uses this one move id, so
        /// the signed-in user's move and the store's records must agree on it.
        /// </summary>
        private const int MoveId = 1001;

        /// <summary>
        /// Runs as one UI-thread scenario in which each step depends on what earlier ones left: the
        /// sundry claim submitted first is the one found in the filtered list, and the draft
        /// created midway is the one deleted at the end.
        /// </summary>
        [Fact]
        public void ClaimsAreMadeInTheClaimFlowListedFilteredReopenedAndDeleted() => OnUiThread(async () =>
        {
            // The summary is kept only so ViewAllCommand can be named through it later; ClaimsTab
            // also fills the profile's bank details first.
            var summary = await ClaimsTab();

            // Other > Sundry: two of the services, an expense each, then the claim is submitted.
            await StartClaim<SSOverviewViewModel>(ClaimTypes.Other, ClaimCategories.SundrySpecialized);
            // Each service chosen on the sundry page's button group adds its own expense page to
            // the flow, which the loop below walks in this order.
            await AppSession.TapChoice("Sundry.Buttons", Sundry.CratingCharges);
            await AppSession.TapChoice("Sundry.Buttons", Sundry.AutomatedTellerMachine);
            await Next();
            // The two chosen services each get a page, and OtherExpenseViewModel follows them;
            // type names are compared as strings because the loop checks only the order of pages.
            foreach (var page in new[] { "CratingChargesViewModel", "AutomatedTellerMachineViewModel", "OtherExpenseViewModel" })
            {
                var expenses = await Page<ClaimBaseViewModel>();
                Assert.Equal(page, expenses.GetType().Name);
                // Only the two service pages are filled; the other-expense page is passed with
                // nothing entered, so it adds nothing to the claim's amount.
                if (page != "OtherExpenseViewModel")
                {
                    // The predicate accepts any row, so the first expense card on the page is the
                    // one filled.
                    var card = await AppSession.Row("Expenses", _ => true);
                    // Each filled card gets the same date, amount and lost-receipt flag, so two
                    // cards of 120.50 give the 241.00 asserted after submission.
                    await AppSession.PickDate("ExpenseModel.ValidDateRange.SetStartDateCommand", new DateTime(2025, 3, 3), card);
                    AppSession.Type("ExpenseModel.ValidAmount.StringAmount", "120.50", card);
                    // Picks the last location option: each row's item is compared with the last
                    // item of the list bound to LocationOptions inside this same card.
                    AppSession.TapRow("ExpenseModel.LocationOptions", o => o == AppSession.Items(AppSession.Bound("ExpenseModel.LocationOptions", "ItemsSource", card)).Cast<object>().Last(), card);
                    // Marks the card's receipt as lost, so no receipt file is attached to either
                    // expense.
                    AppSession.Tap("ExpenseReceiptModel.LostReceiptCommand", card);
                }
                // These pages move on through ValidateThenNextCommand rather than the default
                // NextCommand that Next taps.
                await Next("ValidateThenNextCommand");
            }
            await Page<SSSubmitClaimViewModel>();
            AppSession.Type("Comments", "Two sundry services");
            AppSession.Tap("SubmitCommand");
            // Answer declines any app-rating dialog while it polls, since a submit can show one
            // over the next steps.
            await Answer(() => Claims().Any(c => c.ExpenseCategoryId == 6 && c.Status == ClaimStatus.Submitted));
            // Single throws if the store holds more than one claim of category 6, so this scenario
            // needs a store with no other such claim.
            var sundry = Claims().Single(c => c.ExpenseCategoryId == 6);
            // Worked: two expenses of 120.50 give 241.00; the tuple checks status and amount in
            // one assertion, so a failure shows both.
            Assert.Equal((ClaimStatus.Submitted, 241.00m), (sundry.Status, sundry.Amount));

            // The success dialog closes the flow; the claims tab lists the claim.
            await AppSession.Until(() => AppSession.Fragments.OfType<SubmitClaimSuccessDialogFragment>().Any(d => d.Dialog?.IsShowing == true));
            ((Android.App.AlertDialog)AppSession.Fragments.OfType<SubmitClaimSuccessDialogFragment>().Last().Dialog).GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
            // Waits for both the dashboard's MainActivity to be current again after the dialog's
            // positive button and its recent-claims list to hold the submitted claim's id.
            await AppSession.Until(() => AndroidHost.CurrentActivity is Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard.MainActivity && Shown("RecentClaims").Any(r => ((RecentClaimViewModel)r).Model.ClaimId == sundry.ClaimId));

            // A claim left after its category is a draft: the tab reopens it at its step.
            await StartClaim<EligibilityViewModel>(ClaimTypes.Travel, ClaimCategories.DestinationInspectionTrip);
            // Closing the flow once the eligibility page is reached leaves the claim started there
            // in the store as a draft.
            await ClaimRulesTests.CloseFlow();
            // Waiting until the tab shows as many rows as the store holds claims makes sure the
            // new draft is listed before it is looked up.
            await AppSession.Until(() => Shown("RecentClaims").Count() == Claims().Count);
            // Last picks the newest draft of category 11 if earlier runs left others; the row view
            // model itself is kept so later predicates can compare by reference or by its claim
            // id.
            var draft = Shown("RecentClaims").Cast<RecentClaimViewModel>().Last(r => r.Model.ExpenseCategoryId == 11 && r.Model.Status == ClaimStatus.Draft);
            // The same bound action button is shown on the draft's row and hidden on the submitted
            // claim's row.
            Assert.Equal(ViewStates.Visible, AppSession.Bound("ActionCommand", "Click", await AppSession.Row("RecentClaims", r => r == draft)).Visibility);
            Assert.Equal(ViewStates.Gone, AppSession.Bound("ActionCommand", "Click", await AppSession.Row("RecentClaims", r => ((RecentClaimViewModel)r).Model.ClaimId == sundry.ClaimId)).Visibility);
            // Tapping a draft row reopens the flow; the eligibility page's short name shows it
            // resumed the same draft.
            await AppSession.TapRowOnceShown("RecentClaims", r => r == draft);
            Assert.Equal("DIT", (await Page<EligibilityViewModel>()).ClaimDraftShortName);
            // The reopened flow is closed again so the draft stays for the delete step at the end.
            await ClaimRulesTests.CloseFlow();

            // The full list, filtered by status.
            await AppSession.TapAndWait(nameof(summary.ViewAllCommand));
            await Page<ClaimListViewModel>();
            // The filter page lists statuses by numeric id, which is the enum value cast to int.
            await AppSession.TapAndWait(nameof(ClaimListViewModel.FilterCommand));
            await Page<ClaimFilterViewModel>();
            AppSession.TapRow("Statuses", s => ((DictionaryItemModel)s).Id == (int)ClaimStatus.Submitted);
            // The toolbar's submit item applies the filter and returns to the list.
            AppSession.Tap(Resource.Id.navigation_submit);
            // Any() guards the wait, since All() on an empty list would be true before the
            // filtered rows arrive.
            await AppSession.Until(() => Shown("Claims").Any() && Shown("Claims").Cast<ClaimItemWrapper>().All(c => c.Item.Status == ClaimStatus.Submitted));
            // The sundry claim submitted above must be among the rows that pass the filter.
            Assert.Contains(Shown("Claims").Cast<ClaimItemWrapper>(), c => c.Item.ClaimId == sundry.ClaimId);
            // Back from the list shows the claims tab again.
            AndroidHost.PressBack();
            // Fragments.Last() becomes FinancesFragment once the list screen is popped.
            await AppSession.Until(() => AppSession.Fragments.Last() is FinancesFragment);

            // The draft is deleted from the tab, opened again from the menu.
            await AppSession.Finances(3);
            // The tab is opened again from the menu, so its list is read anew before the draft's
            // row is sought.
            await AppSession.Until(() => Shown("RecentClaims").Any(r => ((RecentClaimViewModel)r).Model.ClaimId == draft.Model.ClaimId));
            // ActionCommand on the draft's row is the delete; no Confirm call follows it.
            AppSession.Tap("ActionCommand", await AppSession.Row("RecentClaims", r => ((RecentClaimViewModel)r).Model.ClaimId == draft.Model.ClaimId));
            // The store is checked before the tab's list, so a failure tells whether the delete
            // reached the server or only the list stayed stale.
            await AppSession.Until(() => Claims().All(c => c.ClaimId != draft.Model.ClaimId));
            await AppSession.Until(() => Shown("RecentClaims").All(r => ((RecentClaimViewModel)r).Model.ClaimId != draft.Model.ClaimId));
        });

        /// <summary>
        /// Builds the draft it edits: a house-hunting trip started in the flow and closed after
        /// eligibility, then edited through the claim form's fields, mileage, allowances and
        /// comment, given an expense, and submitted from the detail screen.
        /// </summary>
        [Fact]
        public void ClaimFormEditsMileageVehiclesAllowancesAndCommentThenSubmits() => OnUiThread(async () =>
        {
            // Only the bank details and the claims tab are needed here; the returned summary is
            // not used.
            await ClaimsTab();
            // The trip's signed form, chosen on the device, is filed in the move's documents under
            // the trip's category and attached; the eligibility page then goes on.
            await StartClaim<EligibilityViewModel>(ClaimTypes.Travel, ClaimCategories.HouseHuntingTrip);
            // The eligibility dates span two days; the claim form's own dates are later set to the
            // same two days.
            await AppSession.PickDate("TravelDates.SetStartDateCommand", new DateTime(2025, 3, 3));
            await AppSession.PickDate("TravelDates.SetEndDateCommand", new DateTime(2025, 3, 4));
            // The predicate given to AttachAForm is met once the form's attached list has an item.
            await FinanceRulesTests.AttachAForm(() => Shown("Form.AttachedReceipts").Any(), "hht-signed-form.png");
            // The stored document is matched by its file name and by the category code the trip
            // files it under.
            Assert.Contains(AppSession.Store<Freedom7Server.DocumentRecord>(MoveId), d => d.Info.FileName == "hht-signed-form.png" && d.Info.Category == "C234");
            // ValidateThenNextCommand checks the page before leaving, so the dates and the
            // attachment are set first.
            await Next("ValidateThenNextCommand");
            await ClaimRulesTests.CloseFlow();
            // The newest claim of category 12 is the draft just left; its id is what Opened
            // matches in the claim list.
            var claimId = Claims().Last(c => c.ExpenseCategoryId == 12).ClaimId;
            bool Opened(object claim) => ((ClaimItemWrapper)claim).Item.ClaimId == claimId;

            await AppSession.TapAndWait(nameof(ClaimsSummaryViewModel.ViewAllCommand));
            await AppSession.Until(() => Shown("Claims").Any(Opened));
            // The row is sought only inside the claim list screen's view.
            await AppSession.TapRowOnceShown("Claims", Opened, ViewOf<ClaimListViewModel>());
            // A draft is edited from the menu.
            var detail = await Page<ClaimDetailViewModel>();
            // The add item exists only once the detail screen has built its options menu, so the
            // tap waits for it.
            await AppSession.Until(() => AndroidHost.CurrentActivity.OptionsMenu?.FindItem(Resource.Id.navigation_add) != null);
            AppSession.Tap(Resource.Id.navigation_add);
            await Page<ClaimEditViewModel>();
            // A DropDown item shows the form has built its rows; the Field lookups below would
            // fail before that.
            await AppSession.Until(() => Shown("Items").OfType<ClaimEditViewModel.Item>().Any(i => i.ItemType == ItemType.DropDown));

            // Each InRow retries the whole lookup and action, because the form may lay its rows
            // out again and leave a found view detached.
            await InRow(async () => AppSession.Type("EditText", "House hunting in Halifax", await Field(i => i.ItemType == ItemType.Text)));
            // The dropdown's value is chosen by its string id PMV.
            await InRow(async () => AppSession.TapRow("DropDownStringValues", m => ((DictionaryItemStringModel)m).Id == "PMV", await Field(i => i.ItemType == ItemType.DropDown)));
            // PickFormDate matches titles by prefix, so Start and End select the form's two date
            // fields.
            await PickFormDate("Start", new DateTime(2025, 3, 3));
            await PickFormDate("End", new DateTime(2025, 3, 4));
            // Waits for the ClaimMileage row before the checkbox in it is looked up.
            await AppSession.Until(() => Shown("Items").OfType<ClaimEditViewModel.Item>().Any(i => i.PType == ClaimEditViewModel.PropertyType.ClaimMileage));

            // Mileage: the car comes with the move; a motorcycle is added.
            await InRow(async () => ((CheckBox)AppSession.Bound("IsChecked", "Checked", await Field(i => i.PType == ClaimEditViewModel.PropertyType.ClaimMileage))).Checked = true);
            // Two conditions pick the Mileage row that is an Info item, the one that opens the
            // mileage page.
            await AppSession.TapRowOnceShown("Items", i => ((ClaimEditViewModel.Item)i).PType == ClaimEditViewModel.PropertyType.Mileage && ((ClaimEditViewModel.Item)i).ItemType == ItemType.Info, ViewOf<ClaimEditViewModel>());
            var mileage = await Page<ClaimEditMileageViewModel>();
            // One vehicle is listed at first; the motorcycle added below makes two.
            await AppSession.Until(() => Shown("Vehicles").Count() == 1);
            // The form's rows are built on opening, the car's province row among them.
            Assert.Contains(mileage.Items, i => i.PType == ClaimEditMileageViewModel.PropertyType.PMVProvince);
            AppSession.Tap(nameof(mileage.AddVehicleCommand));
            await Page<ClaimAddVehicleViewModel>();
            // Vehicle id MOTO is chosen from the add page's list; save_option returns to the
            // mileage page with it.
            await AppSession.TapRowOnceShown("Vehicles", v => ((VehicleWrapper)v).VehicleDto.Id == "MOTO");
            AppSession.Tap(Resource.Id.save_option);
            await AppSession.Until(() => Shown("Vehicles").Count() == 2);
            // The vehicle type's help opens over the mileage and closes back to it.
            await Tooltip(nameof(ClaimPMVTravelVehicleWrapper.ViewTypeOfVehicleTooltipCommand), "CLAIMS_IFTOWTRAILERTOOLTIP");
            // Ontario is set only on the last vehicle's row, the motorcycle; the wait below needs
            // every vehicle registered in ON with a rate, so the car must already be.
            AppSession.TapRow("Provinces", p => ((DictionaryItemStringModel)p).Id == "ON", await AppSession.Row("Vehicles", v => v == Shown("Vehicles").Last()));
            // Worked: 955 × 0.575 = 549.125 for the car, and 60 % of that, 329.475, for the
            // motorcycle sum to the 878.60 parsed from MileageTotal; a positive MileageRate shows
            // each vehicle was priced.
            await AppSession.Until(() => mileage.PMVTravelAllowances.Vehicles.All(v => v.ProvinceOfVehicleRegistrationId == "ON" && v.MileageRate > 0));
            // 955 km from Ottawa at Ontario's 0.575 $/km for the car and 60 % of it for the motorcycle.
            Assert.Equal(878.60m, decimal.Parse(AppSession.Shown(nameof(mileage.MileageTotal))));
            // navigation_submit keeps the mileage and returns to the claim form.
            AppSession.Tap(Resource.Id.navigation_submit);

            // The form's two days are priced as meal allowances.
            await Page<ClaimEditViewModel>();
            // Worked: the two days' meals are 2 × 114.80 = 229.60, shown as "$ 229.6" without the
            // trailing zero in the row titled _MOBILE_TOTALMEALAMOUNT.
            await InRow(async () => Assert.Equal("$ 229.6", AppSession.Shown("Text", await Field(i => i.Title == "_MOBILE_TOTALMEALAMOUNT"))));
            // A day offers the zones paid Nova Scotia's incidentals and, for each meal, those paid
            // its rate there (the provinces, not the territories, the US or the other countries).
            await AppSession.TapRowOnceShown("Items", i => ((ClaimEditViewModel.Item)i).PType == ClaimEditViewModel.PropertyType.Allowance, ViewOf<ClaimEditViewModel>());
            await Page<ClaimDetailAllowanceViewModel>();
            // The predicate accepts any row, so the first day shown opens its one-day allowance
            // page.
            await AppSession.TapRowOnceShown("Items", i => true, ViewOf<ClaimDetailAllowanceViewModel>());
            await Page<ClaimDetailOneAllowanceViewModel>();
            // Waits until the dinner list has items before the zone lists are read.
            await AppSession.Until(() => Shown("DinnerLocations").Any());
            // Zones drops the first entry of a list and returns the remaining ids in shown order.
            string[] Zones(string list) => Shown(list).Skip(1).Select(z => ((DictionaryItemStringModel)z).Id).ToArray();
            // The incidentals list holds the ten provinces, the three territories and the US; each
            // meal list holds only the ten provinces.
            Assert.Equal(new[] { "AB", "BC", "MB", "NB", "NL", "NS", "NT", "NU", "ON", "PE", "QC", "SK", "YT", "US" }, Zones("Zones"));
            foreach (var meal in new[] { "BreakfastLocations", "LunchLocations", "DinnerLocations" })
                Assert.Equal(new[] { "AB", "BC", "MB", "NB", "NL", "NS", "ON", "PE", "QC", "SK" }, Zones(meal));
            // Two backs close the one-day page and the allowance list; the wait then confirms the
            // allowance list is gone before the form is used.
            AndroidHost.PressBack();
            AndroidHost.PressBack();
            await AppSession.Until(() => AppSession.Screen<ClaimDetailAllowanceViewModel>() == null);

            // AddComment opens the claim comment page; its text is checked later in the submitted
            // claim's history.
            await AppSession.TapRowOnceShown("Items", i => ((ClaimEditViewModel.Item)i).PType == ClaimEditViewModel.PropertyType.AddComment, ViewOf<ClaimEditViewModel>());
            await Page<ClaimCommentsViewModel>();
            AppSession.Type(nameof(ClaimCommentsViewModel.NewComment), "Two days of visits");
            // Submitting the comment page returns to the form.
            AppSession.Tap(Resource.Id.navigation_submit);
            await Page<ClaimEditViewModel>();
            // actionDone saves the whole form to the server.
            AppSession.Tap(Resource.Id.actionDone);
            // The store's item is cast to the server's ClaimRecord to read name, amount and
            // history; the waits below read this same object, so they rely on the server updating
            // it in place.
            var saved = (Freedom7Server.ClaimRecord)Claims().Single(c => c.ClaimId == claimId);
            // Two days of meals in Nova Scotia (114.80) with incidentals (17.30), and the mileage.
            await AppSession.Until(() => saved.Name == "House hunting in Halifax");
            // Worked: each day is 114.80 of meals plus 17.30 of incidentals, 132.10, so the amount
            // is 264.20 + 878.60 = 1142.80.
            Assert.Equal(2 * 132.10m + 878.60m, saved.Amount);
            // A taxi fare the member puts on the saved claim.
            var taxi = await Mvx.IoCProvider.Resolve<IExpenseService>().CreateExpense(MoveId, new Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel
            {
                ClaimId = claimId, Name = "Taxi", MerchantName = "Halifax Cabs", TransactionDate = new DateTimeOffset(2025, 3, 3, 0, 0, 0, TimeSpan.Zero),
                ExpenseCategoryId = 12, ExpenseSubTypeId = 1201, Amount = 40, ReceiptIsLost = true
            });

            // Back to the list; the claim opened again is submitted after the confirmation.
            await Page<ClaimDetailViewModel>();
            // BackBtnClickCommand leaves the claim detail for the claim list.
            await AppSession.TapAndWait(nameof(ClaimDetailViewModel.BackBtnClickCommand));
            await AppSession.Until(() => Shown("Claims").Any(Opened));
            // The swipe refresh makes the list load again, so the claim opened next is read after
            // the taxi expense was added through the service.
            ViewOf<ClaimListViewModel>().FindViewById<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(Resource.Id.swiperefresh).PerformRefresh();
            await AppSession.Until(() => Shown("Claims").Any(Opened));
            await AppSession.TapRowOnceShown("Claims", Opened, ViewOf<ClaimListViewModel>());
            detail = await Page<ClaimDetailViewModel>();
            // ExpenseCategories being set shows the detail has loaded the claim's expenses; its
            // rows are tapped only after.
            await AppSession.Until(() => detail.ExpenseCategories != null);
            // The taxi opens from the claim's expenses, with its amount's help; its comment is
            // written on its own form and saved.
            await AppSession.TapRowOnceShown("Items", i => ((ClaimDetailViewModel.Item)i).PType == ClaimDetailViewModel.PropertyType.Expense && ((ClaimDetailViewModel.Item)i).ItemType == ItemType.Select, ViewOf<ClaimDetailViewModel>());
            await Page<ClaimDetailExpensesViewModel>();
            // The taxi's row is found by the expense id the service returned, and its
            // ShowExpenseCommand opens its detail.
            AppSession.Tap("ShowExpenseCommand", await AppSession.Row("ExpenseList", e => ((ClaimDetailExpensesViewModel.ExpenseListItemWrapper)e).Item.ExpenseId == taxi.ExpenseId));
            var expense = await Page<ExpenseDetailViewModel>();
            // Both DataLoaded and the menu's edit item are awaited, since tapping menu_edit needs
            // the item to exist.
            await AppSession.Until(() => expense.DataLoaded && AndroidHost.CurrentActivity.OptionsMenu?.FindItem(Resource.Id.menu_edit) != null);
            await Tooltip(nameof(expense.ViewTooltipTotalAmountCommand), "EXPENSES_TOTALAMOUNTTOOLTIP");
            AppSession.Tap(Resource.Id.menu_edit);
            var expenseForm = await Page<ExpenseEditViewModel>();
            // The merchant name on the form shows it has loaded the expense before its sections
            // are touched.
            await AppSession.Until(() => AppSession.Shown(nameof(expenseForm.MerchantName)) == "Halifax Cabs");
            // The form's sections are opened as a user taps their headers.
            var sections = (ExpandableListView)AppSession.Bound(nameof(expenseForm.Items2D), "ItemsSource");
            // Expanding every group lays out the child rows; the help and comment rows below are
            // tapped only once they exist.
            for (var g = 0; g < sections.ExpandableListAdapter.GroupCount; g++)
                sections.PerformGroupClick(g);
            // This help is reached from a row of the form's expanded items, not from the detail
            // page as the one before.
            await Tooltip(nameof(ExpenseEditViewModel.Item.ShowTotalAmountInfoCommand), "_MOBILE_TOTALAMOUNTTOOLTIP");
            // The safe cast skips group headers and other entries that are not form items.
            AppSession.TapRow(nameof(expenseForm.Items2D), i => (i as ExpenseEditViewModel.Item)?.ItemType == ItemType.Comment);
            await Page<ExpenseCommentViewModel>();
            AppSession.Type(nameof(ExpenseCommentViewModel.Comment), "Open houses in Dartmouth");
            AppSession.Tap(nameof(ExpenseCommentViewModel.SaveCommand));
            // SaveCommand closes the comment page; the wait confirms it before the expense is
            // saved.
            await AppSession.Until(() => AppSession.Screen<ExpenseCommentViewModel>() == null);
            // save_option stores the expense; the comment typed above is kept as its Description,
            // which the store check reads.
            AppSession.Tap(Resource.Id.save_option);
            await AppSession.Until(() => AppSession.Store<Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel>(MoveId).Single(e => e.ExpenseId == taxi.ExpenseId).Description == "Open houses in Dartmouth");
            // The back command is tapped within the expense detail's own view.
            AppSession.Tap(nameof(expense.BackBtnClickCommand), ViewOf<ExpenseDetailViewModel>());
            await Page<ClaimDetailExpensesViewModel>();
            AndroidHost.PressBack();
            await Page<ClaimDetailViewModel>();
            // SubmitCommand asks for confirmation with the SubmitClaim text before it submits.
            AppSession.Tap(nameof(detail.SubmitCommand));
            await AppSession.Confirm("SubmitClaim");
            // IsBusy false means the detail has finished its submit, not just that the store
            // changed.
            await AppSession.Until(() => saved.Status == ClaimStatus.Submitted && !detail.IsBusy);
            // The comment typed on the claim comment page earlier appears in the claim's history
            // once it is submitted.
            Assert.Contains(saved.History, h => h.Comments == "Two days of visits");
        });

        /// <summary>
        /// Each claim category the flow offers starts its draft on the server and opens the
        /// category's first page; a category the move is not eligible for shows why.
        /// </summary>
        [Theory]
        [InlineData(ClaimTypes.Travel, ClaimCategories.MoveToDestination, "MtdEligibilityViewModel", 28)]
        [InlineData(ClaimTypes.Travel, ClaimCategories.SpousalEmploymentTrip, "SetEligibilityViewModel", 18)]
        [InlineData(ClaimTypes.ReturnTrips, ClaimCategories.ReturnTripAssist, "RtaEligibilityViewModel", 14)]
        [InlineData(ClaimTypes.ReturnTrips, ClaimCategories.ReturnTripFinalizeSale, "RtfsEligibilityViewModel", 16)]
        [InlineData(ClaimTypes.Other, ClaimCategories.ForeignCosts, "FCEligibilityViewModel", 2)]
        [InlineData(ClaimTypes.RentalExpenses, null, "GeneralEligibilityHomeownerViewModel", 5)]
        [InlineData(ClaimTypes.HomeExpenses, ClaimCategories.HomeExpensesHomePurchase, "ELIGIBILITY_RULE_HP_DESTINT", 0)]
        [InlineData(ClaimTypes.HomeExpenses, ClaimCategories.HomeExpensesHomeSale, "ELIGIBILITY_RULE_HS_NOSELL", 0)]
        public void EachClaimCategoryStartsItsDraft(ClaimTypes type, ClaimCategories? category, string shown, int userFlowId) => OnUiThread(async () =>
        {
            // The summary supplies NewClaimCommand's name and the tab the flow starts from.
            var summary = await ClaimsTab();
            // The claim count before the flow tells whether picking an ineligible category created
            // a draft.
            var drafts = Claims().Count;
            await AppSession.TapAndWait(nameof(summary.NewClaimCommand));
            // Pick waits until the type is both selected and valid, so Next is not tapped on a
            // rejected type.
            await Pick(type);
            await Next();
            // A null category is for a type with no category page, which goes straight to its
            // first page after the type.
            if (category != null)
            {
                var categories = await Pick(category.Value);
                // Pick returns both when the category is valid and when an error is shown; IsValid
                // tells the two apart.
                if (!categories.IsValid)
                {
                    // For an ineligible category, shown holds the error message key instead of a
                    // page name, and no draft is added.
                    Assert.Equal(shown, AppSession.Shown("ErrorMessage"));
                    Assert.Equal(drafts, Claims().Count);
                    await ClaimRulesTests.CloseFlow();
                    return;
                }
                await Next();
            }
            // For an eligible category, the page type's name is compared with shown.
            Assert.Equal(shown, (await Page<ClaimBaseViewModel>()).GetType().Name);
            // The newest claim is the draft just created; its user flow id must equal the case's
            // number.
            Assert.Equal(userFlowId, ((Freedom7Server.ClaimRecord)Claims().Last()).Draft.UserFlowId);
            // Closing leaves the draft in the store, so each eligible case adds one claim.
            await ClaimRulesTests.CloseFlow();
        });

        /// <summary>
        /// Runs as a plain async test rather than through OnUiThread, since it only asks the
        /// presenter for view types and shows no screen.
        /// </summary>
        [Fact]
        public async Task EveryPageOfEveryClaimFlowHasItsAndroidView()
        {
            // A draft describes the signed-in user's current move.
            await AppSession.SignIn();
            // The cast exposes GetViewType, which maps a view model type to its registered Android
            // view; a page without one is caught by the assertion below.
            var presenter = (MvvmCross.Platforms.Android.Presenters.MvxAndroidViewPresenter)Mvx.IoCProvider.Resolve<MvvmCross.Presenters.IMvxViewPresenter>();
            // Every concrete DraftState is built with the move id, and Activator.CreateInstance
            // throws if one lacks a constructor taking it; the keys of each OrderedStepsLookup are
            // page types, and Distinct drops those shared by several flows.
            var pages = typeof(DraftState).Assembly.GetTypes()
                .Where(t => typeof(DraftState).IsAssignableFrom(t) && !t.IsAbstract)
                .SelectMany(t => ((DraftState)Activator.CreateInstance(t, MoveId)).OrderedStepsLookup.Select(p => p.Key))
                .Distinct();
            // Asserting on the names makes a failure list every page without a view, not just the
            // first.
            Assert.Empty(pages.Where(page => presenter.GetViewType(page) == null).Select(page => page.Name));
        }

        /// <summary>
        /// Joins an uploaded document of the move to each of two categories, saves the draft, edits
        /// one amount, submits it, and then filters the advances list by status.
        /// </summary>
        [Fact]
        public void AdvancesAreRequestedWithCategoriesAndDocumentsEditedSubmittedAndFiltered() => OnUiThread(async () =>
        {
            // A document of the move to join to the request.
            await AppSession.SignInAgainIfSignedOut(calls: () => Mvx.IoCProvider.Resolve<IDocumentService>().UploadSyncDocuments(MoveId, 4, "RE",
                new[] { new Galvifen.Freedom7.Mobile.Services.DTO.Documents.RawDataDocumentForUploadList("purchase-offer.pdf", 4, new byte[] { 0x25, 0x50, 0x44, 0x46 }, "application/pdf") }));
            // Tab 1 of the Finances screen holds the advances list; the wait sees its Advances
            // binding exist.
            await AppSession.Finances(1);
            await AppSession.Until(() => AppSession.Bindings().Any(b => b.Member == "Advances"));

            // The tab's own view is passed so the add command bound inside it is the one tapped.
            await AppSession.TapAndWait(nameof(AdvanceListViewModel.AddCommand), AppSession.FinancesTab(1));
            await Page<AdvanceSelectCategoriesViewModel>();
            // Category rows are matched by display name.
            await AppSession.TapRowOnceShown("Items", i => ((AdvanceSelectCategoriesViewModel.CategoryInfo)i).Name == "Home purchase");
            await AppSession.TapRowOnceShown("Items", i => ((AdvanceSelectCategoriesViewModel.CategoryInfo)i).Name == "Home sale");
            // submit takes the two selected categories to the edit page.
            AppSession.Tap(Resource.Id.submit);
            var edit = await Page<AdvanceEditViewModel>();
            // DataLoaded and two shown categories together mean the edit page holds both selected
            // categories.
            await AppSession.Until(() => edit.DataLoaded && Shown("Categories").Count() == 2);
            foreach (AdvanceExpenseCategoryModel category in Shown("Categories"))
            {
                // Each pass starts from the edit page, which a category's itemSubmit returns to.
                await Page<AdvanceEditViewModel>();
                await AppSession.TapRowOnceShown("Categories", c => c == category);
                await Page<AdvanceCategoryViewModel>();
                // Worked: category 3 gets 1500 and the other 500, so the draft requests 2000 in
                // all.
                AppSession.Type(nameof(AdvanceCategoryViewModel.RequestedAmountString), category.ExpenseCategoryId == 3 ? "1500" : "500");
                AppSession.Type(nameof(AdvanceCategoryViewModel.Comments), "Deposit");
                // The document picker lists the move's documents, among them the file uploaded at
                // sign-in.
                AppSession.Tap(nameof(AdvanceCategoryViewModel.AddDocumentCommand));
                await Page<AdvanceSelectDocumentViewModel>();
                await AppSession.Until(() => Shown("Documents").Any());
                // The safe cast skips entries that are not document wrappers.
                AppSession.TapRow("Documents", d => (d as AdvanceSelectDocumentModelWrapper)?.Item.FileName == "purchase-offer.pdf");
                AppSession.Tap(Resource.Id.submit);
                // After the picker closes, the category page's Documents list must show the chosen
                // file before the category is saved.
                await AppSession.Until(() => AppSession.Screen<AdvanceSelectDocumentViewModel>() == null);
                await AppSession.Until(() => Shown("Documents").Any());
                // itemSubmit saves the category and returns to the edit page.
                AppSession.Tap(Resource.Id.itemSubmit);
                await AppSession.Until(() => AppSession.Screen<AdvanceCategoryViewModel>() == null);
            }
            await Page<AdvanceEditViewModel>();
            // The advance count before the save lets the wait detect the new record.
            var before = Advances().Count;
            AppSession.Tap(Resource.Id.submit);
            await AppSession.Until(() => Advances().Count > before);
            var advance = Advances().Last();
            // Worked: 1500 + 500 = 2000, and the advance stays a draft until it is submitted.
            Assert.Equal((AdvanceStatus.Draft, 2000m), (advance.Status, advance.RequestedAmount));

            // Opened from the list: edited (the amount changes), then submitted.
            bool Requested(object row) => ((AdvanceListModelWrapper)row).Item.AdvanceId == advance.AdvanceId;
            // The wait lets the list show the new row after returning from the edit page.
            await AppSession.Until(() => Shown("Advances").Any(Requested));
            await AppSession.TapRowOnceShown("Advances", Requested, AppSession.FinancesTab(1));
            var details = await Page<AdvanceDetailsViewModel>();
            await AppSession.Until(() => details.DataLoaded && AndroidHost.CurrentActivity.OptionsMenu?.FindItem(Resource.Id.menu_edit) != null);
            // A draft's detail shows its submit button.
            Assert.Equal(ViewStates.Visible, AppSession.Bound(nameof(details.SubmitCommand), "Click").Visibility);
            AppSession.Tap(Resource.Id.menu_edit);
            edit = await Page<AdvanceEditViewModel>();
            await AppSession.Until(() => edit.DataLoaded);
            // Only the category with id 4, the one at 500, is changed.
            await AppSession.TapRowOnceShown("Categories", c => ((AdvanceExpenseCategoryModel)c).ExpenseCategoryId == 4);
            await Page<AdvanceCategoryViewModel>();
            // Worked: 1500 + 700 = 2200, the total waited for after the save.
            AppSession.Type(nameof(AdvanceCategoryViewModel.RequestedAmountString), "700");
            AppSession.Tap(Resource.Id.itemSubmit);
            await AppSession.Until(() => AppSession.Screen<AdvanceCategoryViewModel>() == null);
            // submit here saves the edited draft; its status changes only with the detail's
            // SubmitCommand.
            AppSession.Tap(Resource.Id.submit);
            await AppSession.Until(() => Advances().Single(a => a.AdvanceId == advance.AdvanceId).RequestedAmount == 2200m);
            details = await Page<AdvanceDetailsViewModel>();
            // The category amount in the detail is formatted with the current culture's currency
            // pattern, as the wait below compares.
            await AppSession.Until(() => details.DataLoaded);
            // The detail back from the edit shows the category's new amount.
            await AppSession.Until(() => AppSession.Bindings().Any(b => b.Member == "Item.RequestedAmount" && ((TextView)b.View).Text == string.Format("{0:C2}", 700m)));
            // TapAndWait returns once the submit has run, so the store is read directly after.
            await AppSession.TapAndWait(nameof(details.SubmitCommand));
            Assert.Equal(AdvanceStatus.Submitted, Advances().Single(a => a.AdvanceId == advance.AdvanceId).Status);

            // The list filtered by status; the remaining estimate.
            await AppSession.Finances(1);
            // Back on the tab, the submitted advance must be listed before the filter is set.
            await AppSession.Until(() => Shown("Advances").Any(Requested));
            await AppSession.TapAndWait(nameof(AdvanceListViewModel.FilterCommand), AppSession.FinancesTab(1));
            await Page<AdvanceFilterViewModel>();
            // Draft's numeric id picks the status row.
            AppSession.TapRow("Statuses", s => ((DictionaryItemModel)s).Id == (int)AdvanceStatus.Draft);
            AppSession.Tap(Resource.Id.submit);
            // The submitted advance drops out and every remaining row is a draft; an empty list
            // also passes the All check.
            await AppSession.Until(() => !Shown("Advances").Any(Requested) && Shown("Advances").All(a => ((AdvanceListModelWrapper)a).Item.Status == AdvanceStatus.Draft));

            await AppSession.TapAndWait(nameof(AdvanceListViewModel.RemainingEstimateCommand), AppSession.FinancesTab(1));
            await Page<AdvanceRemainingEstimateViewModel>();
            // The remaining estimate page must list at least one item.
            await AppSession.Until(() => Shown("Items").Any());
        });

        /// <summary>
        /// Once the office has approved an advance, its detail shows it approved and offers no
        /// submit, and its category's comment is the member's own; the relo card shows the amount
        /// loaded for it and the day it was loaded, and the total estimate its amounts.
        /// </summary>
        [Fact]
        public void AnApprovedAdvancesDetailReloCardAndEstimateShowTheirAmounts() => OnUiThread(async () =>
        {
            // The approved advance's id is set inside the sign-in callback, so it is read only
            // after that returns.
            var approved = 0;
            await AppSession.SignInAgainIfSignedOut(calls: async () =>
            {
                // SubmittedAdvance returns the new advance's id, which the office call then
                // approves.
                approved = await AppSession.SubmittedAdvance(MoveId, 70.35m);
                // The extra JSON gives category 3 the office's approved comment, which the detail
                // must not show in place of the member's.
                await AppSession.Office(MoveId, $"advances/{approved}", "Approved", ",\"categories\":[{\"expenseCategoryId\":3,\"approvedComments\":\"Send the signed offer first.\"}]");
            });
            await AppSession.Finances(1);
            bool Approved(object row) => ((AdvanceListModelWrapper)row).Item.AdvanceId == approved;
            // The row is matched by the approved id and tapped inside tab 1's view.
            await AppSession.Until(() => Shown("Advances").Any(Approved));
            await AppSession.TapRowOnceShown("Advances", Approved, AppSession.FinancesTab(1));
            var details = await Page<AdvanceDetailsViewModel>();
            // The status label is shown as its text key.
            await AppSession.Until(() => AppSession.Shown(nameof(details.StatusLabel)) == "ADVANCES_APPROVEDST");
            // Gone here, where a draft's detail shows it Visible.
            Assert.Equal(ViewStates.Gone, AppSession.Bound(nameof(details.SubmitCommand), "Click").Visibility);
            // Its category row's comment is the member's own, though the office wrote one.
            Assert.Equal(ViewStates.Visible, AppSession.Bound(nameof(AdvanceCategoryReadonlyModelWrapper.ShowCommentCommand), "Click").Visibility);
            AppSession.Tap(nameof(AdvanceCategoryReadonlyModelWrapper.ShowCommentCommand));
            // The comment page shows Deposit, not the office's text.
            Assert.Equal("Deposit", (await Page<AdvanceShowCommentViewModel>()).Comment);
            // This back closes the comment page; the next one leaves the detail.
            AndroidHost.PressBack();

            AndroidHost.PressBack();
            await AppSession.Until(() => AppSession.Fragments.Last() is FinancesFragment);
            await AppSession.TapAndWait(nameof(AdvanceListViewModel.RemainingEstimateCommand), AppSession.FinancesTab(1));
            await Page<AdvanceRemainingEstimateViewModel>();
            // The relo card page lists what was loaded for each category.
            AppSession.Tap(nameof(AdvanceRemainingEstimateViewModel.ViewReloCardCommand));
            await Page<AdvanceRemainingEstimateDetailViewModel>();
            // Worked: ${0:#,#.00} turns 70.35 into $70.35 and would turn 1234.5 into $1,234.50
            // with a comma group separator.
            var loaded = string.Format("${0:#,#.00}", 70.35m);
            // The card's row is found by its formatted amount, so the format above must match the
            // page's.
            var card = await AppSession.Row("Items", i => (((AdvanceRemainingEstimateDetailViewModel.Item)i).Info as AdvanceRemainingEstimateDetailViewModel.RelocardInfo)?.Amount == loaded);
            // ProcessDate.Value throws if the advance has no process date; the quoted slashes stay
            // literal whatever the culture's date separator.
            var processed = Advances().Single(a => a.AdvanceId == approved).ProcessDate.Value.UtcDateTime.ToString("dd'/'MM'/'yyyy");
            Assert.Equal(("Home purchase", processed, loaded), (AppSession.Shown("Info.CategoryName", card), AppSession.Shown("Info.Date", card), AppSession.Shown("Info.Amount", card)));
            AndroidHost.PressBack();
            // The total estimate reuses the same detail view model, with a TotalInfo entry last.
            AppSession.Tap(nameof(AdvanceRemainingEstimateViewModel.ViewTotalEstimateCommand));
            var estimate = await Page<AdvanceRemainingEstimateDetailViewModel>();
            await AppSession.Until(() => estimate.Items != null);
            var total = await AppSession.Row("Items", i => i == estimate.Items.Last());
            // The last row's title and amount must match the text key and the view model's own
            // total.
            Assert.Equal(("ADVANCES_TOTAL", ((AdvanceRemainingEstimateDetailViewModel.TotalInfo)estimate.Items.Last().Info).Amount), (AppSession.Shown("Info.Title", total), AppSession.Shown("Info.Amount", total)));
        });

        /// <summary>
        /// A category opened from a draft advance shows the selection stored for its multi-select
        /// field, and a reason typed in it and left with back is not kept.
        /// </summary>
        [Fact]
        public void AnAdvanceCategoryKeepsItsStoredValuesAndBackDropsTheEdits() => OnUiThread(async () =>
        {
            // policy is the store's live finance content; changes to it are seen by the app until
            // the finally block undoes them.
            var policy = TestHost.Store.Content.Finance;
            // A multi-select dropdown field with id 290 whose options come from the modesoftravel
            // list.
            var modes = new DynamicFieldInfo { FieldId = 290, FieldName = "Modes", Title = "Modes", DefaultValue = "", TypeInfo = new DynamicFieldTypeInfo { FieldType = DynamicFieldType.MultiSelectDropDown, AdditionalInfo = "modesoftravel" } };
            InStore(() =>
            {
                policy.Fields.Add(modes);
                // Category 7's advance form gets the new field alongside field 204, which the
                // draft below also fills.
                policy.Categories.Single(c => c.ExpenseCategoryId == 7).AdvanceFields.Add(modes.FieldId);
            });
            // draft holds the id of the advance created at sign-in, which the finally block
            // removes from the store.
            var draft = 0;
            try
            {
                // The advance is created through the service with both dynamic values stored:
                // Overlap for field 204 and PMV,AIR for the new field.
                await AppSession.SignInAgainIfSignedOut(calls: async () => draft = (await Mvx.IoCProvider.Resolve<IAdvanceService>().CreateAdvance(MoveId, new AdvanceModel
                {
                    Categories = new List<AdvanceExpenseCategoryModel> { new AdvanceExpenseCategoryModel { ExpenseCategoryId = 7, RequestedAmount = 100m, Comments = "Rent", DynamicFields = new List<DynamicFieldValue>
                    {
                        new DynamicFieldValue { FieldId = 204, FieldValue = "Overlap" },
                        new DynamicFieldValue { FieldId = modes.FieldId, FieldValue = "PMV,AIR" }
                    } } }
                })).AdvanceId);
                await AppSession.Finances(1);
                await AppSession.TapRowOnceShown("Advances", a => ((AdvanceListModelWrapper)a).Item.AdvanceId == draft, AppSession.FinancesTab(1));
                var details = await Page<AdvanceDetailsViewModel>();
                // Edit is tapped only once the details have loaded and the menu offers menu_edit.
                await AppSession.Until(() => details.DataLoaded && AndroidHost.CurrentActivity.OptionsMenu?.FindItem(Resource.Id.menu_edit) != null);
                AppSession.Tap(Resource.Id.menu_edit);
                var edit = await Page<AdvanceEditViewModel>();
                await AppSession.Until(() => edit.DataLoaded);
                await AppSession.TapRowOnceShown("Categories", c => ((AdvanceExpenseCategoryModel)c).ExpenseCategoryId == 7);
                await Page<AdvanceCategoryViewModel>();
                // This local Field takes a field id and finds the dynamic field row with it,
                // hiding the class's claim-form Field inside this lambda.
                Task<View> Field(int id) => AppSession.Row("DynamicFieldsWrapper", w => ((DynamicFieldDetailsWrapper)w).DynamicFieldInfo.FieldId == id);
                var shown = await Field(modes.FieldId);
                // Settle lets the row's bindings show the stored value before it is read.
                await AppSession.Settle();
                // The multi-select shows both stored values as one comma-separated string.
                Assert.Equal("PMV,AIR", AppSession.Shown("DynamicFieldValue.FieldValue", shown));

                // Typing into field 204 changes only the open category page.
                AppSession.Type("DynamicFieldValue.FieldValue", "Changed", await Field(204));
                // Back leaves without itemSubmit, so the edit page's category keeps its stored
                // value.
                AndroidHost.PressBack();
                await AppSession.Until(() => AppSession.Screen<AdvanceCategoryViewModel>() == null);
                Assert.Equal("Overlap", edit.Categories.Single(c => c.ExpenseCategoryId == 7).DynamicFields.Single(f => f.FieldId == 204).FieldValue);
            }
            finally
            {
                // The store is restored even on failure: the field leaves the policy and category
                // 7, and the draft advance is deleted.
                InStore(() =>
                {
                    policy.Fields.Remove(modes);
                    policy.Categories.Single(c => c.ExpenseCategoryId == 7).AdvanceFields.Remove(modes.FieldId);
                    TestHost.Store.ForMove<AdvanceListModel>(MoveId).RemoveAll(a => a.AdvanceId == draft);
                });
            }
        });

        [Fact]
        public void BudgetReceiptsPaymentsAndFinalStatement() => OnUiThread(async () =>
        {
            await AppSession.SignInAgainIfSignedOut();
            // A funding with cents shows them all.
            var envelopes = TestHost.Store.Moves.Single(m => m.Move.MoveId == MoveId).Budget;
            // The old value is kept so the finally block can restore it.
            var personalised = envelopes.PersonalisedFunding;
            // Worked: with 8500.05 the card must show $8,500.05 in the N format, not the rounded
            // $8,500.00.
            envelopes.PersonalisedFunding = 8500.05m;
            try
            {
                await AppSession.Finances(0);
                // The predicate skips a card still showing 8500.0 in N format, so the row found
                // carries the new amount.
                var card = await AppSession.Row("Fundings", f => f is FundingWrapper w && w.FundingType == "STATEMENT_PERSONALIZED" && w.TotalFundingAmount != "$" + 8500.0.ToString("N"), AppSession.FinancesTab(0));
                Assert.Equal("$" + 8500.05.ToString("N"), AppSession.Shown(nameof(FundingWrapper.TotalFundingAmount), card));
            }
            finally
            {
                // Restored before the rest of the test, even if the assertion failed.
                envelopes.PersonalisedFunding = personalised;
            }
            await AppSession.Until(() => Shown("Budgets").Any());
            // The list is copied so its count and first budget stay fixed when the filter later
            // changes the shown rows.
            var budgets = Shown("Budgets").Cast<MyBudgetModelWrapper>().ToList();

            // A category opens with its items; the funding filter applies on the next refresh.
            await AppSession.TapRowOnceShown("Budgets", b => b == budgets[0], AppSession.FinancesTab(0));
            await Page<MyBudgetExpenseCategoryViewModel>();
            // The category page shows one row per item of the first budget.
            await AppSession.Until(() => AppSession.Rows(AppSession.Bound("Budgets", "ItemsSource", ViewOf<MyBudgetExpenseCategoryViewModel>())).Length == budgets[0].Items.Count());
            AndroidHost.PressBack();
            await AppSession.Until(() => AppSession.Fragments.Last() is FinancesFragment);
            AppSession.Tap(nameof(MyBudgetViewModel.FilterCommand), AppSession.FinancesTab(0));
            await Page<MyBudgetFilterViewModel>();
            // The funding options load after the filter page opens; the wait needs at least one.
            await AppSession.Until(() => AppSession.Items(AppSession.Bound("Fundings", "ItemsSource", ViewOf<MyBudgetFilterViewModel>())).Cast<object>().Any());
            // The funding with id 2 is chosen; the rows below must then all be Personalized.
            AppSession.TapRow("Fundings", f => ((DictionaryItemStringModel)f).Id == "2", ViewOf<MyBudgetFilterViewModel>());
            AppSession.Tap(Resource.Id.itemSubmit);
            await AppSession.Until(() => AppSession.Fragments.Last() is FinancesFragment);
            // The filter takes effect on the next load, so the tab's swipe refresh is triggered by
            // hand.
            AppSession.FinancesTab(0).FindAll().OfType<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>().Single().PerformRefresh();
            // A changed count shows the filtered list has arrived.
            await AppSession.Until(() => Shown("Budgets").Count() != budgets.Count);
            // At least one budget and fewer than before.
            Assert.InRange(Shown("Budgets").Count(), 1, budgets.Count - 1);
            Assert.All(Shown("Budgets").Cast<MyBudgetModelWrapper>().SelectMany(b => b.Items), i => Assert.Equal(Galvifen.Freedom7.Mobile.Services.DTO.Finance.FundingEnvelopeType.Personalized, i.FundingEnvelope));

            // Receipts: uploaded through the file picker and opened.
            await AppSession.Finances(2);
            // Waits until tab 2's own Receipts binding exists.
            await AppSession.Until(() => AppSession.Bindings(AppSession.FinancesTab(2)).Any(b => b.Member == "Receipts"));
            var before = Shown("Receipts").Count();
            // The upload button opens a popup menu whose document action starts the file picker.
            AppSession.FinancesTab(2).FindViewById<ImageButton>(Resource.Id.uploadBtn).PerformClick();
            AndroidHost.PopupMenus.Last().Menu.PerformIdentifierAction(Resource.Id.action_document, 0);
            // The file written to the temp folder is returned to the app as the picker's result
            // through the reply to the last outside intent.
            var file = Path.Combine(Path.GetTempPath(), "taxi-receipt.png");
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            AndroidHost.OutsideIntents.Last().Reply(Result.Ok, new Android.Content.Intent { Data = Android.Net.Uri.Parse("file://" + file) });
            // Exactly one receipt more than before the upload.
            await AppSession.Until(() => Shown("Receipts").Count() == before + 1);
            await AppSession.TapRowOnceShown("Receipts", r => ((ReceiptItemWrapper)r).Item.Pages.Any(p => p.FileName == "taxi-receipt.png"), AppSession.FinancesTab(2));
            var receipt = await Page<ReceiptDetailsViewModel>();
            // One page view model for the one-page receipt.
            await AppSession.Until(() => receipt.ReceiptsViewModels?.Count == 1);
            // The download shows the file through an outside VIEW intent, which is checked by its
            // text.
            await AppSession.TapAndWait(nameof(receipt.DownloadAndShowReceiptCommand));
            Assert.Contains(AndroidHost.OutsideIntents, i => i.Intent.ToString().Contains("taxi-receipt.png") && i.Intent.ToString().Contains("VIEW"));
            // Back shows the receipts again, as the filter's save does.
            AppSession.Tap(nameof(receipt.BackBtnClickCommand));
            await AppSession.Until(() => AppSession.Fragments.Last() is FinancesFragment);
            await AppSession.TapAndWait(nameof(ReceiptListViewModel.FilterCommand), AppSession.FinancesTab(2));
            await Page<ReceiptFilterViewModel>();
            // Saving the filter unchanged also returns to the tab.
            AppSession.Tap(Resource.Id.action_save);
            await AppSession.Until(() => AppSession.Fragments.Last() is FinancesFragment);
            // The receipt deleted from its row, once confirmed, leaves the list.
            AppSession.Tap(nameof(ReceiptItemWrapper.DeleteReceiptCommand), await AppSession.Row("Receipts", r => ((ReceiptItemWrapper)r).Item.Pages.Any(p => p.FileName == "taxi-receipt.png"), AppSession.FinancesTab(2)));
            // Confirm answers the dialog with that text key.
            await AppSession.Confirm("RECEIPTS_DELETERECEIPTDLG");
            // The count is back to its value before the upload.
            await AppSession.Until(() => Shown("Receipts").Count() == before);

            // Payments: an advance the office approved is paid. The final statement can't be
            // certified while another advance waits for the office, which says so.
            var paid = await AppSession.SubmittedAdvance(MoveId, 300);
            // The office approves the first advance, which then shows in the payment history.
            await AppSession.Office(MoveId, $"advances/{paid}", "Approved");
            // The second advance stays submitted, so the office has not processed every advance.
            await AppSession.SubmittedAdvance(MoveId, 200);
            await AppSession.Finances(4);
            // Payment history rows name an advance as Advance followed by its id.
            await AppSession.Until(() => Shown("PaymentHistory").Any(p => ((PaymentHistoryModel)p).ExpenseClaimNameValue == $"Advance {paid}"));
            await AppSession.Finances(5);
            // Tab 5 holds the final statements.
            await AppSession.Until(() => Shown("FinalStatements").Any());
            AppSession.Tap(nameof(FinalStatementViewModel.ShowReconModalCommand), AppSession.FinancesTab(5));
            var recon = await Page<ReconModalViewModel>();
            // Agreeing to the reconciliation tries to certify the statement.
            await AppSession.TapAndWait(nameof(recon.AgreeCommand));
            // The dialog carries the message refusing certification; Confirm dismisses it.
            await AppSession.Confirm("The final statement can be certified once the office has processed every claim and advance.");
        });

        // ---- helpers ----

        private static List<ClaimListModel> Claims() => AppSession.Store<ClaimListModel>(MoveId);

        /// <summary>
        /// Both readers call the store anew on each use, so a wait sees records added since.
        /// </summary>
        private static List<AdvanceListModel> Advances() => AppSession.Store<AdvanceListModel>(MoveId);

        /// <summary>The row of the claim form that shows that field.</summary>
        private static Task<View> Field(Func<ClaimEditViewModel.Item, bool> field) => AppSession.Row("Items", i => field((ClaimEditViewModel.Item)i), ViewOf<ClaimEditViewModel>());

        /// <summary>
        /// Picks the date of the claim form's date field whose title starts so, and waits until the
        /// form, laid out again after the change, shows it.
        /// </summary>
        private static async Task PickFormDate(string title, DateTime date)
        {
            // Picker looks up the row again on each call, because the form may rebuild its rows
            // after the value changes.
            async Task<MvvmCross.Platforms.Android.Binding.Views.MvxDatePicker> Picker() =>
                (MvvmCross.Platforms.Android.Binding.Views.MvxDatePicker)AppSession.Bound("Date", "Value", await Field(i => i.ItemType == ItemType.Date && i.Title.StartsWith(title)));
            await InRow(async () =>
            {
                (await Picker()).Value = date;
                // The pause gives the form time to lay out again after the change before it is
                // read back.
                await Task.Delay(300);
                // Reading the value from a freshly found picker shows the form kept the date; if
                // not, InRow runs the set and check again.
                Assert.Equal(date, (await Picker()).Value);
            });
        }

        /// <summary>Acts in a row once the list has settled: a row laid out again meanwhile is found again.</summary>
        private static async Task InRow(Func<Task> act)
        {
            // Worked: failures for i from 0 to 99 are caught with a 50 ms pause; the 101st, at i =
            // 100, no longer matches the filter and reaches the test. Other exception types are
            // never retried.
            for (var i = 0; ; i++)
            {
                try
                {
                    await act();
                    return;
                }
                catch (Xunit.Sdk.XunitException) when (i < 100)
                {
                    await Task.Delay(50);
                }
            }
        }

        /// <summary>Taps the help button bound to that command, reads the help it opens and closes it.</summary>
        private static async Task Tooltip(string command, string text)
        {
            // The help button is found by the command it is bound to.
            AppSession.Tap(command);
            await Page<TooltipViewModel>();
            Assert.Equal(text, AppSession.Shown(nameof(TooltipViewModel.Text)));
            // The help closes with its own back command, and the wait confirms it is gone before
            // the caller goes on.
            await AppSession.TapAndWait(nameof(TooltipViewModel.BackBtnClickCommand));
            await AppSession.Until(() => AppSession.Screen<TooltipViewModel>() == null);
        }

        /// <summary>The view of the shown screen of that view model.</summary>
        private static View ViewOf<T>() => AppSession.Fragments.Last(f => (f as MvvmCross.Views.IMvxView)?.ViewModel is T).View;

        /// <summary>
        /// Sections.Shown gets a predicate that accepts any page, so this waits for whatever
        /// instance of T is shown.
        /// </summary>
        private static Task<T> Page<T>() where T : class => Sections.Shown<T>(page => true);

        /// <summary>Waits until it is done, declining the app-rating question that a submit may ask.</summary>
        private static Task Answer(Func<bool> done) => AppSession.Until(() =>
        {
            // Checked first on each poll, so done ends the wait before any dialog is touched.
            if (done())
            {
                return true;
            }
            // Every showing AppCompat dialog titled APP_FEEDBACK is declined with its negative
            // button; other dialogs are left open.
            foreach (var rating in AndroidHost.Dialogs.OfType<AndroidX.AppCompat.App.AlertDialog>().Where(d => d.IsShowing && d.Title == "APP_FEEDBACK"))
            {
                rating.GetButton((int)Android.Content.DialogButtonType.Negative).PerformClick();
            }
            // Returning false keeps Until polling.
            return false;
        });

        /// <summary>The claims tab, signed in with bank details in the profile (claims are paid to them).</summary>
        private static async Task<ClaimsSummaryViewModel> ClaimsTab()
        {
            // The callback sets bank, transit and account numbers, taking the first bank the
            // service lists.
            await AppSession.SignInAgainIfSignedOut(calls: async () =>
            {
                var profiles = Mvx.IoCProvider.Resolve<IUserProfileService>();
                var profile = await profiles.GetUserProfile();
                // The index throws if the service lists no bank.
                profile.BankId = (await profiles.GetAllBanks())[0].BankId;
                profile.TransitNumber = "12345";
                profile.AccountNumber = "1234567";
                await profiles.UpdateUserProfile(profile);
            });
            // Tab 3 of the Finances screen carries the claims summary.
            var summary = (await AppSession.Finances(3)).Claims;
            // RecentClaims is null until the summary has loaded.
            await AppSession.Until(() => summary.RecentClaims != null);
            return summary;
        }

        /// <summary>A new claim of that type and category, up to the page after the category.</summary>
        private static async Task<T> StartClaim<T>(ClaimTypes type, ClaimCategories category) where T : ClaimBaseViewModel
        {
            // Must be called on the claims tab, whose NewClaimCommand opens the type page.
            await AppSession.TapAndWait(nameof(ClaimsSummaryViewModel.NewClaimCommand));
            await Pick(type);
            await Next();
            await Pick(category);
            await Next();
            // T must be the page that follows the category; Page waits for it.
            return await Page<T>();
        }

        /// <summary>Taps the claim type once the page has loaded and listens to its buttons.</summary>
        internal static async Task<ClaimTypeViewModel> Pick(ClaimTypes type)
        {
            var page = await Loaded<ClaimTypeViewModel>();
            // TapChoiceUntil repeats the tap until the page both records the type and reports it
            // valid.
            await AppSession.TapChoiceUntil("Items.Buttons", type, () => page.SelectedItem.Equals(type) && page.IsValid);
            return page;
        }

        /// <summary>
        /// Taps the category once the page has read the move's profile and claims (before that a
        /// tap is not validated); the page then goes on or shows why it can't.
        /// </summary>
        internal static async Task<ClaimCategoryViewModel> Pick(ClaimCategories category)
        {
            var page = await Loaded<ClaimCategoryViewModel>();
            // The wait ends on either outcome: a valid choice, or a non-empty ErrorMessage.
            await AppSession.TapChoiceUntil("ClaimCategoryList.Buttons", category, () => page.IsValid || !string.IsNullOrEmpty(AppSession.Shown("ErrorMessage")));
            return page;
        }

        /// <summary>Taps the page's next button and waits for the next page.</summary>
        internal static async Task Next(string command = "NextCommand")
        {
            // The page shown before the tap is kept to detect the change by reference.
            var page = AppSession.Screen<ClaimBaseViewModel>();
            await AppSession.TapAndWait(command);
            // A new page view model, even of the same type, ends the wait.
            await AppSession.Until(() => AppSession.Screen<ClaimBaseViewModel>() != page);
        }

        /// <summary>The claim-flow page once it has read the move's profile and claims (its Next needs them).</summary>
        private static async Task<T> Loaded<T>() where T : ClaimBaseViewModel
        {
            var page = await Page<T>();
            // The 300 ms pause comes before the IsBusy check, so the check is made only after the
            // page has had time to begin its reads.
            await Task.Delay(300);
            await AppSession.Until(() => !page.IsBusy);
            return page;
        }

        /// <summary>The items that the shown lists bound to that member show (none while no list shows them).</summary>
        private static IEnumerable<object> Shown(string itemsSource) =>
            AppSession.Bindings().Where(b => b.Member == itemsSource && b.Target == "ItemsSource").Select(b => b.View).Distinct().SelectMany(l => AppSession.Items(l).Cast<object>()).ToList();
    }
}
