/*
 * Sends GET and POST requests through RestSharp and turns each reply into a RestApiResponse<T>.
 * The public overloads fill in null for any query parameters, body or headers left out, then hand
 * off to RestGetAsync or RestPostAsync. Each request builds and disposes its own client with a
 * five-second limit, proxy use turned off, and a certificate check that logs and rejects any SSL
 * policy error. ResultMessageAsync then copies the RestSharp reply into the result object.
 */
using Newtonsoft.Json;
using RestSharp;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime;
using System.Threading.Tasks;

namespace elvitro.Http
{
    /// <summary>
    /// Holds no state, so callers can use the static methods from any thread with no setup.
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// With no body and no headers, the POST goes out with neither a JSON body nor extra
        /// headers.
        /// </summary>
        public static async Task<RestApiResponse<T>> PostAsync<T>(string url)
        {
            return await RestPostAsync<T>(url, null, null);
        }

        public static async Task<RestApiResponse<T>> PostAsync<T>(string url, object parameters)
        {
            return await RestPostAsync<T>(url, parameters, null);
        }

        public static async Task<RestApiResponse<T>> PostAsync<T>(string url, object parameters, Dictionary<string, string> headers)
        {
            return await RestPostAsync<T>(url, parameters, headers);
        }

        /// <summary>
        /// Each GetAsync overload passes null for what it omits, so the request carries no query
        /// string and no extra headers.
        /// </summary>
        public static async Task<RestApiResponse<T>> GetAsync<T>(string url)
        {
            return await RestGetAsync<T>(url, null, null);
        }
        public static async Task<RestApiResponse<T>> GetAsync<T>(string url, Dictionary<string, string> parameters)
        {         
            return await RestGetAsync<T>(url, parameters, null);
        }

        public static async Task<RestApiResponse<T>> GetAsync<T>(string url, Dictionary<string, string> parameters, Dictionary<string, string> headers)
        {
            return await RestGetAsync<T>(url, parameters, headers);
        }

        /// <summary>
        /// Builds a one-off client for the given url, adds headers and query parameters to a bare
        /// request, runs a GET typed as T, and passes the reply to ResultMessageAsync.
        /// </summary>
        private static async Task<RestApiResponse<T>> RestGetAsync<T>(string url, Dictionary<string, string> parameters, Dictionary<string, string> headers = null)
        {
            // The message handler factory ignores the handler it is given and returns a new one
            // that skips any proxy.
            var options = new RestClientOptions(url)
            {
                ConfigureMessageHandler = handler => new HttpClientHandler
                {
#pragma warning disable SYSLIB0014 // 類型或成員已經過時
                    UseProxy = false,
#pragma warning restore SYSLIB0014 // 類型或成員已經過時
                },
                MaxTimeout = 1000 * 5,
                RemoteCertificateValidationCallback = (sender, certificate, chain, SslPolicyErrors) =>
               {
                   // SslPolicyErrors.None is the only value accepted, and any other value is
                   // logged as a warning before the connection is refused.
                   if (SslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
                   {
                       Log.Logger.Warning($"remote ssl err->{SslPolicyErrors}");
                   }
                   return SslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
               },
            };
            // The client is disposed when the method returns, after the awaited reply has been
            // mapped, so no connection state is kept between calls.
            using var client = new RestClient(options);
            var request = new RestRequest();
            if (headers != null && headers.Count > 0)
            {
                request.AddHeaders(headers);
            }

            if (parameters != null)
            {
                // Each dictionary entry becomes one query parameter. For example, {"id":"7"} turns
                // into ?id=7 on the url.
                parameters.ToList().ForEach(item => request.AddQueryParameter(item.Key, item.Value));
            }
            RestSharp.RestResponse<T> response = await client.ExecuteGetAsync<T>(request);
            return await ResultMessageAsync<T>(response);
        }

        /// <summary>
        /// Works like RestGetAsync but sends a POST. Its parameters argument is any object to be
        /// serialized, not a dictionary.
        /// </summary>
        private static async Task<RestApiResponse<T>> RestPostAsync<T>(string url, object parameters, Dictionary<string, string> headers = null)
        {
            var options = new RestClientOptions(url)
            {
                ConfigureMessageHandler = handler => new HttpClientHandler
                {
#pragma warning disable SYSLIB0014 // 類型或成員已經過時
                    UseProxy = false,
#pragma warning restore SYSLIB0014 // 類型或成員已經過時
                },
                MaxTimeout = 1000 * 5,
                RemoteCertificateValidationCallback = (sender, certificate, chain, SslPolicyErrors) =>
                {
                    if (SslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
                    {
                        Log.Logger.Warning($"remote ssl err->{SslPolicyErrors}");
                    }
                    return SslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                },
            };
            using var client = new RestClient(options);


            // The POST request adds its own three-second timeout on top of the client's
            // five-second MaxTimeout.
            var request = new RestRequest
            {
                Timeout = 1000 * 3
            };
            if (headers != null && headers.Count > 0)
            {
                request.AddHeaders(headers);
            }

            if (parameters != null)
            {
                // The whole object is serialized as the JSON body, so a null object means the POST
                // is sent with no body.
                request.AddJsonBody(parameters, "application/json");
            }
            RestSharp.RestResponse<T> response = await client.ExecutePostAsync<T>(request);
            return await ResultMessageAsync<T>(response);
        }


        /// <summary>
        /// Helper method deal with the result from REST Service
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="response"></param>
        /// <returns></returns>
        private static Task<RestApiResponse<T>> ResultMessageAsync<T>(RestSharp.RestResponse response)
        {
            // StatusCode, Request and IsSuccessful are copied for every reply, whatever its
            // status.
            RestApiResponse<T> responseResult = new()
            {
                StatusCode = response.StatusCode,
                Request = response.Request,
                IsSuccessful = response.IsSuccessful
            };
            responseResult.Response = response;
            // Only a 200 reply gets Content and the metadata below. A 201 or 204 reply takes the
            // else branch, so Content stays null even when IsSuccessful is true.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    responseResult.Content = response.Content;
                }
                catch (JsonException ex)
                {
                    responseResult.ErrorMessage = ex.Message;
                    responseResult.ErrorException = ex;

                    responseResult = null;
                }

                responseResult.RawBytes = response.RawBytes;
                responseResult.ResponseUri = response.ResponseUri;
                responseResult.Server = response.Server;
                responseResult.StatusDescription = response.StatusDescription;
                responseResult.ContentEncoding = response.ContentEncoding.ToString();
                responseResult.ContentType = response.ContentType;

                responseResult.ResponseStatus = response.ResponseStatus;

                responseResult.ProtocolVersion = response.Version;
            }
            else
            {
                // Non-200 replies carry only RestSharp's error text and exception, which include
                // transport failures and timeouts.
                responseResult.ErrorMessage = response.ErrorMessage;
                responseResult.ErrorException = response.ErrorException;
            }

            // No work here is asynchronous, so the finished result is wrapped in a completed task.
            return Task.FromResult(responseResult);
        }
    }

    /// <summary>
    /// T is not used by any member. Data deserialized as T can only be reached through the Response
    /// property.
    /// </summary>
    public class RestApiResponse<T>
    {
        public bool IsSuccessful { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public string Content { get; set; }
        public byte[] RawBytes { get; set; }
        public long ContentLength { get; set; }
        public string ContentType { get; set; }
        public string ContentEncoding { get; set; }
        public Uri ResponseUri { get; set; }
        public RestSharp.RestRequest Request { get; set; }
        /// <summary>
        /// Gives access to the full RestSharp reply, including anything not copied into the fields
        /// above.
        /// </summary>
        public RestSharp.RestResponse Response { get; set; }
        public string StatusDescription { get; set; }
        public string Server { get; set; }
        public ResponseStatus ResponseStatus { get; set; }
        public Exception ErrorException { get; set; }
        public Version ProtocolVersion { get; set; }

        [Obsolete]
        public System.Collections.Generic.IList<System.Net.Cookie> Cookies { get; set; }
    }
}
