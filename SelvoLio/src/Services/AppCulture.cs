/*
 * Sets one culture, or keeps the current one when the name is blank, as current and default for
 * formatting and UI text across threads.
 */
using System.Globalization;

namespace SelvoLio.Services;

public static class AppCulture
{
    public static void Apply(string? name)
    {
        var ci = string.IsNullOrWhiteSpace(name)
            ? CultureInfo.CurrentCulture
            : new CultureInfo(name);
        CultureInfo.DefaultThreadCurrentCulture = ci;
        CultureInfo.CurrentCulture = ci;
        CultureInfo.DefaultThreadCurrentUICulture = ci;
        CultureInfo.CurrentUICulture = ci;
    }
}
