namespace Brimera.Objects.ApiClient.DeviceLicence;

/// <summary>
/// Entrée de l'historique de dissociations : poste, licence dissociée, utilisateur et
/// horodatage UTC.
/// </summary>
public sealed record DissociationEntry(
	string MachineId,
	string DeviceId,
	string? UserName,
	DateTimeOffset AtUtc);
