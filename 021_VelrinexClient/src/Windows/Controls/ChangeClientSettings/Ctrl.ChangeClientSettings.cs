/*
 * Holds an EnumActiveClientInfoType value and a GUID string as a plain, mutable tag object.
 */
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls.ChangeClientSettings
{
    /// <summary>
    /// Tag info object.
    /// </summary>
    public class ClientInfoTag
    {
        public EnumActiveClientInfoType Type { get; set; }
        public string GUID { get; set; }
    }
}
