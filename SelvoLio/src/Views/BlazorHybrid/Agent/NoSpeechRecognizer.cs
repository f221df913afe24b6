/*
 * Speech recognizer that never recognizes anything. The support check returns false, and
 * StartAsync raises Failed with "non-supporte" and returns false. StopAsync does nothing, and the
 * other events drop subscriptions, so no handler is ever kept.
 */
using Brimera.ZalneRex.Agent.Contracts;

namespace SelvoLio.Views.BlazorHybrid.Agent;

/// <summary>Reconnaissance vocale non fournie dans ce lot: le saisissement manuel sert de secours documente.</summary>
public sealed class NoSpeechRecognizer : ISpeechRecognizer
{
  public bool SupportsBargeIn => false;

  public event Action<string>? Recognized { add { } remove { } }
  public event Action? Ended { add { } remove { } }
  public event Action<string>? Failed;
  public event Action<byte[], string>? Recorded { add { } remove { } }
  public event Action? Resumed { add { } remove { } }

  public Task<bool> IsSupportedAsync() => Task.FromResult(false);
  public Task<bool> StartAsync(string language)
  {
    Failed?.Invoke("non-supporte");
    return Task.FromResult(false);
  }
  public Task StopAsync() => Task.CompletedTask;
}
