/*
 * Asks the system proxy settings about the GA4 endpoint. When GetProxy returns the endpoint itself
 * the connection is direct, and an empty string is returned.
 */
using System.Net;

namespace CyraTra.App.Util;

/// <summary>
/// GA4 へ送る時の HTTP プロキシ (サービスへ渡す)。Windows のシステム設定から。使わない時は空。
/// </summary>
public static class ProxyHelper
{
    private static readonly Uri Ga4Endpoint = new("https://www.google-analytics.com/");

    public static string GetToGa4Proxy()
    {
        var proxy = WebRequest.GetSystemWebProxy().GetProxy(Ga4Endpoint);
        return proxy == null || proxy == Ga4Endpoint ? string.Empty : proxy.ToString();
    }
}
