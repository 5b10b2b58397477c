/*
 * Checks a client's license by POSTing seven form values to the server's IsLicenseValid route and
 * reading the reply as a boolean. The inherited constructor appends "/rest" to the base URL unless
 * it already ends with it. InvokeServiceMethod in the base class builds the request, stores it in
 * LastRequest and the reply in LastResponse, and deserializes the reply's JSON content into the
 * requested type.
 */
namespace Velrinex.Client.Windows.Basics
{
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Database;
    using RestSharp;
    using System.Threading.Tasks;

    /// <summary>
    /// Restclient für den IQCientServer
    /// </summary>
    public class IQRestClient : RestSharpClientBase
    {
        #region Constructors

        /// <inheritdoc />
        public IQRestClient(string baseUrl) : base(baseUrl)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Prüft die gültigkeit der Lizenz
        /// </summary>
        public async Task<bool> IsLicenseValid(string clientName, string server, string username, string loginName, string localIp, string clientType, string clientVersion)
        {
            bool returnValue = false;

            returnValue = await InvokeServiceMethod<bool>(nameof(IsLicenseValid),
                false,
                false,
                Method.Post,
                new RestParameter()
                {
                    Name = "clientName",
                    Type = ParameterType.GetOrPost,
                    Value = clientName
                },
                new RestParameter()
                {
                    Name = "server",
                    Type = ParameterType.GetOrPost,
                    Value = server
                },
                new RestParameter()
                {
                    Name = "username",
                    Type = ParameterType.GetOrPost,
                    Value = username
                },
                new RestParameter()
                {
                    Name = "loginName",
                    Type = ParameterType.GetOrPost,
                    Value = loginName
                },
                new RestParameter()
                {
                    Name = "localIp",
                    Type = ParameterType.GetOrPost,
                    Value = localIp
                },
                new RestParameter()
                {
                    Name = "clientType",
                    Type = ParameterType.GetOrPost,
                    Value = clientType
                },
                new RestParameter()
                {
                    Name = "clientVersion",
                    Type = ParameterType.GetOrPost,
                    Value = clientVersion
                }
            );

            // The result is the JSON content deserialized as bool, so a reply body of "true"
            // yields true.
            return returnValue;
        }
        #endregion

        #region InnerTypes
        #endregion

        #region Fields
        #endregion

        #region Properties
        #endregion

        #region Ctor
        #endregion

        #region Operations

        #endregion

        #region Actions
        #endregion

        #region StaticMethods
        #endregion
    }
}
