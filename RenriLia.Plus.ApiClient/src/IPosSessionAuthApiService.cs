/*
 * Declares asynchronous session login, bootstrap, current-session lookup and logout.
 */
using RenriLia.Plus.Contracts.Auth;

namespace RenriLia.Plus.ApiClient;

public interface IPosSessionAuthApiService
{
    Task<PosSessionDto> LoginAsync(PosSessionLoginRequest request, CancellationToken cancellationToken = default);
    Task<PosSessionBootstrapDto> GetBootstrapAsync(CancellationToken cancellationToken = default);
    Task<PosSessionDto> GetCurrentSessionAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Logout returns a plain Task with no result to inspect.
    /// </summary>
    Task LogoutAsync(CancellationToken cancellationToken = default);
}
