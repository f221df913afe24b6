/*
 * Shows a payment choice inside a PadModal card: the view model's title in a header, one coloured
 * button per entry in a two-column grid, and a cancel button. A tap on an entry runs
 * SelectedCommand with that entry, and a tap on the veil or the cancel button runs CancelCommand
 * with null. The style block is written after the modal on each render.
 */
#nullable enable

using SelvoLio.Resources;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Choix d'un autre moyen de paiement : une carte centrée, son titre en tête, les choix en grille de
/// deux colonnes et un bouton d'annulation au pied.
/// </summary>
public class PadOtherPaymentModal : ComponentBase
{
    /// <summary>Modèle du choix : titre, entrées et commandes de sélection et d'annulation.</summary>
    [Parameter, EditorRequired] public ChoiceOverlayViewModel Vm { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Form keeps its default, so PadModal shows a centred card. Rank 9000 places it under the
        // menu sheet's 9500 veil.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, nameof(PadModal.ZIndex), 9000);
        builder.AddComponentParameter(2, nameof(PadModal.PanelClass), "opy-panel");
        // Taps on the dark area cancel. PadModal stops clicks at its panel, so taps on the choices
        // never reach this handler.
        builder.AddComponentParameter(3, nameof(PadModal.OnVeilClick),
            EventCallback.Factory.Create(this, () => Vm.CancelCommand.Execute(null)));
        builder.AddComponentParameter(4, nameof(PadModal.ChildContent), (RenderFragment)(body =>
        {
            body.OpenElement(5, "header");
            body.AddAttribute(6, "class", "opy-head");
            body.AddContent(7, Vm.Title);
            body.CloseElement();

            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "opy-grid");
            // Every button reuses sequences 10–17 and has no key, so the diff pairs buttons by
            // position. An empty ChoiceItems leaves an empty grid, with only the cancel button
            // below it.
            foreach (var item in Vm.ChoiceItems)
            {
                body.OpenElement(10, "button");
                body.AddAttribute(11, "type", "button");
                // When PadStyle.Color yields null for an item's colour, the button falls back to a
                // dark grey fill or white text.
                body.AddAttribute(12, "style", "background:" + (PadStyle.Color(item.BackColor) ?? "#616161")
                    + ";color:" + (PadStyle.Color(item.ForeColor) ?? "#ffffff"));
                body.AddAttribute(13, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SelectedCommand.Execute(item)));
                var icon = PadPaymentIcons.Url(item.ImageSource);
                if (icon is not null)
                {
                    body.OpenElement(14, "img");
                    body.AddAttribute(15, "src", icon);
                    // An alt with no value marks the icon as decorative, since the item's name is
                    // written right after it.
                    body.AddAttribute(16, "alt");
                    body.CloseElement();
                }
                body.AddContent(17, item.Name);
                body.CloseElement();
            }
            body.CloseElement();

            body.OpenElement(18, "button");
            body.AddAttribute(19, "type", "button");
            body.AddAttribute(20, "class", "opy-cancel");
            body.AddAttribute(21, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
            body.AddContent(22, "ANNULER");
            body.CloseElement();
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(23, Styles);
    }

    /// <summary>
    /// The header keeps the line breaks in Title (pre-line). The grid gives each choice a 72px row,
    /// two per line, and scrolls inside the panel, whose overflow PadModal hides.
    /// </summary>
    private const string Styles = """
        <style>
        .opy-panel {
            width: 100%;
            max-width: 360px;
            border-radius: 16px;
            background: var(--p-surface, #ffffff);
        }

        .opy-head {
            padding: 14px 12px;
            background: var(--p-primary, #dddddd);
            color: var(--p-on-primary, #111111);
            font-size: 16px;
            font-weight: 700;
            text-align: center;
            white-space: pre-line;
        }

        .opy-grid {
            display: grid;
            grid-template-columns: repeat(2, 1fr);
            grid-auto-rows: 72px;
            grid-gap: 8px;
            padding: 12px;
            overflow-y: auto;
        }

        .opy-grid button {
            border: none;
            border-radius: 12px;
            font-family: inherit;
            font-size: 13px;
            font-weight: 700;
            touch-action: manipulation;
        }

        .opy-grid img {
            display: block;
            width: 24px;
            height: 24px;
            margin: 0 auto 4px;
        }

        .opy-cancel {
            height: 48px;
            margin: 0 12px 12px;
            border: none;
            border-radius: 16px;
            background: var(--p-control, #eeeeee);
            color: var(--p-on-surface, #1e1e2e);
            font-family: inherit;
            font-size: 15px;
            font-weight: 700;
        }
        </style>
        """;
}
