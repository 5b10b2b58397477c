/*
 * Serves fixed location data to Lua scripts: two stored addresses, and a position that a
 * DispatcherTimer moves every ten seconds. Each tick raises LocationChanged with the new
 * coordinates. Each async getter runs its private lookup in Task.Run and wraps the result as a Lua
 * task bound to the engine given to the constructor. IsGeolocationAvailable and
 * IsGeolocationEnabled always return true.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Windows.Controls.Lua;

using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Lua
{
    public class MockLocationService : ILuaLocationService
    {
        private BasicLuaEngine scriptEngine;
        private List<String> addresses;
        private double longitude;
        private double latitude;
        private double accuracy;

        public MockLocationService(ILuaEngine engine)
        {
            // The cast throws InvalidCastException unless the engine is a BasicLuaEngine or a
            // subclass such as DesktopLuaEngine.
            scriptEngine = (BasicLuaEngine)engine;
            addresses = new List<string>() { "Minsk", "Minsk, Parkovaja magistral 34" };
            longitude = 46.05;
            latitude = 19.05;
            // A DispatcherTimer ticks on the dispatcher of the thread that creates it, so that
            // thread needs a running dispatcher for any tick to occur.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += Timer_Tick;
            timer.Interval = new TimeSpan(0, 0, 10);
            timer.Start();
        }

        void Timer_Tick(object? sender, EventArgs e)
        {
            // Each tick adds 0.05 to both values: after one tick latitude is 19.10 and longitude
            // 46.10, and after two ticks they are 19.15 and 46.15.
            longitude += 0.05;
            latitude += 0.05;
            // Copying the handler before the null check means an unsubscribe between the check and
            // the call cannot lead to a null invocation.
            var watcherEventHandler = LocationChanged;
            if (watcherEventHandler != null)
                watcherEventHandler(this, new GeoPositionChangedEventArgs<GeoCoordinate>(
                                                                new GeoPosition<GeoCoordinate>()
                                                                         {
                                                                             Location = new GeoCoordinate(latitude, longitude)
                                                                         }));
        }

        public double DesiredAccuracy
        {
            get { return accuracy; }
            set { accuracy = value; }
        }

        public bool IsGeolocationAvailable
        {
            get { return true; }
        }

        public bool IsGeolocationEnabled
        {
            get { return true; }
        }

        public event EventHandler? LocationChanged;

        public ILuaTask GetAddressListAsync(int timeout)
        {
            return LuaTask.RunAsLuaTask(Task.Run(() => GetAddressList()), scriptEngine);
        }

        public ILuaTask GetFirstAddressAsync(int timeout)
        {
            return LuaTask.RunAsLuaTask(Task.Run(() => GetFirstAddress()), scriptEngine);
        }

        public ILuaTask GetFirstAddressForPositionAsync(Velrinex.Client.Common.Lua.Common.LuaPosition position)
        {
            return LuaTask.RunAsLuaTask(Task.Run(() => GetFirstAddressForPosition()), scriptEngine);
        }

        public ILuaTask GetPositionAsync(int timeout)
        {
            return LuaTask.RunAsLuaTask(Task.Run(() => GetPosition()), scriptEngine);
        }

        private List<string> GetAddressList()
        {
            return addresses;
        }

        private string GetFirstAddress()
        {
            return addresses.First();
        }

        /// <summary>
        /// Ignores the position it was asked about and returns the first stored address, "Minsk".
        /// </summary>
        private string GetFirstAddressForPosition()
        {
            return addresses.First();
        }

        private Velrinex.Client.Common.Lua.Common.LuaPosition GetPosition()
        {
            Velrinex.Client.Common.Lua.Common.LuaPosition position = new Velrinex.Client.Common.Lua.Common.LuaPosition();
            position.Longitude = longitude;
            position.Latitude = latitude;
            return position;
        }
    }
}
