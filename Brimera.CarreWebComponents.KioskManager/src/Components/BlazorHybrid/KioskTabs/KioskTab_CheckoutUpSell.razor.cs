/*
 * Renders the kiosk configuration tab for the checkout upsell screen. The left column is a scaled
 * live preview, and the right column is an options panel where each visual part either inherits
 * from the shared upsell look or holds its own override. The preview and the editors both read
 * through the resolving properties near the top, so they show the same fallback chain. Creating,
 * changing or removing an override writes straight into the CheckoutUpSell config and calls Save.
 * The nested style dialogs are instead opened through Model with the override objects themselves.
 * The render tree is built by hand, and BuildRenderTree and BuildLayoutSection share one space of
 * fixed sequence numbers.
 */
using System;
using System.Globalization;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.ApplicationObjects;
namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs
{

  /// <summary>
  /// All persistent state lives in the appearance config reached through ConfigService. The
  /// component itself keeps only the six section expansion flags declared below.
  /// </summary>
  public class KioskTab_CheckoutUpSell : KioskTabBase
  {
    /// <summary>
    /// Expansion flags for the six option sections, in the order the sections appear. Each starts
    /// true, so every section opens expanded, and each is changed only by its own section's
    /// ExpandedChanged callback.
    /// </summary>
    protected bool s0 = true; // Form
    protected bool s1 = true; // Title
    protected bool s2 = true; // ProductButton
    protected bool s3 = true; // DeclineBtn
    protected bool s4 = true; // Layout
    protected bool s5 = true; // InfoButton

    /// <summary>
    /// SVG inner markup passed as the Icon parameter. The product button, decline button and info
    /// button sections all reuse it.
    /// </summary>
    private const string ProductButtonIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>";
    /// <summary>
    /// Cross icon used by the two clear buttons in the layout section.
    /// </summary>
    private const string ClearIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Effective values resolve from most to least specific: this screen's override (U), then the
    /// shared upsell look (G), then the general appearance where one exists, then a hard-coded
    /// default.
    /// </summary>
    protected Brimera.Objects.Kiosk.KioskCheckoutUpSellConfig U => ConfigService.AppearanceConfig?.CheckoutUpSell;
    /// <summary>
    /// U and G are read again from ConfigService on every access, so they always follow whatever
    /// AppearanceConfig currently holds. Either one is null when that config or its section is
    /// missing, and the null-conditional chains below then skip that level.
    /// </summary>
    protected Brimera.Objects.Kiosk.KioskUpSellGlobalConfig G => ConfigService.AppearanceConfig?.UpSellGlobal;

    /// <summary>
    /// The overlay border and the info button are the only ones that also fall back to the general
    /// appearance. The title, product button, price text and decline button configs stop at the
    /// shared upsell value and may resolve to null.
    /// </summary>
    protected Brimera.Objects.UIConfig.UIBorderConfig OverlayBorderConfig =>
      U?.OverlayBorder ?? G?.OverlayBorder ?? ConfigService.AppearanceConfig?.General?.Border;

    protected Brimera.Objects.UIConfig.UITextConfig TitleConfig =>
      U?.Title ?? G?.Title;

    protected Brimera.Objects.UIConfig.UIButtonConfig ProductItemButtonConfig =>
      U?.ProductItemButton ?? G?.ProductItemButton;

    protected Brimera.Objects.UIConfig.UITextConfig ProductItemPriceTextConfig =>
      U?.ProductItemPriceText ?? G?.ProductItemPriceText;

    protected Brimera.Objects.UIConfig.UIButtonConfig DeclineButtonConfig =>
      U?.DeclineButton ?? G?.DeclineButton;

    /// <summary>
    /// Example: no override and no upsell value but a general value of 4 gives 4 columns; if
    /// nothing is set anywhere, 3 is used.
    /// </summary>
    protected int ProductColumnsValue =>
      U?.ProductColumns ?? G?.ProductColumns ?? ConfigService.AppearanceConfig?.General?.ProductColumns ?? 3;
    /// <summary>
    /// Spacing has no general fallback: the override, then the shared upsell value, then 10. For
    /// example, nothing set at either level gives 10.
    /// </summary>
    protected int ItemSpacingValue =>
      U?.ItemSpacing ?? G?.ItemSpacing ?? 10;

    /// <summary>
    /// No shared info button is ever copied into U. An override is instead built field by field in
    /// CreateInfoButtonOverride.
    /// </summary>
    protected Brimera.Objects.UIConfig.UIImageButtonConfig InfoButtonConfig =>
      U?.OverrideInfoButton ?? G?.OverrideInfoButton ?? ConfigService.AppearanceConfig?.General?.InfoButton;

    /// <summary>
    /// Writes go only to the resolved title config and are saved at once. With no config anywhere
    /// the setter ignores the value and nothing is saved. With no override, the text is written
    /// into the shared upsell title, so it changes for every screen that inherits it.
    /// </summary>
    protected string TitleText { get => TitleConfig?.TextFR ?? string.Empty; set { var t = TitleConfig; if (t != null) { t.TextFR = value; Save(); } } }

    /// <summary>
    /// Injected currency formatter for the establishment. Here it only formats the fixed sample
    /// price shown in each preview tile.
    /// </summary>
    [Inject] private EstablishmentCurrency StoreCurrency { get; set; }

    /// <summary>
    /// Builds the whole tab in one pass. Every preview value is first resolved into locals, then
    /// the preview column is emitted, then the options column with one KioskOptsSection per
    /// editable part. Callbacks are created with this as receiver, so Blazor re-renders the tab
    /// after each edit, and each section flips between its inherited and overridden state.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      // The wallpaper colour comes straight from the general appearance, because this screen has
      // no override for it. A null colour concatenates as empty text in the style string.
      var general = ConfigService.AppearanceConfig?.General;
      string wallPaperColor = general?.WallPaper?.BackColor;
      string overlayColor = OverlayBorderConfig?.BackColor;
      string overlayRadius = OverlayBorderConfig?.CornerRadius;
      // An overlay without a configured width is treated as 900 wide. This width only feeds the
      // preview scale below; the overlay's CSS size is produced separately by OverlaySize from the
      // border config.
      int overlayWidth = OverlayBorderConfig?.Width ?? 900;

      // A null title text renders as no content, and a null colour concatenates as empty text
      // inside TextStyle's argument list.
      string titleText = TitleConfig?.TextFR;
      string titleColor = TitleConfig?.ForeColor;

      // Decline button values come from its border and text parts. Any missing part leaves the
      // local null, which concatenates as empty text in the style strings built below.
      string declineColor = DeclineButtonConfig?.Border?.BackColor;
      string declineText = DeclineButtonConfig?.Text?.TextFR;
      string declineTextColor = DeclineButtonConfig?.Text?.ForeColor;
      string declineRadius = DeclineButtonConfig?.Border?.CornerRadius;

      string itemColor = ProductItemButtonConfig?.Border?.BackColor;
      string itemBorderColor = ProductItemButtonConfig?.Border?.BorderColor;
      // The item border width defaults to 0. Unlike the spacing and image sizes, it is written as
      // plain px and is not multiplied by the preview scale.
      int itemBorderWidth = ProductItemButtonConfig?.Border?.BorderWidth ?? 0;
      string itemRadius = ProductItemButtonConfig?.Border?.CornerRadius;
      string itemTextColor = ProductItemButtonConfig?.Text?.ForeColor;
      string priceColor = ProductItemPriceTextConfig?.ForeColor;

      // The preview grid always shows between 1 and 5 columns whatever is stored, which matches
      // the slider range in the layout section.
      int columns = Math.Clamp(ProductColumnsValue, 1, 5);
      // Preview sizing factor: the overlay's configured width is mapped to a share of the kiosk
      // container width, held between 44 and 96, then divided by the width, so pixel values
      // multiplied by scale become cqw. Example: width 900 gives 900 * 0.1173 = 105.6, clamped to
      // 96, so scale = 96 / 900 ≈ 0.1067 and a 150 px image previews as 16.0cqw.
      double scale = Math.Clamp(overlayWidth * 0.1173, 44d, 96d) / overlayWidth;
      // The scale is constant at 0.1173 for widths from about 375 to 818 and only changes beyond
      // the clamp limits. For example, width 600 gives 600 * 0.1173 = 70.4, which is inside the
      // range, so the default spacing of 10 becomes about 1.17cqw.
      string gap = ToCqw(ItemSpacingValue * scale);

      // Only a missing height falls back to 150; any configured value is used as it is.
      int imageHeight = ProductItemButtonConfig?.Image?.Height ?? 150;
      int? configuredImageWidth = ProductItemButtonConfig?.Image?.Width;
      // A configured width of zero or less, or no width at all, falls back to 150; the comparison
      // is false when the nullable width is null.
      int imageWidth = configuredImageWidth > 0 ? configuredImageWidth.Value : 150;
      // Both image sizes use the same overlay scale as the gap, so tiles and spacing shrink or
      // grow together. At width 600 a 150 px image previews as 150 * 0.1173 ≈ 17.6cqw.
      string imageHeightCqw = ToCqw(imageHeight * scale);
      string imageWidthCqw = ToCqw(imageWidth * scale);

      // Info button values fall back field by field. A config without a colour still takes the
      // palette's OnPrimary, then white.
      var infoButton = InfoButtonConfig;
      string infoColor = infoButton?.Color ?? general?.Palette?.OnPrimary ?? "#FFFFFF";
      // The info button size is converted as if the kiosk screen were 1080 units wide, so 80
      // becomes 80 * 100 / 1080 ≈ 7.4cqw, independent of the overlay scale used for the tiles.
      string infoSize = ToCqw((infoButton?.Size ?? 80) * 100d / 1080d);
      // An empty glyph suppresses the tile badge further down. A config that has no glyph
      // therefore shows no info icon in the preview at all.
      string infoGlyph = infoButton?.Glyph ?? "";
      int infoMargin;
      // Only the first comma-separated part of Margin is used as padding. A null Margin, an empty
      // first part or a non-integer value falls back to 4, which gives 4 * 100 / 1080 ≈ 0.4cqw.
      string infoPadding = ToCqw((int.TryParse(infoButton?.Margin?.Split(',')[0].Trim(), out infoMargin) ? infoMargin : 4) * 100d / 1080d);

      // Root two-column layout. It stays open until the final three CloseElement calls, which also
      // close the options column and its body.
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "tab-2col");

      // The preview column nests kiosk-wrap and kiosk, which together form the simulated kiosk
      // screen.
      builder.OpenElement(2, "div");
      builder.AddAttribute(3, "class", "tab-preview-col");
      builder.OpenElement(4, "div");
      builder.AddAttribute(5, "class", "kiosk-wrap");
      builder.OpenElement(6, "div");
      builder.AddAttribute(7, "class", "kiosk");
      // container-type:inline-size on this element makes every cqw length in the preview relative
      // to this element's width rather than the browser window.
      builder.AddAttribute(8, "style", "background:" + wallPaperColor + ";container-type:inline-size;position:relative;");
      // This dim layer is the darkened backdrop behind the overlay; it must come before the
      // relatively positioned content so the content stacks above it.
      builder.AddMarkupContent(9, "<div style=\"position:absolute;inset:0;background:rgba(0,0,0,0.45);\"></div>\r\n                ");
      // Centering wrapper. Relative positioning lifts it above the absolute dim layer, and flex
      // centering places the overlay in the middle of the screen.
      builder.OpenElement(10, "div");
      builder.AddAttribute(11, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;");
      builder.OpenElement(12, "div");
      // The overlay style joins the OverlaySize and CqwStroke fragments with no separator added
      // here. CqwRadius is given 0 as its second argument, as for the tiles and the decline
      // button. overflow:hidden clips the tile grid to the rounded corners.
      builder.AddAttribute(13, "style", OverlaySize(OverlayBorderConfig) + "background:" + overlayColor + ";" + CqwStroke(OverlayBorderConfig) + "border-radius:" + CqwRadius(overlayRadius, 0d) + ";display:flex;flex-direction:column;overflow:hidden;box-shadow:0 8px 32px rgba(0,0,0,0.3);");

      builder.OpenElement(14, "div");
      // Title bar. Its span style comes from TextStyle, built from the resolved title config and
      // colour.
      builder.AddAttribute(15, "style", "padding:2.5cqw 3cqw 1.5cqw;text-align:center;");
      builder.OpenElement(16, "span");
      builder.AddAttribute(17, "style", TextStyle(TitleConfig, 0.55, titleColor));
      builder.AddContent(18, titleText);
      builder.CloseElement();
      builder.CloseElement();
      // Sequence numbers in this method are fixed literals, unique across the whole tree. The
      // layout section continues the series, 208 to 259, from inside BuildLayoutSection, and this
      // method resumes at 260, so a new number must not collide with either range.
      builder.AddMarkupContent(19, "\r\n\r\n                        \r\n                        ");

      builder.OpenElement(20, "div");
      // The column count is the clamped value, so a stored 7 still draws 5 equal columns and a
      // stored 0 draws 1.
      builder.AddAttribute(21, "style", "flex:1;padding:1cqw 2.5cqw;display:grid;grid-template-columns:repeat(" + columns + ", 1fr);gap:" + gap + ";align-content:start;");
      // The preview draws exactly one row of sample tiles, one per column, with the fixed label
      // "Produit" and a fixed price of 2.00 in the store currency.
      for (int index = 0; index < columns; index++)
      {
        // Blazor accepts the same sequence numbers on every pass of this loop. The tiles carry no
        // key, so they are matched by position when the column count changes.
        builder.OpenElement(22, "div");
        // Each tile is a relatively positioned flex column, so the info badge below can be
        // anchored to its top-right corner.
        builder.AddAttribute(23, "style", "position:relative;background:" + itemColor + ";border:" + itemBorderWidth + "px solid " + itemBorderColor + ";border-radius:" + CqwRadius(itemRadius, 0d) + ";display:flex;flex-direction:column;padding:0.8cqw;gap:0.4cqw;");
        builder.OpenElement(24, "div");
        // The sample image class cycles through four placeholder styles: index 0 gets 1, index 4
        // gets 1 again.
        builder.AddAttribute(25, "class", "k-product-img-" + (index % 4 + 1));
        // max-width:100% keeps a wide configured image inside its tile, and align-self centres it
        // across the column.
        builder.AddAttribute(26, "style", "height:" + imageHeightCqw + ";width:" + imageWidthCqw + ";max-width:100%;border-radius:6px;flex-shrink:0;align-self:center;");
        builder.CloseElement();
        builder.AddMarkupContent(27, "\r\n                                    ");
        builder.OpenElement(28, "span");
        // The sample name is kept on a single line with an ellipsis, so a long label cannot widen
        // the tile.
        builder.AddAttribute(29, "style", TextStyle(ProductItemButtonConfig?.Text, 0.3, itemTextColor) + "white-space:nowrap;overflow:hidden;text-overflow:ellipsis;text-align:center;");
        builder.AddContent(30, "Produit");
        builder.CloseElement();
        builder.AddMarkupContent(31, "\r\n                                    ");
        builder.OpenElement(32, "span");
        builder.AddAttribute(33, "style", TextStyle(ProductItemPriceTextConfig, 0.26, priceColor) + "text-align:center;");
        // The plus sign and the formatted price are two separate text frames rendered next to each
        // other: "+" followed by the store's formatting of 2.00.
        builder.AddContent(34, "+");
        builder.AddContent(35, StoreCurrency.Format(2.00m));
        builder.CloseElement();
        // The info glyph is drawn on each tile only when the effective info button config has a
        // non-empty glyph.
        if (!string.IsNullOrEmpty(infoGlyph))
        {
          builder.OpenElement(36, "span");
          // The badge uses the tile's top-right corner and the MaterialIcons font. Its size and
          // padding are the 1080-based values computed earlier, not the overlay scale.
          builder.AddAttribute(37, "style", "position:absolute;top:0;right:0;font-family:'MaterialIcons';font-size:" + infoSize + ";color:" + infoColor + ";line-height:1;padding:" + infoPadding + ";");
          builder.AddContent(38, infoGlyph);
          builder.CloseElement();
        }
        builder.CloseElement();
      }
      // Closes the tile grid. The footer that holds the decline button follows.
      builder.CloseElement();
      builder.AddMarkupContent(39, "\r\n\r\n                        \r\n                        ");

      builder.OpenElement(40, "div");
      builder.AddAttribute(41, "style", "padding:1.5cqw 2.5cqw 2cqw;");
      builder.OpenElement(42, "div");
      // The decline button's preview height is fixed at 6cqw with a 32px minimum. Only its colour,
      // radius, stroke and text come from the config.
      builder.AddAttribute(43, "style", "height:6cqw;min-height:32px;border-radius:" + CqwRadius(declineRadius, 0d) + ";background:" + declineColor + ";" + CqwStroke(DeclineButtonConfig?.Border) + "display:flex;align-items:center;justify-content:center;box-sizing:border-box;");
      builder.OpenElement(44, "span");
      builder.AddAttribute(45, "style", TextStyle(DeclineButtonConfig?.Text, 0.4, declineTextColor));
      builder.AddContent(46, declineText);
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();

      // These five closes end, in order, the overlay, the centering wrapper, the kiosk, kiosk-wrap
      // and the preview column. The outer two-column div stays open for the options column.
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
      builder.AddMarkupContent(47, "\r\n\r\n    ");

      builder.OpenElement(48, "div");
      // Options column. The open class is added while OptionsPanelOpen is true; otherwise the
      // class list only ends with a space.
      builder.AddAttribute(49, "class", "tab-opts-col kiosk-tab-opts " + (OptionsPanelOpen ? "open" : ""));
      builder.AddMarkupContent(50, "<div class=\"opts-hd\"><span class=\"opts-hd-title\">Upsell encaissement</span></div>\r\n        ");
      builder.OpenElement(51, "div");
      builder.AddAttribute(52, "class", "opts-body");
      // Static notice in French that lists three prerequisites: enable the cart upsell in the
      // Borne tab, choose the page shown before checkout there, and note that the options below
      // replace the Global UpSell look only when set.
      builder.AddMarkupContent(53, "<div style=\"background:#fffbeb;border:1px solid #fde68a;border-radius:8px;padding:12px 14px;margin:16px 24px 0;display:flex;flex-direction:column;gap:8px;\"><div style=\"display:flex;align-items:center;gap:7px;\"><svg viewBox=\"0 0 24 24\" width=\"15\" height=\"15\" fill=\"#d97706\" style=\"flex-shrink:0;\"><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"></path></svg>\r\n                    <span style=\"font-size:12px;font-weight:700;color:#92400e;letter-spacing:.01em;\">Prérequis — Upsell Encaissement (Panier)</span></div>\r\n                <div style=\"display:flex;flex-direction:column;gap:5px;padding-left:2px;\"><div style=\"display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;\"><span style=\"flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;\">1</span>\r\n                        <span>Activer l'upsell dans l'onglet <strong style=\"color:#92400e;\">Borne</strong> → section <strong style=\"color:#92400e;\">Upsell Panier</strong>.</span></div>\r\n                    <div style=\"display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;\"><span style=\"flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;\">2</span>\r\n                        <span>Toujours dans l'onglet <strong style=\"color:#92400e;\">Borne</strong>, sélectionner la <strong style=\"color:#92400e;\">page supplément</strong> à afficher avant l'encaissement.</span></div>\r\n                    <div style=\"display:flex;align-items:baseline;gap:7px;font-size:11.5px;color:#78350f;\"><span style=\"flex-shrink:0;width:16px;height:16px;border-radius:50%;background:#fbbf24;color:#fff;font-weight:700;font-size:10px;display:flex;align-items:center;justify-content:center;\">3</span>\r\n                        <span>Les options visuelles ci-dessous écrasent celles du <strong style=\"color:#92400e;\">Global UpSell</strong> uniquement si renseignées.</span></div></div></div>\r\n\r\n            ");

      // Overlay shape
      builder.OpenComponent<KioskOptsSection>(54);
      // Each section receives a title, an SVG icon and its expansion flag in both directions.
      // Expanded passes the field in, and ExpandedChanged writes the new value back.
      builder.AddComponentParameter(55, "Title", "Forme de la fenêtre");
      builder.AddComponentParameter(56, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>");
      builder.AddComponentParameter(57, "Expanded", s0);
      builder.AddComponentParameter(58, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { s0 = value; }));
      // The body is a RenderFragment lambda, so the checks on U inside it run each time the
      // section renders, not once when BuildRenderTree sets the section up.
      builder.AddAttribute(59, "ChildContent", new RenderFragment(section =>
      {
        section.OpenElement(60, "div");
        section.AddAttribute(61, "class", "opts-sec-body");
        // Each section switches between two states on whether U holds an override. Null shows the
        // inherited note and an override button; otherwise it shows the editor and a reset button.
        if (U?.OverlayBorder == null)
        {
          // Grey note shown while this part still inherits its look.
          section.AddMarkupContent(62, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
          section.OpenComponent<MudButton>(63);
          section.AddComponentParameter(64, "Variant", Variant.Outlined);
          section.AddComponentParameter(65, "Color", Color.Primary);
          section.AddComponentParameter(66, "Size", Size.Small);
          section.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // The override copies the current shared value rather than referencing it, so later
            // edits here leave the shared upsell look untouched. Nothing happens when there is no
            // upsell config or no shared value to copy.
            if (U != null && G?.OverlayBorder != null)
            {
              U.OverlayBorder = DeepCopy(G.OverlayBorder);
              Save();
            }
          }));
          section.AddAttribute(68, "ChildContent", new RenderFragment(label => label.AddContent(69, "Surcharger")));
          section.CloseComponent();
        }
        else
        {
          // UIBorderConfigEntryView edits the override object directly. SizeAsPercent is set to
          // true only for this overlay border.
          section.OpenComponent<UIBorderConfigEntryView>(70);
          section.AddComponentParameter(71, "BorderConfig", U.OverlayBorder);
          section.AddComponentParameter(72, "SizeAsPercent", true);
          // Edits go into U.OverlayBorder in place; this branch only renders when that value is
          // non-null.
          section.AddComponentParameter(73, "OnAdvance", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(U.OverlayBorder, true, null); }));
          section.CloseComponent();
          section.AddMarkupContent(74, "\r\n                        ");
          section.OpenComponent<MudButton>(75);
          section.AddComponentParameter(76, "Variant", Variant.Outlined);
          section.AddComponentParameter(77, "Color", Color.Error);
          section.AddComponentParameter(78, "Size", Size.Small);
          section.AddComponentParameter(79, "Style", "margin-top:8px;");
          section.AddComponentParameter(80, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // Reset sets the override to null, so the getters fall back to the shared look on the
            // next render.
            U.OverlayBorder = null;
            Save();
          }));
          section.AddAttribute(81, "ChildContent", new RenderFragment(label => label.AddContent(82, "Supprimer la surcharge")));
          section.CloseComponent();
        }
        section.CloseElement();
      }));
      builder.CloseComponent();
      builder.AddMarkupContent(83, "\r\n\r\n            ");

      // Title
      builder.OpenComponent<KioskOptsSection>(84);
      builder.AddComponentParameter(85, "Title", "Titre");
      builder.AddComponentParameter(86, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>");
      builder.AddComponentParameter(87, "Expanded", s1);
      builder.AddComponentParameter(88, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { s1 = value; }));
      builder.AddAttribute(89, "ChildContent", new RenderFragment(section =>
      {
        section.OpenElement(90, "div");
        section.AddAttribute(91, "class", "opts-sec-body");
        // Same inherit-or-override switch as the overlay section, keyed on U.Title.
        if (U?.Title == null)
        {
          section.AddMarkupContent(92, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
          section.OpenComponent<MudButton>(93);
          section.AddComponentParameter(94, "Variant", Variant.Outlined);
          section.AddComponentParameter(95, "Color", Color.Primary);
          section.AddComponentParameter(96, "Size", Size.Small);
          section.AddComponentParameter(97, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // With no shared title to copy, the click does nothing and the section keeps showing
            // the inherited note.
            if (U != null && G?.Title != null)
            {
              U.Title = DeepCopy(G.Title);
              Save();
            }
          }));
          section.AddAttribute(98, "ChildContent", new RenderFragment(label => label.AddContent(99, "Surcharger")));
          section.CloseComponent();
        }
        else
        {
          // In this branch TitleConfig resolves to U.Title. The text edits sent through TitleText
          // therefore change only the override and never the shared title.
          section.OpenComponent<UITextConfigEntryView>(100);
          section.AddComponentParameter(101, "LabelText", "Titre");
          // Title input is limited to 120 characters. The keyboard request opens the full text
          // configuration for the override itself.
          section.AddComponentParameter(102, "MaxLength", 120);
          section.AddComponentParameter(103, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(U.Title, null); }));
          section.AddComponentParameter(104, "Text", TitleText);
          // Typed text goes through TitleText, which saves on every change.
          section.AddComponentParameter(105, "TextChanged", EventCallback.Factory.Create<string>(this, value => { TitleText = value; }));
          section.CloseComponent();
          section.AddMarkupContent(106, "\r\n                        ");
          section.OpenComponent<MudButton>(107);
          section.AddComponentParameter(108, "Variant", Variant.Outlined);
          section.AddComponentParameter(109, "Color", Color.Error);
          section.AddComponentParameter(110, "Size", Size.Small);
          section.AddComponentParameter(111, "Style", "margin-top:8px;");
          section.AddComponentParameter(112, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // After removal, TitleConfig falls back to G.Title, so the preview title text and
            // colour revert to the shared ones on the next render.
            U.Title = null;
            Save();
          }));
          section.AddAttribute(113, "ChildContent", new RenderFragment(label => label.AddContent(114, "Supprimer la surcharge")));
          section.CloseComponent();
        }
        section.CloseElement();
      }));
      builder.CloseComponent();
      builder.AddMarkupContent(115, "\r\n\r\n            ");

      // Product button and price
      builder.OpenComponent<KioskOptsSection>(116);
      builder.AddComponentParameter(117, "Title", "Bouton produit");
      builder.AddComponentParameter(118, "Icon", ProductButtonIcon);
      builder.AddComponentParameter(119, "Expanded", s2);
      builder.AddComponentParameter(120, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { s2 = value; }));
      builder.AddAttribute(121, "ChildContent", new RenderFragment(section =>
      {
        section.OpenElement(122, "div");
        section.AddAttribute(123, "class", "opts-sec-body");
        // This body holds two independent switches, one for the product button and one for its
        // price text. Each has its own override button and its own reset.
        section.AddAttribute(124, "style", "gap:14px;");
        if (U?.ProductItemButton == null)
        {
          section.AddMarkupContent(125, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Bouton produit : hérite de la config globale UpSell</p>\r\n                        ");
          section.OpenComponent<MudButton>(126);
          section.AddComponentParameter(127, "Variant", Variant.Outlined);
          section.AddComponentParameter(128, "Color", Color.Primary);
          section.AddComponentParameter(129, "Size", Size.Small);
          section.AddComponentParameter(130, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            if (U != null && G?.ProductItemButton != null)
            {
              U.ProductItemButton = DeepCopy(G.ProductItemButton);
              Save();
            }
          }));
          section.AddAttribute(131, "ChildContent", new RenderFragment(label => label.AddContent(132, "Surcharger")));
          section.CloseComponent();
        }
        else
        {
          section.OpenComponent<UIButtonConfigEntryView>(133);
          section.AddComponentParameter(134, "ButtonConfig", U.ProductItemButton);
          // IsProductButton and a fixed packaged image make the editor show a product-style
          // sample, whatever the real products are.
          section.AddComponentParameter(135, "IsProductButton", true);
          section.AddComponentParameter(136, "PreviewImageUrl", "/_content/Brimera.CarreWebComponents/defaults/burger1.png");
          // These editors receive the nested parts of the override, not the whole button, and a
          // missing part is passed on as null.
          section.AddComponentParameter(137, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(U.ProductItemButton?.Border, false, null); }));
          // Each of these callbacks reads U.ProductItemButton again when clicked, so it always
          // targets the override that is present at that moment.
          section.AddComponentParameter(138, "OnConfigureImage", EventCallback.Factory.Create(this, () => { Model.OpenUIImageConfiguration(U.ProductItemButton?.Image, null); }));
          section.AddComponentParameter(139, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(U.ProductItemButton?.Text, null); }));
          section.CloseComponent();
          section.AddMarkupContent(140, "\r\n                        ");
          section.OpenComponent<MudButton>(141);
          section.AddComponentParameter(142, "Variant", Variant.Outlined);
          section.AddComponentParameter(143, "Color", Color.Error);
          section.AddComponentParameter(144, "Size", Size.Small);
          section.AddComponentParameter(145, "Style", "margin-top:8px;");
          section.AddComponentParameter(146, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            U.ProductItemButton = null;
            Save();
          }));
          section.AddAttribute(147, "ChildContent", new RenderFragment(label => label.AddContent(148, "Supprimer la surcharge")));
          section.CloseComponent();
        }
        // The price switch is evaluated after the button branch, so the two parts can be inherited
        // or overridden in any combination.
        if (U?.ProductItemPriceText == null)
        {
          section.AddMarkupContent(149, "<p style=\"font-size:12px;color:#6B7280;margin:8px 0 8px;\">Prix produit : hérite de la config globale UpSell</p>\r\n                        ");
          section.OpenComponent<MudButton>(150);
          section.AddComponentParameter(151, "Variant", Variant.Outlined);
          section.AddComponentParameter(152, "Color", Color.Primary);
          section.AddComponentParameter(153, "Size", Size.Small);
          section.AddComponentParameter(154, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            if (U != null && G?.ProductItemPriceText != null)
            {
              U.ProductItemPriceText = DeepCopy(G.ProductItemPriceText);
              Save();
            }
          }));
          section.AddAttribute(155, "ChildContent", new RenderFragment(label => label.AddContent(156, "Surcharger le prix")));
          section.CloseComponent();
        }
        else
        {
          section.OpenComponent<UITextConfigEntryView>(157);
          // The price editor is read-only and uses a fixed label; only its style is configurable,
          // through the text configuration dialog.
          section.AddComponentParameter(158, "Text", "Prix du produit");
          section.AddComponentParameter(159, "LabelText", "Texte prix produit");
          section.AddComponentParameter(160, "IsReadOnly", true);
          // The price style dialog is opened with the override text config itself, so its changes
          // land in U.ProductItemPriceText.
          section.AddComponentParameter(161, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(U.ProductItemPriceText, null); }));
          section.CloseComponent();
          section.AddMarkupContent(162, "\r\n                        ");
          section.OpenComponent<MudButton>(163);
          section.AddComponentParameter(164, "Variant", Variant.Outlined);
          section.AddComponentParameter(165, "Color", Color.Error);
          section.AddComponentParameter(166, "Size", Size.Small);
          section.AddComponentParameter(167, "Style", "margin-top:8px;");
          section.AddComponentParameter(168, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // Clearing the price override makes the preview price colour and text style fall back
            // to the shared price text.
            U.ProductItemPriceText = null;
            Save();
          }));
          section.AddAttribute(169, "ChildContent", new RenderFragment(label => label.AddContent(170, "Supprimer la surcharge prix")));
          section.CloseComponent();
        }
        section.CloseElement();
      }));
      builder.CloseComponent();
      builder.AddMarkupContent(171, "\r\n\r\n            ");

      // Decline button
      builder.OpenComponent<KioskOptsSection>(172);
      builder.AddComponentParameter(173, "Title", "Bouton Non merci");
      builder.AddComponentParameter(174, "Icon", ProductButtonIcon);
      builder.AddComponentParameter(175, "Expanded", s3);
      builder.AddComponentParameter(176, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { s3 = value; }));
      builder.AddAttribute(177, "ChildContent", new RenderFragment(section =>
      {
        section.OpenElement(178, "div");
        section.AddAttribute(179, "class", "opts-sec-body");
        // Override switch for the "Non merci" decline button, keyed on U.DeclineButton.
        if (U?.DeclineButton == null)
        {
          section.AddMarkupContent(180, "<p style=\"font-size:12px;color:#6B7280;margin:0 0 8px;\">Hérite de la config globale UpSell</p>\r\n                        ");
          section.OpenComponent<MudButton>(181);
          section.AddComponentParameter(182, "Variant", Variant.Outlined);
          section.AddComponentParameter(183, "Color", Color.Primary);
          section.AddComponentParameter(184, "Size", Size.Small);
          section.AddComponentParameter(185, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            if (U != null && G?.DeclineButton != null)
            {
              U.DeclineButton = DeepCopy(G.DeclineButton);
              Save();
            }
          }));
          section.AddAttribute(186, "ChildContent", new RenderFragment(label => label.AddContent(187, "Surcharger")));
          section.CloseComponent();
        }
        else
        {
          section.OpenComponent<UIButtonConfigEntryView>(188);
          // No product flag, preview image or image callback is passed here, unlike the product
          // button, so this editor offers only border and text configuration.
          section.AddComponentParameter(189, "ButtonConfig", U.DeclineButton);
          section.AddComponentParameter(190, "OnConfigureBorder", EventCallback.Factory.Create(this, () => { Model.OpenUIBorderConfiguration(U.DeclineButton?.Border, false, null); }));
          section.AddComponentParameter(191, "OnConfigureText", EventCallback.Factory.Create(this, () => { Model.OpenUITextConfiguration(U.DeclineButton?.Text, null); }));
          section.CloseComponent();
          section.AddMarkupContent(192, "\r\n                        ");
          section.OpenComponent<MudButton>(193);
          section.AddComponentParameter(194, "Variant", Variant.Outlined);
          section.AddComponentParameter(195, "Color", Color.Error);
          section.AddComponentParameter(196, "Size", Size.Small);
          section.AddComponentParameter(197, "Style", "margin-top:8px;");
          section.AddComponentParameter(198, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // After removal, DeclineButtonConfig falls back to G.DeclineButton, and the preview
            // footer changes with it.
            U.DeclineButton = null;
            Save();
          }));
          section.AddAttribute(199, "ChildContent", new RenderFragment(label => label.AddContent(200, "Supprimer la surcharge")));
          section.CloseComponent();
        }
        section.CloseElement();
      }));
      builder.CloseComponent();
      builder.AddMarkupContent(201, "\r\n\r\n            ");

      // Layout
      builder.OpenComponent<KioskOptsSection>(202);
      builder.AddComponentParameter(203, "Title", "Disposition");
      builder.AddComponentParameter(204, "Icon", "<g fill-rule=\"evenodd\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 3v8h8V3H3zm6 6H5V5h4v4zm-6 4v8h8v-8H3zm6 6H5v-4h4v4zm4-16v8h8V3h-8zm6 6h-4V5h4v4zm-6 4v8h8v-8h-8zm6 6h-4v-4h4v4z\"/></g>");
      builder.AddComponentParameter(205, "Expanded", s4);
      builder.AddComponentParameter(206, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { s4 = value; }));
      // The layout section body lives in a separate method, but it shares this method's sequence
      // number space.
      builder.AddAttribute(207, "ChildContent", new RenderFragment(BuildLayoutSection));
      builder.CloseComponent();
      builder.AddMarkupContent(260, "\r\n\r\n    ");

      // Info button override
      builder.OpenComponent<KioskOptsSection>(261);
      // Marked optional: without an override, the preview badge uses the shared upsell override or
      // the general info button.
      builder.AddComponentParameter(262, "Title", "Surcharge Bouton Info (Optionnel)");
      builder.AddComponentParameter(263, "Icon", ProductButtonIcon);
      builder.AddComponentParameter(264, "Expanded", s5);
      builder.AddComponentParameter(265, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { s5 = value; }));
      builder.AddAttribute(266, "ChildContent", new RenderFragment(section =>
      {
        section.OpenElement(267, "div");
        section.AddAttribute(268, "class", "opts-sec-body");
        // Unlike the other sections, nothing is rendered here when U is null, because no override
        // could be stored.
        if (U != null && U.OverrideInfoButton == null)
        {
          // The override here is built in CreateInfoButtonOverride from the effective values,
          // instead of being copied from a shared object as in the other sections.
          section.OpenComponent<MudButton>(269);
          section.AddComponentParameter(270, "Variant", Variant.Outlined);
          section.AddComponentParameter(271, "Color", Color.Primary);
          section.AddComponentParameter(272, "Size", Size.Small);
          section.AddComponentParameter(273, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { CreateInfoButtonOverride(); }));
          section.AddAttribute(274, "ChildContent", new RenderFragment(label => label.AddContent(275, "Surcharger le bouton Info")));
          section.CloseComponent();
        }
        else if (U != null)
        {
          section.OpenComponent<UIImageButtonConfigEntryView>(276);
          // The editor changes the override object in place. The preview badge reads it back
          // through InfoButtonConfig on the next render.
          section.AddComponentParameter(277, "ImageButtonConfig", U.OverrideInfoButton);
          // Changes in this editor are saved through OnChanged rather than per field.
          section.AddComponentParameter(278, "OnChanged", EventCallback.Factory.Create(this, () => { Save(); }));
          section.CloseComponent();
          section.AddMarkupContent(279, "\r\n                ");
          section.OpenComponent<MudButton>(280);
          section.AddComponentParameter(281, "Variant", Variant.Outlined);
          section.AddComponentParameter(282, "Color", Color.Error);
          section.AddComponentParameter(283, "Size", Size.Small);
          section.AddComponentParameter(284, "Style", "margin-top:8px;");
          section.AddComponentParameter(285, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
          {
            // Removing the override returns the badge to the shared or general info button, or
            // hides it when neither one has a glyph.
            U.OverrideInfoButton = null;
            Save();
          }));
          section.AddAttribute(286, "ChildContent", new RenderFragment(label => label.AddContent(287, "Supprimer la surcharge")));
          section.CloseComponent();
        }
        section.CloseElement();
      }));
      builder.CloseComponent();

      // Closes opts-body, the options column and the two-column root, balancing the three elements
      // still open at this point.
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
    }

    /// <summary>
    /// Renders the layout section body with two slider rows, one for columns and one for spacing.
    /// Each row shows the effective value, writes an override on change, and offers a clear button
    /// while that override exists. Because it runs as the section's ChildContent, it reads U afresh
    /// on each render, and its sequence numbers stay within 208 to 259.
    /// </summary>
    private void BuildLayoutSection(RenderTreeBuilder section)
    {
      section.OpenElement(208, "div");
      section.AddAttribute(209, "class", "opts-sec-body");
      section.AddAttribute(210, "style", "display:flex;flex-direction:column;gap:10px;");

      section.OpenElement(211, "div");
      section.AddAttribute(212, "class", "edit-row");
      section.AddMarkupContent(213, "<div class=\"edit-label\">Colonnes</div>");
      section.OpenElement(214, "div");
      section.AddAttribute(215, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
      section.OpenComponent<KioskSlider>(216);
      section.AddComponentParameter(217, "Min", 1);
      // The 1 to 5 range matches the clamp applied to the preview grid, so any slider value
      // previews exactly.
      section.AddComponentParameter(218, "Max", 5);
      section.AddComponentParameter(219, "Step", 1);
      // The slider and label show the override if present, otherwise the effective inherited
      // value, so the override starts from what the preview shows.
      section.AddComponentParameter(220, "Value", U?.ProductColumns ?? ProductColumnsValue);
      section.AddComponentParameter(221, "ValueChanged", EventCallback.Factory.Create<int>(this, value =>
      {
        // Moving the slider always writes an override into U; the clear button removes it again.
        if (U != null)
        {
          U.ProductColumns = value;
          Save();
        }
      }));
      section.AddComponentParameter(222, "Color", Color.Primary);
      section.CloseComponent();
      section.OpenElement(223, "span");
      section.AddAttribute(224, "class", "inp-unit");
      section.AddAttribute(225, "style", "font-weight:600; min-width:40px; text-align:right;");
      // The label mirrors the slider value. For example, no override and a shared value of 4 shows
      // "4 col".
      section.AddContent(226, U?.ProductColumns ?? ProductColumnsValue);
      section.AddContent(227, " col");
      section.CloseElement();
      // The clear button appears only while an override exists; clearing it falls back through the
      // shared, general and default values.
      if (U?.ProductColumns != null)
      {
        section.OpenComponent<MudIconButton>(228);
        section.AddComponentParameter(229, "Icon", ClearIcon);
        section.AddComponentParameter(230, "Variant", Variant.Outlined);
        section.AddComponentParameter(231, "Color", Color.Error);
        section.AddComponentParameter(232, "Size", Size.Medium);
        section.AddComponentParameter(233, "title", "Vider (utiliser la valeur générale)");
        section.AddComponentParameter(234, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
          U.ProductColumns = null;
          Save();
        }));
        section.CloseComponent();
      }
      section.CloseElement();
      section.CloseElement();
      section.AddMarkupContent(235, "\r\n                ");

      section.OpenElement(236, "div");
      section.AddAttribute(237, "class", "edit-row");
      section.AddMarkupContent(238, "<div class=\"edit-label\">Espacement</div>");
      section.OpenElement(239, "div");
      section.AddAttribute(240, "style", "display:flex;align-items:center;gap:12px;flex:1;max-width:260px;justify-content:flex-end;");
      section.OpenComponent<KioskSlider>(241);
      // Spacing can be set from 0, where tiles touch, up to 100. The value is stored before any
      // preview scaling.
      section.AddComponentParameter(242, "Min", 0);
      section.AddComponentParameter(243, "Max", 100);
      section.AddComponentParameter(244, "Step", 1);
      // Spacing is stored as an integer from 0 to 100 and scaled to cqw in the preview, for
      // example 10 * 0.1067 ≈ 1.1cqw.
      section.AddComponentParameter(245, "Value", U?.ItemSpacing ?? ItemSpacingValue);
      section.AddComponentParameter(246, "ValueChanged", EventCallback.Factory.Create<int>(this, value =>
      {
        if (U != null)
        {
          U.ItemSpacing = value;
          Save();
        }
      }));
      section.AddComponentParameter(247, "Color", Color.Primary);
      section.CloseComponent();
      section.OpenElement(248, "span");
      section.AddAttribute(249, "class", "inp-unit");
      section.AddAttribute(250, "style", "font-weight:600; min-width:40px; text-align:right;");
      section.AddContent(251, U?.ItemSpacing ?? ItemSpacingValue);
      // The label shows the stored number with a px unit, while the preview multiplies that number
      // by the overlay scale.
      section.AddContent(252, " px");
      section.CloseElement();
      // The spacing clear button follows the same rule as the columns one. Clearing it falls back
      // only to the shared upsell value or 10, because spacing has no general level.
      if (U?.ItemSpacing != null)
      {
        section.OpenComponent<MudIconButton>(253);
        section.AddComponentParameter(254, "Icon", ClearIcon);
        section.AddComponentParameter(255, "Variant", Variant.Outlined);
        section.AddComponentParameter(256, "Color", Color.Error);
        section.AddComponentParameter(257, "Size", Size.Medium);
        section.AddComponentParameter(258, "title", "Vider (hériter de Global UpSell)");
        section.AddComponentParameter(259, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
          U.ItemSpacing = null;
          Save();
        }));
        section.CloseComponent();
      }
      section.CloseElement();
      section.CloseElement();

      section.CloseElement();
    }

    /// <summary>
    /// Builds a new override from the currently effective info button, taking the size, colour and
    /// glyph from the shared or general values, with a size of 80 and an empty glyph as last
    /// defaults. This method is only called from the button rendered when U is non-null.
    /// </summary>
    private void CreateInfoButtonOverride()
    {
      // U is read once into a local, so the override is assigned to the same config object that
      // was current when the method began.
      var upSell = U;
      // The general info button fills only fields that the effective config leaves null. When no
      // shared override exists, InfoButtonConfig already is this general button, so the fallback
      // adds nothing. For example, a shared override with a null size and a general size of 90
      // gives 90, and with both null it gives 80.
      var generalInfoButton = ConfigService.AppearanceConfig?.General?.InfoButton;
      // A new object is built so the override does not share state with the shared or general info
      // button.
      var overrideButton = new Brimera.Objects.UIConfig.UIImageButtonConfig
      {
        Role = Brimera.Objects.UIConfig.UITextRole.Free,
        Color = InfoButtonConfig?.Color ?? generalInfoButton?.Color,
        Size = InfoButtonConfig?.Size ?? generalInfoButton?.Size ?? 80,
        Glyph = InfoButtonConfig?.Glyph ?? generalInfoButton?.Glyph ?? ""
      };
      // Assigning the new object switches the section to its editor on the next render, and Save
      // stores it immediately.
      upSell.OverrideInfoButton = overrideButton;
      Save();
    }
  }
}
