/*
 * Hosts a map of pins, a user-position readout and reverse geocoding, and lets background threads
 * query them. A GeoCoordinateWatcher feeds positions into CurrentLocation and centers the map on
 * the first fix. A geocode provider fills AddressList with place names. Two AutoResetEvents let
 * blocking callers wait for those asynchronous results, with a timeout. PinList is kept alongside
 * PinStorage.Items so pins can be found again, replaced and removed. Dependency properties are
 * read and written on the UI thread, so the wait-based methods hop through Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Map;
using System.Device.Location;
using System.Threading;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Velrinex.Client.Windows.ControlsV2.Map
{
    /// <summary>
    /// Interaction logic for MapControl.xaml
    /// </summary>
    public partial class MapControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Assigned either from outside through Watcher or by StartWatcher; SetUserPosition reads
        /// its last known position.
        /// </summary>
        private GeoCoordinateWatcher _watcher;
        /// <summary>
        /// Holds the same pins as PinStorage.Items; AddPin and ClearAllPins change both together.
        /// </summary>
        private readonly ObservableCollection<MapPin> _pushPins = new ObservableCollection<MapPin>();
        /// <summary>
        /// Replaced by a new instance on each successful geocode result rather than cleared.
        /// </summary>
        private ObservableCollection<string> _addressList = new ObservableCollection<string>();

        /// <summary>
        /// Signaled by the geocode handler; GetAddressFromPosition and GetAddressList block on it.
        /// </summary>
        private readonly AutoResetEvent _getAddressRelatedPosition = new AutoResetEvent(false);
        /// <summary>
        /// Signaled only on the first position fix, which GetCurrentLocation waits for.
        /// </summary>
        private readonly AutoResetEvent _getPosition = new AutoResetEvent(false);

        /// <summary>
        /// Ensures only the first fix recenters the map, so later fixes do not pull the view away
        /// from where the user moved it.
        /// </summary>
        private bool _isUserPosSet;

        public MapControl()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        private static readonly DependencyProperty MapHeightProperty =
            DependencyProperty.Register("MapHeight", typeof (double), typeof(MapControl));

        private static readonly DependencyProperty MapWidthProperty =
            DependencyProperty.Register("MapWidth", typeof (double), typeof(MapControl));

        private static readonly DependencyProperty ZoomLevelProperty =
            DependencyProperty.Register("ZoomLevel", typeof(int), typeof(MapControl));

        private static readonly DependencyProperty CurrentLocationProperty =
            DependencyProperty.Register("CurrentLocation", typeof (GeoPoint), typeof(MapControl));

        private static readonly DependencyProperty CenterPointInternalProperty =
            DependencyProperty.Register("CenterPointInternal", typeof (GeoPoint), typeof(MapControl));

        /// <summary>
        /// Only CenterPoint has a change callback; it copies the point into CenterPointInternal.
        /// </summary>
        private static readonly DependencyProperty CenterPointProperty =
            DependencyProperty.Register("CenterPoint", typeof (GeoPoint), typeof(MapControl),
                                        new FrameworkPropertyMetadata((s, e) => ((MapControl) s).PropertyChangedCallback(ref e)));

        private static readonly DependencyProperty EnableZoomingProperty =
            DependencyProperty.Register("EnableZooming", typeof (bool), typeof(MapControl));

        private static readonly DependencyProperty IsShowingUserLocationProperty =
            DependencyProperty.Register("IsShowingUserLocation", typeof (bool), typeof(MapControl));

        private static readonly DependencyProperty KindProperty =
            DependencyProperty.Register("Kind", typeof (BingMapKind), typeof(MapControl));

        public int ZoomLevel
        {
            get { return (int) GetValue(ZoomLevelProperty); }
            set
            {
                SetValue(ZoomLevelProperty, value);
            }
        }

        public GeoPoint CenterPoint
        {
            // The getter is private, so outside code can set the center but not read it back.
            private get { return (GeoPoint) GetValue(CenterPointProperty); }
            set
            {
                SetValue(CenterPointProperty, value);
            }
        }

        public GeoPoint CenterPointInternal
        {
            get { return (GeoPoint) GetValue(CenterPointInternalProperty); }
            set
            {
                SetValue(CenterPointInternalProperty, value);
            } 
        }

        public GeoPoint CurrentLocation
        {
            get { return (GeoPoint) GetValue(CurrentLocationProperty); }
            set
            {
                SetValue(CurrentLocationProperty, value);
            }
        }

        public double MapWidth
        {
            get { return (double) GetValue(MapWidthProperty); }
            set
            {
                SetValue(MapWidthProperty, value);
            }
        }

        public double MapHeight
        {
            get { return (double) GetValue(MapHeightProperty); }
            set
            {
                SetValue(MapHeightProperty, value);
            }
        }

        public bool EnableZooming
        {
            get { return (bool) GetValue(EnableZoomingProperty); }
            private set { SetValue(EnableZoomingProperty, value); }
        }

        public BingMapKind Kind
        {
            get { return (BingMapKind) GetValue(KindProperty); }
            private set { SetValue(KindProperty, value); }
        }

        public bool IsShowingUserLocation
        {
            get { return (bool)GetValue(IsShowingUserLocationProperty); }
            set
            {
                SetValue(IsShowingUserLocationProperty, value);
            }
        }

        #endregion
        #region General Purpose Functions

        public GeoCoordinateWatcher Watcher
        {
            get { return _watcher; }
            set
            {
                _watcher = value;
            }
        }

        private ObservableCollection<MapPin> PinList
        {
            get { return _pushPins; }
        }

        private ObservableCollection<string> AddressList
        {
            get { return _addressList; }
            set { _addressList = value; }
        }

        /// <summary>
        /// Converts the click position to map coordinates and drops a pin there, with "lat, lon"
        /// text as its description.
        /// </summary>
        private void MapControlView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var point = PushPins.ScreenToGeoPoint(e.GetPosition(PushPins));

            AddPin(point, @"Some place ", point.Latitude.ToString() + @", " +
                point.Longitude.ToString());
        }

        /// <summary>
        /// When the value goes from null to set, it is mirrored into CenterPointInternal. Clearing
        /// is undone: setting A to null runs this with old A and new null, which sets CenterPoint
        /// back to A. That re-enters with old null and new A, which mirrors A again. A change
        /// between two non-null points does not touch CenterPointInternal.
        /// </summary>
        private void PropertyChangedCallback(ref DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue == null && args.NewValue != null)
            {
                CenterPoint = args.NewValue as GeoPoint;
                CenterPointInternal = CenterPoint;
            }
            else if (args.OldValue != null && args.NewValue == null)
                CenterPoint = args.OldValue as GeoPoint;
        }

        #endregion
        #region Gps Functions

        /// <summary>
        /// Raised on the watcher's thread, so every property write goes through Dispatcher.Invoke.
        /// The first fix also centers the map and releases GetCurrentLocation.
        /// </summary>
        public void WatcherPositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            Dispatcher.Invoke(() => CurrentLocation = new GeoPoint(e.Position.Location.Latitude, e.Position.Location.Longitude));
            if (_isUserPosSet == false)
            {
                _isUserPosSet = true;
                Dispatcher.Invoke(() => CenterPointInternal = CurrentLocation);
                _getPosition.Set();
            }
        }

        #endregion
        #region Geocoding Functions

        /// <summary>
        /// On a non-success code, the old list stays and no signal is sent, so waiters run until
        /// their timeout.
        /// </summary>
        private void BingGeocodeDataProvider_LocationInformationReceived(object sender,
                                                                         LocationInformationReceivedEventArgs e)
        {
            var result = e.Result;

            if (result.ResultCode != RequestResultCode.Success)
                return;

            // A new collection is made, so a list returned earlier by GetAddressList is not
            // changed by later results.
            AddressList = new ObservableCollection<string>();

            var infos = result.Locations;
            for (var i = 0; i < infos.Length; i++)
            {
                var info = infos[i];

                AddressList.Add(info.DisplayName);
            }
            _getAddressRelatedPosition.Set();
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Walks from the last index down, so each RemoveAt leaves the lower indexes valid.
        /// </summary>
        public void ClearAllPins()
        {
            var index = PinList.Count - 1;
            while (index >= 0)
            {
                PinStorage.Items.Remove(PinList[index]);
                PinList.RemoveAt(index);
                index--;
            }
        }

        /// <summary>
        /// Coordinates within 0.0001 of (0, 0) count as no position and give the world view. For
        /// example, (0.00005, 0) gets zoom 0, while (48.2, 16.4) gets zoom 16.
        /// </summary>
        public void JumpToPosition(double latitude, double longitude)
        {
            CenterPoint = new GeoPoint(latitude, longitude);
            ZoomLevel = (Math.Abs(latitude) < 0.0001 && Math.Abs(longitude) < 0.0001) ? 0 : 16;
        }

        /// <summary>
        /// A pin at the same location is replaced rather than added again. The method returns right
        /// after changing PinList, because letting the foreach go on over a changed collection
        /// would throw.
        /// </summary>
        public MapPin AddPin(GeoPoint point, string label, string description)
        {
            var pin = new MapPin(point, label, description);
            foreach (var item in PinList)
            {
                if (item.Location != point) continue;
                PinList.Remove(item);
                PinList.Add(pin);
                PinStorage.Items.Remove(item);
                PinStorage.Items.Add(pin);
                return pin;
            }
            PinList.Add(pin);
            PinStorage.Items.Add(pin);
            return pin;
        }

        /// <summary>
        /// An unknown position falls back to (0, 0), which JumpToPosition would show at zoom 0.
        /// </summary>
        private GeoPoint SetUserPosition()
        {
            var position = Watcher.Position.Location;
            CenterPointInternal = !position.IsUnknown
                                      ? new GeoPoint(position.Latitude, position.Longitude)
                                      : new GeoPoint(0, 0);
            CurrentLocation = CenterPointInternal;

            return CenterPointInternal;
        }

        /// <summary>
        /// The handler is attached before TryStart so the first fix is not missed. TryStart waits
        /// up to 2000 ms and may show the permission prompt.
        /// </summary>
        private void StartWatcher()
        {
            Watcher = new GeoCoordinateWatcher();
            Watcher.PositionChanged += WatcherPositionChanged;
            Watcher.TryStart(false, TimeSpan.FromMilliseconds(2000));
        }

        /// <summary>
        /// Sends the request on the UI thread, then blocks the calling thread until the handler
        /// signals or the timeout ends. After a timeout or a failed lookup, AddressList may still
        /// hold earlier results. It returns the first entry, or null when the list is empty.
        /// </summary>
        public string GetAddressFromPosition(GeoPoint point, int timeout)
        {
            Dispatcher.Invoke(new Action(() => geocodeProvider.RequestLocationInformation(point, timeout)));

            _getAddressRelatedPosition.Reset();
            _getAddressRelatedPosition.WaitOne(timeout);

            if (AddressList.Count <= 0) return null;

            return AddressList[0];
        }

        /// <summary>
        /// Geocodes CurrentLocation with no request timeout; only the wait is limited. It returns
        /// whichever list instance is current when the wait ends.
        /// </summary>
        public ObservableCollection<string> GetAddressList(int timeout)
        {
            Dispatcher.Invoke(new Action(() => geocodeProvider.RequestLocationInformation(CurrentLocation, null)));

            _getAddressRelatedPosition.Reset();
            _getAddressRelatedPosition.WaitOne(timeout);

            return AddressList;
        }

        /// <summary>
        /// After the first fix, nothing sets _getPosition again, so later calls wait the full
        /// timeout. CurrentLocation is then read on the UI thread, and can be null if no position
        /// was ever set.
        /// </summary>
        public GeoPoint GetCurrentLocation(int timeout)
        {
            _getPosition.Reset();
            _getPosition.WaitOne(timeout);
            var current = new GeoPoint();
            Dispatcher.Invoke(() => current = CurrentLocation);
            return current;
        }

        #endregion
    }
}
