using Microsoft.AspNetCore.Components;
using SelvoLio.ViewModels;
using SelvoLio.Views.TimeTracking;

namespace SelvoLio.Views.PosHost;

/// <summary>L'écran d'accueil de la pointeuse sur le Pad : le logo et l'établissement, l'heure et la date, et le bouton de connexion qui lance le choix de l'utilisateur.</summary>
public partial class PadTimeClockLogin : IDisposable
{
    [Parameter, EditorRequired] public TimeTrackingUserLoginViewModel Vm { get; set; } = default!;

    protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;
    /// <summary>
    /// Any property change redraws the whole screen, including each CurrentDateTime update;
    /// InvokeAsync brings it onto the renderer's thread.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);
    /// <summary>
    /// Without this the view model keeps the disposed component alive.
    /// </summary>
    public void Dispose() => Vm.PropertyChanged -= OnChanged;
}
