/*
 * Renders the kiosk manager tab that edits the product-set (menu) dialog. The left column draws a
 * scaled mock of the kiosk window from the current appearance configuration; the right column
 * shows option editors for the selected zone. One string, subPanel, drives both sides. Clicking a
 * zone in the mock or a zone-pick button calls OpenSubPanel, the mock then highlights that zone,
 * and the options column switches to its editors; the back arrow calls CloseSubPanel. Handlers
 * write into ConfigService.AppearanceConfig.ProductSet and call Save, and because each
 * EventCallback is created with this component as receiver, the next render redraws the mock from
 * the same objects.
 */
using System;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// Every value here is read through PS, so a missing appearance config or product-set section makes
/// the handlers return early and the preview fall back to literal defaults instead of throwing.
/// </summary>
public class KioskTab_ProductSet : KioskTabBase
{
    /// <summary>
    /// This is re-evaluated on each access rather than cached, so a replaced AppearanceConfig or
    /// ProductSet object is seen at once. It is null when either level is missing, which turns the
    /// write handlers below into no-ops.
    /// </summary>
    protected KioskProductSetConfig? PS => ConfigService.AppearanceConfig?.ProductSet;

    // Layout items produit : bascule Tuiles / Lignes (et colonnes pour Tuiles).
    protected EKioskItemLayoutMode ItemLayoutMode => PS?.ItemLayoutModeOrDefault ?? EKioskItemLayoutMode.Tile;

    /// <summary>
    /// Calls MigrateItemLayoutConfigs on the product set before it stores the new mode, and only
    /// then saves. The preview branch (tiles grid or lines list), the product-button editor and the
    /// Columns/Spacing rows all read ItemLayoutMode again on the next render. Without a product-set
    /// section the call does nothing.
    /// </summary>
    protected void OnItemLayoutModeChanged(EKioskItemLayoutMode value)
    {
        if (PS == null) return;
        PS.MigrateItemLayoutConfigs();
        PS.ItemLayoutMode = value;
        Save();
    }

    /// <summary>
    /// This is the two-way binding target for the Total label editor. The getter returns the French
    /// text, or an empty string when the label or the section is missing. The setter updates TextFR
    /// in place and saves. When TotalLabel is null the typed value is dropped without a save, and
    /// the editor shows an empty string again on the next render.
    /// </summary>
    protected string TotalLabelText
    {
        get => PS?.TotalLabel?.TextFR ?? string.Empty;
        set { var t = PS?.TotalLabel; if (t != null) { t.TextFR = value; Save(); } }
    }

    /// <summary>
    /// Uses the same in-place pattern as TotalLabelText, but for the summary title. It is bound to
    /// the summary title editor, which limits input to 120 characters. A null SummaryTitle drops
    /// the edit without saving.
    /// </summary>
    protected string SummaryTitleText
    {
        get => PS?.SummaryTitle?.TextFR ?? string.Empty;
        set { var t = PS?.SummaryTitle; if (t != null) { t.TextFR = value; Save(); } }
    }

    /// <summary>
    /// Uses the same pattern for the summary subtitle, bound to an editor limited to 200
    /// characters. A null SummarySubtitle drops the edit without saving.
    /// </summary>
    protected string SummarySubtitleText
    {
        get => PS?.SummarySubtitle?.TextFR ?? string.Empty;
        set { var t = PS?.SummarySubtitle; if (t != null) { t.TextFR = value; Save(); } }
    }

    /// <summary>
    /// Stores the slider value unchanged. The range comes only from the slider (0 to 5000 ms in 50
    /// ms steps). Nothing here clamps it, so a value set elsewhere is kept as is. The label beside
    /// the slider shows 300 when the section is missing.
    /// </summary>
    protected void OnDelayChanged(int v) { if (PS == null) return; PS.AutoAdvanceDelayMs = v; Save(); }

    /// <summary>
    /// Sets the flag and persists it with Save(), like the other handlers in this tab.
    /// </summary>
    protected void OnAutoAdvanceModeChanged(bool value)
    {
        // Bound to the MudSwitch in the automatic-behaviour section. The label next to it reads
        // "Automatique" or "Manuel" from the same flag, and both treat a missing section as
        // automatic (true).
        if (PS == null) return;
        PS.IsAutoAdvanceEnabled = value;
        Save();
    }
    // Titre de la zone courante affiché dans l'entête du panneau
    // lors de l'édition d'une zone.
    protected string ZoneTitle => subPanel switch
    {
        "WindowBehavior" => "Dialogue & Comportement",
        "Header"         => "Entête",
        "Products"       => "Zone Produits",
        "Summary"        => "Cartes du récapitulatif",
        "Footer"         => "Pied de page",
        _                => ""
    };

    /// <summary>
    /// Used only to format the sample prices in the mock: 0.00 for every item and 12.90 for the
    /// footer total. The samples therefore follow the establishment's currency formatting.
    /// </summary>
    [Inject]
    private EstablishmentCurrency StoreCurrency { get; set; } = default!;

    /// <summary>
    /// Builds both columns in one pass. Each OpenElement or OpenComponent must be matched, in
    /// order, by a CloseElement or CloseComponent. The first integer argument is a Blazor sequence
    /// number: it names the source position for diffing, so it must stay a literal that increases
    /// down the method. Loops reuse the same numbers on every iteration, which is expected.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    // Gpal is the general appearance that product-set values fall back to. Pal and Ws hang off it,
    // so any of them can be null, and every read below goes through ?. and ?? with a literal
    // default at the end.
    var Gpal = ConfigService.AppearanceConfig?.General;
    var Pal = Gpal?.Palette;
    var Ws = Gpal?.WallPaper;
    // This is the wallpaper colour painted behind the mock window. A null value concatenates as an
    // empty string in the style below.
    string? Wp = Ws?.BackColor;
    
    // Resolve Border properties
    var Brd = PS?.Border ?? Gpal?.Border;

    // Brd is the product-set border override when it exists, otherwise the general border. Radius,
    // the window size, the stroke and BorderRatio all come from whichever border was chosen.
    string? Radius = Brd?.CornerRadius;
    // Gives the scale factor passed to every Cqw call: width × 0.1173, held between 44 and 96,
    // then divided by the width again. Width 500: 58.65 / 500 = 0.1173. Default 860: 100.88 clamps
    // to 96, and 96 / 860 ≈ 0.1116. Width 300: 35.19 rises to 44, and 44 / 300 ≈ 0.1467. Math.Max
    // keeps a zero or negative width from dividing by zero; width 0 gives 44 / 1 = 44.
    double BorderRatio = Math.Clamp((Brd?.Width ?? 860) * 0.1173, 44, 96) / Math.Max(Brd?.Width ?? 860, 1);

    // The window fill tries the palette Surface first, then the chosen border's BackColor, then
    // white. The same value fills the product tiles and the close-button circle, so they always
    // match the window.
    string Surface = Pal?.Surface ?? Brd?.BackColor ?? "#FFFFFF";
    // Palette roles with fixed fallbacks. OnSurface is the main text colour and is reused for the
    // first progress bar, the ticked line checkbox, the info icon on tiles and the close-glyph
    // fallback. OnBack is used for secondary text such as the counter, hint and prices.
    string OnSurface = Pal?.OnSurface ?? "#1A1A1A";
    string OnBack = Pal?.OnBackground ?? "#6B7280";
    // Stroke (OutlinePrimary) draws the inactive progress bars, summary card borders and line
    // separators. StrokeSmall (Outline) draws the border of every unselected tile.
    string Stroke = Pal?.OutlinePrimary ?? "#D1D5DB";
    string StrokeSmall = Pal?.Outline ?? "#D1D5DB";
    // Primary and OnPrimary are used only for the selected tile: its thicker border, and the round
    // badge with its glyph.
    string Primary = Pal?.Primary ?? "#2196F3";
    string OnPrimary = Pal?.OnPrimary ?? "#FFFFFF";
    // Cartes du récapitulatif : couleurs secondaires.
    string CardBg = Pal?.Secondary ?? "#EEEEEE";
    // CardBg and CardText colour only the three sample summary cards, so that view follows the
    // Secondary/OnSecondary roles rather than Surface.
    string CardText = Pal?.OnSecondary ?? "#1A1A1A";
    // close button: surcharge spécifique sinon Apparence générale
    var gClose = PS?.OverrideCloseButton ?? Gpal?.CloseButton;
    // The close circle defaults to 48 units and its glyph colour to OnSurface. With no glyph
    // configured, CGlyph is empty and the circle is drawn with nothing inside.
    int CSize = gClose?.Size ?? 48;
    string CColor = gClose?.Color ?? OnSurface;
    string CGlyph = gClose?.Glyph ?? "";
    // info button: surcharge spécifique sinon Apparence générale
    var gInfo = PS?.OverrideInfoButton ?? Gpal?.InfoButton;
    // The info icon defaults to 56 units. An empty InfoGlyph hides the info icon in both layouts,
    // because the tile and line branches check IsNullOrEmpty before drawing it.
    int InfoSize = gInfo?.Size ?? 56;
    string InfoGlyph = gInfo?.Glyph ?? "";
    // mode set & item layout: tuiles (grille) ou lignes, défauts onglet
    bool IsTiles = ItemLayoutMode == EKioskItemLayoutMode.Tile;
    // tiles + lines button styles
    var itemTile = PS?.EffectiveItemTileButton;
    // The mock reads the Effective tile and line button configs. The product-button editor further
    // down edits ProductItemTileButton and ProductItemLineButton instead.
    var itemLine = PS?.EffectiveItemLineButton;
    // In the lines layout the trailing info icon is sized from the line button's text font size
    // (26 by default), not from InfoSize.
    int LineArrowSize = itemLine?.Text?.FontSize ?? 26;
    // The stored column count is clamped to 1–5 for the mock. A stored 7 draws 5 columns, a stored
    // 0 draws 1, and a missing section draws 2.
    int Cols = Math.Clamp(PS?.ProductColumnsOrDefault ?? 2, 1, 5);
    // Gap is the grid gap between tiles in the mock, 14 when the section is missing.
    int Gap = PS?.ItemSpacing ?? 14;
    // These are the tile geometry defaults: a 270-unit tall cell, a 1-unit border and a 160 × 160
    // image. Line rows default to a 96 × 96 image. These are raw numbers that are passed through
    // Cqw with BorderRatio when styled.
    int TileH = itemTile?.Border?.Height ?? 270;
    string? TileR = itemTile?.Border?.CornerRadius;
    int TileBw = itemTile?.Border?.BorderWidth ?? 1;
    int ImgC = itemTile?.Image?.Height ?? 160;
    int ImgS = itemTile?.Image?.Width ?? 160;
    int ImgL = itemLine?.Image?.Height ?? 96;
    int ImgSl = itemLine?.Image?.Width ?? 96;
    // The Total, Cancel and Next labels go through ResolveText on their configured text objects.
    // The footer therefore shows the configured wording, while the header and item texts stay
    // fixed sample strings.
    string Total = ResolveText(PS?.TotalLabel);
    string Cancel = ResolveText(PS?.CancelButton?.Text);
    string Next = ResolveText(PS?.NextButton?.Text);
    // Both footer buttons default to 90 units tall. The footer styles also add a 24px minimum so
    // they stay usable when BorderRatio is small.
    int BottomCancelH = PS?.CancelButton?.Border?.Height ?? 90;
    int BottomNextH = PS?.NextButton?.Border?.Height ?? 90;

    // Mise en évidence de la zone en cours d'édition
    bool IsSelected(string zone) => subPanel == zone;
    // A selected zone gets a fixed indigo ring plus a soft shadow; any other zone gets
    // box-shadow:none.
    string SelGlow(string zone) => IsSelected(zone) ? "0 0 0 3px rgba(99,102,241,0.85), 0 4px 12px rgba(99,102,241,0.25)" : "none";
    // With nothing selected (empty subPanel) every zone is at full opacity. Once a zone is
    // selected, that zone stays at 1 and the other zones are set to 0.55.
    string SelOpacity(string zone) => subPanel == "" || IsSelected(zone) ? "1" : "0.55";

    __builder.OpenElement(0, "div");
    // Root of the tab: a two-column layout, with the preview column first and the options column
    // second.
    __builder.AddAttribute(1, "class", "tab-2col");

    // ================= PREVIEW COLUMN =================
    __builder.OpenElement(2, "div");
    // The preview column holds the kiosk mock and does not change with the options panel state.
    __builder.AddAttribute(3, "class", "tab-preview-col");

    __builder.OpenElement(4, "div");
    __builder.AddAttribute(5, "class", "kiosk-wrap");

    // === KIOSK PREVIEW ===
    __builder.OpenElement(6, "div");
    __builder.AddAttribute(7, "class", "kiosk");
    // container-type:inline-size makes this div a size container for the window inside it.
    // position:relative anchors the full-size dark layer that follows.
    __builder.AddAttribute(8, "style", "background:" + Wp + ";" + "container-type:inline-size;position:relative;");
    // Lays a 55% black layer over the wallpaper, so the mock reads as a dialog shown over a dimmed
    // screen.
    __builder.AddMarkupContent(9, "<div style=\"position:absolute;inset:0;background:rgba(0,0,0,0.55);\"></div>\r\n                ");
    __builder.OpenElement(10, "div");
    // A flex host that centres the window both ways and takes the remaining height.
    __builder.AddAttribute(11, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;");

    // === KIOSK WINDOW ===
    __builder.OpenElement(12, "div");
    // Clicking any part of the window not claimed by a child zone opens the WindowBehavior
    // editors. This covers the padding and the close circle, which has no handler of its own.
    __builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("WindowBehavior"); }));
    // OverlaySize(Brd) sets the window size and CqwStroke(Brd) its stroke. A vertical flex with
    // overflow hidden lets the middle product or summary area (flex:1) fill the space between the
    // header and footer, which do not shrink.
    __builder.AddAttribute(14, "style", string.Concat(OverlaySize(Brd), "background:", Surface, ";", CqwStroke(Brd), "border-radius:", CqwRadius(Radius, 20), ";padding:", Cqw(16, BorderRatio), ";box-sizing:border-box;display:flex;flex-direction:column;overflow:hidden;position:relative;box-shadow:", SelGlow("WindowBehavior"), ";opacity:", SelOpacity("WindowBehavior"), ";transition:all .15s;cursor:pointer;"));

    // === HEADER ===
    __builder.OpenElement(15, "div");
    __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Header"); }));
    // Stops the click from bubbling to the window div. Without it, the parent's own
    // OpenSubPanel("WindowBehavior") would also run after this one.
    __builder.AddEventStopPropagationAttribute(17, "onclick", true);
    __builder.AddAttribute(18, "style", string.Concat("cursor:pointer;box-shadow:", SelGlow("Header"), ";opacity:", SelOpacity("Header"), ";transition:all .15s;display:flex;flex-direction:column;flex-shrink:0;"));

    __builder.OpenElement(19, "div");
    // Inner header padding: 28 on top, 36 on the sides, nothing below. The title row and the
    // progress bars are stacked with a 22-unit gap.
    __builder.AddAttribute(20, "style", string.Concat("padding:", Cqw(28, BorderRatio), " ", Cqw(36, BorderRatio), " 0 ", Cqw(36, BorderRatio), ";display:flex;flex-direction:column;gap:", Cqw(22, BorderRatio), ";"));

    // Top line: title + step counter
    __builder.OpenElement(21, "div");
    // The title and step counter share one row, aligned on their bottom edge and pushed to
    // opposite ends.
    __builder.AddAttribute(22, "style", "display:flex;align-items:flex-end;justify-content:space-between;gap:" + Cqw(12, BorderRatio) + ";");
    // Title (demo text - menu name)
    __builder.OpenElement(23, "span");
    // The title is styled from TitleProductName, with 34 and OnSurface as the size and colour
    // arguments to CardTextStyle. The text is the fixed sample "Menu du midi", kept on one line
    // with an ellipsis.
    __builder.AddAttribute(24, "style", CardTextStyle(PS?.TitleProductName, BorderRatio, 34, OnSurface) + "white-space:nowrap;overflow:hidden;text-overflow:ellipsis;");
    __builder.AddContent(25, "Menu du midi");
    __builder.CloseElement(); // title span
    // Step counter (demo text)
    __builder.AddMarkupContent(26, "\r\n                                    \r\n                                    ");
    __builder.OpenElement(27, "span");
    // With default sizes, a right margin of 52 on top of the 36-unit header padding and the
    // 16-unit window padding puts the counter's right edge 104 units from the window edge. That
    // keeps it clear of the close circle, which spans 18 to 66 units from that edge.
    __builder.AddAttribute(28, "style", string.Concat(CardTextStyle(PS?.StepCounterLabel, BorderRatio, 26, OnBack), "margin-right:", Cqw(52, BorderRatio), ";white-space:nowrap;"));
    __builder.AddMarkupContent(29, "Étape 1/3");
    __builder.CloseElement(); // span1

    __builder.CloseElement(); // Top line div

    __builder.AddMarkupContent(30, "\r\n\r\n                                \r\n                                ");

    // Progress dots (4 dots, first one highlighted for demo)
    __builder.OpenElement(31, "div");
    __builder.AddAttribute(32, "style", "display:flex;gap:" + Cqw(10, BorderRatio) + ";");
    
    // Draws exactly four bars, with the first in OnSurface and the rest in Stroke. The count is
    // fixed and is not tied to the sample "1/3" in the counter.
    for(int cfg = 0; cfg < 4; cfg++)
    {
        __builder.OpenElement(33, "div");
        // The 2px minimum height keeps the bars visible when Cqw(7) comes out very small.
        __builder.AddAttribute(34, "style", string.Concat("width:", Cqw(110, BorderRatio), ";height:", Cqw(7, BorderRatio), ";min-height:2px;border-radius:", CqwRadius(null, 3), ";background:", cfg == 0 ? OnSurface : Stroke, ";"));
        __builder.CloseElement(); // element
    }
    __builder.CloseElement(); // dots

    __builder.CloseElement(); // h1

    __builder.AddMarkupContent(35, "\r\n\r\n                            ");

    // Modifier + limite line
    __builder.OpenElement(36, "div");
    // The modifier block sits below the header bars: 26 units of top padding, 36 at the sides, 10
    // below, with a 4-unit gap between the label and the hint.
    __builder.AddAttribute(37, "style", string.Concat("padding:", Cqw(26, BorderRatio), " ", Cqw(36, BorderRatio), " ", Cqw(10, BorderRatio), " ", Cqw(36, BorderRatio), ";display:flex;flex-direction:column;gap:", Cqw(4, BorderRatio), ";"));
    // Modifier label (demo - product name)
    __builder.OpenElement(38, "span");
    // The modifier label is styled from TitleModifier at 30 units in OnSurface, with the fixed
    // sample text "Plat".
    __builder.AddAttribute(39, "style", string.Concat(CardTextStyle(PS?.TitleModifier, BorderRatio, 30, OnSurface), "text-align:left;"));
    __builder.AddContent(40, "Plat");
    __builder.CloseElement(); // mod
    // Constraint hint (demo - validation button text)
    __builder.AddMarkupContent(41, "\r\n                                ");
    __builder.OpenElement(42, "span");
    // The selection-rule hint is styled from ValidationButton. That is the same config the Header
    // panel's "Règle de sélection" entry opens, so edits there show up on this line.
    __builder.AddAttribute(43, "style", string.Concat(CardTextStyle(PS?.ValidationButton, BorderRatio, 19, OnBack), "text-align:left;"));
    __builder.AddMarkupContent(44, "Choisissez 1 élément");
    __builder.CloseElement(); // hint span

    __builder.CloseElement(); // Modifier + limite line div
    __builder.CloseElement(); // Header
    // Vue sélectionnée : Cartes du récapitulatif
    if (subPanel == "Summary")
    {
        // === CARTES DU RÉCAPITULATIF (vue sélectionnée) ===
        __builder.OpenElement(45, "div");
        // The middle area shows the three sample summary cards only while the Summary editors are
        // open. Every other state, including no selection, shows the product list instead.
        __builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Summary"); }));
        __builder.AddEventStopPropagationAttribute(47, "onclick", true);
        __builder.AddAttribute(48, "style", string.Concat("flex:1;min-height:0;overflow:hidden;cursor:pointer;box-shadow:", SelGlow("Summary"), ";opacity:", SelOpacity("Summary"), ";transition:all .15s;"));
        __builder.OpenElement(49, "div");
        __builder.AddAttribute(50, "style", "padding:0 " + Cqw(36, BorderRatio) + ";display:flex;flex-direction:column;gap:" + Cqw(12, BorderRatio) + ";");

        // Draws three fixed cards numbered 1 to 3 via col + 1. Each card has a category label and
        // a chosen-item line on the left and a "Modifier" link on the right.
        for(int col = 0; col < 3; col++)
        {
            __builder.OpenElement(51, "div");
            __builder.AddAttribute(52, "style", string.Concat("display:flex;align-items:center;gap:", Cqw(14, BorderRatio), ";box-sizing:border-box;padding:", Cqw(18, BorderRatio), " ", Cqw(18, BorderRatio), ";background:", CardBg, ";border:1px solid ", Stroke, ";border-radius:6px;"));
            __builder.OpenElement(53, "div");
            __builder.AddAttribute(54, "style", string.Concat("flex:1;min-width:0;display:flex;flex-direction:column;gap:", Cqw(4, BorderRatio), ";"));
            __builder.OpenElement(55, "span");
            // The category label is styled from SummaryCategoryLabel at 16 in CardText, with extra
            // letter-spacing and 0.85 opacity on top.
            __builder.AddAttribute(56, "style", CardTextStyle(PS?.SummaryCategoryLabel, BorderRatio, 16, CardText) + "letter-spacing:1px;opacity:0.85;");
            __builder.AddMarkupContent(57, "CATÉGORIE ");
            __builder.AddContent(58, col + 1);
            __builder.CloseElement(); // lbl
            __builder.AddMarkupContent(59, "\r\n                                                ");
            __builder.OpenElement(60, "span");
            // The chosen-item line is styled from SummarySelectionLabel at 24, which is the config
            // the "Choix retenus" editor opens.
            __builder.AddAttribute(61, "style", CardTextStyle(PS?.SummarySelectionLabel, BorderRatio, 24, CardText));
            __builder.AddMarkupContent(62, "Élément choisi");
            __builder.CloseElement(); // val
            __builder.CloseElement(); // inner
            __builder.AddMarkupContent(63, "\r\n                                            ");
            __builder.OpenElement(64, "span");
            // margin-left:auto and flex-shrink:0 pin the underlined Modifier link to the right
            // edge. The link stays whole while the text block on its left absorbs any lack of
            // width.
            __builder.AddAttribute(65, "style", CardTextStyle(PS?.SummaryEditLabel, BorderRatio, 18, CardText) + "text-decoration:underline;white-space:nowrap;flex-shrink:0;margin-left:auto;");
            __builder.AddContent(66, "Modifier");
            __builder.CloseElement(); // ed
            __builder.CloseElement(); // card
        }

        __builder.CloseElement(); // cards
        __builder.CloseElement(); // Summary
    }
    else
    {
        // === ITEMS (set display) — vue sélectionnée ===
        __builder.OpenElement(67, "div");
        // Clicking the product area opens the Products editors. Stopping propagation keeps the
        // window click handler from firing as well.
        __builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Products"); }));
        __builder.AddEventStopPropagationAttribute(69, "onclick", true);
        // flex:1 with min-height:0 lets this area shrink below its content. Any extra tiles or
        // rows are clipped rather than pushing the footer out of the window.
        __builder.AddAttribute(70, "style", string.Concat("flex:1;min-height:0;overflow:hidden;cursor:pointer;box-shadow:", SelGlow("Products"), ";opacity:", SelOpacity("Products"), ";transition:all .15s;"));

        if (IsTiles)
        {
            // Tuiles — grille
            __builder.OpenElement(71, "div");
            // A grid of Cols equal columns with Gap spacing. With the defaults (2 columns, gap 14)
            // the template reads repeat(2, 1fr), and the gap goes through Cqw like every other
            // length.
            __builder.AddAttribute(72, "style", "margin:0 " + Cqw(30, BorderRatio) + @";display:grid;grid-template-columns:repeat(" + Cols + @", 1fr);gap:" +
                Cqw(Gap, BorderRatio) + @";align-content:start;");
            // Draws three rows' worth of sample tiles: Cols = 2 gives 6 cells and Cols = 5 gives
            // 15. Only cell 0 is drawn as selected.
            for (int cts = 0; cts < Cols * 3; cts++)
            {
                bool sel = cts == 0;
                __builder.OpenElement(73, "div");
                // The selected cell gets a border of TileBw + 2 in Primary (the default 1 becomes
                // 3); the others get TileBw in StrokeSmall. Corner radius and height come from the
                // tile button's border config.
                __builder.AddAttribute(74, "style", string.Concat("height:", Cqw(TileH, BorderRatio), ";box-sizing:border-box;background:", Surface, ";border:" + Cqw(sel ? TileBw + 2 : TileBw, BorderRatio) + " solid " + (sel ? Primary : StrokeSmall) + @";border-radius:" +
                    CqwRadius(TileR, 8) + @";position:relative;display:flex;flex-direction:column;align-items:center;justify-content:center;padding:" +
                    Cqw(8, BorderRatio) + " " + Cqw(6, BorderRatio) + @";overflow:hidden;"));
                __builder.OpenElement(75, "div");
                // Cycles through four placeholder image classes: cells 0–3 get 1–4, cell 4 gets 1
                // again, and cell 5 gets 2. max-width:100% keeps a wide image inside narrow cells.
                __builder.AddAttribute(76, "class", "k-product-img-" + ((cts % 4) + 1));
                __builder.AddAttribute(77, "style", "height:" + Cqw(ImgC, BorderRatio) + ";width:" + Cqw(ImgS, BorderRatio) + ";max-width:100%;border-radius:6px;flex-shrink:0;");
                __builder.CloseElement(); // img ph
                __builder.AddMarkupContent(78, "\r\n                                            ");

                __builder.OpenElement(79, "span");
                // The item name follows the effective tile button's text config, with 22 and
                // OnSurface passed as its size and colour arguments.
                __builder.AddAttribute(80, "style", string.Concat(CardTextStyle(itemTile?.Text, BorderRatio, 22, OnSurface, true), "margin-top:", Cqw(6, BorderRatio), ";text-align:center;"));
                __builder.AddMarkupContent(81, "Élément menu");
                __builder.CloseElement(); // item name
                __builder.AddMarkupContent(82, "\r\n                                            ");

                __builder.OpenElement(83, "span");
                // The price text uses ProductItemPriceText in both layouts. It is the same object
                // that the product-button editor receives as PriceTextConfig.
                __builder.AddAttribute(84, "style", string.Concat(CardTextStyle(PS?.ProductItemPriceText, BorderRatio, 19, OnBack, true), "margin-top:", Cqw(2, BorderRatio), ";text-align:center;"));
                __builder.AddContent(85, "+ ");
                __builder.AddContent(86, StoreCurrency.Format(0.00m));
                __builder.CloseElement(); // price text

                // Info icon + check mark
                if (!string.IsNullOrEmpty(InfoGlyph))
                {
                    __builder.OpenElement(87, "span");
                    // The info icon is positioned 4 units from the tile's top-right corner, using
                    // the MaterialIcons font at InfoSize and coloured OnSurface. position:relative
                    // on the tile anchors it.
                    __builder.AddAttribute(88, "style", "position:absolute;top:" + Cqw(4, BorderRatio) + ";right:" + Cqw(4, BorderRatio) +
                        ";font-family:'MaterialIcons';font-size:" + Cqw(InfoSize, BorderRatio) + ";color:" + OnSurface + ";line-height:1;");
                    __builder.AddContent(89, InfoGlyph);
                    __builder.CloseElement(); // info content
                }
                if (sel)
                {
                    __builder.OpenElement(90, "span");
                    // The selected tile's badge is a 36-unit circle in Primary, in the top-left
                    // corner, with its glyph in OnPrimary.
                    __builder.AddAttribute(91, "style", "position:absolute;top:" + Cqw(8, BorderRatio) + ";left:" + Cqw(8, BorderRatio) + ";width:" + Cqw(36, BorderRatio) + ";height:" + Cqw(36, BorderRatio) + ";border-radius:50%;background:" + Primary + ";color:" + OnPrimary + ";display:flex;align-items:center;justify-content:center;font-family:'MaterialIcons';font-size:" + Cqw(20, BorderRatio) + ";line-height:1;");
                    __builder.AddContent(92, "\uE5CA");
                    __builder.CloseElement(); // check content
                }
                __builder.CloseElement(); // cells
            }
            __builder.CloseElement(); // grid
        }
        else
        {
            // Lignes — liste CDV : filet inférieur + checkbox carrée.
            __builder.OpenElement(93, "div");
            // The lines list is a vertical stack with 36 units of side padding. Each row draws its
            // own bottom rule, so there are no gaps between rows.
            __builder.AddAttribute(94, "style", "padding:0 " + Cqw(36, BorderRatio) + ";display:flex;flex-direction:column;");
            // Always draws six sample rows, whatever the column setting, because columns apply
            // only to the tile grid. Row 0 is the selected one.
            for (int ctl = 0; ctl < 6; ctl++)
            {
                // inset fills the inside of the square checkbox: OnSurface for row 0 and
                // transparent for the rest, so only the first row appears ticked.
                var inset = ctl == 0 ? OnSurface : "transparent";
                __builder.OpenElement(95, "div");
                __builder.AddAttribute(96, "style", "border-bottom:1px solid " + Stroke + @";");
                __builder.OpenElement(97, "div");
                __builder.AddAttribute(98, "style", "display:flex;align-items:center;gap:" + Cqw(12, BorderRatio) + @";padding:" + Cqw(20, BorderRatio) + @" 0;");
                __builder.OpenElement(99, "div");
                // Uses the same four-class image cycle as the tiles, driven by the row index (row
                // 4 gets class 1).
                __builder.AddAttribute(100, "class", "k-product-img-" + ((ctl % 4) + 1));
                __builder.AddAttribute(101, "style", "height:" + Cqw(ImgL, BorderRatio) + ";width:" + Cqw(ImgSl, BorderRatio) + ";border-radius:8px;flex-shrink:0;");
                __builder.CloseElement(); // img ph
                __builder.AddMarkupContent(102, "\r\n                                                ");
                __builder.OpenElement(103, "div");
                __builder.AddAttribute(104, "style", "flex:1;min-width:0;display:flex;flex-direction:column;gap:" + Cqw(2, BorderRatio) + @";margin-left:" + Cqw(6, BorderRatio) + @";");
                __builder.OpenElement(105, "div");
                __builder.AddAttribute(106, "style", "display:flex;align-items:center;gap:" + Cqw(4, BorderRatio) + @";min-width:0;");
                __builder.OpenElement(107, "span");
                // The name row is ellipsized on one line so that the info icon and the checkbox
                // keep their place when the width is tight.
                __builder.AddAttribute(108, "style", CardTextStyle(itemLine?.Text, BorderRatio, 26, OnSurface, true) + "text-align:left;white-space:nowrap;overflow:hidden;text-overflow:ellipsis;");
                __builder.AddMarkupContent(109, "Élément menu ");
                __builder.AddContent(110, ctl + 1);
                __builder.CloseElement(); // name
                if (!string.IsNullOrEmpty(InfoGlyph))
                {
                    __builder.OpenElement(111, "span");
                    // In line mode the info glyph sits right after the name, in OnBack, sized by
                    // LineArrowSize rather than InfoSize.
                    __builder.AddAttribute(112, "style", "font-family:'MaterialIcons';font-size:" + Cqw(LineArrowSize, BorderRatio) + ";color:" + OnBack + ";line-height:1;flex-shrink:0;");
                    __builder.AddContent(113, InfoGlyph);
                    __builder.CloseElement(); // arrow
                }
                __builder.CloseElement(); // name row
                __builder.AddMarkupContent(114, "\r\n                                                    ");
                __builder.OpenElement(115, "span");
                // The price uses the same ProductItemPriceText config as the tiles, with a left
                // text alignment instead of centred.
                __builder.AddAttribute(116, "style", CardTextStyle(PS?.ProductItemPriceText, BorderRatio, 19, OnBack, true) + "text-align:left;");
                __builder.AddContent(117, "+ ");
                __builder.AddContent(118, StoreCurrency.Format(0.00m));
                __builder.CloseElement(); // price
                __builder.CloseElement(); // body
                __builder.AddMarkupContent(119, "\r\n                                                ");
                // Checkbox
                __builder.OpenElement(120, "div");
                // The checkbox is a 34-unit square with a 10px minimum, an OnBack border and 4
                // units of padding. The inner fill therefore shows as a smaller inset square.
                __builder.AddAttribute(121, "style", "width:" + Cqw(34, BorderRatio) + ";height:" + Cqw(34, BorderRatio) + ";min-width:10px;min-height:10px;box-sizing:border-box;border:1.5px solid " + OnBack + ";border-radius:4px;flex-shrink:0;margin-left:" + Cqw(14, BorderRatio) + ";padding:" + Cqw(4, BorderRatio) + ";");
                __builder.OpenElement(122, "div");
                __builder.AddAttribute(123, "style", "width:100%;height:100%;border-radius:2px;background:" + inset + ";");
                __builder.CloseElement(); // checkbox box
                __builder.CloseElement(); // checkbox
                __builder.CloseElement(); // row
                __builder.CloseElement(); // item
            }
            __builder.CloseElement(); // list
        }

        __builder.CloseElement(); // Items
    }
    // === FOOTER ===
    __builder.OpenElement(124, "div");
    // Clicking the footer opens the Footer editors; it stops propagation for the same reason as
    // the header.
    __builder.AddAttribute(125, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Footer"); }));
    __builder.AddEventStopPropagationAttribute(126, "onclick", true);
    // The footer padding is 18 on top, 36 at the sides and 30 at the bottom. The total row and the
    // button row are stacked with a 14-unit gap.
    __builder.AddAttribute(127, "style", string.Concat("flex-shrink:0;padding:", Cqw(18, BorderRatio), " ", Cqw(36, BorderRatio), " ", Cqw(30, BorderRatio), " ", Cqw(36, BorderRatio), ";display:flex;flex-direction:column;gap:", Cqw(14, BorderRatio), ";cursor:pointer;box-shadow:", SelGlow("Footer"), ";opacity:", SelOpacity("Footer"), ";transition:all .15s;"));
    // Total row (right-bottom-aligned, like kiosk)
    __builder.OpenElement(128, "div");
    // The total row is right-aligned, and the label and amount share a text baseline so different
    // font sizes still line up.
    __builder.AddAttribute(129, "style", "display:flex;align-items:baseline;justify-content:flex-end;gap:" + Cqw(8, BorderRatio) + ";");
    __builder.OpenElement(130, "span");
    // The Total label is styled from TotalLabel, the same object the Total editor and
    // TotalLabelText write to.
    __builder.AddAttribute(131, "style", CardTextStyle(PS?.TotalLabel, BorderRatio, 22, OnSurface));
    __builder.AddContent(132, Total);
    __builder.CloseElement(); // 'Total'
    __builder.AddMarkupContent(133, "\r\n                                ");
    __builder.OpenElement(134, "span");
    // The sample amount's style is fixed (bold, 34 units, OnSurface) and does not come from any
    // config.
    __builder.AddAttribute(135, "style", "color:" + OnSurface + ";font-weight:700;font-size:" + Cqw(34, BorderRatio) + ";");
    __builder.AddContent(136, StoreCurrency.Format(12.90m));
    __builder.CloseElement(); // total
    __builder.CloseElement(); // total row
    __builder.AddMarkupContent(137, "\r\n                            ");

    // Navigation buttons row (Cancel on left, Next on right)
    __builder.OpenElement(138, "div");
    // Two equal grid columns hold the two buttons: Cancel on the left and Next on the right.
    __builder.AddAttribute(139, "style", "display:grid;grid-template-columns:1fr 1fr;gap:" + Cqw(16, BorderRatio) + ";align-items:center;");
    __builder.OpenElement(140, "div");
    // The Cancel background comes from its border BackColor, or is transparent. Its height is
    // BottomCancelH and its corner radius comes from its border config, with 8 passed as the
    // second argument.
    __builder.AddAttribute(141, "style", string.Concat("height:", Cqw(BottomCancelH, BorderRatio), ";min-height:24px;box-sizing:border-box;background:", PS?.CancelButton?.Border?.BackColor ?? "transparent", ";border-radius:", CqwRadius(PS?.CancelButton?.Border?.CornerRadius, 8), ";display:flex;align-items:center;justify-content:center;"));
    __builder.OpenElement(142, "span");
    __builder.AddAttribute(143, "style", CardTextStyle(PS?.CancelButton?.Text, BorderRatio, 24, OnSurface));
    __builder.AddContent(144, Cancel);
    __builder.CloseElement(); // cn
    __builder.CloseElement(); // Cancel

    __builder.AddMarkupContent(145, "\r\n                                ");

    __builder.OpenElement(146, "div");
    // Next follows the same rules as Cancel, plus 26 units of horizontal padding.
    __builder.AddAttribute(147, "style", string.Concat("height:", Cqw(BottomNextH, BorderRatio), ";min-height:24px;box-sizing:border-box;background:", PS?.NextButton?.Border?.BackColor ?? "transparent", ";border-radius:", CqwRadius(PS?.NextButton?.Border?.CornerRadius, 8), ";display:flex;align-items:center;justify-content:center;padding:0 ", Cqw(26, BorderRatio), ";"));
    __builder.OpenElement(148, "span");
    __builder.AddAttribute(149, "style", CardTextStyle(PS?.NextButton?.Text, BorderRatio, 24, OnSurface));
    __builder.AddContent(150, Next);
    __builder.CloseElement(); // span
    __builder.CloseElement(); // nxt
    __builder.CloseElement(); // bot row
    __builder.CloseElement(); // Footer
    __builder.AddMarkupContent(151, "\r\n\r\n                        \r\n                        ");

    // CLOSE button (top-right circle, like kiosk)
    __builder.OpenElement(152, "div");
    // The close circle is absolutely positioned 18 units from the window's top-right corner and is
    // CSize wide and tall. The 14px minimum keeps it visible at small BorderRatio, and it is
    // filled with Surface.
    __builder.AddAttribute(153, "style", "position:absolute;top:" + Cqw(18, BorderRatio) + ";right:" + Cqw(18, BorderRatio) +
        ";width:" + Cqw(CSize, BorderRatio) + ";height:" + Cqw(CSize, BorderRatio) +
        ";min-width:14px;min-height:14px;border-radius:50%;background:" + Surface + ";display:flex;align-items:center;justify-content:center;");
    __builder.OpenElement(154, "span");
    // The glyph's font size is fixed at 26 units whatever CSize is. Its colour is CColor, which
    // falls back to OnSurface.
    __builder.AddAttribute(155, "style", "font-family:'MaterialIcons';font-size:" + Cqw(26, BorderRatio) + ";color:" + CColor + ";line-height:1;");
    __builder.AddContent(156, CGlyph);
    __builder.CloseElement(); // close content
    __builder.CloseElement(); // close
    __builder.CloseElement(); // kiosk window

    __builder.CloseElement(); // centering host
    __builder.CloseElement(); // kiosk
    __builder.CloseElement(); // wrap

    __builder.CloseElement(); // preview col
    __builder.AddMarkupContent(157, "\r\n\r\n    ");
    
    // ================= OPTIONS COLUMN =================
    __builder.OpenElement(158, "div");
    // The options column gets an extra "open" class while OptionsPanelOpen is true. Apart from
    // that class, the column markup depends only on subPanel.
    __builder.AddAttribute(159, "class", string.Concat("tab-opts-col kiosk-tab-opts ", OptionsPanelOpen ? "open" : ""));
    // With no zone selected, the column lists five zone-pick buttons in the order WindowBehavior,
    // Header, Products, Footer, Summary. Each button only calls OpenSubPanel with its key. These
    // keys must match the strings tested in the preview and in the editor branches below.
    if (subPanel == "")
    {
    // The picker header and the explanatory note are static markup with no bindings.
    __builder.AddMarkupContent(160, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Menu (set)</span></div>\r\n            ");
    __builder.OpenElement(161, "div");
    __builder.AddAttribute(162, "class", "opts-body");
    __builder.AddAttribute(163, "style", "padding:24px;display:flex;flex-direction:column;gap:14px;");
    __builder.AddMarkupContent(164, "<div style=\"font-size:14px;color:#666;line-height:1.5;padding:14px;border-radius:12px;background:#FAFAF8;border:1px dashed rgba(0,0,0,0.10);\">\r\n                    Sélectionnez une section ci-dessous pour configurer ses options :\r\n                </div>\r\n                ");
    __builder.OpenElement(165, "button");
    __builder.AddAttribute(166, "type", "button");
    __builder.AddAttribute(167, "class", "zone-pick");
    __builder.AddAttribute(168, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("WindowBehavior"); }));
    __builder.AddMarkupContent(169, "<span class=\"zone-pick-num\">1</span>\r\n                    ");
    __builder.AddMarkupContent(170, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Dialogue &amp; Comportement</span>\r\n                        <span class=\"zone-pick-sub\">Bordure, auto-advance, bouton fermer</span></span>\r\n                    ");
    __builder.AddMarkupContent(171, "<span class=\"zone-pick-arr\">›</span>");
    __builder.CloseElement();
    __builder.AddMarkupContent(172, "\r\n                ");
    __builder.OpenElement(173, "button");
    __builder.AddAttribute(174, "type", "button");
    __builder.AddAttribute(175, "class", "zone-pick");
    __builder.AddAttribute(176, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Header"); }));
    __builder.AddMarkupContent(177, "<span class=\"zone-pick-num\">2</span>\r\n                    ");
    __builder.AddMarkupContent(178, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Entête</span>\r\n                        <span class=\"zone-pick-sub\">Titre, règle, compteur d'étape</span></span>\r\n                    ");
    __builder.AddMarkupContent(179, "<span class=\"zone-pick-arr\">›</span>");
    __builder.CloseElement();
    __builder.AddMarkupContent(180, "\r\n                ");
    __builder.OpenElement(181, "button");
    __builder.AddAttribute(182, "type", "button");
    __builder.AddAttribute(183, "class", "zone-pick");
    __builder.AddAttribute(184, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Products"); }));
    __builder.AddMarkupContent(185, "<span class=\"zone-pick-num\">3</span>\r\n                    ");
    __builder.AddMarkupContent(186, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Zone Produits</span>\r\n                        <span class=\"zone-pick-sub\">Présentation, bouton produit, bouton info</span></span>\r\n                    ");
    __builder.AddMarkupContent(187, "<span class=\"zone-pick-arr\">›</span>");
    __builder.CloseElement();
    __builder.AddMarkupContent(188, "\r\n                ");
    __builder.OpenElement(189, "button");
    __builder.AddAttribute(190, "type", "button");
    __builder.AddAttribute(191, "class", "zone-pick");
    __builder.AddAttribute(192, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Footer"); }));
    __builder.AddMarkupContent(193, "<span class=\"zone-pick-num\">4</span>\r\n                    ");
    __builder.AddMarkupContent(194, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Pied de page</span>\r\n                        <span class=\"zone-pick-sub\">Total, Annuler, Retour, Suivant, Terminer</span></span>\r\n                    ");
    __builder.AddMarkupContent(195, "<span class=\"zone-pick-arr\">›</span>");
    __builder.CloseElement();
    __builder.AddMarkupContent(196, "\r\n                ");
    __builder.OpenElement(197, "button");
    __builder.AddAttribute(198, "type", "button");
    __builder.AddAttribute(199, "class", "zone-pick");
    __builder.AddAttribute(200, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { OpenSubPanel("Summary"); }));
    __builder.AddMarkupContent(201, "<span class=\"zone-pick-num\">5</span>\r\n                    ");
    __builder.AddMarkupContent(202, "<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">Cartes du récapitulatif</span>\r\n                        <span class=\"zone-pick-sub\">Titre, cartes (libellé, choix, bouton modifier)</span></span>\r\n                    ");
    __builder.AddMarkupContent(203, "<span class=\"zone-pick-arr\">›</span>");
    __builder.CloseElement();
    __builder.CloseElement();
    }
    else {
    // The sub-panel header has a back arrow that calls CloseSubPanel and a title from ZoneTitle.
    // ZoneTitle maps the five zone keys to French titles and returns an empty string for any other
    // key.
    __builder.OpenElement(204, "div");
    __builder.AddAttribute(205, "class", "sub-hd");
    __builder.OpenElement(206, "button");
    __builder.AddAttribute(207, "type", "button");
    __builder.AddAttribute(208, "class", "sub-back");
    __builder.AddAttribute(209, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CloseSubPanel));
    __builder.AddMarkupContent(210, "‹");
    __builder.CloseElement();
    __builder.AddMarkupContent(211, "\r\n                ");
    __builder.OpenElement(212, "span");
    __builder.AddAttribute(213, "class", "sub-title");
    __builder.AddContent(214, ZoneTitle);
    __builder.CloseElement();
    __builder.CloseElement();
    __builder.AddMarkupContent(215, "\r\n            ");
    __builder.OpenElement(216, "div");
    __builder.AddAttribute(217, "class", "sub-body");
    __builder.AddAttribute(218, "style", "padding:0;");
    __builder.OpenElement(219, "div");
    __builder.AddAttribute(220, "class", "opts-body");
    // The editor groups below are separate if blocks on subPanel. Each of the five keys renders
    // exactly one group, and an unknown key leaves the body empty under a blank title.
    if (subPanel == "WindowBehavior") {
    __builder.OpenComponent<KioskOptsSection>(221);
    __builder.AddComponentParameter(222, "Title", "Forme de la fenêtre");
    __builder.AddComponentParameter(223, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
    // Each KioskOptsSection binds its open state to one of the s fields through
    // Expanded/ExpandedChanged, so a collapsed section stays collapsed across renders.
    __builder.AddComponentParameter(224, "Expanded", s0);
    __builder.AddComponentParameter(225, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s0 = __value));
    __builder.AddAttribute(226, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(227, "div");
    __builder2.AddAttribute(228, "class", "opts-sec-body");
    // While the product set has no border of its own, this shows the inheritance note and a button
    // that creates one. The mock already falls back to the general border through Brd in that
    // case.
    if (PS!=null&&PS.Border==null) {
    __builder2.AddMarkupContent(229, "<div style=\"font-size:11px;color:#888;margin-bottom:6px;line-height:1.3;\">\r\n                                        Hérite de la bordure générale (onglet Apparence générale).\r\n                                    </div>\r\n                                    ");
    __builder2.OpenComponent<MudBlazor.MudButton>(230);
    __builder2.AddComponentParameter(231, "Variant", MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(232, "Color", MudBlazor.Color.Primary);
    __builder2.AddComponentParameter(233, "Size", MudBlazor.Size.Small);
    // The override starts as a copy of the general border, so creating it changes nothing visible
    // until edited. The role falls back to Surface when the general border has none.
    __builder2.AddComponentParameter(234, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
        // If the general border has no role, the copy uses Surface as its role.
        var defaultRole = Gpal?.Border?.Role ?? UIBorderRole.Surface;
        var b = PS!;
        // The Capacity flags limit the new override to editable height, width and corner radius.
        b.Border = new UIBorderConfig { Role = defaultRole, BackColor = Gpal?.Border?.BackColor, BorderColor = Gpal?.Border?.BorderColor, BorderWidth = Gpal?.Border?.BorderWidth, CornerRadius = Gpal?.Border?.CornerRadius, Height = Gpal?.Border?.Height, Width = Gpal?.Border?.Width, HeightPercent = Gpal?.Border?.HeightPercent, WidthPercent = Gpal?.Border?.WidthPercent, Margin = Gpal?.Border?.Margin, Capacity = UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius };
        Save();
    }));
    __builder2.AddAttribute(235, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.AddContent(236, "Surcharger la bordure (Optionnel)");
    }
    ));
    __builder2.CloseComponent();
    }
    else if (PS!=null) {
    // Once the override exists, it is edited with sizes shown as percentages. OnAdvance opens the
    // full border dialog through Model for the same object, passing true.
    __builder2.OpenComponent<UIBorderConfigEntryView>(237);
    __builder2.AddComponentParameter(238, "BorderConfig", PS.Border);
    __builder2.AddComponentParameter(239, "SizeAsPercent", true);
    __builder2.AddComponentParameter(240, "OnAdvance", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS!.Border!, true); }));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(241, "\r\n                                    ");
    __builder2.OpenComponent<MudBlazor.MudButton>(242);
    __builder2.AddComponentParameter(243, "Variant", MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(244, "Color", MudBlazor.Color.Error);
    __builder2.AddComponentParameter(245, "Size", MudBlazor.Size.Small);
    __builder2.AddComponentParameter(246, "Style", "margin-top:8px;");
    __builder2.AddComponentParameter(247, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
        // Setting Border back to null removes the override. On the next render both the mock (via
        // Brd) and this section fall back to the general border.
        PS!.Border = null;
        Save();
    }));
    __builder2.AddComponentParameter(248, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.AddContent(249, "Supprimer la surcharge");
    }
    ));
    __builder2.CloseComponent();
    }
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    __builder.OpenComponent<KioskOptsSection>(250);
    __builder.AddComponentParameter(251, "Title", "Comportement automatique");
    __builder.AddComponentParameter(252, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>");
    // This section's state is s14: the selection-mode switch and the auto-advance delay slider.
    __builder.AddComponentParameter(253, "Expanded", s14);
    __builder.AddComponentParameter(254, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s14 = __value));
    __builder.AddAttribute(255, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(256, "div");
    __builder2.AddAttribute(257, "class", "opts-sec-body");
    __builder2.AddAttribute(258, "style", "gap:14px;");
    __builder2.OpenElement(259, "div");
    __builder2.AddAttribute(260, "class", "edit-row");
    __builder2.AddMarkupContent(261, "<div class=\"edit-label\">Mode sélection</div>\r\n                                    ");
    __builder2.OpenElement(262, "div");
    __builder2.AddAttribute(263, "style", "display:flex;align-items:center;gap:10px;");
    __builder2.OpenElement(264, "span");
    __builder2.AddAttribute(265, "style", "font-size:14px;color:#9CA3AF;");
    __builder2.AddContent(266, PS?.IsAutoAdvanceEnabled ?? true ? "Automatique" : "Manuel");
    __builder2.CloseElement();
    __builder2.AddMarkupContent(267, "\r\n                                        ");
    __builder2.OpenComponent<MudBlazor.MudSwitch<bool>>(268);
    // Shows true when the section is missing, which matches the label above. Changes go through
    // OnAutoAdvanceModeChanged, which saves.
    __builder2.AddComponentParameter(269, "Value", PS?.IsAutoAdvanceEnabled ?? true);
    __builder2.AddComponentParameter(270, "ValueChanged", EventCallback.Factory.Create<bool>(this, OnAutoAdvanceModeChanged));
    __builder2.AddComponentParameter(271, "Color", MudBlazor.Color.Primary);
    __builder2.AddComponentParameter(272, "Class", "ma-0");
    __builder2.CloseComponent();
    __builder2.CloseElement();
    __builder2.CloseElement();
    __builder2.AddMarkupContent(273, "\r\n                                ");
    __builder2.OpenElement(274, "div");
    __builder2.AddAttribute(275, "class", "edit-row");
    __builder2.AddMarkupContent(276, "<div class=\"edit-label\">Délai auto</div>\r\n                                    ");
    __builder2.OpenElement(277, "div");
    __builder2.AddAttribute(278, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
    __builder2.OpenComponent<KioskSlider>(279);
    __builder2.AddComponentParameter(280, "Min", 0);
    // The 0–5000 range and 50 ms step come only from this slider; OnDelayChanged stores the value
    // without checking it.
    __builder2.AddComponentParameter(281, "Max", 5000);
    __builder2.AddComponentParameter(282, "Step", 50);
    __builder2.AddComponentParameter(283, "Value", (PS?.AutoAdvanceDelayMs ?? 300));
    __builder2.AddComponentParameter(284, "ValueChanged", EventCallback.Factory.Create<int>(this, OnDelayChanged));
    __builder2.AddComponentParameter(285, "Color", MudBlazor.Color.Primary);
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(286, "\r\n                                        ");
    __builder2.OpenElement(287, "span");
    __builder2.AddAttribute(288, "class", "inp-unit");
    __builder2.AddAttribute(289, "style", "font-weight:600; min-width:55px; text-align:right;");
    // The readout repeats the slider value, showing 300 when the section is missing, and is
    // followed by " ms".
    __builder2.AddContent(290, (PS?.AutoAdvanceDelayMs ?? 300));
    __builder2.AddContent(291, " ms");
    __builder2.CloseElement();
    __builder2.CloseElement();
    __builder2.CloseElement();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Bouton Fermer
    __builder.OpenComponent<KioskOptsSection>(292);
    __builder.AddComponentParameter(293, "Title", "Surcharge Bouton Fermer (Optionnel)");
    __builder.AddComponentParameter(294, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(295, "Expanded", s4);
    __builder.AddComponentParameter(296, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s4 = __value));
    __builder.AddAttribute(297, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(298, "div");
    __builder2.AddAttribute(299, "class", "opts-sec-body");
    // While no close-button override exists, this offers to create one. The mock uses gClose,
    // which falls back to the general close button.
    if (PS!=null&&PS.OverrideCloseButton==null) {
    __builder2.OpenComponent<MudBlazor.MudButton>(300);
    __builder2.AddComponentParameter(301, "Variant", MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(302, "Color", MudBlazor.Color.Primary);
    __builder2.AddComponentParameter(303, "Size", MudBlazor.Size.Small);
    __builder2.AddComponentParameter(304, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
        var b = PS!;
        // The override copies the general close button's colour, size and glyph. Size falls back
        // to 48 to match the mock default. The glyph falls back to a fixed icon code so the new
        // override is never drawn empty.
        b.OverrideCloseButton = new UIImageButtonConfig { Role = UITextRole.Free, Color = Gpal?.CloseButton?.Color, Size = Gpal?.CloseButton?.Size ?? 48, Glyph = Gpal?.CloseButton?.Glyph ?? "\uE5CD" };
        Save();
    }));
    __builder2.AddAttribute(305, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.AddContent(306, "Surcharger le bouton Fermer (Croix)");
    }
    ));
    __builder2.CloseComponent();
    }
    else if (PS!=null) {
    __builder2.OpenComponent<UIImageButtonConfigEntryView>(307);
    // Edits the override object directly. OnChanged is wired to Save so changes made in the entry
    // view are persisted.
    __builder2.AddComponentParameter(308, "ImageButtonConfig", PS!.OverrideCloseButton);
    __builder2.AddComponentParameter(309, "OnChanged", EventCallback.Factory.Create(this, Save));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(310, "\r\n                                    ");
    __builder2.OpenComponent<MudBlazor.MudButton>(311);
    __builder2.AddComponentParameter(312, "Variant", MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(313, "Color", MudBlazor.Color.Error);
    __builder2.AddComponentParameter(314, "Size", MudBlazor.Size.Small);
    __builder2.AddComponentParameter(315, "Style", "margin-top:8px;");
    __builder2.AddComponentParameter(316, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
        // Clearing the override makes gClose fall back to the general close button in the mock.
        PS!.OverrideCloseButton = null;
        Save();
    }));
    __builder2.AddComponentParameter(317, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.AddContent(318, "Supprimer la surcharge");
    }
    ));
    __builder2.CloseComponent();
    }
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    }
    // The Header panel shows three read-only entries with fixed sample texts. Editing happens only
    // through OnKeyboardRequested, which opens Model's text dialog on the matching config
    // (TitleProductName, ValidationButton, StepCounterLabel).
    if (subPanel == "Header") {
    // Titre
    __builder.OpenComponent<KioskOptsSection>(319);
    __builder.AddComponentParameter(320, "Title", "Nom");
    __builder.AddComponentParameter(321, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
    // s3 is also bound to the Products panel's info-button section. Only one of those panels is
    // shown at a time, so toggling either section sets the state the other opens with.
    __builder.AddComponentParameter(322, "Expanded", s3);
    __builder.AddComponentParameter(323, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s3 = __value));
    __builder.AddAttribute(324, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(325, "div");
    __builder2.AddAttribute(326, "class", "opts-sec-body");
    __builder2.AddAttribute(327, "style", "gap:14px;");
    __builder2.OpenComponent<UITextConfigEntryView>(328);
    __builder2.AddComponentParameter(329, "Text", "Menu du midi");
    __builder2.AddComponentParameter(330, "LabelText", "Nom du produit");
    __builder2.AddComponentParameter(331, "IsReadOnly", true);
    // PS?.TitleProductName is passed as it is, so the dialog receives null when the section is
    // missing.
    __builder2.AddComponentParameter(332, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.TitleProductName); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Règle de sélection
    __builder.OpenComponent<KioskOptsSection>(333);
    __builder.AddComponentParameter(334, "Title", "Règle de sélection");
    __builder.AddComponentParameter(335, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(336, "Expanded", s5);
    __builder.AddComponentParameter(337, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s5 = __value));
    __builder.AddAttribute(338, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(339, "div");
    __builder2.AddAttribute(340, "class", "opts-sec-body");
    __builder2.AddAttribute(341, "style", "gap:14px;");
    __builder2.OpenComponent<UITextConfigEntryView>(342);
    __builder2.AddComponentParameter(343, "Text", "Choisissez 1 élément");
    __builder2.AddComponentParameter(344, "LabelText", "Règle de sélection");
    __builder2.AddComponentParameter(345, "IsReadOnly", true);
    // ValidationButton here is the config the mock uses for the "Choisissez 1 élément" hint under
    // the modifier label.
    __builder2.AddComponentParameter(346, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.ValidationButton); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Compteur d'étape
    __builder.OpenComponent<KioskOptsSection>(347);
    __builder.AddComponentParameter(348, "Title", "Compteur d'étape");
    __builder.AddComponentParameter(349, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>");
    __builder.AddComponentParameter(350, "Expanded", s15);
    __builder.AddComponentParameter(351, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s15 = __value));
    __builder.AddAttribute(352, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(353, "div");
    __builder2.AddAttribute(354, "class", "opts-sec-body");
    __builder2.AddAttribute(355, "style", "gap:14px;");
    __builder2.OpenComponent<UITextConfigEntryView>(356);
    __builder2.AddComponentParameter(357, "Text", "Étape 1/3");
    __builder2.AddComponentParameter(358, "LabelText", "Compteur d'étape");
    __builder2.AddComponentParameter(359, "IsReadOnly", true);
    // StepCounterLabel styles the "Étape 1/3" sample at the top right of the mock header.
    __builder2.AddComponentParameter(360, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.StepCounterLabel); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    }
    // The Summary panel edits the title and subtitle inline through TextChanged and the *Text
    // properties, which write TextFR and save. The card labels are read-only and edited through
    // Model's dialog.
    if (subPanel == "Summary") {
    // Titre du récapitulatif
    __builder.OpenComponent<KioskOptsSection>(361);
    __builder.AddComponentParameter(362, "Title", "Titre du récapitulatif");
    __builder.AddComponentParameter(363, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
    __builder.AddComponentParameter(364, "Expanded", s18);
    __builder.AddComponentParameter(365, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s18 = __value));
    __builder.AddAttribute(366, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(367, "div");
    __builder2.AddAttribute(368, "class", "opts-sec-body");
    __builder2.AddAttribute(369, "style", "gap:14px;");
    __builder2.OpenComponent<UITextConfigEntryView>(370);
    __builder2.AddComponentParameter(371, "LabelText", "Titre du récapitulatif");
    __builder2.AddComponentParameter(372, "MaxLength", 120);
    __builder2.AddComponentParameter(373, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.SummaryTitle); }));
    // The value is read from SummaryTitleText on each render. A write goes back through the
    // setter, which saves only when SummaryTitle exists.
    __builder2.AddComponentParameter(374, "Text", SummaryTitleText);
    __builder2.AddComponentParameter(375, "TextChanged", EventCallback.Factory.Create<string>(this, value => SummaryTitleText = value));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(376, "\r\n\r\n                                ");
    // Description (sous-titre)
    __builder2.OpenComponent<UITextConfigEntryView>(377);
    __builder2.AddComponentParameter(378, "LabelText", "Sous-titre du récapitulatif");
    __builder2.AddComponentParameter(379, "MaxLength", 200);
    __builder2.AddComponentParameter(380, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.SummarySubtitle); }));
    // The subtitle uses the same pattern with a 200-character limit, backed by SummarySubtitle.
    __builder2.AddComponentParameter(381, "Text", SummarySubtitleText);
    __builder2.AddComponentParameter(382, "TextChanged", EventCallback.Factory.Create<string>(this, value => SummarySubtitleText = value));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
        // Cartes du Récapitulatif (configuration textes/modif labels uniquement)
        __builder.OpenComponent<KioskOptsSection>(383);
        __builder.AddComponentParameter(384, "Title", "Cartes du récapitulatif");
        __builder.AddComponentParameter(385, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,7h-9v2h9V7z M22,15h-9v2h9V15z M5.54,11L2,7.46l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,11z M5.54,19L2,15.46 l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,19z\"/>");
        __builder.AddComponentParameter(386, "Expanded", s17);
        __builder.AddComponentParameter(387, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s17 = __value));
        __builder.AddAttribute(388, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(389, "div");
    __builder2.AddAttribute(390, "class", "opts-sec-body");
    __builder2.AddAttribute(391, "style", "gap:14px;");
    __builder2.OpenComponent<UITextConfigEntryView>(392);
    // Receives the TextConfig object itself rather than a plain string. The entry can therefore
    // show the configured text while staying read-only here.
    __builder2.AddComponentParameter(393, "TextConfig", PS?.SummaryCategoryLabel);
    __builder2.AddComponentParameter(394, "IsReadOnly", true);
    __builder2.AddComponentParameter(395, "LabelText", "Libellé de catégorie");
    __builder2.AddComponentParameter(396, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.SummaryCategoryLabel); }));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(397, "\r\n\r\n                                ");
    __builder2.OpenComponent<UITextConfigEntryView>(398);
    __builder2.AddComponentParameter(399, "TextConfig", PS?.SummarySelectionLabel);
    __builder2.AddComponentParameter(400, "IsReadOnly", true);
    __builder2.AddComponentParameter(401, "LabelText", "Choix retenus");
    __builder2.AddComponentParameter(402, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.SummarySelectionLabel); }));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(403, "\r\n\r\n                                ");
    __builder2.OpenComponent<UITextConfigEntryView>(404);
    __builder2.AddComponentParameter(405, "TextConfig", PS?.SummaryEditLabel);
    __builder2.AddComponentParameter(406, "IsReadOnly", true);
    __builder2.AddComponentParameter(407, "LabelText", "Lien Modifier");
    __builder2.AddComponentParameter(408, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.SummaryEditLabel); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    }
    // The Products panel covers the layout, the product button and the info-button override. The
    // product-button editor changes with the layout mode.
    if (subPanel == "Products") {
    // Présentation des items du set
    __builder.OpenComponent<KioskOptsSection>(409);
    __builder.AddComponentParameter(410, "Title", "Disposition");
    __builder.AddComponentParameter(411, "Icon", "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>");
    __builder.AddComponentParameter(412, "Expanded", s13);
    __builder.AddComponentParameter(413, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s13 = __value));
    __builder.AddAttribute(414, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(415, "div");
    __builder2.AddAttribute(416, "class", "opts-sec-body");
    __builder2.AddAttribute(417, "style", "gap:14px;");
    __builder2.OpenElement(418, "div");
    __builder2.AddAttribute(419, "class", "edit-row");
    __builder2.AddMarkupContent(420, "<div class=\"edit-label\">Présentation</div>\r\n                                    ");
    __builder2.OpenComponent<MudBlazor.MudToggleGroup<EKioskItemLayoutMode>>(421);
    // The toggle shows ItemLayoutMode, which defaults to Tile when the section is missing. A
    // change goes through OnItemLayoutModeChanged, which runs the migration before saving.
    __builder2.AddComponentParameter(422, "Value", ItemLayoutMode);
    __builder2.AddComponentParameter(423, "ValueChanged", EventCallback.Factory.Create<EKioskItemLayoutMode>(this, OnItemLayoutModeChanged));
    __builder2.AddComponentParameter(424, "Color", MudBlazor.Color.Primary);
    __builder2.AddComponentParameter(425, "Outlined", true);
    __builder2.AddComponentParameter(426, "Delimiters", true);
    __builder2.AddComponentParameter(427, "Size", MudBlazor.Size.Small);
    __builder2.AddAttribute(428, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.OpenComponent<MudBlazor.MudToggleItem<EKioskItemLayoutMode>>(429);
        __builder3.AddComponentParameter(430, "Value", EKioskItemLayoutMode.Line);
        __builder3.AddComponentParameter(431, "Text", "Lignes");
        __builder3.CloseComponent();
        __builder3.AddMarkupContent(432, "\r\n                                        ");
        __builder3.OpenComponent<MudBlazor.MudToggleItem<EKioskItemLayoutMode>>(433);
        __builder3.AddComponentParameter(434, "Value", EKioskItemLayoutMode.Tile);
        __builder3.AddComponentParameter(435, "Text", "Tuiles");
        __builder3.CloseComponent();
    }
    ));
    __builder2.CloseComponent();
    __builder2.CloseElement();
    // The Columns and Spacing rows are shown only in tile mode, because the lines list ignores
    // both.
    if (ItemLayoutMode == EKioskItemLayoutMode.Tile)
    {
        __builder2.OpenElement(436, "div");
        __builder2.AddAttribute(437, "class", "edit-row");
        __builder2.AddMarkupContent(438, "<div class=\"edit-label\">Colonnes</div>\r\n                                        ");
        __builder2.OpenElement(439, "div");
        __builder2.AddAttribute(440, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
        __builder2.OpenComponent<KioskSlider>(441);
        __builder2.AddComponentParameter(442, "Min", 1);
        __builder2.AddComponentParameter(443, "Max", 5);
        __builder2.AddComponentParameter(444, "Step", 1);
        __builder2.AddComponentParameter(445, "Value", (PS?.ProductColumnsOrDefault ?? 2));
        __builder2.AddComponentParameter(446, "ValueChanged", EventCallback.Factory.Create<int>(this, v =>
            {
                // Stores the slider value in ProductColumns. The mock still clamps it to 1–5 on
                // its side, independently of the slider range.
                if (PS != null) { PS.ProductColumns = v; Save(); }
            }));
        __builder2.AddComponentParameter(447, "Color", MudBlazor.Color.Primary);
        __builder2.CloseComponent();
        __builder2.AddMarkupContent(448, "\r\n                                            ");
        __builder2.OpenElement(449, "span");
        __builder2.AddAttribute(450, "class", "inp-unit");
        __builder2.AddAttribute(451, "style", "font-weight:600; min-width:40px; text-align:right;");
        __builder2.AddContent(452, (PS?.ProductColumnsOrDefault ?? 2));
        __builder2.AddContent(453, " col");
        __builder2.CloseElement();
        // The clear button appears only when ProductColumns holds an explicit value. After
        // clearing it, the slider and readout show ProductColumnsOrDefault.
        if (PS?.ProductColumns.HasValue == true)
        {
            __builder2.OpenComponent<MudBlazor.MudIconButton>(454);
            __builder2.AddComponentParameter(455, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
            __builder2.AddComponentParameter(456, "Variant", MudBlazor.Variant.Outlined);
            __builder2.AddComponentParameter(457, "Color", MudBlazor.Color.Error);
            __builder2.AddComponentParameter(458, "Size", MudBlazor.Size.Medium);
            __builder2.AddComponentParameter(459, "title", "Vider (revenir au défaut)");
            // Setting ProductColumns to null hands the column count back to
            // ProductColumnsOrDefault, and the button disappears on the next render.
            __builder2.AddComponentParameter(460, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { PS!.ProductColumns = null; Save(); }));
            __builder2.CloseComponent();
        }
        __builder2.CloseElement();
        __builder2.CloseElement();
        __builder2.AddMarkupContent(461, "\r\n                                    ");
        __builder2.OpenElement(462, "div");
        __builder2.AddAttribute(463, "class", "edit-row");
        __builder2.AddMarkupContent(464, "<div class=\"edit-label\">Espacement</div>\r\n                                        ");
        __builder2.OpenElement(465, "div");
        __builder2.AddAttribute(466, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
        __builder2.OpenComponent<KioskSlider>(467);
        __builder2.AddComponentParameter(468, "Min", 0);
        __builder2.AddComponentParameter(469, "Max", 100);
        __builder2.AddComponentParameter(470, "Step", 1);
        // The slider and readout show 10 when ItemSpacing is null. Moving the slider writes an
        // explicit value and saves.
        __builder2.AddComponentParameter(471, "Value", (PS?.ItemSpacing ?? 10));
        __builder2.AddComponentParameter(472, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (PS != null) { PS.ItemSpacing = v; Save(); } }));
        __builder2.AddComponentParameter(473, "Color", MudBlazor.Color.Primary);
        __builder2.CloseComponent();
        __builder2.AddMarkupContent(474, "\r\n                                            ");
        __builder2.OpenElement(475, "span");
        __builder2.AddAttribute(476, "class", "inp-unit");
        __builder2.AddAttribute(477, "style", "font-weight:600; min-width:40px; text-align:right;");
        __builder2.AddContent(478, (PS?.ItemSpacing ?? 10));
        __builder2.AddContent(479, " px");
        __builder2.CloseElement();
        __builder2.CloseElement();
        __builder2.CloseElement();
    }
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Bouton produit — texte + image + bordure (template selon la présentation)
    __builder.OpenComponent<KioskOptsSection>(480);
    __builder.AddComponentParameter(481, "Title", "Bouton produit");
    __builder.AddComponentParameter(482, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(483, "Expanded", s6);
    __builder.AddComponentParameter(484, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s6 = __value));
    __builder.AddAttribute(485, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(486, "div");
    __builder2.AddAttribute(487, "class", "opts-sec-body");
    __builder2.AddAttribute(488, "style", "gap:14px;");
    // Tile mode edits ProductItemTileButton as a vertical button; line mode edits
    // ProductItemLineButton as a horizontal one. Both share the same price text config and a fixed
    // preview image path.
    if (ItemLayoutMode == EKioskItemLayoutMode.Tile) {
    __builder2.OpenComponent<UIButtonConfigEntryView>(489);
    __builder2.AddComponentParameter(490, "ButtonConfig", PS?.ProductItemTileButton);
    __builder2.AddComponentParameter(491, "IsProductButton", true);
    __builder2.AddComponentParameter(492, "IsVertical", (bool?)true);
    __builder2.AddComponentParameter(493, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
    __builder2.AddComponentParameter(494, "PriceTextConfig", PS?.ProductItemPriceText);
    // The border, image and text buttons each open Model's matching dialog on the sub-config of
    // the current button. The sub-config is forced non-null with !, even though the chain can
    // produce null.
    __builder2.AddComponentParameter(495, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS?.ProductItemTileButton?.Border!); }));
    __builder2.AddComponentParameter(496, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(PS?.ProductItemTileButton?.Image!); }));
    __builder2.AddComponentParameter(497, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.ProductItemTileButton?.Text!); }));
    __builder2.CloseComponent();
}
else {
    __builder2.OpenComponent<UIButtonConfigEntryView>(498);
    __builder2.AddComponentParameter(499, "ButtonConfig", PS?.ProductItemLineButton);
    __builder2.AddComponentParameter(500, "IsProductButton", true);
    __builder2.AddComponentParameter(501, "IsVertical", (bool?)false);
    __builder2.AddComponentParameter(502, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
    __builder2.AddComponentParameter(503, "PriceTextConfig", PS?.ProductItemPriceText);
    __builder2.AddComponentParameter(504, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS?.ProductItemLineButton?.Border!); }));
    __builder2.AddComponentParameter(505, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(PS?.ProductItemLineButton?.Image!); }));
    __builder2.AddComponentParameter(506, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.ProductItemLineButton?.Text!); }));
    __builder2.CloseComponent();
}
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Bouton Info
    __builder.OpenComponent<KioskOptsSection>(507);
    __builder.AddComponentParameter(508, "Title", "Surcharge Bouton Info (Optionnel)");
    __builder.AddComponentParameter(509, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(510, "Expanded", s3);
    __builder.AddComponentParameter(511, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s3 = __value));
    __builder.AddAttribute(512, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(513, "div");
    __builder2.AddAttribute(514, "class", "opts-sec-body");
    // Creating the info override mirrors the close-button case. It copies the general info button,
    // with the size falling back to 56 to match the mock and the glyph to a fixed icon code.
    if (PS!=null&&PS.OverrideInfoButton==null) {
    __builder2.OpenComponent<MudBlazor.MudButton>(515);
    __builder2.AddComponentParameter(516, "Variant", MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(517, "Color", MudBlazor.Color.Primary);
    __builder2.AddComponentParameter(518, "Size", MudBlazor.Size.Small);
    __builder2.AddComponentParameter(519, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
        var b = PS!;
        b.OverrideInfoButton = new UIImageButtonConfig { Role = UITextRole.Free, Color = Gpal?.InfoButton?.Color, Size = Gpal?.InfoButton?.Size ?? 56, Glyph = Gpal?.InfoButton?.Glyph ?? "\uE88E" };
        Save();
    }));
    __builder2.AddAttribute(520, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.AddContent(521, "Surcharger le bouton Info");
    }
    ));
    __builder2.CloseComponent();
    }
    else if (PS!=null) {
    __builder2.OpenComponent<UIImageButtonConfigEntryView>(522);
    // Edits the info override in place, with OnChanged wired to Save.
    __builder2.AddComponentParameter(523, "ImageButtonConfig", PS!.OverrideInfoButton);
    __builder2.AddComponentParameter(524, "OnChanged", EventCallback.Factory.Create(this, Save));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(525, "\r\n                                    ");
    __builder2.OpenComponent<MudBlazor.MudButton>(526);
    __builder2.AddComponentParameter(527, "Variant", MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(528, "Color", MudBlazor.Color.Error);
    __builder2.AddComponentParameter(529, "Size", MudBlazor.Size.Small);
    __builder2.AddComponentParameter(530, "Style", "margin-top:8px;");
    __builder2.AddComponentParameter(531, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {
        // Clearing the override makes gInfo fall back to the general info button, so the mock's
        // tile and line icons follow it again.
        PS!.OverrideInfoButton = null;
        Save();
    }));
    __builder2.AddComponentParameter(532, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
        __builder3.AddContent(533, "Supprimer la surcharge");
    }
    ));
    __builder2.CloseComponent();
    }
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    }
    // The Footer panel edits the Total label inline (60 characters at most, through
    // TotalLabelText) and edits four buttons through UIButtonConfigEntryView with fixed preview
    // texts.
    if (subPanel == "Footer") {
    // Total
    __builder.OpenComponent<KioskOptsSection>(534);
    __builder.AddComponentParameter(535, "Title", "Total");
    __builder.AddComponentParameter(536, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
    __builder.AddComponentParameter(537, "Expanded", s8);
    __builder.AddComponentParameter(538, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s8 = __value));
    __builder.AddAttribute(539, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(540, "div");
    __builder2.AddAttribute(541, "class", "opts-sec-body");
    __builder2.OpenComponent<UITextConfigEntryView>(542);
    __builder2.AddComponentParameter(543, "LabelText", "Libellé Total");
    __builder2.AddComponentParameter(544, "MaxLength", 60);
    __builder2.AddComponentParameter(545, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.TotalLabel); }));
    __builder2.AddComponentParameter(546, "Text", TotalLabelText);
    __builder2.AddComponentParameter(547, "TextChanged", EventCallback.Factory.Create<string>(this, value => TotalLabelText = value));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Bouton Annuler
    __builder.OpenComponent<KioskOptsSection>(548);
    __builder.AddComponentParameter(549, "Title", "Bouton Annuler");
    __builder.AddComponentParameter(550, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(551, "Expanded", s9);
    __builder.AddComponentParameter(552, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s9 = __value));
    __builder.AddAttribute(553, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(554, "div");
    __builder2.AddAttribute(555, "class", "opts-sec-body");
    __builder2.OpenComponent<UIButtonConfigEntryView>(556);
    // Each button editor receives the button config itself. Its three callbacks open Model's
    // border, image or text dialog on that button's sub-configs.
    __builder2.AddComponentParameter(557, "ButtonConfig", PS?.CancelButton);
    __builder2.AddComponentParameter(558, "PreviewText", "Annuler");
    __builder2.AddComponentParameter(559, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS?.CancelButton?.Border!); }));
    __builder2.AddComponentParameter(560, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(PS?.CancelButton?.Image!); }));
    __builder2.AddComponentParameter(561, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.CancelButton?.Text!); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    // Bouton Retour
    __builder.OpenComponent<KioskOptsSection>(562);
    __builder.AddComponentParameter(563, "Title", "Bouton Retour");
    __builder.AddComponentParameter(564, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(565, "Expanded", s10);
    __builder.AddComponentParameter(566, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s10 = __value));
    __builder.AddAttribute(567, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(568, "div");
    __builder2.AddAttribute(569, "class", "opts-sec-body");
    __builder2.OpenComponent<UIButtonConfigEntryView>(570);
    // The mock footer draws only Cancel and Next, so Back and Finish edits made here do not show
    // up in the preview.
    __builder2.AddComponentParameter(571, "ButtonConfig", PS?.BackButton);
    __builder2.AddComponentParameter(572, "PreviewText", "Retour");
    __builder2.AddComponentParameter(573, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS?.BackButton?.Border!); }));
    __builder2.AddComponentParameter(574, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(PS?.BackButton?.Image!); }));
    __builder2.AddComponentParameter(575, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.BackButton?.Text!); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
        // Bouton Suivant
        __builder.OpenComponent<KioskOptsSection>(576);
        __builder.AddComponentParameter(577, "Title", "Bouton Suivant");
        __builder.AddComponentParameter(578, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
        __builder.AddComponentParameter(579, "Expanded", s11);
        __builder.AddComponentParameter(580, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s11 = __value));
        __builder.AddAttribute(581, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(582, "div");
    __builder2.AddAttribute(583, "class", "opts-sec-body");
    __builder2.OpenComponent<UIButtonConfigEntryView>(584);
    // NextButton is the same config the mock uses for the right-hand footer button's height,
    // background, radius and label.
    __builder2.AddComponentParameter(585, "ButtonConfig", PS?.NextButton);
    __builder2.AddComponentParameter(586, "PreviewText", "Suivant");
    __builder2.AddComponentParameter(587, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS?.NextButton?.Border!); }));
    __builder2.AddComponentParameter(588, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(PS?.NextButton?.Image!); }));
    __builder2.AddComponentParameter(589, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.NextButton?.Text!); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
        __builder.CloseComponent();
    // Bouton Terminer
    __builder.OpenComponent<KioskOptsSection>(590);
    __builder.AddComponentParameter(591, "Title", "Bouton Terminer");
    __builder.AddComponentParameter(592, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>");
    __builder.AddComponentParameter(593, "Expanded", s12);
    __builder.AddComponentParameter(594, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, __value => s12 = __value));
    __builder.AddAttribute(595, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
    __builder2.OpenElement(596, "div");
    __builder2.AddAttribute(597, "class", "opts-sec-body");
    __builder2.OpenComponent<UIButtonConfigEntryView>(598);
    // FinishButton is edited here like the other buttons but has no element in the mock.
    __builder2.AddComponentParameter(599, "ButtonConfig", PS?.FinishButton);
    __builder2.AddComponentParameter(600, "PreviewText", "Terminer");
    __builder2.AddComponentParameter(601, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(PS?.FinishButton?.Border!); }));
    __builder2.AddComponentParameter(602, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(PS?.FinishButton?.Image!); }));
    __builder2.AddComponentParameter(603, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(PS?.FinishButton?.Text!); }));
    __builder2.CloseComponent();
    __builder2.CloseElement();
}
));
    __builder.CloseComponent();
    }
    // These close the opts-body and sub-body divs opened for the selected sub-panel, and must stay
    // inside the else branch.
    __builder.CloseElement();
    __builder.CloseElement();
    }
    
    // Closes the options column and then the root two-column div, matching the first two
    // OpenElement calls.
    __builder.CloseElement(); // tab-opts-col
    __builder.CloseElement(); // root
    }
    /// <summary>
    /// The s fields hold the expanded state of the KioskOptsSection panels. They are two-way bound
    /// through Expanded/ExpandedChanged, all start open, and keep their state for as long as the
    /// component instance lives.
    /// </summary>
    protected bool s0 = true; 
    /// <summary>
    /// s3 is bound to two sections, the Header panel's "Nom" and the Products panel's info-button
    /// override, so those two share one open state.
    /// </summary>
    protected bool s3 = true; 
    protected bool s4 = true; 
    protected bool s5 = true; 
    protected bool s6 = true; 
    protected bool s8 = true; 
    protected bool s9 = true; 
    protected bool s10 = true; 
    protected bool s11 = true; 
    protected bool s12 = true; 
    protected bool s13 = true; 
    protected bool s14 = true;
    protected bool s15 = true; 
    protected bool s17 = true; 
    protected bool s18 = true;}
