using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.Components.Shared;

/// <summary>
/// Mantiene viva la sessione del Blazor Server: periodicamente (da JS, con
/// intervallo derivato da Auth:CookieLifetimeMinutes) chiama il server per
/// validare e rinnovare il cookie di autenticazione. Senza rendering.
/// </summary>
public class SessionKeepAlive : ComponentBase, IAsyncDisposable
{
    private IJSObjectReference? _Module;

    [Inject] private IConfiguration Configuration { get; set; } = default!;

    [Inject] private IJSRuntime JsRuntime { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
        {
            return;
        }

        // A missing key falls back to 20 minutes.
        var lifetimeMinutes = Configuration.GetValue<int>("Auth:CookieLifetimeMinutes", 20);

        // Ping a 1/4 della vita del cookie, con limiti ragionevoli.
        var intervalSeconds = Math.Clamp(lifetimeMinutes * 15, 60, 300);  // lifetimeMinutes=20 → 300 (5 min), molto più in sicurezza di *60

        _Module = await JsRuntime.InvokeAsync<IJSObjectReference>(
            "import", "./_content/Brimera.CarreWebComponents/js/session-keepalive.js");

        await _Module.InvokeVoidAsync("start", intervalSeconds);
    }

    public async ValueTask DisposeAsync()
    {
        // Null when disposed before the first render finished importing the module.
        if (_Module is null)
        {
            return;
        }

        try
        {
            // Stopping before releasing the module reference ends the JS timer, so no ping fires
            // after disposal.
            await _Module.InvokeVoidAsync("stop");
            await _Module.DisposeAsync();
        }
        catch (JSDisconnectedException)
        {
            // Circuit già chiuso: niente da pulire a livello JS.
        }
    }
}
