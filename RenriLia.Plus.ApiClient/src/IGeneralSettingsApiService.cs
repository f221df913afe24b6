/*
 * Declares asynchronous reads and partial updates of the general settings. Every method, including
 * asset upload and deletion, returns the full GeneralSettingsDto, so a caller can refresh its
 * state from any single call's result. Each accepts an optional cancellation token.
 */
using RenriLia.Plus.Contracts.Settings;

namespace RenriLia.Plus.ApiClient;

public interface IGeneralSettingsApiService
{
    Task<GeneralSettingsDto> GetSettingsAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Both switch updates take a single boolean rather than a request object, unlike the profile
    /// updates below.
    /// </summary>
    Task<GeneralSettingsDto> UpdateElectronicFiscalModuleAsync(
        bool isEnabled,
        CancellationToken cancellationToken = default);

    Task<GeneralSettingsDto> UpdateEReportingSwitchAsync(
        bool isEnabled,
        CancellationToken cancellationToken = default);

    /// <summary>Partial update of the e-Reporting profile (auto-processing, SIRENE, TDFC).</summary>
    Task<GeneralSettingsDto> UpdateEReportingAsync(
        UpdateGeneralEReportingSettingsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>Partial update of the embedded Customer Requests module (immediate automation).</summary>
    Task<GeneralSettingsDto> UpdateCustomerRequestsAsync(
        UpdateGeneralCustomerRequestsSettingsRequest request,
        CancellationToken cancellationToken = default);

    Task<GeneralSettingsDto> UpdateLegalTextsAsync(
        UpdateGeneralLegalTextsRequest request,
        CancellationToken cancellationToken = default);

    Task<GeneralSettingsDto> UpdatePortalCustomizationAsync(
        UpdateGeneralPortalCustomizationRequest request,
        CancellationToken cancellationToken = default);

    Task<GeneralSettingsDto> UpdatePortalBrandingAsync(
        UpdateGeneralPortalBrandingRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The asset slot is a free string kind. The caller supplies the content stream, a file name
    /// and a content type that may be null.
    /// </summary>
    Task<GeneralSettingsDto> UploadPortalAssetAsync(
        string kind,
        Stream content,
        string fileName,
        string? contentType,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Removes an asset by the same kind string used for upload; no file name or stream is needed.
    /// </summary>
    Task<GeneralSettingsDto> DeletePortalAssetAsync(string kind, CancellationToken cancellationToken = default);

}
