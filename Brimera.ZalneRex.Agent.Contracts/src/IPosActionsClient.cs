namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Le relais d'actions de la caisse : l'outil IA pose des PROPOSITIONS
/// pour le marchand — vendre (sans paiement), compter, préremplir une désignation —
/// et n'agit qu'après sa confirmation.
///
/// <para>Découverte des actions au tour (<see cref="CatalogAsync"/>), puis
/// préparation et confirmation ; l'état vit par session côté hôte.</para>
/// </summary>
public interface IPosActionsClient
{
    /// <summary>
    /// Le catalogue des actions que l'hôte expose, lu à chaque tour.
    /// </summary>
    Task<IReadOnlyList<ActionDeclaration>> CatalogAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Prépare l'action <paramref name="tool"/> avec ses entrées ; le marchand ne voit
    /// que des actions préparées, qu'il confirme ensuite.
    /// </summary>
    Task<PreparedAction> PrepareAsync(string tool, IReadOnlyDictionary<string, string> inputs,
        PosContext pos, CancellationToken cancellationToken = default);

    /// <summary>
    /// La confirmation du marchand déclenche l'action préparée.
    /// </summary>
    Task<ActionResult> ConfirmAsync(string actionId, PosContext pos,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// La source <b>produits</b> : les produits du catalogue qui répondent au terme cherché.
    /// </summary>
    Task<SourceResult<List<FoundProduct>>> SearchProductsAsync(
        PosContext pos, string term, CancellationToken cancellationToken = default);

    /// <summary>
    /// La source <b>machines</b> : les machines du parc et leur détail.
    /// </summary>
    Task<SourceResult<List<FoundMachine>>> ReadMachinesAsync(
        PosContext pos, CancellationToken cancellationToken = default);
}
