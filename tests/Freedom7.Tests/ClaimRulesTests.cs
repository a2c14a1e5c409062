using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross;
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
        public async Task TheAddExpenseListOffersTheCategorysExpensesNotOnTheClaim()
        {
            var claim = await Stored("AIR", false);
            var taxi = await Mvx.IoCProvider.Resolve<IExpenseService>().CreateExpense(MoveId, new ExpenseModel
            {
                Name = "Taxi", MerchantName = "Halifax Cabs", TransactionDate = new DateTimeOffset(2025, 3, 3, 0, 0, 0, TimeSpan.Zero),
                ExpenseCategoryId = 12, ExpenseSubTypeId = 1201, Amount = 40, ReceiptIsLost = true
            });
            AppSettings.CurrentClaimId = claim.ClaimId;
            var add = ViewModelHost.Make<ClaimAddExpenseViewModel>();

            await add.Initialize();

            Assert.Contains(add.Items, i => i.ExpenseId == taxi.ExpenseId);
            Assert.DoesNotContain(add.Items, i => claim.Expenses.Any(e => e.ExpenseId == i.ExpenseId));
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
            await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", "Reviewed");
            var edit = await Edit(claim.ClaimId);
            var closed = false;
            EventHandler<NavigateEventArgs> handler = (s, e) => closed |= e.ViewModel == edit;
            var navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            navigator.DidClose += handler;
            try
            {
                await edit.AcknowledgeClaimCommand.ExecuteAsync();
            }
            finally
            {
                navigator.DidClose -= handler;
            }

            Assert.Equal(ClaimStatus.Reconciled, (await Claims.GetClaim(MoveId, claim.ClaimId)).Status);
            Assert.True(closed);
        }

        /// <summary>
        /// A claim form whose load fails shows the server's error: a mode of travel list the server
        /// lacks stops the form's fields, and a category list it cannot give leaves the form
        /// without rows instead of failing to open.
        /// </summary>
        [Fact]
        public async Task AClaimFormWhoseLoadFailsShowsTheError()
        {
            var claimId = (await Stored("AIR", false)).ClaimId;
            var policy = Freedom7Server.Finance.Policy(TestHost.Store);
            var (modes, categories) = (TestHost.Store.Dictionaries["modesoftravel"], policy.Categories);
            try
            {
                Sections.InStore(() => TestHost.Store.Dictionaries.Remove("modesoftravel"));
                var failed = await Edit(claimId);
                failed.ViewDestroy();
                Assert.Contains("modesoftravel", failed.ServiceError.Value);

                await Claims.GetClaim(MoveId, claimId);
                Sections.InStore(() => policy.Categories = null);
                var edit = ViewModelHost.Make<ClaimEditViewModel>();
                await edit.Initialize();
                edit.ViewDestroy();
                Assert.False(string.IsNullOrEmpty(edit.ServiceError.Value));
            }
            finally
            {
                Sections.InStore(() => (TestHost.Store.Dictionaries["modesoftravel"], policy.Categories) = (modes, categories));
            }
        }

        /// <summary>
        /// A claim's mileage to the carrier by a car registered where the province list does not
        /// reach opens its commercial form, with no province chosen.
        /// </summary>
        [Fact]
        public async Task MileageByACarRegisteredOutsideTheProvinceListOpensItsCommercialForm()
        {
            var mileage = ViewModelHost.Make<ClaimEditMileageViewModel>();
            mileage.Prepare(new ClaimEditMileageTransferModel
            {
                ExpenseCategoryId = 12, ModeOfTravelId = "AIR", IsEditable = true,
                CommercialTravelAllowances = new ClaimCommercialTravelAllowances { TransportToCommercialCarrier = TransportToCommercialCarrierType.PMV, ProvinceOfVehicleRegistrationId = "NY" }
            });
            await mileage.Initialize();
            Assert.Contains(mileage.Items, i => i.PType == ClaimEditMileageViewModel.PropertyType.ComProvince);
            mileage.ViewDestroy();
        }

        /// <summary>
        /// An advance's category opens the office's comment once the office has not acknowledged
        /// the advance (JobsFinanceTests sees the member's own opened once it has approved it).
        /// </summary>
        [Fact]
        public void AnAdvanceCategoryOpensTheOfficesCommentOnceTheAdvanceIsNotAcknowledged() => Sections.OnUiThread(async () =>
        {
            var advance = await AppSession.SubmittedAdvance(MoveId, 50);
            await AppSession.Office(MoveId, $"advances/{advance}", "NotAcknowledged", ",\"categories\":[{\"expenseCategoryId\":3,\"approvedComments\":\"Send the signed offer first.\"}]");

            await AppSession.Finances(1);
            await AppSession.TapRowOnceShown("Advances", row => ((AdvanceListModelWrapper)row).Item.AdvanceId == advance, AppSession.FinancesTab(1));
            var details = await Sections.Shown<AdvanceDetailsViewModel>(d => d.DataLoaded);
            // Its category row's comment button.
            Assert.Equal(ViewStates.Visible, AppSession.Bound(nameof(AdvanceCategoryReadonlyModelWrapper.ShowCommentCommand), "Click").Visibility);
            AppSession.Tap(nameof(AdvanceCategoryReadonlyModelWrapper.ShowCommentCommand));
            Assert.Equal("Send the signed offer first.", (await Sections.Shown<AdvanceShowCommentViewModel>(s => true)).Comment);
        });

        /// <summary>The claims tab's full list, opened from the menu, once it shows the claim; it tells whether a row shows a claim.</summary>
        private static async Task<Func<object, bool>> ClaimList(int claimId)
        {
            await AppSession.Finances(3);
            await AppSession.TapAndWait(nameof(ClaimsSummaryViewModel.ViewAllCommand), AppSession.FinancesTab(3));
            Func<object, bool> listed = row => ((ClaimItemWrapper)row).Item.ClaimId == claimId;
            await Sections.Until(() => AppSession.Screen<ClaimListViewModel>() != null && AppSession.Items(AppSession.Bound("Claims", "ItemsSource")).Cast<object>().Any(listed)
                && AppSession.Rows(AppSession.Bound("Claims", "ItemsSource")).Length > 0);
            return listed;
        }

        /// <summary>
        /// An expense of a claim the office has returned is edited again on its form, where its
        /// category (the claim's) can't be changed.
        /// </summary>
        [Fact]
        public void AnExpenseOfAReturnedClaimKeepsItsCategoryOnItsForm() => Sections.OnUiThread(async () =>
        {
            var claim = await Stored("AIR", true);
            await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", "Returned");

            AppSession.TapRow("Claims", await ClaimList(claim.ClaimId));
            bool Expenses(ClaimDetailViewModel.Item i) => i.PType == ClaimDetailViewModel.PropertyType.Expense && i.ItemType == ItemType.Select;
            var detail = await Sections.Shown<ClaimDetailViewModel>(d => d.Items?.Any(Expenses) == true);
            await AppSession.TapRowOnceShown("Items", i => i == detail.Items.First(Expenses));
            var expenses = await Sections.Shown<ClaimDetailExpensesViewModel>(e => e.ExpenseList?.Any() == true);
            AppSession.Tap("ShowExpenseCommand", await AppSession.Row("ExpenseList", e => e == expenses.ExpenseList.Single()));
            await Sections.Shown<ExpenseDetailViewModel>(e => e.DataLoaded && AndroidHost.CurrentActivity.OptionsMenu?.FindItem(Resource.Id.menu_edit) != null);
            AppSession.Tap(Resource.Id.menu_edit);

            await Sections.Shown<ExpenseEditViewModel>(e => e.ExpenseOpenMode == ExpenseOpenMode.Edit);
            await Sections.Until(() => !AppSession.ViewById<Spinner>(Resource.Id.CategoryTextViewSpinner).Enabled);
        });

        /// <summary>
        /// A claim the office partly approved opens from the claims list with the office's review:
        /// reviewed, the amount asked and the amount found eligible, and the acknowledge button.
        /// </summary>
        [Fact]
        public void AClaimTheOfficePartlyApprovedShowsItsReviewOnItsDetail() => Sections.OnUiThread(async () =>
        {
            var claim = await Stored("AIR", true);
            await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", "PartiallyApproved", $",\"expenses\":[{{\"expenseId\":{claim.Expenses.Single().ExpenseId},\"eligibleAmount\":30}}]");

            AppSession.TapRow("Claims", await ClaimList(claim.ClaimId));
            await Sections.Shown<ClaimDetailViewModel>(d => d.ExpenseStatusGroupItems.Any());
            Assert.Equal("CLAIMS_REVIEWEDST", AppSession.Shown("StatusLabel"));
            Assert.Equal(("$40.00", "$30.00"), (AppSession.Shown("TotalRequestedAmount"), AppSession.Shown("TotalEligibleAmount")));
            Assert.Equal(ViewStates.Visible, AppSession.Bound("AcknowledgeClaimCommand", "Click").Visibility);
        });

        /// <summary>
        /// The claims list offers to delete a claim until the office has paid it: a reconciled
        /// claim keeps its delete button, a paid one has none.
        /// </summary>
        [Fact]
        public void AClaimThatTheOfficePaidCanNoLongerBeDeletedFromTheList() => Sections.OnUiThread(async () =>
        {
            async Task<int> Reconciled()
            {
                var claim = await Stored("AIR", true);
                await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", "Reviewed");
                Assert.True(await Claims.AcknowledgeClaim(MoveId, claim.ClaimId));
                return claim.ClaimId;
            }
            var reconciled = await Reconciled();
            var paid = await Reconciled();
            await AppSession.Office(MoveId, $"claims/{paid}", "Paid");

            Assert.Equal(ViewStates.Gone, AppSession.Bound("DeleteClaimCommand", "Click", await AppSession.Row("Claims", await ClaimList(paid))).Visibility);
            Assert.Equal(ViewStates.Visible, AppSession.Bound("DeleteClaimCommand", "Click", await AppSession.Row("Claims", c => ((ClaimItemWrapper)c).Item.ClaimId == reconciled)).Visibility);
        });

        /// <summary>
        /// A movement grant claimed already stops a new one on the claim type page, unless the
        /// office found that claim unsuccessful: a rejected one still stops it.
        /// </summary>
        [Fact]
        public void AMovementGrantFoundUnsuccessfulCanBeClaimedAgainButNotARejectedOne() => Sections.OnUiThread(async () =>
        {
            async Task<int> Decided(string status)
            {
                var claim = await Claims.CreateAndSubmitClaim(MoveId, new ClaimModel
                {
                    Name = "Grant", ExpenseCategoryId = 23, DynamicFields = new List<DynamicFieldValue>(), MealAllowances = new List<ClaimMealAllowancesModel>(),
                    Expenses = new List<ClaimExpenseModel> { new ClaimExpenseModel { ExpenseSubTypeId = 2301, Amount = 650 } }
                });
                await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", status);
                return claim.ClaimId;
            }
            await Decided("Unsuccessful");
            Assert.Equal("", await ClaimTypeMessage(ClaimTypes.MovementGrant));
            var rejected = await Decided("Rejected");
            try
            {
                Assert.Equal("ELIGIBILITY_RULE_MG_EXIST", await ClaimTypeMessage(ClaimTypes.MovementGrant));
            }
            finally
            {
                await Claims.Delete(MoveId, rejected);
            }
        });

        /// <summary>
        /// The message of a new claim's type page once that type is chosen (the page has read the
        /// move's claims by then); the flow is closed again.
        /// </summary>
        private static async Task<string> ClaimTypeMessage(ClaimTypes type)
        {
            await AppSession.Finances(3);
            await AppSession.TapAndWait(nameof(ClaimsSummaryViewModel.NewClaimCommand), AppSession.FinancesTab(3));
            var page = await Sections.Shown<ClaimTypeViewModel>(p => true);
            await Sections.Until(() => AppSession.Rows(AppSession.Bound("Items.Buttons", "ItemsSource")).Length > 0);
            // The page validates a choice once it has read the move's claims, as it does on each
            // appearance (a refresh under way is let finish first).
            await Sections.Until(() => page.RefreshCommand.CanExecute(null));
            await page.RefreshCommand.ExecuteAsync();
            await AppSession.TapChoice("Items.Buttons", type);
            await Sections.Until(() => Equals(page.SelectedItem, type));
            await AppSession.Settle();
            var message = AppSession.Shown(nameof(page.ErrorMessage));
            await CloseFlow();
            return message;
        }

        /// <summary>
        /// A receipt of an expense that the office approved, opened as the receipts list opens a
        /// receipt (the list itself shows only receipts that nothing holds): its menu offers no
        /// delete.
        /// </summary>
        [Fact]
        public void AReceiptTheOfficeAcceptedOffersNoDelete() => Sections.OnUiThread(async () =>
        {
            var receipts = Mvx.IoCProvider.Resolve<IReceiptService>();
            var receiptId = (await receipts.UploadReceipt(MoveId, "single", new[] { new ReceiptPageModel { FileName = "taxi-fare.png", RawData = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1 } } })).Max(r => r.ReceiptId);
            var claim = await Stored("AIR", false);
            await Mvx.IoCProvider.Resolve<IExpenseService>().CreateExpense(MoveId, new ExpenseModel
            {
                ClaimId = claim.ClaimId, Name = "Taxi", MerchantName = "Halifax Cabs", TransactionDate = new DateTimeOffset(2025, 3, 3, 0, 0, 0, TimeSpan.Zero),
                ExpenseCategoryId = 12, ExpenseSubTypeId = 1201, Amount = 40, ReceiptId = receiptId
            });
            await Claims.SubmitSpecificClaim(MoveId, await Claims.GetClaim(MoveId, claim.ClaimId));
            await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", "Approved");

            await AppSession.Finances(2);
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceiptDetailsViewModel, ReceiptModel>(await receipts.Get(MoveId, receiptId));
            await Sections.Until(() => AppSession.Screen<ReceiptDetailsViewModel>()?.ReceiptsViewModels?.Count == 1 && !AppSession.Screen<ReceiptDetailsViewModel>().IsLoading && AndroidHost.CurrentActivity.OptionsMenu?.FindItem(Resource.Id.action_download) != null);
            Assert.Null(AndroidHost.CurrentActivity.OptionsMenu.FindItem(Resource.Id.action_delete));
        });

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
                    await AppSession.PickDate("Date.SetDateCommand", new DateTime(2025, 3, day++), await AppSession.Row("MoveTimeline.MoveTimelineItems", i => i == item));
                }
                AppSession.Tap("HgeInLts.YesSelectedCommand");
                await AppSession.PickDate("LtsDates.SetStartDateCommand", new DateTime(2025, 3, 8));
                await AppSession.PickDate("LtsDates.SetEndDateCommand", new DateTime(2025, 4, 8));
            }
            else
            {
                await Pick("OriginAddress.Countries", "CAN");
                await Pick("OriginAddress.Provinces", "NS");
                AppSession.Type("OriginAddress.PrincipalAddress", "5 Spring Garden Rd");
                AppSession.Type("OriginAddress.City", "Halifax");
                AppSession.Type("OriginAddress.PostalCode", "B3H 1A1");
                await AppSession.PickDate("DateOfAppraisal.SetDateCommand", new DateTime(2025, 3, 3));
                AppSession.Type("AppraisedValue.StringAmount", "350000");
                await AppSession.PickDate("DateWaiverSigned.SetDateCommand", new DateTime(2025, 3, 7));
                AppSession.Tap("ConfirmedCommand");
            }
            await FinanceRulesTests.AttachAForm(() => page.IsFormAttached);
            await AppSession.TapAndWait("ValidateThenNextCommand");

            await Sections.Shown<ClaimBaseViewModel>(p => p.GetType().Name == next);
            lock (TestHost.Store)
                Assert.EndsWith(dates, TestHost.Store.ForMove<ClaimListModel>(MoveId).Last(c => c.ExpenseCategoryId == (int)category).Name);
            // The packing days run from the pack date, the timeline's first, to leaving.
            if (page is MtdEligibilityViewModel)
                Assert.Equal(new DateTime(2025, 3, 3), page.TravelDraftState.PackingStart?.Date);
        });

        /// <summary>
        /// A trip's draft reopened at its pet boarding page, as the claims tab opens a draft: the pet
        /// type picked is the one the drop-down shows once the page has dropped its hint row.
        /// </summary>
        [Fact]
        public void APetTypePickedStaysShownWhenThePageDropsTheHintRow() => InADraft(11, "{\"step\":\"DitPetBoarding\",\"details\":{\"onSite\":{},\"lodging\":{},\"petBoarding\":true}}", async () =>
        {
            var page = await Sections.Shown<PetBoardingViewModel>(p => p.PetTypes != null && !p.IsBusy);
            await Pick(nameof(page.PetTypes), "DOG");

            var types = (Spinner)AppSession.Bound(nameof(page.PetTypes), "ItemsSource");
            Assert.Equal("DOG", ((DictionaryItemStringModel)AppSession.Items(types).Cast<object>().ElementAt(types.SelectedItemPosition)).Id);
        });

        /// <summary>
        /// Drafts reopened at pages that read the move's profile and lists, as the claims tab opens
        /// them: the personal vehicle page opens on the profile's vehicle that has a type but no
        /// province yet and asks for the province; the pet shipment page that cannot read its pet
        /// types reports the error.
        /// </summary>
        [Fact]
        public void PagesOpenOnAProfileOrListTheyCannotFullyUse() => Sections.OnUiThread(async () =>
        {
            var restore = KeepTheProfile();
            var petTypes = TestHost.Store.Dictionaries["pettypes"];
            var pmv = await Claims.CreateClaimDraft(new ClaimDraft { MoveId = MoveId, UserFlowId = 28, ClaimCategory = 28, UserFlowStateJson = "{\"step\":\"MTD_PMV_TO_DEST\",\"details\":{\"toDestination\":\"Home\",\"onSite\":{},\"lodging\":{}}}" });
            var pets = await Claims.CreateClaimDraft(new ClaimDraft { MoveId = MoveId, UserFlowId = 28, ClaimCategory = 28, UserFlowStateJson = "{\"step\":\"UF_TS_PET_PPSVQ_EXP\",\"details\":{\"toDestination\":\"Home\",\"onSite\":{},\"lodging\":{},\"petServices\":{\"sh\":true}}}" });
            try
            {
                Sections.InStore(() => Freedom7Server.MoveProfiles.Complete(TestHost.Store.Moves.First(m => m.Move.MoveId == MoveId)).Miscellaneous.Vehicles = new List<VehicleInfo> { new VehicleInfo { VehicleTypeId = "PERSON" } });
                await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(pmv, true);
                var page = await Sections.Shown<PmvToDestExpenseViewModel>(p => p.Provinces != null && !p.IsBusy);
                await AppSession.TapAndWait(nameof(page.ValidateThenNextCommand));
                Assert.Equal("MOVEPROFILE_PROVINCEREQUIRED", AppSession.Shown(nameof(page.ProvincesErrorMessage)));
                await CloseFlow();

                Sections.InStore(() => TestHost.Store.Dictionaries.Remove("pettypes"));
                await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(pets, true);
                Assert.Contains("pettypes", (await Sections.Shown<PetShipmentViewModel>(p => p.ServiceError.Value != null)).ServiceError.Value);
                await CloseFlow();
            }
            finally
            {
                Sections.InStore(() => TestHost.Store.Dictionaries["pettypes"] = petTypes);
                await Claims.Delete(MoveId, pmv.Id);
                await Claims.Delete(MoveId, pets.Id);
                restore();
            }
        });

        /// <summary>
        /// A foreign costs draft reopened at its medical exam page: its family rows keep their dates
        /// of birth when the page reads the profile again; a dependant added there whose TIN the
        /// server refuses leaves the form open with the server's message, and once the TIN is put
        /// right the dependant is saved once.
        /// </summary>
        [Fact]
        public void TheMedicalExamPageKeepsTheFamilysBirthDatesAndARefusedDependantKeepsItsForm() => InADraft(2, "{\"step\":\"Exam\",\"details\":{\"fcCategories\":{\"med\":true},\"medExpenses\":{\"mei\":true}}}", async () =>
        {
            var page = await Sections.Shown<MedicalExamViewModel>(p => p.Dependents.Count == 3 && !p.IsBusy);
            await Sections.Until(() => page.RefreshCommand.CanExecute(null));
            await page.RefreshCommand.ExecuteAsync();
            Assert.Equal(new[] { new DateTime(2015, 5, 20), new DateTime(2019, 11, 2), new DateTime(1987, 9, 14) }, page.Dependents.Select(d => d.Model.DateOfBirth.Date));

            AppSession.Tap(nameof(page.AddDependantCommand));
            var form = await Sections.Shown<DependentInformationViewModel>(f => f.RelationToMemberBinaryOptionModel.FirstKey == "CHIDEP");
            AppSession.Type(nameof(form.FirstName), "Liam");
            AppSession.Type(nameof(form.LastName), "Tremblay");
            await AppSession.PickDate(nameof(form.SetDateOfBirthCommand), new DateTime(2021, 4, 5));
            AppSession.Tap("MaleOrFemaleBinaryOptionModel.FirstOptionSelectedCommand");
            AppSession.Tap("RelationToMemberBinaryOptionModel.FirstOptionSelectedCommand");
            AppSession.Tap("RelocateWithDep.YesSelectedCommand");
            AppSession.Type(nameof(form.TIN), "555 333 444 555 333 444 555 333 444 555 333 444 555");
            await AppSession.TapAndWait(nameof(form.OkCommand));
            Assert.Equal(("The dependant's TIN must be at most 50 characters.", form), (form.ServiceError.Value, AppSession.Screen<DependentInformationViewModel>()));

            AppSession.Type(nameof(form.TIN), "555333444");
            await AppSession.TapAndWait(nameof(form.OkCommand));
            await Sections.Until(() => AppSession.Screen<DependentInformationViewModel>() == null);
            lock (TestHost.Store)
                Assert.Single(TestHost.Store.Moves.First(m => m.Move.MoveId == MoveId).Profile.FamilyDetails.Dependents, d => d.Person.FirstName == "Liam");
        });

        /// <summary>
        /// A house hunting trip draft reopened at its travellers page: the spouse's form opened from
        /// the page's row shows the spouse's TIN, and saving the form keeps it in the profile.
        /// </summary>
        [Fact]
        public void TheSpousesFormFromTheTravellersPageKeepsTheSpousesTin() => InADraft(12, "{\"step\":\"HHT_Travelers\",\"details\":{\"onSite\":{},\"lodging\":{}}}", async () =>
        {
            var page = await Sections.Shown<TravellersViewModel>(p => p.Dependents.Any(d => d.Model.Type == 2) && !p.IsBusy);
            AppSession.Tap(nameof(DependentViewModel.EditProfileCommand), await AppSession.Row(nameof(page.Dependents), d => ((DependentViewModel)d).Model.Type == 2));
            var form = await Sections.Shown<SpouseInformationViewModel>(f => f.MaleOrFemaleBinaryOptionModel != null);
            Assert.Equal("987654321", AppSession.Shown(nameof(form.TIN)));

            await AppSession.TapAndWait(nameof(form.OkCommand));
            await Sections.Until(() => AppSession.Screen<SpouseInformationViewModel>() == null);
            lock (TestHost.Store)
                Assert.Equal("987654321", TestHost.Store.Moves.First(m => m.Move.MoveId == MoveId).Profile.FamilyDetails.Spouse.TIN);
        });

        /// <summary>
        /// Opens a draft of this flow at the step its state names, as the claims tab opens a draft, for the move's profile
        /// changed as given, runs the test on its page and closes the flow; the draft and the profile are put back afterwards.
        /// </summary>
        internal static void InADraft(int flow, string stateJson, Func<Task> test, Action<MoveProfile> change = null) => Sections.OnUiThread(async () =>
        {
            var restore = KeepTheProfile();
            Sections.InStore(() => change?.Invoke(TestHost.Store.Moves.First(m => m.Move.MoveId == MoveId).Profile));
            var draft = await Claims.CreateClaimDraft(new ClaimDraft { MoveId = MoveId, UserFlowId = flow, ClaimCategory = flow, UserFlowStateJson = stateJson });
            try
            {
                await Mvx.IoCProvider.Resolve<IPageNodeManager>().LoadDraft(draft, true);
                await test();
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

        /// <summary>Closes the claim flow from its loaded page, confirming (past its type and category pages) that the draft is kept.</summary>
        internal static async Task CloseFlow()
        {
            var page = AppSession.Screen<ClaimBaseViewModel>();
            var flow = AndroidHost.CurrentActivity;
            await Task.Delay(300);
            await AppSession.Until(() => !page.IsBusy);
            AppSession.Tap(nameof(page.CloseModalCommand));
            if (!(page is ClaimTypeViewModel || page is ClaimCategoryViewModel))
            {
                await AppSession.Confirm("YOUR_CLAIM_NOT_SUBMITTED");
            }
            // Closed once the activity below has started again.
            await AppSession.Until(() => flow.IsDestroyed);
        }

        /// <summary>Chooses the item of that id in the drop-down list bound to that member, once the list has it.</summary>
        private static async Task Pick(string itemsSource, string id)
        {
            bool Listed(object i) => ((DictionaryItemStringModel)i).Id == id;
            await AppSession.Until(() => AppSession.Items(AppSession.Bound(itemsSource, "ItemsSource")).Cast<object>().Any(Listed));
            AppSession.TapRow(itemsSource, Listed);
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
            await AppSession.TapChoiceUntil("ClaimCategoryList.Buttons", sundry.Data, () => sundry.IsSelected && again.IsValid);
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
