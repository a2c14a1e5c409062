using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The final statement's rules: it is submitted only after the user authenticates again, and demo mode shows fixed
    /// figures; an advance category the server refuses shows its field errors; a claim-flow page's own fields are
    /// filled in its views. Each test takes back what it changed.
    /// </summary>
    public class FinanceRulesTests
    {
        private const int MoveId = 1001;

        [Fact]
        public async Task TheFinalStatementIsSubmittedOnlyOnceTheUserAuthenticatesAgain()
        {
            await AppSession.SignIn();
            // The office has decided every claim and advance, so the statement can be certified.
            foreach (var claim in AppSession.Store<ClaimListModel>(MoveId).Where(c => c.Status == ClaimStatus.Submitted))
                await AppSession.Office(MoveId, $"claims/{claim.ClaimId}", "Rejected");
            foreach (var advance in AppSession.Store<AdvanceListModel>(MoveId).Where(a => a.Status == AdvanceStatus.Submitted))
                await AppSession.Office(MoveId, $"advances/{advance.AdvanceId}", "Rejected");
            var statement = await FinalStatement();
            Assert.True(statement.IsEditable);
            AppSession.Check(nameof(statement.SwitchToggledOnDroid), true);
            try
            {
                // The device has no finger enrolled: the user is told, and nothing is submitted.
                AppSession.Tap(nameof(statement.AgreeBtnCommandDroid));
                await AppSession.Confirm("RECON_CONSENT_TITLE");
                await AppSession.Dialog("REAUTHENTICATION_ERROR");
                Assert.Null(AppSession.Screen<FSASubmissionViewModel>());

                CrossFingerprint.Enrol();
                AppSession.Tap(nameof(statement.AgreeBtnCommandDroid));
                await AppSession.Confirm("RECON_CONSENT_TITLE");
                await AppSession.Until(() => CrossFingerprint.Prompt != null);
                Assert.Contains("FSA_RE_AUTH_PRIMARY_CONTACT 613-555-0142\n FSA_RE_AUTH_SECONDARY_CONTACT 613-555-0199\nFSA_RE_AUTH_EMAIL_ADDRESS transferee@example.com", CrossFingerprint.Prompt);
                Assert.True(CrossFingerprint.Touch());
                await AppSession.Until(() => AppSession.Screen<FSASubmissionViewModel>()?.ReportText != null);
                Assert.Contains("Certified", AppSession.Screen<FSASubmissionViewModel>().ReportText);
                Assert.NotNull(Move().Finance.ReconConsentDate);
            }
            finally
            {
                CrossFingerprint.Remove();
                lock (TestHost.Store)
                    Move().Finance.ReconConsentDate = null;
            }
        }

        [Fact]
        public async Task InDemoModeTheFinalStatementShowsTheDemoFigures()
        {
            await AppSession.SignIn();
            AppSettings.IsDemoMode = true;
            try
            {
                var statement = await FinalStatement();
                Assert.Equal((345.78M.ToString("C2"), 0M.ToString("C2"), 100M.ToString("C2"), 245.78M.ToString("C2"), "FSA_DEMO_DEFAULT_CERTIFICATION"),
                    (statement.StepTwoAmount, statement.StepThreeAmount, statement.MemberClaimAmount, statement.TPSPClaimAmount, statement.FSACertificationText));
            }
            finally
            {
                AppSettings.IsDemoMode = false;
            }
        }

        [Fact]
        public async Task AnAdvanceCategoryWithNoValuesIsRefusedWithItsOtherFieldErrorsButNotTheAmount()
        {
            await AppSession.SignIn();
            // Saved with no category page opened: no amount, and no value for the reason it needs.
            var service = Mvx.IoCProvider.Resolve<IAdvanceService>();
            var advance = await service.CreateAdvance(MoveId, new AdvanceModel { Categories = new List<AdvanceExpenseCategoryModel> { new AdvanceExpenseCategoryModel { ExpenseCategoryId = 7 } } });
            try
            {
                var list = (await AppSession.Finances(1)).Advances;
                await AppSession.Until(() => list.Advances?.Any(a => a.Item.AdvanceId == advance.AdvanceId) == true);
                await list.ItemClickCommand.ExecuteAsync(list.Advances.Single(a => a.Item.AdvanceId == advance.AdvanceId));
                await AppSession.Until(() => AppSession.Screen<AdvanceDetailsViewModel>()?.DataLoaded == true);
                await AppSession.Screen<AdvanceDetailsViewModel>().SubmitCommand.ExecuteAsync();

                (await AppSession.Dialog("Give the reason for the advance.")).GetButton((int)Android.Content.DialogButtonType.Negative).PerformClick();
                Assert.Equal(AdvanceStatus.Draft, AppSession.Store<AdvanceListModel>(MoveId).Single(a => a.AdvanceId == advance.AdvanceId).Status);
            }
            finally
            {
                await service.DeleteAdvance(MoveId, advance.AdvanceId);
            }
        }

        /// <summary>
        /// A home-sale return trip is started from the claims tab; its eligibility page is filled in its views (the
        /// trip's dates, the sale's dates and amounts, the signed report chosen on the device) and goes on to the
        /// travellers. The move profile keeps the sale's figures.
        /// </summary>
        [Fact]
        public void TheHomeSaleEligibilityPageIsFilledInItsViewsAndGoesOn() => InANewClaim(ClaimTypes.ReturnTrips, ClaimCategories.ReturnTripFinalizeSale, async () =>
        {
            var page = AppSession.Screen<RtfsEligibilityViewModel>();
            // The page shows the move once it has read the profile (and the draft) into its fields.
            await AppSession.Until(() => !string.IsNullOrEmpty(AppSession.Shown(nameof(page.DestinationLocation))));
            var day = new DateTime(2025, 3, 3);
            foreach (var date in new[] { "TravelDates.SetStartDateCommand", "TravelDates.SetEndDateCommand", "ListingAgreementDate.SetDateCommand", "ClosingDate.SetDateCommand", "PossessionDate.SetDateCommand" })
                await AppSession.PickDate(date, day = day.AddDays(1));
            AppSession.Type("ListPrice.StringAmount", "325000");
            AppSession.Type("AppraisedValue.StringAmount", "310000");
            await AttachAForm(() => page.IsFormAttached);

            await AppSession.TapAndWait(nameof(page.ValidateThenNextCommand));
            await AppSession.Until(() => AppSession.Screen<TravellersViewModel>() != null);
            var sale = Move().Profile.MoveDetails.HomeOwnerInfo;
            Assert.Equal<(decimal?, decimal?, DateTime?)>((325000m, 310000m, new DateTime(2025, 3, 6)), (sale.ListPrice, sale.AppraisedValue, sale.ListingEffectiveDate?.Date));
        });

        /// <summary>
        /// A trip claim started from the claims tab and taken back from its eligibility page with the trip's dates left
        /// empty keeps no dates: the draft keeps the claim's own name.
        /// </summary>
        [Theory]
        [InlineData(ClaimTypes.ReturnTrips, ClaimCategories.ReturnTripAssist)]
        [InlineData(ClaimTypes.ReturnTrips, ClaimCategories.ReturnTripFinalizeSale)]
        [InlineData(ClaimTypes.ReturnTrips, ClaimCategories.ReturnTripLongTermStorage)]
        [InlineData(ClaimTypes.Travel, ClaimCategories.SpousalEmploymentTrip)]
        [InlineData(ClaimTypes.Travel, ClaimCategories.UnaccompaniedTravel)]
        public void ATripTakenBackWithoutItsDatesKeepsNone(ClaimTypes type, ClaimCategories category) => InANewClaim(type, category, async () =>
        {
            var page = await Sections.Shown<BaseTravelEligibilityViewModel>(p => !p.IsBusy);
            await Sections.Until(() => page.RefreshCommand.CanExecute(null));
            await AppSession.TapAndWait(nameof(page.BackCommand));
            await Sections.Shown<ClaimCategoryViewModel>(p => !p.IsBusy);
            var draft = (Freedom7Server.ClaimRecord)AppSession.Store<ClaimListModel>(MoveId).Last();
            Assert.Equal((page.TravelDraftState.LongName, null), (draft.Name, JsonConvert.DeserializeObject<Galvifen.Freedom7.Web.Finance1Models.ClaimDraftUserFlowState>(draft.Draft.UserFlowStateJson).details.start));
        });

        /// <summary>
        /// A temporary dual residence claim is started from the claims tab; its eligibility page is filled in its views
        /// (the sale's and the move's dates, the appraised value, the origin address, the form) and goes on to the
        /// overview. The draft keeps them.
        /// </summary>
        [Fact]
        public void TheDualResidenceEligibilityPageIsFilledInItsViewsAndGoesOn() => InANewClaim(ClaimTypes.HomeExpenses, ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance, async () =>
        {
            var page = AppSession.Screen<TDRAEligibilityViewModel>();
            // The origin address offers the countries once the page has read the profile.
            await AppSession.Until(() => AppSession.Items(AppSession.Bound("OriginAddress.Countries", "ItemsSource")).Cast<object>().Any());
            var day = new DateTime(2025, 3, 3);
            foreach (var date in new[] { "ListingDate", "AppraisalDate", "PackDate", "LoadDate", "CleanDate", "PossessionDate" })
                await AppSession.PickDate(date + ".SetDateCommand", day = day.AddDays(1));
            AppSession.Type("AppraisedValue.StringAmount", "310000");
            AppSession.TapRow("OriginAddress.Countries", c => ((DictionaryItemStringModel)c).Id == "CAN");
            // The country's provinces are loaded and the first one chosen.
            await AppSession.Until(() => page.OriginAddress.SelectedProvince != null);
            AppSession.Type("OriginAddress.PrincipalAddress", "12 Elm Street");
            AppSession.Type("OriginAddress.City", "Ottawa");
            AppSession.Type("OriginAddress.PostalCode", "K1A 0B1");
            await AttachAForm(() => page.IsFormAttached);

            var sent = TestHost.Sent.Count;
            await AppSession.TapAndWait(nameof(page.ValidateThenNextCommand));
            await AppSession.Until(() => AppSession.Screen<TDRAOverviewViewModel>() != null);
            // The page saves the profile twice, the second save once the first has ended.
            Assert.Equal("+-+-", string.Concat(TestHost.Sent.Skip(sent).Where(r => r.Substring(1).StartsWith("PUT ") && r.EndsWith("/profile")).Select(r => r[0])));
            var draft = JsonConvert.DeserializeObject<Galvifen.Freedom7.Web.Finance1Models.ClaimDraftUserFlowState>(((Freedom7Server.ClaimRecord)AppSession.Store<ClaimListModel>(MoveId).Last()).Draft.UserFlowStateJson).details;
            Assert.Equal(("12 Elm Street", "CAN", 310000m, new DateTime(2025, 3, 9), 1), (draft.originAddress.Address, draft.originAddress.CountryId, draft.appraisalValue, draft.possessionDate?.Date, draft.tdraForms.Count));
        });

        /// <summary>
        /// A temporary dual residence draft reopened at its eligibility page, its addresses in a country whose provinces
        /// the app has not read yet (the dependants in a third location): each address shows the draft's province.
        /// </summary>
        [Fact]
        public void ADualResidenceDraftReopensOnItsAddressesProvinces() => SectionRulesTests.WithUsaProvinces(() =>
            SectionRulesTests.InADraft<TDRAEligibilityViewModel>(7, "TDRAEligibility", true, "{\"originAddress\":{\"CountryId\":\"USA\",\"ProvinceId\":\"NY\"},\"depHgeAddress\":{\"Address\":\"3 Main Street\",\"CountryId\":\"USA\",\"ProvinceId\":\"NY\"}}",
                page => (page.OriginAddress?.SelectedProvince?.Id, page.LocationOfDependant?.SelectedProvince?.Id), ("NY", "NY")));

        /// <summary>
        /// A profile that has not said whether the dependants are in a third location gives the dual residence page's
        /// origin its residence: the country and, from that country's list, the province.
        /// </summary>
        [Fact]
        public void TheDualResidenceOriginShowsTheProfilesProvinceWhenTheThirdLocationIsUnsaid() => SectionRulesTests.InADraft<TDRAEligibilityViewModel>(7, "TDRAEligibility", null, "{}",
            page => (page.OriginAddress?.SelectedCountry?.Id, page.OriginAddress?.SelectedProvince?.Id), ("CAN", "ON"));

        /// <summary>
        /// A rental expenses claim is started from the claims tab; its eligibility page offers the destination
        /// intentions of the profile's home owner (returning to an owned residence is a renter's), and one is picked.
        /// </summary>
        [Fact]
        public void TheRentalEligibilityPageOffersTheDestinationIntentionsOfTheResidenceType() => InANewClaim(ClaimTypes.RentalExpenses, null, async () =>
        {
            // Loaded once it shows the intentions of the profile's home owner.
            await AppSession.Until(() => AppSession.Items(AppSession.Bound("Intentions", "ItemsSource")).Cast<object>().Any());
            Assert.Equal(new[] { "PURRES", "DESRES", "MQGHOU", "RENT", "APLSQ", "UNDECI" },
                AppSession.Items(AppSession.Bound("DestinationIntentions", "ItemsSource")).Cast<DictionaryItemStringModel>().Select(i => i.Id));
            AppSession.TapRow("DestinationIntentions", i => ((DictionaryItemStringModel)i).Id == "RENT");
            Assert.Equal("RENT", AppSession.Screen<GeneralEligibilityHomeownerViewModel>().DestinationIntentions.Selected.Id);
            // A renter's lease that ends before it starts shows the range's error.
            AppSession.Tap("PropertyLocationOfHGandE.NoSelectedCommand");
            await AppSession.PickDate("RenterDates.SetStartDateCommand", new DateTime(2025, 6, 1));
            await AppSession.PickDate("RenterDates.SetEndDateCommand", new DateTime(2025, 5, 1));
            Assert.Equal("CLAIMS_START_DATE_LESS_THAN_END_DATE", AppSession.Shown("RenterDates.DateRangeErrorMessage"));
            // With the lease in order and the origin address in, the page goes on; the profile has not said whether
            // there is a second residence, whose hidden fields are then not asked for.
            var page = AppSession.Screen<GeneralEligibilityHomeownerViewModel>();
            await AppSession.PickDate("RenterDates.SetEndDateCommand", new DateTime(2025, 7, 1));
            AppSession.TapRow("OriginAddress.Countries", c => ((DictionaryItemStringModel)c).Id == "CAN");
            await AppSession.Until(() => page.OriginAddress.SelectedProvince != null);
            AppSession.Type("OriginAddress.PrincipalAddress", "12 Elm Street");
            AppSession.Type("OriginAddress.City", "Ottawa");
            AppSession.Type("OriginAddress.PostalCode", "K1A 0B1");
            await AppSession.TapAndWait(nameof(page.ValidateThenNextCommand));
            await AppSession.Until(() => AppSession.Screen<REOverviewViewModel>() != null);
        });

        /// <summary>
        /// Starts a draft of that claim category (of the type, when it has none) from the claims tab and lets the test
        /// fill in its first page and go on; the flow is then closed, keeping the draft. The drafts and the profile are
        /// taken back.
        /// </summary>
        internal static void InANewClaim(ClaimTypes type, ClaimCategories? category, Func<Task> fillInAndGoOn) => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            var profile = Move().Profile;
            var claims = AppSession.Store<ClaimListModel>(MoveId).Count;
            try
            {
                var summary = (await AppSession.Finances(3)).Claims;
                await AppSession.Until(() => summary.RecentClaims != null);
                await AppSession.TapAndWait(nameof(summary.NewClaimCommand));
                await JobsFinanceTests.Pick(type);
                await JobsFinanceTests.Next();
                if (category != null)
                {
                    await JobsFinanceTests.Pick(category.Value);
                    await JobsFinanceTests.Next();
                }
                await fillInAndGoOn();

                await ClaimRulesTests.CloseFlow();
            }
            finally
            {
                foreach (var draft in AppSession.Store<ClaimListModel>(MoveId).Skip(claims))
                    await Mvx.IoCProvider.Resolve<IClaimService>().Delete(MoveId, draft.ClaimId);
                lock (TestHost.Store)
                    Move().Profile = profile;
            }
        });

        /// <summary>Attaches the page's form: a photo (of that name, when one is given) chosen on the device through its attach button.</summary>
        internal static async Task AttachAForm(Func<bool> attached, string name = null)
        {
            AppSession.Tap(nameof(ClaimBaseViewModel.AttachCommand));
            ((AlertDialog)AndroidHost.Dialogs.Last()).ContentView.FindAll().OfType<Android.Widget.Button>().Single(b => b.Text == "CHOOSE_PHOTO").PerformClick();
            // Else a name of its own: the page attaches the folder's files that bear the names it uploaded, and other tests upload forms too.
            var form = Path.Combine(Path.GetTempPath(), name ?? $"signed-form-{Guid.NewGuid():N}.png");
            File.WriteAllBytes(form, new byte[] { 0x89, 0x50, 0x4E, 0x47, 7, 8, 9 });
            AndroidHost.OutsideIntents.Last().Reply(Result.Ok, new Android.Content.Intent { Data = Android.Net.Uri.Parse("file://" + form) });
            await AppSession.Until(attached);
        }

        private static async Task<FinalStatementViewModel> FinalStatement()
        {
            var statement = (await AppSession.Finances(5)).FinalStatement;
            await AppSession.Until(() => statement.FinalStatements != null);
            return statement;
        }

        private static Freedom7Server.MoveRecord Move() => TestHost.Store.Moves.Single(m => m.Move.MoveId == MoveId);
    }
}
