namespace Brimera.Objects.ApiClient.DeviceLicence;

/// <summary>
/// Plafond et alerte de l'historique de dissociations d'un poste.
/// </summary>
public static class DeviceLicencePolicy
{
	/// <summary>
	/// Plafond de dissociations par poste et par mois.
	/// </summary>
	public const int MaxDissociationsPerMonth = 3;

	/// <summary>
	/// Alerte « poste volatile » : vrai dès que <c>MaxDissociationsPerMonth + 1</c> dissociations
	/// sont enregistrées dans le mois de calendrier (UTC) courant.
	/// </summary>
	/// <param name="machineEntries">Entrées de l'historique de ce poste.</param>
	/// <param name="now">Horloge injectée.</param>
	public static bool IsAlert(
		IEnumerable<DissociationEntry> machineEntries,
		DateTimeOffset now) =>
		machineEntries.Count(
			entry => entry.AtUtc.UtcDateTime.Year == now.UtcDateTime.Year
				&& entry.AtUtc.UtcDateTime.Month == now.UtcDateTime.Month)
		> MaxDissociationsPerMonth;
}
