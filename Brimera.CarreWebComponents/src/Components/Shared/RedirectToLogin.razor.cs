/*
 * Runs once when the component initializes and leaves the current page. If the navigation
 * orchestrator's back behavior is "close", it closes the hosting window; otherwise it sends the
 * browser to the login page.
 */
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.Components.Shared;

public partial class RedirectToLogin : ComponentBase
{
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    [Inject]
    private NavigationOrchestratorService NavOrchestrator { get; set; } = null!;

    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    protected override void OnInitialized()
    {
        if (NavOrchestrator.BackBehavior == "close")
        {
            // The returned task is discarded, so a script failure is not observed. The script uses
            // window.carreWindow when it exists; otherwise it posts a close-window message to the
            // parent frame.
            _ = JsRuntime.InvokeVoidAsync("eval", "if (window.carreWindow) { window.carreWindow.close(); } else { window.parent.postMessage({ type: 'close-window' }, '*'); }");
        }
        else
        {
            var returnUrl = Uri.EscapeDataString(Navigation.Uri);
            // forceLoad true makes the browser fetch the login page from the server instead of
            // routing inside the app.
            Navigation.NavigateTo($"/login?returnUrl={returnUrl}", true);
        }
    }
}
