using System.Text.Json.Serialization;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Ce que le client envoie pour poser une question : la conversation en cours et la façon de répondre.
/// </summary>
public sealed record AskRequest(IReadOnlyList<ChatTurn> Conversation, AskOptions Options);

/// <summary>
/// Ce que le client envoie pour préparer une action : l'outil visé et les valeurs déjà saisies
/// dans son formulaire.
/// </summary>
public sealed record PrepareRequest(string Tool, Dictionary<string, string> Inputs);

/// <summary>
/// Ce que le client envoie pour désigner une action mise en attente, par sa clé.
/// </summary>
public sealed record KeyRequest(string Key);

/// <summary>
/// Ce que le client envoie pour choisir l'une des alternatives proposées.
/// </summary>
public sealed record ChoiceRequest(string Choice);

/// <summary>Ce que le client envoie pour une question de relance.</summary>
public sealed record FollowUpRequest(string Title, string Question);
