using Brimera.ZalneRex.Agent.Contracts;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.Agent.Services;

/// <summary>
/// The read-back through the page script; the page reports the end of an utterance
/// through <see cref="OnSpeechEnd"/>.
/// </summary>
public sealed class WebSpeechSynthesizer(IJSRuntime js) : ISpeechSynthesizer, IDisposable
{
    DotNetObjectReference<WebSpeechSynthesizer>? _Self;

    public event Action? Ended;

    /// <summary>
    /// Neither PrimeAsync nor SayAsync passes the reference, so only SpeakAsync gives the page a
    /// way to raise Ended.
    /// </summary>
    public Task PrimeAsync() => js.InvokeVoidAsync("agentSpeech.prime").AsTask();
    public Task SayAsync(string text) => js.InvokeVoidAsync("agentSpeech.say", text).AsTask();

    /// <remarks>
    /// Returns what the page script reports for speaking the text.
    /// </remarks>
    public async Task<bool> SpeakAsync(string text)
    {
        // The reference is created once and reused for every utterance, so the end callback always
        // reaches this instance until Dispose.
        _Self ??= DotNetObjectReference.Create(this);
        return await js.InvokeAsync<bool>("agentSpeech.speakText", text, _Self);
    }
    public Task StopAsync() => js.InvokeVoidAsync("agentSpeech.stop").AsTask();

    [JSInvokable]
    public void OnSpeechEnd() => Ended?.Invoke();

    public void Dispose() => _Self?.Dispose();
}
