namespace Brimera.Objects.ApiClient.ConnectedServices;

/// <summary>
/// Instantané du registre : codes des services, dans l'ordre de lecture du registre,
/// plus l'horodatage de lecture.
/// </summary>
public sealed record ConnectedServicesSnapshot(
	IReadOnlyList<string> Services,
	DateTimeOffset ReadAtUtc);
