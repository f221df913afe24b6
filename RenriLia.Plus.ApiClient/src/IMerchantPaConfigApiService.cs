/*
 * Declares asynchronous operations to read and update a merchant configuration, save and test an
 * AFNOR setup, disconnect it, and obtain a Pennylane signup link. Each takes an optional
 * cancellation token.
 */
using RenriLia.Plus.Contracts.Pa;
using RenriLia.Plus.Contracts.Pennylane;

namespace RenriLia.Plus.ApiClient;

public interface IMerchantPaConfigApiService
{
    Task<MerchantPaConfigDto> GetConfigAsync(CancellationToken cancellationToken = default);
    Task<MerchantPaConfigDto> UpdateConfigAsync(
        UpdateMerchantPaConfigRequest request,
        CancellationToken cancellationToken = default);
    Task<MerchantPaConfigDto> SaveAfnorConfigAsync(
        UpdateAfnorPaConfigRequest request,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// Testing and disconnecting AFNOR both return PaRuntimeStatusDto, the same status type the
    /// runtime service reports.
    /// </summary>
    Task<PaRuntimeStatusDto> TestAfnorConnectionAsync(CancellationToken cancellationToken = default);
    Task<PaRuntimeStatusDto> DisconnectAfnorAsync(CancellationToken cancellationToken = default);

    /// <summary>Signed Pennylane invitation link for the ECFS-admin self-service preparation page.</summary>
    Task<PennylaneSignupLinkDto> GetPennylaneSignupLinkAsync(CancellationToken cancellationToken = default);
}
