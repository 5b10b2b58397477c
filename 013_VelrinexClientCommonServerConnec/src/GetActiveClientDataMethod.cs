/*
 * Builds the request for the active client's data and turns the server's JSON reply into an
 * ActiveClientInfo. ProcessResult parses the reply into a JsonElement. A reply carrying the error
 * element goes to ServerConnector.DoError together with the text of GetMethodCallParams. Any other
 * reply has its fields copied one by one into a new object, with a fallback for the short name.
 */
namespace Velrinex.Client.Common.ServerConnector
{
    using System;
    using Velrinex.Types;
    using Velrinex.Client.Common.DataLayer.ServerClasses;

    using Velrinex.Client.Common.Json;

    public class GetActiveClientDataMethod : ServerMethod<ActiveClientInfo>
    {
        public override Action<ActiveClientInfo> AfterAction { get; set; }
        /// <summary>
        /// Returns null for an empty reply or an error reply, and a filled ActiveClientInfo
        /// otherwise. Every field except the short name is read by indexer with no Exists check;
        /// only the short name is checked for presence first.
        /// </summary>
        public override ActiveClientInfo ProcessResult( string returnValue)
        {
            ActiveClientInfo retValue = null;
            if ( returnValue.Length > 0 )
            {
                var jsonGetActiveClientData = new JsonElement( returnValue );

                // An error reply stops here with null, so callers never get a partly filled
                // object.
                if ( jsonGetActiveClientData.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6752)) )
                {
                    ServerConnector.DoError( ref returnValue, GetMethodCallParams().ToString() );
                    return retValue;
                }

                retValue = new ActiveClientInfo
                {
                    GUID = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6518)].Value.ToString(),
                    ClientNumber = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6762)].Value.ToString(),
                    CompanyName = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6790)].Value.ToString()
                };

                if ( jsonGetActiveClientData.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6816)) )
                {
                    retValue.ShortName = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6816)].Value.ToString();
                }

                // A short name that is missing, or present but empty, falls back to the company
                // name. A reply with company name "North Ltd" and no short-name element yields
                // ShortName "North Ltd".
                if ( string.IsNullOrEmpty( retValue.ShortName ) )
                {
                    retValue.ShortName = retValue.CompanyName;
                }

                retValue.Addition = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6838)].Value.ToString();
                retValue.Adress = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6858)].Value.ToString();
                retValue.PostalCode = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6874)].Value.ToString();
                retValue.City = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6898)].Value.ToString();
                retValue.Country = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6910)].Value.ToString();
                retValue.EMail = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6928)].Value.ToString();
                retValue.Server = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6942)].Value.ToString();
                // Port and SSL go through VelrinexConvert instead of ToString because they are
                // numeric and boolean.
                retValue.Port = VelrinexConvert.ToInt32( jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6958)].Value );
                retValue.SSL = VelrinexConvert.ToBoolean( jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6970)].Value );
                retValue.Username = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6980)].Value.ToString();
                retValue.Password = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(7000)].Value.ToString();
                retValue.EMailTemplate = jsonGetActiveClientData.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(7020)].Value.ToString();
            }
            return retValue;
        }
        public override MethodCallParams GetMethodCallParams()
        {
            // The same parameter set is built again in ProcessResult's error path, where its
            // string form is passed to DoError.
            return new Velrinex.Client.Common.Json.Json().GetMethodGetActiveClientData().ToMethodCallParams();
        }
    }
}
