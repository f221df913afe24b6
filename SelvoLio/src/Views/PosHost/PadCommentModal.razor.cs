/*
 * Re-renders the modal whenever its view model raises PropertyChanged or its PendingComments
 * collection changes. It subscribes in OnInitialized and unsubscribes in Dispose. Both handlers
 * queue StateHasChanged through InvokeAsync, so the events may be raised from threads other than
 * the renderer's.
 */
using System.Collections.Specialized;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

public partial class PadCommentModal : ComponentBase, IDisposable
{
    private static readonly string[] S_Prefixes = ["", "AVEC", "SANS"];
    private static readonly bool IsPad = false;

    private PosChipModel? _SelectedChip;

    [Parameter, EditorRequired]
    public PosCommentOverlayViewModel Vm { get; set; } = null!;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnViewModelChanged;
        Vm.PendingComments.CollectionChanged += OnCollectionChanged;
    }

    private void OnViewModelChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => InvokeAsync(StateHasChanged);

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => InvokeAsync(StateHasChanged);

    /// <summary>
    /// Detaches the same two handlers, so a disposed component is no longer re-rendered.
    /// </summary>
    public void Dispose()
    {
        Vm.PendingComments.CollectionChanged -= OnCollectionChanged;
        Vm.PropertyChanged -= OnViewModelChanged;
    }
}
