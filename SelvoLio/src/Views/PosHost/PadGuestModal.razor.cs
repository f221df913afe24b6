/*
 * Shows a guest-count picker inside a PadModal overlay and sends every tap to a command on the
 * bound view model. The twelve fixed cells send their own number as a string to CharOKCommand, and
 * "PAS DE COUVERT" sends "0" to the same command. LIMONADE appears only when IsLIMVisible is set
 * and runs LimOKCommand, while AUTRES runs CustomCommand. A tap on the veil or the close cross
 * runs CancelCommand. The component subscribes to the view model's PropertyChanged in
 * OnInitialized, unsubscribes in Dispose, and redraws the whole overlay on any change.
 */
using System;
using System.ComponentModel;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Overlay de saisie du nombre de convives : 1-12 en cases fixes (on ne tape pas a la main
/// dans un ecran multisupport), PAS DE COUVERT pour zero, LIMONADE si la boisson se compte,
/// AUTRES pour taper le chiffre.
/// </summary>
public class PadGuestModal : ComponentBase, IDisposable
{
    /// <summary>Toujours une douzaine de cases. Un bloc qui saute d'une taille a l'autre
    /// rend la rangee illisible.</summary>
    const int QuickCount = 12;

    /// <summary>
    /// The subscription is made once, in OnInitialized, so this reference has to be set before
    /// initialization and stay the same instance for the component's lifetime.
    /// </summary>
    [Parameter, EditorRequired] public SalesOrderGuestInputOverlayViewModel Vm { get; set; } = default!;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnViewModelChanged;
    }

    /// <summary>
    /// The property name is ignored, so any change redraws everything, whether it is Title or
    /// IsLIMVisible. InvokeAsync moves StateHasChanged onto the renderer's dispatcher, because
    /// PropertyChanged can be raised from any thread.
    /// </summary>
    void OnViewModelChanged(object? sender, PropertyChangedEventArgs e)
    {
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Detaching keeps a view model that lives longer than the overlay from holding this component
    /// and from asking a disposed component to render.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged -= OnViewModelChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The modal frame uses sequence numbers 0 to 4 and the style markup uses 46. These stay
        // constant per source position, so the renderer can diff frames between renders.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, nameof(PadModal.ZIndex), 9200);
        builder.AddComponentParameter(2, nameof(PadModal.PanelClass), "gst-panel");
        // The veil callback is passed by its name as a string, and it routes to the same
        // CancelCommand as the close button.
        builder.AddComponentParameter(3, "OnVeilClick", EventCallback.Factory.Create(this, () => Vm.CancelCommand.Execute(null)));
        // Casting the method group makes PadModal render RenderBody inside its panel. RenderBody
        // reads Vm each time it runs, so every redraw shows the current title and buttons.
        builder.AddAttribute(4, nameof(PadModal.ChildContent), (RenderFragment)RenderBody);
        builder.CloseComponent();
        // The style block is a sibling of the modal and is emitted again on every render. All its
        // classes carry the gst- prefix.
        builder.AddMarkupContent(46, Styles);
    }

    void RenderBody(RenderTreeBuilder content)
    {
        content.OpenElement(5, "div");
        content.AddAttribute(6, "class", "gst-head");
        content.OpenElement(7, "span");
        content.AddContent(8, Vm.Title);
        content.CloseElement();
        content.OpenElement(10, "button");
        content.AddAttribute(11, "type", "button");
        content.AddAttribute(12, "class", "gst-close");
        content.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
        content.AddMarkupContent(14, "✕");
        content.CloseElement();
        content.CloseElement();

        content.OpenElement(16, "div");
        content.AddAttribute(17, "class", "gst-grid");
        for (int count = 1; count <= QuickCount; count++)
        {
            // A for loop has one variable shared by all iterations, so a lambda that captured
            // count would see 13 once the loop ends. The per-iteration copy makes, for example,
            // the third cell send "3".
            string value = count.ToString();
            // All cells reuse the same sequence numbers and have no key, so the renderer matches
            // them by position. That works because there are always twelve of them.
            content.OpenElement(18, "button");
            content.AddAttribute(19, "type", "button");
            content.AddAttribute(20, "class", "gst-cell");
            content.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharOKCommand.Execute(value)));
            content.OpenElement(22, "b");
            content.AddContent(23, count);
            content.CloseElement();
            content.OpenElement(25, "span");
            // The singular form is used only for 1; cells 2 to 12 read "couverts".
            content.AddContent(26, count == 1 ? "couvert" : "couverts");
            content.CloseElement();
            content.CloseElement();
        }
        content.CloseElement();

        content.OpenElement(28, "div");
        content.AddAttribute(29, "class", "gst-actions");
        content.OpenElement(30, "button");
        content.AddAttribute(31, "type", "button");
        content.AddAttribute(32, "class", "gst-none");
        // Zero guests goes through the same command as the number cells, as the string "0", rather
        // than through a separate command.
        content.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharOKCommand.Execute("0")));
        content.AddContent(34, "PAS DE COUVERT");
        content.CloseElement();
        // When LIMONADE is hidden, the two remaining buttons split the row between them, because
        // each one is flex: 1.
        if (Vm.IsLIMVisible)
        {
            content.OpenElement(35, "button");
            content.AddAttribute(36, "type", "button");
            content.AddAttribute(37, "class", "gst-lim");
            content.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.LimOKCommand.Execute(null)));
            content.AddContent(39, "LIMONADE");
            content.CloseElement();
        }
        content.OpenElement(40, "button");
        content.AddAttribute(41, "type", "button");
        content.AddAttribute(42, "class", "gst-other");
        // AUTRES carries no value; CustomCommand receives null and the view model decides what
        // comes next.
        content.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CustomCommand.Execute(null)));
        content.AddContent(44, "AUTRES");
        content.CloseElement();
        content.CloseElement();
    }

    /// <summary>
    /// With three grid columns, the twelve cells make four rows. .gst-none drops its left margin
    /// because it is always first in the action bar.
    /// </summary>
    const string Styles = """
        <style>
        .gst-panel {
            width: 92%;
            max-width: 360px;
            max-height: 92%;
            border-radius: 16px;
            background: var(--p-surface, #ffffff);
        }

        .gst-head {
            flex-shrink: 0;
            display: flex;
            align-items: center;
            padding: 12px 12px 12px 16px;
            background: var(--p-control, #f7f7f8);
            font-size: 16px;
            font-weight: 700;
            color: var(--p-on-surface, #1e1e2e);
        }

        .gst-head span {
            flex: 1;
            min-width: 0;
        }

        .gst-close {
            width: 36px;
            height: 36px;
            border: none;
            border-radius: 18px;
            background: var(--p-control, #ececf0);
            color: var(--p-muted, #555555);
            font-size: 14px;
            font-weight: 700;
            cursor: pointer;
            touch-action: manipulation;
        }

        .gst-grid {
            flex: 1;
            min-height: 0;
            overflow-y: auto;
            padding: 12px;
            display: grid;
            grid-template-columns: repeat(3, 1fr);
            grid-gap: 8px;
        }

        .gst-cell {
            min-height: 66px;
            border: 1px solid var(--p-divider, #e0e0e0);
            border-radius: 12px;
            background: var(--p-surface, #ffffff);
            font-family: inherit;
            cursor: pointer;
            touch-action: manipulation;
        }

        /* Le chiffre porte l'information : il se lit en couleur de texte, pas en couleur d'accent. Sur
           --p-primary il suivait la teinte de la palette, qui peut etre claire — illisible sur le blanc
           de la tuile, et d'autant plus sur un ecran tenu en main a la lumiere du jour. */
        .gst-cell b {
            display: block;
            font-size: 26px;
            font-weight: 700;
            color: var(--p-on-surface, #1e1e2e);
        }

        .gst-cell span {
            display: block;
            font-size: 12px;
            color: var(--p-muted, #555555);
        }

        .gst-actions {
            flex-shrink: 0;
            display: flex;
            padding: 0 12px 12px;
        }

        .gst-none,
        .gst-lim,
        .gst-other {
            flex: 1;
            min-height: 52px;
            margin-left: 8px;
            border: none;
            border-radius: 12px;
            font-family: inherit;
            font-size: 12px;
            font-weight: 700;
            cursor: pointer;
            touch-action: manipulation;
        }

        /* Premier de la barre : pas de voisin à gauche dont se démarquer. */
        .gst-none {
            margin-left: 0;
            background: var(--p-control, #f2f2f4);
            color: var(--p-on-surface, #1e1e2e);
        }

        .gst-lim {
            background: var(--p-accent-soft, #f5e3e0);
            color: var(--p-accent, #a34a35);
        }

        .gst-other {
            background: var(--p-on-surface, #1e1e2e);
            color: var(--p-surface, #ffffff);
        }
        </style>
        """;
}
