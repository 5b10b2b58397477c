/*
 * Exposes a map control to Lua scripts by forwarding pin, jump and clear calls to the inner
 * MapView and wrapping each returned pin in a PinWrapper so scripts only see IMapPin. Once a
 * location service is attached, its position updates redraw the current-location pin, with an
 * address looked up asynchronously. Those updates are ignored until a script has created a
 * current-location pin, which sets a private flag. The location handler is removed when the
 * dispatcher starts shutting down.
 */
using System;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.ControlsV2.Map;
using DevExpress.Xpf.Map;

namespace Velrinex.Client.Windows.Lua.Controls
{
    public partial class LuaMapView : UserInterfaceElement, IMapView
    {
        /// <summary>
        /// Registered without metadata, so WidthRequest and HeightRequest read as 0 until set;
        /// being dependency properties, XAML bindings can target them.
        /// </summary>
        private static readonly DependencyProperty WidthRequestProperty =
            DependencyProperty.Register(nameof(WidthRequest), typeof(double), typeof(LuaMapView));

        private static readonly DependencyProperty HeightRequestProperty =
            DependencyProperty.Register(nameof(HeightRequest), typeof(double), typeof(LuaMapView));

        /// <summary>
        /// The engine is cast with as, so an ILuaEngine that is not a LuaEngine reaches the base
        /// constructor as null.
        /// </summary>
        public LuaMapView(ILuaEngine engine) : base(engine as LuaEngine)
        {
            InitializeComponent();
            Width = 700;
            Height = 700;
            // Points the XAML root's bindings at this control, so markup can bind to WidthRequest,
            // HeightRequest and the other properties.
            this.MapRoot.DataContext = this;
        }

        public ILuaLocationService? LocationService
        {
            get => _locationService;
            set
            {
                // The field is stored first because the next line subscribes through the
                // LocationService getter, which reads it.
                _locationService = value;
                LocationService.LocationChanged += LocationService_OnLocationChanged;
                // Shutdown hook that later unsubscribes the location handler, see
                // Dispatcher_OnShutdownStarted.
                Dispatcher.ShutdownStarted += Dispatcher_OnShutdownStarted;
            }
        }

        private ILuaLocationService? _locationService;

        private void LocationService_OnLocationChanged(object? sender, EventArgs eventArgs)
        {
            // Only GeoPositionChangedEventArgs<GeoCoordinate> carries a position; any other
            // argument type is ignored.
            if (eventArgs is not GeoPositionChangedEventArgs<GeoCoordinate> someLocation) return;

            var latitude = someLocation.Position.Location.Latitude;
            var longitude = someLocation.Position.Location.Longitude;
            
            // Coordinates are read before this check but nothing is drawn until
            // AddCurrentLocationPin has run at least once.
            if (!_hasCurrentLocationPin) return;

            var service = this.LocationService;
            var address = new LuaPosition
            {
                Latitude = latitude,
                Longitude = longitude
            };
            // The address lookup is asynchronous; the pin is placed only when its task completes,
            // by the local handler below.
            service.GetFirstAddressForPositionAsync(address).TaskCompleted += OnAddressFound;

            void OnAddressFound(object o, LuaTaskEventArgs args)
            {
                // A null or non-string result becomes an empty description instead of failing.
                var adressString = args.Result as string ?? string.Empty;
                // Uses the latitude and longitude captured from this event, not values read when
                // the lookup completes.
                MapView.AddCurrentLocationPin(new GeoPoint(latitude, longitude), this.MyLocationStringLocalised, adressString);
            }
        }
        public double CalculateDistanceBetweenPoints(double latitude, double longitude)
        {
            // Measures from the given point to the current-location pin, so that pin must already
            // exist and have a GeoPoint location.
            return DistanceHelper.Calculate(new GeoPoint(latitude, longitude), this.MapView.CurrentLocationPin.Location as GeoPoint);
        }

        public void AttachLocationService(ILuaLocationService luaLocationService)
        {
            LocationService = luaLocationService;
        }

        /// <summary>
        /// Clears all pins, then re-adds a plain pin at the remembered current location or, if none
        /// exists, creates the current-location pin from defaultPosition, and finally centres on
        /// the current-location pin.
        /// </summary>
        public void BackToCurrentLocation(LuaPosition? defaultPosition, string defaultLabel, string defaultDescription)
        {
            MapView.ClearAllPins();

            if (MapView.CurrentLocationPin != null)
            {
                var latitude = MapView.CurrentLocationPin.Location.Latitude;
                var longitude = MapView.CurrentLocationPin.Location.Longitude;
                MapView.AddPin(new GeoPoint(latitude, longitude), defaultLabel, defaultDescription);
            }
            else
            {
                AddCurrentLocationPin(defaultPosition, defaultLabel, defaultDescription);
            }

            var wpin = new PinWrapper();
            wpin.Pin = MapView.CurrentLocationPin;
            // If no current-location pin exists at this point, JumpToPin finds no GeoPoint and the
            // map does not move.
            JumpToPin(wpin, 1);
        }

        public double WidthRequest
        {
            get => (double)this.GetValue(WidthRequestProperty);
            set => this.SetValue(WidthRequestProperty, value);
        }

        public double HeightRequest
        {
            get => (double)this.GetValue(HeightRequestProperty);
            set => this.SetValue(HeightRequestProperty, value);
        }

        public bool IsShowingUserLocation
        {
            get => _isShowingUserLocation;
            set => _isShowingUserLocation = value;
        }
        
        /// <summary>
        /// Wrapping the returned pin lets Lua pass it back later, for example to JumpToPin.
        /// </summary>
        public IMapPin AddPin(LuaPosition position, string label, string description)
        {
            var pin = MapView.AddPin(
                new GeoPoint(position.Latitude, position.Longitude),
                label,
                description
            );
            
            var wpin = new PinWrapper();
            wpin.Pin = pin;
            return wpin;
        }

        public IMapPin AddPin(double latitude, double longitude, string label, string description)
        {
            // If latitude is 100 or more, or longitude is above 180, both are replaced by a fixed
            // default position. For example, (120, 10) becomes the default, while (45, 10) is kept.
            if (latitude >= 100 || longitude > 180)
            {
                latitude = 50.08333;
                longitude = 14.41667;
            }
            var pin = MapView.AddPin(
                new GeoPoint(latitude, longitude),
                label,
                description
            );
            
            var wpin = new PinWrapper();
            wpin.Pin = pin;
            return wpin;
        }

        /// <summary>
        /// Returns null rather than an empty wrapper, so a script can test whether a
        /// current-location pin exists.
        /// </summary>
        public IMapPin? GetCurrentLocationPin()
        {
            if (MapView.CurrentLocationPin == null)
            {
                return null;
            }

            var wpin = new PinWrapper();
            wpin.Pin = MapView.CurrentLocationPin;
            return wpin;
        }

        public IMapPin AddCurrentLocationPin(LuaPosition position, string label, string description)
        {
            // Enables LocationService_OnLocationChanged, which ignores updates until this flag is
            // set.
            _hasCurrentLocationPin = true;
            
            var pin = MapView.AddCurrentLocationPin(
                new GeoPoint(position.Latitude, position.Longitude),
                label,
                description
            );
            
            var wpin = new PinWrapper();
            wpin.Pin = pin;
            return wpin;
        }

        public IMapPin AddCurrentLocationPin(double latitude, double longitude, string label, string description)
        {
            // Packs the raw coordinates into a LuaPosition and reuses the LuaPosition overload.
            return AddCurrentLocationPin(new LuaPosition
            {
                Latitude = latitude,
                Longitude = longitude
            }, label, description);
        }

        public void ClearAllPins()
        {
            MapView.ClearAllPins();
        }

        /// <summary>
        /// Only pins created here, which are PinWrapper instances holding a GeoPoint, can move the
        /// map; any other IMapPin returns silently.
        /// </summary>
        public void JumpToPin(IMapPin pin, double radiusInMiles)
        {
            GeoPoint? gp = null;
            if (pin is PinWrapper pw)
            {
                var coord = pw.Pin?.Location;
                if (coord != null) gp = coord as GeoPoint;
            }

            if (gp == null)
            {
                return;
            }

            JumpToPosition(gp.Latitude, gp.Longitude, radiusInMiles);
        }

        public void JumpToPosition(LuaPosition position, double radiusInMiles)
        {
            JumpToPosition(position.Latitude, position.Longitude, radiusInMiles);
        }

        public void JumpToPosition(double latitude, double longitude, double radiusInMiles)
        {
            this.MapView.JumpToPosition(latitude, longitude);
        }

        /// <summary>
        /// Static factory that builds the view for the given engine.
        /// </summary>
        public static LuaMapView CreateMapView(ILuaEngine engine) => new LuaMapView(engine);

        /// <summary>
        /// Explicit IUserInterfaceElement.Tag, backed by the element's own Tag property.
        /// </summary>
        object IUserInterfaceElement.Tag
        {
            get => Tag;
            set => Tag = value;
        }

        private void Dispatcher_OnShutdownStarted(object? sender, EventArgs e)
        {
            // Removes the handler added in the LocationService setter, so no location updates
            // arrive while the dispatcher shuts down.
            LocationService.LocationChanged -= LocationService_OnLocationChanged;
        }
        
        /// <summary>
        /// Label given to the current-location pin each time a location update redraws it.
        /// </summary>
        public string MyLocationStringLocalised = "Moje poloha";
        private bool _isShowingUserLocation = false;
        /// <summary>
        /// Set only by AddCurrentLocationPin; nothing shown resets it.
        /// </summary>
        private bool _hasCurrentLocationPin = false;
    }
}
