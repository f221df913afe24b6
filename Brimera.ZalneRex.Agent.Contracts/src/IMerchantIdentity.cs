namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// L'identité du marchand dans la caisse, projetée dans l'assistance IA.
/// Même forme que <see cref="IChoiceStats"/>.
/// </summary>
public interface IMerchantIdentity
{
    /// <summary>Le compte du marchand dans la caisse, ou un <see cref="MerchantCard"/> vide si
    /// l'hôte n'a pas fourni la projection.</summary>
    Task<MerchantCard> ReadAsync(PosContext pos, CancellationToken cancellationToken = default);
}
