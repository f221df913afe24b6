namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// La reconnaissance vocale de la dictée.
/// </summary>
public interface ISpeechRecognizer
{
    /// <summary>
    /// Dit si l'écoute peut rester ouverte pendant que la réponse est lue, pour que
    /// l'utilisateur puisse l'interrompre.
    /// </summary>
    bool SupportsBargeIn { get; }

    /// <summary>Dit si la reconnaissance vocale est disponible.</summary>
    Task<bool> IsSupportedAsync();

    /// <summary>Lance l'écoute dans la langue <paramref name="language"/>.</summary>
    Task<bool> StartAsync(string? language);

    /// <summary>Arrête l'écoute.</summary>
    Task StopAsync();

    /// <summary>Un texte a été reconnu.</summary>
    event Action<string>? Recognized;

    /// <summary>L'écoute s'est terminée.</summary>
    event Action? Ended;

    /// <summary>L'écoute a échoué, avec le code de l'erreur.</summary>
    event Action<string>? Failed;

    /// <summary>
    /// Un enregistrement audio est prêt : <c>octets, mime</c>, pour une transcription
    /// hors de <see cref="Recognized"/>.
    /// </summary>
    event Action<byte[], string>? Recorded;

    /// <summary>
    /// L'écoute a repris.
    /// </summary>
    event Action? Resumed;
}
