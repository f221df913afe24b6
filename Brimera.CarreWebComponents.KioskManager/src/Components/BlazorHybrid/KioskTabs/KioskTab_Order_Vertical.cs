/*
 * Builds one kiosk-manager settings tab for the vertical order page. The left column is a scaled
 * mock-up drawn from ConfigService.AppearanceConfig, and the right column shows either a list of
 * sections or the detailed options of one zone. The render method first gathers colours, sizes and
 * flags from the Order and General configs into locals, then emits the preview grid, then the
 * option panels chosen by subPanel. Clicks in either column pass a zone key to OpenSubPanel, and
 * that key drives the highlight, the dimming, the header title and the drill-in sections. Edits
 * write into the Order object and call Save, and the next render redraws the preview from the
 * changed values.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Globalization;
using System.Text;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// This settings tab draws a scaled live preview of the vertical order page next to its options.
/// Clicking a preview zone or a zone button opens that zone's detailed settings.
/// </summary>
public class KioskTab_Order_Vertical : KioskTabBase
{
    // ---------- Sous-sections accordéon (persistantes pendant la session) ----------
    protected bool s0 = true;
    /// <summary>
    /// These flags, starting with s0 above, hold the expanded state of the accordion sections. Each
    /// is passed to a KioskOptsSection as Expanded, and its ExpandedChanged writes the new state
    /// back. Sections share flags across views: s0 drives the overview's product grid section and
    /// the panel shape section of every zone, and s1 drives the overview's side menu section and
    /// the second section of each zone. Folding one section therefore folds its partners too. All
    /// flags start expanded, and as plain fields they last as long as this component instance.
    /// </summary>
    protected bool s1 = true;
    /// <summary>
    /// s2 is shared by the overview's animation section, the product button section of the centre
    /// zone and the cancel button section of the bottom zone.
    /// </summary>
    protected bool s2 = true;
    /// <summary>
    /// s3 is shared by the overview's per-zone settings list, the info button override section of
    /// the centre zone and the total and quantity section of the bottom zone.
    /// </summary>
    protected bool s3 = true;
    /// <summary>
    /// s4 is read only by the animation section of the bottom zone.
    /// </summary>
    protected bool s4 = true;
    protected bool s5 = true;
    /// <summary>
    /// s6 is bound only to the unavailable product section of the centre zone, so its state does
    /// not follow any other section.
    /// </summary>
    protected bool s6 = true;

    /// <summary>
    /// Order is re-read from ConfigService on every access, so it always reflects whichever
    /// appearance config is loaded at that moment. It is null when AppearanceConfig or its Order is
    /// missing. The uses below go through ?. or a null check, so the preview still renders, using
    /// its built-in defaults, when there is no order config.
    /// </summary>
    protected KioskOrderConfig? Order => ConfigService.AppearanceConfig?.Order;

    protected string EmptyCartText
    {
        // The getter reads only the French text. A missing order, EmptyCart or TextFR gives an
        // empty string rather than null, so a bound input never receives null.
        get => Order?.EmptyCart?.TextFR ?? string.Empty;
        set
        {
            // Only an existing EmptyCart text is edited, and only its French text. If it is
            // missing, the assignment is dropped and nothing is saved.
            var t = Order?.EmptyCart;
            if (t is null) return;
            t.TextFR = value;
            // Save runs after every accepted assignment, even when the new text equals the old
            // one.
            Save();
        }
    }

    // ---------- Drill-in : titre de zone dans l'en-tête du panneau options ----------
    protected string ZoneTitle => subPanel switch
    {
        "TopPanel" => "Bandeau haut",
        "FilterPanel" => "Panneau filtre & fidélité",
        "SideMenuPanel" => "Catégories (panneau gauche)",
        "CenterPanel" => "Zone produits (centre)",
        "BottomPanel" => "Panier & pied (bas)",
        _ => ""
    };

    // ---------- Largeur panneau latéral (presets + clic direct) ----------
    protected int SideMenuWidthPct
    {
        // When no width is stored, the value falls back to WidthPercentOrDefault, and then to 28
        // if the panel itself is missing. The result is rounded to the nearest whole percent.
        get => (int)Math.Round(Order?.SideMenuPanel?.WidthPercentOrDefault ?? 28);
        // Values reach this setter from the plus and minus buttons, the four preset buttons and
        // the number dialog, so all of them share the clamp and the save below.
        set
        {
            if (Order?.SideMenuPanel is null) return;
            // Values are held to 0–90. Without a SideMenuPanel, the setter does nothing and does
            // not save, so the displayed 28 cannot be changed.
            Order.SideMenuPanel.WidthPercent = Math.Clamp(value, 0, 90);
            // Save runs only after a panel exists and the clamped value has been stored. A value
            // already at a limit, such as 90 followed by another increment, is written and saved
            // again without changing.
            Save();
        }
    }

    /// <summary>
    /// This reads the rounded getter, adds one and goes back through the clamping setter. For
    /// example, a stored value of 27.6 reads as 28 and becomes 29.
    /// </summary>
    protected void IncrementSideMenuWidthPct() => SideMenuWidthPct++;
    /// <summary>
    /// This mirrors the increment: the rounded value minus one goes back through the setter. At 0
    /// it gives -1, which the clamp returns to 0, and Save still runs.
    /// </summary>
    protected void DecrementSideMenuWidthPct() => SideMenuWidthPct--;
    /// <summary>
    /// Presets and direct entry also pass through the setter, so the same clamp and save apply.
    /// </summary>
    protected void SetSideMenuWidth(int pct) => SideMenuWidthPct = pct;

    /// <summary>Applique un preset de décoration (couleur accent + bordures) sur le bouton Produit.</summary>
    protected void ApplyProductButtonPreset(string preset)
    {
        // Nothing happens if the button config is missing. The palette may be null and is passed
        // on as it is.
        if (Order?.ProductItemButton is null) return;
        var palette = ConfigService.AppearanceConfig?.Palette;
        // The product button passes false and the category button passes true as the last
        // argument. Keep them distinct when adding presets.
        KioskButtonPresetHelper.ApplyItemPreset(Order.ProductItemButton, preset, palette, false);
        // Save runs only on the path where the button exists. The preset name is passed through
        // unchanged, and the chips in the centre zone offer ModernWhite, KioskBorder, PrimaryColor
        // and FullBleed.
        Save();
    }

    /// <summary>Applique un preset de décoration sur le bouton Catégorie (page produits).</summary>
    protected void ApplyCategoryButtonPreset(string preset)
    {
        // Category buttons here are the ProductPageButton config, the same object that the
        // preview's category tiles and the category drill-in editor read from.
        if (Order?.ProductPageButton is null) return;
        var palette = ConfigService.AppearanceConfig?.Palette;
        // The same presets as the product button, applied with the flag set to true.
        KioskButtonPresetHelper.ApplyItemPreset(Order.ProductPageButton, preset, palette, true);
        Save();
    }

    /// <summary>
    /// The dialog starts from the current rounded width, with bounds 0 to 90, a step of 1 and no
    /// decimals, which matches the range of the setter's clamp. The width changes only inside the
    /// callback, so code placed after this call still sees the old value.
    /// </summary>
    protected void SelectSideMenuWidthPct()
    {
        // Cancelling or returning null leaves the width as it was. A confirmed value is truncated
        // to an int before the clamp.
        DialogService.ShowNumberDialog(
            title: "Largeur du panneau",
            message: null,
            value: SideMenuWidthPct,
            min: 0, max: 90, step: 1, decimals: 0,
            isRange: false,
            unit: "%",
            callback: (ok, val) => { if (ok == true && val != null) SideMenuWidthPct = (int)val.Value; });
    }

    /// <summary>
    /// The injected currency formats the fixed sample prices in the preview tiles, the total badge
    /// and the total badge editor, so they follow the establishment's currency format.
    /// </summary>
    [Inject]
    private EstablishmentCurrency StoreCurrency { get; set; } = default!;

    /// <summary>
    /// The whole tab is built in one pass: values derived from the config come first, then the
    /// preview column, then the options column, then a style block. Each builder call carries a
    /// fixed sequence number, which Blazor uses to match frames between renders. These numbers must
    /// stay constant per call site and unique within the method, and inside loops the same number
    /// repeats for every iteration.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Gpal is the General section of the appearance config. Global colours, the banner, the
        // wallpaper, the PMR, CGV and info buttons and the column fallback come from it, while
        // zone shapes and item buttons come from Order.
        var Gpal = ConfigService.AppearanceConfig?.General;
        // The palette background becomes the grid background. When it is null, the style reads
        // "background:;", which the browser discards as invalid, so the grid paints no colour and
        // the wallpaper behind it shows through.
        var gpBg = Gpal?.Palette?.Background;

        // The column count comes first from the order override, then from the general setting,
        // then from 3, and is always held to the range 1 to 5. This keeps repeat() in the grid
        // valid even if a stored value is out of range.
        var gnCount = Math.Clamp(Order?.ProductColumns ?? Gpal?.ProductColumns ?? 3, 1, 5);

        // The URL is resolved only for a non-empty source. Null means no image element is emitted
        // and the text placeholder is shown instead.
        var topImgUrl = !string.IsNullOrEmpty(Gpal?.Banner?.ActualSource) ? ConfigService.ResolveImageUrl(Gpal!.Banner!.ActualSource!) : null;
        // The configured banner height is used only to size the preview banner through gtPad
        // below. A value of 120 is assumed when the banner or its height is missing.
        var topImgH = Gpal?.Banner?.Height ?? 120;
        // Fond du bandeau : couleur dédiée du Banner si définie, sinon Surface de la palette.
        var gnTopBg = Gpal?.Banner?.BackColor ?? Gpal?.Palette?.Surface;
        // The ! operators rest on the IsNullOrEmpty check just before them, which has already
        // shown that WallPaper and its source exist. An empty source yields null and no wallpaper
        // element.
        var gfImgUrl = !string.IsNullOrEmpty(Gpal?.WallPaper?.ActualSource) ? ConfigService.ResolveImageUrl(Gpal!.WallPaper!.ActualSource!) : null;
        // These locals feed the category tile loop. Any of them may be null, and a null colour or
        // radius is interpolated as an empty value, which leaves that CSS rule without effect.
        var gcatBg = Order?.ProductPageButton?.Border?.BackColor;
        var gcatR = Order?.ProductPageButton?.Border?.CornerRadius;
        var gcatBorderCol = Order?.ProductPageButton?.Border?.BorderColor;
        // A missing border width becomes 0, which the tile style treats as no border at all, so
        // BorderColor is ignored in that case.
        var gcatBw = Order?.ProductPageButton?.Border?.BorderWidth ?? 0;
        var gcatText = Order?.ProductPageButton?.Text;
        // A missing image config or height is treated as showing an image, because null becomes 1.
        // Only an explicit height of 0 or less hides the placeholder image.
        var gcatHasImg = (Order?.ProductPageButton?.Image?.Height ?? 1) > 0;
        // The product tile locals mirror the category ones, but they are read from
        // ProductItemButton and used by the centre grid loop.
        var gprodBg = Order?.ProductItemButton?.Border?.BackColor;
        var gprodText = Order?.ProductItemButton?.Text;
        var gprodR = Order?.ProductItemButton?.Border?.CornerRadius;
        var gprodBorderCol = Order?.ProductItemButton?.Border?.BorderColor;
        // As with categories, a width of 0 or less emits no border rule for the product tiles.
        var gprodBw = Order?.ProductItemButton?.Border?.BorderWidth ?? 0;
        // The price text config styles the sample price on each tile. The centre zone's product
        // button editor receives the same object as PriceTextConfig.
        var gpriceText = Order?.PriceText;
        // Same rule as the category button: only a stored height of 0 or less removes the product
        // image.
        var gprodHasImg = (Order?.ProductItemButton?.Image?.Height ?? 1) > 0;
        // The cart button in the footer takes its background, label and text colour from these.
        // Only the French label is shown in the preview.
        var gcartBg = Order?.ShowCartButton?.Border?.BackColor;
        var gcartLabel = Order?.ShowCartButton?.Text?.TextFR;
        var gcartFg = Order?.ShowCartButton?.Text?.ForeColor;
        // The gspace locals are read from GiveUpButton and style the cancel button under the cart
        // button. Its label is also the French text only.
        var gspaceBg = Order?.GiveUpButton?.Border?.BackColor;
        var gspaceLabel = Order?.GiveUpButton?.Text?.TextFR;
        var gspaceFg = Order?.GiveUpButton?.Text?.ForeColor;

        // The banner height in the preview is 1.3% of the configured image height, truncated and
        // then held between 5 and 25 cqw. For example, the default of 120 gives 1.56, which
        // truncates to 1 and is raised to 5cqw. The upper bound of 25 is only reached from a
        // height of about 1924.
        var gtPad = Math.Max(5, Math.Min(25, (int)(topImgH * 0.013)));

        // Bouton info : priorité à l'override section produits, sinon global
        var effectiveInfoBtn = Order?.OverrideInfoButton ?? Gpal?.InfoButton;
        // The info icon colour comes first from the effective button, then from the palette's
        // OnPrimary colour, then from white.
        var ibc = effectiveInfoBtn?.Color ?? Gpal?.Palette?.OnPrimary ?? "#FFFFFF";
        // Design sizes are given in pixels for a 1080-wide screen and turned into cqw by
        // multiplying by 100/1080. For example, the default size of 80 gives 80*100/1080 = 7.4cqw.
        var ibCss = string.Format(CultureInfo.InvariantCulture, "{0:F1}cqw", (effectiveInfoBtn?.Size ?? 80) * 100.0 / 1080);
        // The fallback is an empty string rather than a default icon, so when no info button is
        // configured at either level, the tiles get no icon.
        var ibGlyph = effectiveInfoBtn?.Glyph ?? "";
        // Only the first comma-separated part of the margin is used. A null, empty or non-numeric
        // margin falls back to 4. For example, "12,0,0,0" gives 12, which becomes 12*100/1080 =
        // 1.1cqw.
        var ibMx = int.TryParse(effectiveInfoBtn?.Margin?.Split(',')[0].Trim(), out var mxP) ? mxP : 4;
        // The fallback margin of 4 gives 4*100/1080 = 0.37, which is written as 0.4cqw with one
        // decimal. The value is applied as padding around the info glyph, not as a CSS margin.
        var ibMCss = string.Format(CultureInfo.InvariantCulture, "{0:F1}cqw", ibMx * 100.0 / 1080);
        // The invariant culture keeps the decimal separator a dot under a French UI culture, since
        // a comma would make the CSS value invalid. For example, the default spacing of 10 gives
        // 0.93cqw.
        var spCss = $"{((Order?.ItemSpacing ?? 10) * 100.0 / 1080).ToString("0.##", CultureInfo.InvariantCulture)}cqw";

        // Accessibility defaults to off, so without a General config the PMR button is left out of
        // the preview.
        var isPmr = Gpal?.IsAccessibilityEnabled ?? false;
        // pmrSz holds the PMR button config. Only its back colour is read through it, while the
        // other PMR values below re-read Gpal?.PMRButton directly.
        var pmrSz = Gpal?.PMRButton;
        var pmrBg = pmrSz?.Border?.BackColor;
        // The PMR image follows the banner rule: a URL is resolved only for a non-empty source,
        // and otherwise null selects the inline SVG glyph further down.
        var pmrUrl = !string.IsNullOrEmpty(Gpal?.PMRButton?.Image?.ActualSource) ? ConfigService.ResolveImageUrl(Gpal!.PMRButton!.Image!.ActualSource!) : null;
        // The stroke text is placed straight before the next declaration, both here and inside
        // BorderCss, so it is expected to be empty or to end with its own semicolon.
        var pmrBorder = CqwStroke(Gpal?.PMRButton?.Border);
        // The PMR button defaults to 54×54 design pixels, which is 5.0cqw per side.
        var pmrW = string.Format(CultureInfo.InvariantCulture, "{0:F1}cqw", (Gpal?.PMRButton?.Border?.Width ?? 54) * 100.0 / 1080);
        // Width and height fall back separately, so a config with only a width still gets the 54
        // height. For example, a width of 108 and no height give 10.0cqw by 5.0cqw.
        var pmrH = string.Format(CultureInfo.InvariantCulture, "{0:F1}cqw", (Gpal?.PMRButton?.Border?.Height ?? 54) * 100.0 / 1080);
        // The corner radius goes through the same CqwRadius helper as the category and product
        // tiles, so all preview radii share one conversion.
        var pmrRCss = CqwRadius(Gpal?.PMRButton?.Border?.CornerRadius);
        // The glyph colour comes first from the PMR glyph setting, then from the palette's
        // OnBackground colour, then from a dark fallback.
        var pmrGlyphFg = Gpal?.PMRGlyph?.Color ?? Gpal?.Palette?.OnBackground ?? "#111111";
        // The preview reads the CGV button's colours and label from the General config only.
        // Unlike the info button, no order-level value is consulted here.
        var cgvBg = Gpal?.CGVButton?.Border?.BackColor;
        var cgvText = Gpal?.CGVButton?.Text?.TextFR;
        var cgvFg = Gpal?.CGVButton?.Text?.ForeColor;
        // The CGV stroke, size and radius are built with the same helpers and the same 54-pixel
        // defaults as the PMR button, so the two corner buttons match unless configured
        // differently.
        var cgvBorder = CqwStroke(Gpal?.CGVButton?.Border);
        // The CGV button uses the same 54-pixel default and the same pixel-to-cqw conversion as
        // the PMR button.
        var cgvW = string.Format(CultureInfo.InvariantCulture, "{0:F1}cqw", (Gpal?.CGVButton?.Border?.Width ?? 54) * 100.0 / 1080);
        var cgvH = string.Format(CultureInfo.InvariantCulture, "{0:F1}cqw", (Gpal?.CGVButton?.Border?.Height ?? 54) * 100.0 / 1080);
        // cgvRCss closes the set of values computed ahead of the markup. Everything after this
        // point only emits elements from these locals and the Order config.
        var cgvRCss = CqwRadius(Gpal?.CGVButton?.Border?.CornerRadius);

        // ── Zones actives (réactif aux changements d'onglet : le sous-menu change
        // subPanel pendant que l'aperçu reste monté) ─────────────────────────
        var _filterActive = ConfigService.AppConfig?.IsFilterActive ?? false;
        // Loyalty needs both the licence check and the configuration flag. A missing AppConfig
        // counts as inactive.
        var _loyaltyActive = ConfigService.IsLittleBillLicensed && (ConfigService.AppConfig?.IsLoyaltyActive ?? false);

        // These helpers read subPanel at render time, so opening a zone from the side menu
        // re-highlights the preview without remounting it.
        bool IsSel(string zone) => subPanel == zone;
        // The selected zone gets a 3px indigo ring plus a soft shadow through box-shadow. Because
        // box-shadow takes no layout space, highlighting never shifts the grid. Other zones get
        // "none".
        string Sel(string zone) => IsSel(zone) ? "0 0 0 3px rgba(99,102,241,0.85), 0 4px 12px rgba(99,102,241,0.25)" : "none";
        // With no zone open, every zone is fully opaque. Once a zone is open, the other zones fade
        // to 0.55 so the selected one stands out.
        string Dim(string zone) => subPanel == "" || IsSel(zone) ? "1" : "0.55";

        // The root holds two children: the preview column and the options column.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "tab-2col");
            __builder.OpenElement(2, "div");
            // The preview column wraps the scaled kiosk mock-up. Its nested wrappers carry only
            // class names, and all sizing inside them is expressed in cqw.
            __builder.AddAttribute(3, "class", "tab-preview-col");
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "kiosk-wrap");
                        __builder.OpenElement(6, "div");
                        __builder.AddAttribute(7, "class", "kiosk");
                        // container-type:inline-size makes every cqw value inside the preview
                        // relative to the width of this element. That is what lets the whole
                        // mock-up scale with the column it sits in.
                        __builder.AddAttribute(8, "style", "container-type:inline-size;position:relative;display:flex;flex-direction:column;");

                            // The wallpaper element is added only when a source is set, so the
                            // grid background shows through otherwise.
                            if (!string.IsNullOrEmpty(gfImgUrl))
                            {
                                // The kiosk element has position:relative, so this absolutely
                                // positioned wallpaper covers the whole mock-up, banner and footer
                                // included, and the grid paints over it.
                                __builder.OpenElement(9, "img");
                                __builder.AddAttribute(10, "src", gfImgUrl);
                                // The wallpaper lies at z-index 0 behind the grid, which sits at
                                // z-index 1. The fit mode comes from the configured stretch mode.
                                __builder.AddAttribute(11, "style", $"position:absolute;inset:0;width:100%;height:100%;object-fit:{ImgFit(Gpal?.WallPaper?.StretchMode)};z-index:0;");
                                // alt is added without a value, so the image carries an empty alt
                                // attribute and is treated as decorative.
                                __builder.AddAttribute(12, "alt");
                                __builder.CloseElement();
                            }

                            __builder.OpenElement(13, "div");
                            // The preview is a four-row grid (banner, filter, content, footer)
                            // with two columns. The first column takes the side menu width in
                            // percent and the second takes the rest. For example, the default of
                            // 28 renders as "28% 1fr".
                            __builder.AddAttribute(14, "style", $"position:relative;z-index:1;flex:1;display:grid;grid-template-rows:auto auto 1fr auto;grid-template-columns:{SideMenuWidthPct}% 1fr;background:{gpBg};min-height:0;");

                                // Clicking anywhere in the banner opens the TopPanel drill-in. The
                                // same key is used by the zone list, ZoneTitle and the drill-in
                                // branch, so all four spellings must match.
                                __builder.OpenElement(15, "div");
                                // The callback is created with this component as receiver, so
                                // Blazor re-renders the tab after OpenSubPanel runs. That
                                // re-render is what moves the highlight and switches the options
                                // column.
                                __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create(this, () => OpenSubPanel("TopPanel")));
                                // The banner background comes from gnTopBg, so the background rule
                                // that BorderCss emits for TopPanel is removed by exact text
                                // match. When TopPanel has no back colour, BorderCss emits no
                                // background rule and the replace changes nothing.
                                __builder.AddAttribute(17, "style", $"grid-row:1;grid-column:1/-1;background:{gnTopBg};cursor:pointer;position:relative;display:flex;align-items:center;justify-content:center;overflow:hidden;height:{gtPad}cqw;{BorderCss(Order?.TopPanel).Replace($"background:{Order?.TopPanel?.BackColor};", "")}box-shadow:{Sel("TopPanel")};opacity:{Dim("TopPanel")};transition:all .15s;");
                                // topImgUrl is null whenever the banner source is empty. A
                                // resolved URL that comes back empty also falls through to the
                                // text placeholder.
                                if (!string.IsNullOrEmpty(topImgUrl))
                                {
                                    __builder.OpenElement(18, "img");
                                    __builder.AddAttribute(19, "src", topImgUrl);
                                    // The banner image fills the banner box, and the fit mode
                                    // comes from the banner's stretch mode through ImgFit.
                                    // overflow:hidden on the banner crops anything that spills
                                    // out.
                                    __builder.AddAttribute(20, "style", $"position:absolute;inset:0;width:100%;height:100%;object-fit:{ImgFit(Gpal?.Banner?.StretchMode)};");
                                    __builder.AddAttribute(21, "alt");
                                    __builder.CloseElement();
                                }
                                else
                                {
                                    // This placeholder label is shown only when the banner has no
                                    // image, so the zone stays visible and clickable.
                                    __builder.AddMarkupContent(22, "<span style=\"font-size:1.8cqw;color:rgba(0,0,0,0.35);font-weight:600;letter-spacing:.05em;text-transform:uppercase;position:relative;\">Bandeau</span>");
                                }
                                // The banner closes here. It always sits in row 1 across both
                                // columns, whether or not an image is set.
                                __builder.CloseElement();

                                // The filter row is drawn only if filters or loyalty are active.
                                // Loyalty counts only when it is licensed as well as enabled (see
                                // _loyaltyActive).
                                if (_filterActive || _loyaltyActive)
                                {
                                    // The filter row sits only in column 2, to the right of the
                                    // category menu, because in this case the menu spans rows 2
                                    // and 3.
                                    __builder.OpenElement(23, "div");
                                    __builder.AddAttribute(24, "onclick", EventCallback.Factory.Create(this, () => OpenSubPanel("FilterPanel")));
                                    __builder.AddAttribute(25, "style", $"grid-row:2;grid-column:2;{BorderCss(Order?.FilterPanel)}cursor:pointer;padding:1cqw 1.5cqw;display:flex;flex-direction:row;align-items:center;gap:0.8cqw;box-shadow:{Sel("FilterPanel")};opacity:{Dim("FilterPanel")};transition:all .15s;");
                                    // With filters on, three sample chips are drawn: the first
                                    // filled with the primary colours as if selected, and the
                                    // other two outlined in OnSurface.
                                    if (_filterActive)
                                    {
                                        __builder.OpenElement(26, "span");
                                        __builder.AddAttribute(27, "style", $"padding:0.6cqw 1.4cqw;border-radius:99px;background:{Gpal?.Palette?.Primary};color:{Gpal?.Palette?.OnPrimary};font-size:1.1cqw;font-weight:700;");
                                        // The chip labels are fixed sample text. No real filter or
                                        // tag data is read.
                                        __builder.AddContent(28, "Aucun filtre");
                                        __builder.CloseElement();
                                        // These whitespace frames sit between flex items, and
                                        // whitespace-only text in a flex container is not
                                        // rendered, so they add no visible gap. The spacing comes
                                        // from gap:0.8cqw.
                                        __builder.AddMarkupContent(29, "\r\n                                ");
                                        __builder.OpenElement(30, "span");
                                        __builder.AddAttribute(31, "style", $"padding:0.6cqw 1.4cqw;border-radius:99px;background:transparent;box-shadow:inset 0 0 0 1px {Gpal?.Palette?.OnSurface};color:{Gpal?.Palette?.OnSurface};font-size:1.1cqw;");
                                        __builder.AddMarkupContent(32, "Allergènes");
                                        __builder.CloseElement();
                                        __builder.AddMarkupContent(33, "\r\n                                ");
                                        __builder.OpenElement(34, "span");
                                        __builder.AddAttribute(35, "style", $"padding:0.6cqw 1.4cqw;border-radius:99px;background:transparent;box-shadow:inset 0 0 0 1px {Gpal?.Palette?.OnSurface};color:{Gpal?.Palette?.OnSurface};font-size:1.1cqw;");
                                        __builder.AddContent(36, "Tags");
                                        __builder.CloseElement();
                                    }
                                    // The empty flex:1 span grows to push the points chip to the
                                    // right end of the row. Without the filter chips, it is the
                                    // only item before the chip, so the chip still ends up on the
                                    // right.
                                    if (_loyaltyActive)
                                    {
                                        __builder.AddMarkupContent(37, "<span style=\"flex:1;\"></span>\r\n                                ");
                                        __builder.OpenElement(38, "span");
                                        __builder.AddAttribute(39, "style", $"padding:0.6cqw 1.4cqw;border-radius:99px;background:{Gpal?.Palette?.Primary};color:{Gpal?.Palette?.OnPrimary};font-size:1.1cqw;font-weight:700;");
                                        // The points chip uses the same primary colours as the
                                        // selected filter chip.
                                        __builder.AddContent(40, "Mes points");
                                        __builder.CloseElement();
                                    }
                                    __builder.CloseElement();
                                }

                                // The category menu opens the SideMenuPanel drill-in. That key
                                // also selects the width controls and the category button editor
                                // in the options column.
                                __builder.OpenElement(41, "div");
                                __builder.AddAttribute(42, "onclick", EventCallback.Factory.Create(this, () => OpenSubPanel("SideMenuPanel")));
                                // When the filter row exists, the category menu spans rows 2 and 3
                                // so column 1 has no gap under the banner. Otherwise it occupies
                                // only row 3, and the empty auto-height row 2 collapses.
                                __builder.AddAttribute(43, "style", $"grid-row:{(_filterActive||_loyaltyActive? "2/span 2":"3")};grid-column:1;{BorderCss(Order?.SideMenuPanel)}cursor:pointer;padding:1.5cqw 1cqw;display:flex;flex-direction:column;gap:1cqw;overflow-y:auto;box-shadow:{Sel("SideMenuPanel")};opacity:{Dim("SideMenuPanel")};transition:all .15s;");
                                    // The count is fixed at four sample categories. The preview
                                    // reads no menu data, so the tiles change only in style, never
                                    // in number.
                                    for (var ci = 0; ci < 4; ci++)
                                    {
                                        // Each tile is a full-width flex column. Its background,
                                        // radius and border come from the category locals gathered
                                        // above, so all four tiles look the same apart from the
                                        // ring on the first.
                                        __builder.OpenElement(44, "div");
                                        // The first sample category gets a faint ring so it reads
                                        // as the current one. A border is written only when the
                                        // width is greater than 0, which avoids an invisible rule
                                        // with an undefined colour.
                                        __builder.AddAttribute(45, "style", $"width:100%;background:{gcatBg};border-radius:{CqwRadius(gcatR)};{(ci == 0 ? "box-shadow:0 0 0 2px rgba(0,0,0,0.08);" : "")}{(gcatBw > 0 ? $"border:{gcatBw}px solid {gcatBorderCol};" : "")}display:flex;flex-direction:column;align-items:center;padding:1.2cqw 0.5cqw;gap:0.4cqw;box-sizing:border-box;");
                                        if (gcatHasImg)
                                        {
                                            __builder.OpenElement(46, "div");
                                            // The placeholder image classes cycle through 1 to 4,
                                            // so the fourth tile reuses class 4 and the fifth
                                            // starts again at 1.
                                            __builder.AddAttribute(47, "class", $"k-product-img-{ci % 4 + 1}");
                                            // The image placeholder is a fixed 5.5cqw square
                                            // whatever height is configured. That height only
                                            // decides whether the square appears.
                                            __builder.AddAttribute(48, "style", $"width:5.5cqw;height:5.5cqw;border-radius:6px;");
                                            __builder.CloseElement();
                                        }
                                        __builder.OpenElement(49, "span");
                                        // Without an image, the label is centred and given extra
                                        // padding so the tile does not look empty.
                                        __builder.AddAttribute(50, "style", $"{TextStyle(gcatText, 0.4)}white-space:nowrap;overflow:hidden;text-overflow:ellipsis;width:100%;{(gcatHasImg ? "" : "text-align:center;padding:0.4cqw 0;")}");
                                        // The label is "Catégorie " followed by ci + 1, which
                                        // gives Catégorie 1 to Catégorie 4.
                                        __builder.AddMarkupContent(51, "Catégorie ");
                                        __builder.AddContent(52, ci + 1);
                                        __builder.CloseElement();
                                        __builder.CloseElement();
                                    }
                                __builder.CloseElement();

                                __builder.AddMarkupContent(53, "\r\n\r\n                    ");
                                // The centre zone is row 3, column 2. Its inner grid uses gnCount
                                // equal columns and spCss gaps, both computed above, and it
                                // scrolls vertically when the tiles do not fit.
                                __builder.OpenElement(54, "div");
                                __builder.AddAttribute(55, "onclick", EventCallback.Factory.Create(this, () => OpenSubPanel("CenterPanel")));
                                __builder.AddAttribute(56, "style", $"grid-row:3;grid-column:2;{BorderCss(Order?.CenterPanel)}cursor:pointer;padding:1.5cqw;display:grid;grid-template-columns:repeat({gnCount},1fr);gap:{spCss};align-content:start;overflow-y:auto;overflow-x:hidden;box-shadow:{Sel("CenterPanel")};opacity:{Dim("CenterPanel")};transition:all .15s;");
                                    // Two rows of sample products are drawn, so there are always
                                    // twice as many tiles as columns. For example, 3 columns gives
                                    // 6 tiles.
                                    for (var pi = 0; pi < gnCount * 2; pi++)
                                    {
                                        __builder.OpenElement(57, "div");
                                        // aspect-ratio 1/1.3 makes each tile 30% taller than it is
                                        // wide, so tile height follows the column width.
                                        // min-width:0 lets long names shrink inside the tile
                                        // instead of widening the grid track.
                                        __builder.AddAttribute(58, "style", $"position:relative;min-width:0;overflow:hidden;aspect-ratio:1/1.3;background:{gprodBg};{(gprodBw > 0 ? $"border:{gprodBw}px solid {gprodBorderCol};" : "")}border-radius:{CqwRadius(gprodR)};display:flex;flex-direction:column;padding:0.6cqw;gap:0.3cqw;");
                                        // The image placeholder appears unless the product image
                                        // height is explicitly 0 or less, following the
                                        // gprodHasImg rule above.
                                        if (gprodHasImg)
                                        {
                                            __builder.OpenElement(59, "div");
                                            // The same four-class cycle as the categories. For
                                            // example, tile index 5 gets k-product-img-2.
                                            __builder.AddAttribute(60, "class", $"k-product-img-{pi % 4 + 1}");
                                            // flex:1 together with min-height:0 lets the image
                                            // take whatever height remains after the name and
                                            // price lines, so a wider column gives a taller image.
                                            __builder.AddAttribute(61, "style", $"flex:1;width:100%;border-radius:5px;min-height:0;");
                                            __builder.CloseElement();
                                        }
                                        __builder.OpenElement(62, "span");
                                        // Without an image, the name takes the free space and is
                                        // centred in the tile.
                                        __builder.AddAttribute(63, "style", $"{TextStyle(gprodText, 0.35)}white-space:nowrap;overflow:hidden;text-overflow:ellipsis;line-height:1.1;min-width:0;{(gprodHasImg ? "" : "flex:1;display:flex;align-items:center;justify-content:center;text-align:center;")}");
                                        // Names run from Produit 1 to Produit 2×gnCount. For
                                        // example, 5 columns give Produit 1 to Produit 10.
                                        __builder.AddContent(64, "Produit ");
                                        __builder.AddContent(65, pi + 1);
                                        __builder.CloseElement();
                                        __builder.AddMarkupContent(66, "\r\n                                ");
                                        __builder.OpenElement(67, "span");
                                        // The price line is centred and clipped to a single line.
                                        // Its style comes from the shared price text config.
                                        __builder.AddAttribute(68, "style", $"{TextStyle(gpriceText, 0.35)}text-align:center;white-space:nowrap;overflow:hidden;min-width:0;");
                                        // The sample price is fixed and formatted in the
                                        // establishment currency. Three items at 9.90 match the
                                        // total badge of 29.70 and the quantity badge "3".
                                        __builder.AddContent(69, StoreCurrency.Format(9.90M));
                                        __builder.CloseElement();
                                        // The info icon is drawn only when a glyph is set. An
                                        // empty glyph hides it from every tile.
                                        if (!string.IsNullOrEmpty(ibGlyph))
                                        {
                                            __builder.OpenElement(70, "span");
                                            // The icon is pinned to the tile's top-right corner,
                                            // which works because the tile has position:relative.
                                            // Its font is the MaterialIcons family, so the glyph
                                            // text is drawn as an icon from that font, sized by
                                            // ibCss and padded by ibMCss.
                                            __builder.AddAttribute(71, "style", $"position:absolute;top:0;right:0;font-family:'MaterialIcons';font-size:{ibCss};color:{ibc};line-height:1;padding:{ibMCss};");
                                            __builder.AddContent(72, ibGlyph);
                                            __builder.CloseElement();
                                        }
                                        __builder.CloseElement();
                                    }
                                __builder.CloseElement();

                                __builder.AddMarkupContent(73, "\r\n\r\n                    ");
                                // The footer spans both columns in row 4 and stacks the cart
                                // button row above the cancel button row.
                                __builder.OpenElement(74, "div");
                                __builder.AddAttribute(75, "onclick", EventCallback.Factory.Create(this, () => OpenSubPanel("BottomPanel")));
                                __builder.AddAttribute(76, "style", $"grid-row:4;grid-column:1/-1;{BorderCss(Order?.BottomPanel)}cursor:pointer;padding:2cqw 3cqw;display:flex;flex-direction:column;gap:1.5cqw;box-shadow:{Sel("BottomPanel")};opacity:{Dim("BottomPanel")};transition:all .15s;");
                                // This row centres the cart button horizontally within the footer.
                                __builder.OpenElement(77, "div");
                                __builder.AddAttribute(78, "style", "display:flex;justify-content:center;");
                                __builder.OpenElement(79, "div");
                                // The inline-block wrapper is the positioning context for the two
                                // badges, so they overlay the cart button itself rather than the
                                // whole footer.
                                __builder.AddAttribute(80, "style", "position:relative;display:inline-block;");
                                    __builder.OpenElement(81, "div");
                                    // The cart button size defaults to 600×80 design pixels. That
                                    // gives 600*100/1080 = 55.6cqw by 80*100/1080 = 7.4cqw.
                                    __builder.AddAttribute(82, "style", $"width:{((Order?.ShowCartButton?.Border?.Width ?? 600) * 100.0 / 1080).ToString("0.0", CultureInfo.InvariantCulture)}cqw;height:{((Order?.ShowCartButton?.Border?.Height ?? 80) * 100.0 / 1080).ToString("0.0", CultureInfo.InvariantCulture)}cqw;border-radius:{CqwRadius(Order?.ShowCartButton?.Border?.CornerRadius)};background:{gcartBg};{CqwStroke(Order?.ShowCartButton?.Border)}display:flex;align-items:center;justify-content:center;box-sizing:border-box;");
                                        __builder.OpenElement(83, "span");
                                        // The cart label gets the button's text colour as an
                                        // explicit third argument, as the cancel and CGV labels
                                        // do. The other TextStyle calls in the preview pass only
                                        // two arguments.
                                        __builder.AddAttribute(84, "style", TextStyle(Order?.ShowCartButton?.Text, 0.50, gcartFg));
                                        // A null label adds no text, which leaves an empty
                                        // coloured button of the configured size.
                                        __builder.AddContent(85, gcartLabel);
                                        __builder.CloseElement();
                                    __builder.CloseElement();
                                    __builder.AddMarkupContent(86, "\r\n                                ");
                                    __builder.OpenElement(87, "div");
                                    // The badge is absolutely positioned over the cart button, so
                                    // the margin rule from BorderCss is turned into a comment and
                                    // takes no effect. The comment marks only the property name,
                                    // so a leftover value ends up as an invalid declaration, which
                                    // the browser drops up to the next semicolon.
                                    __builder.AddAttribute(88, "style", $"position:absolute;top:50%;transform:translateY(-50%);left:1.5cqw;display:flex;align-items:center;justify-content:center;{BorderCss(Order?.QuantityBadge?.Border).Replace("margin:", "/*margin:*/")}width:{((Order?.QuantityBadge?.Border?.Width ?? 42) * 100.0 / 1080).ToString("0.0", CultureInfo.InvariantCulture)}cqw;height:{((Order?.QuantityBadge?.Border?.Height ?? 28) * 100.0 / 1080).ToString("0.0", CultureInfo.InvariantCulture)}cqw;z-index:2;");
                                        // Without a configured size, the quantity badge is 42×28
                                        // design pixels, which gives 3.9cqw by 2.6cqw after the
                                        // ×100/1080 conversion rounded to one decimal.
                                        __builder.OpenElement(89, "span");
                                        __builder.AddAttribute(90, "style", TextStyle(Order?.QuantityBadge?.Text, 0.45));
                                        __builder.AddContent(91, "3");
                                        __builder.CloseElement();
                                    __builder.CloseElement();
                                    __builder.AddMarkupContent(92, "\r\n                                ");
                                    __builder.OpenElement(93, "div");
                                    // Same treatment as the quantity badge: the margin is
                                    // neutralised so the badge stays anchored at right:1.5cqw and
                                    // vertically centred.
                                    __builder.AddAttribute(94, "style", $"position:absolute;top:50%;transform:translateY(-50%);right:1.5cqw;display:flex;align-items:center;justify-content:center;{BorderCss(Order?.TotalBadge?.Border).Replace("margin:", "/*margin:*/")}width:{((Order?.TotalBadge?.Border?.Width ?? 150) * 100.0 / 1080).ToString("0.0", CultureInfo.InvariantCulture)}cqw;height:{((Order?.TotalBadge?.Border?.Height ?? 48) * 100.0 / 1080).ToString("0.0", CultureInfo.InvariantCulture)}cqw;z-index:2;");
                                        // Without a configured size, the total badge is 150×48
                                        // design pixels, which gives 13.9cqw by 4.4cqw after the
                                        // same conversion.
                                        __builder.OpenElement(95, "span");
                                        __builder.AddAttribute(96, "style", TextStyle(Order?.TotalBadge?.Text, 0.45));
                                        // 29.70 = 3 × 9.90, consistent with the quantity shown and
                                        // the price on each tile.
                                        __builder.AddContent(97, StoreCurrency.Format(29.70M));
                                        __builder.CloseElement();
                                    __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.CloseElement();

                                __builder.AddMarkupContent(98, "\r\n                        ");
                                // The cancel button sits in its own centred row below the cart
                                // button, separated from it by the footer's 1.5cqw gap.
                                __builder.OpenElement(99, "div");
                                __builder.AddAttribute(100, "style", "display:flex;justify-content:center;");
                                __builder.OpenElement(101, "div");
                                // The cancel button has no configured width or height here. Its
                                // size comes from the 1cqw by 3cqw padding around the label, while
                                // its radius, background and stroke come from the GiveUpButton
                                // config.
                                __builder.AddAttribute(102, "style", $"padding:1cqw 3cqw;border-radius:{CqwRadius(Order?.GiveUpButton?.Border?.CornerRadius)};background:{gspaceBg};{CqwStroke(Order?.GiveUpButton?.Border)}");
                                __builder.OpenElement(103, "span");
                                __builder.AddAttribute(104, "style", TextStyle(Order?.GiveUpButton?.Text, 0.40, gspaceFg));
                                __builder.AddContent(105, gspaceLabel);
                                __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.CloseElement();
                            // The grid closes here. The PMR and CGV buttons that follow are
                            // siblings of the grid inside the kiosk element, so their absolute
                            // positions are measured from the whole mock-up.
                            __builder.CloseElement();

                            if (isPmr)
                            {
                                __builder.OpenElement(106, "div");
                                // The PMR button is positioned absolutely over the grid, at
                                // z-index 2, in the lower-left corner. It is drawn only when
                                // accessibility is enabled.
                                __builder.AddAttribute(107, "style", $"position:absolute;left:1cqw;bottom:1cqw;width:{pmrW};height:{pmrH};border-radius:{pmrRCss};background:{pmrBg};{pmrBorder}display:flex;align-items:center;justify-content:center;overflow:hidden;box-sizing:border-box;z-index:2;");
                                // A configured image takes priority. Without one, an inline
                                // wheelchair glyph is drawn, filled with pmrGlyphFg.
                                if (!string.IsNullOrEmpty(pmrUrl))
                                {
                                    __builder.OpenElement(108, "img");
                                    __builder.AddAttribute(109, "src", pmrUrl);
                                    __builder.AddAttribute(110, "style", $"width:70%;height:70%;object-fit:{ImgFit(Gpal?.PMRButton?.Image?.StretchMode)};");
                                    __builder.AddAttribute(111, "alt");
                                    __builder.CloseElement();
                                }
                                else
                                {
                                    // The fallback glyph is an inline SVG on a 24-unit view box,
                                    // scaled to 70% of the button, the same share an image takes.
                                    __builder.OpenElement(112, "svg");
                                    __builder.AddAttribute(113, "viewBox", "0 0 24 24");
                                    __builder.AddAttribute(114, "style", "width:70%;height:70%;");
                                    // The fill is set on the svg element and inherited by the
                                    // circle and the path, which carry no fill of their own.
                                    __builder.AddAttribute(115, "fill", $"{pmrGlyphFg}");
                                    // The replacements act only on this fixed literal and do not
                                    // change the numbers the path parser reads. For example,
                                    // "1.940" and "1.94" are the same coordinate.
                                    __builder.AddMarkupContent(116, "<circle cx=\"12\" cy=\"4\" r=\"2\"></circle>\r\n                                <path d=\"M19 13v-2c-1.54.02-3.09-.75-4.07-1.83l-1.29-1.43c-.17-.19-.38-.34-.61-.45-.01 0-.01-.01-.02-.01H13c-.35-.2-.75-.3-1.19-.26C10.76 7.11 10 8.04 10 9.09V15c0 1.1.9 2 2 2h5v5h2v-5.5c0-1.1-.9-2-2-2h-3v-3.45c1.29 1.07 3.25 1.940 5 1.95zm-6.17 5c-.41 1.16-1.52 2-2.830 2-1.66 0-3-1.34-3-3 0-1.31.84-2.41 2-2.83V12.1c-2.28.46-4 2.48-4 4.9 0 2.76 2.24 5 5 5 2.42 0 4.44-1.72 4.9-4h-2.07z\"></path>".Replace("1.940 5", "1.94 5").Replace("2.830 2", "2.83 2"));
                                    __builder.CloseElement();
                                }
                                __builder.CloseElement();
                            }

                            __builder.OpenElement(117, "div");
                            // The CGV button is always drawn, mirroring the PMR button in the
                            // lower-right corner and above the grid.
                            __builder.AddAttribute(118, "style", $"position:absolute;right:1cqw;bottom:1cqw;width:{cgvW};height:{cgvH};border-radius:{cgvRCss};background:{cgvBg};{cgvBorder}display:flex;align-items:center;justify-content:center;overflow:hidden;box-sizing:border-box;z-index:2;");
                                __builder.OpenElement(119, "span");
                                // The CGV label passes its text colour explicitly, like the cart
                                // and cancel labels. A null label leaves the button without text.
                                __builder.AddAttribute(120, "style", $"{TextStyle(Gpal?.CGVButton?.Text, 0.35, cgvFg)}");
                                __builder.AddContent(121, cgvText);
                                __builder.CloseElement();
                            __builder.CloseElement();
                        __builder.CloseElement();
                    __builder.CloseElement();
            __builder.CloseElement();

            __builder.AddMarkupContent(122, "\r\n\r\n    ");
            // The options column always carries the open class. Only its content switches between
            // the overview and a zone's drill-in.
            __builder.OpenElement(123, "div");
            __builder.AddAttribute(124, "class", $"tab-opts-col kiosk-tab-opts open");
                // An empty subPanel means the overview of sections. Any other value shows the
                // drill-in for that zone with a back button.
                if (subPanel == "")
                {
                    // The overview header is static markup with a fixed title. No back button
                    // appears here because no zone is open.
                    __builder.AddMarkupContent(125, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Commande (Vertical)</span></div>\r\n            ");
                    __builder.OpenElement(126, "div");
                    __builder.AddAttribute(127, "class", "opts-body");
                    {
                        // The product grid section edits the column count and the spacing that the
                        // centre zone of the preview uses.
                        __builder.OpenComponent<KioskOptsSection>(128);
                        __builder.AddComponentParameter(129, "Title", "Grille des produits");
                        __builder.AddComponentParameter(130, "Icon", "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>");
                        __builder.AddComponentParameter(131, "Expanded", s0);
                        // The inner CreateInferred lambda stores the new state in s0. Wrapping it
                        // in Create<bool> with this component as receiver re-renders the tab after
                        // a section is folded or unfolded.
                        __builder.AddComponentParameter(132, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s0 = __value, s0)));
                        __builder.AddAttribute(133, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenElement(134, "div");
                            __builder2.AddAttribute(135, "class", "opts-sec-body");
                                __builder2.OpenElement(136, "div");
                                __builder2.AddAttribute(137, "style", "display:flex;align-items:center;justify-content:space-between;padding:4px 0;");
                                    __builder2.AddMarkupContent(138, "<div class=\"edit-label\">Colonnes</div>\r\n                            ");
                                    __builder2.OpenElement(139, "div");
                                    __builder2.AddAttribute(140, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                                        __builder2.OpenComponent<KioskSlider>(141);
                                        __builder2.AddComponentParameter(142, "Min", 1);
                                        __builder2.AddComponentParameter(143, "Max", 5);
                                        __builder2.AddComponentParameter(144, "Step", 1);
                                        // The slider shows the effective value, including the
                                        // fallback. Moving it always writes an order-level
                                        // override.
                                        __builder2.AddComponentParameter(145, "Value", Order?.ProductColumns ?? Gpal?.ProductColumns ?? 3);
                                        // When Order is null, moving the slider stores nothing and
                                        // saves nothing, and the next render shows the fallback
                                        // value again.
                                        __builder2.AddComponentParameter(146, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (Order != null) { Order.ProductColumns = v; Save(); } }));
                                        __builder2.AddComponentParameter(147, "Color", Color.Primary);
                                        __builder2.CloseComponent();
                                    __builder2.AddMarkupContent(148, "\r\n                                ");
                                    __builder2.OpenElement(149, "span");
                                    __builder2.AddAttribute(150, "class", "inp-unit");
                                    __builder2.AddAttribute(151, "style", "font-weight:600; min-width:44px; text-align:right;");
                                    // The label shows the effective value as stored, without the 1
                                    // to 5 clamp that the preview's gnCount applies.
                                    __builder2.AddContent(152, Order?.ProductColumns ?? Gpal?.ProductColumns ?? 3);
                                    __builder2.AddContent(153, " col");
                                    __builder2.CloseElement();
                                    // The reset button appears only while an override exists.
                                    // Setting it to null makes the grid fall back to the general
                                    // column count again.
                                    if (Order?.ProductColumns != null)
                                    {
                                        // The reset button clears the order-level column override
                                        // so the general value applies again. It is drawn only
                                        // while an override is set.
                                        __builder2.OpenComponent<MudIconButton>(154);
                                        __builder2.AddComponentParameter(155, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                                        __builder2.AddComponentParameter(156, "Variant", Variant.Outlined);
                                        __builder2.AddComponentParameter(157, "Color", Color.Error);
                                        __builder2.AddComponentParameter(158, "Size", Size.Small);
                                        __builder2.AddComponentParameter(159, "title", "Rétablir la valeur générale");
                                        // Order! is relied on because this button is emitted only
                                        // when Order?.ProductColumns is non-null, which requires
                                        // Order to exist at render time.
                                        __builder2.AddComponentParameter(160, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Order!.ProductColumns = null; Save(); }));
                                        __builder2.CloseComponent();
                                    }
                                    __builder2.CloseElement();
                                __builder2.CloseElement();

                                __builder2.AddMarkupContent(161, "\r\n\r\n                        ");
                                __builder2.OpenElement(162, "div");
                                __builder2.AddAttribute(163, "style", "display:flex;align-items:center;justify-content:space-between;padding:4px 0;");
                                    __builder2.AddMarkupContent(164, "<div class=\"edit-label\">Espacement</div>\r\n                            ");
                                    __builder2.OpenElement(165, "div");
                                    __builder2.AddAttribute(166, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                                        // In the overview, the spacing slider runs from 0 to 50
                                        // design pixels. The centre zone's drill-in offers the
                                        // same setting up to 100.
                                        __builder2.OpenComponent<KioskSlider>(167);
                                        __builder2.AddComponentParameter(168, "Min", 0);
                                        __builder2.AddComponentParameter(169, "Max", 50);
                                        __builder2.AddComponentParameter(170, "Step", 1);
                                        // A missing spacing shows as 10 here, which is the same
                                        // default the preview uses for spCss.
                                        __builder2.AddComponentParameter(171, "Value", Order?.ItemSpacing ?? 10);
                                        __builder2.AddComponentParameter(172, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (Order != null) { Order.ItemSpacing = v; Save(); } }));
                                        __builder2.AddComponentParameter(173, "Color", Color.Primary);
                                        __builder2.CloseComponent();
                                    __builder2.AddMarkupContent(174, "\r\n                                ");
                                    __builder2.OpenElement(175, "span");
                                    __builder2.AddAttribute(176, "class", "inp-unit");
                                    __builder2.AddAttribute(177, "style", "font-weight:600; min-width:44px; text-align:right;");
                                    // The spacing is shown in design pixels. The preview divides
                                    // the same number by 10.8 to get cqw, so the default of 10
                                    // becomes 0.93cqw.
                                    __builder2.AddContent(178, (Order?.ItemSpacing ?? 10));
                                    __builder2.AddContent(179, " px");
                                    __builder2.CloseElement();
                                    __builder2.CloseElement();
                                __builder2.CloseElement();
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();

                        __builder.AddMarkupContent(180, "\r\n\r\n                \r\n                ");
                        // The side menu section edits the percentage width of column 1 in the
                        // preview grid.
                        __builder.OpenComponent<KioskOptsSection>(181);
                        __builder.AddComponentParameter(182, "Title", "Menu catégories");
                        __builder.AddComponentParameter(183, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M16,20H2V4h14V20z M18,8h4V4h-4V8z M18,20h4v-4h-4V20z M18,14h4v-4h-4V14z\"/></g>");
                        __builder.AddComponentParameter(184, "Expanded", s1);
                        __builder.AddComponentParameter(185, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s1 = __value, s1)));
                        __builder.AddAttribute(186, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenElement(187, "div");
                            __builder2.AddAttribute(188, "class", "opts-sec-body");
                                __builder2.OpenElement(189, "div");
                                __builder2.AddAttribute(190, "style", "display:flex;align-items:center;justify-content:space-between;padding:4px 0;");
                                    __builder2.AddMarkupContent(191, "<div class=\"edit-label\">Largeur menu</div>\r\n                            ");
                                    __builder2.OpenElement(192, "div");
                                    __builder2.AddAttribute(193, "class", "opt-card-sub-action");
                                        __builder2.OpenComponent<MudIconButton>(194);
                                        __builder2.AddComponentParameter(195, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13H5v-2h14v2z\"/>");
                                        __builder2.AddComponentParameter(196, "Variant", Variant.Outlined);
                                        __builder2.AddComponentParameter(197, "Color", Color.Primary);
                                        __builder2.AddComponentParameter(198, "Size", Size.Small);
                                        // In the overview, the minus button is disabled at 10 or
                                        // less, so stepping from here stops at 10, although the
                                        // setter accepts values down to 0.
                                        __builder2.AddComponentParameter(199, "Disabled", SideMenuWidthPct <= 10);
                                        __builder2.AddComponentParameter(200, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => DecrementSideMenuWidthPct()));
                                        __builder2.CloseComponent();
                                        __builder2.AddMarkupContent(201, "\r\n                                ");
                                        __builder2.OpenElement(202, "span");
                                        __builder2.AddAttribute(203, "class", "opt-status-badge");
                                        __builder2.AddAttribute(204, "style", "cursor:pointer;min-width:56px;text-align:center;color:var(--kiosk-accent);background:rgba(var(--kiosk-accent-rgb),0.1);");
                                        // Clicking the percentage badge opens the number dialog
                                        // for direct entry within 0 to 90.
                                        __builder2.AddAttribute(205, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectSideMenuWidthPct()));
                                        __builder2.AddContent(206, SideMenuWidthPct);
                                        __builder2.AddContent(207, " %");
                                        __builder2.CloseElement();
                                        __builder2.AddMarkupContent(208, "\r\n                                ");
                                        __builder2.OpenComponent<MudIconButton>(209);
                                        __builder2.AddComponentParameter(210, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>");
                                        __builder2.AddComponentParameter(211, "Variant", Variant.Outlined);
                                        __builder2.AddComponentParameter(212, "Color", Color.Primary);
                                        __builder2.AddComponentParameter(213, "Size", Size.Small);
                                        // The plus button here is disabled at 70 or more. The
                                        // dialog and the zone drill-in still allow widths up to
                                        // 90.
                                        __builder2.AddComponentParameter(214, "Disabled", SideMenuWidthPct >= 70);
                                        __builder2.AddComponentParameter(215, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => IncrementSideMenuWidthPct()));
                                        __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                __builder2.CloseElement();
                                __builder2.AddMarkupContent(216, "\r\n                        ");
                                __builder2.OpenElement(217, "div");
                                __builder2.AddAttribute(218, "style", "display:flex;gap:6px;margin-top:6px;");
                                    // The preset whose value equals the current width is drawn
                                    // filled. A width that matches no preset leaves them all
                                    // outlined.
                                    foreach (var preset in new[] { 20, 25, 28, 33 })
                                    {
                                        __builder2.OpenComponent<MudButton>(219);
                                        // The comparison uses the rounded width, so a stored 27.6
                                        // lights up the 28 preset.
                                        __builder2.AddComponentParameter(220, "Variant", SideMenuWidthPct == preset ? Variant.Filled : Variant.Outlined);
                                        __builder2.AddComponentParameter(221, "Color", Color.Primary);
                                        __builder2.AddComponentParameter(222, "Size", Size.Small);
                                        __builder2.AddComponentParameter(223, "Style", "flex:1;padding:2px 0;");
                                        // foreach gives each iteration its own variable, so each
                                        // button keeps its own preset value.
                                        __builder2.AddComponentParameter(224, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SetSideMenuWidth(preset)));
                                        // Each preset button's label is its own number followed by
                                        // " %".
                                        __builder2.AddAttribute(225, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                            // The label reuses the loop variable, so each button
                                            // displays the same value it applies.
                                            __builder3.AddContent(226, preset);
                                            __builder3.AddMarkupContent(227, " %\r\n                                ");
                                        }));
                                        __builder2.CloseComponent();
                                    }
                                __builder2.CloseElement();
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();

                        __builder.AddMarkupContent(228, "\r\n\r\n                \r\n                ");
                        // The animation section in the overview holds a single switch for the
                        // flying cart animation.
                        __builder.OpenComponent<KioskOptsSection>(229);
                        __builder.AddComponentParameter(230, "Title", "Animation");
                        __builder.AddComponentParameter(231, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 2c-2.71 0-5.05 1.54-6.22 3.78-1.28.67-2.34 1.72-3 3C3.54 9.95 2 12.29 2 15c0 3.87 3.13 7 7 7 2.71 0 5.05-1.54 6.22-3.78 1.28-.67 2.34-1.72 3-3C20.46 14.05 22 11.71 22 9c0-3.87-3.13-7-7-7zM9 20c-2.76 0-5-2.24-5-5 0-1.12.37-2.16 1-3 0 3.87 3.13 7 7 7-.84.63-1.88 1-3 1zm3-3c-2.76 0-5-2.24-5-5 0-1.12.37-2.16 1-3 0 3.86 3.13 6.99 7 7-.84.63-1.88 1-3 1zm4.7-3.3c-.53.19-1.1.3-1.7.3-2.76 0-5-2.24-5-5 0-.6.11-1.17.3-1.7.53-.19 1.1-.3 1.7-.3 2.76 0 5 2.24 5 5 0 .6-.11 1.17-.3 1.7zM19 12c0-3.86-3.13-6.99-7-7 .84-.63 1.87-1 3-1 2.76 0 5 2.24 5 5 0 1.12-.37 2.16-1 3z\"/><path d=\"M0 0h24v24H0zm0 0h24v24H0z\" fill=\"none\"/>");
                        __builder.AddComponentParameter(232, "Expanded", s2);
                        __builder.AddComponentParameter(233, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s2 = __value, s2)));
                        __builder.AddAttribute(234, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenElement(235, "div");
                            __builder2.AddAttribute(236, "class", "opts-sec-body");
                                __builder2.OpenElement(237, "div");
                                __builder2.AddAttribute(238, "class", "tog");
                                    __builder2.AddMarkupContent(239, "<div><div class=\"tname\">Animation panier volant</div>\r\n                                <div class=\"tsub\">Article qui vole vers le panier lors de l'ajout</div></div>\r\n                            ");
                                    __builder2.OpenComponent<MudSwitch<bool>>(240);
                                    // A missing order shows the switch as off.
                                    __builder2.AddComponentParameter(241, "Value", Order?.IsFlyingAnimationEnabled ?? false);
                                    // The handler is async because Toggle is awaited, and the
                                    // event callback completes only after Toggle has finished.
                                    __builder2.AddComponentParameter(242, "ValueChanged", EventCallback.Factory.Create<bool>(this, async a =>
                                    {
                                        // The change goes through Toggle rather than setting the
                                        // value and calling Save directly.
                                        await Toggle(() =>
                                        {
                                            if (Order != null) Order.IsFlyingAnimationEnabled = a;
                                        });
                                    }));
                                    __builder2.AddComponentParameter(243, "Color", MudBlazor.Color.Primary);
                                    __builder2.AddComponentParameter(244, "Class", "ma-0");
                                    __builder2.CloseComponent();
                                __builder2.CloseElement();
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();

                        __builder.AddMarkupContent(245, "\r\n\r\n                \r\n                ");
                        __builder.OpenComponent<KioskOptsSection>(246);
                        // The per-zone section lists one button for each preview zone. Each button
                        // opens the same drill-in as clicking that zone in the preview.
                        __builder.AddComponentParameter(247, "Title", "Réglages détaillés par zone");
                        __builder.AddComponentParameter(248, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M11.99 18.54l-7.37-5.73L3 14.07l9 7 9-7-1.63-1.27-7.38 5.74zM12 16l7.36-5.73L21 9l-9-7-9 7 1.63 1.27L12 16z\"/>");
                        __builder.AddComponentParameter(249, "Expanded", s3);
                        __builder.AddComponentParameter(250, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s3 = __value, s3)));
                        __builder.AddAttribute(251, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenElement(252, "div");
                            __builder2.AddAttribute(253, "class", "opts-sec-body");
                            __builder2.AddAttribute(254, "style", "gap:10px;");
                            // The hint text is fixed markup and does not depend on which zones are
                            // present.
                            __builder2.AddMarkupContent(255, "<div style=\"font-size:13px;color:#666;line-height:1.4;padding:10px;border-radius:10px;background:#FAFAF8;border:1px dashed rgba(0,0,0,0.10);\">\r\n                            Cliquez sur une zone ci-dessous ou directement dans l'aperçu pour ouvrir ses réglages fins (bordures, boutons, marges) :\r\n                        </div>");
                            // The numbers are assigned as the buttons are emitted, so they stay
                            // consecutive when the filter zone is hidden. That gives 1 to 4
                            // without it and 1 to 5 with it.
                            int zn = 1;
                                __builder2.OpenElement(256, "button");
                                __builder2.AddAttribute(257, "type", "button");
                                __builder2.AddAttribute(258, "class", "zone-pick");
                                // The banner button is always first, so it always carries number
                                // 1.
                                __builder2.AddAttribute(259, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenSubPanel("TopPanel")));
                                    __builder2.OpenElement(260, "span");
                                    __builder2.AddAttribute(261, "class", "zone-pick-num");
                                    __builder2.AddContent(262, zn++);
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(263, "\r\n                            ");
                                    // The titles here match ZoneTitle's strings for the same keys,
                                    // so the drill-in header repeats the label of the button that
                                    // opened it.
                                    __builder2.AddMarkupContent(264, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Bandeau haut</span><span class=\"zone-pick-sub\">Forme du panneau supérieur</span></span>\r\n                            ");
                                    __builder2.AddMarkupContent(265, "<span class=\"zone-pick-arr\">›</span>");
                                __builder2.CloseElement();
                                // The filter zone button appears under the same condition as the
                                // filter row in the preview.
                                if (_filterActive || _loyaltyActive)
                                {
                                    // When present, the filter button takes number 2 and shifts
                                    // the numbers of the following buttons by one.
                                    __builder2.OpenElement(266, "button");
                                    __builder2.AddAttribute(267, "type", "button");
                                    __builder2.AddAttribute(268, "class", "zone-pick");
                                    __builder2.AddAttribute(269, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenSubPanel("FilterPanel")));
                                        __builder2.OpenElement(270, "span");
                                        __builder2.AddAttribute(271, "class", "zone-pick-num");
                                        __builder2.AddContent(272, zn++);
                                        __builder2.CloseElement();
                                        __builder2.AddMarkupContent(273, "\r\n                                ");
                                        __builder2.AddMarkupContent(274, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Panneau filtre &amp; fidélité</span><span class=\"zone-pick-sub\">Forme du panneau (filtres + points)</span></span>\r\n                                ");
                                        __builder2.AddMarkupContent(275, "<span class=\"zone-pick-arr\">›</span>");
                                    __builder2.CloseElement();
                                }
                                __builder2.OpenElement(276, "button");
                                __builder2.AddAttribute(277, "type", "button");
                                __builder2.AddAttribute(278, "class", "zone-pick");
                                // The categories button gets 2 without the filter zone and 3 with
                                // it.
                                __builder2.AddAttribute(279, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenSubPanel("SideMenuPanel")));
                                    __builder2.OpenElement(280, "span");
                                    __builder2.AddAttribute(281, "class", "zone-pick-num");
                                    __builder2.AddContent(282, zn++);
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(283, "\r\n                            ");
                                    __builder2.AddMarkupContent(284, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Catégories (panneau gauche)</span><span class=\"zone-pick-sub\">Forme + bouton page produit</span></span>\r\n                            ");
                                    __builder2.AddMarkupContent(285, "<span class=\"zone-pick-arr\">›</span>");
                                __builder2.CloseElement();
                                __builder2.AddMarkupContent(286, "\r\n                        ");
                                __builder2.OpenElement(287, "button");
                                __builder2.AddAttribute(288, "type", "button");
                                __builder2.AddAttribute(289, "class", "zone-pick");
                                // The products button gets 3 without the filter zone and 4 with
                                // it.
                                __builder2.AddAttribute(290, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenSubPanel("CenterPanel")));
                                    __builder2.OpenElement(291, "span");
                                    __builder2.AddAttribute(292, "class", "zone-pick-num");
                                    __builder2.AddContent(293, zn++);
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(294, "\r\n                            ");
                                    __builder2.AddMarkupContent(295, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Zone produits (centre)</span><span class=\"zone-pick-sub\">Forme, bouton produit, prix, indispo</span></span>\r\n                            ");
                                    __builder2.AddMarkupContent(296, "<span class=\"zone-pick-arr\">›</span>");
                                __builder2.CloseElement();
                                __builder2.AddMarkupContent(297, "\r\n                        ");
                                __builder2.OpenElement(298, "button");
                                __builder2.AddAttribute(299, "type", "button");
                                __builder2.AddAttribute(300, "class", "zone-pick");
                                // The footer button is last, numbered 4 or 5, which equals the
                                // number of zones drawn in the preview.
                                __builder2.AddAttribute(301, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenSubPanel("BottomPanel")));
                                    __builder2.OpenElement(302, "span");
                                    __builder2.AddAttribute(303, "class", "zone-pick-num");
                                    __builder2.AddContent(304, zn++);
                                    __builder2.CloseElement();
                                    __builder2.AddMarkupContent(305, "\r\n                            ");
                                    __builder2.AddMarkupContent(306, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Panier &amp; pied (bas)</span><span class=\"zone-pick-sub\">Forme, total, quantité, boutons panier</span></span>\r\n                            ");
                                    __builder2.AddMarkupContent(307, "<span class=\"zone-pick-arr\">›</span>");
                                __builder2.CloseElement();
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                }
                else
                {
                    // The drill-in header pairs a back button with the title of the open zone.
                    __builder.OpenElement(308, "div");
                    __builder.AddAttribute(309, "class", "sub-hd");
                        __builder.OpenElement(310, "button");
                        __builder.AddAttribute(311, "type", "button");
                        __builder.AddAttribute(312, "class", "sub-back");
                        // The back button calls CloseSubPanel. The callback has this component as
                        // receiver, so the tab re-renders with the overview.
                        __builder.AddAttribute(313, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CloseSubPanel()));
                        __builder.AddMarkupContent(314, "‹");
                        __builder.CloseElement();
                        __builder.AddMarkupContent(315, "\r\n                ");
                        __builder.OpenElement(316, "span");
                        __builder.AddAttribute(317, "class", "sub-title");
                        // ZoneTitle maps the current key to its label. An unknown key gives an
                        // empty title, and since no branch below matches it either, the body stays
                        // empty.
                        __builder.AddContent(318, ZoneTitle);
                        __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(319, "\r\n            ");
                    __builder.OpenElement(320, "div");
                    __builder.AddAttribute(321, "class", "sub-body");
                    __builder.AddAttribute(322, "style", "padding:0;");
                        __builder.OpenElement(323, "div");
                        __builder.AddAttribute(324, "class", "opts-body");
                            // The zone branches are separate if statements rather than else-if.
                            // subPanel holds a single key, so at most one of them matches.
                            if (subPanel == "TopPanel")
                            {
                                __builder.OpenComponent<KioskOptsSection>(325);
                                __builder.AddComponentParameter(326, "Title", "Forme du panneau");
                                __builder.AddComponentParameter(327, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
                                // Each zone's panel shape section binds s0, the same flag as the
                                // overview's product grid section.
                                __builder.AddComponentParameter(328, "Expanded", s0);
                                __builder.AddComponentParameter(329, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s0 = __value, s0)));
                                __builder.AddAttribute(330, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(331, "div");
                                    __builder2.AddAttribute(332, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UIBorderConfigEntryView>(333);
                                    // Order?.TopPanel may be null, and it is passed to the editor
                                    // as it is.
                                    __builder2.AddComponentParameter(334, "BorderConfig", Order?.TopPanel);
                                    // The lambda reads Order?.TopPanel when it is clicked, not
                                    // when it is rendered, so it hands Model the config that is
                                    // current at that moment.
                                    __builder2.AddComponentParameter(335, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.TopPanel)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                            }
                            // This branch does not check whether filters or loyalty are active. A
                            // FilterPanel key therefore still shows its options even when the
                            // preview draws no filter row.
                            if (subPanel == "FilterPanel")
                            {
                                __builder.OpenComponent<KioskOptsSection>(336);
                                __builder.AddComponentParameter(337, "Title", "Forme du panneau");
                                __builder.AddComponentParameter(338, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
                                __builder.AddComponentParameter(339, "Expanded", s0);
                                __builder.AddComponentParameter(340, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s0 = __value, s0)));
                                __builder.AddAttribute(341, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(342, "div");
                                    __builder2.AddAttribute(343, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UIBorderConfigEntryView>(344);
                                    __builder2.AddComponentParameter(345, "BorderConfig", Order?.FilterPanel);
                                    __builder2.AddComponentParameter(346, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.FilterPanel)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                            }
                            if (subPanel == "SideMenuPanel")
                            {
                                // The side menu zone adds width controls above the shape editor,
                                // and a category button section after it.
                                __builder.OpenComponent<KioskOptsSection>(347);
                                __builder.AddComponentParameter(348, "Title", "Forme du panneau");
                                __builder.AddComponentParameter(349, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
                                __builder.AddComponentParameter(350, "Expanded", s0);
                                __builder.AddComponentParameter(351, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s0 = __value, s0)));
                                __builder.AddAttribute(352, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(353, "div");
                                    __builder2.AddAttribute(354, "class", "opts-sec-body");
                                        __builder2.OpenElement(355, "div");
                                        __builder2.AddAttribute(356, "style", "display:flex;align-items:center;justify-content:space-between;padding:7px 0;gap:20px;border-bottom:1px solid rgba(0,0,0,0.06);margin-bottom:10px;");
                                            __builder2.AddMarkupContent(357, "<div class=\"edit-label\" style=\"flex-shrink:0;\">Largeur du panneau</div>\r\n                                    ");
                                            __builder2.OpenElement(358, "div");
                                            __builder2.AddAttribute(359, "class", "opt-card-sub-action");
                                                __builder2.OpenComponent<MudIconButton>(360);
                                                __builder2.AddComponentParameter(361, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13H5v-2h14v2z\"/>");
                                                __builder2.AddComponentParameter(362, "Variant", Variant.Outlined);
                                                __builder2.AddComponentParameter(363, "Color", Color.Primary);
                                                __builder2.AddComponentParameter(364, "Size", Size.Small);
                                                // Here the minus button is disabled only at 0, the
                                                // lower limit of the setter's clamp.
                                                __builder2.AddComponentParameter(365, "Disabled", SideMenuWidthPct <= 0);
                                                __builder2.AddComponentParameter(366, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => DecrementSideMenuWidthPct()));
                                                __builder2.CloseComponent();
                                                __builder2.AddMarkupContent(367, "\r\n                                        ");
                                                __builder2.OpenElement(368, "span");
                                                __builder2.AddAttribute(369, "class", "opt-status-badge");
                                                __builder2.AddAttribute(370, "style", "cursor:pointer;min-width:56px;text-align:center;color:var(--kiosk-accent);background:rgba(var(--kiosk-accent-rgb),0.1);");
                                                __builder2.AddAttribute(371, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectSideMenuWidthPct()));
                                                __builder2.AddContent(372, SideMenuWidthPct);
                                                __builder2.AddContent(373, " %");
                                                __builder2.CloseElement();
                                                __builder2.AddMarkupContent(374, "\r\n                                        ");
                                                __builder2.OpenComponent<MudIconButton>(375);
                                                __builder2.AddComponentParameter(376, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>");
                                                __builder2.AddComponentParameter(377, "Variant", Variant.Outlined);
                                                __builder2.AddComponentParameter(378, "Color", Color.Primary);
                                                __builder2.AddComponentParameter(379, "Size", Size.Small);
                                                // Here the plus button is disabled only at 90, the
                                                // upper limit of the setter's clamp.
                                                __builder2.AddComponentParameter(380, "Disabled", SideMenuWidthPct >= 90);
                                                __builder2.AddComponentParameter(381, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => IncrementSideMenuWidthPct()));
                                                __builder2.CloseComponent();
                                            __builder2.CloseElement();
                                        __builder2.CloseElement();
                                        __builder2.AddMarkupContent(382, "\r\n                                ");
                                        __builder2.OpenComponent<UIBorderConfigEntryView>(383);
                                        __builder2.AddComponentParameter(384, "BorderConfig", Order?.SideMenuPanel);
                                        // The side panel's size is edited as a percentage, in line
                                        // with the width stored in percent.
                                        __builder2.AddComponentParameter(385, "SizeAsPercent", true);
                                        // This is the only OpenUIBorderConfiguration call in the
                                        // tab that passes a second argument, true, and the side
                                        // panel is also the only border editor given
                                        // SizeAsPercent.
                                        __builder2.AddComponentParameter(386, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.SideMenuPanel, true)));
                                        __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(387, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(388);
                                // The category button section pairs the four preset chips with a
                                // full button editor, both acting on ProductPageButton.
                                __builder.AddComponentParameter(389, "Title", "Bouton catégorie / page");
                                __builder.AddComponentParameter(390, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                                __builder.AddComponentParameter(391, "Expanded", s1);
                                __builder.AddComponentParameter(392, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s1 = __value, s1)));
                                __builder.AddAttribute(393, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(394, "div");
                                    __builder2.AddAttribute(395, "class", "opts-sec-body");
                                        __builder2.OpenElement(396, "div");
                                        __builder2.AddAttribute(397, "class", "step-chips mb-2");
                                            __builder2.OpenElement(398, "button");
                                            __builder2.AddAttribute(399, "type", "button");
                                            __builder2.AddAttribute(400, "class", "chip chip--sm");
                                            // Each chip passes a fixed preset name to
                                            // ApplyCategoryButtonPreset, which applies it and
                                            // saves.
                                            __builder2.AddAttribute(401, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyCategoryButtonPreset("ModernWhite")));
                                            __builder2.AddMarkupContent(402, "<span class=\"chip-title\">Carte blanche</span>");
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(403, "\r\n                                    ");
                                            __builder2.OpenElement(404, "button");
                                            __builder2.AddAttribute(405, "type", "button");
                                            __builder2.AddAttribute(406, "class", "chip chip--sm");
                                            __builder2.AddAttribute(407, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyCategoryButtonPreset("KioskBorder")));
                                            __builder2.AddMarkupContent(408, "<span class=\"chip-title\">Cadre contour net</span>");
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(409, "\r\n                                    ");
                                            __builder2.OpenElement(410, "button");
                                            __builder2.AddAttribute(411, "type", "button");
                                            __builder2.AddAttribute(412, "class", "chip chip--sm");
                                            __builder2.AddAttribute(413, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyCategoryButtonPreset("PrimaryColor")));
                                            __builder2.AddMarkupContent(414, "<span class=\"chip-title\">Pleine couleur</span>");
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(415, "\r\n                                    ");
                                            __builder2.OpenElement(416, "button");
                                            __builder2.AddAttribute(417, "type", "button");
                                            __builder2.AddAttribute(418, "class", "chip chip--sm");
                                            __builder2.AddAttribute(419, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyCategoryButtonPreset("FullBleed")));
                                            __builder2.AddMarkupContent(420, "<span class=\"chip-title\">Image plein cadre</span>");
                                            __builder2.CloseElement();
                                        __builder2.CloseElement();
                                        __builder2.AddMarkupContent(421, "\r\n                                ");
                                        __builder2.OpenComponent<UIButtonConfigEntryView>(422);
                                        // The editor receives ProductPageButton with
                                        // IsProductButton false, while the centre zone's product
                                        // editor passes true.
                                        __builder2.AddComponentParameter(423, "ButtonConfig", Order?.ProductPageButton);
                                        __builder2.AddComponentParameter(424, "IsProductButton", false);
                                        // The category and product editors use the same fixed
                                        // preview image path. It is a packaged default asset and
                                        // not read from the config.
                                        __builder2.AddComponentParameter(425, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
                                        __builder2.AddComponentParameter(426, "PreviewText", "Catégorie");
                                        __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                            }
                            // The centre zone shows five sections: panel shape, layout, product
                            // button, unavailable product texts and the info button override.
                            if (subPanel == "CenterPanel")
                            {
                                __builder.OpenComponent<KioskOptsSection>(427);
                                __builder.AddComponentParameter(428, "Title", "Forme du panneau");
                                __builder.AddComponentParameter(429, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
                                __builder.AddComponentParameter(430, "Expanded", s0);
                                __builder.AddComponentParameter(431, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s0 = __value, s0)));
                                __builder.AddAttribute(432, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(433, "div");
                                    __builder2.AddAttribute(434, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UIBorderConfigEntryView>(435);
                                    __builder2.AddComponentParameter(436, "BorderConfig", Order?.CenterPanel);
                                    __builder2.AddComponentParameter(437, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.CenterPanel)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(438, "\r\n                        ");
                                // The layout section repeats the overview's column and spacing
                                // controls and writes the same fields, so changes made in either
                                // place show in both.
                                __builder.OpenComponent<KioskOptsSection>(439);
                                __builder.AddComponentParameter(440, "Title", "Disposition");
                                __builder.AddComponentParameter(441, "Icon", "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>");
                                __builder.AddComponentParameter(442, "Expanded", s1);
                                __builder.AddComponentParameter(443, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s1 = __value, s1)));
                                __builder.AddAttribute(444, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(445, "div");
                                    __builder2.AddAttribute(446, "class", "opts-sec-body");
                                        __builder2.OpenElement(447, "div");
                                        __builder2.AddAttribute(448, "style", "display:flex;align-items:center;justify-content:space-between;padding:8px 0;");
                                            __builder2.AddMarkupContent(449, "<div class=\"edit-label\">Colonnes</div>\r\n                                    ");
                                            __builder2.OpenElement(450, "div");
                                            __builder2.AddAttribute(451, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                                                __builder2.OpenComponent<KioskSlider>(452);
                                                __builder2.AddComponentParameter(453, "Min", 1);
                                                __builder2.AddComponentParameter(454, "Max", 5);
                                                __builder2.AddComponentParameter(455, "Step", 1);
                                                // Column values follow the same three-level fallback
                                                // as the overview slider and the preview.
                                                __builder2.AddComponentParameter(456, "Value", Order?.ProductColumns ?? Gpal?.ProductColumns ?? 3);
                                                __builder2.AddComponentParameter(457, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (Order != null) { Order.ProductColumns = v; Save(); } }));
                                                __builder2.AddComponentParameter(458, "Color", Color.Primary);
                                                __builder2.CloseComponent();
                                                __builder2.AddMarkupContent(459, "\r\n                                        ");
                                                __builder2.OpenElement(460, "span");
                                                __builder2.AddAttribute(461, "class", "inp-unit");
                                                __builder2.AddAttribute(462, "style", "font-weight:600; min-width:40px; text-align:right;");
                                                __builder2.AddContent(463, Order?.ProductColumns ?? Gpal?.ProductColumns ?? 3);
                                                __builder2.AddContent(464, " col");
                                                __builder2.CloseElement();
                                                // This reset button does the same as the overview's,
                                                // but it is drawn in the medium size with its own
                                                // tooltip.
                                                if (Order?.ProductColumns != null)
                                                {
                                                    __builder2.OpenComponent<MudIconButton>(465);
                                                    __builder2.AddComponentParameter(466, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                                                    __builder2.AddComponentParameter(467, "Variant", Variant.Outlined);
                                                    __builder2.AddComponentParameter(468, "Color", Color.Error);
                                                    __builder2.AddComponentParameter(469, "Size", Size.Medium);
                                                    __builder2.AddComponentParameter(470, "title", "Vider (utiliser la valeur générale)");
                                                    __builder2.AddComponentParameter(471, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Order!.ProductColumns = null; Save(); }));
                                                    __builder2.CloseComponent();
                                                }
                                                __builder2.CloseElement();
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(472, "\r\n                                ");
                                            __builder2.OpenElement(473, "div");
                                            __builder2.AddAttribute(474, "style", "display:flex;align-items:center;justify-content:space-between;padding:8px 0;");
                                                __builder2.AddMarkupContent(475, "<div class=\"edit-label\">Espacement</div>\r\n                                    ");
                                                __builder2.OpenElement(476, "div");
                                                __builder2.AddAttribute(477, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                                                    __builder2.OpenComponent<KioskSlider>(478);
                                                    __builder2.AddComponentParameter(479, "Min", 0);
                                                    // In this zone the spacing slider goes up to 100,
                                                    // twice the overview's limit. A value above 50 set
                                                    // here pins the overview slider at its maximum while
                                                    // the label still shows the stored value.
                                                    __builder2.AddComponentParameter(480, "Max", 100);
                                                    __builder2.AddComponentParameter(481, "Step", 1);
                                                    __builder2.AddComponentParameter(482, "Value", Order?.ItemSpacing ?? 10);
                                                    __builder2.AddComponentParameter(483, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (Order != null) { Order.ItemSpacing = v; Save(); } }));
                                                    __builder2.AddComponentParameter(484, "Color", Color.Primary);
                                                    __builder2.CloseComponent();
                                                    __builder2.AddMarkupContent(485, "\r\n                                        ");
                                                    __builder2.OpenElement(486, "span");
                                                    __builder2.AddAttribute(487, "class", "inp-unit");
                                                    __builder2.AddAttribute(488, "style", "font-weight:600; min-width:40px; text-align:right;");
                                                    __builder2.AddContent(489, (Order?.ItemSpacing ?? 10));
                                                    __builder2.AddContent(490, " px");
                                                    __builder2.CloseElement();
                                                __builder2.CloseElement();
                                            __builder2.CloseElement();
                                        __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(491, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(492);
                                // The product button section edits ProductItemButton, whose
                                // presets are applied with the flag false in
                                // ApplyProductButtonPreset.
                                __builder.AddComponentParameter(493, "Title", "Bouton produit");
                                __builder.AddComponentParameter(494, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                                __builder.AddComponentParameter(495, "Expanded", s2);
                                __builder.AddComponentParameter(496, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s2 = __value, s2)));
                                __builder.AddAttribute(497, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(498, "div");
                                    __builder2.AddAttribute(499, "class", "opts-sec-body");
                                        __builder2.OpenElement(500, "div");
                                        __builder2.AddAttribute(501, "class", "step-chips mb-2");
                                            __builder2.OpenElement(502, "button");
                                            __builder2.AddAttribute(503, "type", "button");
                                            __builder2.AddAttribute(504, "class", "chip chip--sm");
                                            __builder2.AddAttribute(505, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyProductButtonPreset("ModernWhite")));
                                            __builder2.AddMarkupContent(506, "<span class=\"chip-title\">Carte blanche</span>");
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(507, "\r\n                                    ");
                                            __builder2.OpenElement(508, "button");
                                            __builder2.AddAttribute(509, "type", "button");
                                            __builder2.AddAttribute(510, "class", "chip chip--sm");
                                            __builder2.AddAttribute(511, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyProductButtonPreset("KioskBorder")));
                                            __builder2.AddMarkupContent(512, "<span class=\"chip-title\">Cadre contour net</span>");
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(513, "\r\n                                    ");
                                            __builder2.OpenElement(514, "button");
                                            __builder2.AddAttribute(515, "type", "button");
                                            __builder2.AddAttribute(516, "class", "chip chip--sm");
                                            __builder2.AddAttribute(517, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyProductButtonPreset("PrimaryColor")));
                                            __builder2.AddMarkupContent(518, "<span class=\"chip-title\">Pleine couleur</span>");
                                            __builder2.CloseElement();
                                            __builder2.AddMarkupContent(519, "\r\n                                    ");
                                            __builder2.OpenElement(520, "button");
                                            __builder2.AddAttribute(521, "type", "button");
                                            __builder2.AddAttribute(522, "class", "chip chip--sm");
                                            __builder2.AddAttribute(523, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ApplyProductButtonPreset("FullBleed")));
                                            __builder2.AddMarkupContent(524, "<span class=\"chip-title\">Image plein cadre</span>");
                                            __builder2.CloseElement();
                                        __builder2.CloseElement();
                                        __builder2.AddMarkupContent(525, "\r\n                                ");
                                        __builder2.OpenComponent<UIButtonConfigEntryView>(526);
                                        __builder2.AddComponentParameter(527, "ButtonConfig", Order?.ProductItemButton);
                                        // IsProductButton true marks this editor as the product
                                        // variant, and it is the only editor here that also
                                        // receives a price text config.
                                        __builder2.AddComponentParameter(528, "IsProductButton", true);
                                        __builder2.AddComponentParameter(529, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
                                        __builder2.AddComponentParameter(530, "PreviewText", "Produit");
                                        // Passing PriceText lets the product editor also style the
                                        // price line that the preview draws under each product
                                        // name.
                                        __builder2.AddComponentParameter(531, "PriceTextConfig", Order?.PriceText);
                                        __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(532, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(533);
                                // The unavailable product section offers two text entries, one for
                                // an inactive product and one for an out-of-stock product.
                                __builder.AddComponentParameter(534, "Title", "Produit indisponible");
                                __builder.AddComponentParameter(535, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zM4 12c0-4.42 3.58-8 8-8 1.85 0 3.55.63 4.9 1.69L5.69 16.9C4.63 15.55 4 13.85 4 12zm8 8c-1.85 0-3.55-.63-4.9-1.69L18.31 7.1C19.37 8.45 20 10.15 20 12c0 4.42-3.58 8-8 8z\"/>");
                                __builder.AddComponentParameter(536, "Expanded", s6);
                                __builder.AddComponentParameter(537, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s6 = __value, s6)));
                                __builder.AddAttribute(538, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(539, "div");
                                    __builder2.AddAttribute(540, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UITextConfigEntryView>(541);
                                    __builder2.AddComponentParameter(542, "LabelText", "Texte produit inactif");
                                    // Each entry hands its text config to
                                    // Model.OpenUITextConfiguration when the keyboard is
                                    // requested. The config is read at click time.
                                    __builder2.AddComponentParameter(543, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(Order?.UnavailableProductText)));
                                    __builder2.CloseComponent();
                                    __builder2.AddMarkupContent(544, "\r\n                                ");
                                    __builder2.OpenComponent<UITextConfigEntryView>(545);
                                    __builder2.AddComponentParameter(546, "LabelText", "Texte rupture de stock");
                                    __builder2.AddComponentParameter(547, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(Order?.OutOfStockProductText)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(548, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(549);
                                // The info button override section controls
                                // Order.OverrideInfoButton, which the preview prefers over the
                                // general info button when it is set.
                                __builder.AddComponentParameter(550, "Title", "Surcharge Bouton Info (Optionnel)");
                                __builder.AddComponentParameter(551, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                                __builder.AddComponentParameter(552, "Expanded", s3);
                                __builder.AddComponentParameter(553, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s3 = __value, s3)));
                                __builder.AddAttribute(554, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(555, "div");
                                    __builder2.AddAttribute(556, "class", "opts-sec-body");
                                    // With no override yet, only the button that creates one is
                                    // offered. Once created, the editor and a remove button
                                    // replace it.
                                    if (Order != null && Order.OverrideInfoButton == null)
                                    {
                                        // This branch shows only the create button. Clicking it
                                        // builds the override from the general values and saves,
                                        // and the next render switches to the editor.
                                        __builder2.OpenComponent<MudButton>(557);
                                        __builder2.AddComponentParameter(558, "Variant", Variant.Outlined);
                                        __builder2.AddComponentParameter(559, "Color", Color.Primary);
                                        __builder2.AddComponentParameter(560, "Size", Size.Small);
                                        __builder2.AddComponentParameter(561, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
                                        // The override starts from the global info button's
                                        // colour, size and glyph, so creating it does not change
                                        // the look. A size of 80 and a fixed glyph code are used
                                        // when the global button has none.
                                        Order!.OverrideInfoButton = new UIImageButtonConfig { Role = Brimera.Objects.UIConfig.UITextRole.Free, Color = Gpal?.InfoButton?.Color, Size = Gpal?.InfoButton?.Size ?? 80, Glyph = Gpal?.InfoButton?.Glyph ?? "\uE88E" };
                                        Save();
                                    }));
                                        __builder2.AddAttribute(562, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                            __builder3.AddContent(563, "Surcharger le bouton Info");
                                        }));
                                        __builder2.CloseComponent();
                                    }
                                    else if (Order != null)
                                    {
                                        __builder2.OpenComponent<UIImageButtonConfigEntryView>(564);
                                        __builder2.AddComponentParameter(565, "ImageButtonConfig", Order.OverrideInfoButton);
                                        // The image button editor edits the override in place, and
                                        // each reported change triggers Save.
                                        __builder2.AddComponentParameter(566, "OnChanged", EventCallback.Factory.Create(this, () => Save()));
                                        __builder2.CloseComponent();
                                        __builder2.AddMarkupContent(567, "\r\n                                    ");
                                        __builder2.OpenComponent<MudButton>(568);
                                        __builder2.AddComponentParameter(569, "Variant", Variant.Outlined);
                                        __builder2.AddComponentParameter(570, "Color", Color.Error);
                                        __builder2.AddComponentParameter(571, "Size", Size.Small);
                                        __builder2.AddComponentParameter(572, "Style", "margin-top:8px;");
                                        // Removing the override sets it back to null, so the
                                        // global info button applies again.
                                        __builder2.AddComponentParameter(573, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Order!.OverrideInfoButton = null; Save(); }));
                                        __builder2.AddAttribute(574, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                            __builder3.AddContent(575, "Supprimer la surcharge");
                                        }));
                                        __builder2.CloseComponent();
                                    }
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                            }
                            // The bottom zone shows five sections: panel shape, cart button,
                            // cancel button, the two badges and the animations.
                            if (subPanel == "BottomPanel")
                            {
                                __builder.OpenComponent<KioskOptsSection>(576);
                                __builder.AddComponentParameter(577, "Title", "Forme du panneau");
                                __builder.AddComponentParameter(578, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
                                __builder.AddComponentParameter(579, "Expanded", s0);
                                __builder.AddComponentParameter(580, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s0 = __value, s0)));
                                __builder.AddAttribute(581, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(582, "div");
                                    __builder2.AddAttribute(583, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UIBorderConfigEntryView>(584);
                                    __builder2.AddComponentParameter(585, "BorderConfig", Order?.BottomPanel);
                                    __builder2.AddComponentParameter(586, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.BottomPanel)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(587, "\r\n                        ");
                                // The cart button editor gets separate callbacks for the border,
                                // the image and the text, and each opens the matching Model editor
                                // on that part of ShowCartButton.
                                __builder.OpenComponent<KioskOptsSection>(588);
                                __builder.AddComponentParameter(589, "Title", "Bouton \"Voir le panier\"");
                                __builder.AddComponentParameter(590, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                                __builder.AddComponentParameter(591, "Expanded", s1);
                                __builder.AddComponentParameter(592, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s1 = __value, s1)));
                                __builder.AddAttribute(593, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(594, "div");
                                    __builder2.AddAttribute(595, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UIButtonConfigEntryView>(596);
                                    __builder2.AddComponentParameter(597, "ButtonConfig", Order?.ShowCartButton);
                                    // Each lambda re-reads the sub-config at click time. A missing
                                    // button or part passes null to Model.
                                    __builder2.AddComponentParameter(598, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.ShowCartButton?.Border)));
                                    __builder2.AddComponentParameter(599, "OnConfigureImage", EventCallback.Factory.Create(this, () => Model.OpenUIImageConfiguration(Order?.ShowCartButton?.Image)));
                                    __builder2.AddComponentParameter(600, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(Order?.ShowCartButton?.Text)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(601, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(602);
                                // The cancel button section mirrors the cart button section but
                                // targets GiveUpButton.
                                __builder.AddComponentParameter(603, "Title", "Bouton \"Annuler la commande\"");
                                __builder.AddComponentParameter(604, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                                __builder.AddComponentParameter(605, "Expanded", s2);
                                __builder.AddComponentParameter(606, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s2 = __value, s2)));
                                __builder.AddAttribute(607, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(608, "div");
                                    __builder2.AddAttribute(609, "class", "opts-sec-body");
                                    __builder2.OpenComponent<UIButtonConfigEntryView>(610);
                                    __builder2.AddComponentParameter(611, "ButtonConfig", Order?.GiveUpButton);
                                    __builder2.AddComponentParameter(612, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.GiveUpButton?.Border)));
                                    __builder2.AddComponentParameter(613, "OnConfigureImage", EventCallback.Factory.Create(this, () => Model.OpenUIImageConfiguration(Order?.GiveUpButton?.Image)));
                                    __builder2.AddComponentParameter(614, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(Order?.GiveUpButton?.Text)));
                                    __builder2.CloseComponent();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(615, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(616);
                                // The total and quantity section holds two badge editors in one
                                // column, separated by a thin rule.
                                __builder.AddComponentParameter(617, "Title", "Total & quantité");
                                __builder.AddComponentParameter(618, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
                                __builder.AddComponentParameter(619, "Expanded", s3);
                                __builder.AddComponentParameter(620, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s3 = __value, s3)));
                                __builder.AddAttribute(621, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(622, "div");
                                    __builder2.AddAttribute(623, "class", "opts-sec-body");
                                    __builder2.AddAttribute(624, "style", "gap:14px; display:flex; flex-direction:column;");
                                        __builder2.OpenElement(625, "div");
                                            __builder2.AddMarkupContent(626, "<div class=\"opts-sec-title\" style=\"font-size: 15px; margin-bottom: 8px; font-weight: 500;\">Badge Total</div>\r\n                                    ");
                                            __builder2.OpenComponent<UIButtonConfigEntryView>(627);
                                            __builder2.AddComponentParameter(628, "ButtonConfig", Order?.TotalBadge);
                                            // CanEditText false keeps the badge text out of the
                                            // editor, because the preview always shows a fixed
                                            // sample amount.
                                            __builder2.AddComponentParameter(629, "CanEditText", false);
                                            // The preview text is the same 29.70 sample that the
                                            // preview's total badge shows, formatted in the store
                                            // currency.
                                            __builder2.AddComponentParameter(630, "PreviewText", StoreCurrency.Format(29.70M));
                                            __builder2.AddComponentParameter(631, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.TotalBadge?.Border)));
                                            __builder2.AddComponentParameter(632, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(Order?.TotalBadge?.Text)));
                                            __builder2.CloseComponent();
                                        __builder2.CloseElement();
                                        __builder2.AddMarkupContent(633, "\r\n\r\n                                ");
                                        __builder2.OpenElement(634, "div");
                                        __builder2.AddAttribute(635, "style", "border-top: 1px solid rgba(0,0,0,0.08); margin: 8px 0; padding-top: 12px;");
                                            __builder2.AddMarkupContent(636, "<div class=\"opts-sec-title\" style=\"font-size: 15px; margin-bottom: 8px; font-weight: 500;\">Badge quantité</div>\r\n                                    ");
                                            __builder2.OpenComponent<UIButtonConfigEntryView>(637);
                                            __builder2.AddComponentParameter(638, "ButtonConfig", Order?.QuantityBadge);
                                            __builder2.AddComponentParameter(639, "CanEditText", false);
                                            // The quantity editor shows "3", matching the fixed
                                            // quantity in the preview badge.
                                            __builder2.AddComponentParameter(640, "PreviewText", "3");
                                            __builder2.AddComponentParameter(641, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(Order?.QuantityBadge?.Border)));
                                            __builder2.AddComponentParameter(642, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(Order?.QuantityBadge?.Text)));
                                            __builder2.CloseComponent();
                                        __builder2.CloseElement();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                                __builder.AddMarkupContent(643, "\r\n                        ");
                                __builder.OpenComponent<KioskOptsSection>(644);
                                // This switch edits the same IsFlyingAnimationEnabled flag as the
                                // overview's switch.
                                __builder.AddComponentParameter(645, "Title", "Animations");
                                __builder.AddComponentParameter(646, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>");
                                __builder.AddComponentParameter(647, "Expanded", s4);
                                __builder.AddComponentParameter(648, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred<bool>(this, __value => s4 = __value, s4)));
                                __builder.AddAttribute(649, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenElement(650, "div");
                                    __builder2.AddAttribute(651, "class", "opts-sec-body");
                                    __builder2.OpenElement(652, "div");
                                    __builder2.AddAttribute(653, "class", "tog");
                                        __builder2.AddMarkupContent(654, "<div><div class=\"tname\">Animation panier volant</div>\r\n                                        <div class=\"tsub\">Article qui vole vers le panier à l'ajout</div></div>\r\n                                    ");
                                        __builder2.OpenComponent<MudSwitch<bool>>(655);
                                        __builder2.AddComponentParameter(656, "Value", Order?.IsFlyingAnimationEnabled ?? false);
                                        // Here the flag is set and saved directly, with the same
                                        // null guard as the other edits in this tab.
                                        __builder2.AddComponentParameter(657, "ValueChanged", EventCallback.Factory.Create<bool>(this, a => { if (Order != null) { Order.IsFlyingAnimationEnabled = a; Save(); } }));
                                        __builder2.AddComponentParameter(658, "Color", MudBlazor.Color.Primary);
                                        __builder2.AddComponentParameter(659, "Class", "ma-0");
                                        __builder2.CloseComponent();
                                        __builder2.CloseElement();
                                    __builder2.CloseElement();
                                }));
                                __builder.CloseComponent();
                            }
                        // These closes end the drill-in body, the options column and the root in
                        // the order they were opened. A missing close would shift every later
                        // frame.
                        __builder.CloseElement();
                    __builder.CloseElement();
                }
            __builder.CloseElement();
    __builder.CloseElement();

    // The style block follows the root element, so it is emitted on every render whichever view is
    // shown.
    __builder.AddMarkupContent(660, "\r\n\r\n");
    // This style block is emitted with the component and scopes only the class names used by this
    // tab, such as zone-pick and opt-status-badge.
    __builder.AddMarkupContent(661, "<style>\r\n    .opt-card-sub-action {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 0.5rem;\r\n    }\r\n\r\n    .opt-status-badge {\r\n        font-size: 12px;\r\n        font-weight: 500;\r\n        padding: 0.25rem 0.5rem;\r\n        border-radius: 6px;\r\n        background: #E7E5E4;\r\n        color: #44403C;\r\n    }\r\n\r\n    .zone-pick {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 14px;\r\n        padding: 14px 16px;\r\n        border-radius: 14px;\r\n        border: 1px solid rgba(0, 0, 0, 0.10);\r\n        background: #FAFAF8;\r\n        cursor: pointer;\r\n        text-align: left;\r\n        transition: all .15s;\r\n        touch-action: manipulation;\r\n        font-family: inherit;\r\n        width: 100%;\r\n    }\r\n\r\n        .zone-pick:hover {\r\n            background: #F0EFEA;\r\n            border-color: rgba(0, 0, 0, 0.18);\r\n        }\r\n\r\n    .zone-pick-num {\r\n        width: 32px;\r\n        height: 32px;\r\n        border-radius: 50%;\r\n        background: #1C1C1E;\r\n        color: #fff;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        font-size: 14px;\r\n        font-weight: 700;\r\n        flex-shrink: 0;\r\n    }\r\n\r\n    .zone-pick-body {\r\n        flex: 1;\r\n        display: flex;\r\n        flex-direction: column;\r\n        gap: 2px;\r\n        min-width: 0;\r\n    }\r\n\r\n    .zone-pick-title {\r\n        font-size: 16px;\r\n        font-weight: 600;\r\n        color: #111;\r\n    }\r\n\r\n    .zone-pick-sub {\r\n        font-size: 13px;\r\n        color: #888;\r\n    }\r\n\r\n    .zone-pick-arr {\r\n        font-size: 22px;\r\n        color: #ccc;\r\n        flex-shrink: 0;\r\n    }\r\n</style>");
    }

    /// <summary>
    /// This turns a border config into a run of CSS declarations, each ending in ';', so callers
    /// concatenate it straight into a style string. A null config yields an empty string.
    /// </summary>
    internal static string BorderCss(UIBorderConfig? border)
    {
        // A null border adds no rules, so the zone keeps only the inline defaults around it.
        if (border is null) return "";
        // Declarations are appended in a fixed order: background, radius, stroke, then margin.
        var sb = new StringBuilder();
        // Only a non-empty BackColor produces a background rule. That exact
        // "background:{BackColor};" text is what the banner style removes, because the banner
        // takes its colour from gnTopBg.
        if (!string.IsNullOrEmpty(border.BackColor))
            sb.Append("background:").Append(border.BackColor).Append(';');
        // The radius and the margin use the same 1080 design width as the rest of the preview.
        // When a value comes back null, that rule is left out.
        var radius = CssThickness.CornerRadiusToCqw(border.CornerRadius, 1080);
        // A null radius from the converter adds no rule, so the element keeps the browser default
        // of square corners.
        if (radius != null)
            sb.Append("border-radius:").Append(radius).Append(';');
        // The stroke rules are appended between the radius and the margin. The margin rule stays
        // last, where the badge replacements look for "margin:".
        sb.Append(CqwStroke(border));
        // The margin is converted with the same 1080-pixel design width. A null result adds no
        // margin rule.
        var margin = CssThickness.ToCqw(border.Margin, 1080);
        if (margin != null)
            sb.Append("margin:").Append(margin).Append(';');
        // The string either is empty or ends with a semicolon, so callers can place further
        // declarations straight after it.
        return sb.ToString();
    }
}
