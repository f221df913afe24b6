using RenriLia.Plus.Contracts.Home;

namespace RenriLia.Plus.ApiClient;

public interface IHomeDashboardApiService
{
    /// <summary>
    /// The dashboard takes no parameters, so it is scoped to the current establishment of the
    /// session.
    /// </summary>
    Task<HomeDashboardDto> GetDashboardAsync(CancellationToken cancellationToken = default);

    /// <summary>Legal currency (ISO 4217) of the current establishment — used to format
    /// monetary fields per their own currency.</summary>
    Task<EstablishmentCurrencyDto> GetCurrencyAsync(CancellationToken cancellationToken = default);

    /// <summary>Re-fetches the Pennylane identity for the current establishment (once its
    /// SIREN is known) and returns the refreshed dashboard.</summary>
    Task<HomeDashboardDto> SyncMerchantIdentityAsync(CancellationToken cancellationToken = default);
}
