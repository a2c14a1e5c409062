/*
 * Holds one travel day on the meals screen: who travelled, three meal models, the day's amounts
 * and an open flag. A change to the travellers raises TravelersUpdated, and opening or closing the
 * day raises Clicked. Any change that can alter the day's layout, including a height change in one
 * of its meals, is passed on through OnHeightChanged. IsValid and the meals' error messages only
 * change when ValidateMealEntry is called.
 */
using System;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals
{
    /// <summary>
    /// One day of travel: who travelled that day, where each meal was taken and the allowances the
    /// server worked out for it.
    /// </summary>
    public class TravelDateMealModel : MvxNotifyPropertyChanged
    {
        private DateTimeOffset? _date;
        private bool _isMemberSelected;
        private bool _isSpouseSelected;
        private int _numberOfDependents;
        private int _maxNumberOfDependents;
        /// <summary>
        /// The three traveller choices start enabled and IsValid starts true, so a new day is
        /// usable and shows no error until it is validated.
        /// </summary>
        private bool _isMemberEnabled = true;
        private bool _isSpouseEnabled = true;
        private bool _isDependantsEnabled = true;
        private bool _showMember;
        private bool _showSpouse;
        private bool _showDependants;
        private bool _isOpen;
        private bool _isValid = true;
        private decimal _mealAmount;
        private decimal _incidentalsAmount;
        private decimal _miscellaneousAmount;
        private decimal _totalAmount;

        /// <summary>
        /// Raised when the day is opened or closed.
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// Raised when who travelled that day changes.
        /// </summary>
        public event EventHandler TravelersUpdated;

        /// <summary>
        /// Raised when the day opens or closes, after validation, and whenever any of the three
        /// meals raises its own height change.
        /// </summary>
        public event EventHandler OnHeightChanged;

        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public TravelMealModel BreakfastModel { get; } = new TravelMealModel();
        public TravelMealModel LunchModel { get; } = new TravelMealModel();
        public TravelMealModel DinnerModel { get; } = new TravelMealModel();

        public string IncidentalAmountZoneId { get; set; }
        public string MiscAmountZoneId { get; set; }

        public DateTimeOffset? Date { get => _date; set => SetProperty(ref _date, value); }

        public bool IsMemberSelected
        {
            get => _isMemberSelected;
            set
            {
                // SetProperty returns true only when the value actually changes, so setting the
                // same choice again raises no TravelersUpdated; the spouse choice and the
                // dependents count follow the same rule.
                if (SetProperty(ref _isMemberSelected, value))
                {
                    TravelersUpdated?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsSpouseSelected
        {
            get => _isSpouseSelected;
            set
            {
                if (SetProperty(ref _isSpouseSelected, value))
                {
                    TravelersUpdated?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int NumberOfDependents
        {
            get => _numberOfDependents;
            set
            {
                if (SetProperty(ref _numberOfDependents, value))
                {
                    TravelersUpdated?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// MaxNumberOfDependents is only stored here; this class does not check NumberOfDependents
        /// against it.
        /// </summary>
        public int MaxNumberOfDependents { get => _maxNumberOfDependents; set => SetProperty(ref _maxNumberOfDependents, value); }
        public bool IsMemberEnabled { get => _isMemberEnabled; set => SetProperty(ref _isMemberEnabled, value); }
        public bool IsSpouseEnabled { get => _isSpouseEnabled; set => SetProperty(ref _isSpouseEnabled, value); }
        public bool IsDependantsEnabled { get => _isDependantsEnabled; set => SetProperty(ref _isDependantsEnabled, value); }
        public bool ShowMember { get => _showMember; set => SetProperty(ref _showMember, value); }
        public bool ShowSpouse { get => _showSpouse; set => SetProperty(ref _showSpouse, value); }
        public bool ShowDependants { get => _showDependants; set => SetProperty(ref _showDependants, value); }

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // Clicked is raised before the height change, and both are raised only when the
                // flag actually flips.
                if (SetProperty(ref _isOpen, value))
                {
                    Clicked?.Invoke(this, EventArgs.Empty);
                    RaiseOnHeightChanged();
                }
            }
        }

        public bool IsValid { get => _isValid; private set => SetProperty(ref _isValid, value); }

        public decimal MealAmount { get => _mealAmount; set => SetProperty(ref _mealAmount, value); }
        public decimal IncidentalsAmount { get => _incidentalsAmount; set => SetProperty(ref _incidentalsAmount, value); }
        public decimal MiscellaneousAmount { get => _miscellaneousAmount; set => SetProperty(ref _miscellaneousAmount, value); }
        /// <summary>
        /// All four amounts are set from outside; TotalAmount is stored as given and is not summed
        /// from the other three here.
        /// </summary>
        public decimal TotalAmount { get => _totalAmount; set => SetProperty(ref _totalAmount, value); }

        public TravelDateMealModel()
        {
            // Each meal's height change is routed to the day, so a single listener on the day
            // hears when any meal's layout changes. The meal models are get-only and live as long
            // as the day.
            BreakfastModel.OnHeightChanged += Meal_OnHeightChanged;
            LunchModel.OnHeightChanged += Meal_OnHeightChanged;
            DinnerModel.OnHeightChanged += Meal_OnHeightChanged;
        }

        private void Meal_OnHeightChanged(object sender, EventArgs e)
        {
            RaiseOnHeightChanged();
        }

        /// <summary>
        /// A meal taken overseas needs its country and city.
        /// </summary>
        public void ValidateMealEntry()
        {
            // Each meal is validated into its own variable before the results are combined, so all
            // three get their error messages set. Joining the calls directly with && would stop at
            // the first invalid meal and leave the later meals' messages as they were. The height
            // event follows so that listeners can measure the day again once the messages have
            // changed.
            var isBreakfastValid = ValidateMeal(BreakfastModel);
            var isLunchValid = ValidateMeal(LunchModel);
            var isDinnerValid = ValidateMeal(DinnerModel);
            IsValid = isBreakfastValid && isLunchValid && isDinnerValid;
            RaiseOnHeightChanged();
        }

        private bool ValidateMeal(TravelMealModel meal)
        {
            var isOverseas = meal.IsOverseasMealLocationSelected;
            // Only a meal marked overseas needs a country and a city; for any other meal both
            // messages are cleared to empty. For example, an overseas breakfast with a country but
            // no city gets only the city message.
            meal.ValidCountry.ErrorMessage = isOverseas && string.IsNullOrEmpty(meal.ValidCountry.Country) ? TextSource.GetText("PLEASE_SELECT_COUNTRY") : string.Empty;
            meal.ValidCity.ErrorMessage = isOverseas && string.IsNullOrEmpty(meal.ValidCity.City) ? TextSource.GetText("_MOBILE_ENTERCITY") : string.Empty;
            return meal.ValidCountry.IsValid && meal.ValidCity.IsValid;
        }

        public void RaiseOnHeightChanged()
        {
            OnHeightChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
