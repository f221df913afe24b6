/*
 * Renders the step-by-step product-set picker as a modal panel over a backdrop, reading all its
 * state from the KioskSetFlow model and sending every tap back to it. BuildRenderTree lays out the
 * header and the step gauge. It then shows either the current step's items, as a grid of tiles or
 * a list of lines chosen by configuration, or a summary of the choices made, followed by the
 * footer and a close button. The model picks the branch through IsOnSummary and CurrentStep; this
 * component only reads those values and calls model methods such as ItemTouchAsync, SelectStep,
 * NextStepAsync, PreviousStep, EditStep, ValidAsync and CancelAsync. Styling comes from the
 * session's appearance configuration, and each lookup falls back to defaults or null values when
 * that configuration is missing.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Order;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using SelvoLio.Views.KioskBlazor.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brimera.ApplicationObjects;
using System;
using System.Text;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays
{
    /// <summary>
    /// Overlay wrapper da KioskSetFlow: backdrop + painel flutuante com
    /// cabeçalho (nome + contador), gauge de passos e corpo com o step
    /// corrente (tiles ou linhas) ou o resumo. O botão de fechar
    /// chama CancelAsync.
    /// </summary>
    public class KioskSetOverlay : KioskOverlayComponentBase<KioskSetFlow>
    {
        /// <summary>
        /// Every other configuration lookup chains off this property with null-conditional access,
        /// so a session without appearance or product-set settings still renders, just with default
        /// columns and spacing and unstyled texts.
        /// </summary>
        private KioskProductSetConfig Config => Session.KioskAppearanceConfig?.ProductSet;

        /// <summary>
        /// Line and tile button settings are read separately so each layout carries its own image
        /// and text styling; only the one matching IsTileMode is used for items, although InfoStyle
        /// always takes its text settings from the line button.
        /// </summary>
        private UIButtonConfig ItemLine => Config?.EffectiveItemLineButton;
        private UIButtonConfig ItemTile => Config?.EffectiveItemTileButton;

        private UIImageButtonConfig InfoIcon => InfoButton(Config?.OverrideInfoButton);

        /// <summary>
        /// Anything other than an explicit Tile mode, including a missing configuration, falls back
        /// to the line list.
        /// </summary>
        private bool IsTileMode => Config?.ItemLayoutModeOrDefault == EKioskItemLayoutMode.Tile;

        /// <summary>
        /// On the summary the counter shows the translated summary label; otherwise the step number
        /// and display count are formatted into the StepLabel text, for example step 2 of 4. The
        /// header hides the counter when the translation yields an empty string.
        /// </summary>
        private string StepCounterText
        {
            get
            {
                return Model.IsOnSummary ? KioskTranslation.Get("SummaryLabel") : KioskTranslation.Get("StepLabel", Model.StepNumber, Model.DisplayStepCount);
            }
        }

        private string InfoGlyph => InfoIcon?.Glyph;

        private string InfoStyle => Theme.IconInline(InfoIcon, ItemLine?.Text);

        #region tile view

        /// <summary>
        /// Columns default to 2 and spacing to 14 when unset; with ProductColumnsOrDefault of 3 and
        /// no ItemSpacing the grid becomes repeat(3,1fr) with a gap that KioskBlazorStyle.Px
        /// formats from 14.
        /// </summary>
        private string TileGridStyle => $"grid-template-columns:repeat({Config?.ProductColumnsOrDefault ?? 2},1fr);gap:{KioskBlazorStyle.Px(Config?.ItemSpacing ?? 14)};";

        /// <summary>
        /// Builds the inline style for one tile frame from the tile border settings and the general
        /// palette; a selected tile differs from an unselected one only in its border.
        /// </summary>
        private string TileFrameStyle(KioskSetItem item)
        {
            var border = ItemTile?.Border; var palette = Session.KioskAppearanceConfig?.General?.Palette;

            var style = new StringBuilder();

            // Height and corner radius are emitted only when configured, leaving the stylesheet's
            // values in force otherwise.
            if (border?.HeightOrDefault is > 0) style.Append("height:").Append(KioskBlazorStyle.Px(border.HeightOrDefault)).Append(';');

            var radius = KioskBlazorStyle.Radius(border?.CornerRadius);

            if (radius != null) style.Append("border-radius:").Append(radius).Append(';');

            style.Append("background-color:").Append(palette?.Surface).Append(';');

            // A missing or non-positive border width is treated as 1. A selected tile adds 2 to
            // the width and uses the primary colour, so width 1 becomes 3px and width 2 becomes
            // 4px; an unselected tile uses the configured border colour when it is non-empty, else
            // the palette outline colour.
            var width = border?.BorderWidth is > 0 ? border.BorderWidth : 1;

            style.Append(item.IsSelected ? $"border:{width + 2}px solid {palette?.Primary};" : $"border:{width}px solid {(border?.BorderColor is { Length: > 0 } colorBorder ? colorBorder : palette?.Outline)};");

            return style.ToString();
        }

        private string TileBadgeStyle(KioskSetItem item)
        {
            var palette = Session.KioskAppearanceConfig?.General?.Palette;

            return $"background-color:{palette?.Primary};color:{palette?.OnPrimary};";
        }

        #endregion

        #region render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-overlay");
            // A tap on the dimmed backdrop goes to OnBackdropTapped in the base class.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "k-panel k-flow");
            builder.AddAttribute(5, "style", SurfaceFrame(Config?.Border));
            // Stopping propagation on the panel keeps taps anywhere inside it from bubbling to the
            // backdrop handler above.
            builder.AddEventStopPropagationAttribute(6, "onclick", true);

            RenderHeader(builder);

            builder.AddMarkupContent(17, "\r\n\r\n        ");

            RenderGauge(builder);

            // The summary is shown both when the model is on its summary and when it reports no
            // current step.
            var currentStep = Model.IsOnSummary ? null : Model.CurrentStep;

            if (currentStep != null)
            {
                RenderStepIntro(builder, currentStep);

                if (IsTileMode) RenderTiles(builder, currentStep);
                else RenderLines(builder, currentStep);
            }
            else
            {
                RenderSummary(builder);
            }

            RenderFooter(builder);

            builder.AddMarkupContent(170, "\r\n\r\n        ");

            // The close button is rendered last inside the panel and cancels the flow through the
            // same CancelAsync as the footer's cancel button.
            builder.OpenComponent<KioskIconButton>(171);
            builder.AddComponentParameter(172, "Config", CloseButton(Config?.OverrideCloseButton));
            builder.AddComponentParameter(173, "Fallback", "×");
            builder.AddComponentParameter(174, "Class", "k-flow-close");
            // Passing this as the receiver makes the component re-render after the model method
            // completes.
            builder.AddComponentParameter(175, "OnClick", EventCallback.Factory.Create(this, Model.CancelAsync));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(7, "header");
            builder.AddAttribute(8, "class", "k-flow-head");

            builder.OpenComponent<KioskText>(9);
            builder.AddComponentParameter(10, "Config", Config?.TitleProductName);
            builder.AddComponentParameter(11, "Text", Model.ProductName);
            builder.AddComponentParameter(12, "Class", "k-flow-product");
            builder.CloseComponent();

            if (!string.IsNullOrEmpty(StepCounterText))
            {
                builder.OpenComponent<KioskText>(13);
                builder.AddComponentParameter(14, "Config", Config?.StepCounterLabel);
                builder.AddComponentParameter(15, "Text", StepCounterText);
                builder.AddComponentParameter(16, "Class", "k-flow-counter");
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderGauge(RenderTreeBuilder builder)
        {
            builder.OpenElement(18, "nav");
            builder.AddAttribute(19, "class", "k-flow-gauge");

            // One segment per step, lit for every step while on the summary, and otherwise for the
            // current index and for completed steps; tapping any segment asks the model to jump
            // there through SelectStep.
            for (var index = 0; index < Model.Steps.Count; index++)
            {
                var step = Model.Steps[index];
                var isOn = Model.IsOnSummary || index == Model.CurrentIndex || step.IsCompleted;

                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "class", isOn ? "k-flow-seg k-flow-seg-on" : "k-flow-seg");
                // step is a fresh local in each iteration, so each handler captures its own step
                // rather than a shared loop variable.
                builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.SelectStep(step)));
                // Keys must be unique among siblings or Blazor throws during rendering; step.Index
                // keys the gauge segments here and the summary cards later.
                builder.SetKey(step.Index);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void RenderStepIntro(RenderTreeBuilder builder, KioskSetStep step)
        {
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "k-flow-intro");

            builder.OpenComponent<KioskText>(25);
            builder.AddComponentParameter(26, "Config", Config?.TitleModifier);
            builder.AddComponentParameter(27, "Text", step.Name);
            builder.CloseComponent();

            // The rule text appears only when the step has a non-empty description.
            if (step.RuleDescription.Length > 0)
            {
                builder.OpenComponent<KioskText>(28);
                builder.AddComponentParameter(29, "Config", Config?.ValidationButton);
                builder.AddComponentParameter(30, "Text", step.RuleDescription);
                builder.AddComponentParameter(31, "Class", "k-shake");
                // Keying on ShakeVersion makes Blazor discard and recreate this component whenever
                // the model changes the value, so anything the k-shake class starts on first
                // render plays again even when the text is unchanged.
                builder.SetKey(Model.ShakeVersion);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderTiles(RenderTreeBuilder builder, KioskSetStep step)
        {
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "k-flow-body k-flow-tiles");
            builder.AddAttribute(34, "style", TileGridStyle);

            // Tiles are keyed by product id, so each product may appear only once per step;
            // duplicate sibling keys make Blazor throw.
            foreach (var item in step.Items)
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "k-flow-tile");
                builder.AddAttribute(37, "style", TileFrameStyle(item));
                // A tap anywhere on the tile goes to ItemTouchAsync with that item, and what the
                // tap does to the selection is left to the model.
                builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ItemTouchAsync(item)));
                builder.SetKey(item.Product.ProductId);

                var imageUrl = item.ImageUrl;

                if (imageUrl != null)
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

                // The price is shown as a surcharge with a leading plus sign, formatted by
                // SystemConfig.FormatAmount, and only when the item's ShowSetPrice is set.
                if (item.ShowSetPrice)
                {
                    builder.OpenElement(48, "span");
                    builder.AddAttribute(49, "class", "k-flow-tile-price");
                    builder.AddAttribute(50, "style", Theme.Label(Config?.ProductItemPriceText));
                    builder.AddContent(51, "+ ");
                    builder.AddContent(52, SystemConfig.FormatAmount(item.SetUnitSellPrice));
                    builder.CloseElement();
                }

                if (item.IsSelected)
                {
                    builder.OpenElement(53, "span");
                    builder.AddAttribute(54, "class", "k-flow-tile-badge");
                    builder.AddAttribute(55, "style", TileBadgeStyle(item));
                    builder.AddContent(56, "\uE5CA");
                    builder.CloseElement();
                }

                // The quantity badge appears only for two or more, so a single selection is marked
                // only by the border and the check badge.
                if (item.Qty > 1)
                {
                    builder.OpenElement(57, "span");
                    builder.AddAttribute(58, "class", "k-flow-tile-qty");
                    builder.AddContent(59, "x");
                    builder.AddContent(60, item.Qty);
                    builder.CloseElement();
                }

                // An unavailable item still renders its tile, with a veil on top carrying the
                // message, and the tile's click handler stays attached. The veil also receives the
                // column count, defaulting to 2.
                if (item.IsUnavailable)
                {
                    builder.OpenComponent<KioskTileVeil>(61);
                    builder.AddComponentParameter(62, "Config", Session.KioskAppearanceConfig?.Order?.UnavailableProductText);
                    builder.AddComponentParameter(63, "Text", item.UnavailableMessage);
                    builder.AddComponentParameter(64, "Columns", Config?.ProductColumnsOrDefault ?? 2);
                    builder.CloseComponent();
                }

                builder.OpenComponent<KioskIconButton>(65);
                builder.AddComponentParameter(66, "Config", InfoIcon);
                builder.AddComponentParameter(67, "MaxSize", (int?)44);
                builder.AddComponentParameter(68, "Class", "k-flow-tile-info");
                // StopPropagation is passed because the button sits inside the tile, whose own
                // click handler would otherwise also receive the tap.
                builder.AddComponentParameter(69, "StopPropagation", true);
                builder.AddComponentParameter(70, "OnClick", EventCallback.Factory.Create(this, () => Model.ShowProductInfoAsync(item)));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void RenderLines(RenderTreeBuilder builder, KioskSetStep step)
        {
            builder.OpenElement(71, "ul");
            builder.AddAttribute(72, "class", "k-flow-body k-flow-lines");

            // Each line splits into a clickable main area and a separate end area with the check
            // mark; both call ItemTouchAsync, and because the two divs are siblings a tap on the
            // check fires the handler only once.
            foreach (var item in step.Items)
            {
                builder.OpenElement(73, "li");
                builder.AddAttribute(74, "class", "k-flow-line");
                builder.SetKey(item.Product.ProductId);

                builder.OpenElement(75, "div");
                builder.AddAttribute(76, "class", "k-flow-line-main");
                builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ItemTouchAsync(item)));

                var imageUrl = item.ImageUrl;

                if (imageUrl != null)
                {
                    builder.OpenComponent<KioskImage>(78);
                    builder.AddComponentParameter(79, "Config", ItemLine?.Image);
                    builder.AddComponentParameter(80, "Url", imageUrl);
                    builder.AddComponentParameter(81, "Class", "k-flow-line-img");
                    builder.AddComponentParameter(82, "Lazy", true);
                    builder.CloseComponent();
                }

                builder.OpenElement(83, "span");
                builder.AddAttribute(84, "class", "k-flow-line-name");
                builder.AddAttribute(85, "style", Theme.Label(ItemLine?.Text));
                builder.AddContent(86, item.Name);
                builder.CloseElement();

                builder.AddMarkupContent(87, "\r\n\r\n                                ");

                builder.OpenElement(88, "span");
                builder.AddAttribute(89, "class", "k-icon k-flow-line-info");
                builder.AddAttribute(90, "style", InfoStyle);
                builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ShowProductInfoAsync(item)));
                // The info glyph sits inside the clickable main area, so stopping propagation here
                // keeps an info tap from also touching the item.
                builder.AddEventStopPropagationAttribute(92, "onclick", true);
                builder.AddContent(93, InfoGlyph);
                builder.CloseElement();

                if (item.ShowSetPrice)
                {
                    builder.OpenElement(94, "span");
                    builder.AddAttribute(95, "class", "k-flow-line-price");
                    builder.AddAttribute(96, "style", Theme.Label(Config?.ProductItemPriceText));
                    builder.AddContent(97, "+ ");
                    builder.AddContent(98, SystemConfig.FormatAmount(item.SetUnitSellPrice));
                    builder.CloseElement();
                }

                if (item.Qty > 1)
                {
                    builder.OpenElement(99, "span");
                    builder.AddAttribute(100, "class", "k-badge k-badge-sm");
                    builder.AddContent(101, "x");
                    builder.AddContent(102, item.Qty);
                    builder.CloseElement();
                }

                builder.CloseElement();

                builder.AddMarkupContent(103, "\r\n\r\n                            ");

                builder.OpenElement(104, "div");
                builder.AddAttribute(105, "class", "k-flow-line-end");
                builder.OpenElement(106, "span");
                // With no selection the class string ends in a trailing space, which the browser
                // ignores.
                builder.AddAttribute(107, "class", "k-flow-check " + (item.IsSelected ? "k-flow-check-on" : null));
                builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.ItemTouchAsync(item)));
                builder.CloseElement();
                builder.CloseElement();

                // Unlike the tile veil, an unavailable line gets a plain overlay div whose message
                // uses the line's text style.
                if (item.IsUnavailable)
                {
                    builder.OpenElement(109, "div");
                    builder.AddAttribute(110, "class", "k-flow-line-off");
                    builder.OpenElement(111, "span");
                    builder.AddAttribute(112, "style", Theme.Label(ItemLine?.Text));
                    builder.AddContent(113, item.UnavailableMessage);
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the summary intro, passing only configuration and class to the title and
        /// subtitle, then one card per step with a selection, showing the step name, the model's
        /// selection summary and an edit label that calls EditStep.
        /// </summary>
        private void RenderSummary(RenderTreeBuilder builder)
        {
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "k-flow-intro");

            builder.OpenComponent<KioskText>(116);
            builder.AddComponentParameter(117, "Config", Config?.SummaryTitle);
            builder.AddComponentParameter(118, "Class", "k-flow-summary-title");
            builder.CloseComponent();

            builder.AddMarkupContent(119, "\r\n                ");

            builder.OpenComponent<KioskText>(120);
            builder.AddComponentParameter(121, "Config", Config?.SummarySubtitle);
            builder.AddComponentParameter(122, "Class", "k-flow-summary-sub");
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "k-flow-body k-flow-summary");

            foreach (var step in Model.Steps)
            {
                // Steps with nothing selected are left out, so the summary can hold fewer cards
                // than there are gauge segments, or none.
                if (!step.HasSelection) continue;

                builder.OpenElement(125, "div");
                builder.AddAttribute(126, "class", "k-flow-card");
                builder.SetKey(step.Index);

                builder.OpenElement(127, "div");
                builder.AddAttribute(128, "class", "k-flow-card-body");

                builder.OpenComponent<KioskText>(129);
                builder.AddComponentParameter(130, "Config", Config?.SummaryCategoryLabel);
                builder.AddComponentParameter(131, "Text", step.Name);
                builder.AddComponentParameter(132, "Class", "k-flow-card-cat");
                builder.CloseComponent();

                builder.AddMarkupContent(133, "\r\n                                ");

                builder.OpenComponent<KioskText>(134);
                builder.AddComponentParameter(135, "Config", Config?.SummarySelectionLabel);
                builder.AddComponentParameter(136, "Text", step.SelectionSummary);
                builder.CloseComponent();

                builder.CloseElement();

                builder.AddMarkupContent(137, "\r\n                            ");

                builder.OpenComponent<KioskText>(138);
                builder.AddComponentParameter(139, "Config", Config?.SummaryEditLabel);
                builder.AddComponentParameter(140, "Class", "k-flow-card-edit");
                builder.AddComponentParameter(141, "OnClick", EventCallback.Factory.Create(this, () => Model.EditStep(step)));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the total and the two navigation buttons, whose roles depend on where the flow
        /// stands.
        /// </summary>
        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(142, "footer");
            builder.AddAttribute(143, "class", "k-flow-nav");

            builder.OpenElement(144, "p");
            builder.AddAttribute(145, "class", "k-flow-amount");
            // Right alignment is appended after the label style; the configured label text and the
            // formatted Model.TotalPrice share one paragraph, with the amount in bold.
            builder.AddAttribute(146, "style", Theme.Label(Config?.TotalLabel) + "text-align:right;");
            builder.AddContent(147, Config?.TotalLabel?.Text);
            builder.AddContent(148, " ");
            builder.OpenElement(149, "b");
            builder.AddContent(150, SystemConfig.FormatAmount(Model.TotalPrice));
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(151, "\r\n\r\n            ");

            builder.OpenElement(152, "div");
            builder.AddAttribute(153, "class", "k-flow-actions");

            // On the summary or the first step the left button cancels; elsewhere it goes back
            // with PreviousStep. The summary has no back button, so returning to a step goes
            // through the gauge or a card's edit label.
            if (Model.IsOnSummary || Model.IsFirstStep)
            {
                builder.OpenComponent<KioskButton>(154);
                builder.AddComponentParameter(155, "Config", Config?.CancelButton);
                builder.AddComponentParameter(156, "Fill", true);
                builder.AddComponentParameter(157, "OnClick", EventCallback.Factory.Create(this, Model.CancelAsync));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<KioskButton>(158);
                builder.AddComponentParameter(159, "Config", Config?.BackButton);
                builder.AddComponentParameter(160, "Fill", true);
                builder.AddComponentParameter(161, "OnClick", EventCallback.Factory.Create(this, Model.PreviousStep));
                builder.CloseComponent();
            }

            // The right button finishes with ValidAsync on the summary and advances with
            // NextStepAsync on every step, the last one included.
            if (Model.IsOnSummary)
            {
                builder.OpenComponent<KioskButton>(162);
                builder.AddComponentParameter(163, "Config", Config?.FinishButton);
                builder.AddComponentParameter(164, "Fill", true);
                builder.AddComponentParameter(165, "OnClick", EventCallback.Factory.Create(this, Model.ValidAsync));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<KioskButton>(166);
                builder.AddComponentParameter(167, "Config", Config?.NextButton);
                builder.AddComponentParameter(168, "Fill", true);
                builder.AddComponentParameter(169, "OnClick", EventCallback.Factory.Create(this, Model.NextStepAsync));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
    }
}
