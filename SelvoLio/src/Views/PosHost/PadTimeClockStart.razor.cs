using Microsoft.AspNetCore.Components;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost;

/// <summary>Le premier écran de la pointeuse sur le Pad : le bouton de démarrage (avec son compte à rebours) et, en options, les réglages.</summary>
public partial class PadTimeClockStart : IDisposable
{
    [Parameter, EditorRequired] public MainTimeTrackingViewModel Vm { get; set; } = default!;

    protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);
    public void Dispose() => Vm.PropertyChanged -= OnChanged;
}
