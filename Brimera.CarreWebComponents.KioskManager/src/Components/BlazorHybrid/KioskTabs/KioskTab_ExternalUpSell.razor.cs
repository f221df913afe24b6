/*
 * Renders the kiosk manager tab for the external upsell product page: a scaled live preview of the
 * upsell overlay on the left and an options column on the right. Each visual setting resolves
 * through a chain that prefers the page's own override object (U), then the global upsell config
 * (G), then general appearance values or hard defaults, so the preview shows what the kiosk would
 * inherit. Each options section either offers to create an override, seeded from the global value,
 * or shows an editor plus a button that sets the override back to null. Every write to the config
 * in this file is followed by Save(). Both columns are rebuilt from the current ConfigService
 * state on each render; the component keeps no config values of its own, only section expansion
 * flags.
 */
using System;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// The render tree is built by hand in BuildRenderTree below, with literal sequence numbers that
/// Blazor's diffing relies on to match frames between renders. New frames need their own constant
/// sequence numbers; computing them would defeat the diff.
/// </summary>
public class KioskTab_ExternalUpSell : KioskTabBase
{
    /// <summary>
    /// Expansion flags for the collapsible option sections, bound two-way to each
    /// KioskOptsSection's Expanded parameter. They start true so sections open expanded, and the
    /// ExpandedChanged callbacks write the user's toggle back here so it survives re-renders.
    /// </summary>
    protected bool s0 = true, s1 = true, s2 = true, s3 = true, s4 = true, s5 = true, s6 = true;

    // ── Null-safe accessors ─────────────────────────────────────────────────
    protected KioskExternalUpSellProductPageNameConfig? U => ConfigService.AppearanceConfig?.ExternalUpSellProductPageName;
    /// <summary>
    /// G resolves the global upsell config with the same null propagation as U above. Both are
    /// getters, so every access re-reads ConfigService; after an override is set or cleared, the
    /// next render picks up the change without any refresh step.
    /// </summary>
    protected KioskUpSellGlobalConfig? G => ConfigService.AppearanceConfig?.UpSellGlobal;

    /// <summary>
    /// Fallback order is page override, then global upsell, then the general border. Example:
    /// U.OverlayBorder null and G.OverlayBorder set gives G's border; if both are null the general
    /// Border is used, and only when that is also missing does this return null.
    /// </summary>
    protected UIBorderConfig? OverlayBorderConfig => U?.OverlayBorder ?? G?.OverlayBorder ?? ConfigService.AppearanceConfig?.General?.Border;
    /// <summary>
    /// Title, product button, price text and decline button stop at G with no general-level
    /// fallback, so they can be null; every consumer below reads them through ?. and tolerates
    /// null.
    /// </summary>
    protected UITextConfig? TitleConfig => U?.Title ?? G?.Title;
    protected UIButtonConfig? ProductItemButtonConfig => U?.ProductItemButton ?? G?.ProductItemButton;
    protected UITextConfig? ProductItemPriceTextConfig => U?.ProductItemPriceText ?? G?.ProductItemPriceText;
    protected UIButtonConfig? DeclineButtonConfig => U?.DeclineButton ?? G?.DeclineButton;
    /// <summary>
    /// Example: U.ProductColumns null, G.ProductColumns 4 gives 4; if U, G and General all lack a
    /// value the result is 3. The value is not range-checked here; the preview clamps it to 1–5.
    /// </summary>
    protected int ProductColumnsValue => U?.ProductColumns ?? G?.ProductColumns ?? ConfigService.AppearanceConfig?.General?.ProductColumns ?? 3;
    /// <summary>
    /// Spacing has no general-level fallback: page override, then global, then 10.
    /// </summary>
    protected int ItemSpacingValue => U?.ItemSpacing ?? G?.ItemSpacing ?? 10;
    /// <summary>
    /// Same three-level chain as the overlay border, ending at the general InfoButton; null only
    /// when none of the three is set.
    /// </summary>
    protected UIImageButtonConfig? InfoButtonConfig => U?.OverrideInfoButton ?? G?.OverrideInfoButton ?? ConfigService.AppearanceConfig?.General?.InfoButton;

    /// <summary>
    /// Binds the French title text for the title editor. Because TitleConfig falls back to G, this
    /// would read and write the global title when the page has no title override; the editor bound
    /// to it is rendered only when U.Title exists, so in practice it edits the page's own copy.
    /// </summary>
    protected string TitleText
    {
        // Empty string rather than null when no title config exists, so the bound text editor
        // always gets a value.
        get => TitleConfig?.TextFR ?? string.Empty;
        // Writes are dropped when there is no title config; otherwise the text is stored and
        // persisted right away, one Save per change event.
        set { if (TitleConfig is not null) { TitleConfig.TextFR = value; Save(); } }
    }

    /// <summary>
    /// Slider handler for the column count. With no page config it does nothing, so the slider
    /// snaps back to the inherited value on the next render.
    /// </summary>
    protected void OnColsChanged(int v) { if (U is null) return; U.ProductColumns = v; Save(); }
    /// <summary>
    /// Used only to format the sample price shown on each preview product card.
    /// </summary>
    [Inject] private Brimera.ApplicationObjects.EstablishmentCurrency StoreCurrency { get; set; }

    // ── Render ──────────────────────────────────────────────────────────────
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // ── Preview ────────────────────────────────────────────────────────
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "tab-2col");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "tab-preview-col");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "kiosk-wrap");

        // Preview inputs are read into locals once per render. Missing values become empty text in
        // the concatenated CSS, e.g. a null overlay color yields "background:;", which the browser
        // ignores.
        var generalConfig = ConfigService.AppearanceConfig?.General;
        var bgImage = generalConfig?.WallPaper?.BackColor;
        var overlayColor = OverlayBorderConfig?.BackColor;
        var overlayRadius = OverlayBorderConfig?.CornerRadius;
        // Overlay width defaults to 900 when no border config is found; it drives the scale factor
        // r below.
        var overlayW = OverlayBorderConfig?.Width ?? 900;
        var titleTxt = TitleConfig?.TextFR;
        var titleColor = TitleConfig?.ForeColor;
        var declineBack = DeclineButtonConfig?.Border?.BackColor;
        var declineTxt = DeclineButtonConfig?.Text?.TextFR;
        var declineColor = DeclineButtonConfig?.Text?.ForeColor;
        var declineRadius = DeclineButtonConfig?.Border?.CornerRadius;
        var prodBack = ProductItemButtonConfig?.Border?.BackColor;
        var prodBorder = ProductItemButtonConfig?.Border?.BorderColor;
        // Border width defaults to 0, giving "0px solid" and no visible card border.
        var prodWidth = ProductItemButtonConfig?.Border?.BorderWidth ?? 0;
        var prodRadius = ProductItemButtonConfig?.Border?.CornerRadius;
        var prodTxtColor = ProductItemButtonConfig?.Text?.ForeColor;
        var priceColor = ProductItemPriceTextConfig?.ForeColor;
        // Column count is clamped to 1–5 for the preview; a configured 8 renders 5 cards.
        var cols = Math.Clamp(ProductColumnsValue, 1, 5);
        // Scale factor: overlayW × 0.1173 is clamped to 44–96, then divided by overlayW. Example:
        // 900 → 105.57 → clamped to 96 → r ≈ 0.1067; 500 → 58.65 (in range) → r = 0.1173; 300 →
        // 35.19 → 44 → r ≈ 0.1467.
        var r = Math.Clamp(overlayW * 0.1173, 44, 96) / overlayW;
        // Spacing is scaled by r before conversion to cqw units, e.g. spacing 10 with r ≈ 0.1067
        // passes ≈ 1.067 to ToCqw.
        var gap = ToCqw(ItemSpacingValue * r);
        // Height uses the configured image height or 150, scaled by r; a configured 0 height is
        // kept as 0.
        var imgH = ToCqw((ProductItemButtonConfig?.Image?.Height ?? 150) * r);
        // Width, unlike height, only accepts a positive configured value; 0, a negative number or
        // null falls back to 150 before scaling by r.
        var imgW = ToCqw(((ProductItemButtonConfig?.Image?.Width is int w && w > 0) ? w : 150) * r);

        var info = InfoButtonConfig;
        // Glyph color falls back to the palette's OnPrimary color and finally to white.
        var previewInfoColor = info?.Color ?? generalConfig?.Palette?.OnPrimary ?? "#FFFFFF";
        // Icon size default 80, scaled by 100/1080 before ToCqw: 80 → ≈ 7.407.
        var previewInfoSize = ToCqw((info?.Size ?? 80) * 100.0 / 1080);
        var previewInfoGlyph = info?.Glyph ?? "";
        // Only the first comma-separated part of the margin string is used. "12,4,12,4" → 12 → ≈
        // 1.111 after scaling by 100/1080. A null margin short-circuits the whole ?. chain to
        // null, and any unparseable text also falls back to 4.
        var previewInfoMargin = ToCqw((int.TryParse(info?.Margin?.Split(',')[0].Trim(), out var mt) ? mt : 4) * 100.0 / 1080);

        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "kiosk");
        // container-type:inline-size makes this element the query container, so every cqw length
        // inside the preview is relative to its width and the mock scales with the panel.
        __builder.AddAttribute(8, "style", "background:" + bgImage + ";container-type:inline-size;position:relative;");
        // Semi-transparent dark layer drawn over the wallpaper, beneath the overlay window, to
        // mimic the dimmed kiosk background.
        __builder.AddMarkupContent(9, "<div style=\"position:absolute;inset:0;background:rgba(0,0,0,0.45);\"></div>\r\n                ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;");
        __builder.OpenElement(12, "div");
        // The overlay window's size, stroke and corner radius come from the shared KioskTabBase
        // helpers, so this preview is shaped by the same rules as the other kiosk tabs.
        __builder.AddAttribute(13, "style", KioskTabBase.OverlaySize(OverlayBorderConfig) + "background:" + overlayColor + ";" + KioskTabBase.CqwStroke(OverlayBorderConfig) + "border-radius:" + KioskTabBase.CqwRadius(overlayRadius) + ";display:flex;flex-direction:column;overflow:hidden;box-shadow:0 8px 32px rgba(0,0,0,0.3);");
        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "style", "padding:2.5cqw 3cqw 1.5cqw;text-align:center;");
        __builder.OpenElement(16, "span");
        // Each text uses a different scale factor passed to TextStyle: 0.55 for the title here,
        // 0.30 for product names, 0.26 for prices and 0.40 for the decline label.
        __builder.AddAttribute(17, "style", KioskTabBase.TextStyle(TitleConfig, 0.55, titleColor));
        __builder.AddContent(18, titleTxt);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(19, "\r\n\r\n                        \r\n                        ");
        __builder.OpenElement(20, "div");
        // One grid row only: the number of template columns equals the number of sample cards
        // rendered by the loop below.
        __builder.AddAttribute(21, "style", "flex:1;padding:1cqw 2.5cqw;display:grid;grid-template-columns:repeat(" + cols.ToString() + ", 1fr);gap:" + gap + ";align-content:start;");
        // Sequence numbers 22–38 repeat on every iteration, which Blazor's diffing accepts for
        // loop bodies as long as they remain literal constants.
        for (var ci = 0; ci < cols; ci++)
        {
            __builder.OpenElement(22, "div");
            // Card border width stays in px while the corner radius goes through CqwRadius, so the
            // border does not scale with the preview.
            __builder.AddAttribute(23, "style", "position:relative;background:" + prodBack + ";border:" + prodWidth.ToString() + "px solid " + prodBorder + ";border-radius:" + KioskTabBase.CqwRadius(prodRadius) + ";display:flex;flex-direction:column;padding:0.8cqw;gap:0.4cqw;");
            __builder.OpenElement(24, "div");
            // Image classes cycle k-product-img-1 to -4: ci 0..3 give 1..4, and the fifth card (ci
            // 4) reuses class 1.
            __builder.AddAttribute(25, "class", "k-product-img-" + (ci % 4 + 1).ToString());
            __builder.AddAttribute(26, "style", "height:" + imgH + ";width:" + imgW + ";max-width:100%;border-radius:6px;flex-shrink:0;align-self:center;");
            __builder.CloseElement();
            __builder.AddMarkupContent(27, "\r\n                                    ");
            __builder.OpenElement(28, "span");
            __builder.AddAttribute(29, "style", KioskTabBase.TextStyle(ProductItemButtonConfig?.Text, 0.30, prodTxtColor) + "white-space:nowrap;overflow:hidden;text-overflow:ellipsis;text-align:center;");
            // Product name and price are fixed sample content; only their styling comes from the
            // config.
            __builder.AddContent(30, "Produit");
            __builder.CloseElement();
            __builder.AddMarkupContent(31, "\r\n                                    ");
            __builder.OpenElement(32, "span");
            __builder.AddAttribute(33, "style", KioskTabBase.TextStyle(ProductItemPriceTextConfig, 0.26, priceColor) + "text-align:center;");
            __builder.AddContent(34, "+");
            // Sample price of 2.00 with a leading "+", formatted by the establishment currency.
            __builder.AddContent(35, StoreCurrency.Format(2.00m));
            __builder.CloseElement();
            // The info badge is drawn only when a glyph is configured; an empty or missing glyph
            // hides it on every card.
            if (!string.IsNullOrEmpty(previewInfoGlyph))
            {
                __builder.OpenElement(36, "span");
                // The glyph is rendered as text in the MaterialIcons font, pinned to the card's
                // top-right corner with the scaled margin as padding.
                __builder.AddAttribute(37, "style", "position:absolute;top:0;right:0;font-family:'MaterialIcons';font-size:" + previewInfoSize + ";color:" + previewInfoColor + ";line-height:1;padding:" + previewInfoMargin + ";");
                __builder.AddContent(38, previewInfoGlyph);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(39, "\r\n\r\n                        \r\n                        ");
        __builder.OpenElement(40, "div");
        __builder.AddAttribute(41, "style", "padding:1.5cqw 2.5cqw 2cqw;");
        __builder.OpenElement(42, "div");
        // The decline button has a 32px minimum height so it stays readable when the preview is
        // narrow and 6cqw would be too small.
        __builder.AddAttribute(43, "style", "height:6cqw;min-height:32px;border-radius:" + KioskTabBase.CqwRadius(declineRadius) + ";background:" + declineBack + ";" + KioskTabBase.CqwStroke(DeclineButtonConfig?.Border) + "display:flex;align-items:center;justify-content:center;box-sizing:border-box;");
        __builder.OpenElement(44, "span");
        __builder.AddAttribute(45, "style", KioskTabBase.TextStyle(DeclineButtonConfig?.Text, 0.40, declineColor));
        __builder.AddContent(46, declineTxt);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        // These closes end the preview column; the outer tab-2col div opened first stays open so
        // the options column becomes its second child, and it is closed at the very end.
        __builder.CloseElement();

        __builder.AddMarkupContent(47, "\r\n\r\n    ");
        __builder.OpenElement(48, "div");
        // The "open" class follows OptionsPanelOpen so the options column can be shown or hidden
        // by styling alone.
        __builder.AddAttribute(49, "class", "tab-opts-col kiosk-tab-opts " + (OptionsPanelOpen ? "open" : ""));
        __builder.AddMarkupContent(50, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Upsell article externe</span></div>\r\n        ");
        __builder.OpenElement(51, "div");
        __builder.AddAttribute(52, "class", "opts-body");

        // Static help block in French explaining how a page is assigned to a product subcategory
        // and that overrides here take effect only when set; it contains no bindings.
        __builder.AddMarkupContent(53, "<div style=\"background:#fffbeb;border:1px solid #fde68a;border-radius:8px;padding:12px 14px;margin:16px 24px 0;display:flex;flex-direction:column;gap:8px;\"><div style=\"display:flex;align-items:center;gap:7px;\"><svg viewBox=\"0 0 24 24\" width=\"15\" height=\"15\" fill=\"#d97706\" style=\"flex-shrink:0;\"><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"></path></svg>\r\n                    <span style=\"font-size:12px;font-weight:700;color:#92400e;letter-spacing:.01em;\">Prérequis — Upsell Article Externe</span></div>\r\n                <div style=\"display:flex;flex-direction:column;gap:5px;padding-left:2px;\"><div style=\"display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;\"><span style=\"flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;\">1</span>\r\n                        <span>Dans CarréPOS : <strong style=\"color:#92400e;\">Produit</strong> → <strong style=\"color:#92400e;\">Tous les produits</strong> → <strong style=\"color:#92400e;\">Options</strong> → <strong style=\"color:#92400e;\">Gérer les catégories</strong>.</span></div>\r\n                    <div style=\"display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;\"><span style=\"flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;\">2</span>\r\n                        <span>Sélectionner une <strong style=\"color:#92400e;\">catégorie</strong> puis la <strong style=\"color:#92400e;\">sous-catégorie</strong> souhaitée et lui affecter une page UpSell.</span></div>\r\n                    <div style=\"display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;\"><span style=\"flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;\">3</span>\r\n                        <span>Les options visuelles ci-dessous écrasent celles du <strong style=\"color:#92400e;\">Global UpSell</strong> uniquement si renseignées.</span></div></div></div>\r\n\r\n\r\n            ");
        // Each section below follows the same pattern: when the page override is null it shows an
        // "inherits" note and a button to create one, otherwise an editor and a button that clears
        // it.
        __builder.OpenComponent<KioskOptsSection>(54);
        __builder.AddComponentParameter(55, "Title", "Forme de la fenêtre");
        __builder.AddComponentParameter(56, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
        __builder.AddComponentParameter(57, "Expanded", s0);
        // Two-way binding: the section reports its toggle through ExpandedChanged, which writes s0
        // and triggers a re-render with the new value.
        __builder.AddComponentParameter(58, "ExpandedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s0 = __value, s0)));
        __builder.AddAttribute(59, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenElement(60, "div");
            __builder2.AddAttribute(61, "class", "opts-sec-body");
            // A null page border means the preview falls back to G and then General; this is the
            // state the "inherits" note describes.
            if (U?.OverlayBorder is null)
            {
                __builder2.AddMarkupContent(62, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
                __builder2.OpenComponent<MudButton>(63);
                __builder2.AddComponentParameter(64, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(65, "Color", MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(66, "Size", MudBlazor.Size.Small);
                // Creates the override from DeepCopy of the global border rather than assigning
                // G's own object. If there is no page config or no global border, the click does
                // nothing and nothing is saved.
                __builder2.AddComponentParameter(67, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { if (U is not null) { if (G?.OverlayBorder is not null) { U.OverlayBorder = DeepCopy(G.OverlayBorder); Save(); } } }));
                __builder2.AddAttribute(68, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(69, "Surcharger");
                }
                ));
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.OpenComponent<UIBorderConfigEntryView>(70);
                // The null-forgiving operator relies on the branch condition: this branch renders
                // only when U and its OverlayBorder are non-null.
                __builder2.AddComponentParameter(71, "BorderConfig", U!.OverlayBorder);
                __builder2.AddComponentParameter(72, "SizeAsPercent", true);
                // Opens the full border editor on the page's override; the true flag matches
                // SizeAsPercent above.
                __builder2.AddComponentParameter(73, "OnAdvance", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(U!.OverlayBorder, true)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(74, "\r\n                        ");
                __builder2.OpenComponent<MudButton>(75);
                __builder2.AddComponentParameter(76, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(77, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(78, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(79, "Style", "margin-top:8px;");
                // Clearing sets the override to null, so the next render shows the inherited note
                // again and the preview falls back to G.
                __builder2.AddComponentParameter(80, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.OverlayBorder = null; Save(); }));
                __builder2.AddAttribute(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(82, "Supprimer la surcharge");
                }
                ));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();

        __builder.AddMarkupContent(83, "\r\n\r\n            ");
        __builder.OpenComponent<KioskOptsSection>(84);
        __builder.AddComponentParameter(85, "Title", "Titre");
        __builder.AddComponentParameter(86, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
        __builder.AddComponentParameter(87, "Expanded", s1);
        __builder.AddComponentParameter(88, "ExpandedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s1 = __value, s1)));
        __builder.AddAttribute(89, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenElement(90, "div");
            __builder2.AddAttribute(91, "class", "opts-sec-body");
            // Same inherit-or-override switch for the title; only when U.Title exists is the
            // TitleText binding, which writes through TitleConfig, pointed at the page's own
            // title.
            if (U?.Title is null)
            {
                __builder2.AddMarkupContent(92, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
                __builder2.OpenComponent<MudButton>(93);
                __builder2.AddComponentParameter(94, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(95, "Color", MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(96, "Size", MudBlazor.Size.Small);
                // The page title override is seeded from DeepCopy of G.Title; with no global
                // title, no override is created.
                __builder2.AddComponentParameter(97, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { if (U is not null) { if (G?.Title is not null) { U.Title = DeepCopy(G.Title); Save(); } } }));
                __builder2.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(99, "Surcharger");
                }
                ));
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.OpenComponent<UITextConfigEntryView>(100);
                __builder2.AddComponentParameter(101, "LabelText", "Titre");
                __builder2.AddComponentParameter(102, "MaxLength", 120);
                // The keyboard request opens the full text configuration for the page's title
                // object, not for the global one.
                __builder2.AddComponentParameter(103, "OnKeyboardRequested", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(U!.Title)));
                // Text reads the current title and TextChanged assigns TitleText, whose setter
                // saves on every change.
                __builder2.AddComponentParameter(104, "Text", TitleText);
                __builder2.AddComponentParameter(105, "TextChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => TitleText = __value, TitleText)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(106, "\r\n                        ");
                __builder2.OpenComponent<MudButton>(107);
                __builder2.AddComponentParameter(108, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(109, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(110, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(111, "Style", "margin-top:8px;");
                // Removing the title override also removes any page-specific title text, since the
                // whole object is nulled.
                __builder2.AddComponentParameter(112, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.Title = null; Save(); }));
                __builder2.AddAttribute(113, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(114, "Supprimer la surcharge");
                }
                ));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();

        __builder.AddMarkupContent(115, "\r\n\r\n            ");
        __builder.OpenComponent<KioskOptsSection>(116);
        __builder.AddComponentParameter(117, "Title", "Bouton produit");
        __builder.AddComponentParameter(118, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
        __builder.AddComponentParameter(119, "Expanded", s2);
        __builder.AddComponentParameter(120, "ExpandedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s2 = __value, s2)));
        __builder.AddAttribute(121, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenElement(122, "div");
            __builder2.AddAttribute(123, "class", "opts-sec-body");
            __builder2.AddAttribute(124, "style", "gap:14px;");
            // This section holds two independent overrides, product button and price text, each
            // with its own inherit-or-override switch.
            if (U?.ProductItemButton is null)
            {
                __builder2.AddMarkupContent(125, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Bouton produit : hérite de la config globale UpSell</p>\r\n                        ");
                __builder2.OpenComponent<MudButton>(126);
                __builder2.AddComponentParameter(127, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(128, "Color", MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(129, "Size", MudBlazor.Size.Small);
                // Seeds the product button override from DeepCopy of the global button; without a
                // global button the click does nothing.
                __builder2.AddComponentParameter(130, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { if (U is not null) { if (G?.ProductItemButton is not null) { U.ProductItemButton = DeepCopy(G.ProductItemButton); Save(); } } }));
                __builder2.AddAttribute(131, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(132, "Surcharger");
                }
                ));
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.OpenComponent<UIButtonConfigEntryView>(133);
                __builder2.AddComponentParameter(134, "ButtonConfig", U!.ProductItemButton);
                __builder2.AddComponentParameter(135, "IsProductButton", true);
                // Fixed sample image for the button editor's own preview, independent of the kiosk
                // preview cards.
                __builder2.AddComponentParameter(136, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
                // The border, image and text sub-objects are passed with ?. and may be null; the
                // Model methods receive whatever the override currently holds.
                __builder2.AddComponentParameter(137, "OnConfigureBorder", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(U!.ProductItemButton?.Border, false)));
                __builder2.AddComponentParameter(138, "OnConfigureImage", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUIImageConfiguration(U!.ProductItemButton?.Image)));
                __builder2.AddComponentParameter(139, "OnConfigureText", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(U!.ProductItemButton?.Text)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(140, "\r\n                        ");
                __builder2.OpenComponent<MudButton>(141);
                __builder2.AddComponentParameter(142, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(143, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(144, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(145, "Style", "margin-top:8px;");
                __builder2.AddComponentParameter(146, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.ProductItemButton = null; Save(); }));
                __builder2.AddAttribute(147, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(148, "Supprimer la surcharge");
                }
                ));
                __builder2.CloseComponent();
            }

            // Price text override is independent of the button override, so either can be set
            // without the other.
            if (U?.ProductItemPriceText is null)
            {
                __builder2.AddMarkupContent(149, "<p style=\"font-size:12px;color:#6B7280;margin:8px 0 8px;\">Prix produit : hérite de la config globale UpSell</p>\r\n                        ");
                __builder2.OpenComponent<MudButton>(150);
                __builder2.AddComponentParameter(151, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(152, "Color", MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(153, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(154, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { if (U is not null) { if (G?.ProductItemPriceText is not null) { U.ProductItemPriceText = DeepCopy(G.ProductItemPriceText); Save(); } } }));
                __builder2.AddAttribute(155, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(156, "Surcharger le prix");
                }
                ));
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.OpenComponent<UITextConfigEntryView>(157);
                // Fixed label text in read-only mode: the price content itself is not edited here;
                // only its styling is reached through the keyboard request.
                __builder2.AddComponentParameter(158, "Text", "Prix du produit");
                __builder2.AddComponentParameter(159, "LabelText", "Texte prix produit");
                __builder2.AddComponentParameter(160, "IsReadOnly", true);
                __builder2.AddComponentParameter(161, "OnKeyboardRequested", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(U!.ProductItemPriceText)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(162, "\r\n                        ");
                __builder2.OpenComponent<MudButton>(163);
                __builder2.AddComponentParameter(164, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(165, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(166, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(167, "Style", "margin-top:8px;");
                __builder2.AddComponentParameter(168, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.ProductItemPriceText = null; Save(); }));
                __builder2.AddAttribute(169, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(170, "Supprimer la surcharge prix");
                }
                ));
                __builder2.CloseComponent();
            }

            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();

        __builder.AddMarkupContent(171, "\r\n\r\n            ");
        __builder.OpenComponent<KioskOptsSection>(172);
        // Despite the title, this section edits DeclineButton, the same config the preview draws
        // as the bottom button.
        __builder.AddComponentParameter(173, "Title", "Bouton Continuer");
        __builder.AddComponentParameter(174, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
        __builder.AddComponentParameter(175, "Expanded", s3);
        __builder.AddComponentParameter(176, "ExpandedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s3 = __value, s3)));
        __builder.AddAttribute(177, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenElement(178, "div");
            __builder2.AddAttribute(179, "class", "opts-sec-body");
            if (U?.DeclineButton is null)
            {
                __builder2.AddMarkupContent(180, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
                __builder2.OpenComponent<MudButton>(181);
                __builder2.AddComponentParameter(182, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(183, "Color", MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(184, "Size", MudBlazor.Size.Small);
                // Seeds the decline button override from DeepCopy of the global one; without a
                // global decline button nothing happens.
                __builder2.AddComponentParameter(185, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { if (U is not null) { if (G?.DeclineButton is not null) { U.DeclineButton = DeepCopy(G.DeclineButton); Save(); } } }));
                __builder2.AddAttribute(186, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(187, "Surcharger");
                }
                ));
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.OpenComponent<UIButtonConfigEntryView>(188);
                // Only border and text editors are wired for this button; no image editor is
                // offered, unlike the product button.
                __builder2.AddComponentParameter(189, "ButtonConfig", U!.DeclineButton);
                __builder2.AddComponentParameter(190, "OnConfigureBorder", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(U!.DeclineButton?.Border, false)));
                __builder2.AddComponentParameter(191, "OnConfigureText", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(U!.DeclineButton?.Text)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(192, "\r\n                        ");
                __builder2.OpenComponent<MudButton>(193);
                __builder2.AddComponentParameter(194, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(195, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(196, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(197, "Style", "margin-top:8px;");
                __builder2.AddComponentParameter(198, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.DeclineButton = null; Save(); }));
                __builder2.AddAttribute(199, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(200, "Supprimer la surcharge");
                }
                ));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();

        __builder.AddMarkupContent(201, "\r\n\r\n            ");
        __builder.OpenComponent<KioskOptsSection>(202);
        __builder.AddComponentParameter(203, "Title", "Disposition");
        __builder.AddComponentParameter(204, "Icon", "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>");
        __builder.AddComponentParameter(205, "Expanded", s4);
        __builder.AddComponentParameter(206, "ExpandedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s4 = __value, s4)));
        __builder.AddAttribute(207, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenElement(208, "div");
            __builder2.AddAttribute(209, "class", "opts-sec-body");
            __builder2.AddAttribute(210, "style", "display:flex;flex-direction:column;gap:10px;");
            // Colonnes
            __builder2.OpenElement(211, "div"); __builder2.AddAttribute(212, "class", "edit-row");
            __builder2.AddMarkupContent(213, "<div class=\"edit-label\">Colonnes</div>");
            // Right-aligned control group: slider, value label and an optional clear button.
            __builder2.OpenElement(214, "div"); __builder2.AddAttribute(215, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
            // Slider range 1–5 matches the preview's clamp, so any chosen value is shown as is.
            __builder2.OpenComponent<KioskSlider>(216);
            __builder2.AddComponentParameter(217, "Min", 1); __builder2.AddComponentParameter(218, "Max", 5); __builder2.AddComponentParameter(219, "Step", 1);
            // Displays the page value when set, otherwise the inherited value; ProductColumnsValue
            // already prefers U, so both parts agree.
            __builder2.AddComponentParameter(220, "Value", U?.ProductColumns ?? ProductColumnsValue);
            // Changes go through OnColsChanged, which ignores them when there is no page config.
            __builder2.AddComponentParameter(221, "ValueChanged", EventCallback.Factory.Create<int>(this, OnColsChanged));
            __builder2.AddComponentParameter(222, "Color", MudBlazor.Color.Primary);
            __builder2.CloseComponent();
            // Live label such as "4 col", recomputed on each render from the same expression as
            // the slider value.
            __builder2.OpenElement(223, "span"); __builder2.AddAttribute(224, "class", "inp-unit"); __builder2.AddAttribute(225, "style", "font-weight:600; min-width:40px; text-align:right;"); __builder2.AddContent(226, U?.ProductColumns ?? ProductColumnsValue); __builder2.AddContent(227, " col"); __builder2.CloseElement();
            // The clear button appears only while a page-level column count exists.
            if (U?.ProductColumns != null)
            {
                __builder2.OpenComponent<MudIconButton>(228);
                __builder2.AddComponentParameter(229, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                __builder2.AddComponentParameter(230, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(231, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(232, "Size", MudBlazor.Size.Medium);
                // Clearing returns the column count to G, then General, then 3.
                __builder2.AddComponentParameter(233, "title", "Vider (utiliser la valeur générale)");
                __builder2.AddComponentParameter(234, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.ProductColumns = null; Save(); }));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement(); __builder2.CloseElement();
            // Espacement
            __builder2.AddMarkupContent(235, "\r\n                ");
            // Spacing row, same layout as the column row above.
            __builder2.OpenElement(236, "div"); __builder2.AddAttribute(237, "class", "edit-row");
            __builder2.AddMarkupContent(238, "<div class=\"edit-label\">Espacement</div>");
            __builder2.OpenElement(239, "div"); __builder2.AddAttribute(240, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
            __builder2.OpenComponent<KioskSlider>(241);
            // Range 0–100 in px of kiosk space; the preview scales the chosen value by r.
            __builder2.AddComponentParameter(242, "Min", 0); __builder2.AddComponentParameter(243, "Max", 100); __builder2.AddComponentParameter(244, "Step", 1);
            __builder2.AddComponentParameter(245, "Value", U?.ItemSpacing ?? ItemSpacingValue);
            // Inline equivalent of OnColsChanged for spacing: no page config means the change is
            // dropped.
            __builder2.AddComponentParameter(246, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (U is not null) { U.ItemSpacing = v; Save(); } }));
            __builder2.AddComponentParameter(247, "Color", MudBlazor.Color.Primary);
            __builder2.CloseComponent();
            __builder2.OpenElement(248, "span"); __builder2.AddAttribute(249, "class", "inp-unit"); __builder2.AddAttribute(250, "style", "font-weight:600; min-width:40px; text-align:right;"); __builder2.AddContent(251, U?.ItemSpacing ?? ItemSpacingValue); __builder2.AddContent(252, " px"); __builder2.CloseElement();
            // The clear button appears only while a page-level spacing exists; clearing falls back
            // to G's spacing, then 10.
            if (U?.ItemSpacing != null)
            {
                __builder2.OpenComponent<MudIconButton>(253);
                __builder2.AddComponentParameter(254, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                __builder2.AddComponentParameter(255, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(256, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(257, "Size", MudBlazor.Size.Medium);
                __builder2.AddComponentParameter(258, "title", "Vider (hériter de Global UpSell)");
                __builder2.AddComponentParameter(259, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.ItemSpacing = null; Save(); }));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement(); __builder2.CloseElement();
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();

        // ── Info Button Override ───────────────────────────────────────────────
        __builder.AddMarkupContent(260, "\r\n\r\n    ");
        // Info button override section; unlike the other sections it seeds a new object rather
        // than copying a global override.
        __builder.OpenComponent<KioskOptsSection>(261);
        __builder.AddComponentParameter(262, "Title", "Surcharge Bouton Info (Optionnel)");
        __builder.AddComponentParameter(263, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
        __builder.AddComponentParameter(264, "Expanded", s5);
        __builder.AddComponentParameter(265, "ExpandedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s5 = __value, s5)));
        __builder.AddAttribute(266, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.OpenElement(267, "div");
            __builder2.AddAttribute(268, "class", "opts-sec-body");
            // When there is no page config at all, neither branch runs and the section body stays
            // empty.
            if (U != null && U.OverrideInfoButton == null) {
                __builder2.OpenComponent<MudButton>(269);
                __builder2.AddComponentParameter(270, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(271, "Color", MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(272, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(273, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
                    // The new override is seeded from the effective info button at click time (G's
                    // override or the General button, since U has none yet), with size 80 and an
                    // empty glyph as defaults. Margin is not copied, so the preview falls back to
                    // a margin of 4.
                    U!.OverrideInfoButton = new Brimera.Objects.UIConfig.UIImageButtonConfig {
                        Role = Brimera.Objects.UIConfig.UITextRole.Free,
                        Color = InfoButtonConfig?.Color ?? ConfigService.AppearanceConfig?.General?.InfoButton?.Color,
                        Size = InfoButtonConfig?.Size ?? ConfigService.AppearanceConfig?.General?.InfoButton?.Size ?? 80,
                        Glyph = InfoButtonConfig?.Glyph ?? ConfigService.AppearanceConfig?.General?.InfoButton?.Glyph ?? ""
                    };
                    Save();
                }));
                __builder2.AddAttribute(274, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(275, "Surcharger le bouton Info");
                }
                ));
                __builder2.CloseComponent();
            } else if (U != null) {
                __builder2.OpenComponent<UIImageButtonConfigEntryView>(276);
                // U is known non-null here and OverrideInfoButton is non-null because the first
                // branch handled the null case.
                __builder2.AddComponentParameter(277, "ImageButtonConfig", U.OverrideInfoButton);
                // The editor reports its own edits through OnChanged, and the tab persists them;
                // without this callback, edits made in the editor would not be saved here.
                __builder2.AddComponentParameter(278, "OnChanged", EventCallback.Factory.Create(this, () => Save()));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(279, "\r\n                ");
                __builder2.OpenComponent<MudButton>(280);
                __builder2.AddComponentParameter(281, "Variant", MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(282, "Color", MudBlazor.Color.Error);
                __builder2.AddComponentParameter(283, "Size", MudBlazor.Size.Small);
                __builder2.AddComponentParameter(284, "Style", "margin-top:8px;");
                // Clearing the info override brings back the chain through G and then the General
                // info button, both in the preview and in the create button's seed values.
                __builder2.AddComponentParameter(285, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { U!.OverrideInfoButton = null; Save(); }));
                __builder2.AddAttribute(286, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.AddContent(287, "Supprimer la surcharge");
                }
                ));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();

        // Closes the options body, then the options column, then the outer tab-2col div left open
        // after the preview.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
