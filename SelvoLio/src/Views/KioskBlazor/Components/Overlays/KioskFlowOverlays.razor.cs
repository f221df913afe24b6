/*
 * Renders four kiosk overlays by building Blazor render trees by hand: an up-sell product grid, a
 * loyalty offers browser, a phone-number keypad and a confirmation dialog. Each class derives from
 * KioskOverlayComponentBase and reads its flow or view model through Model. Rendering only reads
 * model state and wires taps to model methods such as AddAsync, Redeem, PressKey, Ok or Cancel, so
 * every state change and follow-up action happens in the model. Three overlays send backdrop taps
 * to OnBackdropTapped and stop click propagation on their panel; the phone overlay has no backdrop
 * handler. Sequence numbers are fixed per source position, and repeated children are keyed.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.KioskBlazor.Components.Order;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

/// <summary>
/// Overlay up-sell : grille de produits complémentaires + refus. Styles portés
/// par <see cref="KioskUpSellFlow"/> (widget « Produits », « Bouton produit »
/// et « Bouton d’information »).
/// </summary>
public class KioskUpSellOverlay : KioskOverlayComponentBase<KioskUpSellFlow>
{
    /// <summary>
    /// Null when the session has no appearance config. It is read only for the veil texts of
    /// unavailable tiles, which then get a null config.
    /// </summary>
    private Brimera.Objects.Kiosk.KioskOrderConfig? Order
        => Session.KioskAppearanceConfig?.Order;

    /// <summary>
    /// Column count is clamped to at least 1, so ProductColumns 0 or -2 gives repeat(1,…) and 3
    /// gives repeat(3,minmax(0,1fr)). The minmax(0,1fr) form lets a column shrink below its content
    /// width, so a long product name does not widen its column. ItemSpacing goes through Px to
    /// become the grid gap.
    /// </summary>
    private string TilesStyle
        => $"grid-template-columns:repeat({System.Math.Max(1, Model.ProductColumns)},minmax(0,1fr));" +
           $"gap:{Theming.KioskBlazorStyle.Px(Model.ItemSpacing)};";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        // A tap on the dimmed area around the panel reaches OnBackdropTapped, which is inherited
        // from the base class.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-flow k-upsell");
        builder.AddAttribute(5, "style", Frame(Model.OverlayBorder));
        // Without this, a click anywhere inside the panel would bubble up to the overlay div and
        // be handled as a backdrop tap.
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenElement(7, "header");
        builder.AddAttribute(8, "class", "k-panel-head");
        builder.OpenComponent<KioskText>(9);
        builder.AddComponentParameter(10, "Config", Model.Title);
        // Both the title style config and the override text are passed on, and KioskText receives
        // both.
        builder.AddComponentParameter(11, "Text", Model.TitleOverride);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n\r\n        ");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "k-flow-body k-tiles");
        builder.AddAttribute(15, "style", TilesStyle);
        foreach (var item in Model.Items)
        {
            builder.OpenElement(16, "article");
            // Concatenating null gives an empty string, so a normal tile gets "k-tile " with a
            // trailing space and a complicated one gets "k-tile k-tile-off".
            builder.AddAttribute(17, "class", "k-tile " + (item.IsComplicated ? "k-tile-off" : null));
            builder.AddAttribute(18, "style", Theme.Tile(Model.ProductItemButton));
            // The foreach variable is a fresh variable on each pass, so each tile's lambda adds
            // its own item and not the last one in the list.
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.AddAsync(item)));
            // Keying on the item object lets Blazor match tiles across renders when Items is
            // reordered or filtered, instead of patching them by position.
            builder.SetKey(item);

            // The pattern both tests for null and binds the URL, so tiles without an image render
            // no image component at all.
            if (item.ImageUrl is { } imageUrl)
            {
                builder.OpenComponent<KioskImage>(20);
                builder.AddComponentParameter(21, "Config", Model.ProductItemButton?.Image);
                builder.AddComponentParameter(22, "Url", imageUrl);
                builder.AddComponentParameter(23, "Class", "k-tile-img");
                builder.AddComponentParameter(24, "Lazy", true);
                builder.CloseComponent();
            }

            builder.OpenComponent<KioskText>(25);
            builder.AddComponentParameter(26, "Config", Model.ProductItemButton?.Text);
            builder.AddComponentParameter(27, "Text", item.Name);
            builder.AddComponentParameter(28, "Class", "k-tile-name");
            builder.CloseComponent();

            // When HidePrice is set, the price line is left out of every tile in the grid.
            if (!Model.HidePrice)
            {
                builder.OpenComponent<KioskText>(29);
                builder.AddComponentParameter(30, "Config", Model.PriceText);
                builder.AddComponentParameter(31, "Text", item.UnitPriceText);
                builder.AddComponentParameter(32, "Class", "k-tile-price");
                builder.CloseComponent();
            }

            // The veil text depends on the reason: out-of-stock items get OutOfStockProductText
            // and other unavailable items get UnavailableProductText. Both come from the session
            // order config, and the column count is passed along.
            if (item.IsUnavailable)
            {
                builder.OpenComponent<KioskTileVeil>(33);
                builder.AddComponentParameter(34, "Config",
                    item.IsOutOfStock ? Order?.OutOfStockProductText : Order?.UnavailableProductText);
                builder.AddComponentParameter(35, "Columns", Model.ProductColumns);
                builder.CloseComponent();
            }

            builder.OpenComponent<KioskIconButton>(36);
            builder.AddComponentParameter(37, "Config", Model.InfoButton);
            builder.AddComponentParameter(38, "Class", "k-tile-info");
            // StopPropagation keeps a tap on the info icon from also reaching the tile's onclick,
            // so opening the info does not add the product.
            builder.AddComponentParameter(39, "StopPropagation", true);
            builder.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create(this, () => Model.ShowInfoAsync(item)));
            builder.CloseComponent();

            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(41, "\r\n\r\n        ");

        builder.OpenElement(42, "footer");
        builder.AddAttribute(43, "class", "k-flow-foot k-flow-foot-center");
        // The decline label is the configured button text, or "Non merci" when that text is null
        // or empty, including when DeclineButton or its Text is null.
        var declineText = Model.DeclineButton?.Text?.Text;
        builder.OpenComponent<KioskButton>(44);
        builder.AddComponentParameter(45, "Config", Model.DeclineButton);
        builder.AddComponentParameter(46, "Class", "k-btn");
        builder.AddComponentParameter(47, "Text", string.IsNullOrEmpty(declineText) ? "Non merci" : declineText);
        // Declining is a synchronous model call, unlike AddAsync, which is awaited through the
        // callback.
        builder.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create(this, Model.Decline));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}

/// <summary>
/// Overlay de consultation des offres de fidélité (points disponibles, barre de
/// progression et grille des offres éligibles). Styles portés par
/// <see cref="KioskLoyaltyOffersModel"/>.
/// </summary>
public class KioskLoyaltyOffersOverlay : KioskOverlayComponentBase<KioskLoyaltyOffersModel>
{
    /// <summary>
    /// Opacity is formatted with InvariantCulture so that 0.5 renders as "0.5"; under a French
    /// culture it would become "0,5", which CSS rejects. Colors are inserted as given, and the
    /// height goes through Px.
    /// </summary>
    private static string CardStyle(KioskLoyaltyOfferItemModel item)
        => $"background-color:{item.CardBackColor};border-color:{item.CardBorderColor};color:{item.TextColor};" +
           $"opacity:{item.DisplayOpacity.ToString(System.Globalization.CultureInfo.InvariantCulture)};" +
           $"height:{Theming.KioskBlazorStyle.Px(item.CardHeight)};";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-offers");
        // A null Config passes a null border to Frame, and the other Config reads below are
        // null-conditional for the same reason.
        builder.AddAttribute(5, "style", Frame(Model.Config?.Border));
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenComponent<KioskIconButton>(7);
        builder.AddComponentParameter(8, "Config", Model.Config?.CloseButton);
        builder.AddComponentParameter(9, "Fallback", "×");
        builder.AddComponentParameter(10, "Class", "k-offers-close");
        // The close button calls Cancel directly, separate from the backdrop path through
        // OnBackdropTapped.
        builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n\r\n        ");

        builder.OpenElement(13, "header");
        builder.AddAttribute(14, "class", "k-offers-head");
        builder.OpenElement(15, "p");
        builder.AddAttribute(16, "class", "k-offers-points");
        builder.AddContent(17, Model.Points);
        builder.CloseElement();
        builder.AddMarkupContent(18, "\r\n            ");
        builder.OpenElement(19, "p");
        builder.AddAttribute(20, "class", "k-offers-points-label");
        builder.AddContent(21, Model.PointsAvailableText);
        builder.CloseElement();
        builder.CloseElement();

        // HasOffers chooses between the progress bar plus offer grid and the single
        // NoOffersMessage paragraph.
        if (Model.HasOffers)
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "k-offers-progress");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "k-offers-bar");
            builder.OpenElement(26, "span");
            // ProgressToNextOffer is read as a fraction and scaled to percent, so 0.35 gives
            // Percent(35) as the bar's inner width.
            builder.AddAttribute(27, "style", "width:" + Theming.KioskBlazorStyle.Percent(Model.ProgressToNextOffer * 100d) + ";");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(28, "\r\n                ");
            builder.OpenElement(29, "p");
            builder.AddAttribute(30, "class", "k-offers-progress-text");
            builder.AddContent(31, Model.PointsToNextOfferText);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "k-offers-grid");
            foreach (var item in Model.Items)
            {
                builder.OpenElement(34, "article");
                builder.AddAttribute(35, "class", "k-offer");
                builder.AddAttribute(36, "style", CardStyle(item));
                builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.Redeem(item)));
                // Keying on Offer.Id rather than on the item instance lets rebuilt item models for
                // the same offer reuse their element. Blazor throws if two siblings share a key,
                // so ids must be unique within Items.
                builder.SetKey(item.Offer.Id);

                if (item.HasOfferImage)
                {
                    builder.OpenElement(38, "img");
                    builder.AddAttribute(39, "class", "k-offer-img");
                    builder.AddAttribute(40, "src", item.Offer.Image);
                    builder.AddAttribute(41, "loading", "lazy");
                    builder.AddAttribute(42, "decoding", "async");
                    // The alt attribute is added with no value, so the image has an empty alt.
                    builder.AddAttribute(43, "alt");
                    builder.CloseElement();
                }

                builder.OpenElement(44, "p");
                builder.AddAttribute(45, "class", "k-offer-badge");
                builder.AddAttribute(46, "style", "color:" + item.AccentColor + ";");
                builder.AddContent(47, item.BadgeLabel);
                builder.CloseElement();
                builder.AddMarkupContent(48, "\r\n                        ");
                builder.OpenElement(49, "p");
                builder.AddAttribute(50, "class", "k-offer-name");
                builder.AddContent(51, item.DisplayName);
                builder.CloseElement();
                builder.AddMarkupContent(52, "\r\n                        ");
                builder.OpenElement(53, "p");
                builder.AddAttribute(54, "class", "k-offer-points");
                builder.AddContent(55, item.PointsText);
                builder.CloseElement();

                // Both branches render a plain span, because the whole card's onclick already
                // calls Redeem. This branch only changes the look: an accent-colored action label,
                // or a muted status label drawn with the card's border color.
                if (item.ShowRedeemButton)
                {
                    builder.OpenElement(56, "span");
                    builder.AddAttribute(57, "class", "k-offer-action");
                    builder.AddAttribute(58, "style", $"background-color:{item.AccentColor};color:{item.OnAccentColor};");
                    builder.AddContent(59, item.RedeemButtonText);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(60, "span");
                    builder.AddAttribute(61, "class", "k-offer-action k-offer-action-off");
                    builder.AddAttribute(62, "style", "border-color:" + item.CardBorderColor + ";");
                    builder.AddContent(63, item.StatusText);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(64, "p");
            builder.AddAttribute(65, "class", "k-offers-empty");
            builder.AddContent(66, Model.NoOffersMessage);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}

/// <summary>
/// Overlay d'identification par numéro de téléphone. Styles portés par
/// <see cref="KioskPhoneIdentificationModel"/> ; pavé numérique en grille à 4
/// lignes (9 touches + Effacer/0/Supprimer).
/// </summary>
public class KioskPhoneIdentificationOverlay : KioskOverlayComponentBase<KioskPhoneIdentificationModel>
{
    /// <summary>
    /// Only 1–9 are looped here; 0 is rendered separately between C and ⌫, giving a last keypad row
    /// of C, 0, ⌫.
    /// </summary>
    private static readonly char[] S_Keys =
        ['1', '2', '3', '4', '5', '6', '7', '8', '9'];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // There is no onclick on this backdrop, so tapping outside the panel does nothing; the ×
        // button calling Cancel is the on-screen way out.
        builder.AddAttribute(1, "class", "k-overlay");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "k-phone-panel");

        builder.OpenElement(4, "header");
        builder.AddAttribute(5, "class", "k-phone-head");
        builder.OpenComponent<KioskText>(6);
        builder.AddComponentParameter(7, "Config", Model.Config.IdentificationTitle);
        builder.AddComponentParameter(8, "Class", "k-phone-title");
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n            ");
        builder.OpenComponent<KioskIconButton>(10);
        // The close button config comes from the base class's CloseButton helper, called with
        // null.
        builder.AddComponentParameter(11, "Config", CloseButton(null));
        builder.AddComponentParameter(12, "Fallback", "×");
        builder.AddComponentParameter(13, "Class", "k-close");
        builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n\r\n        ");

        builder.OpenElement(16, "p");
        builder.AddAttribute(17, "class", "k-phone-hint");
        builder.AddContent(18, Model.HintMessage);
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n\r\n        ");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "k-phone-display");
        builder.AddContent(22, Model.DisplayValue);
        builder.CloseElement();

        // An error takes precedence over success, so at most one status line shows even if both
        // flags are set.
        if (Model.HasError)
        {
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "class", "k-phone-error");
            builder.AddContent(25, Model.ErrorMessage);
            builder.CloseElement();
        }
        else if (Model.IsSuccess)
        {
            builder.OpenElement(26, "p");
            builder.AddAttribute(27, "class", "k-phone-success");
            builder.AddContent(28, Model.SuccessMessage);
            builder.CloseElement();
        }

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "k-phone-keys");
        foreach (var key in S_Keys)
        {
            builder.OpenComponent<KioskButton>(31);
            builder.AddComponentParameter(32, "Class", "k-phone-key");
            builder.AddComponentParameter(33, "Text", key.ToString());
            // Each digit button passes its own captured char to PressKey.
            builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create(this, () => Model.PressKey(key)));
            // Keys are the digit chars, which are distinct, so the key-uniqueness rule holds.
            builder.SetKey(key);
            builder.CloseComponent();
        }

        builder.OpenComponent<KioskButton>(35);
        builder.AddComponentParameter(36, "Class", "k-phone-key");
        builder.AddComponentParameter(37, "Text", "C");
        // C calls Clear and ⌫ calls Delete.
        builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create(this, Model.Clear));
        builder.CloseComponent();
        builder.AddMarkupContent(39, "\r\n            ");

        builder.OpenComponent<KioskButton>(40);
        builder.AddComponentParameter(41, "Class", "k-phone-key");
        builder.AddComponentParameter(42, "Text", "0");
        builder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create(this, () => Model.PressKey('0')));
        builder.CloseComponent();
        builder.AddMarkupContent(44, "\r\n            ");

        builder.OpenComponent<KioskButton>(45);
        builder.AddComponentParameter(46, "Class", "k-phone-key");
        builder.AddComponentParameter(47, "Text", "⌫");
        builder.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create(this, Model.Delete));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n\r\n        ");

        builder.OpenComponent<KioskButton>(50);
        builder.AddComponentParameter(51, "Config", Model.Config.ConfirmButton);
        builder.AddComponentParameter(52, "Class", "k-phone-confirm");
        builder.AddComponentParameter(53, "Fill", true);
        builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create(this, Model.ConfirmAsync));
        // The confirm button is disabled while a confirmation is running or after it has
        // succeeded, so ConfirmAsync cannot start again until the model clears those flags.
        builder.AddComponentParameter(55, "Disabled", Model.IsBusy || Model.IsSuccess);
        builder.CloseComponent();

        // The spinner block is appended inside the panel only while IsBusy is true and disappears
        // on the next render after it clears.
        if (Model.IsBusy)
        {
            builder.AddMarkupContent(56, "<div class=\"k-phone-busy\"><span class=\"k-spinner\"></span></div>");
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}

/// <summary>
/// Overlay de confirmation (OK / Annuler + auto-close). Styles portés par
/// <see cref="KioskConfirmationModel"/>.
/// </summary>
public class KioskConfirmationOverlay : KioskOverlayComponentBase<KioskConfirmationModel>
{
    /// <summary>
    /// The secondary button uses its own config only when it looks visible: a border height above
    /// 0, or a non-blank background other than exactly "Transparent". Otherwise it takes the
    /// primary config. For example, a secondary with Height 0 and BackColor "Transparent" gets the
    /// primary style, while "transparent" in lower case counts as visible because the comparison is
    /// case-sensitive. A null Config yields null.
    /// </summary>
    private UIButtonConfig? SecondaryConfig
        => Model.Config?.SecondaryButton is { } cfg && (cfg.Border?.Height is > 0
            || (!string.IsNullOrWhiteSpace(cfg.Border?.BackColor) && cfg.Border.BackColor != "Transparent"))
                ? cfg
                : Model.Config?.PrimaryButton;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-confirm");
        builder.AddAttribute(5, "style", Frame(Model.Config?.Border));
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenComponent<KioskText>(7);
        builder.AddComponentParameter(8, "Config", Model.Config?.Title);
        builder.AddComponentParameter(9, "Text", Model.Title);
        builder.AddComponentParameter(10, "Class", "k-confirm-title");
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n        ");
        builder.OpenComponent<KioskText>(12);
        builder.AddComponentParameter(13, "Config", Model.Config?.Message);
        builder.AddComponentParameter(14, "Text", Model.Message);
        builder.AddComponentParameter(15, "Class", "k-confirm-message");
        builder.CloseComponent();

        // The countdown line appears only when AutoCloseText is non-null; the model owns the timer
        // and the text.
        if (Model.AutoCloseText is { } autoCloseText)
        {
            builder.OpenElement(16, "p");
            builder.AddAttribute(17, "class", "k-confirm-autoclose");
            builder.AddContent(18, autoCloseText);
            builder.CloseElement();
        }

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "k-confirm-actions");
        builder.OpenComponent<KioskButton>(21);
        builder.AddComponentParameter(22, "Config", Model.Config?.PrimaryButton);
        builder.AddComponentParameter(23, "Class", "k-btn");
        builder.AddComponentParameter(24, "Text", Model.PrimaryText);
        // OK always renders with the primary config and calls Ok on the model.
        builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, Model.Ok));
        builder.CloseComponent();

        // HasSecondaryButton decides whether Cancel is offered at all; SecondaryConfig only
        // decides how that button looks.
        if (Model.HasSecondaryButton)
        {
            builder.OpenComponent<KioskButton>(26);
            builder.AddComponentParameter(27, "Config", SecondaryConfig);
            builder.AddComponentParameter(28, "Class", "k-btn");
            builder.AddComponentParameter(29, "Text", Model.SecondaryText);
            builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
