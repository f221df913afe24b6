/*
 * Re-renders the launcher when the view model raises a property change or its ApplicationObjects
 * collection changes. StateHasChanged goes through InvokeAsync, which runs it on the renderer's
 * context whatever thread raised the event. Dispose removes both handlers.
 */
using Microsoft.AspNetCore.Components;
using SelvoLio.ViewModels;
using System.Collections.Specialized;

namespace SelvoLio.Views.PosHost;

/// <summary>Le lanceur d'applications sur le Pad : une tuile par application de LaunchViewModel, et les réglages.</summary>
public partial class PadLauncher : IDisposable
{
    [Parameter, EditorRequired] public LaunchViewModel Vm { get; set; } = default!;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        Vm.ApplicationObjects.CollectionChanged += OnCollectionChanged;
    }
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);
    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);
    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        Vm.ApplicationObjects.CollectionChanged -= OnCollectionChanged;
    }
}
