/*
 * Holds one travel meal's location choice, meal zone, country and city, and notifies the UI
 * through property changes and two events. When a location is picked and the list still begins
 * with an entry whose id is empty, OnMealLocationChanged drops that entry, rebuilds the list and
 * reselects the picked id. Otherwise it updates the overseas flag and raises MealLocationChanged.
 * Every assignment to the overseas flag also raises OnHeightChanged.
 */
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals
{
    public class TravelMealModel : MvxNotifyPropertyChanged
    {
        public event EventHandler OnHeightChanged;
        public event EventHandler MealLocationChanged;

        private bool _isOverseasMealLocationSelected;

        /// <summary>
        /// Location id that marks the overseas selection.
        /// </summary>
        private const string OVERSEAS_MEAL_ZONE_ID = "_INT";

        public bool IsOverseasMealLocationSelected
        {
            get => _isOverseasMealLocationSelected;
            set
            {
                SetProperty(ref _isOverseasMealLocationSelected, value);
                // Called after SetProperty on every assignment, so OnHeightChanged fires even when
                // the value is unchanged.
                RaiseOnHeightChanged();
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _locations;
        public SelectableListModel<DictionaryItemStringModel> MealLocations
        {
            get => _locations;
            set
            {
                // Replacing the list, as OnMealLocationChanged does, notifies bindings through the
                // raised change.
                _locations = value;
                RaisePropertyChanged(() => MealLocations);
            }
        }

        private string _mealZoneId;

        public string MealZoneId
        {
            get { return _mealZoneId; }
            set { SetProperty(ref _mealZoneId, value); }
        }

        public ValidCountry ValidCountry { get; set; } = new ValidCountry();
        public ValidCity ValidCity { get; set; } = new ValidCity();

        public TravelMealModel()
        {
        }

        public void OnMealLocationChanged(DictionaryItemStringModel item)
        {
            bool refresh = false;
            // Captured before the list is altered so the same id can be reselected after the
            // rebuild.
            string selectedId = MealLocations.Selected.Id;

            // Remove the unknown value
            if (MealLocations.Any() && string.IsNullOrEmpty(MealLocations.First().Id) && !string.IsNullOrEmpty(selectedId))
            {
                // The empty-id entry is dropped only once a real id is selected. For example, with
                // [empty, A, B] and A selected, the list becomes [A, B].
                refresh = true;
                MealLocations.RemoveAt(0);
            }

            if (refresh)
            {
                // Entries are copied into a new list that uses this method as its callback, and
                // the earlier selection is then found by id. The overseas flag and
                // MealLocationChanged are not updated in this branch.
                MealLocations = new SelectableListModel<DictionaryItemStringModel>(MealLocations.Select(x => new DictionaryItemStringModel(x.Id, x.Title)), OnMealLocationChanged);
                MealLocations.Select(MealLocations.First(x => x.Id == selectedId));
            }
            else
            {
                // A null item or null id counts as not overseas.
                IsOverseasMealLocationSelected = item?.Id?.Equals(OVERSEAS_MEAL_ZONE_ID) ?? false;
                MealLocationChanged?.Invoke(this, null);
            }
        }

        public void RaiseOnHeightChanged()
        {
            OnHeightChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
