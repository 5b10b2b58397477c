using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// Where a sent mail is filed for a recipient: the documents child object of the recipient's
    /// database object, and the field of it that links to the recipient's record.
    /// </summary>
    public static class EMailSaveTargetManager
    {
        /// <summary>
        /// Empty names when the recipient's object has no documents child object.
        /// </summary>
        public static async Task<(string Junction, string LinkField)> GetCurrentJunctionTableAndNameAsync(IServerConnector connector, VelrinexMailReceipent receipent)
        {
            string documents = await connector.GetDocumentsChildDatabaseObjectAsync(receipent.ObjectName);
            if (string.IsNullOrEmpty(documents))
                return (string.Empty, string.Empty);

            cChildDatabaseObjects children = await connector.GetObjectChildDatabaseObjects(receipent.ObjectName);
            cChildDatabaseObject child = children?.Values.FirstOrDefault(c => c != null && (c.Name == documents || c.DatabaseObjectName == documents));
            if (child == null)
                return (string.Empty, string.Empty);
            return (child.DatabaseObjectName, child.LinkFieldName);
        }
    }
}
