/*
 * Builds, by hand, the render tree of a kiosk overlay that takes a customer through a product's
 * modifier steps and ends on a summary page. BuildRenderTree draws the backdrop and panel, then
 * the header, the progress gauge and either the current step or the summary, followed by the
 * footer and a close button. The current step is drawn as tiles or as list lines, depending on the
 * configured layout mode. All flow state lives in Model, which the overlay only reads and calls
 * back into: taps go to ItemClickAsync, PlusQty/MinusQty, SelectStep, EditStep, NextStepAsync,
 * PreviousStep, ValidAsync and CancelAsync. Appearance values are read again on every render
 * through null-conditional chains, so missing configuration gives null parameters or defaults
 * instead of exceptions.
 */
#nullable enable
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using SelvoLio.Views.KioskBlazor.Theming;
using Brimera.ApplicationObjects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

/// <summary>
/// The generic argument makes Model a KioskModifierFlow. Each render reflects whatever that flow
/// holds at that moment, and the overlay keeps no selection state of its own.
/// </summary>
public class KioskModifierOverlay : KioskOverlayComponentBase<KioskModifierFlow>
{
    /// <summary>
    /// Every appearance lookup below goes through this property and is evaluated again on each
    /// access. A missing appearance config or a missing ProductModifier section makes it null, and
    /// each consumer then falls back.
    /// </summary>
    KioskProductModifierConfig? Config
        => Session.KioskAppearanceConfig?.ProductModifier;

    /// <summary>
    /// Styles the list-mode rows (RenderLines) and the info glyph colour. ItemTile below plays the
    /// same role for tile mode.
    /// </summary>
    UIButtonConfig? ItemLine => Config?.EffectiveItemLineButton;

    UIButtonConfig? ItemTile => Config?.EffectiveItemTileButton;

    /// <summary>
    /// Both layouts use this icon: tiles pass it to KioskIconButton, and lines take its glyph and
    /// style.
    /// </summary>
    UIImageButtonConfig? InfoIcon => InfoButton(Config?.OverrideInfoButton);

    /// <summary>
    /// A null config compares unequal to Tile, so the overlay falls back to the list layout.
    /// </summary>
    bool IsTileMode => Config?.ItemLayoutModeOrDefault == EKioskItemLayoutMode.Tile;

    /// <summary>
    /// The summary shows a single label. A step shows the label with its position, for example
    /// "Étape 2/5" on the second of five steps.
    /// </summary>
    string StepCounterText
        => Model.IsOnSummary
            ? KioskTranslation.Get("SummaryLabel")
            : KioskTranslation.Get("StepLabel", Model.StepNumber, Model.StepCount);

    /// <summary>
    /// Any missing link in the chain gives an empty string. The unavailable overlay is then still
    /// drawn, but with no text.
    /// </summary>
    string UnavailableText => Session.KioskAppearanceConfig?.Order?.UnavailableProductText?.Text ?? string.Empty;

    /// <summary>
    /// When there is no icon, this is null and the info span in each line renders with no content.
    /// </summary>
    string? InfoGlyph => InfoIcon?.Glyph;

    string InfoStyle => Theme.IconInline(InfoIcon, ItemLine?.Text);

    /// <summary>
    /// Columns default to 2 and spacing to 14 only when Config itself is null. For example, 3
    /// columns with spacing 10 give "grid-template-columns:repeat(3,1fr);" followed by a gap of
    /// Px(10).
    /// </summary>
    string TileGridStyle
        => $"grid-template-columns:repeat({Config?.ProductColumnsOrDefault ?? 2},1fr);" +
           $"gap:{KioskBlazorStyle.Px(Config?.ItemSpacing ?? 14)};";

    /// <summary>Block height / corners / frame. Colours: the block sits on the surface colour
    /// with a faded outline; once selected the border becomes the highlight colour.</summary>
    string TileFrameStyle(KioskModifierItem item)
    {
        // Border and palette are read once per tile and reused for every declaration below.
        UIBorderConfig? border = ItemTile?.Border;
        var palette = Session.KioskAppearanceConfig?.General?.Palette;
        var style = new System.Text.StringBuilder();

        // The "is > 0" pattern is false for a null border, so no height is written when the border
        // is missing or its height is zero or negative, and the tile takes the height of its
        // content.
        if (border?.HeightOrDefault is > 0)
            style.Append("height:").Append(KioskBlazorStyle.Px(border.HeightOrDefault)).Append(';');
        // Radius returning null means no border-radius declaration is written at all.
        if (KioskBlazorStyle.Radius(border?.CornerRadius) is { } radius)
            style.Append("border-radius:").Append(radius).Append(';');
        // With no palette, this writes "background-color:;", an empty value that browsers drop as
        // invalid.
        style.Append("background-color:").Append(palette?.Surface).Append(';');
        // Selected tiles get a 2px primary-coloured border. Unselected tiles get a 1px border in a
        // faded version of the on-surface colour.
        style.Append(item.IsSelected
            ? "border:2px solid " + palette?.Primary + ";"
            : "border:1px solid " + FadedOutline(palette?.OnSurface) + ";");

        return style.ToString();
    }

    /// <summary>
    /// Strips leading '#' characters and, when exactly six characters remain, adds "60" as the
    /// alpha pair of an eight-digit CSS hex colour: "#1A2B3C" becomes "#1A2B3C60". Other forms
    /// (three digits, names, rgb()) pass through unchanged, and null becomes "transparent".
    /// </summary>
    static string FadedOutline(string? onSurface)
        => onSurface?.TrimStart('#') is { Length: 6 } hex ? "#" + hex + "60" : onSurface ?? "transparent";

    /// <summary>
    /// Colours the badge shown on selected tiles: primary background with the on-primary colour for
    /// the glyph.
    /// </summary>
    string TileBadgeStyle
    {
        get
        {
            var palette = Session.KioskAppearanceConfig?.General?.Palette;
            return $"background-color:{palette?.Primary};color:{palette?.OnPrimary};";
        }
    }

    /// <summary>
    /// The outer div is the backdrop and the inner div is the panel. Header and gauge come before
    /// the body, so they appear on every step and on the summary.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        // A tap on the backdrop outside the panel goes to OnBackdropTapped.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-flow");
        builder.AddAttribute(5, "style", SurfaceFrame(Config?.Border));
        // Without this, every tap inside the panel would bubble up to the backdrop and also fire
        // OnBackdropTapped.
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        RenderHeader(builder);
        RenderGauge(builder);

        // The summary is drawn both when the flow is on its summary and when CurrentStep is null.
        KioskModifierStep? step = Model.IsOnSummary ? null : Model.CurrentStep;
        if (step is null)
        {
            RenderSummary(builder);
        }
        else
        {
            RenderStepIntro(builder, step);
            // The same step can be drawn in either layout. Only IsTileMode decides which one.
            if (IsTileMode)
                RenderTiles(builder, step);
            else
                RenderLines(builder, step);
        }

        // The footer is drawn for steps and for the summary alike; its buttons change with the
        // flow position.
        RenderFooter(builder);

        // The close button is the panel's last child, after the footer. It calls the same
        // CancelAsync as the footer's cancel button.
        builder.AddMarkupContent(208, "\r\n\r\n        ");
        builder.OpenComponent<KioskIconButton>(209);
        builder.AddComponentParameter(210, "Config", CloseButton(Config?.OverrideCloseButton));
        builder.AddComponentParameter(211, "Fallback", "×");
        builder.AddComponentParameter(212, "Class", "k-flow-close");
        builder.AddComponentParameter(213, "OnClick", EventCallback.Factory.Create(this, Model.CancelAsync));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The product name is always shown. The step counter is added only when its translated text is
    /// not empty.
    /// </summary>
    void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "header");
        builder.AddAttribute(8, "class", "k-flow-head");

        builder.OpenComponent<KioskText>(9);
        builder.AddComponentParameter(10, "Config", Config?.TitleProductName);
        builder.AddComponentParameter(11, "Text", Model.ProductName);
        builder.AddComponentParameter(12, "Class", "k-flow-product");
        builder.CloseComponent();

        // StepCounterText is evaluated twice here, once for the check and once for the text, so
        // the translation lookup runs twice per render.
        if (!string.IsNullOrEmpty(StepCounterText))
        {
            builder.OpenComponent<KioskText>(13);
            builder.AddComponentParameter(14, "Config", Config?.StepCounterLabel);
            builder.AddComponentParameter(15, "Text", StepCounterText);
            builder.AddComponentParameter(16, "Class", "k-flow-counter");
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n\r\n        ");
    }

    /// <summary>
    /// Draws one tappable segment per step, and a tap jumps to that step through SelectStep.
    /// </summary>
    void RenderGauge(RenderTreeBuilder builder)
    {
        builder.OpenElement(18, "nav");
        builder.AddAttribute(19, "class", "k-flow-gauge");

        for (int index = 0; index < Model.Steps.Count; index++)
        {
            var step = Model.Steps[index];
            // On the summary every segment is lit. Otherwise a segment is lit when it is the
            // current step or already completed. For example, with four steps, current index 2 and
            // step 0 completed, segments 0 and 2 are lit.
            bool isOn = Model.IsOnSummary || index == Model.CurrentIndex || step.IsCompleted;

            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", isOn ? "k-flow-seg k-flow-seg-on" : "k-flow-seg");
            // The step is declared inside the loop body, so each closure captures its own step
            // rather than the last one.
            builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.SelectStep(step)));
            // Keying by step.Index lets Blazor match segments across renders, so Index must be
            // unique among the steps.
            builder.SetKey(step.Index);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Draws the step title and, when the step has one, its rule description.
    /// </summary>
    void RenderStepIntro(RenderTreeBuilder builder, KioskModifierStep step)
    {
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "k-flow-intro");

        builder.OpenComponent<KioskText>(25);
        builder.AddComponentParameter(26, "Config", Config?.TitleModifier);
        builder.AddComponentParameter(27, "Text", step.Title);
        builder.CloseComponent();

        if (step.RuleDescription.Length > 0)
        {
            builder.OpenComponent<KioskText>(28);
            builder.AddComponentParameter(29, "Config", Config?.ValidationButton);
            builder.AddComponentParameter(30, "Text", step.RuleDescription);
            builder.AddComponentParameter(31, "Class", "k-shake");
            // Keying on ShakeVersion makes Blazor discard and recreate this text component
            // whenever the version changes, instead of updating it in place.
            builder.SetKey(Model.ShakeVersion);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Lays the step's items out in the configured grid. Tapping anywhere on a tile that does not
    /// stop propagation runs ItemClickAsync.
    /// </summary>
    void RenderTiles(RenderTreeBuilder builder, KioskModifierStep step)
    {
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "k-flow-body k-flow-tiles");
        builder.AddAttribute(34, "style", TileGridStyle);

        foreach (var item in step.Items)
        {
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "k-flow-tile");
            builder.AddAttribute(37, "style", TileFrameStyle(item));
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ItemClickAsync(item)));
            // Items are keyed by ProductId. Blazor rejects duplicate keys among siblings, so each
            // product may appear only once per step.
            builder.SetKey(item.Product.ProductId);

            // The image element is added only when the item has a URL, and it loads lazily.
            if (item.ImageUrl is { } imageUrl)
            {
                builder.OpenComponent<KioskImage>(39);
                builder.AddComponentParameter(40, "Config", ItemTile?.Image);
                builder.AddComponentParameter(41, "Url", imageUrl);
                builder.AddComponentParameter(42, "Class", "k-flow-tile-img");
                builder.AddComponentParameter(43, "Lazy", true);
                builder.CloseComponent();
            }

            builder.OpenElement(44, "span");
            builder.AddAttribute(45, "class", "k-flow-tile-name");
            builder.AddAttribute(46, "style", Theme.Label(ItemTile?.Text));
            builder.AddContent(47, item.Name);
            builder.CloseElement();

            // The unit-price and discount-value badges are tested independently, so a tile can
            // show both, each with a "+ " prefix.
            if (item.ShowUnitPriceBadge)
            {
                builder.OpenElement(48, "span");
                builder.AddAttribute(49, "class", "k-flow-tile-price");
                builder.AddAttribute(50, "style", Theme.Label(Config?.ProductItemPriceText));
                builder.AddContent(51, "+ ");
                builder.AddContent(52, SystemConfig.FormatAmount(item.UnitPrice));
                builder.CloseElement();
            }

            if (item.ShowDiscountValueBadge)
            {
                builder.OpenElement(53, "span");
                builder.AddAttribute(54, "class", "k-flow-tile-price");
                builder.AddAttribute(55, "style", Theme.Label(Config?.ProductItemPriceText));
                builder.AddContent(56, "+ ");
                builder.AddContent(57, SystemConfig.FormatAmount(item.DiscountValue));
                builder.CloseElement();
            }

            // The selection badge is an icon-font glyph, and it is added only while the item is
            // selected.
            if (item.IsSelected)
            {
                builder.OpenElement(58, "span");
                builder.AddAttribute(59, "class", "k-flow-tile-badge");
                builder.AddAttribute(60, "style", TileBadgeStyle);
                builder.AddContent(61, "\uE5CA");
                builder.CloseElement();
            }

            // In counter steps the minus, quantity and plus elements are always emitted. They only
            // carry k-flow-qty-hidden while the item is unselected.
            if (step.IsCounter)
            {
                string hidden = item.IsSelected ? "" : "k-flow-qty-hidden";

                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "k-flow-tile-counter");

                builder.OpenElement(64, "span");
                builder.AddAttribute(65, "class", "k-icon k-flow-qty k-flow-qty-sm " + hidden);
                builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.MinusQty(item)));
                // This stops the minus tap from bubbling to the tile and also running
                // ItemClickAsync. The plus button does the same below.
                builder.AddEventStopPropagationAttribute(67, "onclick", true);
                builder.AddContent(68, "\uE15B");
                builder.CloseElement();
                builder.AddMarkupContent(69, "\r\n                                    ");

                builder.OpenElement(70, "span");
                builder.AddAttribute(71, "class", "k-flow-qty-text " + hidden);
                builder.AddAttribute(72, "style", Theme.Label(ItemTile?.Text));
                // The "0" format writes the quantity with no decimals, so 3.0 shows as 3.
                builder.AddContent(73, item.Qty.ToString("0"));
                builder.CloseElement();
                builder.AddMarkupContent(74, "\r\n                                    ");

                builder.OpenElement(75, "span");
                builder.AddAttribute(76, "class", "k-icon k-flow-qty k-flow-qty-sm " + hidden);
                builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.PlusQty(item)));
                builder.AddEventStopPropagationAttribute(78, "onclick", true);
                builder.AddContent(79, "\uE145");
                builder.CloseElement();

                builder.CloseElement();
            }

            // The unavailable layer is added inside the tile after the other content. The tile
            // keeps its own click handler.
            if (item.IsUnavailable)
            {
                builder.OpenElement(80, "div");
                builder.AddAttribute(81, "class", "k-flow-tile-off");
                builder.OpenElement(82, "span");
                builder.AddAttribute(83, "style", Theme.Label(ItemTile?.Text));
                builder.AddContent(84, UnavailableText);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Every tile gets an info button, capped at a size of 44, which opens the item's
            // details through ShowItemInfoAsync.
            builder.OpenComponent<KioskIconButton>(85);
            builder.AddComponentParameter(86, "Config", InfoIcon);
            builder.AddComponentParameter(87, "MaxSize", (int?)44);
            builder.AddComponentParameter(88, "Class", "k-flow-tile-info");
            builder.AddComponentParameter(89, "StopPropagation", true);
            builder.AddComponentParameter(90, "OnClick", EventCallback.Factory.Create(this, () => Model.ShowItemInfoAsync(item)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Each row has a clickable main area with the image, name, info glyph, price badges and stock
    /// text, and a separate end area with either quantity controls or a check mark.
    /// </summary>
    void RenderLines(RenderTreeBuilder builder, KioskModifierStep step)
    {
        builder.OpenElement(91, "ul");
        builder.AddAttribute(92, "class", "k-flow-body k-flow-lines");

        foreach (var item in step.Items)
        {
            builder.OpenElement(93, "li");
            builder.AddAttribute(94, "class", "k-flow-line");
            builder.SetKey(item.Product.ProductId);

            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "class", "k-flow-line-main");
            // Only this main area carries the row's item click; the li itself has none.
            builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ItemClickAsync(item)));

            if (item.ImageUrl is { } imageUrl)
            {
                builder.OpenComponent<KioskImage>(98);
                builder.AddComponentParameter(99, "Config", ItemLine?.Image);
                builder.AddComponentParameter(100, "Url", imageUrl);
                builder.AddComponentParameter(101, "Class", "k-flow-line-img");
                builder.AddComponentParameter(102, "Lazy", true);
                builder.CloseComponent();
            }

            builder.OpenElement(103, "span");
            builder.AddAttribute(104, "class", "k-flow-line-name");
            builder.AddAttribute(105, "style", Theme.Label(ItemLine?.Text));
            builder.AddContent(106, item.Name);
            builder.CloseElement();
            builder.AddMarkupContent(107, "\r\n\r\n                                ");

            builder.OpenElement(108, "span");
            builder.AddAttribute(109, "class", "k-icon k-flow-line-info");
            builder.AddAttribute(110, "style", InfoStyle);
            builder.AddAttribute(111, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ShowItemInfoAsync(item)));
            // This stops the info tap from also reaching the main area's ItemClickAsync.
            builder.AddEventStopPropagationAttribute(112, "onclick", true);
            builder.AddContent(113, InfoGlyph);
            builder.CloseElement();

            if (item.ShowUnitPriceBadge)
            {
                builder.OpenElement(114, "span");
                builder.AddAttribute(115, "class", "k-flow-line-price");
                builder.AddAttribute(116, "style", Theme.Label(Config?.ProductItemPriceText));
                builder.AddContent(117, "+ ");
                builder.AddContent(118, SystemConfig.FormatAmount(item.UnitPrice));
                builder.CloseElement();
            }

            if (item.ShowDiscountValueBadge)
            {
                builder.OpenElement(119, "span");
                builder.AddAttribute(120, "class", "k-flow-line-price");
                builder.AddAttribute(121, "style", Theme.Label(Config?.ProductItemPriceText));
                builder.AddContent(122, "+ ");
                builder.AddContent(123, SystemConfig.FormatAmount(item.DiscountValue));
                builder.CloseElement();
            }

            // Stock text is shown only in list mode, and only when the item provides it.
            if (item.StockText is { } stockText)
            {
                builder.OpenElement(124, "span");
                builder.AddAttribute(125, "class", "k-choice-stock");
                builder.AddContent(126, stockText);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.AddMarkupContent(127, "\r\n\r\n                            ");

            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "class", "k-flow-line-end");

            // The end area is a sibling of the main area, so these minus and plus taps never reach
            // ItemClickAsync and need no stop-propagation.
            if (step.IsCounter)
            {
                // As in tile mode, the controls stay in place and are only hidden while the item
                // is unselected.
                string hidden = item.IsSelected ? "" : "k-flow-qty-hidden";

                builder.OpenElement(130, "span");
                builder.AddAttribute(131, "class", "k-icon k-flow-qty " + hidden);
                builder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.MinusQty(item)));
                builder.AddContent(133, "\uE15B");
                builder.CloseElement();
                builder.AddMarkupContent(134, "\r\n                                    ");

                builder.OpenElement(135, "span");
                builder.AddAttribute(136, "class", "k-flow-qty-text " + hidden);
                builder.AddAttribute(137, "style", Theme.Label(ItemLine?.Text));
                builder.AddContent(138, item.Qty.ToString("0"));
                builder.CloseElement();
                builder.AddMarkupContent(139, "\r\n                                    ");

                builder.OpenElement(140, "span");
                builder.AddAttribute(141, "class", "k-icon k-flow-qty " + hidden);
                builder.AddAttribute(142, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.PlusQty(item)));
                builder.AddContent(143, "\uE145");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(144, "span");
                // The check mark calls the same ItemClickAsync as the main area, so tapping either
                // one has the same effect.
                builder.AddAttribute(145, "class", "k-flow-check " + (item.IsSelected ? "k-flow-check-on" : ""));
                builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ItemClickAsync(item)));
                builder.CloseElement();
            }

            builder.CloseElement();

            // The unavailable row sits inside the li, after the end area.
            if (item.IsUnavailable)
            {
                builder.OpenElement(147, "div");
                builder.AddAttribute(148, "class", "k-flow-line-off");
                builder.OpenElement(149, "span");
                builder.AddAttribute(150, "style", Theme.Label(ItemLine?.Text));
                builder.AddContent(151, UnavailableText);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The title and subtitle take their text only from config.
    /// </summary>
    void RenderSummary(RenderTreeBuilder builder)
    {
        builder.OpenElement(152, "div");
        builder.AddAttribute(153, "class", "k-flow-intro");

        builder.OpenComponent<KioskText>(154);
        builder.AddComponentParameter(155, "Config", Config?.SummaryTitle);
        builder.AddComponentParameter(156, "Class", "k-flow-summary-title");
        builder.CloseComponent();
        builder.AddMarkupContent(157, "\r\n                ");

        builder.OpenComponent<KioskText>(158);
        builder.AddComponentParameter(159, "Config", Config?.SummarySubtitle);
        builder.AddComponentParameter(160, "Class", "k-flow-summary-sub");
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(161, "div");
        builder.AddAttribute(162, "class", "k-flow-body k-flow-summary");

        // Only steps with a selection get a card. If nothing was chosen anywhere, the summary body
        // stays empty.
        foreach (var step in Model.Steps)
        {
            if (!step.HasSelection)
                continue;

            builder.OpenElement(163, "div");
            builder.AddAttribute(164, "class", "k-flow-card");
            builder.SetKey(step.Index);

            builder.OpenElement(165, "div");
            builder.AddAttribute(166, "class", "k-flow-card-body");

            builder.OpenComponent<KioskText>(167);
            builder.AddComponentParameter(168, "Config", Config?.SummaryCategoryLabel);
            builder.AddComponentParameter(169, "Text", step.PageName);
            builder.AddComponentParameter(170, "Class", "k-flow-card-cat");
            builder.CloseComponent();
            builder.AddMarkupContent(171, "\r\n                                ");

            builder.OpenComponent<KioskText>(172);
            builder.AddComponentParameter(173, "Config", Config?.SummarySelectionLabel);
            builder.AddComponentParameter(174, "Text", step.SelectionSummary);
            builder.CloseComponent();

            builder.CloseElement();
            builder.AddMarkupContent(175, "\r\n                            ");

            builder.OpenComponent<KioskText>(176);
            builder.AddComponentParameter(177, "Config", Config?.SummaryEditLabel);
            builder.AddComponentParameter(178, "Class", "k-flow-card-edit");
            // The edit label hands its step to EditStep, which returns the flow to that step.
            builder.AddComponentParameter(179, "OnClick", EventCallback.Factory.Create(this, () => Model.EditStep(step)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Draws the running total and a pair of buttons chosen by position. With three steps: first
    /// step shows Cancel and Next, later steps show Back and Next, and the summary shows Cancel and
    /// Finish.
    /// </summary>
    void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(180, "footer");
        builder.AddAttribute(181, "class", "k-flow-nav");

        builder.OpenElement(182, "p");
        builder.AddAttribute(183, "class", "k-flow-amount");
        // Right alignment is appended after whatever styling Theme.Label returns for the total
        // label.
        builder.AddAttribute(184, "style", Theme.Label(Config?.TotalLabel) + "text-align:right;");
        // When the label config is null, only a space and the bold amount are written.
        builder.AddContent(185, Config?.TotalLabel?.Text);
        builder.AddContent(186, " ");
        builder.OpenElement(187, "b");
        builder.AddContent(188, SystemConfig.FormatAmount(Model.TotalPrice));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(189, "\r\n\r\n            ");

        builder.OpenElement(190, "div");
        builder.AddAttribute(191, "class", "k-flow-actions");

        // Going back is impossible from the first step. On the summary, the left button cancels
        // instead of returning to the last step; the gauge segments or the edit labels are used to
        // go back from there.
        if (Model.IsOnSummary || Model.IsFirstStep)
        {
            builder.OpenComponent<KioskButton>(192);
            builder.AddComponentParameter(193, "Config", Config?.CancelButton);
            builder.AddComponentParameter(194, "Fill", true);
            builder.AddComponentParameter(195, "OnClick", EventCallback.Factory.Create(this, Model.CancelAsync));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<KioskButton>(196);
            builder.AddComponentParameter(197, "Config", Config?.BackButton);
            builder.AddComponentParameter(198, "Fill", true);
            builder.AddComponentParameter(199, "OnClick", EventCallback.Factory.Create(this, Model.PreviousStep));
            builder.CloseComponent();
        }

        // Only the summary offers Finish, which confirms through ValidAsync. Every step instead
        // offers Next, which goes through NextStepAsync.
        if (Model.IsOnSummary)
        {
            builder.OpenComponent<KioskButton>(200);
            builder.AddComponentParameter(201, "Config", Config?.FinishButton);
            builder.AddComponentParameter(202, "Fill", true);
            builder.AddComponentParameter(203, "OnClick", EventCallback.Factory.Create(this, Model.ValidAsync));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<KioskButton>(204);
            builder.AddComponentParameter(205, "Config", Config?.NextButton);
            builder.AddComponentParameter(206, "Fill", true);
            builder.AddComponentParameter(207, "OnClick", EventCallback.Factory.Create(this, Model.NextStepAsync));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
