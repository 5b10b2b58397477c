/*
 * Sends a JSON command made of a session id, a method name and a data string to a server's
 * SessionData/SessionRunCommand endpoint, and returns the raw response body as a string.
 * MethodParams is the payload that gets serialized. RestServiceClient builds the target URL once
 * in its constructor and reuses a single HttpClient for every call. The timeout for each call
 * comes from a cancellation token.
 */
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils.Interfaces;

namespace Velrinex.Client.Common.ServerConnector.ServiceClient
{
    public class MethodParams{
        private string _sessionId;
        public string SessionId
        {
            get => _sessionId;
            set => _sessionId = value;
        }

        private string _method;
        
        public string Method
        {
            get => _method;
            set => _method = value;
        }


        private string _data;
        public string Data {
            get => _data;
            set => _data = value;
        }
    }

    public class RestServiceClient : IServiceClient
    {
        private readonly HttpClient _httpClient;
        private string _urlPath;
        private TimeSpan _defaultTimeout;

        public RestServiceClient(string serverAddress,int port,bool https)
        {
            // The HttpClient's own timeout is turned off so that only the per-call token in
            // DoMethodAsync ends a request; otherwise HttpClient's built-in limit could cut a call
            // off before a longer requested timeout.
            _httpClient = new HttpClient
            {
                Timeout = Timeout.InfiniteTimeSpan
            };
            _defaultTimeout = TimeSpan.FromSeconds(100);
            string protocol = string.Empty;
            if (!serverAddress.StartsWith("http://") && !serverAddress.StartsWith("https://"))
            {
                protocol = https ? "https://" : "http://";
            }

            _urlPath = string.Format("{0}{1}:{2}/SessionData/SessionRunCommand", protocol, serverAddress, port);

            _httpClient.DefaultRequestHeaders.Add("User-Agent", "VELRINEX API");
        }

        public async Task<string> DoMethodAsync(string sessionGuid, string method, string data,TimeSpan? timeout = null)
        {
            using (CancellationTokenSource ts = new CancellationTokenSource())
            {
                MethodParams sendParams = new MethodParams
                {
                    Data = data,
                    Method = method,
                    SessionId = sessionGuid
                };
                // A null timeout falls back to 100 seconds; once it elapses, the token cancels the
                // PostAsync call, which then throws instead of returning.
                ts.CancelAfter(timeout ?? _defaultTimeout);
                HttpResponseMessage response = await _httpClient.PostAsync(_urlPath, 
                    new StringContent(JsonConvert.SerializeObject(sendParams), Encoding.UTF8, "application/json"),ts.Token).ConfigureAwait(false);
                // Any non-success status throws ServerException with the status code and error
                // code NA, without reading the response body.
                if (!response.IsSuccessStatusCode)
                {
                    throw new ServerException(string.Format($"Connection error {response.StatusCode}"), response.StatusCode,
                        ServerException.ServerErrorCode.NA);
                }

                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

    }

}
