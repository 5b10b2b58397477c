/*
 * Looks up a phone number on a CRM record or dials a given number, then logs the call as a new
 * phone-number record linked back to the record. The two Call overloads pass state through static
 * fields that every call shares: LoadPhoneNumberAsync fills them, ClientMethods.PhoneCall dials
 * the loaded number and SaveCallAsync writes the log row from them. Failures are logged,
 * optionally shown in a dialog, and reported by returning false.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.TAPI;

/// <summary>
/// Dials phone numbers through TAPI and records each call.
/// </summary>
public abstract class MyTAPI
{

    /// <summary>
    /// These keep the values of the last lookup that found a row. A lookup that matches nothing
    /// clears only _sPhoneNumber and leaves the other three unchanged.
    /// </summary>
    private static string _sGuid = string.Empty;
    private static string _sPhoneNumber = string.Empty;
    private static string _sObjectName = string.Empty;
    private static string _sFieldName = string.Empty;

    /// <summary>
    /// Dials the given number directly. No lookup is done and no call record is saved.
    /// </summary>
    public static bool Call(IServerConnector connector, string phoneNumber, bool showError)
    {
        try
        {
            _sPhoneNumber = phoneNumber;
            ClientMethods.PhoneCall(_sPhoneNumber, _sPhoneNumber);
            return true;
        }
        catch (Exception ex)
        {
            Log.Error(typeof(MyTAPI), ex, "Call failed");
            if (showError)
            {
                // The number goes into the message only when one is known. Otherwise only the
                // exception text is shown.
                string message = _sPhoneNumber.Length != 0
                    ? Program.Localized("The number {0} could not be called: {1}", _sPhoneNumber, ex.Message)
                    : ex.Message;
                VelrinexDialog.Show(message, DialogButtons.Ok);
            }
            return false;
        }
    }

    /// <summary>
    /// The order is load, dial, save. An exception from SaveCallAsync also reaches the catch, so
    /// false can be returned after the number has already been dialled.
    /// </summary>
    public static async Task<bool> Call(IServerConnector connector, string objectName, string guid, string fieldName, bool showError)
    {
        try
        {
            await LoadPhoneNumberAsync(connector, objectName, guid, fieldName);

            // If the lookup found no row or the object name was not recognised, the number passed
            // here is an empty string.
            ClientMethods.PhoneCall(_sPhoneNumber, _sPhoneNumber);

            await SaveCallAsync(connector);

            return true;
        }
        catch (Exception ex)
        {
            Log.Error(typeof(MyTAPI), ex, "Call failed");
            if (showError)
            {
                string message = _sPhoneNumber.Length != 0
                    ? Program.Localized("The number {0} could not be called: {1}", _sPhoneNumber, ex.Message)
                    : ex.Message;
                VelrinexDialog.Show(message, DialogButtons.Ok);
            }
            return false;
        }
    }

    /// <summary>
    /// Adds one row to the table named in _sObjectName. It sets a localized description and links
    /// the row to the source record through _sFieldName = _sGuid. AddNew must come before the field
    /// values, and Update saves them.
    /// </summary>
    private static async Task SaveCallAsync(IServerConnector connector)
    {
        ServerConnectorDataTable dt = new(connector, _sObjectName);
        await dt.AddNew();
        await dt.SetFieldValue("Description", Program.Localized("Call to {0}", _sPhoneNumber));
        await dt.SetFieldValue(_sFieldName, _sGuid);
        await dt.Update();
    }

    private static async Task LoadPhoneNumberAsync(IServerConnector connector, string objectName, string guid, string fieldName)
    {
        cFieldNames lsFieldNames = new();
        cFilter filter = new();
        // This reset means an unrecognised objectName or an empty result leaves no number from an
        // earlier call.
        _sPhoneNumber = string.Empty;

        switch (objectName)
        {
            case "CrmAdress":
            {
                lsFieldNames.Add(fieldName);
                ServerConnectorDataTable dt = new(connector, objectName, lsFieldNames);
                filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, guid));
                await dt.Open(filter, null);

                // Only the first row matching the GUID is used.
                if (dt.Rows.Count > 0)
                {
                    _sPhoneNumber = dt.Rows[0].GetString(fieldName);
                    _sGuid = guid;
                    _sObjectName = "CrmPhonenumber";
                    _sFieldName = "CrmAdressid";
                }
                break;
            }

            case "FCAdress":
            {
                lsFieldNames.Add(fieldName);
                ServerConnectorDataTable dt = new(connector, objectName, lsFieldNames);
                filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, guid));
                await dt.Open(filter, null);

                if (dt.Rows.Count > 0)
                {
                    _sPhoneNumber = dt.Rows[0].GetString(fieldName);
                    _sGuid = guid;
                    _sObjectName = "FCPhonenumber";
                    _sFieldName = "FCAdressid";
                }
                break;
            }

            case "FCContact":
            {
                lsFieldNames.Add(fieldName);
                ServerConnectorDataTable dt = new(connector, objectName, lsFieldNames);
                filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, guid));
                await dt.Open(filter, null);

                if (dt.Rows.Count > 0)
                {
                    _sPhoneNumber = dt.Rows[0].GetString(fieldName);
                    _sGuid = guid;
                    _sObjectName = "FCPhonenumber";
                    _sFieldName = "FCContactid";
                }
                break;
            }

            // Orders, projects and offers take the number from their address columns. With
            // fieldName "Phone" the column read is "AdressPhone". The log row is linked to the
            // address in FCAdressid, not to the order itself.
            case "FCOrder":
            case "FCProject":
            case "FCOffer":
            {
                lsFieldNames.Add("FCAdressid");
                lsFieldNames.Add("Adress" + fieldName);
                ServerConnectorDataTable dt = new(connector, objectName, lsFieldNames);
                filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, guid));
                await dt.Open(filter, null);

                if (dt.Rows.Count > 0)
                {
                    IDataRow row = dt.Rows[0];
                    _sPhoneNumber = row.GetString("Adress" + fieldName);
                    _sGuid = row.GetString("FCAdressid");
                    _sObjectName = "FCPhonenumber";
                    _sFieldName = "FCAdressid";
                }
                break;
            }
        }

        // The trimmed value is what gets dialled and written into the description.
        _sPhoneNumber = _sPhoneNumber.Trim();
    }

}
