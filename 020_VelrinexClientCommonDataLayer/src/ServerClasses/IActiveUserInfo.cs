using System.Collections.Generic;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// Profile and active context of the logged-in user as exposed to plugins.
    /// </summary>
    [UsedByPluginsAttribute]
    public interface IActiveUserInfo
    {
        string GUID { get; set; }
        string Title { get; set; }
        string TitleSuffix{ get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string Phone{ get; set; }
        string MobilePhone { get; set; }
        string DialExtension { get; set; }
        string EMail { get; set; }
        string Fax { get; set; }
        string EmployeePosition { get; set; }
        string Department { get; set; }
        string Initials { get; set; }
        /// <summary>
        /// First and last name, as the mail template's user placeholder shows them.
        /// </summary>
        string FullName { get; }
        string SkypeID { get; set; }
        /// <summary>
        /// Typed as object so that no replication can be held as an empty value.
        /// </summary>
        object GoogleLastReplication { get; set; }
        string GoogleUsername { get; set; }
        string GooglePassword { get; set; }
        string Language { get; set; }
        /// <summary>
        /// The Active* values hold the client group, client, location and sales and purchase units
        /// currently selected.
        /// </summary>
        string ActiveClientGroup { get; set; }
        string ActiveClient { get; set; }
        string ActiveLocation { get; set; }
        string ActiveSalesUnit { get; set; }
        string ActivePurchaseUnit { get; set; }

        /// <summary>
        /// Database objects that search includes for this user.
        /// </summary>
        List<string> SearchDatabaseObjects { get; }

        /// <summary>
        /// Set when the user's e-mail creation is locked: the desktop then shows the e-mail button
        /// exactly as the saved design says.
        /// </summary>
        bool EMailLock { get; set; }
    }
}
