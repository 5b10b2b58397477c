// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a geocoder's
// answer.
using System;

namespace DevExpress.Xpf.Map
{
    public class LocationInformationReceivedEventArgs : EventArgs
    {
        public LocationInformationReceivedEventArgs(LocationInformationResult result)
        {
            Result = result;
        }

        public LocationInformationResult Result { get; }
    }
}
