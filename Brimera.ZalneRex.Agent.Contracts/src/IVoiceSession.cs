namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Orchestration de la boucle voix → agent → synthèse vocale.
/// </summary>
public interface IVoiceSession
{
    /// <summary>
    /// Démarre la boucle vocale.
    /// </summary>
    Task StartAsync();

    /// <summary>
    /// Arrête la boucle vocale.
    /// </summary>
    Task StopAsync();

    /// <summary>
    /// L'IA demande d'ouvrir une route dans l'interface.
    /// </summary>
    event Action<string>? RouteChanged;

    /// <summary>
    /// La boucle vocale vient d'être interrompue.
    /// </summary>
    event Action? Interrupted;
}
