/*
 * Base for synchronous calls to one HTTP API: a subclass sets Path and Method in its constructor
 * and may override GetParameters, GetPostBody and ProcessData. Fire builds the URL, sends a GET or
 * POST through RestSharp with a common set of headers, and turns transport exceptions into failed
 * RestResponse objects. A response with a success status is deserialized into OPNetResposeBase and
 * handed to ProcessData whatever its business code. The access token and the HTTP error event are
 * static, so every request instance shares them, while the trace headers are fixed per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RestSharp;
using elvitro.NetService.Model;
using Serilog;
using elvitro.OPRespose.Model;
using Newtonsoft.Json;
using System.Net;
using System.ComponentModel;
using System.Net.Http;
namespace elvitro.NetService
{
    /// <summary>
    /// StatusCode is null when the failing HttpRequestException carried no status.
    /// </summary>
    public class HttpErrArgs : EventArgs
    {
        public HttpStatusCode? StatusCode { get; set; }

        public string Path {  get; set; }
    }
    
    public abstract class OPNetBase
    {
        public delegate void HttpError(HttpErrArgs e);
        private static event HttpError _HttpErrorEvent;
        /// <summary>
        /// Static, so a handler added here hears failures from every request of every subclass.
        /// Null handlers are ignored on add and remove, and removing with no subscribers does
        /// nothing.
        /// </summary>
        public static event HttpError HttpErrorEvent
        {
            add { if (null != value) { _HttpErrorEvent += value; } }
            remove { if (_HttpErrorEvent == null) return; if (null != value) _HttpErrorEvent -= value; }
        }

        /// <summary>
        /// Request timeout in milliseconds, passed as RestSharp MaxTimeout for both GET and POST.
        /// </summary>
        protected int TimeOut { get; set; } = 5000;

        protected string Protocol = "https://";

        protected string Host = "api.service.example/pcapi";

        /// <summary>
        /// 请求加密密钥
        /// </summary>
        public const string AesKey = "YOUR_AES_KEY";

        /// <summary>
        /// Besides filling the Content-Type header, this decides how Post encodes the body: exactly
        /// "application/json" sends JSON, and any other value sends a raw string body or form
        /// fields.
        /// </summary>
        protected string ContentType { get; set; } = "application/x-www-form-urlencoded";


        /// <summary>
        /// 方法类型
        /// </summary>
        protected Method Method { get; set; } = Method.Get;

        /// <summary>
        /// 请求路径
        /// </summary>
        protected string Path { get; set; }
        /// <summary>
        /// 是否检查token
        /// </summary>

        protected bool CheckToken { get; set; } = false;

        /// <summary>
        /// Shared by all instances; loaded from the key-value store in AddHeaders when CheckToken
        /// is set, and replaced by UpdateToken.
        /// </summary>
        public static string Token { get; private set; }

        /// <summary>
        /// Fire leaves this untouched when Method is neither Get nor Post, so on a new instance it
        /// then stays null.
        /// </summary>
        public RestResponse CurrentRespose { get; private set; }

        /// <summary>
        /// Set only when the HTTP call succeeded; it holds the business code and message even when
        /// that code is not 1.
        /// </summary>
        public OPNetResposeBase OPRes { get; private set; }

        /// <summary>
        /// 网络请求错误码
        /// </summary>
        public WebExceptionStatus WebExceptionStatusCode { get; set; } = WebExceptionStatus.UnknownError;



        /// <summary>
        /// Generated once per instance in the constructor, so firing the same instance again reuses
        /// the same trace and span IDs.
        /// </summary>
        public string Traceparent { get; private set; }
        public string Tracestate { get; private set; }

        public OPNetBase()
        {
            var headers = GenerateTraceParentHeader();
            Traceparent = headers.First();
            Tracestate = headers.Last();
        }

        /// <summary>
        /// Blocks until the request completes. ProcessData runs only when the HTTP status was
        /// successful; on a failure the subclass keeps its earlier values and callers must inspect
        /// CurrentRespose.
        /// </summary>
        public virtual void Fire()
        {
            var url = GetFullPath();
            switch (Method)
            {
                case Method.Get:
                    CurrentRespose = Get(url);
                    break;
                case Method.Post:
                    CurrentRespose = Post(url);
                    break;
                default:
                    break;
            }

            if (CurrentRespose?.IsSuccessful == true)
            {
                var obj = SerializationHelper.ScriptDeserialize<OPNetResposeBase>(CurrentRespose.Content);
                OPRes = obj;
                // A code other than 1 is only logged, and only when the server sent a message;
                // ProcessData still receives the response and decides what the code means.
                if (obj.Code != 1)
                {
                    if (!string.IsNullOrWhiteSpace(obj.Msg))
                    {
                        Log.Information($"net res err->{obj.Code}, msg->{obj.Msg}");
                    }

                }
                ProcessData(obj);

            }
        }
        protected virtual void ProcessData(OPNetResposeBase content)
        {

        }

        #region 请求部分

        /// <summary>
        /// Converts exceptions into failed responses. A WebException records its status in
        /// WebExceptionStatusCode, and an HttpRequestException wrapping a Win32Exception becomes a
        /// socket error with a fixed user-facing message. Other HttpRequestExceptions raise
        /// HttpErrorEvent and keep their status code or message, and anything else keeps its
        /// message.
        /// </summary>
        private RestResponse Get(string uri)
        {
            try
            {
                // The system proxy is used only in super mode. The certificate callback logs any
                // SSL policy error and then rejects the connection.
                var options = new RestClientOptions(uri)
                {
                    ConfigureMessageHandler = handler => new HttpClientHandler
                    {
                        UseProxy = AppHelper.IsSuperMode
                    },
                    MaxTimeout = TimeOut,
                    RemoteCertificateValidationCallback = (sender, certificate, chain, SslPolicyErrors) =>
                    {
                        if (SslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
                        {
                            Log.Logger.Warning($"remote ssl err->{SslPolicyErrors}");
                        }

                        return SslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    }
                };
                using var client = new RestClient(options);
                var request = new RestRequest();
                request.Method = Method.Get;
                AddHeaders(request);
                // GetParameters is virtual and is called once for the null check and again to
                // enumerate, so an override should return the same entries each time.
                if (GetParameters() != null)
                    GetParameters().ToList().ForEach(item =>
                    {
                        request.AddParameter(item.Key, item.Value);
                        if (AppHelper.IsSuperMode)
                            Log.Logger.Debug($"path:{Path} , parameter: name->{item.Key} value->{item.Value}");
                    });
                return client.Get(request);
            }
            catch (WebException wx)
            {
                WebExceptionStatusCode = wx.Status;
                Log.Logger.Error(wx, wx.TargetSite.Name);
                return new RestResponse()
                {
                    IsSuccessStatusCode = false,
                };
            }
            catch (HttpRequestException hx)
            {
                // A Win32Exception inside marks a socket-level failure, reported with its native
                // error code; no HttpErrorEvent is raised for it.
                if (hx.InnerException is Win32Exception inner)
                {
                    Log.Logger.Error($"path:{Path} , socket err -> {inner.NativeErrorCode} msg -> {inner.Message}");
                    return new RestResponse()
                    {
                        IsSuccessStatusCode = false,
                        ErrorMessage = "网络异常请检查网络"
                    };
                }
                else
                {
                    Log.Logger.Error($"path:{Path} , http failed code :{hx.StatusCode}");
                    _HttpErrorEvent?.Invoke(new HttpErrArgs()
                    {
                        StatusCode = hx.StatusCode,
                        Path = Path
                    });
                    // HttpRequestException.StatusCode is nullable; only a known status is copied
                    // into the failed response, otherwise the message is kept.
                    if (hx.StatusCode != null)
                    {
                        return new RestResponse()
                        {
                            IsSuccessStatusCode = false,
                            StatusCode = (HttpStatusCode)hx.StatusCode

                        };
                    }
                    else
                    {
                        return new RestResponse()
                        {
                            IsSuccessStatusCode = false,
                            ErrorMessage = hx.Message
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, ex.TargetSite.Name);
                return new RestResponse()
                {
                    IsSuccessStatusCode = false,
                    ErrorMessage = ex.Message
                };
            }
        }
        /// <summary>
        /// Uses the same transport setup and exception handling as Get, but builds the body from
        /// GetPostBody according to ContentType.
        /// </summary>
        private RestResponse Post(string uri)
        {
            try
            {
                var options = new RestClientOptions(uri)
                {
                    ConfigureMessageHandler = handler => new HttpClientHandler
                    {
                        UseProxy = AppHelper.IsSuperMode
                    },
                    MaxTimeout = TimeOut,
                    RemoteCertificateValidationCallback = (sender, certificate, chain, SslPolicyErrors) =>
                    {
                        if(SslPolicyErrors !=  System.Net.Security.SslPolicyErrors.None)
                        {
                            Log.Logger.Warning($"remote ssl err->{SslPolicyErrors}");
                        }

                        return SslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    }
                };
                using var client = new RestClient(options);
                var request = new RestRequest();
                request.Method = Method.Post;
                AddHeaders(request);

                // GetPostBody is virtual and may be called up to three times here, so an override
                // should be cheap and return equivalent bodies.
                if (GetPostBody() != null)
                {
                    if (ContentType == "application/json")
                    {
                        var json = GetPostBody();
                        if (AppHelper.IsSuperMode)
                            Log.Logger.Debug($"path:{Path} ,json->" + SerializationHelper.GetSerialization(json));
                        request.AddBody(json);
                    }
                    else
                    {
                        var obj = GetPostBody();
                        // A string body is sent as-is. Any other object goes through AddObject,
                        // which adds each public property as a form parameter; for example, new {
                        // code = "abc" } gives parameter code=abc.
                        if (obj.GetType() == typeof(string))
                        {
                            request.AddStringBody(GetPostBody().ToString(),DataFormat.None);
                        }
                        else
                            request.AddObject(GetPostBody());
                    }
                    // Only logs, and only in super mode; the parameters already added are not
                    // changed.
                    if(request.Parameters is not null)
                        foreach(var pp in request.Parameters.ToList())
                        {
                            if (AppHelper.IsSuperMode)
                                Log.Logger.Debug($"path:{Path} , parameter: name->{pp.Name} value->{pp.Value}");

                        }
                }
                return client.Post(request);
            }
            catch (WebException ex)
            {
                WebExceptionStatusCode = ex.Status;
                Log.Logger.Error(ex, ex.TargetSite.Name);

                return new RestResponse()
                {
                    IsSuccessStatusCode = false,
                };
            }
            catch (HttpRequestException hx)
            {
                if (hx.InnerException is Win32Exception inner)
                {
                    Log.Logger.Error($"path:{Path} , socket err -> {inner.NativeErrorCode} msg -> {inner.Message}");
                    return new RestResponse()
                    {
                        IsSuccessStatusCode = false,
                        ErrorMessage = "网络异常请检查网络"
                    };
                }
                else
                {
                    _HttpErrorEvent?.Invoke(new HttpErrArgs()
                    {
                        StatusCode = hx.StatusCode,
                        Path = Path
                    });
                    Log.Logger.Error($"path:{Path} , http failed code :{hx.StatusCode} msg : {hx.Message}");
                    
                    if (hx.StatusCode != null)
                    {
                        return new RestResponse()
                        {
                            IsSuccessStatusCode = false,
                            StatusCode = (HttpStatusCode)hx.StatusCode

                        };
                    }
                    else
                    {
                        return new RestResponse()
                        {
                            IsSuccessStatusCode = false,
                            ErrorMessage = hx.Message
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, ex.TargetSite.Name);
                return new RestResponse()
                {
                    IsSuccessStatusCode = false,
                    ErrorMessage = ex.Message
                };
            }


        }

        #endregion

        /// <summary>
        /// Builds the common headers. With CheckToken set and no user ID yet in memory, the ID is
        /// first restored from the stored user_rid so that the device header below carries it.
        /// </summary>
        private void AddHeaders(RestRequest rest)
        {
            if (CheckToken && OPNetGlobalSetting.UserID == 0)
            {
                if (OPNetGlobalSetting.MK.TryGetInt32("user_rid", out var res))
                {
                    OPNetGlobalSetting.SetOPUserID(res);
                }
            }


            string devid = "";
            if (NeedDeviceID)
            {
                // Blocks on the asynchronous device ID lookup. With NeedDeviceID false, the header
                // carries an empty device ID.
                devid = AppHelper.GetDeviceIdAsync(false).ConfigureAwait(false).GetAwaiter().GetResult();
            }
            var head = new OPDeviceHeader()
            {
                chid = OPNetGlobalSetting.AppVerNumber,
                vn = OPNetGlobalSetting.AppVer,
                rid = OPNetGlobalSetting.UserID,
                vc = OPNetGlobalSetting.AppVerNumber,
                product = OPNetGlobalSetting.Product,
                productId = OPNetGlobalSetting.ProductId,
                chidname = OPNetGlobalSetting.AppChannelName,
                scchidname = OPNetGlobalSetting.SecondAppChannelName,
                ochid = OPNetGlobalSetting.OriginalChannelName,
                deviceId = devid,
                subchid = AppHelper.GetSecondChannelNumber(),
                apiPublicFlag = "4"
            };
            // The device header is sent as Base64 of its UTF-8 JSON, not as plain JSON, in the
            // device-user header.
            var com_head_json_body = SerializationHelper.GetSerialization(head);
            var com_head_base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(com_head_json_body));
            if (AppHelper.IsSuperMode)
                Log.Logger.Debug($"path:{Path} , head dec json {com_head_json_body} , base64 :{com_head_base64}");

            rest.AddHeader("Content-Type", ContentType);
            rest.AddHeader("device-user", com_head_base64);
            rest.AddHeader("traceparent", Traceparent);
            rest.AddHeader("tracestate", Tracestate);
            // Token headers are added only for requests with CheckToken. A stored token replaces
            // the shared Token when present. access-token is omitted when that stored value is
            // blank or missing, but source is still sent.
            if (CheckToken)
            {
                if (OPNetGlobalSetting.MK.TryGetString("token", out var res))
                {
                    Token = res;
                }
                if (AppHelper.IsSuperMode)
                    Log.Logger.Debug($"path:{Path} ,current token present->{!string.IsNullOrWhiteSpace(Token)}");

                if (!string.IsNullOrWhiteSpace(res))
                {
                    rest.AddHeader("access-token", res);
                }
                rest.AddHeader("source", "6");
            }
        }
        /// <summary>
        /// Builds a W3C-style traceparent of version 00, a 32-hex trace ID, a 16-hex span ID and
        /// flags 00 (not sampled), plus a tracestate value. The span ID is 16 characters from index
        /// 8 of the same GUID; for example, trace ID 0123456789abcdef0123456789abcdef gives span ID
        /// 89abcdef01234567. The tracestate is the Base64 of that span ID's UTF-8 bytes.
        /// </summary>
        private string[] GenerateTraceParentHeader()
        {
            var guid = Guid.NewGuid().ToString("N");
            var traceId = guid;
            var spanId = guid.Substring(8, 16);
            var trace = "00";
            var sample = "00";

            var traceparent = $"{trace}-{traceId}-{spanId}-{sample}";
            return new string[] { traceparent, Convert.ToBase64String(Encoding.UTF8.GetBytes(spanId)) };
        }
        /// <summary>
        /// Writes the token to the store before updating the shared Token, so later requests on any
        /// instance, and a later session reading the store, both see it.
        /// </summary>
        public void UpdateToken(string token)
        {
            if (AppHelper.IsSuperMode)
                Log.Logger.Debug($"path:{Path} , token changed");
            OPNetGlobalSetting.MK.TrySet("token", token);
            Token = token;
        }

        /// <summary>
        /// 获取传入参数
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, string> GetParameters()
        {
            // Null means Get adds no parameters.
            return null;
        }
        public virtual object GetPostBody()
        {
            // Null means Post sends no body or form parameters.
            return null;
        }
        /// <summary>
        /// 域名
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public virtual string GetFullPath(string host = "")
        {
            // A non-blank host replaces Host for this URL only. Path is appended directly, so it
            // needs its leading slash.
            if (!string.IsNullOrWhiteSpace(host))
            {
                return Protocol + host + Path;
            }
            else
                return Protocol + Host + Path ;
        }

        /// <summary>
        /// Defaults to true, so every request looks up the device ID unless a subclass turns it
        /// off.
        /// </summary>
        public bool NeedDeviceID { get; set; } = true;

        public virtual string GetParameterData()
        {
            return string.Empty;
        }
    }
}
