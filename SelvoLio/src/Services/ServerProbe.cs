namespace SelvoLio.Services;

/// <summary>Résultat d'une sonde serveur : joignabilité, version, motif d'échec et établissement.</summary>
public sealed record ServerProbe(
    bool IsReachable,
    string Version,
    bool WasChecked = true,
    string? Reason = null,
    string? EstablishmentCode = null,
    string? EstablishmentName = null);
