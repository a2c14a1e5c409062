/*
 * Drives the destination screen. It shows four place categories, lets the user pick one, and loads
 * the details of a tapped place from the places service. The constructor builds one list view
 * model per category, all sharing one IPlacesService. It watches the restaurant list so that the
 * busy flag clears and that list becomes current once its Places arrive. SelectItemCommand swaps
 * CurrentCategoryPlaces between the four lists. ItemClickCommand fetches details, turns them into
 * a GooglePlaceDetailsWrapper and publishes them through SelectedPlaceDetails, whose setter also
 * refreshes the derived rating flag and the detail rows.
 */
using Acr.Settings;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Settings;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public partial class DestinationViewModel : BaseViewModel
    {
        private IPlacesService _placesService;
        /// <summary>
        /// Set only by the restaurant list's Places handler in the constructor, and exposed through
        /// RestaurantsLoaded.
        /// </summary>
        private bool _restaurantsLoaded = false;

        /// <summary>
        /// Resolved from the MvvmCross IoC container on first read and then cached. The constructor
        /// reads it, so resolution happens while this view model is being built.
        /// </summary>
        public IPlacesService PlacesService
        {
            get
            {
                if (_placesService == null) _placesService = Mvx.IoCProvider.Resolve<IPlacesService>();
                return _placesService;
            }
        }

        /// <summary>
        /// Expression-bodied, so each read builds a fresh command that closes this view model
        /// through the navigator.
        /// </summary>
        private IMvxAsyncCommand _backBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        /// <summary>
        /// Clears the busy flag when the view leaves, so it does not stay set if restaurants never
        /// finished loading.
        /// </summary>
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            IsBusy = false;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
        }

        public IMvxAsyncCommand BackBtnClickCommand => _backBtnClickCommand;

        public DestinationViewModel()
        {
            try
            {
                // IsBusy stays true until the restaurant list raises a change for Places or the
                // view disappears.
                IsBusy = true;

                RestaurantList = new RestaurantListViewModel(PlacesService);
                // Establecemos eventos para saber que se ha hecho la búsqueda de restaurantes
                RestaurantList.PropertyChanged += (s, e) =>
                {
                    // Only the Places change is handled, and other property changes on the
                    // restaurant list are ignored. Every Places change makes the restaurant list
                    // current again, even if another category had been chosen.
                    if (e.PropertyName == nameof(RestaurantList.Places))
                    {
                        // Ocultamos el ActivityIndicator
                        RestaurantsLoaded = true;
                        CurrentCategoryPlaces = RestaurantList;
                        IsBusy = false;
                    }
                };

                // These three lists are created but not watched, so their loading touches neither
                // IsBusy nor the current category.
                HospitalList = new HospitalListViewModel(PlacesService);
                StoreList = new StoreListViewModel(PlacesService);
                SchoolList = new SchoolListViewModel(PlacesService);
            }
            catch (Exception)
            {
            }
        }

        public bool RestaurantsLoaded
        {
            get
            {
                return _restaurantsLoaded;
            }

            set
            {
                _restaurantsLoaded = value;
                RaisePropertyChanged(() => RestaurantsLoaded);
            }
        }

        public string Title
        {
            get
            {
                return TextSource.GetText("_MOBILE_DESTINATION");
            }
        }

        public string GoogleMapDisclaimer
        {
            get
            {
                return TextSource.GetText("DESTINATION_GOOGLEMAPDISCLAIMER");
            }
        }

        private GoogleGeometry _currentMoveGeometry;
        /// <summary>
        /// Holds the location found for the destination country by OnCurrentMoveSettingInit.
        /// </summary>
        public GoogleGeometry CurrentMoveGeometry
        {
            get
            {
                return _currentMoveGeometry;
            }
            set
            {
                _currentMoveGeometry = value;
                RaisePropertyChanged(() => CurrentMoveGeometry);
            }
        }

        public RestaurantListViewModel RestaurantList { get; private set; }
        public HospitalListViewModel HospitalList { get; private set; }
        public StoreListViewModel StoreList { get; private set; }
        public SchoolListViewModel SchoolList { get; private set; }

        private GooglePlaceDetailsWrapper _selectedPlaceDetails;
        /// <summary>
        /// The setter also raises changes for SelectedPlaceHasRating and SelectedPlaceItems,
        /// because both are computed from this value and have no setters of their own.
        /// </summary>
        public GooglePlaceDetailsWrapper SelectedPlaceDetails
        {
            get
            {
                return _selectedPlaceDetails;
            }
            set
            {
                _selectedPlaceDetails = value;
                RaisePropertyChanged(() => SelectedPlaceDetails);
                RaisePropertyChanged(() => SelectedPlaceHasRating);
                RaisePropertyChanged(() => SelectedPlaceItems);
            }
        }

        public bool SelectedPlaceHasRating
        {
            get
            {
                // False when nothing is selected or when Rating is 0 or below. A place rated 4.5
                // gives true.
                return SelectedPlaceDetails != null && SelectedPlaceDetails.Rating > 0;
            }
        }

        private string _selectedPlaceName;
        public string SelectedPlaceName
        {
            get
            {
                return _selectedPlaceName;
            }

            set
            {
                _selectedPlaceName = value;
                RaisePropertyChanged(() => SelectedPlaceName);
            }
        }

        private float _selectedPlaceRating;
        public float SelectedPlaceRating
        {
            get
            {
                return _selectedPlaceRating;
            }

            set
            {
                _selectedPlaceRating = value;
                RaisePropertyChanged(() => SelectedPlaceRating);
            }
        }

        private string _selectedPlaceAddress;
        public string SelectedPlaceAddress
        {
            get
            {
                return _selectedPlaceAddress;
            }

            set
            {
                _selectedPlaceAddress = value;
                RaisePropertyChanged(() => SelectedPlaceAddress);
            }
        }

        private string _selectedPlaceAttributions;
        public string SelectedPlaceAttributions
        {
            get
            {
                return _selectedPlaceAttributions;
            }

            set
            {
                _selectedPlaceAttributions = value;
                RaisePropertyChanged(() => SelectedPlaceAttributions);
            }
        }

        private string _selectedPlacePhoneNumber;
        public string SelectedPlacePhoneNumber
        {
            get
            {
                return _selectedPlacePhoneNumber;
            }

            set
            {
                _selectedPlacePhoneNumber = value;
                RaisePropertyChanged(() => SelectedPlacePhoneNumber);
            }
        }

        private string _selectedPlaceTypes;
        public string SelectedPlaceTypes
        {
            get
            {
                return _selectedPlaceTypes;
            }
            set
            {
                _selectedPlaceTypes = value;
                RaisePropertyChanged(() => SelectedPlaceTypes);
            }
        }

        private string _selectedPlaceWebSite;
        public string SelectedPlaceWebsite
        {
            get
            {
                return _selectedPlaceWebSite;
            }
            set
            {
                _selectedPlaceWebSite = value;
                RaisePropertyChanged(() => SelectedPlaceWebsite);
            }
        }

        private string _selectedPlacePriceLevel;
        public string SelectedPlacePriceLevel
        {
            get
            {
                return _selectedPlacePriceLevel;
            }
            set
            {
                _selectedPlacePriceLevel = value;
                RaisePropertyChanged(() => SelectedPlacePriceLevel);
            }
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// Fetches the details, downloads the icon bytes, and only then assigns
        /// SelectedPlaceDetails, so bindings see the finished wrapper in one change. Types are
        /// joined with " · " and underscores become spaces, so ["point_of_interest", "hospital"]
        /// becomes "point of interest · hospital". Weekday opening-hour lines are joined with the
        /// platform newline. Null types or null hours stay null.
        /// </summary>
        public async Task SetPlaceDetails(string placeId)
        {
            var details = await PlacesService.GetPlaceDetails(placeId);
            var detailsWrapper = new GooglePlaceDetailsWrapper
            {
                Address = details.Address,
                PhoneNumber = details.PhoneNumber,
                Geometry = details.Geometry,
                Icon = await GetIconFromUrl(details.Icon),
                Name = details.Name,
                PlaceId = details.PlaceId,
                Scope = details.Scope,
                Rating = details.Rating,
                Types = details.Types != null ? details.Types.Aggregate("", (a, b) => ((string.IsNullOrEmpty(a) ? "" : a + " · ") + b.Replace('_', ' '))) : null,
                Url = details.Url,
                Vicinity = details.Vicinity,
                Website = details.Website,
                OpenHoursInfo = details.OpeningHours != null && details.OpeningHours.Weekday_text != null ? details.OpeningHours.Weekday_text.Aggregate("", (a, b) => ((string.IsNullOrEmpty(a) ? "" : a + System.Environment.NewLine) + b)) : null,
            };
            // Copied only when present, so otherwise the wrapper keeps null and
            // CreateSelectedPlaceItems leaves out the phone row.
            if (details.PhoneNumberInternational != null) detailsWrapper.PhoneNumberInternational = details.PhoneNumberInternational;

            SelectedPlaceDetails = detailsWrapper;
        }

        /// <summary>
        /// Creates and disposes its own HttpClient on each call and returns the whole response body
        /// as the icon bytes.
        /// </summary>
        private static async Task<byte[]> GetIconFromUrl(string url)
        {
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                return await httpClient.GetByteArrayAsync(url);
            }
        }

        // Detecta cuando se cambia el setting y pide actualizar datos
        protected async override Task OnCurrentMoveSettingInit()
        {
            // Only the country is passed, with province and city null, so the lookup is by country
            // alone.
            var geometry = await PlacesService.GetLocation(CurrentMoveSetting.DestinationCountry, null, null);
            CurrentMoveGeometry = geometry;
        }

        /// <summary>
        /// Built fresh on every read from localized strings.
        /// </summary>
        public Item[] Items
        {
            get
            {
                return CreateItems();
            }
        }

        /// <summary>
        /// Recomputed on every read as a new list, so views refresh it only when a change for this
        /// property is raised.
        /// </summary>
        public List<Item> SelectedPlaceItems
        {
            get
            {
                return CreateSelectedPlaceItems();
            }
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
            }
        }

        public string SearchString
        {
            get
            {
                return TextSource.GetText("RELOCATION_SEARCHBTN");
            }
        }

        /// <summary>
        /// Public text/image pair shared by the category list and the selected-place rows. Both
        /// values are fixed when the pair is constructed.
        /// </summary>
        public class Item
        {
            private string _text;
            private string _image;

            public string Text => _text;

            public string Image => _image;

            public Item(string text, string image)
            {
                this._text = text;
                this._image = image;
            }
        }

        /// <summary>
        /// Rows come in the order address, international phone, opening hours, website, and any
        /// null or empty value is skipped. With no selection the list is empty. The opening-hours
        /// row has an empty image key. For example, details with only an address and a website give
        /// two rows.
        /// </summary>
        private List<Item> CreateSelectedPlaceItems()
        {
            var items = new List<Item>(4);
            if (SelectedPlaceDetails == null) return items;
            if (!String.IsNullOrEmpty(SelectedPlaceDetails.Address)) items.Add(new Item(SelectedPlaceDetails.Address, "address"));
            if (!String.IsNullOrEmpty(SelectedPlaceDetails.PhoneNumberInternational)) items.Add(new Item(SelectedPlaceDetails.PhoneNumberInternational, "phone"));
            if (!String.IsNullOrEmpty(SelectedPlaceDetails.OpenHoursInfo)) items.Add(new Item(SelectedPlaceDetails.OpenHoursInfo, ""));
            if (!String.IsNullOrEmpty(SelectedPlaceDetails.Website)) items.Add(new Item(SelectedPlaceDetails.Website, "site"));
            return items;
        }

        /// <summary>
        /// The order is restaurants, hospitals, stores, schools. Each Image key must match a case
        /// label in SelectItemCommand, or selecting that entry changes nothing but IsSelected.
        /// </summary>
        private Item[] CreateItems()
        {
            return new Item[] {
                new Item(TextSource.GetText("DESTINATION_RESTAURANTS"), "restaurant"),
                new Item(TextSource.GetText("DESTINATION_HOSPITALS"), "hospital"),
                new Item(TextSource.GetText("DESTINATION_STORES"), "store"),
                new Item(TextSource.GetText("DESTINATION_SCHOOLS"), "school") };
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        private IMvxCommand<Item> _selectItemCommand;
        public IMvxCommand<Item> SelectItemCommand
        {
            get
            {
                // Created once and cached. The Image key picks the category list and sets
                // SearchText to that category's localized name. IsSelected turns true inside a
                // matching case and is set back to false after the switch, so it reads false once
                // the command returns.
                return _selectItemCommand ?? (_selectItemCommand = new MvxCommand<Item>((item) =>
                {
                    switch (item.Image)
                    {
                        case "restaurant":
                            CurrentCategoryPlaces = RestaurantList;
                            IsSelected = true;
                            SearchText = TextSource.GetText("DESTINATION_RESTAURANTS");
                            break;
                        case "hospital":
                            CurrentCategoryPlaces = HospitalList;
                            IsSelected = true;
                            SearchText = TextSource.GetText("DESTINATION_HOSPITALS");
                            break;
                        case "store":
                            CurrentCategoryPlaces = StoreList;
                            IsSelected = true;
                            SearchText = TextSource.GetText("DESTINATION_STORES");
                            break;
                        case "school":
                            CurrentCategoryPlaces = SchoolList;
                            IsSelected = true;
                            SearchText = TextSource.GetText("DESTINATION_SCHOOLS");
                            break;
                    }
                    IsSelected = false;
                }));
            }
        }

        public IMvxAsyncCommand<PlaceWrapper> ItemClickCommand
        {
            get
            {
                // A new command is built on each read. It awaits the detail fetch before raising
                // SelectedPlaceItems, so the rows match the new place. If the fetch throws, that
                // raise is skipped.
                return new MvxAsyncCommand<PlaceWrapper>(async (item) =>
                {
                    await SetPlaceDetails(item.Place_Id);
                    RaisePropertyChanged(nameof(SelectedPlaceItems));
                });
            }
        }

        /// <summary>
        /// Lets callers make bound views re-read the detail rows without changing the selection.
        /// </summary>
        public void UpdateSelectedItems()
        {
            RaisePropertyChanged(nameof(SelectedPlaceItems));
        }

        private PlacesByCategoryViewModel _currentCategoryPlaces;
        /// <summary>
        /// This is the list the view shows. It is set by the restaurant Places handler and by
        /// SelectItemCommand, and stays null until one of them runs.
        /// </summary>
        public PlacesByCategoryViewModel CurrentCategoryPlaces
        {
            get
            {
                return _currentCategoryPlaces;
            }
            set
            {
                _currentCategoryPlaces = value;
                RaisePropertyChanged(() => CurrentCategoryPlaces);
            }
        }
    }
}
