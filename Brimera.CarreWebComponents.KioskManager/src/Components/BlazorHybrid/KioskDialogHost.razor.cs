/*
 * Re-renders this component whenever the injected dialog service signals a change, subscribing
 * when initialized and unsubscribing when disposed.
 */
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

public partial class KioskDialogHost : ComponentBase, IDisposable
{
    [Inject] protected BlazorDialogService DialogService { get; set; } = null!;

    protected override void OnInitialized()
    {
        DialogService.OnDialogChanged += Refresh;
    }

    public void Dispose()
    {
        // Detaching keeps the service from re-rendering a disposed component.
        DialogService.OnDialogChanged -= Refresh;
    }

    /// <summary>
    /// InvokeAsync runs StateHasChanged on the renderer's dispatcher, so the event can be raised
    /// from any thread.
    /// </summary>
    private void Refresh() => InvokeAsync(StateHasChanged);
}
