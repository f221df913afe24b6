/*
 * Immutable records describing one listing level of stored objects and folders, each object's
 * size, modification time and optional version, plus a URL with its expiry time.
 */
namespace RenriLia.Plus.Contracts.PosBackup;

public sealed record BackupObjectDto(
    string Key,
    long Size,
    DateTime? LastModifiedUtc,
    bool IsVersioned = false,
    string? VersionId = null);

/// <summary>
/// HasVersions defaults to false unless the creator sets it.
/// </summary>
public sealed record BackupLevelDto(
    IReadOnlyList<string> Folders,
    IReadOnlyList<BackupObjectDto> Objects,
    bool HasVersions = false);

public sealed record BackupVersionDto(
    string VersionId,
    long Size,
    DateTime LastModifiedUtc,
    bool IsLatest);

public sealed record BackupObjectUrlDto(
    string Url,
    DateTime ExpiresAtUtc);
