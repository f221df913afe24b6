/*
 * Renders the product-modifier tab of the kiosk editor in two columns. The left column is a live
 * mock-up of the modifier dialog, styled from the ProductModifier appearance config. The right
 * column is an options panel that edits that config. The string field subPanel ties the two
 * together: clicking a preview zone or a zone-pick button calls OpenSubPanel with a zone key. On
 * the next render that key decides which body the preview shows, which zone is ringed and which
 * are dimmed, and which KioskOptsSection blocks the right column lists. Every edit writes into the
 * object returned by PM and then calls Save.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// Draws everything in BuildRenderTree by hand, with a fixed sequence number at each call site.
/// Loop iterations reuse the same numbers, so Blazor matches the repeated sample tiles, rows and
/// cards by position. Sample texts such as "Option 1", the prices and the total are constants; only
/// the styling of the preview comes from the config.
/// </summary>
public class KioskTab_ProductModifier : KioskTabBase
{
    // ── Section icons ────────────────────────────────────────────────────────

    private const string IconSquare =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>";

    /// <summary>
    /// The Icon constants are inner SVG markup passed unchanged to the Icon parameter of
    /// KioskOptsSection through AddSection. IconText and IconButton are each shared by several
    /// sections.
    /// </summary>
    private const string IconText =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>";

    private const string IconButton =
        "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>";

    private const string IconTune =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>";

    private const string IconChecklist =
        "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,7h-9v2h9V7z M22,15h-9v2h9V15z M5.54,11L2,7.46l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,11z M5.54,19L2,15.46 l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,19z\"/>";

    private const string IconGrid =
        "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>";

    // ── Config helpers ───────────────────────────────────────────────────────

    protected KioskProductModifierConfig? PM =>
        ConfigService.AppearanceConfig?.ProductModifier;

    /// <summary>
    /// Falls back to Line when the config or its stored value is missing. The preview, the
    /// Présentation toggle, the tile-only sliders and the Bouton option editor all read this one
    /// property, so they always agree on the mode.
    /// </summary>
    protected EKioskItemLayoutMode ItemLayoutMode =>
        PM?.ItemLayoutModeOrDefault ?? EKioskItemLayoutMode.Line;

    /// <summary>
    /// Handler for the Présentation toggle. Without a ProductModifier config it returns before
    /// touching anything, and nothing is saved. MigrateItemLayoutConfigs runs before the new mode
    /// is assigned, and Save runs last, so the persisted state includes both the migration and the
    /// new value.
    /// </summary>
    protected void OnItemLayoutModeChanged(EKioskItemLayoutMode value)
    {
        if (PM is null) return;
        PM.MigrateItemLayoutConfigs();
        PM.ItemLayoutMode = value;
        Save();
    }

    // ── UITextConfig helpers (TextFR synced like the other tabs) ─────────────

    protected string TitleModifierText
    {
        // Each of these four properties reads and writes only TextFR of one UITextConfig. A
        // missing config reads as an empty string. A write to a missing config is dropped without
        // calling Save. Each accepted write saves at once, so a bound UITextConfigEntryView saves
        // on every TextChanged.
        get => PM?.TitleModifier?.TextFR ?? string.Empty;
        set { if (PM?.TitleModifier is { } t) { t.TextFR = value; Save(); } }
    }

    protected string TotalLabelText
    {
        get => PM?.TotalLabel?.TextFR ?? string.Empty;
        set { if (PM?.TotalLabel is { } t) { t.TextFR = value; Save(); } }
    }

    protected string SummaryTitleText
    {
        get => PM?.SummaryTitle?.TextFR ?? string.Empty;
        set { if (PM?.SummaryTitle is { } t) { t.TextFR = value; Save(); } }
    }

    protected string SummarySubtitleText
    {
        get => PM?.SummarySubtitle?.TextFR ?? string.Empty;
        set { if (PM?.SummarySubtitle is { } t) { t.TextFR = value; Save(); } }
    }

    // ── Render ───────────────────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // -- Shared preview data (cqw = % of the 860px kiosk width) ----------
        var Gpal        = ConfigService.AppearanceConfig?.General;
        // The palette drives most preview colours below. Each colour has a hard-coded fallback, so
        // the mock-up still renders when the general config or its palette is absent.
        var Pal         = Gpal?.Palette;
        // Backdrop colour of the kiosk box, drawn underneath the semi-opaque black layer added at
        // sequence 9.
        var WindowColor = Gpal?.WallPaper?.BackColor;

        // A border set on the ProductModifier config takes precedence over the general border.
        // When the WindowBehavior panel removes PM.Border, the preview falls back to the general
        // border on the next render.
        var B    = PM?.Border ?? Gpal?.Border;
        var br   = B?.CornerRadius;
        // Derives the scale ratio BW that every Cqw call receives. The border width, or 860 when
        // unknown, is multiplied by 0.1173 and clamped to 44–96, then divided by that width again.
        // Width 860 gives 100.878, clamped to 96, so BW = 96/860 ≈ 0.1116. Width 500 gives 58.65,
        // unclamped, so BW = 0.1173. Width 300 gives 35.19, raised to 44, so BW ≈ 0.1467. Math.Max
        // guards the division: a width of 0 gives 44/1, so BW = 44.
        var cqw   = Math.Clamp((B?.Width ?? 860) * 0.1173, 44, 96);
        var BW    = cqw / Math.Max(B?.Width ?? 860, 1);

        // BdColor fills the screen, every tile and the close button circle. A palette Surface
        // colour wins over the border's own BackColor, and white is the last resort.
        var BdColor       = Pal?.Surface        ?? B?.BackColor ?? "#FFFFFF";
        var TextColor     = Pal?.OnSurface       ?? "#1A1A1A";
        var SubText       = Pal?.OnBackground   ?? "#6B7280";
        var Outline       = Pal?.OutlinePrimary ?? "#D1D5DB";
        var Primary       = Pal?.Primary        ?? "#2196F3";
        var OnPrimary     = Pal?.OnPrimary      ?? "#FFFFFF";
        var SecondaryBg   = Pal?.Secondary      ?? "#EEEEEE";
        var OnSecondaryFg = Pal?.OnSecondary    ?? "#1A1A1A";
        // Close button colour, size and glyph come from the general CloseButton config. They fall
        // back to the text colour, 48 and a default glyph; the same 48 and glyph seed
        // OverrideCloseButton in the WindowBehavior panel.
        var CloseColor    = Gpal?.CloseButton?.Color ?? TextColor;
        var CloseSize     = Gpal?.CloseButton?.Size  ?? 48;
        var CloseGlyph    = Gpal?.CloseButton?.Glyph ?? "\uE5CD";
        // A non-null OverrideInfoButton on PM replaces the general info button as a whole. The
        // defaults then apply to whichever of the two was picked: size 56 and a default glyph.
        var InfoBtn       = PM?.OverrideInfoButton ?? Gpal?.InfoButton;
        var InfoSize      = InfoBtn?.Size  ?? 56;
        var InfoGlyph     = InfoBtn?.Glyph ?? "\uE88E";

        // Clamped to 1–5 even if the stored value is out of range, matching the Colonnes slider
        // bounds. The tile loop draws three rows, so 2 columns give 6 sample tiles and 5 columns
        // give 15.
        int    PmColumns   = Math.Clamp(PM?.ProductColumnsOrDefault ?? 2, 1, 5);
        // Defaults to 14, the same value the Espacement slider shows when unset. It becomes the
        // grid gap through Cqw, so it scales with the preview like every other size.
        int    PmColSpacing= PM?.ItemSpacing ?? 14;
        // Only Tile draws tiles. Line, which the toggle labels "Lignes", and any other value
        // draw rows.
        bool   IsTiles     = ItemLayoutMode == EKioskItemLayoutMode.Tile;

        // The Effective configs feed the preview. The Bouton option section instead edits
        // ProductItemTileButton and ProductItemLineButton directly.
        var TILE  = PM?.EffectiveItemTileButton;
        var LINE  = PM?.EffectiveItemLineButton;

        // The line button's text size, 26 by default. It sizes the info glyph beside each line
        // row, so the glyph is drawn at the same size as the row's name font. Tiles use InfoSize
        // instead.
        int ProdNameFs = LINE?.Text?.FontSize ?? 26;
        // Tile and line sizes are in kiosk units. They become preview sizes only when passed
        // through Cqw with BW.
        int TILE_H     = TILE?.Border?.Height ?? 250;
        string? TILE_Rad = TILE?.Border?.CornerRadius;
        int TILE_ImgH  = TILE?.Image?.Height ?? 130;
        int TILE_ImgW  = TILE?.Image?.Width  ?? 130;
        int LINE_ImgH  = LINE?.Image?.Height ?? 96;
        int LINE_ImgW  = LINE?.Image?.Width  ?? 96;

        // Pre-resolve footer strings.
        string StrTotal         = ResolveText(PM?.TotalLabel);
        // Resolved once before drawing, so the footer spans only insert the resulting strings.
        string StrCancel        = ResolveText(PM?.CancelButton?.Text);
        string StrNext          = ResolveText(PM?.NextButton?.Text);
        // Both footer buttons default to a height of 90. The footer divs also carry a 24px
        // min-height, so a small BW still leaves a visible button.
        int FooterCancel_H      = PM?.CancelButton?.Border?.Height ?? 90;
        int FooterNext_H        = PM?.NextButton?.Border?.Height   ?? 90;

        // Built once and reused for both circles of the selected line row's stepper. The 12px
        // minimums keep the circles visible when BW shrinks the 44-unit size to a few pixels.
        string StepperStyle = $"width:{Cqw(44.0, BW)};height:{Cqw(44.0, BW)};min-width:12px;min-height:12px;box-sizing:border-box;border:1.5px solid {Outline};border-radius:50%;display:flex;align-items:center;justify-content:center;font-family:'MaterialIcons';font-size:{Cqw(20.0, BW)};color:{TextColor};line-height:1;";

        // Combines one zone's ring and dimming. With subPanel "Header", ZoneStyle("Header") gives
        // the indigo ring at opacity 1, while ZoneStyle("Footer") gives "none" at 0.55. With no
        // panel open, every zone gets "none" at 1.
        string ZoneStyle(string zone) =>
            $"box-shadow:{SubPanelOutlineStyle(zone)};opacity:{SubPanelOpacityStyle(zone)};";

        // Uses the sequence numbers seq through seq+6. Callers space their calls 8 apart, and the
        // block after the last call starts at 217. The title and subtitle are written as raw
        // markup, not encoded text, so they must already be HTML-escaped. That is why one caller
        // passes "&amp;".
        void AddZonePick(int seq, string zone, string number, string title, string subtitle)
        {
            __builder.OpenElement(seq, "button");
            __builder.AddAttribute(seq + 1, "type", "button");
            __builder.AddAttribute(seq + 2, "class", "zone-pick");
            // The lambda captures this call's zone argument, so each of the five buttons opens its
            // own sub-panel.
            __builder.AddAttribute(seq + 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSubPanel(zone)));
            __builder.AddMarkupContent(seq + 4, $"<span class=\"zone-pick-num\">{number}</span>");
            __builder.AddMarkupContent(seq + 5, $"<span class=\"zone-pick-body\"><span class=\"zone-pick-title\">{title}</span>\n<span class=\"zone-pick-sub\">{subtitle}</span></span>");
            __builder.AddMarkupContent(seq + 6, "<span class=\"zone-pick-arr\">›</span>");
            __builder.CloseElement();
        }

        // Emits one KioskOptsSection using sequence numbers seq through seq+5. Each caller starts
        // its fragment's own numbers at seq+6 and starts the next section after them. The expanded
        // value comes from one s-field and setExpanded writes it back, so the open state lives in
        // this component and is passed back in as Expanded on each render.
        void AddSection(int seq, string title, string icon, bool expanded, Action<bool> setExpanded, RenderFragment content)
        {
            __builder.OpenComponent<KioskOptsSection>(seq);
            __builder.AddComponentParameter(seq + 1, "Title", title);
            __builder.AddComponentParameter(seq + 2, "Icon", icon);
            __builder.AddComponentParameter(seq + 3, "Expanded", expanded);
            // Created with this component as receiver, so the s-field setter runs through this
            // component's event dispatch.
            __builder.AddComponentParameter(seq + 4, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, setExpanded));
            __builder.AddAttribute(seq + 5, "ChildContent", content);
            __builder.CloseComponent();
        }

        // 2-col wrapper
        __builder.OpenElement(0, "div");
        // Root of the tab. The preview column closes after the close-button overlay, and the
        // options column follows as its sibling inside this div.
        __builder.AddAttribute(1, "class", "tab-2col");

        // ──── LEFT: Live tablet preview ────
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "tab-preview-col");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "kiosk-wrap");
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "kiosk");
        // container-type:inline-size makes the kiosk box a size query container.
        // Container-relative lengths used inside the screen resolve against its width.
        __builder.AddAttribute(8, "style", $"background:{WindowColor};container-type:inline-size;position:relative;");
        __builder.AddMarkupContent(9, "<div style=\"position:absolute;inset:0;background:rgba(0,0,0,0.55);\"></div>");
        __builder.OpenElement(10, "div");
        // Centering wrapper: flex places the screen in the middle of the space left in the kiosk
        // box.
        __builder.AddAttribute(11, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;");

        // ──── The actual screen fills the content area ────
        __builder.OpenElement(12, "div");
        // A click that reaches this div opens WindowBehavior. The header, body and footer stop
        // propagation, so clicks on them open only their own zone. Only padding, gaps and the
        // close overlay end up here.
        __builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSubPanel("WindowBehavior")));
        // OverlaySize and CqwStroke both derive from the resolved border B. The corner radius
        // falls back to 20 units when B gives none.
        __builder.AddAttribute(14, "style", $"{OverlaySize(B)}background:{BdColor};{CqwStroke(B)}border-radius:{CqwRadius(br, 20.0)};padding:{Cqw(16.0, BW)};box-sizing:border-box;display:flex;flex-direction:column;overflow:hidden;position:relative;{ZoneStyle("WindowBehavior")}transition:all .15s;cursor:pointer;");

        // Header (clickable, open Header sub-panel)
        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSubPanel("Header")));
        // Without stopPropagation the click would bubble to the screen div. OpenSubPanel would
        // then run again with "WindowBehavior" right after "Header".
        __builder.AddEventStopPropagationAttribute(17, "onclick", true);
        __builder.AddAttribute(18, "style", $"display:flex;flex-direction:column;flex-shrink:0;cursor:pointer;{ZoneStyle("Header")}transition:all .15s;");
        __builder.OpenElement(19, "div");
        __builder.AddAttribute(20, "style", $"padding:{Cqw(28.0, BW)} {Cqw(36.0, BW)} 0 {Cqw(36.0, BW)};display:flex;flex-direction:column;gap:{Cqw(22.0, BW)};");
        __builder.OpenElement(21, "div");
        __builder.AddAttribute(22, "style", $"display:flex;align-items:flex-end;justify-content:space-between;gap:{Cqw(12.0, BW)};");
        __builder.OpenElement(23, "span");
        // The ellipsis rules clip a long product name to one line, so it never wraps under the
        // step counter.
        __builder.AddAttribute(24, "style", CardTextStyle(PM?.TitleProductName, BW, 34, TextColor, false) + "white-space:nowrap;overflow:hidden;text-overflow:ellipsis;");
        __builder.AddContent(25, "Nom du produit");
        __builder.CloseElement();
        __builder.OpenElement(27, "span");
        // The right margin keeps the counter clear of the close button overlay, which is
        // absolutely positioned over the screen's top-right corner.
        __builder.AddAttribute(28, "style", CardTextStyle(PM?.StepCounterLabel, BW, 26, SubText, false) + $"margin-right:{Cqw(52.0, BW)};white-space:nowrap;");
        __builder.AddContent(29, "Étape 1/3");
        __builder.CloseElement();
        __builder.CloseElement();

        // Step progress segments
        __builder.OpenElement(31, "div");
        __builder.AddAttribute(32, "style", $"display:flex;gap:{Cqw(10.0, BW)};");
        // Four sample step segments. Only the first is filled with the text colour to mark the
        // current step; the others use the outline colour.
        for (int seg = 0; seg < 4; seg++)
        {
            __builder.OpenElement(33, "div");
            // CqwRadius receives null here, so the 3-unit default radius always applies to the
            // segments.
            __builder.AddAttribute(34, "style", $"width:{Cqw(110.0, BW)};height:{Cqw(7.0, BW)};min-height:2px;border-radius:{CqwRadius(null, 3.0)};background:{(seg == 0 ? TextColor : Outline)};");
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();

        // Modifier title + selection rule
        __builder.OpenElement(36, "div");
        __builder.AddAttribute(37, "style", $"padding:{Cqw(26.0, BW)} {Cqw(36.0, BW)} {Cqw(10.0, BW)} {Cqw(36.0, BW)};display:flex;flex-direction:column;gap:{Cqw(4.0, BW)};");
        __builder.OpenElement(38, "span");
        // The modifier title uses PM.TitleModifier, the same config that the Titre modificateur
        // section edits inline.
        __builder.AddAttribute(39, "style", CardTextStyle(PM?.TitleModifier, BW, 30, TextColor, false) + "text-align:left;");
        __builder.AddContent(40, "Choisissez");
        __builder.CloseElement();
        __builder.OpenElement(42, "span");
        // The selection-rule line is styled from PM.ValidationButton, the config that the Règle de
        // sélection entry opens.
        __builder.AddAttribute(43, "style", CardTextStyle(PM?.ValidationButton, BW, 19, SubText, false) + "text-align:left;");
        __builder.AddContent(44, "Choisissez 1 option");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();

        // ── Body: options grid OR recap cards ────
        if (subPanel == "Summary")
        {
            // When the Summary zone is open, the body shows three recap cards, so the preview
            // matches the panel being edited. Any other zone, or none, shows the options instead.
            __builder.OpenElement(45, "div");
            __builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSubPanel("Summary")));
            __builder.AddEventStopPropagationAttribute(47, "onclick", true);
            __builder.AddAttribute(48, "style", $"flex:1;min-height:0;overflow:hidden;cursor:pointer;{ZoneStyle("Summary")}transition:all .15s;");
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "style", $"padding:0 {Cqw(36.0, BW)};display:flex;flex-direction:column;gap:{Cqw(12.0, BW)};");
            // Three sample cards. btn + 1 numbers them CATÉGORIE 1 to 3. Every card uses the
            // secondary colours and the three Summary text configs.
            for (int btn = 0; btn < 3; btn++)
            {
                __builder.OpenElement(51, "div");
                // The card outline is a fixed 1px border with a 6px radius, left unscaled, while
                // the padding and gaps scale with BW.
                __builder.AddAttribute(52, "style", $"display:flex;align-items:center;gap:{Cqw(14.0, BW)};box-sizing:border-box;padding:{Cqw(18.0, BW)} {Cqw(18.0, BW)};background:{SecondaryBg};border:1px solid {Outline};border-radius:6px;");
                __builder.OpenElement(53, "div");
                __builder.AddAttribute(54, "style", $"flex:1;min-width:0;display:flex;flex-direction:column;gap:{Cqw(4.0, BW)};");
                __builder.OpenElement(55, "span");
                __builder.AddAttribute(56, "style", CardTextStyle(PM?.SummaryCategoryLabel, BW, 16, OnSecondaryFg, false) + "letter-spacing:1px;opacity:0.85;");
                __builder.AddContent(57, "CATÉGORIE ");
                __builder.AddContent(58, btn + 1);
                __builder.CloseElement();
                __builder.OpenElement(60, "span");
                __builder.AddAttribute(61, "style", CardTextStyle(PM?.SummarySelectionLabel, BW, 24, OnSecondaryFg, false));
                __builder.AddContent(62, "Option choisie");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.OpenElement(64, "span");
                __builder.AddAttribute(65, "style", CardTextStyle(PM?.SummaryEditLabel, BW, 18, OnSecondaryFg, false) + "text-decoration:underline;white-space:nowrap;flex-shrink:0;margin-left:auto;");
                __builder.AddContent(66, "Modifier");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(67, "div");
            // Like the header, this stops propagation, so a click opens only the Products zone.
            __builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSubPanel("Products")));
            __builder.AddEventStopPropagationAttribute(69, "onclick", true);
            __builder.AddAttribute(70, "style", $"flex:1;min-height:0;overflow:hidden;cursor:pointer;{ZoneStyle("Products")}transition:all .15s;");
            // IsTiles chooses between the grid and the rows. The same mode check decides which
            // button config the Bouton option section edits.
            if (IsTiles)
            {
                __builder.OpenElement(71, "div");
                // A CSS grid of PmColumns equal columns. The gap is the configured ItemSpacing
                // scaled by Cqw.
                __builder.AddAttribute(72, "style", $"margin:0 {Cqw(30.0, BW)};display:grid;grid-template-columns:repeat({PmColumns}, 1fr);gap:{Cqw(PmColSpacing, BW)};align-content:start;");
                for (int t = 0; t < PmColumns * 3; t++)
                {
                    // Only the first tile is drawn as selected. It gets a 2-unit border in the
                    // primary colour instead of 1 unit in the outline colour, plus the check badge
                    // at sequence 91.
                    bool isSel = t == 0;
                    __builder.OpenElement(73, "div");
                    __builder.AddAttribute(74, "style", $"height:{Cqw(TILE_H, BW)};box-sizing:border-box;background:{BdColor};border:{Cqw(isSel ? 2 : 1, BW)} solid {(isSel ? Primary : Outline)};border-radius:{CqwRadius(TILE_Rad, 8.0)};position:relative;display:flex;flex-direction:column;align-items:center;justify-content:center;padding:{Cqw(8.0, BW)} {Cqw(6.0, BW)};overflow:hidden;");
                    __builder.OpenElement(75, "div");
                    // Sample image classes cycle through four: t % 4 + 1 gives 1, 2, 3, 4, 1, 2
                    // for six tiles.
                    __builder.AddAttribute(76, "class", $"k-product-img-{t % 4 + 1}");
                    __builder.AddAttribute(77, "style", $"height:{Cqw(TILE_ImgH, BW)};width:{Cqw(TILE_ImgW, BW)};max-width:100%;border-radius:6px;flex-shrink:0;");
                    __builder.CloseElement();
                    __builder.OpenElement(79, "span");
                    __builder.AddAttribute(80, "style", CardTextStyle(TILE?.Text, BW, 22, TextColor, true) + $"margin-top:{Cqw(6.0, BW)};text-align:center;");
                    __builder.AddContent(81, "Option ");
                    __builder.AddContent(82, t + 1);
                    __builder.CloseElement();
                    __builder.OpenElement(84, "span");
                    __builder.AddAttribute(85, "style", CardTextStyle(PM?.ProductItemPriceText, BW, 19, SubText, true) + $"margin-top:{Cqw(2.0, BW)};text-align:center;");
                    __builder.AddContent(86, "+ ");
                    // Sample surcharge formatted by the injected EstablishmentCurrency, so the
                    // preview follows the establishment's currency formatting.
                    __builder.AddContent(87, StoreCurrency.Format(1.00m));
                    __builder.CloseElement();
                    // The default glyph applies whenever none is configured. The info glyph is
                    // therefore hidden only when a glyph is explicitly set to an empty string.
                    if (!string.IsNullOrEmpty(InfoGlyph))
                    {
                        __builder.OpenElement(88, "span");
                        // Tile info glyphs are sized by InfoSize, 56 by default. Line rows use the
                        // name font size instead.
                        __builder.AddAttribute(89, "style", $"position:absolute;top:{Cqw(4.0, BW)};right:{Cqw(4.0, BW)};font-family:'MaterialIcons';font-size:{Cqw(InfoSize, BW)};color:{TextColor};line-height:1;");
                        __builder.AddContent(90, InfoGlyph);
                        __builder.CloseElement();
                    }
                    if (isSel)
                    {
                        __builder.OpenElement(91, "span");
                        __builder.AddAttribute(92, "style", $"position:absolute;top:{Cqw(8.0, BW)};left:{Cqw(8.0, BW)};width:{Cqw(36.0, BW)};height:{Cqw(36.0, BW)};border-radius:50%;background:{Primary};color:{OnPrimary};display:flex;align-items:center;justify-content:center;font-family:'MaterialIcons';font-size:{Cqw(20.0, BW)};line-height:1;");
                        // The check badge sits in the top-left corner, opposite the info glyph,
                        // drawn in the primary colour pair.
                        __builder.AddContent(93, "\uE5CA");
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(94, "div");
                __builder.AddAttribute(95, "style", $"padding:0 {Cqw(36.0, BW)};display:flex;flex-direction:column;");
                // Always six sample rows, whatever the config. Only row 0 gets the quantity
                // stepper and a filled selection square.
                for (int l = 0; l < 6; l++)
                {
                    bool isRowSel = l == 0;
                    // Fills the inner square of each row's checkbox: the text colour for the
                    // selected row, transparent for the others, which therefore show only the
                    // outline.
                    string rowSq  = isRowSel ? TextColor : "transparent";
                    __builder.OpenElement(96, "div");
                    __builder.AddAttribute(97, "style", $"border-bottom:1px solid {Outline};");
                    __builder.OpenElement(98, "div");
                    __builder.AddAttribute(99, "style", $"display:flex;align-items:center;gap:{Cqw(12.0, BW)};padding:{Cqw(20.0, BW)} 0;");
                    __builder.OpenElement(100, "div");
                    // l % 4 + 1 cycles the image classes 1 to 4, so rows 4 and 5 reuse classes 1
                    // and 2.
                    __builder.AddAttribute(101, "class", $"k-product-img-{l % 4 + 1}");
                    __builder.AddAttribute(102, "style", $"height:{Cqw(LINE_ImgH, BW)};width:{Cqw(LINE_ImgW, BW)};border-radius:8px;flex-shrink:0;");
                    __builder.CloseElement();
                    __builder.OpenElement(104, "div");
                    __builder.AddAttribute(105, "style", $"flex:1;min-width:0;display:flex;flex-direction:column;gap:{Cqw(2.0, BW)};margin-left:{Cqw(6.0, BW)};");
                    __builder.OpenElement(106, "div");
                    __builder.AddAttribute(107, "style", $"display:flex;align-items:center;gap:{Cqw(4.0, BW)};min-width:0;");
                    __builder.OpenElement(108, "span");
                    __builder.AddAttribute(109, "style", CardTextStyle(LINE?.Text, BW, 26, TextColor, true) + "text-align:left;white-space:nowrap;overflow:hidden;text-overflow:ellipsis;");
                    __builder.AddContent(110, "Option ");
                    __builder.AddContent(111, l + 1);
                    __builder.CloseElement();
                    if (!string.IsNullOrEmpty(InfoGlyph))
                    {
                        __builder.OpenElement(112, "span");
                        __builder.AddAttribute(113, "style", $"font-family:'MaterialIcons';font-size:{Cqw(ProdNameFs, BW)};color:{SubText};line-height:1;flex-shrink:0;");
                        __builder.AddContent(114, InfoGlyph);
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.OpenElement(116, "span");
                    __builder.AddAttribute(117, "style", CardTextStyle(PM?.ProductItemPriceText, BW, 19, SubText, true) + "text-align:left;");
                    __builder.AddContent(118, "+ ");
                    __builder.AddContent(119, StoreCurrency.Format(1.00m));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    if (isRowSel)
                    {
                        __builder.OpenElement(120, "div");
                        __builder.AddAttribute(121, "style", $"display:flex;align-items:center;gap:{Cqw(10.0, BW)};flex-shrink:0;");
                        __builder.OpenElement(122, "div");
                        __builder.AddAttribute(123, "style", StepperStyle);
                        // The two circles share StepperStyle and differ only in their glyph. The
                        // x1 count between them is fixed text.
                        __builder.AddContent(124, "\uE15B");
                        __builder.CloseElement();
                        __builder.OpenElement(126, "span");
                        __builder.AddAttribute(127, "style", $"font-weight:700;font-size:{Cqw(22.0, BW)};color:{TextColor};");
                        __builder.AddContent(128, "x1");
                        __builder.CloseElement();
                        __builder.OpenElement(130, "div");
                        __builder.AddAttribute(131, "style", StepperStyle);
                        __builder.AddContent(132, "\uE145");
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.OpenElement(133, "div");
                    // The checkbox outline has 10px minimums so it stays visible at small BW. Its
                    // border uses the secondary text colour, not the outline colour.
                    __builder.AddAttribute(134, "style", $"width:{Cqw(34.0, BW)};height:{Cqw(34.0, BW)};min-width:10px;min-height:10px;box-sizing:border-box;border:1.5px solid {SubText};border-radius:4px;flex-shrink:0;margin-left:{Cqw(14.0, BW)};padding:{Cqw(4.0, BW)};");
                    __builder.OpenElement(135, "div");
                    __builder.AddAttribute(136, "style", $"width:100%;height:100%;border-radius:2px;background:{rowSq};");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        // Footer (clickable, open Footer sub-panel)
        __builder.OpenElement(137, "div");
        __builder.AddAttribute(138, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSubPanel("Footer")));
        // Like the header, this stops propagation, so a click opens only the Footer zone.
        __builder.AddEventStopPropagationAttribute(139, "onclick", true);
        __builder.AddAttribute(140, "style", $"flex-shrink:0;padding:{Cqw(18.0, BW)} {Cqw(36.0, BW)} {Cqw(30.0, BW)} {Cqw(36.0, BW)};display:flex;flex-direction:column;gap:{Cqw(14.0, BW)};cursor:pointer;{ZoneStyle("Footer")}transition:all .15s;");
        __builder.OpenElement(141, "div");
        __builder.AddAttribute(142, "style", $"display:flex;align-items:baseline;justify-content:flex-end;gap:{Cqw(8.0, BW)};");
        __builder.OpenElement(143, "span");
        __builder.AddAttribute(144, "style", CardTextStyle(PM?.TotalLabel, BW, 22, TextColor, false));
        // The label text comes from ResolveText, while its style still comes from PM.TotalLabel.
        __builder.AddContent(145, StrTotal);
        __builder.CloseElement();
        __builder.OpenElement(147, "span");
        __builder.AddAttribute(148, "style", $"color:{TextColor};font-weight:700;font-size:{Cqw(34.0, BW)};");
        // Fixed sample total, formatted with the same currency helper as the option prices.
        __builder.AddContent(149, StoreCurrency.Format(10.90m));
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.OpenElement(151, "div");
        // The preview draws only Cancel and Next, in two equal columns. The Back and Finish
        // sections in the Footer panel have no counterpart in this grid.
        __builder.AddAttribute(152, "style", $"display:grid;grid-template-columns:1fr 1fr;gap:{Cqw(16.0, BW)};align-items:center;");
        __builder.OpenElement(153, "div");
        // Without a configured BackColor the button is transparent. Its corner radius falls back
        // to 8 units when none is set.
        __builder.AddAttribute(154, "style", $"height:{Cqw(FooterCancel_H, BW)};min-height:24px;box-sizing:border-box;background:{(PM?.CancelButton?.Border?.BackColor ?? "transparent")};border-radius:{CqwRadius(PM?.CancelButton?.Border?.CornerRadius, 8.0)};display:flex;align-items:center;justify-content:center;");
        __builder.OpenElement(155, "span");
        __builder.AddAttribute(156, "style", CardTextStyle(PM?.CancelButton?.Text, BW, 24, TextColor, false));
        __builder.AddContent(157, StrCancel);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.OpenElement(159, "div");
        __builder.AddAttribute(160, "style", $"height:{Cqw(FooterNext_H, BW)};min-height:24px;box-sizing:border-box;background:{(PM?.NextButton?.Border?.BackColor ?? "transparent")};border-radius:{CqwRadius(PM?.NextButton?.Border?.CornerRadius, 8.0)};display:flex;align-items:center;justify-content:center;padding:0 {Cqw(26.0, BW)};");
        __builder.OpenElement(161, "span");
        __builder.AddAttribute(162, "style", CardTextStyle(PM?.NextButton?.Text, BW, 24, TextColor, false));
        __builder.AddContent(163, StrNext);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();

        // Close button overlay
        __builder.OpenElement(165, "div");
        // The overlay is a child of the screen div, which is position:relative, so top and right
        // are measured from the screen's corner. It has no click handler of its own, so a click on
        // it bubbles up and opens WindowBehavior.
        __builder.AddAttribute(166, "style", $"position:absolute;top:{Cqw(18.0, BW)};right:{Cqw(18.0, BW)};width:{Cqw(CloseSize, BW)};height:{Cqw(CloseSize, BW)};min-width:14px;min-height:14px;border-radius:50%;background:{BdColor};display:flex;align-items:center;justify-content:center;");
        __builder.OpenElement(167, "span");
        __builder.AddAttribute(168, "style", $"font-family:'MaterialIcons';font-size:{Cqw(26.0, BW)};color:{CloseColor};line-height:1;");
        __builder.AddContent(169, CloseGlyph);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.CloseElement(); // screen
        __builder.CloseElement(); // centering wrapper
        __builder.CloseElement(); // kiosk
        __builder.CloseElement(); // kiosk-wrap
        __builder.CloseElement(); // tab-preview-col

        // ──── RIGHT: Options panel ────
        __builder.OpenElement(171, "div");
        // The "open" class follows OptionsPanelOpen. The class string is rebuilt on every render.
        __builder.AddAttribute(172, "class", $"tab-opts-col kiosk-tab-opts {(OptionsPanelOpen ? "open" : "")}");

        // subPanel is compared with plain strings throughout. The empty string means no zone is
        // open and shows the zone picker. Any other value shows the sub-header and whichever zone
        // block below matches. A key that matches no block shows only the header, with an empty
        // ZoneTitle.
        if (subPanel == "")
        {
            __builder.AddMarkupContent(173, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Modificateur produit</span></div>");
            __builder.OpenElement(174, "div");
            __builder.AddAttribute(175, "class", "opts-body");
            __builder.AddAttribute(176, "style", "padding:24px;display:flex;flex-direction:column;gap:14px;");
            __builder.AddMarkupContent(177, "<div style=\"font-size:14px;color:#666;line-height:1.5;padding:14px;border-radius:12px;background:#FAFAF8;border:1px dashed rgba(0,0,0,0.10);\">\n    Cliquez une zone de l'aperçu, ou choisissez-la ci-dessous :\n</div>");
            // These zone keys are the same strings tested by the preview, by the panel blocks
            // below and by ZoneTitle. Changing one of them means changing all of them.
            AddZonePick(178, "WindowBehavior", "1", "Dialogue &amp; Fermeture", "Bordure, bouton fermer");
            AddZonePick(186, "Header", "2", "Entête", "Titre, règle, compteur d'étape");
            AddZonePick(194, "Products", "3", "Zone Options", "Présentation, bouton option, bouton info");
            AddZonePick(202, "Footer", "4", "Pied de page", "Total, Annuler, Retour, Suivant, Terminer");
            AddZonePick(210, "Summary", "5", "Cartes du récapitulatif", "Titre, cartes (libellé, choix, bouton modifier)");
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(217, "div");
            __builder.AddAttribute(218, "class", "sub-hd");
            __builder.OpenElement(219, "button");
            __builder.AddAttribute(220, "type", "button");
            __builder.AddAttribute(221, "class", "sub-back");
            __builder.AddAttribute(222, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseSubPanel()));
            __builder.AddContent(223, "‹");
            __builder.CloseElement();
            __builder.OpenElement(225, "span");
            __builder.AddAttribute(226, "class", "sub-title");
            // ZoneTitle is added as text, so Blazor encodes its plain "&". The zone-pick title, by
            // contrast, goes in as raw markup and must be written as "&amp;".
            __builder.AddContent(227, ZoneTitle);
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.OpenElement(229, "div");
            __builder.AddAttribute(230, "class", "sub-body");
            __builder.AddAttribute(231, "style", "padding:0;");
            __builder.OpenElement(232, "div");
            __builder.AddAttribute(233, "class", "opts-body");

            // ── VIEW: WindowBehavior ──
            if (subPanel == "WindowBehavior")
            {
                // Window shape. When PM has no Border, a note says the general border applies, and
                // one button creates an override. Once an override exists, the border editor and a
                // remove button replace them. With no PM at all, neither branch runs and the
                // section body is empty.
                AddSection(234, "Forme de la fenêtre", IconSquare, s0, v => s0 = v, b =>
                {
                    b.OpenElement(240, "div");
                    b.AddAttribute(241, "class", "opts-sec-body");
                    if (PM is not null && PM.Border is null)
                    {
                        b.AddMarkupContent(242, "<div style=\"font-size:11px;color:#888;margin-bottom:6px;line-height:1.3;\">\n    Hérite de la bordure générale (onglet Apparence générale).\n</div>");
                        b.OpenComponent<MudButton>(243);
                        b.AddComponentParameter(244, "Variant", Variant.Outlined);
                        b.AddComponentParameter(245, "Color", MudBlazor.Color.Primary);
                        b.AddComponentParameter(246, "Size", MudBlazor.Size.Small);
                        b.AddComponentParameter(247, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                        {
                            var c = PM!;
                            // The override starts as a new UIBorderConfig instance filled from the
                            // general border's fields, with Surface as the role when none is set.
                            // The preview therefore looks the same until the override is edited.
                            // Save persists it, and the next render shows the editor branch.
                            c.Border = new UIBorderConfig
                            {
                                Role = Gpal?.Border?.Role ?? UIBorderRole.Surface,
                                BackColor = Gpal?.Border?.BackColor,
                                CornerRadius = Gpal?.Border?.CornerRadius,
                                Height = Gpal?.Border?.Height,
                                Width = Gpal?.Border?.Width,
                                HeightPercent = Gpal?.Border?.HeightPercent,
                                WidthPercent = Gpal?.Border?.WidthPercent
                            };
                            Save();
                        }));
                        b.AddAttribute(248, "ChildContent", (RenderFragment)(c => c.AddContent(249, "Surcharger la bordure (Optionnel)")));
                        b.CloseComponent();
                    }
                    else if (PM is not null)
                    {
                        b.OpenComponent<UIBorderConfigEntryView>(250);
                        // Sizes are edited as percentages here. OnAdvance opens the full border
                        // dialog on this same PM.Border; the null-forgiving operator matches this
                        // branch, which runs only when Border is set.
                        b.AddComponentParameter(251, "BorderConfig", PM.Border);
                        b.AddComponentParameter(252, "SizeAsPercent", true);
                        b.AddComponentParameter(253, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(PM.Border!, true)));
                        b.CloseComponent();
                        b.OpenComponent<MudButton>(255);
                        b.AddComponentParameter(256, "Variant", Variant.Outlined);
                        b.AddComponentParameter(257, "Color", MudBlazor.Color.Error);
                        b.AddComponentParameter(258, "Size", MudBlazor.Size.Small);
                        b.AddComponentParameter(259, "Style", "margin-top:8px;");
                        // Setting Border to null sends the preview back to the general border and
                        // returns this section to its create branch.
                        b.AddComponentParameter(260, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { PM!.Border = null; Save(); }));
                        b.AddAttribute(261, "ChildContent", (RenderFragment)(c => c.AddContent(262, "Supprimer la surcharge")));
                        b.CloseComponent();
                    }
                    b.CloseElement();
                });

                AddSection(263, "Surcharge Bouton Fermer (Optionnel)", IconButton, s4, v => s4 = v, b =>
                {
                    b.OpenElement(269, "div");
                    b.AddAttribute(270, "class", "opts-sec-body");
                    // Same create-or-edit pattern as the border. Without an override, a button
                    // creates one; with one, its editor and a remove button are shown. With no PM,
                    // nothing renders.
                    if (PM is not null && PM.OverrideCloseButton is null)
                    {
                        b.OpenComponent<MudButton>(271);
                        b.AddComponentParameter(272, "Variant", Variant.Outlined);
                        b.AddComponentParameter(273, "Color", MudBlazor.Color.Primary);
                        b.AddComponentParameter(274, "Size", MudBlazor.Size.Small);
                        b.AddComponentParameter(275, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                        {
                            var c = PM!;
                            // Seeded from the general close button with the same fallbacks the
                            // preview uses, 48 and the default glyph, and with role Free.
                            c.OverrideCloseButton = new UIImageButtonConfig
                            {
                                Role = UITextRole.Free,
                                Color = Gpal?.CloseButton?.Color,
                                Size = Gpal?.CloseButton?.Size ?? 48,
                                Glyph = Gpal?.CloseButton?.Glyph ?? "\uE5CD"
                            };
                            Save();
                        }));
                        b.AddAttribute(276, "ChildContent", (RenderFragment)(c => c.AddContent(277, "Surcharger le bouton Fermer (Croix)")));
                        b.CloseComponent();
                    }
                    else if (PM is not null)
                    {
                        b.OpenComponent<UIImageButtonConfigEntryView>(278);
                        b.AddComponentParameter(279, "ImageButtonConfig", PM.OverrideCloseButton);
                        // The image-button editor reports its changes through OnChanged, and each
                        // change is saved immediately.
                        b.AddComponentParameter(280, "OnChanged", EventCallback.Factory.Create(this, () => Save()));
                        b.CloseComponent();
                        b.OpenComponent<MudButton>(282);
                        b.AddComponentParameter(283, "Variant", Variant.Outlined);
                        b.AddComponentParameter(284, "Color", MudBlazor.Color.Error);
                        b.AddComponentParameter(285, "Size", MudBlazor.Size.Small);
                        b.AddComponentParameter(286, "Style", "margin-top:8px;");
                        b.AddComponentParameter(287, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { PM!.OverrideCloseButton = null; Save(); }));
                        b.AddAttribute(288, "ChildContent", (RenderFragment)(c => c.AddContent(289, "Supprimer la surcharge")));
                        b.CloseComponent();
                    }
                    b.CloseElement();
                });
            }

            // ── VIEW: Header ──
            if (subPanel == "Header")
            {
                // The name, rule and step-counter entries are read-only and show fixed sample
                // text. Their style changes only through OnKeyboardRequested, which opens the text
                // config dialog on the matching PM member. Only the modifier title below is
                // editable inline.
                AddSection(290, "Nom", IconText, s3, v => s3 = v, b =>
                {
                    b.OpenElement(296, "div");
                    b.AddAttribute(297, "class", "opts-sec-body");
                    b.AddAttribute(298, "style", "gap:14px;");
                    b.OpenComponent<UITextConfigEntryView>(299);
                    b.AddComponentParameter(300, "Text", "Nom du produit");
                    b.AddComponentParameter(301, "LabelText", "Nom du produit");
                    b.AddComponentParameter(302, "IsReadOnly", true);
                    b.AddComponentParameter(303, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.TitleProductName)));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(304, "Titre modificateur", IconText, s5, v => s5 = v, b =>
                {
                    b.OpenElement(310, "div");
                    b.AddAttribute(311, "class", "opts-sec-body");
                    b.OpenComponent<UITextConfigEntryView>(312);
                    b.AddComponentParameter(313, "LabelText", "Titre");
                    b.AddComponentParameter(314, "MaxLength", 120);
                    b.AddComponentParameter(315, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.TitleModifier)));
                    b.AddComponentParameter(316, "Text", TitleModifierText);
                    // Two-way binding: Text reads TitleModifierText, and TextChanged writes it
                    // back, which stores TextFR and saves on each change. Input is capped at 120
                    // characters.
                    b.AddComponentParameter(317, "TextChanged", EventCallback.Factory.Create<string>(this, v => TitleModifierText = v));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(318, "Règle de sélection", IconButton, s6, v => s6 = v, b =>
                {
                    b.OpenElement(324, "div");
                    b.AddAttribute(325, "class", "opts-sec-body");
                    b.AddAttribute(326, "style", "gap:14px;");
                    b.OpenComponent<UITextConfigEntryView>(327);
                    b.AddComponentParameter(328, "Text", "Choisissez 1 option");
                    b.AddComponentParameter(329, "LabelText", "Règle de sélection");
                    b.AddComponentParameter(330, "IsReadOnly", true);
                    b.AddComponentParameter(331, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.ValidationButton)));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(332, "Compteur d'étape", IconTune, s7, v => s7 = v, b =>
                {
                    b.OpenElement(338, "div");
                    b.AddAttribute(339, "class", "opts-sec-body");
                    b.AddAttribute(340, "style", "gap:14px;");
                    b.OpenComponent<UITextConfigEntryView>(341);
                    b.AddComponentParameter(342, "Text", "Étape 1/3");
                    b.AddComponentParameter(343, "LabelText", "Compteur d'étape");
                    b.AddComponentParameter(344, "IsReadOnly", true);
                    b.AddComponentParameter(345, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.StepCounterLabel)));
                    b.CloseComponent();
                    b.CloseElement();
                });
            }

            // ── VIEW: Summary ──
            if (subPanel == "Summary")
            {
                // The title and subtitle are editable inline through the TextFR properties, capped
                // at 120 and 200 characters. The keyboard button opens the full text dialog on the
                // same config.
                AddSection(346, "Titre du récapitulatif", IconText, s18, v => s18 = v, b =>
                {
                    b.OpenElement(352, "div");
                    b.AddAttribute(353, "class", "opts-sec-body");
                    b.AddAttribute(354, "style", "gap:14px;");
                    b.OpenComponent<UITextConfigEntryView>(355);
                    b.AddComponentParameter(356, "LabelText", "Titre du récapitulatif");
                    b.AddComponentParameter(357, "MaxLength", 120);
                    b.AddComponentParameter(358, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.SummaryTitle)));
                    b.AddComponentParameter(359, "Text", SummaryTitleText);
                    b.AddComponentParameter(360, "TextChanged", EventCallback.Factory.Create<string>(this, v => SummaryTitleText = v));
                    b.CloseComponent();
                    b.OpenComponent<UITextConfigEntryView>(362);
                    b.AddComponentParameter(363, "LabelText", "Sous-titre du récapitulatif");
                    b.AddComponentParameter(364, "MaxLength", 200);
                    b.AddComponentParameter(365, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.SummarySubtitle)));
                    b.AddComponentParameter(366, "Text", SummarySubtitleText);
                    b.AddComponentParameter(367, "TextChanged", EventCallback.Factory.Create<string>(this, v => SummarySubtitleText = v));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(368, "Cartes du récapitulatif", IconChecklist, s17, v => s17 = v, b =>
                {
                    b.OpenElement(374, "div");
                    b.AddAttribute(375, "class", "opts-sec-body");
                    b.AddAttribute(376, "style", "gap:14px;");
                    b.OpenComponent<UITextConfigEntryView>(377);
                    // These three entries pass the config object itself as TextConfig and are
                    // read-only. Changes happen only in the dialog opened by OnKeyboardRequested.
                    b.AddComponentParameter(378, "TextConfig", PM?.SummaryCategoryLabel);
                    b.AddComponentParameter(379, "IsReadOnly", true);
                    b.AddComponentParameter(380, "LabelText", "Libellé de catégorie");
                    b.AddComponentParameter(381, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.SummaryCategoryLabel)));
                    b.CloseComponent();
                    b.OpenComponent<UITextConfigEntryView>(383);
                    b.AddComponentParameter(384, "TextConfig", PM?.SummarySelectionLabel);
                    b.AddComponentParameter(385, "IsReadOnly", true);
                    b.AddComponentParameter(386, "LabelText", "Choix retenus");
                    b.AddComponentParameter(387, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.SummarySelectionLabel)));
                    b.CloseComponent();
                    b.OpenComponent<UITextConfigEntryView>(389);
                    b.AddComponentParameter(390, "TextConfig", PM?.SummaryEditLabel);
                    b.AddComponentParameter(391, "IsReadOnly", true);
                    b.AddComponentParameter(392, "LabelText", "Lien Modifier");
                    b.AddComponentParameter(393, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.SummaryEditLabel)));
                    b.CloseComponent();
                    b.CloseElement();
                });
            }

            // ── VIEW: Products ──
            if (subPanel == "Products")
            {
                // Disposition holds the layout toggle and, in Tile mode only, the column and
                // spacing sliders. Switching to Lignes hides both sliders on the next render.
                AddSection(394, "Disposition", IconGrid, s8, v => s8 = v, b =>
                {
                    b.OpenElement(400, "div");
                    b.AddAttribute(401, "class", "opts-sec-body");
                    b.AddAttribute(402, "style", "gap:14px;");
                    b.OpenElement(403, "div");
                    b.AddAttribute(404, "class", "edit-row");
                    b.AddMarkupContent(405, "<div class=\"edit-label\">Présentation</div>");
                    b.OpenComponent<MudToggleGroup<EKioskItemLayoutMode>>(406);
                    b.AddComponentParameter(407, "Value", ItemLayoutMode);
                    // Picking a mode goes through OnItemLayoutModeChanged, which migrates, assigns
                    // and saves. The re-render then switches both the preview body and the Bouton
                    // option editor.
                    b.AddComponentParameter(408, "ValueChanged", EventCallback.Factory.Create<EKioskItemLayoutMode>(this, OnItemLayoutModeChanged));
                    b.AddComponentParameter(409, "Color", MudBlazor.Color.Primary);
                    b.AddComponentParameter(410, "Outlined", true);
                    b.AddComponentParameter(411, "Delimiters", true);
                    b.AddComponentParameter(412, "Size", MudBlazor.Size.Small);
                    b.AddAttribute(413, "ChildContent", (RenderFragment)(items =>
                    {
                        items.OpenComponent<MudToggleItem<EKioskItemLayoutMode>>(414);
                        items.AddComponentParameter(415, "Value", EKioskItemLayoutMode.Line);
                        items.AddComponentParameter(416, "Text", "Lignes");
                        items.CloseComponent();
                        items.OpenComponent<MudToggleItem<EKioskItemLayoutMode>>(418);
                        items.AddComponentParameter(419, "Value", EKioskItemLayoutMode.Tile);
                        items.AddComponentParameter(420, "Text", "Tuiles");
                        items.CloseComponent();
                    }));
                    b.CloseComponent();
                    b.CloseElement();

                    // Tile-only: columns and spacing
                    if (ItemLayoutMode == EKioskItemLayoutMode.Tile)
                    {
                        // The Colonnes slider is bounded 1–5, like the preview clamp. The unit
                        // label beside it shows ProductColumnsOrDefault, which is 2 when unset.
                        b.OpenElement(421, "div");
                        b.AddAttribute(422, "class", "edit-row");
                        b.AddMarkupContent(423, "<div class=\"edit-label\">Colonnes</div>");
                        b.OpenElement(424, "div");
                        b.AddAttribute(425, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                        b.OpenComponent<KioskSlider>(426);
                        b.AddComponentParameter(427, "Min", 1);
                        b.AddComponentParameter(428, "Max", 5);
                        b.AddComponentParameter(429, "Step", 1);
                        b.AddComponentParameter(430, "Value", PM?.ProductColumnsOrDefault ?? 2);
                        // The write is skipped, and nothing is saved, when there is no
                        // ProductModifier config.
                        b.AddComponentParameter(431, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (PM is not null) { PM.ProductColumns = v; Save(); } }));
                        b.AddComponentParameter(432, "Color", MudBlazor.Color.Primary);
                        b.CloseComponent();
                        b.OpenElement(434, "span");
                        b.AddAttribute(435, "class", "inp-unit");
                        b.AddAttribute(436, "style", "font-weight:600; min-width:40px; text-align:right;");
                        b.AddContent(437, PM?.ProductColumnsOrDefault ?? 2);
                        b.AddContent(438, " col");
                        b.CloseElement();
                        b.CloseElement();
                        b.CloseElement();

                        b.OpenElement(440, "div");
                        b.AddAttribute(441, "class", "edit-row");
                        b.AddMarkupContent(442, "<div class=\"edit-label\">Espacement</div>");
                        b.OpenElement(443, "div");
                        b.AddAttribute(444, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
                        b.OpenComponent<KioskSlider>(445);
                        b.AddComponentParameter(446, "Min", 0);
                        b.AddComponentParameter(447, "Max", 60);
                        b.AddComponentParameter(448, "Step", 1);
                        // Espacement ranges from 0 to 60 in steps of 1. It shows 14 when unset,
                        // the same default the preview uses for the grid gap.
                        b.AddComponentParameter(449, "Value", PM?.ItemSpacing ?? 14);
                        b.AddComponentParameter(450, "ValueChanged", EventCallback.Factory.Create<int>(this, v => { if (PM is not null) { PM.ItemSpacing = v; Save(); } }));
                        b.AddComponentParameter(451, "Color", MudBlazor.Color.Primary);
                        b.CloseComponent();
                        b.OpenElement(453, "span");
                        b.AddAttribute(454, "class", "inp-unit");
                        b.AddAttribute(455, "style", "font-weight:600; min-width:40px; text-align:right;");
                        b.AddContent(456, PM?.ItemSpacing ?? 14);
                        b.AddContent(457, " px");
                        b.CloseElement();
                        b.CloseElement();
                        b.CloseElement();
                    }
                    b.CloseElement();
                });

                AddSection(458, "Bouton option", IconButton, s9, v => s9 = v, b =>
                {
                    b.OpenElement(464, "div");
                    b.AddAttribute(465, "class", "opts-sec-body");
                    b.AddAttribute(466, "style", "gap:14px;");
                    // The tile editor is laid out vertically and also offers a border dialog. The
                    // line editor is horizontal and offers only image and text dialogs. Both show
                    // the same sample image and share the price text config.
                    if (ItemLayoutMode == EKioskItemLayoutMode.Tile)
                    {
                        b.OpenComponent<UIButtonConfigEntryView>(467);
                        b.AddComponentParameter(468, "ButtonConfig", PM?.ProductItemTileButton);
                        b.AddComponentParameter(469, "IsProductButton", true);
                        b.AddComponentParameter(470, "IsVertical", (bool?)true);
                        b.AddComponentParameter(471, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
                        b.AddComponentParameter(472, "PriceTextConfig", PM?.ProductItemPriceText);
                        b.AddComponentParameter(473, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(PM?.ProductItemTileButton?.Border)));
                        b.AddComponentParameter(474, "OnConfigureImage", EventCallback.Factory.Create(this, () => Model.OpenUIImageConfiguration(PM?.ProductItemTileButton?.Image)));
                        b.AddComponentParameter(475, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.ProductItemTileButton?.Text)));
                        b.CloseComponent();
                    }
                    else
                    {
                        b.OpenComponent<UIButtonConfigEntryView>(476);
                        b.AddComponentParameter(477, "ButtonConfig", PM?.ProductItemLineButton);
                        b.AddComponentParameter(478, "IsProductButton", true);
                        b.AddComponentParameter(479, "IsVertical", (bool?)false);
                        b.AddComponentParameter(480, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
                        b.AddComponentParameter(481, "PriceTextConfig", PM?.ProductItemPriceText);
                        b.AddComponentParameter(482, "OnConfigureImage", EventCallback.Factory.Create(this, () => Model.OpenUIImageConfiguration(PM?.ProductItemLineButton?.Image)));
                        b.AddComponentParameter(483, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.ProductItemLineButton?.Text)));
                        b.CloseComponent();
                    }
                    b.CloseElement();
                });

                AddSection(484, "Surcharge Bouton Info (Optionnel)", IconButton, s16, v => s16 = v, b =>
                {
                    b.OpenElement(490, "div");
                    b.AddAttribute(491, "class", "opts-sec-body");
                    // Created from the general info button with the preview's fallbacks, size 56
                    // and the default glyph, plus Capacity Default_All_Without_Margin and role
                    // Free. Once set, the preview's info glyph and size read from this override.
                    if (PM is not null && PM.OverrideInfoButton is null)
                    {
                        b.OpenComponent<MudButton>(492);
                        b.AddComponentParameter(493, "Variant", Variant.Outlined);
                        b.AddComponentParameter(494, "Color", MudBlazor.Color.Primary);
                        b.AddComponentParameter(495, "Size", MudBlazor.Size.Small);
                        b.AddComponentParameter(496, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                        {
                            var c = PM!;
                            c.OverrideInfoButton = new UIImageButtonConfig
                            {
                                Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
                                Role = UITextRole.Free,
                                Color = Gpal?.InfoButton?.Color,
                                Size = Gpal?.InfoButton?.Size ?? 56,
                                Glyph = Gpal?.InfoButton?.Glyph ?? "\uE88E"
                            };
                            Save();
                        }));
                        b.AddAttribute(497, "ChildContent", (RenderFragment)(c => c.AddContent(498, "Surcharger le bouton Info")));
                        b.CloseComponent();
                    }
                    else if (PM is not null)
                    {
                        b.OpenComponent<UIImageButtonConfigEntryView>(499);
                        b.AddComponentParameter(500, "ImageButtonConfig", PM.OverrideInfoButton);
                        b.AddComponentParameter(501, "OnChanged", EventCallback.Factory.Create(this, () => Save()));
                        b.CloseComponent();
                        b.OpenComponent<MudButton>(503);
                        b.AddComponentParameter(504, "Variant", Variant.Outlined);
                        b.AddComponentParameter(505, "Color", MudBlazor.Color.Error);
                        b.AddComponentParameter(506, "Size", MudBlazor.Size.Small);
                        b.AddComponentParameter(507, "Style", "margin-top:8px;");
                        // Removing the override returns the preview's info glyph to the general
                        // info button.
                        b.AddComponentParameter(508, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { PM!.OverrideInfoButton = null; Save(); }));
                        b.AddAttribute(509, "ChildContent", (RenderFragment)(c => c.AddContent(510, "Supprimer la surcharge")));
                        b.CloseComponent();
                    }
                    b.CloseElement();
                });
            }

            // ── VIEW: Footer ──
            if (subPanel == "Footer")
            {
                // Total is editable inline, capped at 60 characters. The four button sections only
                // open border and text dialogs on their own PM button.
                AddSection(511, "Total", IconText, s11, v => s11 = v, b =>
                {
                    b.OpenElement(517, "div");
                    b.AddAttribute(518, "class", "opts-sec-body");
                    b.OpenComponent<UITextConfigEntryView>(519);
                    b.AddComponentParameter(520, "LabelText", "Libellé Total");
                    b.AddComponentParameter(521, "MaxLength", 60);
                    b.AddComponentParameter(522, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.TotalLabel)));
                    b.AddComponentParameter(523, "Text", TotalLabelText);
                    b.AddComponentParameter(524, "TextChanged", EventCallback.Factory.Create<string>(this, v => TotalLabelText = v));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(525, "Bouton Annuler", IconButton, s12, v => s12 = v, b =>
                {
                    b.OpenElement(531, "div");
                    b.AddAttribute(532, "class", "opts-sec-body");
                    b.OpenComponent<UIButtonConfigEntryView>(533);
                    b.AddComponentParameter(534, "ButtonConfig", PM?.CancelButton);
                    b.AddComponentParameter(535, "PreviewText", "Annuler");
                    b.AddComponentParameter(536, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(PM?.CancelButton?.Border)));
                    b.AddComponentParameter(537, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.CancelButton?.Text)));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(538, "Bouton Retour", IconButton, s13, v => s13 = v, b =>
                {
                    b.OpenElement(544, "div");
                    b.AddAttribute(545, "class", "opts-sec-body");
                    b.OpenComponent<UIButtonConfigEntryView>(546);
                    b.AddComponentParameter(547, "ButtonConfig", PM?.BackButton);
                    b.AddComponentParameter(548, "PreviewText", "Retour");
                    b.AddComponentParameter(549, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(PM?.BackButton?.Border)));
                    b.AddComponentParameter(550, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.BackButton?.Text)));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(551, "Bouton Suivant", IconButton, s14, v => s14 = v, b =>
                {
                    b.OpenElement(557, "div");
                    b.AddAttribute(558, "class", "opts-sec-body");
                    b.OpenComponent<UIButtonConfigEntryView>(559);
                    b.AddComponentParameter(560, "ButtonConfig", PM?.NextButton);
                    b.AddComponentParameter(561, "PreviewText", "Suivant");
                    b.AddComponentParameter(562, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(PM?.NextButton?.Border)));
                    b.AddComponentParameter(563, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.NextButton?.Text)));
                    b.CloseComponent();
                    b.CloseElement();
                });

                AddSection(564, "Bouton Terminer", IconButton, s15, v => s15 = v, b =>
                {
                    b.OpenElement(570, "div");
                    b.AddAttribute(571, "class", "opts-sec-body");
                    b.OpenComponent<UIButtonConfigEntryView>(572);
                    b.AddComponentParameter(573, "ButtonConfig", PM?.FinishButton);
                    b.AddComponentParameter(574, "PreviewText", "Terminer");
                    b.AddComponentParameter(575, "OnConfigureBorder", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(PM?.FinishButton?.Border)));
                    b.AddComponentParameter(576, "OnConfigureText", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(PM?.FinishButton?.Text)));
                    b.CloseComponent();
                    b.CloseElement();
                });
            }

            __builder.CloseElement(); // opts-body
            __builder.CloseElement(); // sub-body
        }

        __builder.CloseElement(); // tab-opts-col
        __builder.CloseElement(); // tab-2col
    }

    /// <summary>
    /// Expanded state of each options section, one field per AddSection call, all starting open.
    /// The fields live on the component instance, so a section collapsed in one zone stays
    /// collapsed when that zone is reopened.
    /// </summary>
    protected bool s0 = true;
    protected bool s3 = true;     // Header
    protected bool s4 = true;     // surcharge close
    protected bool s5 = true;     // modifier title
    protected bool s6 = true;     // validation rule
    protected bool s7 = true;
    protected bool s8 = true;     // item layout
    protected bool s9 = true;
    protected bool s11 = true;    // total
    protected bool s12 = true;    // cancel
    protected bool s13 = true;    // back
    protected bool s14 = true;    // next
    protected bool s15 = true;    // finish
    protected bool s16 = true;    // info btn
    protected bool s17 = true;    // summary cards
    protected bool s18 = true;    // summary title

    /// <summary>
    /// Header title for the open zone. Any unmatched key, including the empty string, gives an
    /// empty title.
    /// </summary>
    protected string ZoneTitle => subPanel switch
    {
        "WindowBehavior" => "Dialogue & Fermeture",
        "Header" => "Entête",
        "Products" => "Zone Options",
        "Summary" => "Cartes du récapitulatif",
        "Footer" => "Pied de page",
        _ => "",
    };

    /// <summary>
    /// Draws the indigo ring around the zone whose panel is open; every other zone gets "none".
    /// </summary>
    private string SubPanelOutlineStyle(string z) =>
        subPanel == z ? "0 0 0 3px rgba(99,102,241,0.85), 0 4px 12px rgba(99,102,241,0.25)" : "none";

    /// <summary>
    /// Dims the zones other than the open one to 0.55. With no panel open, subPanel is empty, so
    /// every zone stays at full opacity.
    /// </summary>
    private string SubPanelOpacityStyle(string z) =>
        subPanel != "" && subPanel != z ? "0.55" : "1";

    /// <summary>
    /// Injected formatter for the sample prices and the total in the preview. The null! initializer
    /// only silences the nullable warning until injection assigns it.
    /// </summary>
    [Inject] private EstablishmentCurrency StoreCurrency { get; set; } = null!;
}
