/*
 * Declares backup reads: a level for a prefix, optionally as of a UTC instant, the versions of one
 * key, and an object URL, optionally for one version id.
 */
namespace RenriLia.Plus.ApiClient;

using RenriLia.Plus.Contracts.PosBackup;

public interface IBackupApiService
{
	Task<BackupLevelDto> GetLevelAsync(string prefix = "", DateTime? asOfUtc = null, CancellationToken cancellationToken = default);
	Task<IReadOnlyList<BackupVersionDto>> GetVersionsAsync(string key, CancellationToken cancellationToken = default);
	Task<BackupObjectUrlDto> GetObjectUrlAsync(string key, string? versionId = null, CancellationToken cancellationToken = default);
}
