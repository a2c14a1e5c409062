/*
 * Runs the custom meals-and-incidentals step of a claim flow. It builds one TravelDateMealModel
 * per day between the claim's start and end dates. On each day the user picks a meal zone, the
 * travellers, and an overseas country and city for each meal, and the claim service prices every
 * day. OnRefresh loads the move profile, the traveller counts and the MealZones dictionary before
 * it builds the day entries, because the entries and the quick-fill panel read state set earlier
 * in that sequence. Any change to travellers or meal locations reruns CalculateMealAllowances,
 * which writes amounts back onto the days, stores them in the draft, recomputes totals and
 * revalidates. Quick fill copies one set of choices onto every day at once, and height changes
 * from the entries are passed on as a single OnCardHeightChanged for the hosting view.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals
{
    public class MealsAndIncCustomViewModel : ClaimBaseViewModel, INotifyCardHeightChanged
    {
        /// <summary>
        /// Meal zone Id the code treats as overseas. It is dropped from the zone list for domestic
        /// travel, and a day whose breakfast, lunch and dinner all use it turns every displayed
        /// total into TBD.
        /// </summary>
        private const string OVERSEAS_MEAL_ZONE_ID = "_INT";
        /// <summary>
        /// Id and title of the zone appended to every meal zone list. A claim where every meal of
        /// every day uses this Id passes the N/A rule only when the total allowance is zero.
        /// </summary>
        private const string NOT_APPLICABLE_ID = "NA";
        private const string NOT_APPLICABLE_TITLE = "N/A";

        /// <summary>
        /// Loaded on each refresh and passed to the draft so the draft can update its traveller
        /// list.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Starts false, so the first Expand/Collapse All tap closes every entry. It flips after
        /// each tap.
        /// </summary>
        private bool _collapsed;
        /// <summary>
        /// False from the start of OnRefresh until its finally block. While it is false, traveller
        /// and meal-location events do not trigger a recalculation, so building the day entries
        /// does not send one server call per change.
        /// </summary>
        private bool _refreshComplete;
        private bool _isAllowanceTbd;
        private bool _isOverseasMealLocationSelected;
        private bool _isMemberSelected;
        private bool _showSpouse;
        private bool _showMember;
        private bool _showDependants;
        private bool _isSpouseSelected;
        private int _numberOfDependents;
        private string _numberOfDependentsFormatted;
        private SelectableListModel<DictionaryItemStringModel> _mealLocations;
        private decimal _totalMeals;
        private string _totalMealsFormatted;
        private bool _showIncidentalsAllowance;
        private bool _showMiscAllowance;
        private decimal _totalIncidentals;
        private string _totalIncidentalsFormatted;
        private decimal _totalMisc;
        private string _totalMiscFormatted;
        private decimal _totalAllowance;
        private string _totalAllowanceFormatted;
        private string _comments;
        private string _country;
        private string _city;
        private string _expandAllText;
        private decimal _mealAllowanceDaily;
        private decimal _miscDaily;
        private string _mealAllowanceDailyFormatted;
        private string _mealAllowancePlaceholder;
        private string _incidentalsAllowancePlaceholder;
        private decimal _incidentalsDaily;
        private string _incidentalsDailyFormatted;
        private string _miscDailyFormatted;
        private string _miscAllowancePlaceholder;
        /// <summary>
        /// Shared zone list from the dictionary service, edited on refresh: the overseas zone is
        /// removed for domestic travel, N/A is appended and an Android hint is inserted first. Each
        /// meal dropdown is built from it, and CalculateMealAllowances maps selected titles back to
        /// Ids through it.
        /// </summary>
        private List<DictionaryItem> _mealZonesDictionary;
        /// <summary>
        /// Last per-day result from the claim service, matched to day entries by date.
        /// </summary>
        private IEnumerable<ClaimMealAllowancesModel> _mealAllowances;
        /// <summary>
        /// Number of dependants recorded on the draft. It caps the quick-fill counter and becomes
        /// MaxNumberOfDependents on each day entry and in each calculation request.
        /// </summary>
        private int _numberOfDependentTravelers;
        /// <summary>
        /// True only while OnApplyQuickFill writes to the entries. It stops each of those writes
        /// from starting its own recalculation or height notification.
        /// </summary>
        private bool _isApplyingQuickFill;

        /// <summary>
        /// Raised for the hosting view whenever a day entry changes height, except while
        /// SuppressHeightChangedEvents is set or a quick fill is running.
        /// </summary>
        public event EventHandler OnCardHeightChanged;

        private string ExpandAllCopy => TextSource.GetText("EXPAND_ALL");
        private string CollapseAllCopy => TextSource.GetText("COLLAPSE_ALL");
        private string ToBeDetermined => "TBD";
        /// <summary>
        /// The localized text receives four line breaks as format arguments. It is appended after
        /// the default instruction when the draft says meal travel is not domestic.
        /// </summary>
        private string InternationalInstruction => string.Format(
            TextSource.GetText("DYNAMIC_SINCE_YOU_ARE_TRAVELING"),
            Environment.NewLine,
            Environment.NewLine,
            Environment.NewLine,
            Environment.NewLine);

        private string DefaultInstruction => string.Format(
            TextSource.GetText("INSTR_SELECT_DATE_TRAVELLER"),
            Environment.NewLine,
            Environment.NewLine);

        public bool SuppressHeightChangedEvents { get; set; }
        public bool IsAllowanceTbd { get => _isAllowanceTbd; set => SetProperty(ref _isAllowanceTbd, value); }
        public bool IsOverseasMealLocationSelected { get => _isOverseasMealLocationSelected; set => SetProperty(ref _isOverseasMealLocationSelected, value); }
        public bool IsMemberEnabled { get; set; } = true;
        public bool IsMemberSelected { get => _isMemberSelected; set => SetProperty(ref _isMemberSelected, value); }
        public bool IsSpouseEnabled { get; set; } = true;
        public bool ShowSpouse { get => _showSpouse; set => SetProperty(ref _showSpouse, value); }
        public bool ShowMember { get => _showMember; set => SetProperty(ref _showMember, value); }
        public bool ShowDependants { get => _showDependants; set => SetProperty(ref _showDependants, value); }
        public bool IsSpouseSelected { get => _isSpouseSelected; set => SetProperty(ref _isSpouseSelected, value); }
        public int NumberOfDependents
        {
            get => _numberOfDependents;
            // The formatted label is rebuilt on every set, even when SetProperty finds the value
            // unchanged.
            set
            {
                SetProperty(ref _numberOfDependents, value);
                NumberOfDependentsFormatted = string.Format(TextSource.GetText("DYNAMIC_NO_DEPENDANTS"), value);
            }
        }
        public string NumberOfDependentsFormatted { get => _numberOfDependentsFormatted; set => SetProperty(ref _numberOfDependentsFormatted, value); }
        public SelectableListModel<DictionaryItemStringModel> MealLocations
        {
            get => _mealLocations;
            // Raises a change notification on every assignment, including reassigning the same
            // instance, so bindings pick up the list rebuilt in OnMealLocationSelected.
            set
            {
                _mealLocations = value;
                RaisePropertyChanged(() => MealLocations);
            }
        }
        public decimal TotalMeals { get => _totalMeals; set => SetProperty(ref _totalMeals, value); }
        public string TotalMealsFormatted { get => _totalMealsFormatted; set => SetProperty(ref _totalMealsFormatted, value); }
        public bool ShowIncidentalsAllowance { get => _showIncidentalsAllowance; set => SetProperty(ref _showIncidentalsAllowance, value); }
        public bool ShowMiscAllowance { get => _showMiscAllowance; set => SetProperty(ref _showMiscAllowance, value); }
        public decimal TotalIncidentals { get => _totalIncidentals; set => SetProperty(ref _totalIncidentals, value); }
        public string TotalIncidentalsFormatted { get => _totalIncidentalsFormatted; set => SetProperty(ref _totalIncidentalsFormatted, value); }
        public decimal TotalMisc { get => _totalMisc; set => SetProperty(ref _totalMisc, value); }
        public string TotalMiscFormatted { get => _totalMiscFormatted; set => SetProperty(ref _totalMiscFormatted, value); }
        public decimal TotalAllowance { get => _totalAllowance; set => SetProperty(ref _totalAllowance, value); }
        public string TotalAllowanceFormatted { get => _totalAllowanceFormatted; set => SetProperty(ref _totalAllowanceFormatted, value); }
        public string Comments { get => _comments; set => SetProperty(ref _comments, value); }
        public string Country { get => _country; set => SetProperty(ref _country, value); }
        public string City { get => _city; set => SetProperty(ref _city, value); }
        public string ExpandAllText { get => _expandAllText; set => SetProperty(ref _expandAllText, value); }
        public decimal MealAllowanceDaily { get => _mealAllowanceDaily; set => SetProperty(ref _mealAllowanceDaily, value); }
        public decimal MiscDaily { get => _miscDaily; set => SetProperty(ref _miscDaily, value); }
        public string MealAllowanceDailyFormatted { get => _mealAllowanceDailyFormatted; set => SetProperty(ref _mealAllowanceDailyFormatted, value); }
        public string MealAllowancePlaceholder { get => _mealAllowancePlaceholder; set => SetProperty(ref _mealAllowancePlaceholder, value); }
        public string IncidentalsAllowancePlaceholder { get => _incidentalsAllowancePlaceholder; set => SetProperty(ref _incidentalsAllowancePlaceholder, value); }
        public decimal IncidentalsDaily { get => _incidentalsDaily; set => SetProperty(ref _incidentalsDaily, value); }
        public string IncidentalsDailyFormatted { get => _incidentalsDailyFormatted; set => SetProperty(ref _incidentalsDailyFormatted, value); }
        public string MiscDailyFormatted { get => _miscDailyFormatted; set => SetProperty(ref _miscDailyFormatted, value); }
        public string MiscAllowancePlaceholder { get => _miscAllowancePlaceholder; set => SetProperty(ref _miscAllowancePlaceholder, value); }
        public bool IsQuickFillOpen { get => _isQuickFillOpen; set => SetProperty(ref _isQuickFillOpen, value); }

        public MvxObservableCollection<TravelDateMealModel> TravelDateMeals { get; private set; } = new MvxObservableCollection<TravelDateMealModel>();

        #region commands
        public IMvxCommand ExpandAllClickedCommand { get; set; }
        public IMvxCommand SpouseClickedCommand { get; set; }
        public IMvxCommand MemberClickedCommand { get; set; }
        public IMvxCommand IncrementDependentsCommand { get; set; }
        public IMvxCommand DecrementDependentsCommand { get; set; }
        public IMvxCommand ApplyQuickFillCommand { get; set; }
        #endregion

        /// <summary>
        /// Backing field for IsQuickFillOpen; the quick-fill panel starts open.
        /// </summary>
        private bool _isQuickFillOpen = true;
        public IMvxCommand IsQuickFillOpenCommand { get; set; }

        /// <summary>
        /// IsValid starts true and changes only when ValidateMealEntries runs. The expand button
        /// starts on the collapse copy, which matches entries that are created open.
        /// </summary>
        public MealsAndIncCustomViewModel()
        {
            IsValid = true;

            NumberOfDependentsFormatted = TextSource.GetText("FORMATED_0_DEPENDANT");
            Title = TextSource.GetText("TITLE_MEALS_INCIDENTS");
            ExpandAllText = CollapseAllCopy;
            Instruction = DefaultInstruction;

            SpouseClickedCommand = new MvxCommand(OnSpouseClicked);
            MemberClickedCommand = new MvxCommand(OnMemberClicked);
            IncrementDependentsCommand = new MvxCommand(OnIncrementDependents);
            DecrementDependentsCommand = new MvxCommand(OnDecrementDependents);
            ApplyQuickFillCommand = new MvxCommand(OnApplyQuickFill);
            ExpandAllClickedCommand = new MvxCommand(OnExpandCollapseAllTapped);
            IsQuickFillOpenCommand = new MvxCommand(OnIsQuickFillOpen);
        }

        #region overrides
        /// <summary>
        /// Recalculates with IsBusy cleared afterwards, then stores only the comments on the draft,
        /// without recording a next or previous step.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            await CalculateMealAllowances(true);
            _parameter.DraftState.UpdateCustomMealsAndIncidentals(Comments);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Validation here uses the totals from the previous calculation. On failure the
                // method returns and the finally block still clears IsBusy.
                if (!ValidateMealEntries())
                {
                    return;
                }

                // CalculateMealAllowances catches its own exceptions, so a failed calculation does
                // not stop the draft update, save and navigation below.
                await CalculateMealAllowances(false);

                // The next step is recorded on the draft before saving, so the saved draft points
                // to the step being navigated to.
                _parameter.DraftState.UpdateCustomMealsAndIncidentals(Comments, _pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void ViewDestroy()
        {
            // Detaches the Clicked, TravelersUpdated and OnHeightChanged handlers attached when
            // each entry was added, looping over a copy of the collection.
            var items = TravelDateMeals?.ToList();
            if (items != null)
            {
                foreach(var tdm in items)
                {
                    tdm.Clicked -= OnTravelDateClicked;
                    tdm.TravelersUpdated -= OnTravelersUpdated;
                    tdm.OnHeightChanged -= OnMealEntryHeightChanged;
                }
            }

            base.ViewDestroy();
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Unlike OnNext, going back does not validate first. Entries are recalculated,
                // then saved with the previous step recorded before navigating back.
                await CalculateMealAllowances(false);

                _parameter.DraftState.UpdateCustomMealsAndIncidentals(Comments, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnRefresh()
        {
            await base.OnRefresh();

            // Cleared after the base refresh so events raised while entries are rebuilt do not
            // recalculate. The finally block sets it again.
            _refreshComplete = false;

            try
            {
                IsBusy = true;
                // Height events from entries are held back during the rebuild, and one
                // notification is raised in the finally block.
                SuppressHeightChangedEvents = true;

                if (TravelDraftState?.IsDomesticMealTravel == false)
                {
                    Instruction = DefaultInstruction + InternationalInstruction;
                }
                else
                {
                    Instruction = DefaultInstruction;

                }

                Comments = _parameter.DraftState.MealsComment;
                // The steps below run in a required order. The move profile updates the draft's
                // travellers. The traveller counts set the Show flags that are copied onto each
                // entry. The zone list must exist before SetupMealDropdowns builds each meal's
                // dropdown.
                _moveProfile = await Mvx.IoCProvider.Resolve<IMoveProfileService>()
                    .GetMoveProfile(AppSettings.CurrentMove.MoveId);
                // IsBusy is set again after the profile loads. CalculateMealAllowances is told not
                // to clear it, so it stays true until the finally block.
                IsBusy = true;
                TravelDraftState?.UpdateTravellersIfNeeded(_moveProfile);
                RefreshQuickFillTravellerOptions();
                await RefreshMealZonesLookup();

                RefreshMealEntriesData();

                await CalculateMealAllowances(makeIsBusyFalse: false);
            }
            finally
            {
                _refreshComplete = true;
                IsBusy = false;
                SuppressHeightChangedEvents = false;
                OnMealEntryHeightChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Reads traveller counts from the draft. Example: one member, no spouse and two dependants
        /// give ShowMember true, ShowSpouse false, ShowDependants true, and a quick-fill dependant
        /// count and cap of 2.
        /// </summary>
        private void RefreshQuickFillTravellerOptions()
        {
            _numberOfDependentTravelers = _parameter.DraftState.NumberOfDependents();
            NumberOfDependents = _numberOfDependentTravelers;

            ShowMember = _parameter.DraftState.NumberOfMembers() > 0;
            ShowSpouse = _parameter.DraftState.NumberOfSpouses() > 0;
            ShowDependants = NumberOfDependents > 0;
        }

        /// <summary>
        /// Reuses day entries saved on the draft when there are any, keeping only dates from the
        /// start date to the end date inclusive. It then calls LoadTravelDates in reload mode to
        /// add entries for dates in the range that are still missing. With no saved entries, a
        /// fresh entry is built for each day.
        /// </summary>
        private void RefreshMealEntriesData()
        {
            var mealInfo = TravelDraftState?.GetMealsAndAllowances();
            if (mealInfo != null && mealInfo.Any())
            {
                TravelDateMeals?.Clear();
                ExpandAllText = ExpandAllCopy;
                foreach (var mealAndAllowance in mealInfo)
                {
                    // Example: with a range of the 3rd to the 5th, a saved entry for the 6th is
                    // dropped and its handlers are never attached.
                    if (mealAndAllowance.Date.Value.Date >= _parameter.StartDate.Date &&
                            mealAndAllowance.Date.Value.Date <= _parameter.EndDate.Date)
                    {
                        mealAndAllowance.Clicked += OnTravelDateClicked;
                        mealAndAllowance.TravelersUpdated += OnTravelersUpdated;

                        mealAndAllowance.ShowSpouse = ShowSpouse;
                        mealAndAllowance.ShowMember = ShowMember;
                        mealAndAllowance.ShowDependants = ShowDependants;
                        mealAndAllowance.IsOpen = true;
                        mealAndAllowance.MaxNumberOfDependents = _numberOfDependentTravelers;

                        // Date-range rules run before the dropdowns are set up, so a saved
                        // traveller selection on a disabled day is cleared first.
                        ApplyTempDutyAndLeaveDates(mealAndAllowance);

                        SetupMealDropdowns(mealAndAllowance);

                        TravelDateMeals.Add(mealAndAllowance);
                    }
                }
                LoadTravelDates(true);
            }
            else
            {
                LoadTravelDates();
            }
        }

        private async Task RefreshMealZonesLookup()
        {
            _mealZonesDictionary = await _dictionaryService.Get("MealZones");

            // With a null or empty dictionary nothing is edited, and MealLocations keeps its
            // previous value.
            if (_mealZonesDictionary != null && _mealZonesDictionary.Any())
            {
                if (TravelDraftState?.IsDomesticMealTravel == true)
                {
                    var internationalMealZone = _mealZonesDictionary.FirstOrDefault(x => x.Id?.Equals(OVERSEAS_MEAL_ZONE_ID) == true);
                    if (internationalMealZone != null)
                    {
                        _mealZonesDictionary.Remove(internationalMealZone);
                    }
                }
                // N/A is appended after the dictionary's own zones, so it is the last choice in
                // the list.
                _mealZonesDictionary.Add(new DictionaryItem() { Id = NOT_APPLICABLE_ID, Title = NOT_APPLICABLE_TITLE });
                
                if (DeviceHelper.IsAndroid)
                {
                    // Android gets a placeholder item with no Id at index 0. The day dropdowns
                    // share it, and OnMealLocationSelected removes it from the quick-fill list
                    // once a real zone is chosen.
                    _mealZonesDictionary.Insert(0, new DictionaryItem() { Title = TextSource.GetText("COMMON_DROPDOWNHINT") });
                }
                MealLocations =  new SelectableListModel<DictionaryItemStringModel>(_mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)),
                    OnMealLocationSelected);
            }
        }

        /// <summary>
        /// Prices every day on the server and pushes the result to the day amounts, the draft, the
        /// TBD flag, the totals, the visibility flags, validity and the saved draft. Any exception
        /// ends the method where it was thrown without rethrowing, and earlier amounts stay in
        /// place. Passing makeIsBusyFalse as false lets OnRefresh keep the busy state.
        /// </summary>
        private async Task CalculateMealAllowances(bool makeIsBusyFalse = true)
        {
            try
            {
                IsBusy = true;
                var mealAllowanceArray = new List<ClaimMealAllowancesModel>();
                foreach (var mealAllowance in TravelDateMeals)
                {
                    // The selected item is matched to the dictionary by title, and the first zone
                    // with that title supplies the Id. No selection, or the Android hint with its
                    // null Id, becomes an empty string.
                    string breakfastZoneId = _mealZonesDictionary
                        .FirstOrDefault(x => x.Title == mealAllowance.BreakfastModel.MealLocations.Selected?.Title)
                        ?.Id ?? string.Empty;
                    // The incidentals zone follows breakfast only when the draft shows
                    // incidentals; otherwise it is sent empty.
                    string incidentalZoneId = TravelDraftState.ShowIncidentalsAmount ? breakfastZoneId : string.Empty;

                    var clm = new ClaimMealAllowancesModel
                    {
                        IsMember = mealAllowance.IsMemberSelected,
                        IsSpouse = mealAllowance.IsSpouseSelected,
                        NumberOfDepentants = mealAllowance.NumberOfDependents,
                        MaxNumberOfDepentants = _numberOfDependentTravelers,
                        Date = mealAllowance.Date.Value.Date,
                        BreakfastMealZoneId = breakfastZoneId,
                        IncidentalAmountZoneId = incidentalZoneId ?? string.Empty,
                        LunchMealZoneId = _mealZonesDictionary
                            .FirstOrDefault(x => x.Title == mealAllowance.LunchModel.MealLocations.Selected?.Title)
                            ?.Id ?? string.Empty,
                        DinnerMealZoneId = _mealZonesDictionary
                            .FirstOrDefault(x => x.Title == mealAllowance.DinnerModel.MealLocations.Selected?.Title)
                            ?.Id ?? string.Empty,
                        BreakfastMealCountry = mealAllowance.BreakfastModel.ValidCountry.Country,
                        BreakfastMealCity = mealAllowance.BreakfastModel.ValidCity.City,
                        LunchMealCountry = mealAllowance.LunchModel.ValidCountry.Country,
                        LunchMealCity = mealAllowance.LunchModel.ValidCity.City,
                        DinnerMealCountry = mealAllowance.DinnerModel.ValidCountry.Country,
                        DinnerMealCity = mealAllowance.DinnerModel.ValidCity.City,
                    };
                    mealAllowanceArray.Add(clm);
                }

                var mealModel = await _claimService.CalculateMealAllowances(
                    AppSettings.CurrentMove.MoveId,
                    new CalculateMealAllowances
                    {
                        StartDate = _parameter.StartDate,
                        EndDate = _parameter.EndDate,
                        MealAllowances = mealAllowanceArray,
                        ExpenseCategoryId = TravelDraftState.ExpenseCategoryId
                    });

                _mealAllowances = mealModel;

                foreach (var ma in _mealAllowances)
                {
                    // Day entries are matched to results by calendar date. Example: meal 40.00,
                    // incidentals 10.00 and miscellaneous 0.00 give a day total of 50.00.
                    var mealDay = TravelDateMeals.FirstOrDefault(x => x.Date.Value.Date == ma.Date.Date);
                    if (mealDay != null)
                    {
                        mealDay.MealAmount = ma.MealAmount;
                        mealDay.IncidentalsAmount = ma.IncidentalAmount;
                        mealDay.MiscellaneousAmount = ma.MiscellaneousAmount;
                        mealDay.TotalAmount = mealDay.MealAmount + mealDay.IncidentalsAmount + mealDay.MiscellaneousAmount;
                    }
                }

                _parameter.DraftState.SetMealsAndAllowances(_mealAllowances, OVERSEAS_MEAL_ZONE_ID);
                // Set before UpdateMealAllowances, which reads it to choose between TBD and
                // currency text.
                IsAllowanceTbd = AnyMealsEqualZoneId(OVERSEAS_MEAL_ZONE_ID);
                UpdateMealAllowances();
                ShowIncidentalsAllowance = TravelDraftState?.ShowIncidentalsAmount ?? false;
                ShowMiscAllowance = TravelDraftState?.ShowMiscAmount ?? false;

                // Validation runs after the totals are updated because the N/A rule compares
                // against TotalAllowance.
                ValidateMealEntries();
                await SaveDraft();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if(makeIsBusyFalse)
                    IsBusy = false;
            }
        }

        /// <summary>
        /// Example: every meal of every day on N/A with a total of 0.00 passes the N/A rule, and so
        /// does any mix with a total above zero. A mix totalling 0.00 passes only if leave start
        /// and end equal travel start and end.
        /// </summary>
        private bool ValidateMealEntries()
        {
            bool isNAValid = (AllMealsEqualZoneId(NOT_APPLICABLE_ID) && TotalAllowance == decimal.Zero)
                                || (!AllMealsEqualZoneId(NOT_APPLICABLE_ID) && TotalAllowance > decimal.Zero);

            // Both leave dates must be set and must equal the travel start and end. The
            // DateTimeOffset values are compared as whole instants, not by calendar date.
            bool hasPackDateValid = TravelDraftState.LeaveStart.HasValue && TravelDraftState.LeaveStart.Equals(TravelDraftState.TravelStart)
                                    && TravelDraftState.LeaveEnd.HasValue && TravelDraftState.LeaveEnd.Equals(TravelDraftState.TravelEnd);

            foreach (var mealEntry in TravelDateMeals)
            {
                // Each entry validates itself first, so the IsValid values read on the next line
                // are current.
                mealEntry.ValidateMealEntry();
            }

            bool isMealResponseFormatValid = TravelDateMeals.All(x => x.IsValid);

            bool hasTravelers = TravelDateMeals
                .Any(x => x.IsMemberSelected || x.IsSpouseSelected || x.NumberOfDependents > 0);

            // True only when every meal of every day uses the overseas zone. Totals are then not
            // checked, but at least one day must have a traveller. An empty list counts as
            // all-overseas because All returns true on an empty sequence.
            bool isOverseasMealAllowance = AllMealsEqualZoneId(OVERSEAS_MEAL_ZONE_ID);

            if (isOverseasMealAllowance)
            {
                IsValid = isMealResponseFormatValid && hasTravelers;
            }
            else
            {
                IsValid = (isNAValid || hasPackDateValid) && isMealResponseFormatValid;
            }
            
            return IsValid;
        }

        /// <summary>
        /// Reapplies the stored result to the day entries, then reads daily rates from the draft
        /// and derives totals from the day entries. C2 formats as currency with two decimals in the
        /// current culture.
        /// </summary>
        private void UpdateMealAllowances()
        {
            foreach (var ma in _mealAllowances)
            {
                var mealDay = TravelDateMeals.FirstOrDefault(x => x.Date.Value.Date == ma.Date);
                if (mealDay != null)
                {
                    mealDay.MealAmount = ma.MealAmount;
                    mealDay.IncidentalsAmount = ma.IncidentalAmount;
                    mealDay.MiscellaneousAmount = ma.MiscellaneousAmount;
                    mealDay.TotalAmount = mealDay.MealAmount + mealDay.IncidentalsAmount + mealDay.MiscellaneousAmount;
                }
            }

            MealAllowanceDaily = _parameter.DraftState.GetDailyMealsRate();
            IncidentalsDaily = _parameter.DraftState.GetDailyIncidentalsRate();
            MiscDaily = _parameter.DraftState.GetDailyMiscRate();

            IncidentalsDailyFormatted = $"({IncidentalsDaily:C2})";
            MealAllowanceDailyFormatted = $"({MealAllowanceDaily:C2})";
            MiscDailyFormatted = $"({MiscDaily:C2})";

            IncidentalsAllowancePlaceholder = TextSource.GetText("CLAIMS_INCIDENTALS") + " " + IncidentalsDailyFormatted;
            MealAllowancePlaceholder = TextSource.GetText("CLAIMS_MEALSALLOWANCE") + " " + MealAllowanceDailyFormatted;
            MiscAllowancePlaceholder = TextSource.GetText("PRA_MISCELLANRPAGE") + " " + MiscDailyFormatted;

            // Example: two days with totals of 50.00 and 45.00 give a TotalAllowance of 95.00. The
            // numeric totals are kept even when the text shows TBD, so validation still sees them.
            TotalMeals = TravelDateMeals.Sum(x => x.MealAmount);
            TotalIncidentals = TravelDateMeals.Sum(x => x.IncidentalsAmount);
            TotalMisc = TravelDateMeals.Sum(x => x.MiscellaneousAmount);
            TotalAllowance = TotalMeals + TotalIncidentals + TotalMisc;

            TotalMealsFormatted = IsAllowanceTbd ? ToBeDetermined : $"{TotalMeals:C2}";
            TotalIncidentalsFormatted = IsAllowanceTbd ? ToBeDetermined : $"{TotalIncidentals:C2}";
            TotalMiscFormatted = IsAllowanceTbd ? ToBeDetermined : $"{TotalMisc:C2}";
            TotalAllowanceFormatted = IsAllowanceTbd ? ToBeDetermined : $"{TotalAllowance:C2}";
        }

        /// <summary>
        /// Each day must have breakfast, lunch and dinner all selected with this Id, and a meal
        /// with no selection fails. On an empty list the result is true.
        /// </summary>
        private bool AllMealsEqualZoneId(string zoneId)
        {
            return TravelDateMeals.All(x => x.BreakfastModel.MealLocations.Selected != null
                                                && x.BreakfastModel.MealLocations.Selected.Id == zoneId
                                            && x.LunchModel.MealLocations.Selected != null
                                                && x.LunchModel.MealLocations.Selected.Id == zoneId
                                            && x.DinnerModel.MealLocations.Selected != null
                                                && x.DinnerModel.MealLocations.Selected.Id == zoneId);
        }

        /// <summary>
        /// A day qualifies only if all three of its meals use the Id; one overseas dinner alone
        /// does not count.
        /// </summary>
        private bool AnyMealsEqualZoneId(string zoneId)
        {
            return TravelDateMeals.Any(x => x.BreakfastModel.MealLocations.Selected != null
                                                && x.BreakfastModel.MealLocations.Selected.Id == zoneId
                                            && x.LunchModel.MealLocations.Selected != null
                                                && x.LunchModel.MealLocations.Selected.Id == zoneId
                                            && x.DinnerModel.MealLocations.Selected != null
                                                && x.DinnerModel.MealLocations.Selected.Id == zoneId);
        }

        /// <summary>
        /// With isReloading, the existing entries are kept and only missing dates are added after
        /// them. Otherwise the collection is cleared and rebuilt.
        /// </summary>
        private void LoadTravelDates(bool isReloading = false)
        {
            if(!isReloading)
            {
                TravelDateMeals.Clear();
            };

            // Inclusive count: a start on the 3rd and an end on the 5th at the same time give 2 +
            // 1 = 3 days. Only calendar dates are counted, so times of day do not matter.
            var numOfDays = (int)(_parameter.EndDate.Date - _parameter.StartDate.Date).TotalDays + 1;
            // An end date before the start date makes the count zero or negative, so no entry is
            // added.
            for (int i = 0; i < numOfDays; i++)
            {
                var dateModel = new TravelDateMealModel
                {
                    MaxNumberOfDependents = _numberOfDependentTravelers,
                    Date = _parameter.StartDate.AddDays(i)
                };

                // Dates are compared by calendar day, so a saved entry for the same day blocks a
                // new one whatever its time of day.
                bool isDuplicate = TravelDateMeals
                    .Any(x => x.Date.Value.Date == dateModel.Date.Value.Date);

                if (isDuplicate)
                {
                    continue;
                }

                ApplyTempDutyAndLeaveDates(dateModel);

                SetupMealDropdowns(dateModel);

                dateModel.Clicked += OnTravelDateClicked;
                dateModel.TravelersUpdated += OnTravelersUpdated;
                dateModel.ShowSpouse = ShowSpouse;
                dateModel.ShowMember = ShowMember;
                dateModel.ShowDependants = ShowDependants;
                dateModel.IsOpen = true;
                TravelDateMeals.Add(dateModel);
            }
        }

        /// <summary>
        /// Gives breakfast, lunch and dinner each their own list built from the shared zone
        /// dictionary, so choosing a zone for one meal leaves the others unchanged. It then
        /// restores each meal's saved zone Id. A saved Id not found in the list leaves that meal
        /// with no selection, and a meal with no saved Id has its overseas flag cleared.
        /// </summary>
        private void SetupMealDropdowns(TravelDateMealModel dateModel)
        {
            dateModel.OnHeightChanged += OnMealEntryHeightChanged;

            // Location changes from any meal go to OnMealLocationChanged, which ignores them until
            // _refreshComplete is set and while a quick fill is running.
            dateModel.BreakfastModel.MealLocationChanged += OnMealLocationChanged;
            dateModel.LunchModel.MealLocationChanged += OnMealLocationChanged;
            dateModel.DinnerModel.MealLocationChanged += OnMealLocationChanged;

            dateModel.BreakfastModel.MealLocations = new SelectableListModel<DictionaryItemStringModel>(
                _mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)),
                dateModel.BreakfastModel.OnMealLocationChanged);
            if (!string.IsNullOrEmpty(dateModel.BreakfastModel.MealZoneId))
            {
                var selectedZone = dateModel.BreakfastModel.MealLocations
                        .FirstOrDefault(x => x.Id == dateModel.BreakfastModel.MealZoneId);
                if (selectedZone != null)
                {
                    dateModel.BreakfastModel.MealLocations.Selected = selectedZone;
                }
            }
            else
            {
                dateModel.BreakfastModel.IsOverseasMealLocationSelected = false;
            }

            dateModel.LunchModel.MealLocations = new SelectableListModel<DictionaryItemStringModel>(
                _mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)),
                dateModel.LunchModel.OnMealLocationChanged);
            if (!string.IsNullOrEmpty(dateModel.LunchModel.MealZoneId))
            {
                var selectedZone = dateModel.LunchModel.MealLocations
                        .FirstOrDefault(x => x.Id == dateModel.LunchModel.MealZoneId);
                if (selectedZone != null)
                {
                    dateModel.LunchModel.MealLocations.Selected = selectedZone;
                }
            }
            else
            {
                dateModel.LunchModel.IsOverseasMealLocationSelected = false;
            }

            dateModel.DinnerModel.MealLocations = new SelectableListModel<DictionaryItemStringModel>(
                _mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)),
                dateModel.DinnerModel.OnMealLocationChanged);
            if (!string.IsNullOrEmpty(dateModel.DinnerModel.MealZoneId))
            {
                var selectedZone = dateModel.DinnerModel.MealLocations
                        .FirstOrDefault(x => x.Id == dateModel.DinnerModel.MealZoneId);
                if (selectedZone != null)
                {
                    dateModel.DinnerModel.MealLocations.Selected = selectedZone;
                }
            }
            else
            {
                dateModel.DinnerModel.IsOverseasMealLocationSelected = false;
            }
        }

        /// <summary>
        /// Temp duty and leave ranges include both end dates; the packing range excludes them.
        /// Example: packing from the 10th to the 13th affects only the 11th and 12th. Only a
        /// TravelDraftState supplies these dates, so other draft types leave every traveller
        /// enabled.
        /// </summary>
        private void ApplyTempDutyAndLeaveDates(TravelDateMealModel dateModel)
        {
            DateTimeOffset? tempDutyStart = null;
            DateTimeOffset? tempDutyEnd = null;

            DateTimeOffset? leaveStart = null;
            DateTimeOffset? leaveEnd = null;

            DateTimeOffset? packStart = null;
            DateTimeOffset? packEnd = null;

            if (_parameter.DraftState is TravelDraftState travelDraft)
            {
                tempDutyStart = travelDraft.TempDutyStart;
                tempDutyEnd = travelDraft.TempDutyEnd;

                leaveStart = travelDraft.LeaveStart;
                leaveEnd = travelDraft.LeaveEnd;

                packStart = travelDraft.PackingStart;
                packEnd = travelDraft.PackingEnd;
            }

            var isDateWithinTempDutyRange = false;
            if (tempDutyStart.HasValue && tempDutyEnd.HasValue)
            {
                isDateWithinTempDutyRange = dateModel.Date.Value.Date >= tempDutyStart.Value.Date
                && dateModel.Date.Value.Date <= tempDutyEnd.Value.Date;
            }

            var isDateWithinLeaveRange = false;
            if (leaveStart.HasValue && leaveEnd.HasValue)
            {
                isDateWithinLeaveRange = dateModel.Date.Value.Date >= leaveStart.Value.Date
                    && dateModel.Date.Value.Date <= leaveEnd.Value.Date;
            }

            var isDateWithinPackRange = false;
            if (packStart.HasValue && packEnd.HasValue)
            {
                isDateWithinPackRange = dateModel.Date.Value.Date > packStart.Value.Date
                    && dateModel.Date.Value.Date < packEnd.Value.Date;
            }

            // The member is blocked by temp duty, leave or packing; spouse and dependants only by
            // leave or packing. A disabled traveller also loses its selection, and disabled
            // dependants are reset to 0.
            dateModel.IsMemberEnabled = !isDateWithinTempDutyRange
                                        && !isDateWithinLeaveRange
                                        && !isDateWithinPackRange;
            dateModel.IsMemberSelected = dateModel.IsMemberEnabled
                                        && dateModel.IsMemberSelected;

            dateModel.IsSpouseEnabled = dateModel.IsDependantsEnabled = !isDateWithinLeaveRange && !isDateWithinPackRange;
            dateModel.IsSpouseSelected = dateModel.IsSpouseEnabled && dateModel.IsSpouseSelected;

            dateModel.NumberOfDependents = dateModel.IsDependantsEnabled
                ? dateModel.NumberOfDependents
                : 0;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// The recalculation task is discarded without being awaited; CalculateMealAllowances
        /// catches its own exceptions.
        /// </summary>
        private void OnTravelersUpdated(object sender, EventArgs e)
        {
            if (!_isApplyingQuickFill && _refreshComplete)
            {
                _ = CalculateMealAllowances();
            }
        }

        private void OnMealLocationChanged(object sender, EventArgs e)
        {
            if(!_isApplyingQuickFill && _refreshComplete)
            {
                _ = CalculateMealAllowances();
            }
        }

        /// <summary>
        /// The button offers expand-all only when every entry is closed; a single open entry makes
        /// it offer collapse-all.
        /// </summary>
        private void OnTravelDateClicked(object sender, EventArgs e)
        {
            var isCollapsed = TravelDateMeals.All(x => !x.IsOpen);
            ExpandAllText = isCollapsed ? ExpandAllCopy : CollapseAllCopy;
        }

        /// <summary>
        /// Callback for the quick-fill zone dropdown. When the first item has no Id (the Android
        /// hint) and a zone with an Id is picked, the hint is removed, the list is rebuilt and the
        /// same zone is reselected. On that path the overseas flag is not updated in this call.
        /// </summary>
        private void OnMealLocationSelected(DictionaryItemStringModel item)
        {
            var hasChanged = false;
            var selectedId = MealLocations.Selected.Id;
            if (MealLocations.Any() && string.IsNullOrEmpty(MealLocations.First().Id) && !string.IsNullOrEmpty(selectedId))
            {
                hasChanged = true;
                MealLocations.RemoveAt(0);
            }

            if (hasChanged)
            {
                MealLocations = new SelectableListModel<DictionaryItemStringModel>(
                    MealLocations.Select(x => new DictionaryItemStringModel(x.Id, x.Title)),
                    OnMealLocationSelected);
                MealLocations.Select(MealLocations.First(x => x.Id == selectedId));
            }
            else
            {
                IsOverseasMealLocationSelected = item?.Id?.Equals(OVERSEAS_MEAL_ZONE_ID) == true;
            };
        }

        private void OnMemberClicked()
        {
            IsMemberSelected = !IsMemberSelected;
        }

        private void OnIsQuickFillOpen()
        {
            IsQuickFillOpen = !IsQuickFillOpen;
        }

        /// <summary>
        /// Entries are toggled with height events suppressed, then one notification is sent.
        /// Example: _collapsed starts false, so the first tap closes every entry and shows the
        /// expand copy.
        /// </summary>
        private void OnExpandCollapseAllTapped()
        {
            var shouldExpand = _collapsed;
            ExpandAllText = shouldExpand ? CollapseAllCopy : ExpandAllCopy;

            SuppressHeightChangedEvents = true;
            foreach (var mealEntry in TravelDateMeals)
            {
                mealEntry.IsOpen = shouldExpand;
            }
            SuppressHeightChangedEvents = false;
            OnMealEntryHeightChanged(this, EventArgs.Empty);

            _collapsed = !_collapsed;
        }

        private void OnSpouseClicked()
        {
            IsSpouseSelected = !IsSpouseSelected;
        }

        private void OnIncrementDependents()
        {
            // Keeps the quick-fill counter between 0 and the draft's dependant count.
            if (NumberOfDependents < _numberOfDependentTravelers)
            {
                NumberOfDependents++;
            }
        }

        private void OnDecrementDependents()
        {
            if (NumberOfDependents > 0)
            {
                NumberOfDependents--;
            }
        }

        /// <summary>
        /// Copies the quick-fill choices onto every day. It needs a selected zone with a non-empty
        /// Id, so the Android hint cannot be applied.
        /// </summary>
        private void OnApplyQuickFill()
        {
            if(string.IsNullOrEmpty(MealLocations?.Selected?.Id))
            {
                return;
            }

            _isApplyingQuickFill = true;

            foreach(var mealEntry in TravelDateMeals)
            {
                // Travellers are applied only where the day allows them. Disabled days keep the
                // member or spouse unselected and dependants at 0.
                mealEntry.IsMemberSelected = IsMemberSelected && mealEntry.IsMemberEnabled;
                mealEntry.IsSpouseSelected = IsSpouseSelected && mealEntry.IsSpouseEnabled;
                mealEntry.NumberOfDependents = mealEntry.IsDependantsEnabled ? NumberOfDependents : 0;

                if(MealLocations?.Selected != null && MealLocations.Any())
                {
                    // A zone is set on a meal only if that meal's list contains the same Id.
                    if(mealEntry.BreakfastModel.MealLocations.Any(x => x.Id == MealLocations.Selected.Id))
                    {
                        mealEntry.BreakfastModel.MealLocations.Selected = mealEntry.BreakfastModel.MealLocations.First(x => x.Id == MealLocations.Selected.Id);
                    }

                    if (mealEntry.LunchModel.MealLocations.Any(x => x.Id == MealLocations.Selected.Id))
                    {
                        mealEntry.LunchModel.MealLocations.Selected = mealEntry.LunchModel.MealLocations.First(x => x.Id == MealLocations.Selected.Id);
                    }

                    if (mealEntry.DinnerModel.MealLocations.Any(x => x.Id == MealLocations.Selected.Id))
                    {
                        mealEntry.DinnerModel.MealLocations.Selected = mealEntry.DinnerModel.MealLocations.First(x => x.Id == MealLocations.Selected.Id);
                    }

                    // Country and city are copied only for the overseas zone; any other zone
                    // clears them on every meal.
                    if (IsOverseasMealLocationSelected)
                    {
                        mealEntry.BreakfastModel.IsOverseasMealLocationSelected = true;
                        mealEntry.BreakfastModel.ValidCountry.Country = Country;
                        mealEntry.BreakfastModel.ValidCity.City = City;
                        mealEntry.LunchModel.IsOverseasMealLocationSelected = true;
                        mealEntry.LunchModel.ValidCountry.Country = Country;
                        mealEntry.LunchModel.ValidCity.City = City;
                        mealEntry.DinnerModel.IsOverseasMealLocationSelected = true;
                        mealEntry.DinnerModel.ValidCountry.Country = Country;
                        mealEntry.DinnerModel.ValidCity.City = City;
                    }
                    else
                    {
                        mealEntry.BreakfastModel.IsOverseasMealLocationSelected = false;
                        mealEntry.BreakfastModel.ValidCountry.Country = string.Empty;
                        mealEntry.BreakfastModel.ValidCity.City = string.Empty;
                        mealEntry.LunchModel.IsOverseasMealLocationSelected = false;
                        mealEntry.LunchModel.ValidCountry.Country = string.Empty;
                        mealEntry.LunchModel.ValidCity.City = string.Empty;
                        mealEntry.DinnerModel.IsOverseasMealLocationSelected = false;
                        mealEntry.DinnerModel.ValidCountry.Country = string.Empty;
                        mealEntry.DinnerModel.ValidCity.City = string.Empty;
                    }
                }
            }

            // With the flag cleared, one height notification and one recalculation replace the
            // per-entry ones suppressed above. The recalculation still waits for _refreshComplete.
            _isApplyingQuickFill = false;

            OnMealEntryHeightChanged(this, EventArgs.Empty);
            OnMealLocationChanged(null, EventArgs.Empty);
        }

        private void OnMealEntryHeightChanged(object sender, EventArgs e)
        {
            // Events are dropped during a bulk change, and callers raise a single notification
            // once it ends.
            if(!(SuppressHeightChangedEvents || _isApplyingQuickFill))
            {
                OnCardHeightChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
