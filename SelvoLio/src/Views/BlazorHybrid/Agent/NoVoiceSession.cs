using Brimera.ZalneRex.Agent.Contracts;

namespace SelvoLio.Views.BlazorHybrid.Agent;

/// <summary>Session vocale non fournie dans ce lot, comme la reconnaissance (NoSpeechRecognizer) : l'agent caisse
/// se sert au clavier. Elle ne démarre rien et ne lève aucun évènement.</summary>
public sealed class NoVoiceSession : IVoiceSession
{
  public event Action<string>? RouteChanged { add { } remove { } }
  public event Action? Interrupted { add { } remove { } }

  public Task StartAsync() => Task.CompletedTask;
  public Task StopAsync() => Task.CompletedTask;
}
