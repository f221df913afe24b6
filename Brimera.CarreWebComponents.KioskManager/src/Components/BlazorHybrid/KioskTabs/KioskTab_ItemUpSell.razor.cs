/*
 * Renders a kiosk admin tab that pairs a scaled mock of the item add-on upsell popup with editors
 * for its per-item overrides. The preview reads effective values through the property chains
 * below. Each chain tries the item override first, then the global upsell value, and in some cases
 * the general appearance and then a constant. The preview turns config pixels into
 * container-relative cqw units. Editors and buttons write only to U and then call the inherited
 * Save. U and G are re-read from ConfigService on every access, so a click handler acts on the
 * config loaded when it runs, not when it was rendered.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// Admin tab that previews the item add-on upsell popup and edits its per-item overrides. Each
/// override lives on U; when an override is null, the preview and the effective values fall back to
/// the global upsell config G, and for some settings then to the general appearance config. Every
/// edit calls Save straight away.
/// </summary>
public class KioskTab_ItemUpSell : KioskTabBase
{
    /// <summary>
    /// Expanded state of the collapsible option sections, in the order they are rendered; all start
    /// expanded.
    /// </summary>
    protected bool s0 = true, s1 = true, s2 = true, s3 = true, s4 = true, s5 = true, s6 = true;

    /// <summary>
    /// Per-item upsell config. It may be null when the appearance config is not loaded. Every
    /// override write below goes to this object.
    /// </summary>
    protected KioskItemUpSellConfig? U => ConfigService.AppearanceConfig?.ItemUpSell;
    /// <summary>
    /// Global upsell config. Overrides are seeded from it and fall back to it when cleared.
    /// </summary>
    protected KioskUpSellGlobalConfig? G => ConfigService.AppearanceConfig?.UpSellGlobal;

    /// <summary>
    /// Effective overlay border: the item override, then the global upsell value, then the general
    /// border. It is null only when all three are missing.
    /// </summary>
    protected UIBorderConfig? OverlayBorderConfig => U?.OverlayBorder ?? G?.OverlayBorder ?? ConfigService.AppearanceConfig?.General?.Border;
    /// <summary>
    /// Effective title: the item override, then the global upsell title. There is no general-level
    /// fallback, so it can be null and the preview then shows no title.
    /// </summary>
    protected UITextConfig? TitleConfig => U?.Title ?? G?.Title;
    /// <summary>
    /// Same two-level rule as the title. The product button has no general-level fallback.
    /// </summary>
    protected UIButtonConfig? ProductItemButtonConfig => U?.ProductItemButton ?? G?.ProductItemButton;
    /// <summary>
    /// Effective price text: the item override, then the global upsell value, with no general-level
    /// fallback. When both are null, TextStyle receives null and the price colour read from it is
    /// null as well.
    /// </summary>
    protected UITextConfig? ProductItemPriceTextConfig => U?.ProductItemPriceText ?? G?.ProductItemPriceText;
    /// <summary>
    /// Effective decline button, with the same two levels as the title. When both are null, the
    /// preview's decline button gets null text, background, radius and stroke inputs, so it shows
    /// as an empty box.
    /// </summary>
    protected UIButtonConfig? DeclineButtonConfig => U?.DeclineButton ?? G?.DeclineButton;
    /// <summary>
    /// Effective column count: the item override, then global upsell, then general, and finally 3.
    /// It is not clamped here. The preview clamps it to 1..5, and the slider is bounded to the same
    /// range.
    /// </summary>
    protected int ProductColumnsValue => U?.ProductColumns ?? G?.ProductColumns ?? ConfigService.AppearanceConfig?.General?.ProductColumns ?? 3;
    /// <summary>
    /// Effective spacing: the item override, then global upsell, then 10. There is no general-level
    /// fallback.
    /// </summary>
    protected int ItemSpacingValue => U?.ItemSpacing ?? G?.ItemSpacing ?? 10;
    /// <summary>
    /// Effective info badge: the item override, then global upsell, then the general info button.
    /// </summary>
    protected UIImageButtonConfig? InfoButtonConfig => U?.OverrideInfoButton ?? G?.OverrideInfoButton ?? ConfigService.AppearanceConfig?.General?.InfoButton;

    /// <summary>
    /// Edits the French title text of the effective title. The editor that binds this is rendered
    /// only while U.Title exists, so writes land on the item override.
    /// </summary>
    protected string TitleText
    {
        // A missing title config and a missing French text both come back as an empty string, so
        // the bound editor never receives null.
        get => TitleConfig?.TextFR ?? string.Empty;
        // The write is ignored, and nothing is saved, when there is no title config to write into.
        set { if (TitleConfig is { } t) { t.TextFR = value; Save(); } }
    }

    /// <summary>
    /// Formats the sample tile price in the store's currency. Injection assigns it before the
    /// component renders, which is why the null-forgiving default is enough here.
    /// </summary>
    [Inject] private EstablishmentCurrency StoreCurrency { get; set; } = default!;

    /// <summary>
    /// Renders two columns: a scaled preview of the popup, then the options panel with one section
    /// per overridable setting.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Root two-column layout: the preview column comes first and the options column second.
        // The integer arguments are render-tree sequence numbers that Blazor uses to match output
        // between renders, so each call site keeps its own fixed number.
        __builder.OpenElement(0, "div");
        // The tab-2col class lays the two columns out; nothing in this class reads or sets their
        // widths.
        __builder.AddAttribute(1, "class", "tab-2col");
        {
            // Left column that holds only the popup preview. Nothing in it can be edited.
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "tab-preview-col");
            {
                // Wrapper around the mock kiosk screen. Everything inside it is rebuilt from the
                // current config on each render.
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "kiosk-wrap");
                {
                    // Values read once per render for the preview. Null colours are interpolated
                    // as empty strings, which leaves the CSS property without a value.
                    var general = ConfigService.AppearanceConfig?.General;
                    // Wallpaper colour from the general appearance. It paints the whole mock
                    // screen behind the dimming layer, whatever the upsell overrides say.
                    var wp = general?.WallPaper?.BackColor;
                    // Overlay background and radius come from the same border chain as
                    // OverlayBorderConfig, so an item override, the global upsell or the general
                    // border can supply them.
                    var overlayBg = OverlayBorderConfig?.BackColor;
                    // Passed to CqwRadius below with 0 as the value to use when it is null.
                    var overlayRadius = OverlayBorderConfig?.CornerRadius;
                    // Reference width of the overlay, 900 when unset. It only sets the scale
                    // factor below, not the rendered width.
                    int _mockBase = OverlayBorderConfig?.Width ?? 900;
                    // Null when no title config resolves. AddContent then adds no visible text,
                    // and the title bar keeps only its padding.
                    var titleFR = TitleConfig?.TextFR;
                    // Title colour, passed separately to TextStyle together with the title config
                    // itself.
                    var titleFg = TitleConfig?.ForeColor;
                    // Every decline value is read through DeclineButtonConfig, so a missing Border
                    // or Text sub-object nulls only the values read from that sub-object.
                    var declineBg = DeclineButtonConfig?.Border?.BackColor;
                    // The French text is what the mock decline button shows. Null leaves the
                    // button without a label.
                    var declineTxt = DeclineButtonConfig?.Text?.TextFR;
                    // Decline label colour for TextStyle.
                    var declineFg = DeclineButtonConfig?.Text?.ForeColor;
                    // Decline corner radius; CqwRadius falls back to 0 when it is null.
                    var declineRadius = DeclineButtonConfig?.Border?.CornerRadius;
                    // Each product value below walks the item-then-global chain again. They all
                    // land on the same config because nothing changes it during a render.
                    var productBg = ProductItemButtonConfig?.Border?.BackColor;
                    // Tile border colour, used only together with the width read on the next line.
                    var productBorder = ProductItemButtonConfig?.Border?.BorderColor;
                    // A missing border width becomes 0, which writes "0px solid" and draws no
                    // visible stroke, whatever colour is set.
                    var productBorderW = ProductItemButtonConfig?.Border?.BorderWidth ?? 0;
                    // Tile corner radius, converted by CqwRadius with a fallback of 0.
                    var productRadius = ProductItemButtonConfig?.Border?.CornerRadius;
                    // Product name colour from the button's text config.
                    var productFg = ProductItemButtonConfig?.Text?.ForeColor;
                    // The price colour comes from the separate price text chain, not from the
                    // product button config.
                    var priceFg = ProductItemPriceTextConfig?.ForeColor;
                    // The preview draws at most 5 and at least 1 tile, whatever value is stored.
                    var columns = Math.Clamp(ProductColumnsValue, 1, 5);
                    // Scale from config pixels to cqw. The base times 0.1173 is clamped to 44..96,
                    // then divided back by the base. Base 900: 105.57 clamps to 96, so the factor
                    // is 96/900 ≈ 0.1067. Base 500: 58.65 stays as is, so the factor is 0.1173.
                    // Base 300: 35.19 clamps to 44, so the factor is 44/300 ≈ 0.1467.
                    var _sc = Math.Clamp(_mockBase * 0.1173, 44, 96) / _mockBase;
                    // Spacing of 10 at base 900 gives 10 × 0.1067 ≈ 1.07, written as "1.1cqw".
                    var spacing = ItemSpacingValue * _sc;
                    // The invariant culture keeps the decimal point a dot. A French culture would
                    // write "1,1cqw", which CSS rejects.
                    var pgap = ToCqw(spacing);
                    // Image height defaults to 150. At base 900 that is 150 × 0.1067 = 16.0cqw.
                    var imgH = (ProductItemButtonConfig?.Image?.Height ?? 150) * _sc;
                    // Worked case: a stored height of 300 at base 500 gives 300 × 0.1173 = 35.19
                    // before ToCqw formats it. A stored 0 is kept as 0 and collapses the image
                    // box.
                    var imgHs = ToCqw(imgH);
                    // A width of zero or less counts as unset and falls back to 150, unlike the
                    // height, which takes any stored value.
                    var imgWv = ProductItemButtonConfig?.Image?.Width is > 0 and var _iw ? _iw : 150;
                    // Worked case: a width of 200 at base 900 gives 200 × 0.1067 ≈ 21.3. A stored
                    // 0 or -5 becomes 150 × 0.1067 ≈ 16.0, the same as the default height.
                    var imgWs = ToCqw(imgWv * _sc);
                    // Resolved once into a local so that the badge colour, size, glyph and margin
                    // all come from the same chosen config.
                    var infoBtn = InfoButtonConfig;
                    // Badge colour: the badge's own colour, then the palette OnPrimary colour,
                    // then white.
                    var badgeColor = infoBtn?.Color ?? general?.Palette?.OnPrimary ?? "#FFFFFF";
                    // Sizes are scaled against a 1080-wide reference. The default 80 gives 80 ×
                    // 100 / 1080 ≈ 7.4cqw.
                    var badgeSize = ToCqw((infoBtn?.Size ?? 80) * 100.0 / 1080);
                    // An empty glyph suppresses the badge entirely (see the check inside the tile
                    // loop).
                    var badgeGlyph = infoBtn?.Glyph ?? "";
                    // The margin may be a comma-separated list, but only the first entry is used.
                    var mgParts = (infoBtn?.Margin ?? "4").Split(',');
                    // The first margin entry, trimmed, is parsed as an integer; a non-numeric
                    // entry falls back to 4. "4" gives 0.4cqw, and "12,8" uses 12, giving 1.1cqw.
                    var badgeMg = ToCqw((int.TryParse(mgParts[0].Trim(), out var _mm) ? _mm : 4) * 100.0 / 1080);
                    // Mock kiosk screen. Its width, set through the CSS class, is the basis of
                    // every cqw value used below.
                    __builder.OpenElement(6, "div");
                    // The kiosk class sizes the mock screen; the inline style on the next step
                    // adds the colour and the container context.
                    __builder.AddAttribute(7, "class", "kiosk");
                    // container-type:inline-size makes every cqw inside the preview relative to
                    // this element's width, so the mock scales with the preview column.
                    __builder.AddAttribute(8, "style", $"background:{wp};container-type:inline-size;position:relative;");
                    // Dim layer behind the popup. It is absolutely positioned, so the popup
                    // wrapper that follows needs position:relative to sit above it.
                    __builder.AddMarkupContent(9, @"<div style=""position:absolute;inset:0;background:rgba(0,0,0,0.45);""></div>
                ");
                    // Fills the screen below the dim layer and centres the popup in both
                    // directions. Its position:relative lifts it above the absolutely positioned
                    // dim layer.
                    __builder.OpenElement(10, "div");
                    // flex:1 makes the wrapper take the full height of the kiosk box so that
                    // vertical centring has room to work.
                    __builder.AddAttribute(11, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;");
                    {
                        // Popup overlay. Its flex column stacks the title, the tile grid and the
                        // decline area, and overflow:hidden clips the children to the rounded
                        // corners.
                        __builder.OpenElement(12, "div");
                        // OverlaySize, CqwStroke and CqwRadius turn the overlay border config into
                        // inline CSS. A radius of null falls back to 0.
                        __builder.AddAttribute(13, "style", $"{OverlaySize(OverlayBorderConfig)}background:{overlayBg};{CqwStroke(OverlayBorderConfig)}border-radius:{CqwRadius(overlayRadius, 0)};display:flex;flex-direction:column;overflow:hidden;box-shadow:0 8px 32px rgba(0,0,0,0.3);");
                        {
                            // Title bar at the top of the popup.
                            __builder.OpenElement(14, "div");
                            // Padding in cqw scales with the preview, so the spacing around the
                            // title keeps its proportion at any column width.
                            __builder.AddAttribute(15, "style", "padding:2.5cqw 3cqw 1.5cqw;text-align:center;");
                            {
                                // The title text sits in a span so that TextStyle's inline style
                                // applies only to the text.
                                __builder.OpenElement(16, "span");
                                // TextStyle builds the inline style from the title config and the
                                // colour read above. Its 0.55 is larger than the 0.30, 0.26 and
                                // 0.40 passed for the product name, price and decline label.
                                __builder.AddAttribute(17, "style", TextStyle(TitleConfig, 0.55, titleFg));
                                // Adds the French title, or nothing when it is null.
                                __builder.AddContent(18, titleFR);
                                __builder.CloseElement();
                            }
                            // Closes the title bar. The tile grid follows as the next flex child.
                            __builder.CloseElement();
                            // Whitespace markup between the title bar and the grid; it has no
                            // effect on the layout.
                            __builder.AddMarkupContent(19, @"

                        ");
                            // Tile grid. flex:1 gives it the height left over by the title and
                            // decline areas, and align-content:start keeps the tiles at the top of
                            // that space.
                            __builder.OpenElement(20, "div");
                            // The grid takes the clamped column count, so the tiles below always
                            // fill exactly one row.
                            __builder.AddAttribute(21, "style", $"flex:1;padding:1cqw 2.5cqw;display:grid;grid-template-columns:repeat({columns}, 1fr);gap:{pgap};align-content:start;");
                            {
                                // One mock tile per column. The preview shows a single row, not
                                // real products.
                                for (var _i = 0; _i < columns; _i++)
                                {
                                    // Each iteration reuses the same sequence numbers. Blazor
                                    // expects this for loops, where siblings from one call site
                                    // share their numbers.
                                    __builder.OpenElement(22, "div");
                                    // The border width stays in px while everything else is in
                                    // cqw, so it does not scale with the preview.
                                    __builder.AddAttribute(23, "style", $"position:relative;background:{productBg};border:{productBorderW}px solid {productBorder};border-radius:{CqwRadius(productRadius, 0)};display:flex;flex-direction:column;padding:0.8cqw;gap:0.4cqw;");
                                    {
                                        // Placeholder image box. The k-product-img classes supply
                                        // the picture, so the element has no content.
                                        __builder.OpenElement(24, "div");
                                        // Cycles through four placeholder image classes. With 5
                                        // columns, the fifth tile reuses class 1.
                                        __builder.AddAttribute(25, "class", $"k-product-img-{(_i % 4) + 1}");
                                        // max-width:100% keeps a large configured width inside the
                                        // tile, while the height is used as given.
                                        // align-self:center centres an image narrower than the
                                        // tile.
                                        __builder.AddAttribute(26, "style", $"height:{imgHs};width:{imgWs};max-width:100%;border-radius:6px;flex-shrink:0;align-self:center;");
                                        // Empty element, closed at once; all of its look comes
                                        // from the class and the style.
                                        __builder.CloseElement();
                                    }
                                    // Whitespace markup between the image box and the product
                                    // name.
                                    __builder.AddMarkupContent(27, @"
                                    ");
                                    // Product name span. nowrap with ellipsis keeps it on one
                                    // line, even in the narrow tiles of a five-column grid.
                                    __builder.OpenElement(28, "span");
                                    __builder.AddAttribute(29, "style", $"{TextStyle(ProductItemButtonConfig?.Text, 0.30, productFg)}white-space:nowrap;overflow:hidden;text-overflow:ellipsis;text-align:center;");
                                    // Fixed sample name; the preview never loads real products.
                                    __builder.AddContent(30, "Produit");
                                    __builder.CloseElement();
                                    __builder.AddMarkupContent(31, @"
                                    ");
                                    // Price line, styled by the price text chain and centred under
                                    // the name.
                                    __builder.OpenElement(32, "span");
                                    __builder.AddAttribute(33, "style", $"{TextStyle(ProductItemPriceTextConfig, 0.26, priceFg)}text-align:center;");
                                    // A fixed sample price of 1.50, formatted in the store
                                    // currency and prefixed with "+".
                                    __builder.AddContent(34, "+");
                                    // Only the amount goes through the currency formatter; the
                                    // plus sign is added as a separate content node before it.
                                    __builder.AddContent(35, StoreCurrency.Format(1.50m));
                                    __builder.CloseElement();
                                    // The badge is absolutely placed in the tile's top-right
                                    // corner. The tile's position:relative anchors it there.
                                    if (!string.IsNullOrEmpty(badgeGlyph))
                                    {
                                        // Badge span. It is drawn only for a non-empty glyph,
                                        // taken from the item override, then the global upsell,
                                        // then the general info button.
                                        __builder.OpenElement(36, "span");
                                        // The glyph is drawn as text in the icon font, so colour
                                        // and size apply as font properties.
                                        __builder.AddAttribute(37, "style", $"position:absolute;top:0;right:0;font-family:'MaterialIcons';font-size:{badgeSize};color:{badgeColor};line-height:1;padding:{badgeMg};");
                                        // The glyph string is added as text. The MaterialIcons
                                        // font family set just above decides how it looks.
                                        __builder.AddContent(38, badgeGlyph);
                                        // Closes the badge span; there is no other content in it.
                                        __builder.CloseElement();
                                    }
                                    // Closes the tile after the badge, so the badge stays inside
                                    // the tile's positioning context.
                                    __builder.CloseElement();
                                }
                            }
                            // Closes the grid once every clamped column has its tile.
                            __builder.CloseElement();
                            // Whitespace markup between the grid and the decline area.
                            __builder.AddMarkupContent(39, @"

                        ");
                            // Decline area at the bottom of the popup, below the grid.
                            __builder.OpenElement(40, "div");
                            // Padding in cqw, like the title bar, so the gap around the button
                            // scales with the preview.
                            __builder.AddAttribute(41, "style", "padding:1.5cqw 2.5cqw 2cqw;");
                            {
                                // Decline button box. box-sizing:border-box keeps the stroke from
                                // CqwStroke inside the 6cqw height instead of adding to it.
                                __builder.OpenElement(42, "div");
                                // min-height keeps the decline button tappable when the preview is
                                // narrow and 6cqw would be too small.
                                __builder.AddAttribute(43, "style", $"height:6cqw;min-height:32px;border-radius:{CqwRadius(declineRadius, 0)};background:{declineBg};{CqwStroke(DeclineButtonConfig?.Border)}display:flex;align-items:center;justify-content:center;box-sizing:border-box;");
                                {
                                    // Decline label, styled from the decline text config and the
                                    // colour read above.
                                    __builder.OpenElement(44, "span");
                                    __builder.AddAttribute(45, "style", TextStyle(DeclineButtonConfig?.Text, 0.40, declineFg));
                                    // Null text adds nothing, which leaves an empty button in the
                                    // mock.
                                    __builder.AddContent(46, declineTxt);
                                    // Closes the label span.
                                    __builder.CloseElement();
                                }
                                // Closes the decline button box.
                                __builder.CloseElement();
                            }
                            // Closes the decline area.
                            __builder.CloseElement();
                        }
                        // Closes the overlay popup.
                        __builder.CloseElement();
                    }
                    // Closes the centring wrapper.
                    __builder.CloseElement();
                    // Closes the mock kiosk screen.
                    __builder.CloseElement();
                }
                // Closes the kiosk-wrap container.
                __builder.CloseElement();
            }
            // Closes the preview column; the options column follows.
            __builder.CloseElement();
            // Whitespace markup between the two columns.
            __builder.AddMarkupContent(47, "\r\n\r\n    ");
            // Options column. OptionsPanelOpen comes from the base tab; when it is false, the
            // class list ends with a trailing space and has no "open".
            __builder.OpenElement(48, "div");
            // The "open" class toggles the options panel. Only the class name changes; the content
            // is always rendered.
            __builder.AddAttribute(49, "class", "tab-opts-col kiosk-tab-opts " + (OptionsPanelOpen ? "open" : ""));
            {
                // Static header with a fixed heading and no bound values.
                __builder.AddMarkupContent(50, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Upsell article</span></div>\r\n        ");
                // Body that holds the prerequisites notice and then the sections in their render
                // order.
                __builder.OpenElement(51, "div");
                __builder.AddAttribute(52, "class", "opts-body");
                {
                    // Static notice in French that lists three numbered prerequisite steps. The
                    // third restates that the options below replace the global upsell ones only
                    // when filled in. No config values appear in it.
                    __builder.AddMarkupContent(53, @"<div style=""background:#fffbeb;border:1px solid #fde68a;border-radius:8px;padding:12px 14px;margin:16px 24px 0;display:flex;flex-direction:column;gap:8px;""><div style=""display:flex;align-items:center;gap:7px;""><svg viewBox=""0 0 24 24"" width=""15"" height=""15"" fill=""#d97706"" style=""flex-shrink:0;""><path d=""M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z""></path></svg>
                    <span style=""font-size:12px;font-weight:700;color:#92400e;letter-spacing:.01em;"">Prérequis — Upsell Supplément article</span></div>
                <div style=""display:flex;flex-direction:column;gap:5px;padding-left:2px;""><div style=""display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;""><span style=""flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;"">1</span>
                        <span>Activer l'upsell dans l'onglet <strong style=""color:#92400e;"">Borne</strong> → section <strong style=""color:#92400e;"">Upsell Article</strong>.</span></div>
                    <div style=""display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;""><span style=""flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;"">2</span>
                        <span>Dans CarréPOS, ouvrir la fiche produit → <strong style=""color:#92400e;"">Options</strong> → affecter la <strong style=""color:#92400e;"">page supplément</strong> souhaitée.</span></div>
                    <div style=""display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;""><span style=""flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;"">3</span>
                        <span>Les options visuelles ci-dessous écrasent celles du <strong style=""color:#92400e;"">Global UpSell</strong> uniquement si renseignées.</span></div></div></div>

            ");
                    // First section, the overlay shape. Every KioskOptsSection gets a title, an
                    // SVG icon path, its expanded flag with a change callback, and a child
                    // fragment.
                    __builder.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskOptsSection>(54);
                    // Section heading text, passed as a plain string parameter.
                    __builder.AddComponentParameter(55, "Title", "Forme de la fenêtre");
                    // The icon is passed as raw SVG path markup.
                    __builder.AddComponentParameter(56, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
                    // Passes s0; the section shows or hides its body from this value.
                    __builder.AddComponentParameter(57, "Expanded", s0);
                    // Two-way binding: when the section toggles, the callback stores the new value
                    // in s0, so the state holds across later renders of this tab. A new tab
                    // instance starts with every flag true again.
                    __builder.AddComponentParameter(58, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s0 = __value, s0));
                    // The child fragment runs when the section renders its body, so the override
                    // checks inside it read U at that moment.
                    __builder.AddAttribute(59, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
                    {
                        // Body wrapper shared by the section contents.
                        __builder2.OpenElement(60, "div");
                        __builder2.AddAttribute(61, "class", "opts-sec-body");
                        {
                            // Each section follows the same pattern. A null override shows an
                            // "inherits" note and a button that creates the override from the
                            // global value. A non-null override shows its editor and a button that
                            // sets it back to null.
                            if (U?.OverlayBorder is null)
                            {
                                // Shown while U.OverlayBorder is null. Because of the
                                // null-conditional access, this also covers U itself being null.
                                __builder2.AddMarkupContent(62, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
                                // Create button that starts an override from the global value.
                                __builder2.OpenComponent<MudBlazor.MudButton>(63);
                                __builder2.AddComponentParameter(64, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(65, "Color", MudBlazor.Color.Primary);
                                __builder2.AddComponentParameter(66, "Size", MudBlazor.Size.Small);
                                // The handler reads U and G again on click, so a config change
                                // between render and click is taken into account.
                                __builder2.AddComponentParameter(67, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() =>
                                {
                                    // The override is seeded from the global value through
                                    // DeepCopy. Nothing is created or saved when U or the global
                                    // value is null, so the section keeps showing the inherit
                                    // state.
                                    if (U is not null && G?.OverlayBorder is not null)
                                    {
                                        // The global value is passed through DeepCopy before it is
                                        // stored on U.
                                        U.OverlayBorder = DeepCopy(G.OverlayBorder);
                                        // Save runs after the assignment, so it sees the new
                                        // override.
                                        Save();
                                    }
                                })));
                                // Button label.
                                __builder2.AddAttribute(68, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    __builder3.AddContent(69, "Surcharger");
                                }));
                                // Closes the create button; the else branch below holds the editor
                                // instead.
                                __builder2.CloseComponent();
                            }
                            else
                            {
                                // Border editor bound to the override.
                                __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.UIBorderConfigEntryView>(70);
                                // This branch runs only when U.OverlayBorder is not null, which
                                // means U is not null either, so plain member access is used.
                                __builder2.AddComponentParameter(71, "BorderConfig", U.OverlayBorder);
                                // The overlay border is edited with sizes as percentages, unlike
                                // the button borders.
                                __builder2.AddComponentParameter(72, "SizeAsPercent", true);
                                // The lambda reads U.OverlayBorder at click time and passes it to
                                // Model.OpenUIBorderConfiguration with true as the second
                                // argument.
                                __builder2.AddComponentParameter(73, "OnAdvance", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUIBorderConfiguration(U.OverlayBorder, true))));
                                __builder2.CloseComponent();
                                __builder2.AddMarkupContent(74, "\r\n                        ");
                                // Remove button, shown only while the override exists.
                                __builder2.OpenComponent<MudBlazor.MudButton>(75);
                                __builder2.AddComponentParameter(76, "Variant", MudBlazor.Variant.Outlined);
                                // The Error colour sets the remove button apart from the Primary
                                // create button.
                                __builder2.AddComponentParameter(77, "Color", MudBlazor.Color.Error);
                                __builder2.AddComponentParameter(78, "Size", MudBlazor.Size.Small);
                                // The top margin separates the remove button from the editor above
                                // it.
                                __builder2.AddComponentParameter(79, "Style", "margin-top:8px;");
                                // Setting the override to null restores inheritance from G, then
                                // from the general border, on the next render.
                                __builder2.AddComponentParameter(80, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.OverlayBorder = null; Save(); })));
                                // Button label.
                                __builder2.AddAttribute(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    __builder3.AddContent(82, "Supprimer la surcharge");
                                }));
                                // Closes the remove button.
                                __builder2.CloseComponent();
                            }
                        }
                        // Closes the section body.
                        __builder2.CloseElement();
                    }));
                    // Closes the overlay section.
                    __builder.CloseComponent();
                    // Whitespace markup between sections.
                    __builder.AddMarkupContent(83, "\r\n\r\n            ");
                    // Title section. It follows the same create-or-edit pattern as the overlay,
                    // with its expanded state in s1.
                    __builder.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskOptsSection>(84);
                    __builder.AddComponentParameter(85, "Title", "Titre");
                    __builder.AddComponentParameter(86, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
                    // Expanded state of the title section.
                    __builder.AddComponentParameter(87, "Expanded", s1);
                    // Writes toggles back into s1.
                    __builder.AddComponentParameter(88, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s1 = __value, s1));
                    __builder.AddAttribute(89, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
                    {
                        __builder2.OpenElement(90, "div");
                        __builder2.AddAttribute(91, "class", "opts-sec-body");
                        {
                            // Either a null U or a null U.Title leads to the inherit state.
                            if (U?.Title is null)
                            {
                                // Same generic inherit note as the overlay section; it does not
                                // name the setting.
                                __builder2.AddMarkupContent(92, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(93);
                                __builder2.AddComponentParameter(94, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(95, "Color", MudBlazor.Color.Primary);
                                __builder2.AddComponentParameter(96, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(97, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() =>
                                {
                                    // When G has no title, nothing is created and the create
                                    // button stays on screen.
                                    if (U is not null && G?.Title is not null)
                                    {
                                        // Seeds the title override from the global title through
                                        // DeepCopy.
                                        U.Title = DeepCopy(G.Title);
                                        Save();
                                    }
                                })));
                                __builder2.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    __builder3.AddContent(99, "Surcharger");
                                }));
                                __builder2.CloseComponent();
                            }
                            else
                            {
                                // Text editor for the override title.
                                __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.UITextConfigEntryView>(100);
                                // Label shown next to the editor field.
                                __builder2.AddComponentParameter(101, "LabelText", "Titre");
                                // The title is limited to 120 characters by the editor.
                                __builder2.AddComponentParameter(102, "MaxLength", 120);
                                // Opens the text configuration dialog on U.Title, which is read
                                // when the keyboard request arrives.
                                __builder2.AddComponentParameter(103, "OnKeyboardRequested", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUITextConfiguration(U.Title))));
                                // Bound through TitleText, so each keystroke saves.
                                __builder2.AddComponentParameter(104, "Text", TitleText);
                                // Writes go through the TitleText setter. Since U.Title is not
                                // null in this branch, TitleConfig resolves to it, and the
                                // override's French text changes.
                                __builder2.AddComponentParameter(105, "TextChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => TitleText = __value, TitleText));
                                // Closes the title editor.
                                __builder2.CloseComponent();
                                __builder2.AddMarkupContent(106, "\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(107);
                                __builder2.AddComponentParameter(108, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(109, "Color", MudBlazor.Color.Error);
                                __builder2.AddComponentParameter(110, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(111, "Style", "margin-top:8px;");
                                // Clearing makes TitleConfig fall back to G.Title. If G has none,
                                // the preview shows no title.
                                __builder2.AddComponentParameter(112, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.Title = null; Save(); })));
                                __builder2.AddAttribute(113, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    // Button label.
                                    __builder3.AddContent(114, "Supprimer la surcharge");
                                }));
                                __builder2.CloseComponent();
                            }
                        }
                        __builder2.CloseElement();
                    }));
                    // Closes the title section.
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(115, "\r\n\r\n            ");
                    // Product button section. Its body holds two independent overrides, the button
                    // and the price text.
                    __builder.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskOptsSection>(116);
                    __builder.AddComponentParameter(117, "Title", "Bouton produit");
                    __builder.AddComponentParameter(118, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                    // Expanded state of the product button section.
                    __builder.AddComponentParameter(119, "Expanded", s2);
                    // Writes toggles back into s2.
                    __builder.AddComponentParameter(120, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s2 = __value, s2));
                    __builder.AddAttribute(121, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
                    {
                        __builder2.OpenElement(122, "div");
                        __builder2.AddAttribute(123, "class", "opts-sec-body");
                        // The larger gap separates the button subsection from the price
                        // subsection.
                        __builder2.AddAttribute(124, "style", "gap:14px;");
                        {
                            // Checks only the button override; the price override below is tested
                            // on its own.
                            if (U?.ProductItemButton is null)
                            {
                                // Unlike the single-setting sections, this note names the setting,
                                // because the section holds two overrides.
                                __builder2.AddMarkupContent(125, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Bouton produit : hérite de la config globale UpSell</p>\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(126);
                                __builder2.AddComponentParameter(127, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(128, "Color", MudBlazor.Color.Primary);
                                __builder2.AddComponentParameter(129, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(130, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() =>
                                {
                                    // When G has no product button, nothing is created and no save
                                    // happens.
                                    if (U is not null && G?.ProductItemButton is not null)
                                    {
                                        // Seeds the button override from the global one through
                                        // DeepCopy.
                                        U.ProductItemButton = DeepCopy(G.ProductItemButton);
                                        Save();
                                    }
                                })));
                                __builder2.AddAttribute(131, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    __builder3.AddContent(132, "Surcharger");
                                }));
                                __builder2.CloseComponent();
                            }
                            else
                            {
                                // Button editor bound to the override.
                                __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.UIButtonConfigEntryView>(133);
                                __builder2.AddComponentParameter(134, "ButtonConfig", U.ProductItemButton);
                                // Passed only here; the decline editor receives no such flag.
                                __builder2.AddComponentParameter(135, "IsProductButton", true);
                                // Fixed bundled sample image shown by the editor's own preview,
                                // not taken from the config.
                                __builder2.AddComponentParameter(136, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
                                // The border, image and text dialogs each get a sub-object of the
                                // override, read at click time. The ?. yields null if the override
                                // was cleared in between, and that null is passed to Model.
                                __builder2.AddComponentParameter(137, "OnConfigureBorder", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUIBorderConfiguration(U.ProductItemButton?.Border))));
                                // Image sub-object of the override, read with the same click-time
                                // rule.
                                __builder2.AddComponentParameter(138, "OnConfigureImage", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUIImageConfiguration(U.ProductItemButton?.Image))));
                                // Text sub-object of the override, read with the same click-time
                                // rule.
                                __builder2.AddComponentParameter(139, "OnConfigureText", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUITextConfiguration(U.ProductItemButton?.Text))));
                                __builder2.CloseComponent();
                                __builder2.AddMarkupContent(140, "\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(141);
                                __builder2.AddComponentParameter(142, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(143, "Color", MudBlazor.Color.Error);
                                __builder2.AddComponentParameter(144, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(145, "Style", "margin-top:8px;");
                                // Clears only the button override; the price override keeps its
                                // value.
                                __builder2.AddComponentParameter(146, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.ProductItemButton = null; Save(); })));
                                __builder2.AddAttribute(147, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    // Button label.
                                    __builder3.AddContent(148, "Supprimer la surcharge");
                                }));
                                __builder2.CloseComponent();
                            }
                            // The price text is an override independent of the product button.
                            // Either can be set or cleared without the other.
                            if (U?.ProductItemPriceText is null)
                            {
                                // Inherit note for the price. Its top margin separates it from the
                                // button subsection above.
                                __builder2.AddMarkupContent(149, "<p style=\"font-size:12px;color:#6B7280;margin:8px 0 8px;\">Prix produit : hérite de la config globale UpSell</p>\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(150);
                                __builder2.AddComponentParameter(151, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(152, "Color", MudBlazor.Color.Primary);
                                __builder2.AddComponentParameter(153, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(154, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() =>
                                {
                                    // When G has no price text, nothing is created.
                                    if (U is not null && G?.ProductItemPriceText is not null)
                                    {
                                        // Seeds the price override from the global price text
                                        // through DeepCopy.
                                        U.ProductItemPriceText = DeepCopy(G.ProductItemPriceText);
                                        Save();
                                    }
                                })));
                                __builder2.AddAttribute(155, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    // The label names the price so it is not confused with the
                                    // button's own create button.
                                    __builder3.AddContent(156, "Surcharger le prix");
                                }));
                                __builder2.CloseComponent();
                            }
                            else
                            {
                                // Editor entry for the price text override.
                                __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.UITextConfigEntryView>(157);
                                // The price editor is read-only here: "Text" is only a label
                                // value, and styling goes through the text configuration dialog.
                                __builder2.AddComponentParameter(158, "Text", "Prix du produit");
                                // Label shown above the read-only entry.
                                __builder2.AddComponentParameter(159, "LabelText", "Texte prix produit");
                                // Read-only, so typing is disabled and the entry only opens the
                                // dialog.
                                __builder2.AddComponentParameter(160, "IsReadOnly", true);
                                // Opens the text configuration dialog on U.ProductItemPriceText,
                                // which is read at click time.
                                __builder2.AddComponentParameter(161, "OnKeyboardRequested", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUITextConfiguration(U.ProductItemPriceText))));
                                __builder2.CloseComponent();
                                __builder2.AddMarkupContent(162, "\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(163);
                                __builder2.AddComponentParameter(164, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(165, "Color", MudBlazor.Color.Error);
                                __builder2.AddComponentParameter(166, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(167, "Style", "margin-top:8px;");
                                // Clearing sends the price back to G's value, and if G has none,
                                // TextStyle gets null.
                                __builder2.AddComponentParameter(168, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.ProductItemPriceText = null; Save(); })));
                                __builder2.AddAttribute(169, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    // Button label.
                                    __builder3.AddContent(170, "Supprimer la surcharge prix");
                                }));
                                __builder2.CloseComponent();
                            }
                        }
                        // Closes the product section body.
                        __builder2.CloseElement();
                    }));
                    // Closes the product button section.
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(171, "\r\n\r\n            ");
                    // Section for DeclineButton, shown under the heading "Bouton Continuer", with
                    // its expanded state in s3.
                    __builder.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskOptsSection>(172);
                    __builder.AddComponentParameter(173, "Title", "Bouton Continuer");
                    // Same icon string as the product button section.
                    __builder.AddComponentParameter(174, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                    // Expanded state of the decline section.
                    __builder.AddComponentParameter(175, "Expanded", s3);
                    // Writes toggles back into s3.
                    __builder.AddComponentParameter(176, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s3 = __value, s3));
                    __builder.AddAttribute(177, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
                    {
                        __builder2.OpenElement(178, "div");
                        __builder2.AddAttribute(179, "class", "opts-sec-body");
                        {
                            // Null U or null U.DeclineButton leads to the inherit state.
                            if (U?.DeclineButton is null)
                            {
                                __builder2.AddMarkupContent(180, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(181);
                                __builder2.AddComponentParameter(182, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(183, "Color", MudBlazor.Color.Primary);
                                __builder2.AddComponentParameter(184, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(185, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() =>
                                {
                                    // When G has no decline button, nothing is created.
                                    if (U is not null && G?.DeclineButton is not null)
                                    {
                                        // Seeds the decline override from the global decline
                                        // button through DeepCopy.
                                        U.DeclineButton = DeepCopy(G.DeclineButton);
                                        Save();
                                    }
                                })));
                                __builder2.AddAttribute(186, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    __builder3.AddContent(187, "Surcharger");
                                }));
                                __builder2.CloseComponent();
                            }
                            else
                            {
                                // This editor gets no product flag, image dialog or preview image,
                                // so only the border and text dialogs can be opened.
                                __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.UIButtonConfigEntryView>(188);
                                // Binds the decline override object to the editor.
                                __builder2.AddComponentParameter(189, "ButtonConfig", U.DeclineButton);
                                // Border sub-object of the decline override, read at click time.
                                __builder2.AddComponentParameter(190, "OnConfigureBorder", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUIBorderConfiguration(U.DeclineButton?.Border))));
                                // Text sub-object of the decline override, read at click time.
                                __builder2.AddComponentParameter(191, "OnConfigureText", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(() => Model.OpenUITextConfiguration(U.DeclineButton?.Text))));
                                __builder2.CloseComponent();
                                __builder2.AddMarkupContent(192, "\r\n                        ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(193);
                                __builder2.AddComponentParameter(194, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(195, "Color", MudBlazor.Color.Error);
                                __builder2.AddComponentParameter(196, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(197, "Style", "margin-top:8px;");
                                // Clearing sends the preview's decline button back to G's value.
                                __builder2.AddComponentParameter(198, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.DeclineButton = null; Save(); })));
                                __builder2.AddAttribute(199, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    // Button label.
                                    __builder3.AddContent(200, "Supprimer la surcharge");
                                }));
                                __builder2.CloseComponent();
                            }
                        }
                        __builder2.CloseElement();
                    }));
                    // Closes the decline section.
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(201, "\r\n\r\n            ");
                    // Layout section. It holds two numeric overrides, each with a slider and a
                    // clear button, instead of the create-or-edit pair.
                    __builder.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskOptsSection>(202);
                    __builder.AddComponentParameter(203, "Title", "Disposition");
                    __builder.AddComponentParameter(204, "Icon", "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>");
                    // Expanded state of the layout section.
                    __builder.AddComponentParameter(205, "Expanded", s4);
                    // Writes toggles back into s4.
                    __builder.AddComponentParameter(206, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s4 = __value, s4));
                    __builder.AddAttribute(207, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
                    {
                        __builder2.OpenElement(208, "div");
                        __builder2.AddAttribute(209, "class", "opts-sec-body");
                        // Stacks the two edit rows vertically.
                        __builder2.AddAttribute(210, "style", "display:flex;flex-direction:column;gap:10px;");
                        {
                            // Row for the column count.
                            __builder2.OpenElement(211, "div");
                            __builder2.AddAttribute(212, "class", "edit-row");
                            {
                                // Static row label.
                                __builder2.AddMarkupContent(213, "<div class=\"edit-label\">Colonnes </div>");
                                __builder2.OpenElement(214, "div");
                                __builder2.AddAttribute(215, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                                {
                                    // Column slider.
                                    __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskSlider>(216);
                                    // These bounds match the 1..5 clamp the preview applies, so
                                    // any value set here is drawn as stored.
                                    __builder2.AddComponentParameter(217, "Min", 1);
                                    __builder2.AddComponentParameter(218, "Max", 5);
                                    __builder2.AddComponentParameter(219, "Step", 1);
                                    // The slider shows the override when set, otherwise the
                                    // effective inherited value. Moving it always writes an
                                    // override.
                                    __builder2.AddComponentParameter(220, "Value", U?.ProductColumns ?? ProductColumnsValue);
                                    // Ignored when U is null, so nothing is saved and the slider
                                    // snaps back on the next render.
                                    __builder2.AddComponentParameter(221, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, (int v) => { if (U is not null) { U.ProductColumns = v; Save(); } }));
                                    // Colour parameter of the slider only; it has no effect on the
                                    // stored value.
                                    __builder2.AddComponentParameter(222, "Color", MudBlazor.Color.Primary);
                                    __builder2.CloseComponent();
                                    // Unit label to the right of the slider.
                                    __builder2.OpenElement(223, "span");
                                    __builder2.AddAttribute(224, "class", "inp-unit");
                                    __builder2.AddAttribute(225, "style", "font-weight:600; min-width:40px; text-align:right;");
                                    {
                                        // Shows the raw effective value, not the clamped count. An
                                        // inherited 8 reads "8 col" while the preview draws 5
                                        // tiles.
                                        __builder2.AddContent(226, U?.ProductColumns ?? ProductColumnsValue);
                                        __builder2.AddContent(227, " col");
                                    }
                                    __builder2.CloseElement();
                                    // The clear button appears only while an override exists.
                                    // Clearing it returns to the global, then general, then 3
                                    // chain.
                                    if (U?.ProductColumns is not null)
                                    {
                                        // Clear button for the column override.
                                        __builder2.OpenComponent<MudBlazor.MudIconButton>(228);
                                        __builder2.AddComponentParameter(229, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                                        __builder2.AddComponentParameter(230, "Variant", MudBlazor.Variant.Outlined);
                                        __builder2.AddComponentParameter(231, "Color", MudBlazor.Color.Error);
                                        __builder2.AddComponentParameter(232, "Size", MudBlazor.Size.Medium);
                                        // Tooltip text, passed as a plain attribute.
                                        __builder2.AddComponentParameter(233, "title", "Vider (utiliser la valeur générale)");
                                        // Sets only the column override to null; the spacing keeps
                                        // its own override.
                                        __builder2.AddComponentParameter(234, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.ProductColumns = null; Save(); })));
                                        __builder2.CloseComponent();
                                    }
                                }
                                __builder2.CloseElement();
                            }
                            __builder2.CloseElement();
                            __builder2.AddMarkupContent(235, "\r\n                ");
                            // Row for the item spacing.
                            __builder2.OpenElement(236, "div");
                            __builder2.AddAttribute(237, "class", "edit-row");
                            {
                                // Static row label.
                                __builder2.AddMarkupContent(238, "<div class=\"edit-label\">Espacement</div>");
                                __builder2.OpenElement(239, "div");
                                __builder2.AddAttribute(240, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                                {
                                    // Spacing slider.
                                    __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskSlider>(241);
                                    // Spacing is edited in config pixels (0..100). The preview
                                    // converts it with the scale factor computed above.
                                    __builder2.AddComponentParameter(242, "Min", 0);
                                    // At base 900, the maximum of 100 gives a gap of 100 × 0.1067
                                    // ≈ 10.7cqw in the preview.
                                    __builder2.AddComponentParameter(243, "Max", 100);
                                    __builder2.AddComponentParameter(244, "Step", 1);
                                    // Shows the override when it is set. Otherwise it shows the
                                    // inherited value, for example 10 when neither U nor G has a
                                    // spacing.
                                    __builder2.AddComponentParameter(245, "Value", U?.ItemSpacing ?? ItemSpacingValue);
                                    // Ignored when U is null, like the column slider, so nothing
                                    // is saved.
                                    __builder2.AddComponentParameter(246, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, (int v) => { if (U is not null) { U.ItemSpacing = v; Save(); } }));
                                    __builder2.AddComponentParameter(247, "Color", MudBlazor.Color.Primary);
                                    __builder2.CloseComponent();
                                    __builder2.OpenElement(248, "span");
                                    __builder2.AddAttribute(249, "class", "inp-unit");
                                    __builder2.AddAttribute(250, "style", "font-weight:600; min-width:40px; text-align:right;");
                                    {
                                        // The label shows config pixels, not the scaled cqw gap
                                        // used in the preview.
                                        __builder2.AddContent(251, U?.ItemSpacing ?? ItemSpacingValue);
                                        __builder2.AddContent(252, " px");
                                    }
                                    __builder2.CloseElement();
                                    // Clearing the spacing returns to the global value, then 10.
                                    if (U?.ItemSpacing is not null)
                                    {
                                        // Clear button, shown only while a spacing override
                                        // exists.
                                        __builder2.OpenComponent<MudBlazor.MudIconButton>(253);
                                        __builder2.AddComponentParameter(254, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                                        __builder2.AddComponentParameter(255, "Variant", MudBlazor.Variant.Outlined);
                                        __builder2.AddComponentParameter(256, "Color", MudBlazor.Color.Error);
                                        __builder2.AddComponentParameter(257, "Size", MudBlazor.Size.Medium);
                                        // This tooltip names the global upsell, while the column
                                        // one names the general value, in line with their
                                        // different fallback chains.
                                        __builder2.AddComponentParameter(258, "title", "Vider (hériter de Global UpSell)");
                                        // Sets only the spacing override to null and saves.
                                        __builder2.AddComponentParameter(259, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.ItemSpacing = null; Save(); })));
                                        __builder2.CloseComponent();
                                    }
                                }
                                __builder2.CloseElement();
                            }
                            __builder2.CloseElement();
                        }
                        __builder2.CloseElement();
                    }));
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(260, "\r\n\r\n    ");
                    // Info button section, with its expanded state in s5.
                    __builder.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.KioskOptsSection>(261);
                    __builder.AddComponentParameter(262, "Title", "Surcharge Bouton Info (Optionnel)");
                    __builder.AddComponentParameter(263, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                    // Expanded state of the info button section.
                    __builder.AddComponentParameter(264, "Expanded", s5);
                    // Writes toggles back into s5.
                    __builder.AddComponentParameter(265, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => s5 = __value, s5));
                    __builder.AddAttribute(266, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
                    {
                        __builder2.OpenElement(267, "div");
                        __builder2.AddAttribute(268, "class", "opts-sec-body");
                        {
                            // This section is empty when U is null: neither the create button nor
                            // the editor is shown.
                            if (U is not null && U.OverrideInfoButton is null)
                            {
                                // Create button, shown with no inherit note, unlike the other
                                // sections.
                                __builder2.OpenComponent<MudBlazor.MudButton>(269);
                                __builder2.AddComponentParameter(270, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(271, "Color", MudBlazor.Color.Primary);
                                __builder2.AddComponentParameter(272, "Size", MudBlazor.Size.Small);
                                // Worked case: if G.OverrideInfoButton exists but its Color is
                                // null, InfoButtonConfig is that object, so Color falls through to
                                // the general info button's colour. If neither has a colour, Color
                                // stays null while Size becomes 80 and Glyph gets the fixed
                                // default.
                                __builder2.AddComponentParameter(273, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() =>
                                {
                                    // U is read again at click time and may be null by then, so
                                    // the handler stops without creating anything.
                                    if (U is null) return;
                                    // Because U.OverrideInfoButton is null here, InfoButtonConfig
                                    // already resolves to the global or general value. The new
                                    // override copies those fields one by one, not the whole
                                    // object.
                                    U.OverrideInfoButton = new UIImageButtonConfig
                                    {
                                        Role = Brimera.Objects.UIConfig.UITextRole.Free,
                                        Color = InfoButtonConfig?.Color ?? ConfigService.AppearanceConfig?.General?.InfoButton?.Color,
                                        Size = InfoButtonConfig?.Size ?? ConfigService.AppearanceConfig?.General?.InfoButton?.Size ?? 80,
                                        Glyph = InfoButtonConfig?.Glyph ?? ConfigService.AppearanceConfig?.General?.InfoButton?.Glyph ?? "\ue88e"
                                    };
                                    // Saves after the new object is in place, so the next render
                                    // shows the editor branch instead of the create button.
                                    Save();
                                })));
                                __builder2.AddAttribute(274, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    // Button label.
                                    __builder3.AddContent(275, "Surcharger le bouton Info");
                                }));
                                __builder2.CloseComponent();
                            }
                            else if (U is not null)
                            {
                                // Image button editor for the info override.
                                __builder2.OpenComponent<Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig.UIImageButtonConfigEntryView>(276);
                                // Binds the override object itself, so the editor's changes go to
                                // U.OverrideInfoButton.
                                __builder2.AddComponentParameter(277, "ImageButtonConfig", U.OverrideInfoButton);
                                // The image button editor reports its own changes, and each one is
                                // saved.
                                __builder2.AddComponentParameter(278, "OnChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new Action(Save)));
                                // OnChanged is wired directly to Save, with no other handling.
                                __builder2.CloseComponent();
                                __builder2.AddMarkupContent(279, "\r\n                ");
                                __builder2.OpenComponent<MudBlazor.MudButton>(280);
                                __builder2.AddComponentParameter(281, "Variant", MudBlazor.Variant.Outlined);
                                __builder2.AddComponentParameter(282, "Color", MudBlazor.Color.Error);
                                __builder2.AddComponentParameter(283, "Size", MudBlazor.Size.Small);
                                __builder2.AddComponentParameter(284, "Style", "margin-top:8px;");
                                // Clearing the override returns the badge to the global upsell,
                                // then general, info button.
                                __builder2.AddComponentParameter(285, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => { U.OverrideInfoButton = null; Save(); })));
                                // Label of the remove button.
                                __builder2.AddAttribute(286, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                                {
                                    __builder3.AddContent(287, "Supprimer la surcharge");
                                }));
                                __builder2.CloseComponent();
                            }
                        }
                        __builder2.CloseElement();
                    }));
                    // Closes the info button section, the last section in the panel.
                    __builder.CloseComponent();
                }
                // Closes the options body.
                __builder.CloseElement();
            }
            // Closes the options column.
            __builder.CloseElement();
        }
        // Closes the root two-column container.
        __builder.CloseElement();
    }
}
