using Newtonsoft.Json.Linq;
using System.Linq;
using System.Net.Http;

namespace elvitro.Tests
{
    /// <summary>
    /// Reads what the stand-in collector (stubs/StubServer) kept and answered; the tests run
    /// under stubs/serve.sh, which points log-sdk.example at it.
    /// </summary>
    internal static class StubCollector
    {
        private const string Host = "https://log-sdk.example";
        private static readonly HttpClient Client = new HttpClient();

        public static JObject Received() => JObject.Parse(Client.GetStringAsync(Host + "/v2/event/received").Result);

        public static int Answered(int status) => (int?)Received()["answered"][status.ToString()] ?? 0;

        public static JObject[] EventsOf(string user_unique_id) =>
            Received()["events"].Cast<JObject>().Where(x => (string)x["user_unique_id"] == user_unique_id).ToArray();

        public static void Outage(int requests) => Client.PostAsync($"{Host}/stub/outage?requests={requests}", null).Result.EnsureSuccessStatusCode();
    }
}
