using System.Collections.Concurrent;

namespace SelvoLio.Services;

/// <summary>
/// The origins WebViewView trusts: the hosts of the pages the app itself opens in it
/// (WebViewViewModel.WebViewUrl). Navigation elsewhere is cancelled and messages from other
/// pages are ignored; file names sent by a page are reduced to one safe segment.
/// </summary>
public static class WebViewTrust
{
    private static readonly ConcurrentDictionary<string, bool> _KnownHosts = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Trusts the host of an http(s) URL the app opens; anything else is ignored.
    /// </summary>
    public static void Trust(string? url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && IsWeb(uri))
            _KnownHosts[uri.Host] = true;
    }

    public static bool IsKnownUrl(string? url)
        => Uri.TryCreate(url, UriKind.Absolute, out var uri) && IsKnownHost(uri);

    public static bool IsKnownHost(Uri uri)
        => IsWeb(uri) && _KnownHosts.ContainsKey(uri.Host);

    /// <summary>
    /// The last segment of the name, or null when nothing usable is left (empty, "." or "..",
    /// characters a file name cannot hold).
    /// </summary>
    public static string? SafeFileName(string? name)
    {
        var fileName = Path.GetFileName(name?.Replace('\\', '/'))?.Trim();
        if (string.IsNullOrEmpty(fileName) || fileName is "." or ".." || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            return null;
        return fileName;
    }

    private static bool IsWeb(Uri uri) => uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp;
}
