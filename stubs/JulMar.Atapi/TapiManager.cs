// Stand-in for JulMar.Atapi (telephony device; see README.md): a plain stand-in written from its
// callers in part 017. No TAPI service or device is here.
using System.Collections.Generic;

namespace JulMar.Atapi
{
    /// <summary>
    /// The TAPI session of an application. Without a TAPI service there are no lines.
    /// </summary>
    public class TapiManager
    {
        private readonly List<TapiLine> _lines = new List<TapiLine>();

        public TapiManager(string applicationName)
        {
            ApplicationName = applicationName;
            LocationInformation = new LocationInformation();
        }

        public string ApplicationName { get; }

        public IReadOnlyList<TapiLine> Lines => _lines;

        public LocationInformation LocationInformation { get; }

        public bool Initialize()
        {
            return true;
        }

        public void Shutdown()
        {
            foreach (var line in _lines)
                line.Close();
        }
    }

    /// <summary>The dialling location that the system's telephony settings hold.</summary>
    public class LocationInformation
    {
        public Location CurrentLocation { get; } = new Location();
    }

    public class Location
    {
        public Country Country { get; } = new Country();
    }

    public class Country
    {
        public string Name { get; set; } = string.Empty;
    }
}
