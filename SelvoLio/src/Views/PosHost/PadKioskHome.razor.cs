/*
 * Re-renders the component whenever its view model reports a property change or its
 * ApplicationObjects collection changes. It subscribes to both in OnInitialized and unsubscribes
 * in Dispose, and also holds a static table of three layout modes with labels.
 */
using SelvoLio.Views.KioskBlazor.Components.Overlays;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

public partial class PadKioskHome : ComponentBase, IDisposable
{
    [Parameter, EditorRequired]
    public ViewModels.KioskHomeViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Vm must be set before this runs, since both subscriptions dereference it.
    /// </summary>
    protected override void OnInitialized()
    {
        Vm.PropertyChanged += Changed;
        Vm.ApplicationObjects.CollectionChanged += CollectionChanged;
    }

    /// <summary>
    /// InvokeAsync runs StateHasChanged on the renderer's context, because the events may be raised
    /// from another thread.
    /// </summary>
    private void Changed(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => InvokeAsync(StateHasChanged);

    private void CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args) => InvokeAsync(StateHasChanged);

    /// <summary>
    /// Removes the same handlers so the view model stops holding this component.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged -= Changed;
        Vm.ApplicationObjects.CollectionChanged -= CollectionChanged;
    }

    // Formats de rendu du lanceur (valeurs 0, 1 et 2) et leurs libellés.
    private static readonly (Brimera.Objects.Kiosk.EKioskAppearanceMode Mode, string Label)[] S_Layouts =
    [
        (Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1, "Format 1"),
        (Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout2, "Format 2"),
        (Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout3, "Format 3")
    ];
}
