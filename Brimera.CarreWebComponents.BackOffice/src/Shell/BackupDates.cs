using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Le dépôt des sauvegardes d'un établissement, fourni par l'hôte du backoffice.
/// </summary>
public interface IBackOfficeBackupStores
{
	/// <summary>
	/// La composition de l'écran se montre-t-elle en sauvegarde ?
	/// </summary>
	bool IsBackup { get; }

	/// <summary>Dit si la composition de cet établissement a été sauvegardée, et quand.</summary>
	Task<(bool Exists, DateTimeOffset? SavedAt)> GetBackupAsync(UserStore store,
		CancellationToken cancellationToken = default);

	/// <summary>
	/// Lit l'état de la sauvegarde de <paramref name="store"/>.
	/// </summary>
	public async Task<(bool Exists, DateTimeOffset? SavedAt)?> ReadBackupAsync(UserStore store,
		CancellationToken cancellationToken = default)
	{
		// The result is never null here, even though the nullable return type would allow it; a
		// missing backup comes back as Exists false rather than as null.
		return await GetBackupAsync(store, cancellationToken);
	}

	/// <summary>Ouvre la sauvegarde de l'établissement.</summary>
	Task OpenBackupAsync(UserStore store);
}

/// <summary>
/// La date d'une sauvegarde, présentée la même partout.
/// </summary>
public static class BackupDates
{
	/// <summary>
	/// Nom du jour et de la date locales — <c>vendredi 15 mai 2026, 14:30</c>.
	/// </summary>
	public static string Format(DateTimeOffset savedAt)
		=> savedAt.ToLocalTime().ToString("dddd d MMMM yyyy, HH:mm", CultureInfo.CurrentCulture);
}
