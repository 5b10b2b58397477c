/*
 * Writes and reads call records in the server object "PI_TelephonyIntegration_Calls" through an
 * IServerConnector that Init must supply first. Write inserts a record with the displayed number
 * and call type id and returns the new record's id, or an empty string on failure. Read loads the
 * call record by GUID, then the contact, contact person and contact's city it references, each
 * through its own GUID-filtered query, and builds a Contact. An empty id, a missing call row or
 * any exception yields Contact.CreateEmpty(), and Read always returns the given id alongside the
 * contact.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    internal class TelephonyCallsConnector
    {
        private IServerConnector _connector;
        private const string ObjectTelephony = "PI_TelephonyIntegration_Calls";

        public void Init(IServerConnector connector)
        {
            _connector = connector;
        }

        public async Task<string> Write(string number, CallType callType)
        {
            var id = string.Empty;
            try
            {
                // Before Init, _connector is null; the resulting exception is caught and logged,
                // and the method returns an empty id.
                id = await _connector.InsertRecord(ObjectTelephony, CreateFields(number, callType));
                Log.Info(this,
                    $"number: '{number}' callType: '{callType}' id: '{id}' erfolgreich ausgeführt");
            }
            catch (Exception e)
            {
                Log.Error(this,e.Message, e, "Write");
            }

            return id;
        }

        private cFields CreateFields(
            string number,
            CallType callType)
        {
            var fields = new cFields();
            fields.ItemAdd("DisplayPhoneNumber").Value = number;
            // Only the CallType's Id is stored, not the object itself.
            fields.ItemAdd("CallType").Value = callType.Id;
            return fields;
        }

        public async Task<(Contact, string)> Read(string id)
        {
            try
            {
                if (string.IsNullOrEmpty(id))
                    return (Contact.CreateEmpty(), id);

                var filter = CreateFilterByGuid(id);
                var call = await GetOpenedTableCall(filter);
                // When no call row matches the GUID, Read returns an empty contact without running
                // the reference queries.
                if (!TryGetFirstRow(call, out var callRow)) 
                    return (Contact.CreateEmpty(), id);

                var contact = await GetReferencedContact(callRow);
                // The contact person is queried even when the contact table has no row. The city
                // is queried only when it does; otherwise null is passed to the Contact
                // constructor.
                var contactPerson = await GetReferencedContactPerson(callRow);
                IServerConnectorDataTable city = null;
                if (TryGetFirstRow(contact, out var contactRow))
                    city = await GetReferencedCity(contactRow);

                var retVal = new Contact(contact, contactPerson, city);
                Log.Info(this, "Contact mit Id '" + id + "' erfolgreich gelesen: " + retVal.GetCallerInformations());

                return (retVal, id);
            }
            catch (Exception e)
            {
                Log.Error(this, "Fehler bei id: '" + id + "'", e, nameof(Read));
            }

            return (Contact.CreateEmpty(), id);
        }

        private cFilter CreateFilterByGuid(string id)
        {

            var filter = new cFilter
            {
                Comparisons =
                {
                    new cFilterComparison(
                        "GUID",
                        eFieldComparison.Equal,
                        id)
                }
            };
            return filter;
        }

        private async Task<IServerConnectorDataTable> GetOpenedTableCall(cFilter filter)
        {
            var call = new ServerConnectorDataTable(_connector, ObjectTelephony);
            await call.Open(filter);
            return call;
        }

        private bool TryGetFirstRow(IServerConnectorDataTable call, out IDataRow row)
        {
            row = null;
            // Only Rows[0] is used, so any further rows matching the same filter are ignored.
            if (call.RowCount == 0)
                return false;

            row = call.Rows[0];
            return true;
        }

        private async Task<IServerConnectorDataTable> GetReferencedContact(IDataRow call)
        {
            return await GetReferencedTable(call, "Contact", "BAS_Contacts");
        }

        private async Task<IServerConnectorDataTable> GetReferencedContactPerson(IDataRow call)
        {
            return await GetReferencedTable(call, "ContactPerson", "BAS_ContactPersons");
        }


        private async Task<IServerConnectorDataTable> GetReferencedCity(IDataRow contact)
        {
            return await GetReferencedTable(contact, "City", "BAS_Cities");
        }

        private async Task<IServerConnectorDataTable> GetReferencedTable(IDataRow source, string idFieldName, string objectName)
        {
            // The target record is found by filtering its GUID field for the text of the reference
            // field. The returned table may have zero rows and is passed on as it is.
            var contactAsString = source[idFieldName].ToString();
            var filter = CreateFilterByGuid(contactAsString);
            var retVal = new ServerConnectorDataTable(_connector, objectName);
            await retVal.Open(filter);
            return retVal;
        }
    }
}
