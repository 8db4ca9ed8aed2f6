// Stand-in for the two HTTPS services elvitro talks to, which cannot be reached here: the account
// API (https://api.service.example/pcapi) and the analytics collector (https://log-sdk.example).
// stubs/serve.sh points both names at 127.0.0.1 and starts this server on port 443 with the PEM
// certificate and key given as its two arguments. State is kept in memory; every answer is
// computed from the requests, in the {"code", "msg", "data"} envelope the library reads.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var certificate = X509Certificate2.CreateFromPemFile(args[0], args[1]);
builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate)));
var app = builder.Build();

var accounts = new ConcurrentDictionary<string, Account>();
var nextRid = 10000;
var events = new ConcurrentQueue<JsonObject>();
var answered = new ConcurrentDictionary<int, int>();
var outage = 0;

object Envelope(int code, string msg, object? data = null) => new { code, msg, data };
object AccountData(Account account) => new { rid = account.Rid, token = account.Token, isAdult = account.IsAdult };

// Registering takes any non-empty verification code: the SMS service behind it is not rebuilt.
app.MapPost("/pcapi/user/wxregister", (HttpRequest request) =>
{
    var form = request.Form;
    foreach (var field in new[] { "open_id", "wxnickname", "mobile", "verificationCode", "password" })
    {
        if (string.IsNullOrWhiteSpace(form[field]))
        {
            return Results.Json(Envelope(0, $"{field} is required"));
        }
    }
    var account = new Account(Interlocked.Increment(ref nextRid), Guid.NewGuid().ToString("N"), 0);
    if (!accounts.TryAdd(form["open_id"]!, account))
    {
        return Results.Json(Envelope(2, "open_id is already registered"));
    }
    return Results.Json(Envelope(1, "success", AccountData(account)));
});

// WeChat's own exchange of a code for an open_id is not rebuilt: the code is taken as the open_id.
app.MapPost("/pcapi/user/checkwxinfobycode", (HttpRequest request) =>
{
    string? open_id = request.Form["code"];
    if (string.IsNullOrWhiteSpace(open_id))
    {
        return Results.Json(Envelope(0, "code is required"));
    }
    if (!accounts.TryGetValue(open_id, out var account))
    {
        return Results.Json(Envelope(5, "not registered", new { open_id }));
    }
    account = accounts[open_id] = account with { Token = Guid.NewGuid().ToString("N") };
    return Results.Json(Envelope(1, "success", AccountData(account)));
});

app.MapPost("/v2/event/json", async (HttpRequest request) =>
{
    int status = await TakeEvents(request);
    answered.AddOrUpdate(status, 1, (_, count) => count + 1);
    return status == 200 ? Results.Json(new { code = 0, msg = "success" }) : Results.StatusCode(status);
});

async Task<int> TakeEvents(HttpRequest request)
{
    if (string.IsNullOrWhiteSpace(request.Headers["X-MCS-AppKey"]))
    {
        return 401;
    }
    for (int left; (left = Volatile.Read(ref outage)) > 0;)
    {
        if (Interlocked.CompareExchange(ref outage, left - 1, left) == left)
        {
            return 503;
        }
    }
    JsonNode? body;
    try
    {
        body = await JsonNode.ParseAsync(request.Body);
    }
    catch (System.Text.Json.JsonException)
    {
        return 400;
    }
    if (body?["header"] is not JsonObject || body["user"] is not JsonObject user || body["events"] is not JsonArray posted
        || posted.Any(e => e?["event"] is not JsonValue name || string.IsNullOrEmpty(name.ToString())))
    {
        return 400;
    }
    foreach (var e in posted)
    {
        var kept = (JsonObject)e!.DeepClone();
        kept["user_unique_id"] = user["user_unique_id"]?.DeepClone();
        kept["device_id"] = user["device_id"]?.DeepClone();
        events.Enqueue(kept);
    }
    return 200;
}

// For the tests and the example only: what the collector kept and answered, and a way to make
// the next event posts fail so the retry queue can be seen working.
app.MapGet("/v2/event/received", () => Results.Json(new { events = events.ToArray(), answered }));
app.MapPost("/stub/outage", (int requests) =>
{
    Interlocked.Exchange(ref outage, requests);
    return Results.Json(new { outage = requests });
});

app.Run();

record Account(int Rid, string Token, int IsAdult);
