namespace Brimera.Objects.ApiClient.ConnectedServices;

/// <summary>
/// Établissement cible d'un changement de point d'entrée : ses identifiants cloud.
/// </summary>
public sealed record ConnectedServicesTarget(
	string EstablishmentId,
	string? AccessKey = null,
	string? CloudUserName = null,
	string? CloudPassword = null)
{
	/// <summary>
	/// Only the establishment id is returned, so logging or interpolating a target never prints the
	/// access key, user name or password that the default record output would show.
	/// </summary>
	public override string ToString() => EstablishmentId;
}
