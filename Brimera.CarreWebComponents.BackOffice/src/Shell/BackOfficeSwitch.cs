namespace Brimera.CarreWebComponents.BackOffice.Shell;

using Brimera.Objects;

/// <summary>
/// Knowing whether the back-office is switched on, and switching it.
/// </summary>
/// <remarks>
/// The switch is kept on <c>EnabledWebApps</c> of the local parameters.
/// <br/>
/// An <b>absent</b> switch is on for compatibility - a site which is not reconfigured keeps
/// the back-office.
/// <br/>
/// Turning it off records a marker -<see cref="OffMarker"/>- so that the compatibility
/// doesn't turn it back on.
/// </remarks>
public static class BackOfficeSwitch
{
    /// <summary>The marker of a switch touched and turned off, which the compatibility must not turn back on.</summary>
    public const string OffMarker = "-backoffice";

    /// <summary>Tells whether the back-office is switched on.</summary>
    /// <param name="config">The local parameters.</param>
    /// <returns>'True' for a switch absent altogether, which is on for compatibility.</returns>
    public static bool IsOn( ZalneRexConfig config )
    {
        // Off holds only when the marker is present and the back-office code is absent, so an
        // empty EnabledWebApps list reads as on.
        return config.EnabledWebApps.Contains( BackOfficeApps.BackOfficeCode ) ||
               !config.EnabledWebApps.Contains( OffMarker );
    }

    /// <summary>Switches the back-office on or off.</summary>
    /// <param name="config">The local parameters.</param>
    /// <param name="on">The target state.</param>
    public static void Set( ZalneRexConfig config, bool on )
    {
        // Both entries are always written together, so the pair stays consistent: on means the
        // code without the marker, and off means the marker without the code.
        config.SetWebAppEnabled( BackOfficeApps.BackOfficeCode, on );
        // The marker is what separates an explicit off from an absent switch. Without it,
        // compatibility would turn the back-office back on.
        config.SetWebAppEnabled( OffMarker, !on );
    }

    /// <summary>Tells whether the switch is turned off - and no longer left to its default.</summary>
    /// <param name="config">The local parameters.</param>
    /// <returns>'True' when the switch is turned off.</returns>
    public static bool IsExplicitlyOff( ZalneRexConfig config )
    {
        // Unlike IsOn, a null config is tolerated here and reads as not explicitly off.
        return config is not null &&
               config.EnabledWebApps.Contains( OffMarker ) &&
               !config.EnabledWebApps.Contains( BackOfficeApps.BackOfficeCode );
    }
}
