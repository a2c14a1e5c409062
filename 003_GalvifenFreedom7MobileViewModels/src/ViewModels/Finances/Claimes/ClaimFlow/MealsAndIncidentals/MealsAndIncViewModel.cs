/*
 * Prices the meals-and-incidentals step of a travel claim and shows the totals. On refresh it
 * loads the move profile and copies traveller, date and comment text from the travel draft. It
 * then builds one row per trip day, flagging the member, spouse and dependants by temporary-duty,
 * leave and packing ranges, and has the claim service price them. It saves the priced draft and
 * fills the allowance card with daily rates from the draft multiplied by the day count. The draft
 * in _parameter is shared across steps: UpdateDraft, OnNext and OnBack all write the comment into
 * it, and OnNext and OnBack save it before navigating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using MvvmCross;
using MvvmCross.Navigation;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals
{
    /// <summary>
    /// Represents reimbursement request meals and incidentals flow view model.
    /// </summary>
    public class MealsAndIncViewModel : ClaimBaseViewModel
    {
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private string _travellersFormatted;
        private string _travelDatesFormatted;
        /// <summary>
        /// Backs TotalMeals, the meal amount for the whole stay, not a daily rate.
        /// </summary>
        private decimal _mealAllowance;
        private bool _showIncidentalsAllowance;
        private bool _showMiscAllowance;
        private decimal _mealAllowanceDaily;
        private string _mealAllowanceDailyFormatted;
        private string _miscDailyFormatted;
        private string _mealAllowancePlaceholder;
        private string _incidentalsAllowancePlaceholder;
        private string _miscAllowancePlaceholder;
        /// <summary>
        /// Backs TotalIncidentals, the incidentals amount for the whole stay.
        /// </summary>
        private decimal _incidentals;
        private decimal _totalMisc;
        private decimal _incidentalsDaily;
        private decimal _miscDaily;
        private string _incidentalsDailyFormatted;
        private decimal _totalAllowance;
        private string _comments;
        private string _totalMealsFormatted;
        private string _totalIncidentalsFormatted;
        private string _totalMiscFormatted;
        private string _totalAllowanceFormatted;

        /// <summary>
        /// Gets or sets travellers.
        /// </summary>
        public string TravellersFormatted
        {
            get => _travellersFormatted;

            set => SetProperty(ref _travellersFormatted, value);
        }

        /// <summary>
        /// Gets or sets travel dates.
        /// </summary>
        public string TravelDatesFormatted
        {
            get => _travelDatesFormatted;

            set => SetProperty(ref _travelDatesFormatted, value);
        }

        /// <summary>
        /// Gets or sets meals amount.
        /// </summary>
        public decimal TotalMeals
        {
            get => _mealAllowance;

            set => SetProperty(ref _mealAllowance, value);
        }

        /// <summary>
        /// Copied from the travel draft's ShowIncidentalsAmount in LoadAllowanceCard.
        /// </summary>
        public bool ShowIncidentalsAllowance
        {
            get => _showIncidentalsAllowance;

            set => SetProperty(ref _showIncidentalsAllowance, value);
        }

        /// <summary>
        /// Copied from the travel draft's ShowMiscAmount in LoadAllowanceCard.
        /// </summary>
        public bool ShowMiscAllowance
        {
            get => _showMiscAllowance;

            set => SetProperty(ref _showMiscAllowance, value);
        }

        /// <summary>
        /// LoadAllowanceCard derives MealAllowanceDailyFormatted from this value once; setting it
        /// later does not refresh that text.
        /// </summary>
        public decimal MealAllowanceDaily
        {
            get => _mealAllowanceDaily;

            set => SetProperty(ref _mealAllowanceDaily, value);
        }

        public string MealAllowanceDailyFormatted
        {
            get => _mealAllowanceDailyFormatted;

            set => SetProperty(ref _mealAllowanceDailyFormatted, value);
        }

        public string MiscDailyFormatted
        {
            get => _miscDailyFormatted;

            set => SetProperty(ref _miscDailyFormatted, value);
        }

        /// <summary>
        /// Gets or sets meals allowance placeholder.
        /// </summary>
        public string MealAllowancePlaceholder
        {
            get => _mealAllowancePlaceholder;

            set => SetProperty(ref _mealAllowancePlaceholder, value);
        }

        /// <summary>
        /// Gets or sets incidentals allowance placeholder.
        /// </summary>
        public string IncidentalsAllowancePlaceholder
        {
            get => _incidentalsAllowancePlaceholder;

            set => SetProperty(ref _incidentalsAllowancePlaceholder, value);
        }

        /// <summary>
        /// Gets or sets misc allowance placeholder.
        /// </summary>
        public string MiscAllowancePlaceholder
        {
            get => _miscAllowancePlaceholder;

            set => SetProperty(ref _miscAllowancePlaceholder, value);
        }

        /// <summary>
        /// Gets or sets incidentals amount.
        /// </summary>
        public decimal TotalIncidentals
        {
            get => _incidentals;

            set => SetProperty(ref _incidentals, value);
        }

        /// <summary>
        /// Gets or sets misc amount.
        /// </summary>
        public decimal TotalMisc
        {
            get => _totalMisc;

            set => SetProperty(ref _totalMisc, value);
        }

        public decimal IncidentalsDaily
        {
            get => _incidentalsDaily;

            set => SetProperty(ref _incidentalsDaily, value);
        }

        public decimal MiscDaily
        {
            get => _miscDaily;

            set => SetProperty(ref _miscDaily, value);
        }

        public string IncidentalsDailyFormatted
        {
            get => _incidentalsDailyFormatted;

            set => SetProperty(ref _incidentalsDailyFormatted, value);
        }

        /// <summary>
        /// LoadAllowanceCard sets this to TotalMeals plus TotalIncidentals plus TotalMisc; changing
        /// one of those afterwards does not update it.
        /// </summary>
        public decimal TotalAllowance
        {
            get => _totalAllowance;

            set => SetProperty(ref _totalAllowance, value);
        }

        /// <summary>
        /// Gets or sets comments value.
        /// </summary>
        public string Comments
        {
            get => _comments;

            set => SetProperty(ref _comments, value);
        }

        /// <summary>
        /// Set once from TotalMeals with the current culture's two-decimal currency format.
        /// </summary>
        public string TotalMealsFormatted
        {
            get => _totalMealsFormatted;

            set => SetProperty(ref _totalMealsFormatted, value);
        }

        public string TotalIncidentalsFormatted
        {
            get => _totalIncidentalsFormatted;

            set => SetProperty(ref _totalIncidentalsFormatted, value);
        }

        public string TotalMiscFormatted
        {
            get => _totalMiscFormatted;

            set => SetProperty(ref _totalMiscFormatted, value);
        }

        public string TotalAllowanceFormatted
        {
            get => _totalAllowanceFormatted;

            set => SetProperty(ref _totalAllowanceFormatted, value);
        }

        public MealsAndIncViewModel() : base()
        {
            Title = TextSource.GetText("TITLE_MEALS_INCIDENTS");
            // The page starts valid, and nothing in this class changes that.
            IsValid = true;
        }

        protected override async Task OnRefresh()
        {
            // The base refresh completes before this page loads its own data.
            await base.OnRefresh();
            try
            {
                IsBusy = true;

                // The service is resolved from the IoC container on every refresh, and the profile
                // is fetched again each time.
                _moveProfile = await Mvx.IoCProvider.Resolve<IMoveProfileService>().GetMoveProfile(_parameter.MoveId);
                // Runs before the draft's traveller text is read below, so that text is taken
                // after any update.
                TravelDraftState?.UpdateTravellersIfNeeded(_moveProfile);

                // If the draft is not a TravelDraftState, the text, allowances and totals keep
                // their earlier values, but IsBusy is still reset in the finally block.
                if (_parameter?.DraftState is TravelDraftState draftState)
                {
                    TravellersFormatted = draftState.TravellersFormatted;
                    TravelDatesFormatted = draftState.TravelDatesFormatted;
                    Comments = draftState.MealsComment;

                    // Order matters: the priced result is stored in the draft and saved before
                    // LoadAllowanceCard reads the daily rates from it.
                    await CalculateMealAllowances();
                    LoadAllowanceCard();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void LoadAllowanceCard()
        {
            ShowIncidentalsAllowance = TravelDraftState.ShowIncidentalsAmount;
            ShowMiscAllowance = TravelDraftState.ShowMiscAmount;
            // The three daily rates come from the draft; the totals below are computed locally
            // from them, not taken from the service response.
            MealAllowanceDaily = _parameter.DraftState.GetDailyMealsRate();
            IncidentalsDaily = _parameter.DraftState.GetDailyIncidentalsRate();
            MiscDaily = _parameter.DraftState.GetDailyMiscRate();
            // Wraps the amount in parentheses, e.g. a rate of 17.3 becomes "($17.30)" under a
            // US-dollar culture.
            IncidentalsDailyFormatted = $"({IncidentalsDaily:C2})";
            MealAllowanceDailyFormatted = $"({MealAllowanceDaily:C2})";
            MiscDailyFormatted = $"({MiscDaily:C2})";
            // Each placeholder is the localized label, a space, then the bracketed daily rate.
            IncidentalsAllowancePlaceholder = TextSource.GetText("CLAIMS_INCIDENTALS") + " " + IncidentalsDailyFormatted;
            MealAllowancePlaceholder = TextSource.GetText("CLAIMS_MEALSALLOWANCE") + " " + MealAllowanceDailyFormatted;
            MiscAllowancePlaceholder = TextSource.GetText("PRA_MISCELLANRPAGE") + " " + MiscDailyFormatted;

            // Count of calendar days, both ends included: a start date of the 1st and an end date
            // of the 5th give (5 - 1) + 1 = 5 days. Only calendar dates are counted, so times of
            // day do not matter.
            int firstServiceDayStartDate = (_parameter.EndDate.Date - _parameter.StartDate.Date).Days + 1;

            // Leave days come off the count only when both leave dates are set. Example: a trip
            // from the 1st to the 5th with leave from the 3rd to the 4th gives 5 - ((4 - 3) + 1) =
            // 3 days.
            if (_parameter.DraftState.UserFlowState.details.leaveEndDate.HasValue)
            {
                if (_parameter.DraftState.UserFlowState.details.leaveStartDate.HasValue)
                {
                    firstServiceDayStartDate -= (_parameter.DraftState.UserFlowState.details.leaveEndDate.Value - _parameter.DraftState.UserFlowState.details.leaveStartDate.Value).Days + 1;
                }
            }

            int numberOfDependents = _parameter.DraftState.NumberOfDependents();
            int numberOfMembers = _parameter.DraftState.NumberOfMembers();
            int numberOfSpouses = _parameter.DraftState.NumberOfSpouses();
            // Members, spouses and dependants all count equally for meals.
            int totalPeople = numberOfDependents + numberOfMembers + numberOfSpouses;
            // Meals scale with both days and people. Example: 20.00 a day over 3 days for 2 people
            // gives 120.00, while incidentals and misc below scale only with days.
            TotalMeals = MealAllowanceDaily * firstServiceDayStartDate * totalPeople;
            TotalIncidentals = IncidentalsDaily * firstServiceDayStartDate;
            TotalMisc = MiscDaily * firstServiceDayStartDate;
            TotalAllowance = TotalMeals + TotalIncidentals + TotalMisc;
            TotalMealsFormatted = $"{TotalMeals:C2}";
            TotalIncidentalsFormatted = $"{TotalIncidentals:C2}";
            TotalMiscFormatted = $"{TotalMisc:C2}";
            TotalAllowanceFormatted = $"{TotalAllowance:C2}";

        }

        /// <summary>
        /// Records the comment with a null step. The method contains no await, so it completes
        /// synchronously.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateMealsAndIncidentals(
                    Comments,
                    null
                    );
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // The comment and next step go into the draft before the save, so the saved draft
                // carries both.
                _parameter.DraftState.UpdateMealsAndIncidentals(
                    Comments,
                    _pageNodeManager.NextStep
                );
                // If the save throws, navigation is skipped and the finally block still clears
                // IsBusy.
                await SaveDraft();
                await _pageNodeManager.Next(
                    this,
                    _parameter,
                    true
                    );
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Mirrors OnNext but records the previous step and navigates back.
                _parameter.DraftState.UpdateMealsAndIncidentals(
                    Comments,
                    _pageNodeManager.PreviousStep
                );
                await SaveDraft();
                await _pageNodeManager.Back(
                    this,
                    _parameter
                );
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task CalculateMealAllowances()
        {
            DateTimeOffset? tempDutyStart = null;
            DateTimeOffset? tempDutyEnd = null;
            DateTimeOffset? leaveStart = null;
            DateTimeOffset? leaveEnd = null;
            DateTimeOffset? packingStart = null;
            DateTimeOffset? packingEnd = null;

            // For any other draft type, all six range bounds stay null, so no day is flagged as
            // temporary duty, leave or packing.
            if (_parameter.DraftState is TravelDraftState state)
            {
                tempDutyStart = state.TempDutyStart;
                tempDutyEnd = state.TempDutyEnd;
                leaveStart = state.LeaveStart;
                leaveEnd = state.LeaveEnd;
                packingStart = state.PackingStart;
                packingEnd = state.PackingEnd;
            }

            var mealData = new List<ClaimMealAllowancesModel>();
            // Unlike LoadAllowanceCard, leave is not subtracted here; every day of the range gets
            // a row, and leave is handled per day by the flags. If EndDate falls before StartDate,
            // the count is zero or less and no rows are built.
            int firstServiceDayStartDate = (_parameter.EndDate.Date - _parameter.StartDate.Date).Days + 1;
            int numberOfDependents = _parameter.DraftState.NumberOfDependents();
            int numberOfMembers = _parameter.DraftState.NumberOfMembers();
            int numberOfSpouses = _parameter.DraftState.NumberOfSpouses();

            for (int i = 0; i < firstServiceDayStartDate; i++)
            {
                var meal = new ClaimMealAllowancesModel
                {
                    Date = _parameter.StartDate.AddDays(i).DateTime.Date,
                    BreakfastMealZoneId = _moveProfile.MoveDetails.DestinationProvince,
                    LunchMealZoneId = _moveProfile.MoveDetails.DestinationProvince,
                    DinnerMealZoneId = _moveProfile.MoveDetails.DestinationProvince
                };

                // Temporary-duty and leave ranges include both end dates.
                bool isTempDuty = tempDutyStart.HasValue && tempDutyEnd.HasValue &&
                                  meal.Date.Date >= tempDutyStart.Value.Date &&
                                  meal.Date.Date <= tempDutyEnd.Value.Date;

                bool isLeave = leaveStart.HasValue && leaveEnd.HasValue &&
                               meal.Date.Date >= leaveStart.Value.Date &&
                               meal.Date.Date <= leaveEnd.Value.Date;

                // Packing excludes both end dates. Example: packing from the 10th to the 12th
                // flags only the 11th.
                bool isPacking = packingStart.HasValue && packingEnd.HasValue &&
                                 meal.Date.Date > packingStart.Value.Date &&
                                 meal.Date.Date < packingEnd.Value.Date;

                // The member is dropped on temporary-duty, leave and packing days, and the spouse
                // only on leave and packing days. Dependants are set to zero on leave and packing
                // days.
                meal.IsMember = numberOfMembers > 0 && !isTempDuty && !isLeave && !isPacking;
                meal.IsSpouse = numberOfSpouses > 0 && !isLeave && !isPacking;
                meal.NumberOfDepentants = isLeave || isPacking ? 0 : numberOfDependents;
                // The incidentals and miscellaneous zone IDs are both set to the same empty value
                // on every row.
                meal.IncidentalAmountZoneId = meal.MiscellaneousAmountZoneId = string.Empty;
                mealData.Add(meal);
            }

            // The service prices the per-day rows for the move, with the expense category taken
            // from the travel draft.
            var mealResponse = await _claimService.CalculateMealAllowances(
                _parameter.MoveId,
                new Services.DTO.Finance.Claims.CalculateMealAllowances()
                {
                    StartDate = _parameter.StartDate,
                    EndDate = _parameter.EndDate,
                    MealAllowances = mealData,
                    ExpenseCategoryId = TravelDraftState.ExpenseCategoryId
                });

            // The priced response is stored in the shared draft before that draft is sent below.
            _parameter.DraftState.SetMealsAndAllowances(mealResponse, "");

            // Every refresh saves the draft to the server, and the returned draft then refreshes
            // the local user flow state.
            var draft = await _claimService.UpdateClaimDraft(_parameter.DraftState.ClaimDraft);
            _parameter.DraftState.RefreshUserFlowState(draft);
        }
    }
}
