/*
 * Shows the pad time picker for its view model and re-renders whenever any of the view model's
 * properties changes, until the component is disposed.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

// Selecteur d'heure du terminal pad.
public partial class PadTimeInputModal : ComponentBase, IDisposable
{
    [Parameter, EditorRequired] public TimeInputOverlayViewModel Vm { get; set; } = null!;

    protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;
    /// <summary>
    /// InvokeAsync moves the re-render onto the renderer's context, since PropertyChanged may be
    /// raised from another thread.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);
    /// <summary>
    /// Unsubscribing stops the view model from calling back into this component after disposal.
    /// </summary>
    public void Dispose() => Vm.PropertyChanged -= OnChanged;
}
