using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Helpers.Instruments;

namespace Velrinex.Client.Common.DatabaseObjectPresenter
{
    /// <summary>
    /// The document work of one database object, as a presenter asks for it: each call hands the
    /// object's name on to the document manager.
    /// </summary>
    public class DatabaseObjectSession
    {
        public DatabaseObjectSession(string databaseObjectName)
        {
            DatabaseObjectName = databaseObjectName;
        }

        public string DatabaseObjectName { get; }

        /// <summary>
        /// The documents of the object that the current user has checked out on this computer.
        /// </summary>
        public async Task<List<CheckedOutDocumentItem>> LoadCheckedOutDocuments(string computerId)
        {
            return await DocumentManager.GetDocumentsCheckedOutByUser(DatabaseObjectName, computerId);
        }

        /// <summary>
        /// Downloads the document and opens it; returns the path of the downloaded file.
        /// </summary>
        public async Task<string> OpenDocument(string guid)
        {
            return await DocumentManager.OpenDocument(DatabaseObjectName, guid);
        }

        /// <summary>
        /// Item1 is success, Item2 the local file name, Item3 the error text.
        /// </summary>
        public async Task<Tuple<bool, string, string>> MakeCheckoutDemand(string guid, string computerId)
        {
            return await DocumentManager.CheckOutDocument(DatabaseObjectName, guid, computerId);
        }

        /// <summary>
        /// Item1 is success, Item2 the message.
        /// </summary>
        public async Task<Tuple<bool, string>> MakeCheckinDemand(string guid, string comment)
        {
            return await DocumentManager.CheckInDocument(DatabaseObjectName, guid, comment);
        }

        public bool CancelCheckout(string guid, ref string errorMessage, string tempFilePath)
        {
            var cancelled = DocumentManager.CancelCheckOutDocument(DatabaseObjectName, guid, out var message, tempFilePath);
            errorMessage = message;
            return cancelled;
        }
    }
}
