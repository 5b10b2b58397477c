/*
 * Gives Lua scripts the machine's position and reverse-geocoded street addresses. The watcher
 * pushes each new fix through WatcherPositionChanged, which updates CurrentLocation on the UI
 * dispatcher and then signals positionSignal; GetCurrentLocation waits on that signal and reads
 * the location back on the dispatcher. Address lookups call a JSON geocoding web service from a
 * background task, and the resulting list is cached in Addresses for the other address getters.
 * The nested classes give the shape that the JSON response is deserialized into.
 */
namespace Velrinex.Client.Windows.Lua;

using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Windows.Controls.Lua;
using Newtonsoft.Json;
using DevExpress.Xpf.Map;

public class LocationService : ILuaLocationService
{
    /// <summary>
    /// Created signaled, but GetCurrentLocation resets it before waiting, so only a position change
    /// after the call (or the timeout) releases a waiter.
    /// </summary>
    private AutoResetEvent positionSignal;
    private double desiredAccuracy;

    public GeoCoordinateWatcher Watcher { get; set; }

    public event EventHandler LocationChanged;
    public GeoPoint CurrentLocation { get; set; }

    private List<string> Addresses { get; set; }

    protected BasicLuaEngine Engine { get; set; }

    /// <summary>
    /// The engine must be a BasicLuaEngine, or the cast throws. InitializeWatcher has to run before
    /// ReadWatcherLocation, which reads Watcher.Position.
    /// </summary>
    public LocationService(ILuaEngine engine)
    {
        this.positionSignal = new AutoResetEvent(true);
        this.Engine = (BasicLuaEngine)engine;
        this.InitializeWatcher();
        this.CurrentLocation = this.ReadWatcherLocation();
        // The PositionChanged handler is removed when the engine's desktop closes.
        engine.LuaDesktopClosed += new EventHandler(this.DetachWatcher);
    }

    public double DesiredAccuracy
    {
        get
        {
            return this.desiredAccuracy;
        }
        set
        {
            this.desiredAccuracy = value;
        }
    }

    /// <summary>
    /// True only when the user has granted location permission. The watcher may still have no fix
    /// yet.
    /// </summary>
    public bool IsGeolocationAvailable
    {
        get
        {
            return this.Watcher.Permission == GeoPositionPermission.Granted;
        }
    }

    /// <summary>
    /// True only once the watcher reports Ready, meaning it is delivering positions.
    /// </summary>
    public bool IsGeolocationEnabled
    {
        get
        {
            return this.Watcher.Status == GeoPositionStatus.Ready;
        }
    }

    private string ApiKey
    {
        get
        {
            return "YOUR_GEOCODING_API_KEY";
        }
    }

    /// <summary>
    /// Returns the list cached by the last GetFirstAddressForPositionAsync call. It is null if no
    /// lookup has run yet.
    /// </summary>
    public ILuaTask GetAddressListAsync(int timeout)
    {
        Task<List<string>> job = Task.Run(() =>
        {
            return this.GetCachedAddresses();
        });
        return LuaTask.RunAsLuaTask<List<string>>(job, this.Engine);
    }

    public ILuaTask GetFirstAddressAsync(int timeout)
    {
        Task<string> job = Task.Run(() =>
        {
            return this.GetFirstCachedAddress();
        });
        return LuaTask.RunAsLuaTask<string>(job, this.Engine);
    }

    /// <summary>
    /// This is the only method that fills the Addresses cache. DoGetAddresses always returns at
    /// least one entry, so index 0 exists even when the lookup fails.
    /// </summary>
    public ILuaTask GetFirstAddressForPositionAsync(LuaPosition position)
    {
        Task<string> job = Task.Run(() =>
        {
            this.Addresses = this.DoGetAddresses(position);
            return this.Addresses[0];
        });
        return LuaTask.RunAsLuaTask<string>(job, this.Engine);
    }

    /// <summary>
    /// Runs on a background task because GetCurrentLocation blocks for up to timeout milliseconds.
    /// With no fix yet, the result may be the 0,0 placeholder set by ReadWatcherLocation.
    /// </summary>
    public ILuaTask GetPositionAsync(int timeout)
    {
        Task<LuaPosition> job = Task.Run(() =>
        {
            var geoPoint = this.GetCurrentLocation(timeout);
            LuaPosition luaPosition = new LuaPosition();
            luaPosition.Latitude = geoPoint.Latitude;
            luaPosition.Longitude = geoPoint.Longitude;
            return luaPosition;
        });
        return LuaTask.RunAsLuaTask<LuaPosition>(job, this.Engine);
    }

    /// <summary>
    /// Raises LocationChanged only when the latitude or longitude differs from the stored point,
    /// while still storing every fix. Dispatcher.Invoke is synchronous, so the signal is set only
    /// after CurrentLocation has been updated. A waiter therefore reads the new value.
    /// </summary>
    public void WatcherPositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                GeoPoint geoPoint = new GeoPoint(e.Position.Location.Latitude, e.Position.Location.Longitude);
                if (this.CurrentLocation == null
                    || this.CurrentLocation.Latitude != geoPoint.Latitude
                    || this.CurrentLocation.Longitude != geoPoint.Longitude)
                {
                    EventHandler eventHandler = this.LocationChanged;
                    if (eventHandler != null)
                    {
                        // The watcher's GeoPositionChangedEventArgs is passed through as the
                        // EventArgs.
                        eventHandler(this, e);
                    }
                }
                this.CurrentLocation = geoPoint;
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        });
        this.positionSignal.Set();
    }

    public GeoPoint GetCurrentLocation(int timeout)
    {
        GeoPoint result = new GeoPoint();
        this.positionSignal.Reset();
        // The return value is ignored, so after a timeout the last known location is returned
        // instead of a fresh one.
        this.positionSignal.WaitOne(timeout);
        // CurrentLocation is written on the dispatcher thread, so it is read there too.
        Application.Current.Dispatcher.Invoke(() =>
        {
            result = this.CurrentLocation;
        });
        return result;
    }

    private GeoPoint ReadWatcherLocation()
    {
        // With no fix yet, 0,0 is used as a placeholder location.
        if (this.Watcher.Position.Location.IsUnknown)
        {
            return new GeoPoint(0.0, 0.0);
        }
        return new GeoPoint(this.Watcher.Position.Location.Latitude, this.Watcher.Position.Location.Longitude);
    }

    private void InitializeWatcher()
    {
        this.Watcher = new GeoCoordinateWatcher();
        this.Watcher.PositionChanged += this.WatcherPositionChanged;
        // The handler is attached before starting so the first fix is not missed. TryStart waits
        // up to two seconds and does not suppress the permission prompt.
        this.Watcher.TryStart(false, TimeSpan.FromMilliseconds(2000));
    }

    internal List<string> DoGetAddresses(LuaPosition position)
    {
        List<string> list = new List<string>();
        using (WebClient webClient = new WebClient())
        {
            webClient.Encoding = System.Text.Encoding.UTF8;
            // ToString uses the current culture, so a value such as 48,5 under a comma-decimal
            // culture becomes 48.5 for the query string.
            string latitude = position.Latitude.ToString().Replace(',', '.');
            string longitude = position.Longitude.ToString().Replace(',', '.');
            string address = "https://maps.googleapis.com/maps/api/geocode/json?latlng=" + latitude + ",+" + longitude + "&key=" + this.ApiKey;
            try
            {
                // A failed download, bad JSON, or a null Results list throws here and lands in the
                // catch.
                RootObject rootObject = JsonConvert.DeserializeObject<RootObject>(webClient.DownloadString(address));
                if (rootObject != null && rootObject.Results.Count > 0)
                {
                    // At most five addresses are kept. With eight results, count is 5.
                    int count = (rootObject.Results.Count > 5) ? 5 : rootObject.Results.Count;
                    for (int i = 0; i < count; i++)
                    {
                        list.Add(rootObject.Results[i].Formatted_address);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("Deserialize Json failed\r\n" + ex.Message, null, method: "DoGetAddresses");
                // On failure the list holds only the empty string.
                list.Add(string.Empty);
                return list;
            }
            // An empty string always ends the list, so with eight results the list has six
            // entries: five addresses and then the empty string.
            list.Add(string.Empty);
            return list;
        }
    }

    /// <summary>
    /// Only unsubscribes the handler. The watcher itself keeps running.
    /// </summary>
    private void DetachWatcher(object sender, EventArgs e)
    {
        this.Watcher.PositionChanged -= this.WatcherPositionChanged;
    }

    private List<string> GetCachedAddresses()
    {
        return this.Addresses;
    }

    /// <summary>
    /// Returns null when no lookup has run. After a lookup that found nothing, it returns the empty
    /// string that DoGetAddresses appends.
    /// </summary>
    private string GetFirstCachedAddress()
    {
        if (this.Addresses == null || this.Addresses.Count <= 0)
        {
            return null;
        }
        return this.Addresses[0];
    }

    /// <summary>
    /// The nested classes follow the geocoding JSON. Json.NET matches property names
    /// case-insensitively, so Formatted_address binds to formatted_address.
    /// </summary>
    public class PlusCode
    {
        public string Compound_code { get; set; }

        public string Global_code { get; set; }
    }

    public class AddressComponent
    {
        public string Long_name { get; set; }

        public string Short_name { get; set; }

        public List<string> Types { get; set; }
    }

    public class Location
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    public class Northeast
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    public class Southwest
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    public class Viewport
    {
        public Northeast Northeast { get; set; }

        public Southwest Southwest { get; set; }
    }

    public class Northeast2
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    public class Southwest2
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    public class Bounds
    {
        public Northeast2 Northeast { get; set; }

        public Southwest2 Southwest { get; set; }
    }

    public class Geometry
    {
        public Location Location { get; set; }

        public string Location_type { get; set; }

        public Viewport Viewport { get; set; }

        public Bounds Bounds { get; set; }
    }

    public class PlusCode2
    {
        public string Compound_code { get; set; }

        public string Global_code { get; set; }
    }

    /// <summary>
    /// Of each result, only Formatted_address is read, by DoGetAddresses.
    /// </summary>
    public class Result
    {
        public List<AddressComponent> Address_components { get; set; }

        public string Formatted_address { get; set; }

        public Geometry Geometry { get; set; }

        public string Place_id { get; set; }

        public PlusCode2 Plus_code { get; set; }

        public List<string> Types { get; set; }
    }

    /// <summary>
    /// Top-level response object. Only Results is read by DoGetAddresses, and Status is never
    /// checked.
    /// </summary>
    public class RootObject
    {
        public PlusCode Plus_code { get; set; }

        public List<Result> Results { get; set; }

        public string Status { get; set; }
    }
}
