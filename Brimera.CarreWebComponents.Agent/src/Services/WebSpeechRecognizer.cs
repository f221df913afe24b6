/*
 * Bridges dictation to the page script: StartAsync hands the script a .NET object reference along
 * with the language, and the script later calls the JSInvokable methods on that reference. Each
 * callback only re-raises one C# event, so subscribers must attach before starting to receive
 * results.
 */
using Brimera.ZalneRex.Agent.Contracts;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.Agent.Services;

/// <summary>
/// Dictation through the page script. Recognized text, the end of dictation, errors,
/// recorded audio and a resumed connection come back through the invokable callbacks.
/// </summary>
public sealed class WebSpeechRecognizer(IJSRuntime js) : ISpeechRecognizer, IDisposable
{
    DotNetObjectReference<WebSpeechRecognizer>? _Self;

    public bool SupportsBargeIn => false;

    public event Action<byte[], string>? Recorded;
    public event Action? Resumed;

    public async Task<bool> IsSupportedAsync() => await js.InvokeAsync<bool>("agentDictation.supported");

    public async Task<bool> StartAsync(string language)
    {
        // Created on the first start and reused for later starts, so the script always calls back
        // this same object; Dispose releases it.
        _Self ??= DotNetObjectReference.Create(this);
        return await js.InvokeAsync<bool>("agentDictation.start", _Self, language);
    }

    public Task StopAsync() => js.InvokeVoidAsync("agentDictation.stop").AsTask();

    public event Action<string>? Recognized;
    public event Action? Ended;
    public event Action<string>? Failed;

    [JSInvokable]
    public void OnDictation(string text) => Recognized?.Invoke(text);

    [JSInvokable]
    public void OnDictationEnd() => Ended?.Invoke();

    [JSInvokable]
    public void OnDictationError(string code) => Failed?.Invoke(code);

    /// <summary>
    /// Audio crosses interop as base64 text and is decoded to bytes here; malformed base64 makes
    /// Convert.FromBase64String throw before Recorded fires.
    /// </summary>
    [JSInvokable]
    public void OnDictationAudio(string audio, string mime) => Recorded?.Invoke(Convert.FromBase64String(audio), mime);

    [JSInvokable]
    public void OnConnectionResumed() => Resumed?.Invoke();

    public void Dispose() => _Self?.Dispose();
}
