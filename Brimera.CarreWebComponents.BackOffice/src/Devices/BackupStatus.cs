using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

/// <summary>
/// Interprête l'état de la sauvegarde cloud. Pure — sans I/O ni horloge
/// (l'instant y est un paramètre), extraite de la page pour rester testable.
/// </summary>
public static class BackupStatus
{
    /// <summary>Au-delà, une sauvegarde est considérée trop ancienne.</summary>
    public static readonly TimeSpan MaxAge = TimeSpan.FromHours(24);

    private static readonly string[] S_FailureWords =
        { "échec", "echec", "erreur", "error", "fail", "refus", "impossible", "expir", "timeout" };

    /// <summary>
    /// État de santé de la sauvegarde cloud à partir du DTO serveur.
    /// </summary>
    public static EBackupHealth Cloud(
        CloudBackupObjectStorageState? state,
        DateTime? lastSuccessUtc,
        DateTime nowUtc)
    {
        if (state is null)
        {
            return EBackupHealth.Unknown;
        }

        if (!state.IsActive || !state.HasKey)
        {
            return EBackupHealth.NotConfigured;
        }

        // An active, keyed configuration whose storage test is still blank cannot be judged, so it
        // stays Unknown.
        if (string.IsNullOrWhiteSpace(state.StorageTest))
        {
            return EBackupHealth.Unknown;
        }

        // Any failure word in the storage test text, in any case, marks the backup as failed even
        // if a recent success exists.
        if (S_FailureWords.Any(word => state.StorageTest.Contains(word, StringComparison.OrdinalIgnoreCase)))
        {
            return EBackupHealth.Failed;
        }

        var lastSuccess = lastSuccessUtc ?? state.LastSuccessUtc;
        // A failure with no known success, or one later than the last success, counts as failed.
        if (state.LastFailureUtc is { } failure && (lastSuccess is not { } success || failure > success))
        {
            return EBackupHealth.Failed;
        }

        // With no success date at all the result is Ok; a success 25 hours before nowUtc gives
        // Old, since 25 h exceeds MaxAge.
        return lastSuccess is { } ok && nowUtc - ok > MaxAge ? EBackupHealth.Old : EBackupHealth.Ok;
    }
}
