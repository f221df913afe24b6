namespace SelvoLio.Services;

/// <summary>
/// Polls for messages in the background at an interval set in seconds.
/// </summary>
public interface IMessagePollingService
{
    /// <summary>
    /// Démarre le polling des messages
    /// </summary>
    void Start();

    /// <summary>
    /// Arrête le polling des messages
    /// </summary>
    void Stop();

    /// <summary>
    /// Indique si le polling est en cours
    /// </summary>
    bool IsRunning { get; }

    /// <summary>
    /// Met à jour l'intervalle de polling
    /// </summary>
    void SetPollingInterval(int intervalSeconds);
}
