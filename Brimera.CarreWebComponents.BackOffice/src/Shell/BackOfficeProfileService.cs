using Brimera.Objects.ApiClient.AppProfiles;

using Microsoft.Extensions.DependencyInjection;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Reads the application profile of the connected user.</summary>
/// <remarks>
/// The provider and the profile context are optional services, <see cref="AppProfileAccess"/>
/// deciding what to read with them.
/// </remarks>
public sealed class BackOfficeProfileService
{
    private readonly IServiceProvider _Services;

    /// <summary>Initializes a new instance of the <see cref="BackOfficeProfileService"/> class.</summary>
    /// <param name="services">The services of the current server - the provider is optional.</param>
    public BackOfficeProfileService( IServiceProvider services )
    {
        _Services = services;
    }

    /// <summary>Reads the web app codes of the current profile.</summary>
    /// <param name="cancellationToken">To cancel the call.</param>
    /// <returns>The reading of the profile.</returns>
    public Task<AppProfileResult<string>> GetApplicationsAsync( CancellationToken cancellationToken = default )
    {
        // Both services are optional. A missing context passes a null target and a null profile,
        // and AppProfileAccess decides the result for that case.
        IAppProfileContext? context = _Services.GetService<IAppProfileContext>();
        // The last argument is passed as true for every read made through this service.
        return AppProfileAccess.GetApplicationsAsync(
            _Services.GetService<IAppProfileProvider>(),
            context?.Target,
            context?.ProfileId,
            cancellationToken,
            true );
    }
}
