/*
 * Holds the parts of a client link: dashboard name, client GUID, server address, navigation points
 * and, for element links, an element id. It has plain get and set properties with no checks, so
 * any value, including null, is stored as given.
 */
namespace Velrinex.Client.AppLink
{
    public class VelrinexUri
    {
        private string dashboardName;
        private string clientGUID;
        private string serverAddress;
        /// <summary>
        /// The array is stored and returned by reference, so changes a caller makes to its elements
        /// show through NavPoints.
        /// </summary>
        private string[] navPoints;

        #region Getter Setter
        public string DashboardName 
        {
            get
            {
                return this.dashboardName;
            }
            set 
            {
                this.dashboardName = value;
            }
        }
        public string ClientGUID
        {
            get
            {
                return this.clientGUID;
            }
            set
            {
                this.clientGUID = value;
            }
        }
        public string ServerAddress 
        {
            get
            {
                return this.serverAddress;
            }
            set 
            {
                this.serverAddress = value;
            }
        }
        public string[] NavPoints 
        { 
            get 
            {
                return this.navPoints;
            }
            set 
            {
                this.navPoints = value;
            }
        }

        /// <summary>
        /// The element of an element link (third segment); path links leave it null.
        /// </summary>
        public string ElementId { get; set; }
        #endregion
    }
}
