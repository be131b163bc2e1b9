using System.Net;
using System.Net.Http.Json;
using CyraTra.Common.Common.GA4;

namespace CyraTra.Common;

/// <summary>
/// One GA4 event: its name (Ga4EventNames) and its parameter record.
/// </summary>
public sealed record Ga4Event(string Name, object Params);

/// <summary>
/// Builds the events that the service sends.
/// </summary>
public static class Ga4Events
{
    /// <summary>
    /// GA4 counts a user as active only with a positive engagement time.
    /// </summary>
    private const long EngagementTimeMsec = 1;

    public static Ga4Event Restore(string action, long? count, long? durationSeconds)
    {
        return new Ga4Event(Ga4EventNames.Restore,
            new RestoreParams(action, count, durationSeconds, DateTimeOffset.UtcNow.ToUnixTimeSeconds(), EngagementTimeMsec));
    }
}

/// <summary>
/// Sends events to GA4's Measurement Protocol, through the proxy when one is given, with the
/// measurement id and API secret of ga4settings.json.
/// </summary>
public class Ga4Client
{
    private const string CollectUrl = "https://www.google-analytics.com/mp/collect";
    private readonly HttpClient _httpClient;

    public Ga4Client(string? proxy)
    {
        var handler = new HttpClientHandler();
        if (!string.IsNullOrWhiteSpace(proxy))
        {
            handler.Proxy = new WebProxy(proxy);
            handler.UseProxy = true;
        }
        _httpClient = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
    }

    public async Task SendEventsAsync(string? userGuid, Ga4Event[] events)
    {
        var url = $"{CollectUrl}?measurement_id={Uri.EscapeDataString(Ga4ConfigProvider.MeasurementId)}&api_secret={Uri.EscapeDataString(Ga4ConfigProvider.ApiSecret)}";
        var body = new
        {
            client_id = userGuid ?? "",
            events = events.Select(e => new { name = e.Name, @params = e.Params }).ToArray(),
        };
        using HttpResponseMessage response = await _httpClient.PostAsJsonAsync(url, body);
        response.EnsureSuccessStatusCode();
    }
}
