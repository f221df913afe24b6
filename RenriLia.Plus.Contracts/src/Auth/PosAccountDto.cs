namespace RenriLia.Plus.Contracts.Auth;

/// <summary>Un compte caisse connu localement sur ce poste.</summary>
/// <param name="PosId">Identifiant de la caisse.</param>
/// <param name="StoreName">Nom du magasin.</param>
/// <param name="LastUsedUtc">Dernière utilisation du compte sur ce poste (UTC).</param>
public sealed record PosAccountDto(string PosId, string StoreName, DateTimeOffset LastUsedUtc);

/// <summary>Requête de bascule vers un autre compte caisse.</summary>
/// <param name="PosId">Compte caisse cible.</param>
public sealed record PosAccountSwitchRequest(string PosId);
