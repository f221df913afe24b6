// Formulaire de connexion du pad, rendu dans une PadModal plein écran (z 9300) : choix du mode de connexion,
// scan, appairage Back Office par QR code, saisie manuelle de l'adresse de la caisse et de la clé du serveur,
// ou identifiants Web API. Chaque champ passe par le clavier KeyboardInput ; Entrée valide le formulaire.
// Texte de ce panneau : PadRes (.resx).
using System;
using System.ComponentModel;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Renders the pad connection panel from a CarreTabLoginOverlayViewModel and rerenders whenever
/// that view model raises PropertyChanged. Every button and field either writes back to the view
/// model or executes one of its commands, so the component keeps no fields besides Vm.
/// </summary>
public class PadConnectionForm : ComponentBase, IDisposable
{
    /// <summary>
    /// Read once in OnInitialized and again in Dispose. If a different instance were passed after
    /// initialization, the handler would stay attached to the first one, so the parent keeps
    /// passing the same view model.
    /// </summary>
    [Parameter, EditorRequired]
    public CarreTabLoginOverlayViewModel Vm { get; set; }

    protected override void OnInitialized()
    {
        // Subscribed once per component instance. Dispose removes this same handler, so the view
        // model stops referencing the component after it leaves the page.
        Vm.PropertyChanged += OnChanged;
    }

    private void OnChanged(object? sender, PropertyChangedEventArgs args)
    {
        // PropertyChanged may be raised outside the renderer's synchronization context, so
        // StateHasChanged goes through InvokeAsync. The returned task is discarded and the handler
        // returns without waiting. Any property name, or none, rerenders the whole panel.
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        // Blazor calls Dispose when the component is removed because it implements IDisposable.
        // This undoes the subscription made in OnInitialized.
        Vm.PropertyChanged -= OnChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The panel content reaches PadModal as a RenderFragment delegate. BuildPanel therefore
        // runs inside the modal's own render and reads Vm afresh each time.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "ZIndex", 9300);
        builder.AddComponentParameter(2, "PanelClass", "pcn-panel");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildPanel);
        builder.CloseComponent();
        // The style block is emitted on every render as a sibling after the modal, not inside it.
        // Its pcn- classes serve both the modal panel, through PanelClass, and the markup built in
        // BuildPanel.
        builder.AddMarkupContent(4, Styles);
    }

    /// <summary>
    /// Builds the header, then the scrollable body with its flag-dependent sections, then the
    /// Validate button below the body. The sequence numbers are fixed literals, one per call site,
    /// so Blazor's diff can match elements across renders while branches appear and disappear.
    /// </summary>
    private void BuildPanel(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pcn-head");
        builder.OpenElement(2, "span");
        builder.AddContent(3, Vm.Title);
        builder.CloseElement();
        builder.OpenElement(4, "button");
        builder.AddAttribute(5, "type", "button");
        builder.AddAttribute(6, "class", "pcn-close");
        builder.AddAttribute(7, "aria-label", PadRes.Back);
        // The cross does not hide the modal itself. It executes CancelCommand with a null
        // parameter and leaves closing the form to the view model.
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
        builder.AddContent(9, "✕");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "pcn-body");

        // A message that is empty or whitespace only renders no paragraph.
        if (!string.IsNullOrWhiteSpace(Vm.Message))
        {
            builder.OpenElement(12, "p");
            builder.AddAttribute(13, "class", "pcn-msg");
            builder.AddContent(14, Vm.Message);
            builder.CloseElement();
        }

        // This block does not depend on the IsLocalMode or IsWebApiMode checks below. Its scan
        // button and pairing error can render alongside those sections, using their own sequence
        // numbers 18 and 19.
        if (Vm.IsPeltarixActivation)
        {
            builder.OpenElement(15, "p");
            builder.AddAttribute(16, "class", "pcn-msg");
            builder.AddContent(17, Vm.PeltarixStatusText);
            builder.CloseElement();
            if (Vm.IsScanAvailable)
            {
                AddButton(builder, 18, "pcn-scan", Vm.ScanButtonText, () => Vm.ScanCommand.Execute(null));
            }
            if (!string.IsNullOrEmpty(Vm.PairingError))
            {
                AddError(builder, 19, Vm.PairingError);
            }
        }

        // Le choix du mode de connexion n'est proposé que si le poste dispose de plus d'un mode.
        if (Vm.IsLocalConnexionAvailable && Vm.ApiConnectionModes.Count > 1)
        {
            builder.OpenElement(20, "small");
            builder.AddAttribute(21, "class", "pcn-label");
            builder.AddContent(22, PadRes.ConnectionMode);
            builder.CloseElement();
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "pcn-modes");
            builder.AddAttribute(25, "role", "radiogroup");
            // The loop reuses sequences 26 to 32 for every mode, and Blazor matches the repeated
            // buttons by position.
            foreach (var mode in Vm.ApiConnectionModes)
            {
                builder.OpenElement(26, "button");
                builder.AddAttribute(27, "type", "button");
                builder.AddAttribute(28, "role", "radio");
                builder.AddAttribute(29, "aria-checked", mode == Vm.ApiConnectionMode);
                // Only the button equal to the current ApiConnectionMode gets pcn-on. A null value
                // makes Blazor omit the class attribute on the other buttons.
                builder.AddAttribute(30, "class", mode == Vm.ApiConnectionMode ? "pcn-on" : null);
                // The foreach variable is captured fresh on each iteration, so each button sets
                // its own mode. The highlight moves on the rerender that OnChanged triggers when
                // the view model reports the change.
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ApiConnectionMode = mode));
                builder.AddContent(32, mode.GetDisplayName());
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        if (Vm.IsLocalMode)
        {
            // Scanner d'abord, appairage Back Office ensuite, saisie manuelle en dernier.
            if (Vm.IsScanAvailable)
            {
                AddButton(builder, 33, "pcn-scan", Vm.ScanButtonText, () => Vm.ScanCommand.Execute(null));
            }
            // While pairing is active, the area shows the QR image, hint and countdown with a stop
            // button. Otherwise it shows a start button. The two branches use separate sequences,
            // 34 to 43 and 44.
            if (Vm.IsBoPairingAvailable)
            {
                if (Vm.IsBoPairingActive)
                {
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "pcn-bo");
                    builder.OpenElement(36, "img");
                    // The value goes straight into src, so it has to be a URL or data URI the
                    // browser can load.
                    builder.AddAttribute(37, "src", Vm.BoPairingQrImage);
                    builder.AddAttribute(38, "alt", "QR");
                    builder.CloseElement();
                    builder.OpenElement(39, "p");
                    builder.AddContent(40, Vm.BoPairingHintText);
                    builder.CloseElement();
                    builder.OpenElement(41, "small");
                    builder.AddContent(42, Vm.BoPairingCountdown);
                    builder.CloseElement();
                    builder.CloseElement();
                    AddButton(builder, 43, "pcn-link", Vm.BoPairingStopText, () => Vm.StopBoPairingCommand.Execute(null));
                }
                else
                {
                    AddButton(builder, 44, "pcn-scan", Vm.BoPairingButtonText, () => Vm.StartBoPairingCommand.Execute(null));
                }
            }
            if (!string.IsNullOrEmpty(Vm.PairingError))
            {
                AddError(builder, 45, Vm.PairingError);
            }
            // The manual-entry toggle is offered only during initial setup. Otherwise
            // IsManualConnectionVisible alone decides whether the address and key fields appear.
            if (Vm.IsInitialSetup)
            {
                AddButton(builder, 46, "pcn-link", Vm.ManualConnectionButtonText, () => Vm.ToggleManualConnectionCommand.Execute(null));
            }
            // Saisie manuelle
            if (Vm.IsManualConnectionVisible)
            {
                // "url" is passed as NativeInputMode to suit an address entry. The other fields
                // leave the mode null.
                builder.AddContent(47, Field(Vm.CashRegisterIpText, Vm.RenriLiaIp, false, (value) => Vm.RenriLiaIp = value, "url"));
                // The field masks according to IsServerSecretKeyMasked, while the checkbox below
                // writes IsServerSecretKeyClearText. Any link between the two lives in the view
                // model, since this component only reads one and writes the other.
                builder.AddContent(48, Field(Vm.ServerSecretKeyText, Vm.ServerSecretKey, Vm.IsServerSecretKeyMasked, (value) => Vm.ServerSecretKey = value));
                AddCheck(builder, 49, Vm.IsServerSecretKeyClearText, (value) => Vm.IsServerSecretKeyClearText = value, Vm.ShowServerSecretKeyText);
            }
        }
        else if (Vm.IsWebApiMode)
        {
            // Web API mode always shows user, PosId, password and server key fields, with no
            // manual-connection toggle.
            builder.AddContent(50, Field(PadRes.Username, Vm.WebApiUser, false, (value) => Vm.WebApiUser = value));
            // This label is a literal rather than a PadRes entry, so it reads the same in every
            // language.
            builder.AddContent(51, Field("PosId", Vm.WebApiPosId, false, (value) => Vm.WebApiPosId = value));
            builder.AddContent(52, Field(PadRes.Password, Vm.WebApiPassword, Vm.IsPasswordMasked, (value) => Vm.WebApiPassword = value));
            AddCheck(builder, 53, Vm.IsPasswordClearText, (value) => Vm.IsPasswordClearText = value, PadRes.ShowPassword);
            builder.AddContent(54, Field(Vm.ServerSecretKeyText, Vm.ServerSecretKey, Vm.IsServerSecretKeyMasked, (value) => Vm.ServerSecretKey = value));
            AddCheck(builder, 55, Vm.IsServerSecretKeyClearText, (value) => Vm.IsServerSecretKeyClearText = value, Vm.ShowServerSecretKeyText);
        }

        builder.CloseElement();

        // Rendered after the body's closing element, so it stays outside the scrolling area. It
        // appears only when IsManualConnectionVisible is set, even in Web API mode.
        if (Vm.IsManualConnectionVisible)
        {
            AddButton(builder, 56, "pcn-ok", PadRes.Validate, () => Vm.ValidCommand.Execute(null));
        }
    }

    /// <summary>
    /// OpenRegion gives the helper its own sequence space starting at 0, so repeated calls with
    /// distinct outer sequences do not collide.
    /// </summary>
    private void AddButton(RenderTreeBuilder builder, int sequence, string cssClass, string? text, Action onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", cssClass);
        // The EventCallback takes this as receiver, so Blazor rerenders this component after
        // onClick runs.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddContent(4, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void AddError(RenderTreeBuilder builder, int sequence, string? text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "p");
        builder.AddAttribute(1, "class", "pcn-error");
        // role alert makes assistive technology announce the error when it appears.
        builder.AddAttribute(2, "role", "alert");
        builder.AddContent(3, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddCheck(RenderTreeBuilder builder, int sequence, bool isChecked, Action<bool> onChange, string? text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", "pcn-check");
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "type", "checkbox");
        builder.AddAttribute(4, "checked", isChecked);
        // e.Value is true turns a missing or non-bool value into false, so onChange always
        // receives a plain bool.
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => onChange(e.Value is true)));
        builder.CloseElement();
        // A single space separates the box from the text. The text is added as content, so it is
        // HTML-encoded.
        builder.AddMarkupContent(6, " ");
        builder.AddContent(7, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns a fragment instead of writing into the caller's builder. The caller inserts it with
    /// AddContent at one sequence, and sequences 0 to 14 here form their own scope. The label
    /// serves both as the visible caption and as KeyboardInput's Label.
    /// </summary>
    private RenderFragment Field(string label, string value, bool isMasked, Action<string> set, string? mode = null) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pcn-field");
        builder.OpenElement(2, "small");
        builder.AddContent(3, label);
        builder.CloseElement();
        builder.OpenComponent<KeyboardInput>(4);
        // A null view-model value is shown as an empty string.
        builder.AddComponentParameter(5, "Value", value ?? string.Empty);
        // The setter receives the edited text and writes it straight into the matching view-model
        // property.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, set));
        builder.AddComponentParameter(7, "Label", label);
        builder.AddComponentParameter(8, "IsPassword", isMasked);
        builder.AddComponentParameter(9, "NativeInputMode", mode);
        builder.AddComponentParameter(10, "ShowToggle", true);
        builder.AddComponentParameter(11, "ToggleOpensDialog", true);
        builder.AddComponentParameter(12, "DialogConfirmText", PadRes.Validate);
        // Chosen at render time: French gives "Annuler" and any other language gives "Cancel",
        // while the confirm text comes from PadRes.
        builder.AddComponentParameter(13, "DialogCancelText", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Annuler" : "Cancel");
        builder.AddComponentParameter(14, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, (KeyboardEventArgs e) =>
        {
            // Enter validates from any field, whatever the mode and whether or not the Validate
            // button is currently rendered.
            if (e.Key == "Enter")
            {
                Vm.ValidCommand.Execute(null);
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    };

    /// <summary>
    /// Stylesheet for the whole panel. The .ki selectors target the classes KeyboardInput renders,
    /// so renaming those classes changes this layout. The 100px right padding on .pcn-field holds
    /// two 44px buttons: the toggle at right 6px covers 6 to 50, and the clear button at right 52px
    /// covers 52 to 96.
    /// </summary>
    private const string Styles = """
<style>
.pcn-panel {
    width: 94%;
    max-width: 360px;
    max-height: 94%;
    border-radius: 16px;
    background: var(--p-surface, #ffffff);
}

.pcn-head {
    flex-shrink: 0;
    display: flex;
    align-items: center;
    padding: 12px 12px 12px 16px;
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #ffffff);
    font-size: 16px;
    font-weight: 700;
}

.pcn-head span { flex: 1; min-width: 0; }

.pcn-close {
    width: 44px;
    height: 44px;
    border: none;
    border-radius: 22px;
    background: transparent;
    color: inherit;
    font-size: 24px;
    font-weight: 700;
    cursor: pointer;
    touch-action: manipulation;
}

.pcn-body {
    flex: 1;
    min-height: 0;
    overflow-y: auto;
    padding: 12px 16px 4px;
}

.pcn-msg { margin: 0 0 10px; text-align: center; color: var(--p-on-surface, #1e1e2e); }

.pcn-error { margin: 8px 0; color: var(--p-danger, #c62828); }

/* Un champ : le libellé en petit, le champ de saisie dessous, sur toute la largeur. */
.pcn-field {
    display: block;
    width: 100%;
    min-height: 56px;
    margin: 0 0 10px;
    padding: 6px 12px;
    border: 1px solid var(--p-divider, #c9c9d0);
    border-radius: 8px;
    background: var(--p-surface, #ffffff);
    color: var(--p-on-surface, #1e1e2e);
    font-family: inherit;
    text-align: left;
    cursor: pointer;
    touch-action: manipulation;
}

.pcn-field small { display: block; color: var(--p-muted, #707078); font-size: 12px; }

.pcn-field input {
    display: block;
    box-sizing: border-box;
    width: 100%;
    min-height: 24px;
    margin: 0;
    padding: 0;
    border: 0;
    outline: 0;
    background: transparent;
    color: inherit;
    font: inherit;
    font-size: 16px;
}

/* Un seul cadre par champ : celui du bloc ; la saisie et ses boutons n'en ont pas. */
.pcn-field .ki-input, .pcn-field .ki-button { border: 0; background: transparent; box-shadow: none; outline: 0; }

/* Croix et clavier centrés dans le cadre entier (libellé compris), pas seulement sur la ligne de saisie : la place leur est réservée à droite.
   Enfants directs seulement : le dialogue de saisie, rendu à l'intérieur du champ, garde sa propre disposition. */
.pcn-field { position: relative; box-sizing: border-box; padding-right: 100px; }
.pcn-field > .ki > .ki-field { position: static; }
.pcn-field > .ki > .ki-field > .ki-button { position: absolute; top: 50%; width: 44px; height: 44px; margin: -22px 0 0; }
.pcn-field > .ki > .ki-field > .ki-toggle { right: 6px; }
.pcn-field > .ki > .ki-field > .ki-clear { right: 52px; }

.pcn-field:focus-within { border-color: var(--p-primary, #1a1a2e); box-shadow: 0 0 0 1px var(--p-primary, #1a1a2e); }

/* Les trois boutons d'action partagent taille, rayon et police : l'action principale (Scanner, Valider) se distingue par la couleur, pas par la taille. */
.pcn-scan, .pcn-ok, .pcn-link {
    display: block;
    width: 100%;
    min-height: 56px;
    margin: 0 0 10px;
    border-radius: 8px;
    font-family: inherit;
    font-size: 16px;
    font-weight: 700;
    cursor: pointer;
    touch-action: manipulation;
}

.pcn-scan, .pcn-ok {
    border: 0;
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #ffffff);
}

.pcn-ok { flex-shrink: 0; width: auto; margin: 6px 16px 16px; }

.pcn-link {
    border: 1px solid var(--p-divider, #c9c9d0);
    background: var(--p-control, #f2f2f4);
    color: var(--p-on-surface, #1e1e2e);
}

.pcn-bo { margin: 0 0 10px; text-align: center; }

.pcn-bo img { display: block; width: 220px; height: 220px; margin: 0 auto 8px; image-rendering: pixelated; }

.pcn-bo p { margin: 0 0 6px; }

.pcn-bo small { color: var(--p-muted, #707078); }

.pcn-label { display: block; margin: 0 0 4px; color: var(--p-muted, #707078); font-size: 12px; }

/* Onglets du mode : un cadre, le mode retenu en couleur principale. Pas de gap flexbox (Chromium 80). */
.pcn-modes { display: flex; margin: 0 0 10px; padding: 3px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 8px; }

.pcn-modes button {
    flex: 1;
    min-height: 44px;
    border: 0;
    border-radius: 6px;
    background: transparent;
    color: var(--p-on-surface, #1e1e2e);
    font-family: inherit;
    font-size: 15px;
    cursor: pointer;
    touch-action: manipulation;
}

.pcn-modes .pcn-on { background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font-weight: 700; }

.pcn-check { display: block; margin: 0 0 10px; color: var(--p-on-surface, #1e1e2e); }

.pcn-check input { width: 22px; height: 22px; margin-right: 8px; vertical-align: middle; }
</style>
""";
}
