/*
 * Shows a modal list of cash machines from a ChoiceMachineOverlayViewModel and forwards the user's
 * choice, a cancel or a refresh to its commands. OnInitialized subscribes to both the view model's
 * PropertyChanged and its ChoiceItems CollectionChanged, so adding or removing machines triggers a
 * re-render even when no property notification is raised. Dispose removes both handlers. The body
 * shows either one button per machine or, when HasItems is false, an empty state with a refresh
 * button.
 */
using System;
using System.Collections.Specialized;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Cash-machine selection for cash-out.
/// </summary>
public class PadChoiceMachineModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Must be set before initialization, since OnInitialized subscribes to both this object and
    /// its ChoiceItems collection.
    /// </summary>
    [Parameter, EditorRequired] public ChoiceMachineOverlayViewModel Vm { get; set; } = null!;

    private const string S_Style = "<style>\r\n.pcm-panel { width: 92%; max-width: 360px; max-height: 92%; border-radius: 16px; background: var(--p-surface, #ffffff); color: var(--p-on-surface, #1e1e2e); }\r\n.pcm-head { flex-shrink: 0; display: flex; align-items: center; padding: 10px 8px 10px 16px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font-size: 18px; font-weight: 700; }\r\n.pcm-head span { flex: 1; min-width: 0; }\r\n.pcm-close { width: 40px; height: 40px; border: none; border-radius: 20px; background: transparent; color: inherit; font-size: 16px; font-weight: 700; cursor: pointer; touch-action: manipulation; }\r\n.pcm-msg { flex-shrink: 0; margin: 8px 12px 0; text-align: center; }\r\n.pcm-body { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 12px 12px; }\r\n.pcm-item { display: block; width: 100%; margin: 0 0 8px; padding: 10px 12px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 12px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; text-align: center; cursor: pointer; touch-action: manipulation; }\r\n.pcm-item b { display: block; overflow: hidden; font-size: 17px; white-space: nowrap; text-overflow: ellipsis; }\r\n.pcm-item small { display: block; color: var(--p-success, #2e7d32); font-size: 13px; }\r\n.pcm-empty { margin: 24px 0 12px; text-align: center; }\r\n.pcm-empty b, .pcm-empty small { display: block; }\r\n.pcm-empty small { margin-top: 4px; color: var(--p-muted, #707078); }\r\n.pcm-refresh { display: block; width: 100%; min-height: 48px; border: 0; border-radius: 8px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font: inherit; font-weight: 700; cursor: pointer; touch-action: manipulation; }\r\n</style>";

    protected override void OnInitialized()
    {
        // Both subscriptions here must be matched in Dispose, or the view model keeps a reference
        // to this component after it is removed.
        Vm.PropertyChanged += OnChanged;
        Vm.ChoiceItems.CollectionChanged += OnItemsChanged;
    }

    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// A collection change raises no PropertyChanged, so without this handler a list that gains or
    /// loses machines would not redraw until some property changed.
    /// </summary>
    private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs args)
    {
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        Vm.ChoiceItems.CollectionChanged -= OnItemsChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // No Form parameter is passed, so PadModal uses its own default form here.
        builder.OpenComponent<PadModal>(0);
        // Z-index 9300 is higher than the calculator's 9000 and the partial payment's 9050, so
        // within the same stacking context this modal draws over them.
        builder.AddComponentParameter(1, "ZIndex", 9300);
        builder.AddComponentParameter(2, "PanelClass", "pcm-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildPanel);
        builder.CloseComponent();
        builder.AddMarkupContent(42, "\r\n\r\n");
        builder.AddMarkupContent(43, S_Style);
    }

    private void BuildPanel(RenderTreeBuilder panel)
    {
        // Title bar with the close button.
        panel.OpenElement(4, "div");
        panel.AddAttribute(5, "class", "pcm-head");
        panel.OpenElement(6, "span");
        panel.AddContent(7, Vm.Title);
        panel.CloseElement();
        panel.AddMarkupContent(8, "\r\n        ");
        panel.OpenElement(9, "button");
        panel.AddAttribute(10, "type", "button");
        panel.AddAttribute(11, "class", "pcm-close");
        // The close button's accessible label comes from the PadRes resources rather than a
        // literal string.
        panel.AddAttribute(12, "aria-label", PadRes.Back);
        panel.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
        panel.AddMarkupContent(14, "✕");
        panel.CloseElement();
        panel.CloseElement();

        if (Vm.HasMessage)
        {
            panel.OpenElement(15, "p");
            panel.AddAttribute(16, "class", "pcm-msg");
            panel.AddContent(17, Vm.Message);
            panel.CloseElement();
        }

        panel.OpenElement(18, "div");
        panel.AddAttribute(19, "class", "pcm-body");
        // HasItems, not the collection itself, chooses between the list and the empty state, so
        // the two must agree in the view model.
        if (Vm.HasItems)
        {
            // One button per available machine.
            foreach (ChoiceItem machine in Vm.ChoiceItems)
            {
                // Sequence numbers 20 to 28 repeat on each loop pass, and with no key set Blazor
                // matches the buttons by position between renders.
                panel.OpenElement(20, "button");
                panel.AddAttribute(21, "type", "button");
                panel.AddAttribute(22, "class", "pcm-item");
                // The lambda captures the foreach variable, which is a fresh variable on each
                // pass, so each button sends its own machine to SelectedCommand.
                panel.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SelectedCommand.Execute(machine)));
                panel.OpenElement(24, "b");
                panel.AddContent(25, machine.Name);
                panel.CloseElement();
                panel.AddMarkupContent(26, "\r\n                    ");
                panel.OpenElement(27, "small");
                panel.AddContent(28, machine.Description);
                panel.CloseElement();
                panel.CloseElement();
            }
        }
        else
        {
            // Empty state with a refresh button.
            panel.OpenElement(29, "p");
            panel.AddAttribute(30, "class", "pcm-empty");
            panel.OpenElement(31, "b");
            panel.AddContent(32, Vm.EmptyStateTitle);
            panel.CloseElement();
            panel.OpenElement(33, "small");
            panel.AddContent(34, Vm.EmptyStateSubtitle);
            panel.CloseElement();
            panel.CloseElement();
            panel.AddMarkupContent(35, "\r\n            ");
            panel.OpenElement(36, "button");
            panel.AddAttribute(37, "type", "button");
            panel.AddAttribute(38, "class", "pcm-refresh");
            // While IsRefreshing is true the button is disabled, which prevents starting a second
            // refresh from the button while one is running.
            panel.AddAttribute(39, "disabled", Vm.IsRefreshing);
            // ExecuteAsync returns the command's Task, which the event callback awaits before
            // rendering again, so the list updates once the refresh completes.
            panel.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.RefreshCommand.ExecuteAsync(null)));
            panel.AddContent(41, PadRes.EmptyRefresh);
            panel.CloseElement();
        }
        panel.CloseElement();
    }
}
