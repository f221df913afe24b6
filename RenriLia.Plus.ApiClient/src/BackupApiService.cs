/*
 * Browses a tenant's backup object store using HTTP GET: one level of objects under a key prefix,
 * optionally as of a point in time, the stored versions of one key, and a URL for a key or one of
 * its versions. Every query value is escaped before it is appended. Each response goes through
 * RenriLiaPlusApiResponseReader, which throws on a failing status or a null result.
 */
#nullable enable
using RenriLia.Plus.Contracts.PosBackup;

namespace RenriLia.Plus.ApiClient;

public sealed class BackupApiService : IBackupApiService
{
    private readonly HttpClient _Http;
    private readonly IRenriLiaPlusApiRequestContext _RequestContext;

    public BackupApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
    {
        _Http = http;
        _RequestContext = requestContext;
    }

    public async Task<BackupLevelDto> GetLevelAsync(string prefix = "", DateTime? asOfUtc = null, CancellationToken cancellationToken = default)
    {
        // The round-trip "O" format keeps full precision and any offset. Escaping matters because
        // a '+' in an offset would otherwise be read as a space in the query.
        var asOf = asOfUtc.HasValue ? "&asOf=" + Uri.EscapeDataString(asOfUtc.Value.ToString("O")) : string.Empty;
        // The prefix defaults to an empty string, so the prefix parameter is always present,
        // possibly with no value.
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/v1/backup/objects?prefix=" + Uri.EscapeDataString(prefix) + asOf);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<BackupLevelDto>(response, cancellationToken);
    }

    public async Task<IReadOnlyList<BackupVersionDto>> GetVersionsAsync(string key, CancellationToken cancellationToken = default)
    {
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/v1/backup/objects/versions?key=" + Uri.EscapeDataString(key));
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<List<BackupVersionDto>>(response, cancellationToken);
    }

    public async Task<BackupObjectUrlDto> GetObjectUrlAsync(string key, string? versionId = null, CancellationToken cancellationToken = default)
    {
        // Only null omits versionId; an empty string still sends the parameter with no value.
        var version = versionId is null ? string.Empty : "&versionId=" + Uri.EscapeDataString(versionId);
        using var request = _RequestContext.CreateTenantRequest(HttpMethod.Get, "api/v1/backup/objects/url?key=" + Uri.EscapeDataString(key) + version);
        using var response = await _Http.SendAsync(request, cancellationToken);
        return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<BackupObjectUrlDto>(response, cancellationToken);
    }
}
