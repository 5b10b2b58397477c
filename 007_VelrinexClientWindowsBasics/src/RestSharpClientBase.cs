namespace Velrinex.Client.Windows.Basics
{
    using System;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using RestSharp;

    /// <summary>
    /// Basisklasse für den ReqstSharp-Client
    /// </summary>
    public abstract class RestSharpClientBase
    {
        #region Constructors

        /// <inheritdoc />
        protected RestSharpClientBase(string baseUrl)
        {
            // Both null and empty are rejected with the same exception type, so callers cannot
            // tell them apart by exception.
            if (string.IsNullOrEmpty(baseUrl))
                throw new ArgumentNullException(nameof(baseUrl), "No baseUrl defined.");

            if (!baseUrl.ToLower().EndsWith("/rest"))
                baseUrl = baseUrl + "/rest";

            BaseUrl = baseUrl;

            _apiClient = new RestClient(BaseUrl);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calls a webservice method and automatically serializes and deserializes the given parameters / return values.
        /// </summary>
        /// <typeparam name="T">The type of the return value of the webservice method.</typeparam>
        /// <param name="methodUrl">The name of the webservice method.</param>
        /// <param name="wrappedRequest">Currently not evaluated.</param>
        /// <param name="wrappedResponse">Currently not evaluated.</param>
        /// <param name="httpVerb">The HTTP verb to use to make the request.</param>
        /// <param name="parameters">The parameters for the webservice method.</param>
        /// <returns>The return value (if any) of the webservice method.</returns>
        protected async Task<T> InvokeServiceMethod<T>(string methodUrl, bool wrappedRequest, bool wrappedResponse, Method httpVerb, params RestParameter[] parameters)
        {
            // Passing an explicit null array is treated like passing no parameters, so the loop
            // below never sees a null array.
            if (parameters == null)
                parameters = new RestParameter[0];

            RestRequest requestMethod = new RestRequest(methodUrl, httpVerb)
            {
                RequestFormat = DataFormat.Json
            };

            foreach (RestParameter parameter in parameters)
            {
                // A RequestBody parameter ignores its Name and is sent as JSON; every other type
                // is added by name with its own ParameterType.
                if (parameter.Type == ParameterType.RequestBody)
                    requestMethod.AddJsonBody(parameter.Value, "application/json");
                else
                    requestMethod.AddParameter(parameter.Name, parameter.Value, parameter.Type);
            }

            // Stored before the call so it is available for inspection even if the request throws.
            this.LastRequest = requestMethod;

            var response = await _apiClient.ExecuteAsync(requestMethod);

            this.LastResponse = response;

            // Deserializes the raw content regardless of the HTTP status, so an error page or
            // empty body reaches JsonConvert unchanged.
            T returnValue = JsonConvert.DeserializeObject<T>(this.LastResponse.Content);

            return returnValue;
        }
        #endregion

        #region InnerTypes
        #endregion

        #region Fields

        /// <summary>
        /// Handelt die Kommunikation mit der Api-Service-Webseite
        /// </summary>
        private readonly RestClient _apiClient;

        #endregion

        #region Properties

        /// <summary>
        /// Die Url mit dem registrierten Routen des Servers
        /// </summary>
        public string BaseUrl { get; }

        /// <summary>
        /// ;ezte Anfrage in Json
        /// </summary>
        public RestRequest LastRequest { get; private set; }

        /// <summary>
        /// Letzte Antwort im Json-Format
        /// </summary>
        public RestResponse LastResponse { get; private set; }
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
