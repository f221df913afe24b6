/*
 * Wraps a KeyboardInput in one framed block with an optional small caption above it. Value and
 * ValueChanged are passed straight through, so the parent owns the text. The input always shows a
 * toggle that opens an entry dialog. The dialog's confirm text comes from PadRes, and its cancel
 * text depends on the current language. The style block removes the inner frames and places the
 * input's buttons against the right side of the outer frame.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Champ de saisie des écrans du pavé : un libellé posé au-dessus d'une saisie au clavier, dans un seul cadre.
/// </summary>
public class PadField : ComponentBase
{
    /// <summary>Texte saisi.</summary>
    [Parameter]
    public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Used as the caption above the input and as the input's own label when no Placeholder is
    /// given.
    /// </summary>
    [Parameter]
    public string? Label { get; set; }

    /// <summary>Libellé de la saisie ; à défaut, celui du champ.</summary>
    [Parameter]
    public string? Placeholder { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public bool IsPassword { get; set; }

    /// <summary>
    /// Forwarded as NativeInputMode to the keyboard input.
    /// </summary>
    [Parameter]
    public string? InputMode { get; set; }

    /// <summary>
    /// Appended after "pfd". A null Class leaves a harmless trailing space.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pfd " + Class);
        // The caption is skipped for a null or empty Label, but a whitespace-only Label still
        // renders one.
        if (!string.IsNullOrEmpty(Label))
        {
            __builder.OpenElement(2, "small");
            __builder.AddContent(3, Label);
            __builder.CloseElement();
        }
        __builder.OpenComponent<KeyboardInput>(4);
        __builder.AddAttribute(5, "Value", Value);
        // The parent's callback is forwarded, so each edit made in the input or its dialog reaches
        // the parent's binding.
        __builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChanged));
        // Placeholder wins, then Label, then an empty string. For example, Placeholder null with
        // Label "Nom" gives "Nom".
        __builder.AddAttribute(7, "Label", Placeholder ?? (Label ?? string.Empty));
        __builder.AddAttribute(8, "IsPassword", IsPassword);
        __builder.AddAttribute(9, "NativeInputMode", InputMode);
        __builder.AddAttribute(10, "ShowToggle", true);
        __builder.AddAttribute(11, "ToggleOpensDialog", true);
        __builder.AddAttribute(12, "DialogConfirmText", PadRes.Validate);
        // Read from BusinessContext.Current at each render. French gives "Annuler"; any other
        // language gives "Cancel".
        __builder.AddAttribute(13, "DialogCancelText", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Annuler" : "Cancel");
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(14, "\r\n\r\n");
        // The 100 px right padding reserves room for the two 44 px buttons, placed at right 6 px
        // and right 52 px.
        __builder.AddMarkupContent(15, "<style>\r\n    .pfd { display: block; box-sizing: border-box; width: 100%; min-height: 48px; padding: 6px 12px 8px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: var(--pad-radius, 12px); background: var(--p-surface, #ffffff); color: inherit; font: inherit; text-align: left; }\r\n    .pfd small { display: block; margin-bottom: 4px; color: var(--p-muted, #707078); font-size: 12px; }\r\n    /* Un seul cadre par champ : celui du bloc ; la saisie et ses boutons n'en ont pas. */\r\n    .pfd .ki-input, .pfd .ki-button { border: 0; background: transparent; box-shadow: none; outline: 0; }\r\n    .pfd:focus-within { border-color: var(--p-primary, #1a1a2e); box-shadow: 0 0 0 1px var(--p-primary, #1a1a2e); }\r\n    /* Croix et clavier centrés dans le cadre entier (libellé compris), place réservée à droite. Enfants directs seulement : le dialogue de\r\n       saisie, rendu à l'intérieur du champ, garde sa propre disposition. */\r\n    .pfd { position: relative; padding-right: 100px; }\r\n    .pfd > .ki > .ki-field { position: static; }\r\n    .pfd > .ki > .ki-field > .ki-button { position: absolute; top: 50%; width: 44px; height: 44px; margin: -22px 0 0; }\r\n    .pfd > .ki > .ki-field > .ki-toggle { right: 6px; }\r\n    .pfd > .ki > .ki-field > .ki-clear { right: 52px; }\r\n</style>");
    }
}
