#pragma warning disable 1591

namespace SelvoLio.Views.PosHost
{
    using global::System;
    using global::System.Linq;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Web;
    using global::Brimera.Objects;
    using global::SelvoLio.ViewModels;
    #line default
#if WINDOWS
    [global::WinRT.WinRTRuntimeClassName("Windows.Foundation.IClosable")]
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.AisanceApp_Views_KioskBlazor_Components_Overlays_KioskMessagePopupOverlayWinRTTypeDetails))]
#endif
    public class PadMultiTextItemsModal : global::Microsoft.AspNetCore.Components.ComponentBase, global::System.IDisposable
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The z-index of 9000 puts this card above the surfaces beneath it.
            __builder.OpenComponent<global::SelvoLio.Views.PosHost.PadModal>(0);
            __builder.AddComponentParameter(1, "Form", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::SelvoLio.Views.PosHost.PadModal.EForm>(PadModal.EForm.Card));
            __builder.AddComponentParameter(2, "ZIndex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(9000));
            __builder.AddComponentParameter(3, "PanelClass", "mti-panel");
            __builder.AddAttribute(4, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(5, "header");
                __builder2.AddAttribute(6, "class", "mti-head");
                __builder2.OpenElement(7, "button");
                __builder2.AddAttribute(8, "type", "button");
                __builder2.AddAttribute(9, "aria-label", "Options");
                __builder2.AddAttribute(10, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 25 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                 Vm.OptionsCommand.Execute(null)

#line default
#line hidden
#nullable disable
            ));
                __builder2.AddMarkupContent(11, "⋮");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(12, "\r\n        ");
                __builder2.OpenElement(13, "span");
                __builder2.AddContent(14, 
#nullable restore
#line 26 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
        Vm.Title

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
                __builder2.AddMarkupContent(15, "\r\n        ");
                __builder2.OpenElement(16, "button");
                __builder2.AddAttribute(17, "type", "button");
                __builder2.AddAttribute(18, "aria-label", global::SelvoLio.Views.PosHost.PadRes.CloseAction);
                __builder2.AddAttribute(19, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 27 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                 Vm.CancelCommand.Execute(null)

#line default
#line hidden
#nullable disable
            ));
                __builder2.AddMarkupContent(20, "✕");
                __builder2.CloseElement();
                __builder2.CloseElement();
#nullable restore
#line 29 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
     // The message paragraph is emitted only for a non-empty message, so no empty gap shows under
     // the header.
     if (!string.IsNullOrEmpty(Vm.Message))
    {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(21, "p");
                __builder2.AddAttribute(22, "class", "mti-msg");
                __builder2.AddContent(23, 
#nullable restore
#line 31 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
    Vm.Message

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
#nullable restore
#line 32 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
    }

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(24, "div");
                __builder2.AddAttribute(25, "class", "mti-body");
#nullable restore
#line 35 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
         foreach (TextItemsModel model in Vm.TextItemsModels)
        {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(26, "section");
                // A printed slip gets mti-done, which dims it to 45% opacity. An unprinted slip
                // leaves only mti-paper plus a trailing space, which the browser ignores.
                __builder2.AddAttribute(27, "class", "mti-paper " + ( model.IsPrinted ? "mti-done" : null));
                // This sets --mti-em for this slip only. The .mti-paper rule divides the usable
                // width by it, capped at 15px: (440 − 56) / 24.8 ≈ 15.5, which the cap holds at
                // 15px, while an em of 30 gives 12.8px.
                __builder2.AddAttribute(28, "style", "--mti-em:" + (
#nullable restore
#line 36 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                                                            PaperEm(model)

#line default
#line hidden
#nullable disable
                ));
#nullable restore
#line 37 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
             // The per-slip Print chip appears only with several slips. With one slip, the
             // footer's main button prints it.
             if (Vm.TextItemsModels.Count > 1)
            {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(29, "button");
                __builder2.AddAttribute(30, "type", "button");
                __builder2.AddAttribute(31, "class", "mti-chip");
                __builder2.AddAttribute(32, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 39 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                     Vm.PrintCommand.Execute(model)

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddContent(33, global::SelvoLio.Resources.Languages.AppRes.Print);
                __builder2.CloseElement();
#nullable restore
#line 40 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
            }

#line default
#line hidden
#nullable disable
#nullable restore
#line 41 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
             // A slip's content is DisplayedTextItems, the same list PaperEm measures. The font
             // scaling and what is drawn must stay on one list.
             foreach (TextItem item in model.DisplayedTextItems)
            {
                if (IsRule(item))
                {

#line default
#line hidden
#nullable disable
                __builder2.AddMarkupContent(34, "<hr>");
#nullable restore
#line 45 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                }
                else
                {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(35, "div");
                // The base size 13 here matches the divisor in PaperEm. Changing one without the
                // other breaks the fit of the widest line.
                __builder2.AddAttribute(36, "style", 
#nullable restore
#line 47 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                                PadTextItemStyle.Of(item, 13)

#line default
#line hidden
#nullable disable
                );
                __builder2.AddContent(37, 
#nullable restore
#line 47 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                                                                     item.Text

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
#nullable restore
#line 48 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                }
            }

#line default
#line hidden
#nullable disable
                __builder2.CloseElement();
#nullable restore
#line 51 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
        }

#line default
#line hidden
#nullable disable
                __builder2.CloseElement();
                __builder2.AddMarkupContent(38, "\r\n\r\n    ");
                __builder2.OpenElement(39, "footer");
                __builder2.AddAttribute(40, "class", "mti-bar");
                __builder2.OpenElement(41, "button");
                __builder2.AddAttribute(42, "type", "button");
                __builder2.AddAttribute(43, "class", "mti-close");
                __builder2.AddAttribute(44, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 54 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                 Vm.CancelCommand.Execute(null)

#line default
#line hidden
#nullable disable
            ));
                __builder2.AddContent(45, global::SelvoLio.Views.PosHost.PadRes.CloseAction);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(46, "\r\n        ");
                __builder2.OpenElement(47, "button");
                __builder2.AddAttribute(48, "type", "button");
                __builder2.AddAttribute(49, "class", "mti-main");
                __builder2.AddAttribute(50, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 55 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                           PrintMain

#line default
#line hidden
#nullable disable
            ));
                __builder2.AddMarkupContent(51, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M7 9V3h10v6\"></path>\r\n                <path d=\"M7 18H5a2 2 0 0 1-2-2v-4a2 2 0 0 1 2-2h14a2 2 0 0 1 2 2v4a2 2 0 0 1-2 2h-2\"></path>\r\n                <path d=\"M7 15h10v6H7z\"></path></svg>\r\n            ");
                // The label follows PrintMain's branch: "Print all" for several slips, "Print"
                // otherwise.
                __builder2.AddContent(52, 
#nullable restore
#line 59 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
             Vm.TextItemsModels.Count > 1 ? global::SelvoLio.Resources.Languages.AppRes.PrintAll : global::SelvoLio.Resources.Languages.AppRes.Print

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
                __builder2.CloseElement();
#nullable restore
#line 62 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
     // Options is a toggle: the ⋮ button and a tap on the scrim both call OptionsCommand.
     if (Vm.OptionsVisible)
    {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(53, "div");
                __builder2.AddAttribute(54, "class", "mti-scrim");
                __builder2.AddAttribute(55, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 64 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                        Vm.OptionsCommand.Execute(null)

#line default
#line hidden
#nullable disable
            ))
#nullable restore
#line 64 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                                           ;

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(56, "div");
                __builder2.AddAttribute(57, "class", "mti-menu");
                // Clicks inside the menu stop here so they do not bubble to the scrim, whose
                // handler would toggle the menu shut before the menu item's command could act.
                __builder2.AddEventStopPropagationAttribute(58, "onclick", true);
#nullable restore
#line 66 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
             // "Print all" in the menu is offered only with several slips, like the per-slip
             // chips.
             if (Vm.TextItemsModels.Count > 1)
            {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(59, "button");
                __builder2.AddAttribute(60, "type", "button");
                __builder2.AddAttribute(61, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 68 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                     Vm.PrintAllCommand.Execute(null)

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddContent(62, global::SelvoLio.Resources.Languages.AppRes.PrintAll);
                __builder2.CloseElement();
#nullable restore
#line 69 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
            }

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(63, "button");
                __builder2.AddAttribute(64, "type", "button");
                __builder2.AddAttribute(65, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 70 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                 Vm.SettingsCommand.Execute(null)

#line default
#line hidden
#nullable disable
            ));
                __builder2.AddContent(66, global::SelvoLio.Resources.Languages.AppRes.FontSizeSettings);
                __builder2.CloseElement();
#nullable restore
#line 71 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
             // Image export is reachable only in dev mode.
             if (Vm.IsDevMode)
            {

#line default
#line hidden
#nullable disable
                __builder2.OpenElement(67, "button");
                __builder2.AddAttribute(68, "type", "button");
                __builder2.AddAttribute(69, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => 
#nullable restore
#line 73 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
                     Vm.ExportAsImageCommand.Execute(null)

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddContent(70, global::SelvoLio.Resources.Languages.AppRes.ExportImage);
                __builder2.CloseElement();
#nullable restore
#line 74 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
            }

#line default
#line hidden
#nullable disable
                __builder2.CloseElement();
                __builder2.CloseElement();
#nullable restore
#line 77 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
    }

#line default
#line hidden
#nullable disable
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(71, "\r\n\r\n");
            __builder.AddMarkupContent(72, @"<style>
/* Largeur et hauteur : la politique de PadModal (toute la largeur sur téléphone, jusqu'à la hauteur de l'écran) ; ici la seule forme et la tablette. */
.mti-panel {
    position: relative;
    width: 100%;
    max-width: 440px;
    max-height: calc(100% - 24px);
    background: var(--p-background, #f1f1f4);
    border-radius: var(--pad-radius, 12px);
}

.mti-head {
    flex-shrink: 0;
    display: flex;
    align-items: center;
    height: 52px;
    background: var(--p-primary, #dddddd);
    color: var(--p-on-primary, #111111);
}

.mti-head span {
    flex: 1;
    min-width: 0;
    overflow: hidden;
    font-size: 18px;
    font-weight: 700;
    text-align: center;
    text-overflow: ellipsis;
    white-space: nowrap;
}

.mti-head button {
    width: 52px;
    height: 52px;
    border: none;
    background: transparent;
    color: inherit;
    font-size: 24px;
}

.mti-msg {
    flex-shrink: 0;
    margin: 8px 12px 0;
    color: var(--p-on-surface, #1e1e2e);
    text-align: center;
}

.mti-body {
    flex: 1;
    min-height: 0;
    overflow-y: auto;
    padding: 8px;
}

/* La feuille : papier blanc, ombre légère. Sa police est réduite pour que la ligne la plus large tienne (--mti-em : largeur de la plus longue ligne, en em de base) ;
   sans réduction possible, elle défile en largeur plutôt que de couper. */
.mti-paper {
    position: relative;
    overflow-x: auto;
    margin-bottom: 8px;
    padding: 12px;
    border-radius: 8px;
    background: var(--pad-paper, #ffffff);
    box-shadow: 0 1px 4px rgba(0, 0, 0, .18);
    color: var(--pad-ink, #1e1e2e);
    font-family: monospace;
    font-size: min(15px, calc((min(100vw, 440px) - 56px) / var(--mti-em, 20)));
    white-space: pre;
}

.mti-paper hr {
    height: 0;
    margin: 6px 0;
    border: 0;
    border-top: 1px dashed #b8b8c0;
}

.mti-done {
    opacity: .45;
}

/* Plusieurs tickets : une pastille Imprimer sur chaque feuille, en haut à droite, hors du texte. */
.mti-chip {
    position: absolute;
    top: 6px;
    right: 6px;
    min-height: 36px;
    padding: 0 12px;
    border: none;
    border-radius: var(--pad-radius, 12px);
    background: var(--p-control, #ececf0);
    color: var(--p-on-surface, #1e1e2e);
    font: 700 13px sans-serif;
}

/* Barre du bas : Fermer, Imprimer (principal). Arrondie, marges plutôt que gap (Chromium 80). */
.mti-bar {
    flex-shrink: 0;
    display: flex;
    padding: 6px 4px;
    background: var(--p-surface, #ffffff);
}

.mti-bar button {
    min-height: 52px;
    margin: 0 4px;
    border: none;
    border-radius: var(--pad-radius, 12px);
    font: 700 16px sans-serif;
    text-transform: uppercase;
    touch-action: manipulation;
}

.mti-close {
    flex: 0 0 34%;
    background: #8e8e93;
    color: #ffffff;
}

.mti-main {
    flex: 1 1 0;
    background: var(--p-primary-action, #1565c0);
    color: #ffffff;
}

.mti-main svg {
    width: 20px;
    height: 20px;
    margin-right: 8px;
    vertical-align: middle;
    fill: none;
    stroke: currentColor;
    stroke-width: 2;
    stroke-linecap: round;
    stroke-linejoin: round;
}

.mti-scrim {
    position: absolute;
    top: 52px;
    right: 0;
    bottom: 0;
    left: 0;
    background: rgba(0, 0, 0, 0.35);
}

.mti-menu {
    display: flex;
    flex-direction: column;
    width: 240px;
    background: var(--p-surface, #ffffff);
    box-shadow: 0 4px 12px rgba(0, 0, 0, 0.3);
}

.mti-menu button {
    min-height: 56px;
    padding: 0 16px;
    border: none;
    background: transparent;
    color: var(--p-on-surface, #1e1e2e);
    text-align: left;
}
</style>");
        }
        #pragma warning restore 1998
#nullable restore
#line 9 "D:/Live/RenriLia_KIOSK.fileshare/RenriLiaKiosk_BLAZOR/Source/Renrilia.Kiosk/Views/PosHost/Dialogs/PadMultiTextItemsModal.razor"
       

    [Parameter, EditorRequired]
    public MultiTextItemsDialogModel Vm { get; set; } = default!;

    protected override void OnInitialized()
    {
        // Vm is EditorRequired and is dereferenced here without a check, so a null Vm throws on
        // first render setup.
        Vm.PropertyChanged += OnChanged;
    }
    /// <summary>
    /// PropertyChanged may be raised off the renderer's dispatcher, so the re-render is marshalled
    /// through InvokeAsync. The returned task is deliberately not awaited.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) { _ = InvokeAsync(StateHasChanged); }
    /// <summary>
    /// Unsubscribing matters because the view model can outlive this dialog. Without it, the view
    /// model would keep the component alive and keep asking a disposed component to re-render.
    /// </summary>
    public void Dispose() { Vm.PropertyChanged -= OnChanged; }

    // L'Imprimer principal couvre le cas mono : avec un seul ticket, « Tout imprimer » ne doit pas être la seule manière
    // d'imprimer.
    private void PrintMain()
    {
        // Only one slip goes through PrintCommand with that slip. Zero or several slips go to
        // PrintAllCommand, so an empty list still sends PrintAll rather than indexing [0].
        if (Vm.TextItemsModels.Count == 1) Vm.PrintCommand.Execute(Vm.TextItemsModels[0]);
        else Vm.PrintAllCommand.Execute(null);
    }

    // Ligne de séparation : au moins 8 caractères, tous - ou =.
    private static bool IsRule(TextItem item)
    {
        // A null Text is treated as empty, so it is never a rule. Surrounding spaces are ignored,
        // so "  --------  " counts while "-------" (7) does not.
        string text = item.Text?.Trim() ?? string.Empty;
        // Dashes and equals signs may be mixed. "----====" is drawn as a dashed <hr>, not as text.
        return text.Length >= 8 && text.All(character => character == '-' || character == '=');
    }

    // Largeur de la plus longue ligne du ticket, en em de base (au moins 32), qui règle la police de la feuille.
    private static string PaperEm(TextItemsModel model)
    {
        // The floor of 32 stops short slips from growing their font. A 10-character slip still
        // counts as 32 and yields "19.84". DefaultIfEmpty keeps Max from throwing on a slip with
        // no lines, so that case also gives "19.84".
        double width = Math.Max(32d, model.DisplayedTextItems
            .Select(item => ((item.Text?.Length ?? 0) * PadTextItemStyle.Size(item)) / 13d)
            .DefaultIfEmpty(0d).Max());
        // Invariant culture keeps the decimal point a '.', because a culture with a decimal comma
        // would write "24,8", which CSS rejects in calc(). The 0.62 factor turns characters into
        // em for the monospace face.
        return (width * 0.62d).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
    }
#nullable disable
    }
}
#pragma warning restore 1591
