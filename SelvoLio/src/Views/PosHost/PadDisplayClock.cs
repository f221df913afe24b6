// Rend ChildContent pour le PosOrderViewModel et ne se redessine que lorsque l'heure
// ou l'une des lignes d'en-tête (L1/L2, gauche/droite) change.
using System;
using System.ComponentModel;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost;

public class PadDisplayClock : ComponentBase, IDisposable
{
    [Parameter, EditorRequired]
    public PosOrderViewModel Vm { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment<PosOrderViewModel> ChildContent { get; set; }

    /// <summary>
    /// Static and callable without an instance. A null or any other name matches none of the five
    /// properties, so the result is false.
    /// </summary>
    public static bool IsClockProperty(string? name)
        => name is nameof(PosOrderViewModel.L1LeftText)
                or nameof(PosOrderViewModel.L1RightText)
                or nameof(PosOrderViewModel.L2LeftText)
                or nameof(PosOrderViewModel.L2RightText)
                or nameof(PosOrderViewModel.CurrentDateTimeString);

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
    }

    private void OnChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Events with other names return without rendering. An event with a null or empty
        // PropertyName, often used to mean all properties, therefore does not refresh this
        // component.
        if (IsClockProperty(e.PropertyName))
        {
            _ = InvokeAsync(StateHasChanged);
        }
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // ChildContent is invoked with Vm on every render, so the child reads current values
        // straight from the view model.
        builder.AddContent(0, ChildContent(Vm));
    }
}
