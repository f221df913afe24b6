/*
 * Renders the kiosk settings tab for toast notifications in two columns: a preview that draws five
 * sample toasts, and an options column. The options column holds one section for the shared panel
 * border and one section per toast type. Every value is read live from
 * ConfigService.AppearanceConfig.Toast through T on each render. Edits write straight into that
 * same object and then call Save. Each toast section receives delegates rather than values, so its
 * child content reads the configuration at the moment it renders. The expanded state of every
 * section lives only in the s0–s5 fields of this component.
 */
using System;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// ConfigService, Model, Save, OptionsPanelOpen, ScreenCqw and ResolveText are used here without
/// being declared, so they come from KioskTabBase.
/// </summary>
public class KioskTab_ToastAppearance : KioskTabBase
{
    /// <summary>
    /// Inner SVG markup passed as the Icon parameter: PanelIcon goes to the panel-shape section,
    /// and TextIcon goes to every toast section.
    /// </summary>
    private const string PanelIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>";
    private const string TextIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>";

    /// <summary>
    /// s0 is the expanded flag of the panel-shape section, and s1–s5 belong to the five toast
    /// sections in display order. All start expanded and change only through the ExpandedChanged
    /// callbacks.
    /// </summary>
    protected bool s0 = true;
    protected bool s1 = true;
    protected bool s2 = true;
    protected bool s3 = true;
    protected bool s4 = true;
    protected bool s5 = true;

    /// <summary>
    /// T is null whenever AppearanceConfig is null, so every use goes through ?. and falls back to
    /// defaults instead of throwing.
    /// </summary>
    protected KioskToastConfig T => ConfigService.AppearanceConfig?.Toast;

    /// <summary>
    /// Each text property exposes only the TextFR value of that toast's message. The getter returns
    /// an empty string if any link in the chain is null. When the message is missing, the setter
    /// drops the value and Save is not called.
    /// </summary>
    protected string ProductAddedText
    {
        get => T?.ProductAdded?.Message?.TextFR ?? string.Empty;
        set { if (T?.ProductAdded?.Message is { } m) { m.TextFR = value; Save(); } }
    }
    protected string ProductUnavailableText
    {
        get => T?.ProductUnavailable?.Message?.TextFR ?? string.Empty;
        set { if (T?.ProductUnavailable?.Message is { } m) { m.TextFR = value; Save(); } }
    }
    protected string StockInsufficientText
    {
        get => T?.StockInsufficient?.Message?.TextFR ?? string.Empty;
        set { if (T?.StockInsufficient?.Message is { } m) { m.TextFR = value; Save(); } }
    }
    protected string CartEmptyText
    {
        get => T?.CartEmpty?.Message?.TextFR ?? string.Empty;
        set { if (T?.CartEmpty?.Message is { } m) { m.TextFR = value; Save(); } }
    }
    protected string OrderErrorText
    {
        get => T?.OrderError?.Message?.TextFR ?? string.Empty;
        set { if (T?.OrderError?.Message is { } m) { m.TextFR = value; Save(); } }
    }

    /// <summary>
    /// The duration is clamped to at least one second, so 0 becomes 1 and -5 becomes 1, with no
    /// upper bound applied here. A null cfg returns without saving.
    /// </summary>
    protected void OnDurChanged(KioskToastTypeConfig cfg, int v) { if (cfg == null) return; cfg.DurationSeconds = Math.Max(1, v); Save(); }

    /// <summary>
    /// Each helper call is wrapped in its own region, which gives it a separate sequence-number
    /// space. This lets BuildPreview and BuildToastSection restart numbering at 0, and lets
    /// BuildToastSection be reused five times without sequence collisions.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tab-2col");

        builder.OpenRegion(2);
        BuildPreview(builder);
        builder.CloseRegion();

        builder.OpenElement(3, "div");
        // The "open" class is appended only when OptionsPanelOpen is true; otherwise the class
        // string just ends with a space.
        builder.AddAttribute(4, "class", "tab-opts-col kiosk-tab-opts " + (OptionsPanelOpen ? "open" : ""));
        builder.AddMarkupContent(5, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Toasts</span></div>");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "opts-body");

        builder.OpenComponent<KioskOptsSection>(8);
        builder.AddComponentParameter(9, "Title", "Forme du panneau");
        builder.AddComponentParameter(10, "Icon", PanelIcon);
        builder.AddComponentParameter(11, "Expanded", s0);
        builder.AddComponentParameter(12, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, v => s0 = v));
        // The border editor binds to T?.BodyPanel, and OnAdvance hands that same object to Model
        // for the full border configuration view.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(14, "div");
            content.AddAttribute(15, "class", "opts-sec-body");
            content.OpenComponent<UIBorderConfigEntryView>(16);
            content.AddComponentParameter(17, "BorderConfig", T?.BodyPanel);
            content.AddComponentParameter(18, "OnAdvance", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(T?.BodyPanel); }));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenRegion(19);
        BuildToastSection(builder, "Produit ajouté", s1, v => s1 = v, () => T?.ProductAdded, () => ProductAddedText, v => ProductAddedText = v);
        builder.CloseRegion();

        builder.OpenRegion(20);
        BuildToastSection(builder, "Produit indisponible", s2, v => s2 = v, () => T?.ProductUnavailable, () => ProductUnavailableText, v => ProductUnavailableText = v);
        builder.CloseRegion();

        builder.OpenRegion(21);
        BuildToastSection(builder, "Stock insuffisant", s3, v => s3 = v, () => T?.StockInsufficient, () => StockInsufficientText, v => StockInsufficientText = v);
        builder.CloseRegion();

        builder.OpenRegion(22);
        BuildToastSection(builder, "Panier vide", s4, v => s4 = v, () => T?.CartEmpty, () => CartEmptyText, v => CartEmptyText = v);
        builder.CloseRegion();

        builder.OpenRegion(23);
        BuildToastSection(builder, "Erreur commande", s5, v => s5 = v, () => T?.OrderError, () => OrderErrorText, v => OrderErrorText = v);
        builder.CloseRegion();

        // These three closes end opts-body, the options column and the outer tab-2col div, in that
        // order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildPreview(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tab-preview-col");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "kiosk-wrap");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "kiosk");
        // If any link in the wallpaper chain is null, the concatenation yields an empty
        // "background:" value.
        builder.AddAttribute(6, "style", "background:" + ConfigService.AppearanceConfig?.General?.WallPaper?.BackColor + ";container-type:inline-size;position:relative;");
        builder.AddMarkupContent(7, "<div style=\"position:absolute;inset:0;background:rgba(0,0,0,0.15);\"></div>");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "style", "position:relative;flex:1;display:flex;flex-direction:column;align-items:center;justify-content:center;gap:1.6cqw;padding:6cqw;");

        // The label in each tuple is discarded, and only cfg drives a preview toast. Every
        // iteration reuses sequence numbers 10–12 inside this loop.
        foreach (var (_, cfg) in new[] {
            ("Produit ajouté", T?.ProductAdded),
            ("Produit indisponible", T?.ProductUnavailable),
            ("Stock insuffisant", T?.StockInsufficient),
            ("Panier vide", T?.CartEmpty),
            ("Erreur commande", T?.OrderError) })
        {
            // All toasts share the BodyPanel back color, which falls back to #28A745. Text color
            // and font size come from each message, defaulting to #FFFFFF and 24. Every size goes
            // through ScreenCqw against the .kiosk container, which is declared as an inline-size
            // container.
            var toastStyle = "max-width:80%;padding:" + ScreenCqw(18) + " " + ScreenCqw(32)
                + ";border-radius:" + ScreenCqw(16)
                + ";background:" + (T?.BodyPanel?.BackColor ?? "#28A745")
                + ";color:" + (cfg?.Message?.ForeColor ?? "#FFFFFF")
                + ";font-size:" + ScreenCqw(cfg?.Message?.FontSize ?? 24)
                + ";font-weight:700;text-align:center;box-sizing:border-box;";

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "style", toastStyle);
            // ResolveText decides which text a message config shows, including when cfg or its
            // Message is null.
            builder.AddContent(12, ResolveText(cfg?.Message));
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // These four closes end the centring flex div, .kiosk, .kiosk-wrap and the preview column.
        builder.CloseElement();
    }

    /// <summary>
    /// The expanded flag is captured at this render. config, getText and setText stay deferred
    /// until the KioskOptsSection renders its ChildContent, so they see current values.
    /// </summary>
    private void BuildToastSection(RenderTreeBuilder builder, string title, bool expanded, Action<bool> setExpanded,
        Func<KioskToastTypeConfig> config, Func<string> getText, Action<string> setText)
    {
        builder.OpenComponent<KioskOptsSection>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "Icon", TextIcon);
        builder.AddComponentParameter(3, "Expanded", expanded);
        builder.AddComponentParameter(4, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, setExpanded));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "opts-sec-body");
            content.AddAttribute(8, "style", "gap:14px;");

            content.OpenComponent<UITextConfigEntryView>(9);
            content.AddComponentParameter(10, "LabelText", "Message");
            content.AddComponentParameter(11, "MaxLength", 120);
            // Requesting the keyboard opens the text configuration for the whole message object,
            // which is re-read through config() at click time.
            content.AddComponentParameter(12, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(config()?.Message); }));
            content.AddComponentParameter(13, "Text", getText());
            // TextChanged invokes the matching property setter, which writes TextFR and saves only
            // when the message exists.
            content.AddComponentParameter(14, "TextChanged", EventCallback.Factory.Create<string>(this, setText));
            content.CloseComponent();

            content.OpenElement(15, "div");
            content.AddAttribute(16, "class", "edit-row");
            content.AddMarkupContent(17, "<div class=\"edit-label\">Durée</div>");
            content.OpenElement(18, "div");
            content.AddAttribute(19, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");

            content.OpenComponent<KioskSlider>(20);
            content.AddComponentParameter(21, "Min", 1);
            content.AddComponentParameter(22, "Max", 60);
            content.AddComponentParameter(23, "Step", 1);
            // The value shows 2 when no config is present. The slider limits input to 1–60 in
            // steps of 1, and each change re-fetches config() before OnDurChanged applies it.
            content.AddComponentParameter(24, "Value", config()?.DurationSeconds ?? 2);
            content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<int>(this, v => OnDurChanged(config(), v)));
            content.AddComponentParameter(26, "Color", Color.Primary);
            content.CloseComponent();

            content.OpenElement(27, "span");
            content.AddAttribute(28, "class", "inp-unit");
            content.AddAttribute(29, "style", "font-weight:600; min-width:50px; text-align:right;");
            // The label repeats the slider value followed by " sec", for example 5 renders as "5
            // sec", and it also falls back to 2.
            content.AddContent(30, config()?.DurationSeconds ?? 2);
            content.AddContent(31, " sec");
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
