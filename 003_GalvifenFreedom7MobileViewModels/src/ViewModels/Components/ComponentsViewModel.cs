/*
 * Backs a form screen of bound fields and three meal-zone pickers. ViewAppearing fills the fields
 * with fixed values, builds a two-option model and starts loading meal zones. It does not await
 * the returned task, so base.ViewAppearing runs first and the pickers appear later through their
 * change notifications. RefreshMealLocations builds three independent selectable lists, for
 * general, lunch and dinner, from one dictionary list. Each list has its own callback, which sets
 * its matching overseas flag only when the picked zone's Id equals OVERSEAS_MEAL_ZONE_ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Components
{
    public class ComponentsViewModel : BaseViewModel
    {
        private const string OVERSEAS_MEAL_ZONE_ID = "_INT";
        /// <summary>
        /// Resolves the service from the IoC container on every read; no instance is kept in this
        /// view model.
        /// </summary>
        protected IDictionaryService _dictionaryService { get { return Mvx.IoCProvider.Resolve<IDictionaryService>(); } }

        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }

        private string _location;
        public string Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }

        private DateTimeOffset? _date;
        public DateTimeOffset? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        private DateTimeOffset? _travelStartDate;
        public DateTimeOffset? TravelStartDate
        {
            get { return _travelStartDate; }
            set { SetProperty(ref _travelStartDate, value); }
        }

        private DateTimeOffset? _travelEndDate;
        public DateTimeOffset? TravelEndDate
        {
            get { return _travelEndDate; }
            set { SetProperty(ref _travelEndDate, value); }
        }

        private decimal _amount;
        public decimal Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value); }
        }

        private BinaryOptionModel binaryOptionModel;
        public BinaryOptionModel BinaryOptionModel
        {
            get => binaryOptionModel;
            set => SetProperty(ref binaryOptionModel, value);
        }

        private TravelDateMealModel _mealEntryModel;
        public TravelDateMealModel MealEntryModel
        {
            get { return _mealEntryModel; }
            set { SetProperty(ref _mealEntryModel, value); }
        }

        /// <summary>
        /// The shared source for all three picker lists; after a successful load it also holds the
        /// appended N/A entry.
        /// </summary>
        private List<DictionaryItem> _mealZonesDictionary;

        private SelectableListModel<DictionaryItemStringModel> _mealLocations;

        public SelectableListModel<DictionaryItemStringModel> MealLocations
        {
            get
            {
                return _mealLocations;
            }
            // Assigns the field and raises the change notification directly, so a notification
            // fires even when the same instance is assigned again.
            set
            {
                _mealLocations = value;
                RaisePropertyChanged(() => MealLocations);
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _lunchLocations;
        public SelectableListModel<DictionaryItemStringModel> LunchLocations
        {
            get
            {
                return _lunchLocations;
            }
            set
            {
                _lunchLocations = value;
                RaisePropertyChanged(() => LunchLocations);
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _dinnerLocations;
        public SelectableListModel<DictionaryItemStringModel> DinnerLocations
        {
            get
            {
                return _dinnerLocations;
            }
            set
            {
                _dinnerLocations = value;
                RaisePropertyChanged(() => DinnerLocations);
            }
        }

        private bool _isOverseasMealLocationSelected;
        public bool IsOverseasMealLocationSelected
        {
            get { return _isOverseasMealLocationSelected; }
            set { SetProperty(ref _isOverseasMealLocationSelected, value); }
        }

        private bool _isLunchOverseasSelected;
        public bool IsLunchOverseasSelected
        {
            get { return _isLunchOverseasSelected; }
            set { SetProperty(ref _isLunchOverseasSelected, value); }
        }

        private bool _isDinnerOverseasSelected;
        public bool IsDinnerOverseasSelected
        {
            get { return _isDinnerOverseasSelected; }
            set { SetProperty(ref _isDinnerOverseasSelected, value); }
        }

        public ComponentsViewModel()
        {

        }

        public override void ViewAppearing()
        {
            // These fixed values overwrite whatever the fields held, each time the view appears.
            IsChecked = true;
            Location = "Vancouver, BC";
            Comments = "Initialized comments.";
            Date = DateTimeOffset.Now;

            // Each key is paired with the option text beside it; the keys are what the two choices
            // are told apart by.
            BinaryOptionModel = new BinaryOptionModel()
            {
                FirstKey = "1",
                FirstOptionText = "Dependent",
                SecondKey = "2",
                SecondOptionText = "Caregiver"
            };

            RefreshMealLocations();

            base.ViewAppearing();
        }

        private async Task RefreshMealLocations()
        {
            _mealZonesDictionary = await _dictionaryService.Get("MealZones");
            // On a null or empty result, all three lists keep their previous values (null on first
            // load) and the overseas flags are not touched.
            if (_mealZonesDictionary == null || !_mealZonesDictionary.Any())
            {
                return;
            }
            // This runs only after the emptiness check, so N/A appears only when at least one real
            // zone came back, and it is always the last entry.
            _mealZonesDictionary.Add(new DictionaryItem { Id = "NA", Title = "N/A" });
            // Each list projects its own DictionaryItemStringModel instances, so the three pickers
            // share no item objects and a selection in one does not affect the others.
            MealLocations = new SelectableListModel<DictionaryItemStringModel>(_mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)), OnMealLocationSelected);
            LunchLocations = new SelectableListModel<DictionaryItemStringModel>(_mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)), OnLunchMealLocationSelected);
            DinnerLocations = new SelectableListModel<DictionaryItemStringModel>(_mealZonesDictionary.Select(x => new DictionaryItemStringModel(x)), OnDinnerMealLocationSelected);
        }

        private void OnMealLocationSelected(DictionaryItemStringModel item)
        {
            // A null item or null Id yields false through the null-conditional chain and ??.
            // Picking the appended N/A entry (Id "NA") also gives false. The comparison is an
            // exact, case-sensitive string match.
            IsOverseasMealLocationSelected = item?.Id?.Equals(OVERSEAS_MEAL_ZONE_ID) ?? false;
        }

        private void OnLunchMealLocationSelected(DictionaryItemStringModel item)
        {
            IsLunchOverseasSelected = item?.Id?.Equals(OVERSEAS_MEAL_ZONE_ID) ?? false;
        }

        private void OnDinnerMealLocationSelected(DictionaryItemStringModel item)
        {
            IsDinnerOverseasSelected = item?.Id?.Equals(OVERSEAS_MEAL_ZONE_ID) ?? false;
        }

    }
}
