/*
 * Downloads a page through one shared HttpClient with a 30-second timeout and pulls out the first
 * number that follows a version marker.
 */
using System.Net.Http;
using System.Text.RegularExpressions;

namespace CyraTra.App.Util;

/// <summary>
/// 公開されている規約・プライバシーポリシーの版を、その文書のページから読む。
/// </summary>
public static class DocVersionHelper
{
    private static readonly HttpClient Client = new() { Timeout = TimeSpan.FromSeconds(30) };

    /// <summary>ページの最初の「version / 版」の後の数字。見つからなければ 0。取得に失敗すると HttpRequestException</summary>
    public static async Task<int> GetDocVersionAsync(string url)
    {
        string html = await Client.GetStringAsync(url);
        // The match ignores case, so "Version 3" gives 3 and "ver. 12" gives 12. Up to 20
        // non-digit characters may sit between the marker and the number.
        var match = Regex.Match(html, @"(?i)(?:version|ver\.|版)\D{0,20}?(\d+)");
        return match.Success ? int.Parse(match.Groups[1].Value) : 0;
    }
}
