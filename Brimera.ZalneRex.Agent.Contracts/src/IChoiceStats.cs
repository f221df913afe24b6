namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// La mémoire locale des choix : quels libellés de recherche un
/// marchand choisit, à la vente ou au catalogue. Mêmes parcours que
/// <see cref="IPosPresence"/> ; aucun serveur dans la boucle d'une interaction.
/// </summary>
public interface IChoiceStats
{
    /// <summary>
    /// Les libellés réordonnés du plus sélectionné au moins sélectionné — l'ordre
    /// d'entrée quand l'historique ne distingue rien.
    /// </summary>
    Task<IReadOnlyList<string>> OrderAsync(
        PosContext pos, IReadOnlyList<string> choices, CancellationToken cancellationToken = default);

    /// <summary>
    /// Le marchand a choisi ce libellé en cherchant — il rejoint l'historique de
    /// la boutique.
    /// </summary>
    void Note(PosContext pos, string choice);
}
