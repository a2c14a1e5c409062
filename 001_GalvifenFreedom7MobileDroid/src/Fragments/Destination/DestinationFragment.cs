/*
 * Shows a Google map with a place-search box and a bottom sheet of tabbed place lists for
 * restaurants, schools, stores and hospitals, plus a disclaimer page. A place picked from the
 * search box, a list row or a map pin all go through SelectPlaceById. That method loads details
 * through the view model, swaps the list sheet for a details sheet and frames the place on the
 * map. UnselectPlace reverses this and runs from the search clear button or from back. The map
 * arrives later through OnMapReady, so the drawing methods return early while _googleMap is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Gms.Location.Places;
using Android.Gms.Location.Places.UI;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Destination
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.destination.DestinationFragment")]
    public class DestinationFragment : BaseFragment<DestinationViewModel>, IOnMapReadyCallback, IBackPressedListener
    {
        /// <summary>
        /// The map and autocomplete fragments are added to the activity's fragment manager rather
        /// than a child manager, so this fragment removes them itself in OnDestroy and before
        /// re-adding them in OnCreateView.
        /// </summary>
        private FreedomPlaceAutocompleteFragment autocompleteFragment;
        private LinearLayout selectedPlaceContainer;
        private LinearLayout _placesTabContainer;
        private ViewPager _viewPager;
        private TabLayout _tabLayout;
        /// <summary>
        /// autocompleteClearButton and appBarEditText are looked up only in the Showed handler,
        /// once the autocomplete fragment has started, so they stay null until then.
        /// </summary>
        private View autocompleteClearButton;
        /// <summary>
        /// The two bottom sheets are shown alternately: tabsBehavior holds the category lists and
        /// selectedPlaceBehaivor holds the chosen place's details.
        /// </summary>
        private BottomSheetBehavior tabsBehavior;
        private BottomSheetBehavior selectedPlaceBehaivor;
        private AndroidX.AppCompat.Widget.AppCompatEditText appBarEditText;
        private SupportMapFragment mapFragment;
        /// <summary>
        /// Null until OnMapReady runs; every map-drawing path checks it first.
        /// </summary>
        private GoogleMap _googleMap;

        protected override int FragmentId => Resource.Layout.fragment_destination;

        /// <summary>
        /// The activity-level fragments are removed only while the activity itself is still alive.
        /// </summary>
        public override void OnDestroy()
        {
            if (!Activity.IsDestroyed)
            {
                if (mapFragment != null)
                {
                    var trans = Activity.SupportFragmentManager.BeginTransaction();
                    trans.Remove(mapFragment);
                    trans.Commit();
                }

                if (autocompleteFragment != null)
                {
                    var transaction = Activity.SupportFragmentManager.BeginTransaction();
                    transaction.Remove(autocompleteFragment);
                    transaction.Commit();
                }
            }
            base.OnDestroy();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            ShowHamburgerMenu = true;

            var set = this.SetBinding<DestinationFragment, DestinationViewModel>();
            set.Apply();

            GoogleMapOptions mapOptions = new GoogleMapOptions()
               .InvokeMapType(GoogleMap.MapTypeNormal)
               .InvokeZoomControlsEnabled(false)
               .InvokeCompassEnabled(false)
               .InvokeMapToolbarEnabled(false);

            // One transaction first removes any map and autocomplete fragments left from an
            // earlier view creation and then adds fresh ones. This keeps duplicates from stacking
            // in the map and mainView containers.
            var transaction = Activity.SupportFragmentManager.BeginTransaction();

            if (mapFragment != null)
                transaction.Remove(mapFragment);
            if (autocompleteFragment != null)
                transaction.Remove(autocompleteFragment);

            mapFragment = SupportMapFragment.NewInstance(mapOptions);

            transaction.Add(Resource.Id.map, mapFragment);
            // Registers this fragment as the callback; OnMapReady fires later, after the
            // transaction has run.
            mapFragment.GetMapAsync(this);

            autocompleteFragment = new FreedomPlaceAutocompleteFragment();

            transaction.Add(Resource.Id.mainView, autocompleteFragment);

            transaction.Commit();

            // Limits autocomplete predictions to establishments.
            AutocompleteFilter filterCities = new AutocompleteFilter.Builder()
                 .SetTypeFilter(AutocompleteFilter.TypeFilterEstablishment)
                 .Build();

            autocompleteFragment.SetMenuVisibility(true);
            autocompleteFragment.SetFilter(filterCities);
            autocompleteFragment.PlaceSelected += PlaceSelected;
            // Autocomplete errors appear as a long toast with the status code and message.
            autocompleteFragment.Error += (s, e) =>
            {
                Toast.MakeText(Activity, "Error: (" + e.Status.StatusCode + ") " + e.Status.StatusMessage, ToastLength.Long).Show();
            };
            // Showed is raised from the autocomplete fragment's OnStart, the first point where its
            // view exists, so the clear button and the search text field can be found here.
            autocompleteFragment.Showed += (s, e) =>
            {
                if (autocompleteFragment.View != null)
                {
                    autocompleteClearButton = autocompleteFragment.View.FindViewById(Resource.Id.place_autocomplete_clear_button);
                    autocompleteClearButton.Click += UnselectPlace;
                    appBarEditText = autocompleteFragment.View.FindViewById<AndroidX.AppCompat.Widget.AppCompatEditText>(Resource.Id.place_autocomplete_search_input);
                }
            };

            selectedPlaceContainer = view.FindViewById<LinearLayout>(Resource.Id.selectedPlaceView);

            _placesTabContainer = view.FindViewById<LinearLayout>(Resource.Id.placesView);

            SetUpTabs(view);

            // BottomSheetBehavior.From needs each container to carry a bottom sheet behavior in
            // its layout params. The list sheet starts expanded.
            selectedPlaceBehaivor = BottomSheetBehavior.From(selectedPlaceContainer);
            tabsBehavior = BottomSheetBehavior.From(_placesTabContainer);

            tabsBehavior.State = BottomSheetBehavior.StateExpanded;

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Paired with the removals in OnPause, so list selections act only while the screen is
            // resumed and the handlers don't pile up over resume cycles.
            ViewModel.HospitalList.PropertyChanged += PlaceSelectedFromHospitalList;
            ViewModel.RestaurantList.PropertyChanged += PlaceSelectedFromRestaurantList;
            ViewModel.StoreList.PropertyChanged += PlaceSelectedFromStoreList;
            ViewModel.SchoolList.PropertyChanged += PlaceSelectedFromSchoolList;
        }

        public override void OnPause()
        {
            base.OnPause();

            ViewModel.HospitalList.PropertyChanged -= PlaceSelectedFromHospitalList;
            ViewModel.RestaurantList.PropertyChanged -= PlaceSelectedFromRestaurantList;
            ViewModel.StoreList.PropertyChanged -= PlaceSelectedFromStoreList;
            ViewModel.SchoolList.PropertyChanged -= PlaceSelectedFromSchoolList;
        }

        /// <summary>
        /// CurrentMoveGeometry reframes the camera, RestaurantsLoaded draws restaurant pins and
        /// IsBusy drives the progress indicator.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.CurrentMoveGeometry))
            {
                ShowCurrentMoveOnMap();
            }
            else if(e.PropertyName == nameof(ViewModel.RestaurantsLoaded))
            {
                // Builds a selection event for tab 0 without changing the selected tab, so
                // restaurant pins are drawn whichever tab is showing.
                TabSelected(null, new TabLayout.TabSelectedEventArgs(_tabLayout.GetTabAt(0)));
            }
            else if(e.PropertyName == nameof(ViewModel.IsBusy))
            {
                _bindableProgress.Visible = ViewModel.IsBusy;
            }
        }

        /// <summary>
        /// A list view model reports a row choice by changing its PlaceId. Other property changes
        /// are ignored, and errors are caught inside SelectPlaceById.
        /// </summary>
        private async void PlaceSelectedFromHospitalList(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewModel.HospitalList.PlaceId)) return;

            await SelectPlaceById(ViewModel.HospitalList.PlaceId);
        }

        private async void PlaceSelectedFromRestaurantList(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewModel.RestaurantList.PlaceId)) return;

            await SelectPlaceById(ViewModel.RestaurantList.PlaceId);
        }

        private async void PlaceSelectedFromStoreList(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewModel.StoreList.PlaceId)) return;

            await SelectPlaceById(ViewModel.StoreList.PlaceId);
        }

        private async void PlaceSelectedFromSchoolList(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ViewModel.SchoolList.PlaceId)) return;

            await SelectPlaceById(ViewModel.SchoolList.PlaceId);
        }

        /// <summary>
        /// The order of the pages here fixes the tab positions 0 to 4. The icon switch below and
        /// TabSelected both rely on that order.
        /// </summary>
        private void SetUpTabs(View view)
        {
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.pager);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);

            _tabLayout.TabSelected += TabSelected;

            if (_viewPager != null)
            {
                // Each page gets the very list view model instance owned by DestinationViewModel,
                // so the PlaceId this screen watches is the one the page sets. The disclaimer gets
                // a new view model.
                var fragments = new List<MvxViewPagerFragmentInfo>
                {
                    new MvxViewPagerFragmentInfo("", "", typeof(RestaurantListFragment),
                        new MvxViewModelInstanceRequest(ViewModel.RestaurantList)),
                    new MvxViewPagerFragmentInfo("", "", typeof(SchoolListFragment),
                        new MvxViewModelInstanceRequest(ViewModel.SchoolList)),
                    new MvxViewPagerFragmentInfo("", "", typeof(StoreListFragment),
                        new MvxViewModelInstanceRequest(ViewModel.StoreList)),
                    new MvxViewPagerFragmentInfo("", "", typeof(HospitalListFragment),
                        new MvxViewModelInstanceRequest(ViewModel.HospitalList)),
                    new MvxViewPagerFragmentInfo("", "", typeof(DisclaimerFragment),
                    new MvxViewModelInstanceRequest(new DisclaimerViewModel()))
                };
                _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, Activity.SupportFragmentManager, fragments);
            }

            // SetupWithViewPager builds one tab per adapter page, so icons can be set only
            // afterwards.
            _tabLayout.SetupWithViewPager(_viewPager);

            // Icons map by position: 0 restaurant, 1 school, 2 shop, 3 healthcare, 4 tipsy. The
            // default case is reached only if there are more tabs than the five listed.
            for (int i = 0; i < _tabLayout.TabCount; i++)
            {
                int icon;

                switch (i)
                {
                    case 0:
                        icon = Resource.Drawable.ic_restaurant;
                        break;
                    case 1:
                        icon = Resource.Drawable.ic_school;
                        break;
                    case 2:
                        icon = Resource.Drawable.ic_shop;
                        break;
                    case 3:
                        icon = Resource.Drawable.ic_healthcare;
                        break;
                    case 4:
                        icon = Resource.Drawable.ic_tipsy;
                        break;
                    default:
                        icon = -1;
                        break;
                }

                _tabLayout.GetTabAt(i).SetIcon(icon);
            }
        }

        /// <summary>
        /// Positions 0 to 3 redraw pins for their category. The disclaimer tab at 4 leaves the map
        /// as it is.
        /// </summary>
        private void TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            switch (e.Tab.Position)
            {
                case 0:
                    ShowPinsForCategoryOnMap(ViewModel.RestaurantList.Places);
                    break;
                case 1:
                    ShowPinsForCategoryOnMap(ViewModel.SchoolList.Places);
                    break;
                case 2:
                    ShowPinsForCategoryOnMap(ViewModel.StoreList.Places);
                    break;
                case 3:
                    ShowPinsForCategoryOnMap(ViewModel.HospitalList.Places);
                    break;
            }
        }

        /// <summary>
        /// Clears every marker, including a selected-place marker, then adds one per place. Each
        /// marker is tagged with its place id so MarkerClick can select it. With no map or no
        /// places, nothing is cleared.
        /// </summary>
        private void ShowPinsForCategoryOnMap(IEnumerable<PlaceWrapper> places)
        {
            if (_googleMap == null || places == null)
                return;

            _googleMap.Clear();

            foreach (var p in places)
            {
                MarkerOptions marker = new MarkerOptions();
                marker.SetPosition(new LatLng(p.Geometry.Location.Lat, p.Geometry.Location.Lng));
                marker.SetTitle(p.Name);
                var googleMarker = _googleMap.AddMarker(marker);
                googleMarker.Tag = p.Place_Id;
            }
        }

        /// <summary>
        /// Ignores a missing place or empty id from the autocomplete fragment.
        /// </summary>
        private async void PlaceSelected(object sender, PlaceSelectedEventArgs e)
        {
            if (e.Place == null || string.IsNullOrEmpty(e.Place.Id))
                return;

            var placeId = e.Place.Id;

            await SelectPlaceById(placeId);
        }

        /// <summary>
        /// Undoes SelectPlaceById: hides the clear button and details sheet, restores and expands
        /// the list sheet, and empties the search text. It then redraws pins for the selected tab.
        /// </summary>
        private void UnselectPlace(object sender, EventArgs e)
        {
            autocompleteClearButton.Visibility = ViewStates.Gone;

            selectedPlaceContainer.Visibility = ViewStates.Gone;
            _placesTabContainer.Visibility = ViewStates.Visible;

            selectedPlaceBehaivor.State = BottomSheetBehavior.StateHidden;
            selectedPlaceBehaivor.Hideable = true;

            tabsBehavior.State = BottomSheetBehavior.StateExpanded;
            tabsBehavior.Hideable = true;

            // With this null, OnBackPressed stops consuming back presses.
            ViewModel.SelectedPlaceDetails = null;

            if (!string.IsNullOrEmpty(appBarEditText.Text))
            {
                appBarEditText.Text = "";
            }

            if (_googleMap == null) return;

            _googleMap.Clear();
            TabSelected(null, new TabLayout.TabSelectedEventArgs(_tabLayout.GetTabAt(_tabLayout.SelectedTabPosition)));
        }

        /// <summary>
        /// Switches the containers first so the details area shows while the view model loads. If
        /// no details come back it returns with that switch in place. Any exception is logged and
        /// swallowed, so the async void callers don't crash.
        /// </summary>
        private async Task SelectPlaceById(string placeId)
        {
            try
            {
                // View changes are posted to the UI thread with RunOnUiThread.
                Activity.RunOnUiThread(() =>
                {
                    autocompleteClearButton.Visibility = ViewStates.Visible;

                    selectedPlaceContainer.Visibility = ViewStates.Visible;
                    _placesTabContainer.Visibility = ViewStates.Gone;
                });

                await ViewModel.SetPlaceDetails(placeId);

                if (ViewModel.SelectedPlaceDetails == null) return;

                appBarEditText.Text = ViewModel.SelectedPlaceDetails.Name;

                if (_googleMap == null)
                    return;

                Activity.RunOnUiThread(() =>
                {
                    selectedPlaceBehaivor.State = BottomSheetBehavior.StateExpanded;
                    selectedPlaceBehaivor.Hideable = false;

                    tabsBehavior.State = BottomSheetBehavior.StateHidden;
                    tabsBehavior.Hideable = true;


                    MarkerOptions marker = new MarkerOptions();
                    // The pin sits 0.001 degrees of latitude north of the place's location, about
                    // 111 m.
                    marker.SetPosition(new LatLng(ViewModel.SelectedPlaceDetails.Geometry.Location.Lat + 0.001, ViewModel.SelectedPlaceDetails.Geometry.Location.Lng));
                    marker.SetTitle(ViewModel.SelectedPlaceDetails.Name);

                    LatLng southWest = new LatLng(ViewModel.SelectedPlaceDetails.Geometry.Viewport.SouthWest.Lat,
                        ViewModel.SelectedPlaceDetails.Geometry.Viewport.SouthWest.Lng);
                    LatLng northEast = new LatLng(ViewModel.SelectedPlaceDetails.Geometry.Viewport.NorthEast.Lat,
                        ViewModel.SelectedPlaceDetails.Geometry.Viewport.NorthEast.Lng);

                    _googleMap.Clear();
                    _googleMap.AddMarker(marker);
                    // Fits the camera to the place's own viewport with 10 px of padding.
                    _googleMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(southWest, northEast), 10));

                });
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
            }
        }

        /// <summary>
        /// Keeps the map and biases autocomplete results toward the visible region each time the
        /// camera settles. It also opens the place behind a tapped pin. The selected-place marker
        /// has no tag, so tapping it does nothing.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            if (googleMap == null)
                return;

            _googleMap = googleMap;

            googleMap.CameraIdle += (s, e) =>
            {
                var latLngBounds = googleMap.Projection.VisibleRegion.LatLngBounds;
                autocompleteFragment.SetBoundsBias(latLngBounds);
            };

            googleMap.MarkerClick += async (s, e) =>
            {
                var tag = (string)e.Marker.Tag;
                if (string.IsNullOrEmpty(tag))
                    return;

                await SelectPlaceById(tag);
            };
        }

        /// <summary>
        /// Fits the current move's viewport to the full display size. Padding is 12 percent of the
        /// width, truncated; for 1080 px that is 129.6, which becomes 129.
        /// </summary>
        private void ShowCurrentMoveOnMap()
        {
            if (_googleMap == null) return;

            if (ViewModel.CurrentMoveGeometry == null || ViewModel.CurrentMoveGeometry.Viewport == null)
                return;

            var southWestLocation = ViewModel.CurrentMoveGeometry?.Viewport?.SouthWest;
            var northEastLocation = ViewModel.CurrentMoveGeometry?.Viewport?.NorthEast;

            LatLngBounds bounds = new LatLngBounds(new LatLng(southWestLocation.Lat, southWestLocation.Lng), new LatLng(northEastLocation.Lat, northEastLocation.Lng));

            var width = Resources.DisplayMetrics.WidthPixels;
            var height = Resources.DisplayMetrics.HeightPixels;
            var padding = (int)(width * 0.12);

            _googleMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds, width, height, padding));
        }

        /// <summary>
        /// BackPressHandled tells the host whether back was consumed. With a place selected, back
        /// deselects it instead of leaving the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            if (ViewModel.SelectedPlaceDetails == null)
            {
                BackPressHandled = false;
            }
            else
            {
                BackPressHandled = true;
                UnselectPlace(null, EventArgs.Empty);
            }
        }
    }
}
