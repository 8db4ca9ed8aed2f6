/*
 * Calls HttpHelper against the collector's endpoints and checks the response fields it fills in on
 * success and on each kind of failure.
 */
using elvitro.Http;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace elvitro.Tests
{
    public class HttpHelperTests
    {
        [Fact]
        public async Task GetReturnsTheBodyOfA200()
        {
            var res = await HttpHelper.GetAsync<Dictionary<string, object>>("https://log-sdk.example/v2/event/received", new Dictionary<string, string>() { { "from", "test" } });

            Assert.True(res.IsSuccessful);
            Assert.Equal(HttpStatusCode.OK, res.StatusCode);
            Assert.Contains("\"answered\"", res.Content);
        }

        [Fact]
        public async Task PostFailuresCarryTheStatusAndNoBody()
        {
            // An error status still sets StatusCode but leaves Content null.
            var unauthorized = await HttpHelper.PostAsync<RestApiResponse<string>>("https://log-sdk.example/v2/event/json", new { events = new object[0] });

            Assert.False(unauthorized.IsSuccessful);
            Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.StatusCode);
            Assert.Null(unauthorized.Content);

            // The stand-in's certificate does not name localhost, so the check refuses it.
            var untrusted = await HttpHelper.PostAsync<RestApiResponse<string>>("https://localhost/v2/event/json");

            Assert.False(untrusted.IsSuccessful);
            // When a request fails before any response, here because the certificate is refused,
            // StatusCode stays 0 and the cause is put in ErrorException.
            Assert.Equal((HttpStatusCode)0, untrusted.StatusCode);
            Assert.NotNull(untrusted.ErrorException);
        }
    }
}
