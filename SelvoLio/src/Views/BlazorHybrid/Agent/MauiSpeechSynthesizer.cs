using Brimera.ZalneRex.Agent.Contracts;

namespace SelvoLio.Views.BlazorHybrid.Agent;

/// <summary>Synthese vocale MAUI multiplateforme (Android/iOS/Windows) en francais.</summary>
public sealed class MauiSpeechSynthesizer : ISpeechSynthesizer
{
  /// <summary>
  /// The source of the utterance in progress. Starting a new one cancels the previous one, so only
  /// the latest text plays.
  /// </summary>
  private CancellationTokenSource? _Current;
  /// <summary>
  /// Cached after the first successful lookup. It stays null if no French voice exists, and then
  /// the lookup runs again on the next call.
  /// </summary>
  private Locale? _French;

  public event Action? Ended;

  /// <summary>Rien a amorcer cote MAUI (la synthese demarre a la premiere demande).</summary>
  public Task PrimeAsync() => Task.CompletedTask;

  public Task SayAsync(string text)
  {
    // Fire-and-forget: returns immediately and never raises Ended.
    _ = RunAsync(text, notify: false);
    return Task.CompletedTask;
  }

  public Task<bool> SpeakAsync(string text)
  {
    // Always reports true at once. The real completion is signalled later through Ended.
    _ = RunAsync(text, notify: true);
    return Task.FromResult(true);
  }

  public Task StopAsync()
  {
    _Current?.Cancel();
    return Task.CompletedTask;
  }

  private async Task RunAsync(string text, bool notify)
  {
    // Cancels any earlier utterance before the new token source replaces it.
    _Current?.Cancel();
    var speech = _Current = new CancellationTokenSource();
    try
    {
      _French ??= (await TextToSpeech.Default.GetLocalesAsync())
        .FirstOrDefault(l => l.Language.StartsWith("fr", StringComparison.OrdinalIgnoreCase));
      // With a null locale the platform picks its default voice.
      await TextToSpeech.Default.SpeakAsync(text, new SpeechOptions { Locale = _French }, speech.Token);
    }
    catch (OperationCanceledException) { /* isole par un nouveau passage */ }
    catch (Exception) { /* voix indisponible sur cet appareil */ }

    // La file media n'avance qu'une fois la phrase dite : l'amorce ne passe pas par l'evenement.
    if (notify) Ended?.Invoke();
  }
}
