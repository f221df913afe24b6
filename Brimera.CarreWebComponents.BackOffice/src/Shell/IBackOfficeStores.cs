using System.Collections.Generic;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Ce qui dépend de l'hôte dans le menu du backoffice : les établissements que l'utilisateur
/// connecté y gère, la gestion d'un appareil et l'action qui quitte l'espace en cours.
/// Chaque hôte l'implémente.
/// </summary>
public interface IBackOfficeStores
{
	/// <summary>Les établissements de l'utilisateur connecté.</summary>
	Task<ApiResult<UserStore[]>> GetStoresAsync();

	/// <summary>Les données temps réel de l'établissement.</summary>
	Task<ApiResult<RealTimeData>> GetRealTimeDataAsync(UserStore store,
		System.Threading.CancellationToken cancellationToken = default);

	/// <summary>Ouvre l'espace de l'établissement.</summary>
	/// <param name="store">L'établissement à ouvrir.</param>
	/// <param name="isGroupMode">Le mode groupe de la navigation.</param>
	/// <param name="route">La route à ouvrir dans l'espace ; nul pour la route par défaut.</param>
	Task OpenAsync(UserStore store, bool isGroupMode, string route = null);

	/// <summary>Quitte l'espace en cours et revient au backoffice principal.</summary>
	Task LeaveAsync();

	/// <summary>L'établissement de l'espace en cours.</summary>
	UserStore Current { get; }

	/// <summary>
	/// Quitte l'établissement courant, sans passer par le menu. Distinct de
	/// <see cref="LeaveAsync"/>.
	/// </summary>
	Task LeaveStoreAsync();

	/// <summary>
	/// Quitte l'établissement en indiquant la route de retour.
	/// </summary>
	/// <remarks>Par défaut, retombe sur <see cref="LeaveStoreAsync()"/>.</remarks>
	Task LeaveStoreAsync(string route) => LeaveStoreAsync();

	/// <summary>
	/// Les actions de l'en-tête propres à l'hôte. Vide par défaut.
	/// </summary>
	IReadOnlyList<BackOfficeHostAction> ListActions => System.Array.Empty<BackOfficeHostAction>();

	/// <summary>
	/// Le compte connecté est-il un compte payant ?
	/// </summary>
	/// <remarks>Vrai par défaut.</remarks>
	bool IsPaidAccount => true;

	/// <summary>
	/// Les actions de l'établissement en cours, propres à un hôte à plusieurs établissements.
	/// </summary>
	IReadOnlyList<BackOfficeHostAction> StoreActions { get; }

	/// <summary>
	/// Ouvre la gestion des appareils associés au compte.
	/// </summary>
	Task OpenDeviceSettingsAsync();
}
