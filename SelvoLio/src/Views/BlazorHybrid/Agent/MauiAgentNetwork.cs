/*
 * Reports device connectivity and relays connectivity changes to subscribers. It hooks the
 * platform event only while at least one handler is registered, and unhooks when the last one is
 * removed.
 */
using Brimera.CarreWebComponents.Agent.Http;

namespace SelvoLio.Views.BlazorHybrid.Agent;

/// <summary>Reseau de l'appareil (MAUI) : connectivite et changements, sans rien coder cote plateforme.</summary>
public sealed class MauiAgentNetwork : IAgentNetwork
{
  private Action? _Handlers;

  /// <summary>
  /// Only None and Local count as offline. ConstrainedInternet, Internet and Unknown all report
  /// online.
  /// </summary>
  public bool IsOnline => Connectivity.Current.NetworkAccess is not (NetworkAccess.None or NetworkAccess.Local);

  public event Action? Changed
  {
    add { if (_Handlers is null) Connectivity.Current.ConnectivityChanged += OnChanged; _Handlers += value; }
    remove { _Handlers -= value; if (_Handlers is null) Connectivity.Current.ConnectivityChanged -= OnChanged; }
  }

  private void OnChanged(object? sender, ConnectivityChangedEventArgs e) => _Handlers?.Invoke();
}
