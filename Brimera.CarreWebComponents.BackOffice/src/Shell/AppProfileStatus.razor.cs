using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.Objects.ApiClient.AppProfiles;

using MudBlazor;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// L'état des applications du profil, sur le modèle de <see cref="ConnectedServicesStatus"/> :
/// une phrase expliquant ce que l'opérateur peut attendre — applications du profil connues,
/// profil sans application, ou état inconnu.
/// </summary>
[Authorize]
public partial class AppProfileStatus : ComponentBase
{
	/// <summary>L'état à présenter ; nul pour ne rien montrer.</summary>
	[Parameter] public AppProfileResult<string> Result { get; set; }

	/// <summary>
	/// This holds the last result that was logged. The comparison is by reference, so an equal but
	/// newly built result is logged again.
	/// </summary>
	private AppProfileResult<string> _Logged;

	protected override void OnParametersSet()
	{
		// Un seul message par résultat reçu, pas à chaque révaluation.
		if (Result is { } result && !ReferenceEquals(result, _Logged))
		{
			// The reference is stored before logging, so each result instance is logged once,
			// however many times the parameters are set.
			_Logged = result;
			this.Logger.LogInformation(
				"Applications du profil : État={State}, Raison={Reason}, Vérifié={CheckedAt:u}, Expire={ExpiresAt:u}, DernierConnu={LastKnown}",
				result.State,
				result.Reason,
				result.CheckedAtUtc,
				result.ExpiresAtUtc,
				result.LastKnown is { } last ? "oui" : "aucun");
		}
	}
}
