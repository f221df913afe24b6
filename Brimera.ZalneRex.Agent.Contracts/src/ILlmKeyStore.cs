namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Le dépôt des clés LLM de la caisse, par fournisseur.
/// </summary>
public interface ILlmKeyStore
{
    /// <summary>Enregistre la clé du fournisseur.</summary>
    Task<bool> SaveAsync(PosContext pos, string provider, string key,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Supprime la clé du fournisseur.
    /// </summary>
    Task<bool> DeleteAsync(PosContext pos, string provider,
        CancellationToken cancellationToken = default);
}
