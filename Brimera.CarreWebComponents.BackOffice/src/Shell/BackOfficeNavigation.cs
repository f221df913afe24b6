namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Walks back one level in a web app, or back to the page a caller worked in - the caller is
/// recorded by <see cref="BackOfficeNavigationService"/>.
/// </summary>
public static class BackOfficeNavigation
{
    /// <summary>Goes back to an accepted address, or else back one level.</summary>
    /// <param name="navigation">The orchestrator of the web app.</param>
    /// <param name="back">The address the back button brings to, absent to go back one level.</param>
    public static Task BackAsync( this Brimera.CarreWebComponents.Services.NavigationOrchestratorService navigation, string? back )
    {
        // The stats board address is accepted only when the check returns it. Any other value,
        // null included, falls back to a one-level return.
        string? address = Brimera.CarreWebComponents.BackOffice.Stats.StatsBoardAddress.Accept( back );
        // A back address that is refused never reaches GoUpAsync, so an arbitrary query value
        // cannot drive the navigation.
        if ( address is null )
        {
            return BackAsync( navigation );
        }

        // Outside the back-office there is no caller to forget, and the address is used as it
        // stands.
        if ( navigation is BackOfficeNavigationService backOffice )
        {
            // The caller is dropped on arrival, so the next back press does not return to the page
            // being left.
            backOffice.ForgetCallerOnNextArrival();
        }

        // The target is fixed whatever the current path, so the parent rules of the catalogue are
        // bypassed here.
        return navigation.GoUpAsync( _ => address );
    }

    /// <summary>Goes back one level, or back to the page a caller worked in.</summary>
    /// <remarks>
    /// Outside the back-office the navigation goes back to the structural ancestor of the page.
    /// </remarks>
    /// <param name="navigation">The orchestrator of the web app.</param>
    public static async Task BackAsync( this Brimera.CarreWebComponents.Services.NavigationOrchestratorService navigation )
    {
        // Only the back-office records a caller: the other web apps go back one level.
        if ( navigation is not BackOfficeNavigationService backOffice )
        {
            // A plain orchestrator keeps no caller, so only the catalogue parent is used.
            await navigation.GoUpAsync( BackOfficeApps.ParentOf );
            return;
        }

        // The back button goes back to the page the trip came from - but never back to a
        // page which still backs it up.
        backOffice.ForgetCallerOnNextArrival();

        // If the navigation throws, the forget mark would otherwise wipe the caller at the next
        // ordinary arrival. It is cleared before the exception is rethrown.
        try
        {
            // ParentOrCaller is read during GoUpAsync, before the arrival handler runs, so it
            // still sees the old caller.
            await navigation.GoUpAsync( backOffice.ParentOrCaller );
        }
        catch
        {
            backOffice.CancelForget();
            throw;
        }
    }
}
