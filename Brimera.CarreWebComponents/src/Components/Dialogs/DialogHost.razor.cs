/*
 * Re-renders whenever the dialog service signals a change, subscribing on init and unsubscribing
 * on dispose.
 */
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.Components.Dialogs;

public partial class DialogHost : IDisposable
{
    
    [Inject] private BlazorDialogService DialogService { get; set; } = null!;
    
    protected override void OnInitialized()
    {
        DialogService.OnDialogChanged += OnDialogChanged;
    }

    private void OnDialogChanged()
    {
        // The event may be raised outside the renderer's context, so StateHasChanged is dispatched
        // through InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        DialogService.OnDialogChanged -= OnDialogChanged;
    }
}
