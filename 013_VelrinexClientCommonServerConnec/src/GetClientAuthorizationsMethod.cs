/*
 * Requests the client authorizations for given lists of GUIDs and names. It returns the string
 * value of each child under one element of the reply, kept in reply order.
 */
namespace Velrinex.Client.Common.ServerConnector
{

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Velrinex.Client.Common.Json;
    using Velrinex.Client.Common.DataLayer.Json;
    using Velrinex.Client.Common.DataLayer.ServerClasses;

    public class GetClientAuthorizationsMethod : ServerMethod<List<string>>
    {
        /// <summary>
        /// Both lists are stored as passed, not copied, so changes the caller makes before
        /// GetMethodCallParams runs show up in the request.
        /// </summary>
        public GetClientAuthorizationsMethod(
            List<string> authorizationGuids
            , List<string> authorizationNames
            )
        {
            AuthorizationGuids = authorizationGuids;
            AuthorizationNames = authorizationNames;
        }
        public List<string> AuthorizationGuids { get; private set; }
        public List<string> AuthorizationNames { get; private set; }

        public override Action<List<string>> AfterAction { get; set; }

        public override List<string> ProcessResult( string resultJsonString )
        {
            if ( resultJsonString.Length > 0 )
            {
                JsonElement json = new JsonElement( resultJsonString );
                var retValue = new List<string>();
                if ( json.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6742)) )
                {
                    retValue.AddRange( json.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6742)].Elements.Select( elementField => elementField.ValueString ) );
                    return retValue;
                }
            }
            // Null means an empty reply or a reply without the result element. A present element
            // with no children yields an empty list instead, so callers can tell the two apart.
            return null;
        }
        public override MethodCallParams GetMethodCallParams()
        {
            return new Velrinex.Client.Common.Json.Json().GetMethodGetWindowsClientAuthorizations( 1, AuthorizationGuids, AuthorizationNames ).ToMethodCallParams();
        }
    }
}
