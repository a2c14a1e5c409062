// Stand-in for the Xamarin Google Play Services Maps and Places bindings: the map keeps the area the camera was moved to (nothing is drawn, no tiles are fetched); the place search fragment shows a search field and a clear button.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }

        public LatLng Northeast { get; }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }

    public class Marker : Java.Lang.Object
    {
        internal Marker(MarkerOptions options)
        {
            Position = options.Position;
            Title = options.Title;
        }

        public LatLng Position { get; }

        public string Title { get; }

        public object Tag { get; set; }
    }

    public class VisibleRegion : Java.Lang.Object
    {
        internal VisibleRegion(LatLngBounds bounds)
        {
            LatLngBounds = bounds;
        }

        public LatLngBounds LatLngBounds { get; }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
        /// <summary>
        /// These setters keep nothing in this stub and return the same options, whereas in the Maps
        /// SDK they set the map type and the controls that the map starts with.
        /// </summary>
        public GoogleMapOptions InvokeMapType(int mapType) => this;

        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) => this;

        public GoogleMapOptions InvokeCompassEnabled(bool enabled) => this;

        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) => this;
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLngBounds bounds)
        {
            Bounds = bounds;
        }

        internal LatLngBounds Bounds { get; }
    }

    public static class CameraUpdateFactory
    {
        /// <summary>
        /// This stub ignores the padding (and the size in the other overload): the visible region
        /// afterwards equals the bounds exactly, whereas the Maps SDK fits them inside the padded
        /// view.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(bounds);

        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int width, int height, int padding) => new CameraUpdate(bounds);
    }

    /// <summary>A map: it keeps the area the camera was moved to.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        private LatLngBounds _visible = new LatLngBounds(new LatLng(0, 0), new LatLng(0, 0));

        public Projection Projection => new Projection(_visible);

        public event EventHandler CameraIdle;

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        /// <summary>
        /// This stub does nothing here, because it keeps no markers; in the Maps SDK, Clear removes
        /// the markers and shapes drawn on the map.
        /// </summary>
        public void Clear()
        {
        }

        public Marker AddMarker(MarkerOptions options) => new Marker(options);

        /// <summary>
        /// This stub raises CameraIdle at once, inside this call; the Maps SDK raises it later,
        /// once the camera has stopped moving.
        /// </summary>
        public void MoveCamera(CameraUpdate update)
        {
            _visible = update.Bounds;
            CameraIdle?.Invoke(this, EventArgs.Empty);
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public Marker Marker { get; }
        }
    }

    public class Projection : Java.Lang.Object
    {
        internal Projection(LatLngBounds visible)
        {
            VisibleRegion = new VisibleRegion(visible);
        }

        public VisibleRegion VisibleRegion { get; }
    }

    /// <summary>A fragment holding a map: the map is handed to the callback once the fragment's view exists.</summary>
    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        private readonly List<IOnMapReadyCallback> _callbacks = new List<IOnMapReadyCallback>();
        private GoogleMap _map;

        /// <summary>
        /// This stub ignores the options, so the map does not get their type or control settings.
        /// </summary>
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (_map != null)
            {
                callback.OnMapReady(_map);
                return;
            }

            _callbacks.Add(callback);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new FrameLayout(Activity);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _map ??= new GoogleMap();
            foreach (var callback in _callbacks.ToArray())
            {
                callback.OnMapReady(_map);
            }

            _callbacks.Clear();
        }
    }
}

namespace Android.Gms.Common.Apis
{
    public class Statuses : Java.Lang.Object
    {
        public int StatusCode { get; }

        public string StatusMessage { get; }
    }
}

namespace Android.Gms.Location.Places
{
    public class Place : Java.Lang.Object
    {
        public string Id { get; }
    }

    public class AutocompleteFilter : Java.Lang.Object
    {
        public const int TypeFilterEstablishment = 34;

        private AutocompleteFilter(int typeFilter)
        {
            TypeFilter = typeFilter;
        }

        public int TypeFilter { get; }

        public class Builder : Java.Lang.Object
        {
            private int _typeFilter;

            public Builder SetTypeFilter(int typeFilter)
            {
                _typeFilter = typeFilter;
                return this;
            }

            public AutocompleteFilter Build() => new AutocompleteFilter(_typeFilter);
        }
    }

    public class PlaceSelectedEventArgs : EventArgs
    {
        public Place Place { get; }
    }

    public class PlaceErrorEventArgs : EventArgs
    {
        public Android.Gms.Common.Apis.Statuses Status { get; }
    }
}

namespace Android.Gms.Location.Places.UI
{
    /// <summary>
    /// The place search box: its view holds a search field and a clear button under the app's ids place_autocomplete_search_input
    /// and place_autocomplete_clear_button; it keeps its filter and bias.
    /// </summary>
    public class SupportPlaceAutocompleteFragment : AndroidX.Fragment.App.Fragment
    {
        public AutocompleteFilter Filter { get; private set; }

        public event EventHandler<PlaceSelectedEventArgs> PlaceSelected;

        public event EventHandler<PlaceErrorEventArgs> Error;

        public void SetFilter(AutocompleteFilter filter) => Filter = filter;

        /// <summary>
        /// This stub drops the bounds; in the Places library they bias the search's suggestions
        /// towards that area.
        /// </summary>
        public void SetBoundsBias(Android.Gms.Maps.Model.LatLngBounds bounds)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var layout = new LinearLayout(Activity);
            layout.AddView(new AndroidX.AppCompat.Widget.AppCompatEditText(Activity) { Id = AppId("place_autocomplete_search_input") });
            layout.AddView(new ImageButton(Activity) { Id = AppId("place_autocomplete_clear_button"), Visibility = ViewStates.Gone });
            return layout;
        }

        private int AppId(string name) => Resources.GetIdentifier(name, "id", Activity.PackageName);
    }
}
