namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System;

/// <summary>
/// The fixed start page of the BackOffice. It is an ORIGIN: once there there is no back-navigation.
/// </summary>
public static class CarreBoStartPage
{
    /// <summary>
    /// A trailing slash or different casing still counts as the start page, because comparisons go
    /// through Same.
    /// </summary>
    public const string Route = "/login";   // the login start page (the app's home page)
    const string StoresRoute = "/stores";   // the store picker the login can redirect to after authenticating

    /// <summary>
    /// The page a BackOffice back-arrow goes to, or <c>null</c> when it must not move — the caller
    /// keeps the arrow hidden, so ONE rule answers both "show it" and "do what it does".
    /// The store picker behind a deep link returns to the login page.
    /// </summary>
    public static string? BackTarget(string path, string entryRoute)
        => Same(path, StoresRoute) && Same(entryRoute, StoresRoute) ? Route : null;

    /// <summary>Whether <paramref name="path"/> is the start page.</summary>
    public static bool IsStart(string path) => Same(path, Route);

    /// <summary>
    /// Query and fragment are cut first, then trailing slashes, so "/Stores/?x=1" matches
    /// "/stores"; a null path never matches.
    /// </summary>
    static bool Same(string? left, string right)
        => string.Equals(left?.Split('?', '#')[0].TrimEnd('/'), right, StringComparison.OrdinalIgnoreCase);
}
