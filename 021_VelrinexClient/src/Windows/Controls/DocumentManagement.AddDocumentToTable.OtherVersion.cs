using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Database;

    public abstract partial class DocumentManagement
    {
        /// <summary>
        /// Static entry point that forwards to the given VelrinexDesktop instance, so callers need
        /// not hold that instance's method themselves.
        /// </summary>
        public async static Task AddDocumentToTable(VelrinexDesktop saw, IServerConnector connector, string recordGuid, cChildDatabaseObject childDatabaseObject, string fileName, bool compressed)
        {
            // The two trailing arguments are always passed as false here.
            await saw.AddDocumentToTable(connector, recordGuid, childDatabaseObject, fileName, compressed, false, false);
        }
    }
}
