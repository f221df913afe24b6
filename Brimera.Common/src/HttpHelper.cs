using System;

namespace Brimera.Common;

public static class HttpHelper
{
    /// <summary>
    /// Concatène les fragments avec '/'.
    /// </summary>
    public static string Combine(params string[] paths)
    {
        // No trimming is done: "a/" and "/b" give "a//b", and null or empty fragments still add a
        // separator.
        return string.Join("/", paths);
    }

    /// <summary>
    /// Retourne true si l'URL est en HTTPS, ou HTTP sur loopback (localhost / 127.0.0.1 / ::1).
    /// </summary>
    public static bool IsSecureUrl(string url)
    {
        // Relative or unparsable URLs return false.
        return Uri.TryCreate(url, UriKind.Absolute, out var uri)
               && (uri.Scheme == Uri.UriSchemeHttps
                   || (uri.Scheme == Uri.UriSchemeHttp && uri.IsLoopback));
    }
}
