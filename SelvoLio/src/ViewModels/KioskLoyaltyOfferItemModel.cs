/*
 * Builds one display card for a loyalty offer. The constructor fixes the colours and the points
 * and status texts from the palette, the caller's flags and the current balance. The computed
 * properties derive selectability, opacity, badge text and card height from those flags and from
 * the offer. The redeem command comes from the caller and is only exposed here.
 */
using System;

using CommunityToolkit.Mvvm.ComponentModel;

using Brimera.ApplicationObjects;

using SelvoLio.Views.Kiosk;

using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Per-offer ViewModel binding a LittleBill <see cref="Offer"/> to colors and a redeem command.
    /// </summary>
    public partial class KioskLoyaltyOfferItemModel : ObservableObject
    {
        public KioskLoyaltyOfferItemModel(
            Offer                offer,
            ColorPalette         palette,
            string               pointsLabelText,
            System.Windows.Input.ICommand redeemCommand,
            bool                 isAffordable,
            bool                 isAlreadyApplied,
            int                  currentPoints)
        {
            Offer            = offer;
            RedeemCommand    = redeemCommand;
            IsAffordable     = isAffordable;
            IsAlreadyApplied = isAlreadyApplied;

            // Each colour falls back to a fixed hex value when the palette or that palette entry
            // is null.
            AccentColor      = palette?.Primary      ?? "#2196F3";
            OnAccentColor    = palette?.OnPrimary    ?? "#FFFFFF";
            CardBackColor    = palette?.Surface      ?? "#FFFFFF";
            // The conditional operator binds more loosely than ??, so the fallback applies only to
            // Outline. A selectable offer gets the accent border, and any other offer gets the
            // outline colour or its default.
            CardBorderColor  = isAffordable && !isAlreadyApplied ? AccentColor : palette?.Outline ?? "#E0E0E0";
            PlaceholderColor = palette?.SurfaceVariant ?? "#E0E0E0";
            TextColor        = palette?.OnSurface    ?? "#1A1A1A";

            // Example: 500 points with an empty label gives "500 pts", and with the label "points"
            // it gives "500 points".
            PointsText  = string.IsNullOrEmpty(pointsLabelText)
                ? $"{offer.RedeemPointAmount} pts"
                : $"{offer.RedeemPointAmount} {pointsLabelText}";

            // Example: a balance of 320 against a 500-point offer gives "320/500".
            StatusText = isAlreadyApplied
                ? KioskTranslation.Get("OfferAlreadyApplied")
                : $"{currentPoints}/{offer.RedeemPointAmount}";
        }

        public Offer Offer { get; }
        public System.Windows.Input.ICommand RedeemCommand { get; }

        public string AccentColor      { get; }
        public string OnAccentColor    { get; }
        public string CardBackColor    { get; }
        public string CardBorderColor  { get; }
        public string PlaceholderColor { get; }
        public string TextColor        { get; }
        public string PointsText       { get; }
        public string StatusText       { get; }

        /// <summary>Text shown on the per-card redeem button (translated).</summary>
        public string RedeemButtonText => KioskTranslation.Get("RedeemButtonLabel");

        public bool IsAffordable     { get; }
        public bool IsAlreadyApplied { get; }

        /// <summary>True when the offer is both affordable and not already applied.</summary>
        public bool IsSelectable => IsAffordable && !IsAlreadyApplied;
        public bool ShowRedeemButton => IsSelectable;
        /// <summary>
        /// Offers that are unaffordable or already applied stay visible but are dimmed.
        /// </summary>
        public double DisplayOpacity => IsSelectable ? 1.0 : 0.4;

        /// <summary>Free-form offer title shown above the badge.</summary>
        public string DisplayName => ((Offer.Name ?? string.Empty) + " " + (Offer.Description ?? string.Empty)).Trim();

        /// <summary>Discount badge text: percentage, flat value or PRODUCT.</summary>
        public string BadgeLabel
        {
            get
            {
                // Type is matched case-sensitively against exact strings, and any other value,
                // including null, yields an empty badge.
                switch (Offer.Type)
                {
                    case "PERCENTAGE":
                        return string.Format(KioskTranslation.Get("OfferBadgePercentage"),
                            FormatOfferValue(Offer.Value));
                    case "FLAT":
                        // A missing value is shown as a zero amount.
                        return string.Format(KioskTranslation.Get("OfferBadgeFlat"),
                            SystemConfig.FormatAmount((decimal)(Offer.Value ?? 0d)));
                    case "PRODUCT":
                        return KioskTranslation.Get("OfferBadgeProduct");
                    default:
                        return string.Empty;
                }
            }
        }

        private static string FormatOfferValue(double? value)
        {
            if (!value.HasValue) return string.Empty;
            // "0.##" drops trailing zeros and rounds to two decimals, so 10 gives "10" and 33.333
            // gives "33.33", with the current culture's decimal separator.
            return value.Value.ToString("0.##");
        }

        /// <summary>True when the offer carries a non-empty image URL.</summary>
        public bool HasOfferImage => !string.IsNullOrEmpty(Offer.Image);

        /// <summary>Card height: taller when an image is present so title and badge are not overlapped.</summary>
        public double CardHeight => HasOfferImage ? 260.0 : 170.0;
    }
}
