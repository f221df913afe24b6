namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Le client du serveur Agent intégré à la caisse.
///
/// <para><see cref="ReadSetupAsync"/> lit la configuration à l'ouverture,
/// <see cref="AskAsync"/> obtient les réponses ;
/// <see cref="IPosActionsClient"/> garde ses propres appels.</para>
/// </summary>
public interface IAgentClient
{
    /// <summary>
    /// La configuration du serveur pour cette ouverture.
    /// </summary>
    Task<AgentSetup> ReadSetupAsync(PosContext pos, CancellationToken cancellationToken = default);

    /// <summary>
    /// Une réponse du serveur à la conversation : la caisse envoie la conversation
    /// et son contexte.
    /// </summary>
    Task<AgentAnswer> AskAsync(
        IReadOnlyList<ChatTurn> conversation,
        PosContext pos,
        AskOptions options,
        CancellationToken cancellationToken = default);
}
