using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The claim form's rules that rest on what the server says of a stored claim (its saved mode
    /// of travel, the office's review), and the claim expenses filter's lists.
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
    }
}
