/*
 * Tests the WeChat login check and register requests end to end: the codes they return, what they
 * leave in the settings store, the HTTP error event, and the headers each request carries. Every
 * test calls NewApp first, which takes a store path from TestStore.Use and sets the global app
 * settings. Each test also uses a fresh code from NewCode, so it starts on an account that has not
 * been registered yet.
 */
using Alampy.ManagedMmkv;
using elvitro.NetService;
using elvitro.NetService.Model;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace elvitro.Tests
{
    public class AccountTests
    {
        private static string NewCode() => "wx-" + Guid.NewGuid().ToString("N");

        private static string NewApp()
        {
            var path = TestStore.Use();
            // The header test checks these values: vn is "2.0.1" and subchid is "7", the second
            // channel name.
            OPNetGlobalSetting.OPSettingIni("2.0.1", "elvitro", app_channel: 810003, app_ver_number: 201, second_channel_name: "7");
            return path;
        }

        [Fact]
        public void UnknownCodeRegistersThenLogsIn()
        {
            var path = NewApp();
            var code = NewCode();

            var first = new NetWechatLoginCheck(code);
            first.Fire();
            // Code 5 means the account is not registered, and nothing is stored: UserID stays 0
            // and there is no "token" key at all.
            Assert.Equal(5, first.CodeType);
            Assert.Equal(0, OPNetGlobalSetting.UserID);
            Assert.False(OPNetGlobalSetting.MK.TryGetString("token", out _));

            var register = new NetWechatRegister(code, "nick", "13800000000", "1234", "secret");
            register.Fire();
            Assert.Equal(1, (int)register.CodeType);

            var login = new NetWechatLoginCheck(code);
            login.Fire();
            Assert.Equal(1, login.CodeType);
            // Login returns the rid that register created, and the same rid and token are kept as
            // OPNetGlobalSetting.UserID and OPNetBase.Token.
            Assert.Equal(register.UserInfo.Rid, login.UserInfo.Rid);
            Assert.Equal(login.UserInfo.Rid, OPNetGlobalSetting.UserID);
            Assert.Equal(login.UserInfo.Token, OPNetBase.Token);

            // A new Mmkv on the same file reads back only what was written to disk, so this proves
            // user_rid and token were saved to the file.
            var restarted = new Mmkv(path);
            Assert.True(restarted.TryGetInt32("user_rid", out var rid));
            Assert.Equal(login.UserInfo.Rid, rid);
            Assert.True(restarted.TryGetString("token", out var token));
            Assert.Equal(login.UserInfo.Token, token);
        }

        [Fact]
        public void FailedRegisterStoresNothing()
        {
            NewApp();
            var code = NewCode();

            // An empty verification code gives code 0, a message naming the missing field, and no
            // UserInfo.
            var empty = new NetWechatRegister(code, "nick", "13800000000", "", "secret");
            empty.Fire();
            Assert.Equal(0, (int)empty.CodeType);
            Assert.Contains("verificationCode", empty.OPRes.Msg);
            Assert.Null(empty.UserInfo);

            new NetWechatRegister(code, "nick", "13800000000", "1234", "secret").Fire();
            // The first register succeeded and stored an account, so the token is cleared here;
            // the checks below then show that the failing repeat register stores nothing over the
            // cleared state, leaving UserID 0 and the token as "".
            OPNetGlobalSetting.ClearToken();
            var again = new NetWechatRegister(code, "nick", "13800000000", "1234", "secret");
            again.Fire();
            Assert.NotEqual(1, (int)again.CodeType);
            Assert.Null(again.UserInfo);
            Assert.Equal(0, OPNetGlobalSetting.UserID);
            Assert.True(OPNetGlobalSetting.MK.TryGetString("token", out var token));
            Assert.Equal("", token);
        }

        /// <summary>
        /// Sends a GET to a path that takes only POST, so the server answers 405 Method Not
        /// Allowed.
        /// </summary>
        private class GetOnPostPath : OPNetBase
        {
            public GetOnPostPath()
            {
                Path = "/user/wxregister";
                Method = Method.Get;
            }
        }

        [Fact]
        public void HttpErrorStatusRaisesTheErrorEventAndASocketErrorDoesNot()
        {
            NewApp();
            var raised = new List<HttpErrArgs>();
            OPNetBase.HttpError handler = e => raised.Add(e);
            OPNetBase.HttpErrorEvent += handler;
            try
            {
                var request = new GetOnPostPath();
                request.Fire();

                Assert.False(request.CurrentRespose.IsSuccessful);
                // When the response is unsuccessful, the envelope is not parsed, so OPRes stays
                // null.
                Assert.Null(request.OPRes);
                Assert.Equal(HttpStatusCode.MethodNotAllowed, Assert.Single(raised).StatusCode);
                Assert.Equal("/user/wxregister", raised[0].Path);

                // The connection to a port with no listener is refused, so no HTTP status comes
                // back. The error message is replaced with a network-error text, and no second
                // event is raised.
                var refused = new LocalLoginCheck("the-code", $"http://127.0.0.1:{FreePort()}/pcapi/user/checkwxinfobycode");
                refused.Fire();

                Assert.Equal("网络异常请检查网络", refused.CurrentRespose.ErrorMessage);
                Assert.Single(raised);
            }
            finally
            {
                OPNetBase.HttpErrorEvent -= handler;
            }
        }
    
        private static int FreePort()
        {
            // Binding port 0 makes the OS pick a free port; the listener is stopped at once so the
            // test can use that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// The login check sent to a listener of the test's own, to read the headers it carries.
        /// </summary>
        private class LocalLoginCheck : NetWechatLoginCheck
        {
            private readonly string url;

            public LocalLoginCheck(string code, string url) : base(code)
            {
                this.url = url;
            }

            /// <summary>
            /// Sends the request to the given url instead of the configured host.
            /// </summary>
            public override string GetFullPath(string host = "") => url;
        }

        [Fact]
        public async Task RequestsCarryTheDeviceAndTraceHeaders()
        {
            NewApp();
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves exactly one request and answers code 5, then hands back that request's
            // headers and body.
            var served = Task.Run(() =>
            {
                var context = listener.GetContext();
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var answer = Encoding.UTF8.GetBytes("{\"code\":5,\"msg\":\"\"}");
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
                return (context.Request.Headers, body);
            });

            var login = new LocalLoginCheck("the-code", $"http://127.0.0.1:{port}/pcapi/user/checkwxinfobycode");
            login.Fire();
            var (headers, sent) = await served;

            Assert.Equal(5, login.CodeType);
            Assert.Null(login.UserInfo);
            Assert.Equal("code=the-code", sent);
            Assert.StartsWith("application/x-www-form-urlencoded", headers["Content-Type"]);
            // The device-user header carries OPDeviceHeader as UTF-8 JSON, Base64-encoded.
            var device = SerializationHelper.ScriptDeserialize<OPDeviceHeader>(Encoding.UTF8.GetString(Convert.FromBase64String(headers["device-user"])));
            Assert.Equal("2.0.1", device.vn);
            Assert.Equal("elvitro", device.product);
            Assert.Equal(67, device.productId);
            Assert.Equal("7", device.subchid);
            Assert.Equal("4", device.apiPublicFlag);
            Assert.Equal(await AppHelper.GetDeviceIdAsync(false), device.deviceId);
            // W3C traceparent format: version 00, a 32-hex trace id, a 16-hex parent id and flags
            // 00.
            var trace = Regex.Match(headers["traceparent"], "^00-([0-9a-f]{32})-([0-9a-f]{16})-00$");
            Assert.True(trace.Success);
            // The parent id is hex characters 8 to 23 of the trace id, and tracestate (below) is
            // the Base64 of that parent id text.
            Assert.Equal(trace.Groups[1].Value.Substring(8, 16), trace.Groups[2].Value);
            Assert.Equal(login.Traceparent, headers["traceparent"]);
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(trace.Groups[2].Value)), headers["tracestate"]);
        }
    }
}
