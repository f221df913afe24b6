using Brimera.CarreWebComponents.KioskManager.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

/// <summary>
/// Root component of the kiosk set-up assistant page (KioskAssistantBlazorDialog): the assistant
/// over the state the host set up; closing it goes through the host's close callback.
/// </summary>
public class KioskAssistantAppHost : ComponentBase
{
    [Inject] private KioskConfigStateService ConfigService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudPopoverProvider>(1);
        builder.CloseComponent();
        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();
        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();
        builder.OpenComponent<KioskAssistantDialog>(4);
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, CloseAsync));
        builder.CloseComponent();
        builder.OpenComponent<KioskDialogHost>(6);
        builder.CloseComponent();
    }

    private async Task CloseAsync()
    {
        if (ConfigService.CloseDialog is { } close)
            await close();
    }
}
