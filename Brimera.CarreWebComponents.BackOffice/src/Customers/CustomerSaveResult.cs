using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Resultat d'un enregistrement de fiche client (creation ou mise a jour).
/// <see cref="Error"/> porte le message d'erreur eventuel ; <see cref="NotKept"/> liste les champs non
/// pris en compte.
/// </summary>
public sealed record CustomerSaveResult(Customer? Customer, string? Error = null, IReadOnlyList<string>? NotKept = null)
{
	/// <summary>
	/// Vrai quand la fiche est a jour : client present, aucune erreur et aucun champ ignore.
	/// </summary>
	public bool IsSuccess => Customer is not null && Error is null
		&& (NotKept is not { Count: > 0 });
}
