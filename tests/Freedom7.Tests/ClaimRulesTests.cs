using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using Newtonsoft.Json;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The claim form's rules that rest on what the server says of a stored claim (its saved mode
    /// of travel, the office's review), the claim flow's first pages of the claims whose own
    /// fields have their own views, and the claim expenses filter's lists.
    /// </summary>
    public class ClaimRulesTests
    {
        public ClaimRulesTests()
        {
            AppSession.SignIn().GetAwaiter().GetResult();
        }

        private static IClaimService Claims => Mvx.IoCProvider.Resolve<IClaimService>();

        private static int MoveId => AppSettings.CurrentMove.MoveId;

        /// <summary>
        /// A house hunting trip claim form with its dates, mode of travel and a meal expense.
        /// </summary>
        private static Task<ClaimModel> Stored(string modeOfTravel, bool submitted)
        {
            var claim = new ClaimModel
            {
                Name = "Trip",
                ExpenseCategoryId = 12,
                DynamicFields = new List<DynamicFieldValue>
                {
                    new DynamicFieldValue { FieldId = 201, FieldValue = "2025-03-03" },
                    new DynamicFieldValue { FieldId = 202, FieldValue = "2025-03-04" },
                    new DynamicFieldValue { FieldId = 203, FieldValue = modeOfTravel }
                },
                Expenses = new List<ClaimExpenseModel> { new ClaimExpenseModel { ExpenseSubTypeId = 1203, Amount = 40 } },
                MealAllowances = new List<ClaimMealAllowancesModel>()
            };
            return submitted ? Claims.CreateAndSubmitClaim(MoveId, claim) : Claims.CreateClaim(MoveId, claim);
        }

        /// <summary>
        /// The claim form of a stored claim, opened as the claim's detail screen opens it.
        /// </summary>
        private static async Task<ClaimEditViewModel> Edit(int claimId)
        {
            await Claims.GetClaim(MoveId, claimId);
            AppSettings.CurrentClaimId = claimId;
            var edit = ViewModelHost.Make<ClaimEditViewModel>();
            await edit.Initialize();
            return edit;
        }

        [Fact]
        public async Task ASavedModeOfTravelReopensSelectedWithItsMileage()
        {
            var edit = await Edit((await Stored("PMV", false)).ClaimId);

            var mode = edit.DynamicFieldsWrapper.Single(w => w.DynamicFieldInfo.FieldName == "ModeOfTravel");
            Assert.Equal("PMV", mode.DropDownValues.Selected?.Id);
            Assert.True(edit.ShowMileage);
            Assert.Contains(edit.Items, i => i.PType == ClaimEditViewModel.PropertyType.ClaimMileage);
        }

        [Fact]
        public async Task AnEndDateChangedOnAStoredClaimsFormPricesEachDayOfTheNewDates()
        {
            var edit = await Edit((await Stored("AIR", false)).ClaimId);

            edit.Items.Single(i => i.Wrapper?.DynamicFieldInfo.FieldName == "EndDate").Date = new DateTime(2025, 3, 6);

            await AppSession.Until(() => edit.ClaimDto.MealAllowances?.Count == 4);
        }

        [Fact]
        public async Task AReviewedClaimAcknowledgedOnItsFormIsReconciledAndTheFormCloses()
        {
            var claim = await Stored("AIR", true);
            using (var http = new HttpClient())
            {
                var response = await http.PostAsync($"{TestHost.ServerUrl}/_office/{MoveId}/claims/{claim.ClaimId}/assess", new StringContent("{\"status\":\"Reviewed\"}", System.Text.Encoding.UTF8, "application/json"));
                response.EnsureSuccessStatusCode();
            }
            var edit = await Edit(claim.ClaimId);
            var closed = false;
            EventHandler<NavigateEventArgs> handler = (s, e) => closed |= e.ViewModel == edit;
            var navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            navigator.DidClose += handler;
            try
            {
                await ((IMvxAsyncCommand)edit.AcknowledgeClaimCommand).ExecuteAsync();
            }
            finally
            {
                navigator.DidClose -= handler;
            }

            Assert.Equal(ClaimStatus.Reconciled, (await Claims.GetClaim(MoveId, claim.ClaimId)).Status);
            Assert.True(closed);
        }

        /// <summary>
        /// A new claim of the category from the claims tab: its first page is filled through its
        /// own views (the move timeline's dates and the storage question; the appraisal, the
        /// waiver and the origin address), with the form attached, and passes on. The draft's name
        /// carries the page's dates.
        /// </summary>
        [Theory]
        [InlineData(ClaimTypes.Travel, ClaimCategories.MoveToDestination, "TravellersViewModel", "03-03-2025 - 09-03-2025")]
        [InlineData(ClaimTypes.Other, ClaimCategories.RealEstateIncentive, "OtherExpenseViewModel", "03-03-2025 - 07-03-2025")]
        public void AClaimsFirstPageIsFilledThroughItsOwnViewsAndPassed(ClaimTypes type, ClaimCategories category, string next, string dates) => FinanceRulesTests.InANewClaim(type, category, async () =>
        {
            // Loaded once it has read the move's profile and the draft.
            var page = await Sections.Shown<LocationOfDependantEligibilityViewModel>(p => p.LocationOfDependant != null);
            if (page is MtdEligibilityViewModel)
            {
                var day = 3;
                foreach (var item in ((MtdEligibilityViewModel)page).MoveTimeline.MoveTimelineItems.Where(i => !i.IsTitleOnly))
                {
                    AppSession.Tap("Date.SetDateCommand", await Row("MoveTimeline.MoveTimelineItems", item));
                    Picked(new DateTime(2025, 3, day++));
                }
                AppSession.Tap("HgeInLts.YesSelectedCommand");
                AppSession.PickDate("LtsDates.SetStartDateCommand", new DateTime(2025, 3, 8));
                AppSession.PickDate("LtsDates.SetEndDateCommand", new DateTime(2025, 4, 8));
            }
            else
            {
                await Pick("OriginAddress.Countries", "CAN");
                await Pick("OriginAddress.Provinces", "NS");
                AppSession.Type("OriginAddress.PrincipalAddress", "5 Spring Garden Rd");
                AppSession.Type("OriginAddress.City", "Halifax");
                AppSession.Type("OriginAddress.PostalCode", "B3H 1A1");
                AppSession.PickDate("DateOfAppraisal.SetDateCommand", new DateTime(2025, 3, 3));
                AppSession.Type("AppraisedValue.StringAmount", "350000");
                AppSession.PickDate("DateWaiverSigned.SetDateCommand", new DateTime(2025, 3, 7));
                AppSession.Tap("ConfirmedCommand");
            }
            await FinanceRulesTests.AttachAForm(() => page.IsFormAttached);
            await AppSession.TapAndWait("ValidateThenNextCommand");

            await Sections.Shown<ClaimBaseViewModel>(p => p.GetType().Name == next);
            lock (TestHost.Store)
                Assert.EndsWith(dates, TestHost.Store.ForMove<ClaimListModel>(MoveId).Last(c => c.ExpenseCategoryId == (int)category).Name);
        });

        /// <summary>
        /// A trip's draft reopened at its pet boarding page, as the claims tab opens a draft: the pet
        /// type picked is the one the drop-down shows once the page has dropped its hint row.
        /// </summary>
        [Fact]
        public void APetTypePickedStaysShownWhenThePageDropsTheHintRow() => Sections.OnUiThread(async () =>
        {
            var restore = KeepTheProfile();
            var draft = await Claims.CreateClaimDraft(new ClaimDraft { MoveId = MoveId, UserFlowId = 11, ClaimCategory = 11, UserFlowStateJson = "{\"step\":\"DitPetBoarding\",\"details\":{\"onSite\":{},\"lodging\":{},\"petBoarding\":true}}" });
            try
            {
                await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(draft, true);
                var page = await Sections.Shown<PetBoardingViewModel>(p => p.PetTypes != null && !p.IsBusy);
                await Pick(nameof(page.PetTypes), "DOG");

                var types = (Spinner)AppSession.Bound(nameof(page.PetTypes), "ItemsSource");
                Assert.Equal("DOG", ((DictionaryItemStringModel)AppSession.Items(types).Cast<object>().ElementAt(types.SelectedItemPosition)).Id);
                await CloseFlow();
            }
            finally
            {
                await Claims.Delete(MoveId, draft.Id);
                restore();
            }
        });

        /// <summary>Puts the move's profile, which the claim flow's pages save to, back as it is now.</summary>
        private static Action KeepTheProfile()
        {
            var move = TestHost.Store.Moves.First(m => m.Move.MoveId == MoveId);
            var kept = JsonConvert.SerializeObject(move.Profile);
            return () => move.Profile = JsonConvert.DeserializeObject<MoveProfile>(kept);
        }

        /// <summary>Closes the claim flow from its page, confirming that the draft is kept.</summary>
        internal static async Task CloseFlow()
        {
            var flow = AndroidHost.CurrentActivity;
            AppSession.Tap(nameof(ClaimBaseViewModel.CloseModalCommand));
            await AppSession.Until(() => Sections.LastDialog()?.Message == "YOUR_CLAIM_NOT_SUBMITTED");
            Sections.Confirm();
            await AppSession.Until(() => flow.IsDestroyed);
        }

        /// <summary>Chooses the item of that id in the drop-down list bound to that member, once the list has it.</summary>
        private static async Task Pick(string itemsSource, string id)
        {
            bool Listed(object i) => ((DictionaryItemStringModel)i).Id == id;
            await AppSession.Until(() => AppSession.Items(AppSession.Bound(itemsSource, "ItemsSource")).Cast<object>().Any(Listed));
            AppSession.TapRow(itemsSource, Listed);
        }

        /// <summary>The row of the list bound to that member that shows the item, once the list has laid its rows out.</summary>
        private static async Task<View> Row(string itemsSource, object item)
        {
            await AppSession.Until(() => AppSession.Rows(AppSession.Bound(itemsSource, "ItemsSource")).Length > 0);
            return AppSession.Row(itemsSource, i => i == item);
        }

        /// <summary>Picks the date in the date picker that a tap on a row's date opened.</summary>
        private static void Picked(DateTime date)
        {
            var picker = AndroidHost.Dialogs.OfType<DatePickerDialog>().Last(d => d.IsShowing);
            picker.DatePicker.DateTime = date;
            picker.GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
        }

        [Theory]
        [InlineData("Lodging", FundingEnvelopeType.SharedCars)]
        [InlineData(null, null)]
        public async Task TheExpenseFilterListsAllFirstAndKeepsTheSavedChoices(string subtype, FundingEnvelopeType? funding)
        {
            var filter = ViewModelHost.Make<ClaimAllowancesExpensesFilterViewModel>();
            filter.Prepare(new ClaimAllowancesExpensesFilterParameter { ExpenseCategoryId = 12, SubtypeName = subtype, Funding = funding });

            await filter.Initialize();

            Assert.Equal(new[] { "CLAIMS_SUBTYPEFILTER_ALL", "Transportation", "Lodging", "Meals and incidentals" }, filter.Subtypes.Select(s => s.Title));
            Assert.Equal(subtype ?? "CLAIMS_SUBTYPEFILTER_ALL", filter.Subtypes.Selected.Title);
            Assert.Equal(new[] { "CLAIMS_SUBTYPEFILTER_ALL", "BusinessMissions", "CostCenterOrBudget", "PersonalDevelopment", "EmployeeWellBeing", "SharedCars" }, filter.Fundings.Select(s => s.Title));
            Assert.Equal(funding?.ToString() ?? "CLAIMS_SUBTYPEFILTER_ALL", filter.Fundings.Selected.Title);
        }
        /// <summary>
        /// A new claim taken back, page by page, from the page after its category to its type page:
        /// the category page keeps the draft at the step the type page starts a claim with.
        /// </summary>
        [Fact]
        public void AClaimTakenBackToItsTypePageIsKeptAtTheClaimTypeAndCategoryStep() => FinanceRulesTests.InANewClaim(ClaimTypes.Other, ClaimCategories.SundrySpecialized, async () =>
        {
            await Sections.Shown<SSOverviewViewModel>(p => !p.IsBusy);
            AndroidHost.PressBack();
            var category = await Sections.Shown<ClaimCategoryViewModel>(p => !p.IsBusy);
            await AppSession.Until(() => AppSession.Fragments.Last() is ClaimCategoryFragment);
            AndroidHost.PressBack();
            await Sections.Shown<ClaimTypeViewModel>(p => !p.IsBusy);
            await Sections.Until(() => Step(((Freedom7Server.ClaimRecord)TestHost.Store.ForMove<ClaimListModel>(MoveId).Last()).Draft) == "ClaimTypeAndCategory");

            // On again to the page after the category, which the flow is closed from.
            await AppSession.Until(() => AppSession.Fragments.Last() is ClaimTypeFragment);
            AppSession.Tap(nameof(ClaimBaseViewModel.NextCommand));
            var again = await Sections.Shown<ClaimCategoryViewModel>(p => p != category && !p.IsBusy);
            var sundry = AppSession.Items(AppSession.Bound("ClaimCategoryList.Buttons", "ItemsSource")).Cast<ButtonSelectModel<ClaimCategories>>().Single(b => b.Data == ClaimCategories.SundrySpecialized);
            await Sections.Until(() => sundry.IsSelected && again.IsValid || AppSession.Tap(nameof(sundry.ClickCommand), AppSession.Row("ClaimCategoryList.Buttons", b => b == sundry)) == null);
            AppSession.Tap(nameof(ClaimBaseViewModel.NextCommand));
            await Sections.Shown<SSOverviewViewModel>(p => !p.IsBusy);
        });

        /// <summary>
        /// Drafts reopened at an expense page and closed from it, as the claims tab opens them: the
        /// parking page keeps only the rows filled in (a row with just an amount is left out), the
        /// vehicle shipment page keeps its rows with the trailer shown.
        /// </summary>
        [Fact]
        public void ExpensePagesSaveTheirRowsAsTheyAsk() => Sections.OnUiThread(async () =>
        {
            var parking = await Claims.CreateClaimDraft(new ClaimDraft { MoveId = MoveId, UserFlowId = 11, ClaimCategory = 11, UserFlowStateJson = "{\"step\":\"DitParking\",\"details\":{\"toDestination\":\"rc\",\"onSite\":{},\"lodging\":{},\"fees\":{\"pa\":true}}}" });
            var shipment = await Claims.CreateClaimDraft(new ClaimDraft { MoveId = MoveId, UserFlowId = 9, ClaimCategory = 9, UserFlowStateJson = "{\"step\":\"vsv\",\"details\":{\"vehicleDocumentation\":{},\"vehicleShippingStorage\":{\"sv\":true}}}" });
            try
            {
                await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(parking, true);
                await Sections.Shown<ParkingExpenseViewModel>(p => p.Expenses.Any() && !p.IsBusy);
                AppSession.Type("ExpenseModel.ValidAmount.StringAmount", "12.50");
                await CloseFlow();
                Assert.DoesNotContain(Saved(await Claims.GetClaimDraft(MoveId, parking.Id)).expenses ?? new List<Galvifen.Freedom7.Web.Finance1Models.ExpenseDraft>(), e => e.type == Galvifen.Freedom7.Web.Finance1Models.ExpenseType.ParkingCost);

                await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(shipment, true);
                await Sections.Shown<ShipmentOfVehicleViewModel>(p => p.Expenses.Any() && !p.IsBusy);
                await CloseFlow();
                Assert.True(Assert.Single(Saved(await Claims.GetClaimDraft(MoveId, shipment.Id)).expenses, e => e.type == Galvifen.Freedom7.Web.Finance1Models.ExpenseType.VehicleDriver).showTrailer);
            }
            finally
            {
                await Claims.Delete(MoveId, parking.Id);
                await Claims.Delete(MoveId, shipment.Id);
            }
        });

        private static Galvifen.Freedom7.Web.Finance1Models.ClaimDraftUserFlowState Saved(ClaimDraft draft) => JsonConvert.DeserializeObject<Galvifen.Freedom7.Web.Finance1Models.ClaimDraftUserFlowState>(draft.UserFlowStateJson);

        private static string Step(ClaimDraft draft) => (string)Newtonsoft.Json.Linq.JObject.Parse(draft.UserFlowStateJson)["step"];
    }
}
