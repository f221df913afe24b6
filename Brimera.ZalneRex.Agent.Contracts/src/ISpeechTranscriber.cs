namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Transcription par le fournisseur que l'utilisateur a choisi, même patron que
/// <see cref="IAgentClient"/> : la clé du fournisseur est transmise avec l'audio.
/// </summary>
public interface ISpeechTranscriber
{
    /// <summary>
    /// Transcrit l'audio <paramref name="audio"/> de type <paramref name="mime"/>.
    /// </summary>
    Task<Transcription> TranscribeAsync(PosContext pos, string? preferredProvider, byte[] audio, string mime,
        CancellationToken cancellationToken = default);
}
