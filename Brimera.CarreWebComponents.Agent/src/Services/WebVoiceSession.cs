using Brimera.ZalneRex.Agent.Contracts;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.Agent.Services;

/// <summary>
/// The web voice session: the start and the stop are delegated to the page script.
/// Route changes and interruptions are never raised by this host.
/// </summary>
public sealed class WebVoiceSession(IJSRuntime js) : IVoiceSession
{
    /// <summary>
    /// The empty accessors discard handlers, so subscribers are neither kept nor ever called.
    /// </summary>
    public event Action<string>? RouteChanged { add { } remove { } }
    public event Action? Interrupted { add { } remove { } }

    /// <summary>
    /// Start and stop call the same script function, told apart only by the boolean.
    /// </summary>
    public Task StartAsync() => js.InvokeVoidAsync("agentNative.voice", true).AsTask();
    public Task StopAsync() => js.InvokeVoidAsync("agentNative.voice", false).AsTask();
}
