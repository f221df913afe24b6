/*
 * Holds a kiosk's whole appearance configuration as one data-contract object built from per-screen
 * section configs. Each section sits behind a property whose setter raises change notification
 * only when the new value differs by `!=`. CreateDefault builds every section for one appearance
 * mode, migrates item layouts on the product set and modifier sections, locks value and title
 * texts, then pushes the palette out. ApplyPalette, ApplyFont and ApplyTheme reach sections by
 * reflecting over public properties whose values implement IKioskAppearanceSection. ApplyTheme
 * then walks each section's object graph, rescaling sizes relative to the previous theme, and ends
 * by clamping overlay borders to minimum sizes.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
   /// <summary>
   /// Only members marked DataMember are serialized. A serializer that skips constructors, as
   /// DataContractSerializer does, also skips every field initializer below, so members absent from
   /// the stored data stay null. OnDeserialized fills in only UpSellGlobal and the two cart icon
   /// colors.
   /// </summary>
   [DataContract]
   public class KioskAppearanceConfig : BaseObject
   {
      /// <summary>
      /// Created once per process from WhitePalette.Clone(). Each instance starts from its own
      /// Clone of this object rather than sharing the static instance.
      /// </summary>
      public static ColorPalette DefaultPalette { get; } = ColorPalette.WhitePalette.Clone();

      private ColorPalette _Palette = DefaultPalette.Clone();
      /// <summary>
      /// ApplyPalette replaces this with a Clone of the palette it is given. The sections
      /// themselves are recolored from General.Palette, not from this property.
      /// </summary>
      [DataMember]
      public ColorPalette Palette
      {
         get { return _Palette; }
         set
         {
            // All section setters share this pattern: notification fires only on assignment of a
            // different value. Changing members inside a section that is already assigned raises
            // nothing at this level.
            if (_Palette != value)
            {
               _Palette = value;
               NotifyPropertyChanged(nameof(Palette));
            }
         }
      }

      /// <summary>
      /// Starts null. ApplyTheme treats a null previous theme as size factor 1.0 and margin scale
      /// 1.0 when computing relative factors.
      /// </summary>
      private KioskThemeConfig _Theme;
      [DataMember]
      public KioskThemeConfig Theme
      {
         get { return _Theme; }
         set
         {
            if (_Theme != value)
            {
               _Theme = value;
               NotifyPropertyChanged(nameof(Theme));
            }
         }
      }

      /// <summary>
      /// Every field initializer builds Layout1 defaults. BuildDefault then replaces each of them
      /// for the requested mode. An object made with the plain constructor therefore stays Layout1
      /// and skips the item-layout migration, text locks and palette pass that CreateDefault
      /// performs.
      /// </summary>
      private KioskGeneralAppearanceConfig _General = KioskGeneralAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout1, false);
      [DataMember]
      public KioskGeneralAppearanceConfig General
      {
         get { return _General; }
         set
         {
            if (_General != value)
            {
               _General = value;
               NotifyPropertyChanged(nameof(General));
            }
         }
      }

      private KioskWelcomeConfig _Welcome = KioskWelcomeConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskWelcomeConfig Welcome
      {
         get { return _Welcome; }
         set
         {
            if (_Welcome != value)
            {
               _Welcome = value;
               NotifyPropertyChanged(nameof(Welcome));
            }
         }
      }

      /// <summary>
      /// Like the neighbouring sections, this keeps its Layout1 default until BuildDefault or
      /// deserialization replaces it.
      /// </summary>
      private KioskLoyaltyConfig _Loyalty = KioskLoyaltyConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskLoyaltyConfig Loyalty
      {
         get { return _Loyalty; }
         set
         {
            if (_Loyalty != value)
            {
               _Loyalty = value;
               NotifyPropertyChanged(nameof(Loyalty));
            }
         }
      }

      private KioskLoyaltyOffersConfig _LoyaltyOffers = KioskLoyaltyOffersConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskLoyaltyOffersConfig LoyaltyOffers
      {
         get { return _LoyaltyOffers; }
         set
         {
            if (_LoyaltyOffers != value)
            {
               _LoyaltyOffers = value;
               NotifyPropertyChanged(nameof(LoyaltyOffers));
            }
         }
      }

      private KioskOrderConfig _Order = KioskOrderConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskOrderConfig Order
      {
         get { return _Order; }
         set
         {
            if (_Order != value)
            {
               _Order = value;
               NotifyPropertyChanged(nameof(Order));
            }
         }
      }

      private KioskCartConfig _Cart = KioskCartConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskCartConfig Cart
      {
         get { return _Cart; }
         set
         {
            if (_Cart != value)
            {
               _Cart = value;
               NotifyPropertyChanged(nameof(Cart));
            }
         }
      }

      private KioskProductDescriptionConfig _ProductDescription = KioskProductDescriptionConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskProductDescriptionConfig ProductDescription
      {
         get { return _ProductDescription; }
         set
         {
            if (_ProductDescription != value)
            {
               _ProductDescription = value;
               NotifyPropertyChanged(nameof(ProductDescription));
            }
         }
      }

      private KioskProductModifierConfig _ProductModifier = KioskProductModifierConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskProductModifierConfig ProductModifier
      {
         get { return _ProductModifier; }
         set
         {
            if (_ProductModifier != value)
            {
               _ProductModifier = value;
               NotifyPropertyChanged(nameof(ProductModifier));
            }
         }
      }

      private KioskProductAdjectiveConfig _ProductAdjective = KioskProductAdjectiveConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskProductAdjectiveConfig ProductAdjective
      {
         get { return _ProductAdjective; }
         set
         {
            if (_ProductAdjective != value)
            {
               _ProductAdjective = value;
               NotifyPropertyChanged(nameof(ProductAdjective));
            }
         }
      }

      private KioskProductSetConfig _ProductSet = KioskProductSetConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskProductSetConfig ProductSet
      {
         get { return _ProductSet; }
         set
         {
            if (_ProductSet != value)
            {
               _ProductSet = value;
               NotifyPropertyChanged(nameof(ProductSet));
            }
         }
      }

      private KioskOrderModeSelectionConfig _OrderModeSelection = KioskOrderModeSelectionConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskOrderModeSelectionConfig OrderModeSelection
      {
         get { return _OrderModeSelection; }
         set
         {
            if (_OrderModeSelection != value)
            {
               _OrderModeSelection = value;
               NotifyPropertyChanged(nameof(OrderModeSelection));
            }
         }
      }

      private KioskPaymentModeSelectionConfig _PaymentModeSelection = KioskPaymentModeSelectionConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskPaymentModeSelectionConfig PaymentModeSelection
      {
         get { return _PaymentModeSelection; }
         set
         {
            if (_PaymentModeSelection != value)
            {
               _PaymentModeSelection = value;
               NotifyPropertyChanged(nameof(PaymentModeSelection));
            }
         }
      }

      private KioskPaymentConfig _Payment = KioskPaymentConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskPaymentConfig Payment
      {
         get { return _Payment; }
         set
         {
            if (_Payment != value)
            {
               _Payment = value;
               NotifyPropertyChanged(nameof(Payment));
            }
         }
      }

      private KioskOrderCompletedConfig _OrderCompleted = KioskOrderCompletedConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskOrderCompletedConfig OrderCompleted
      {
         get { return _OrderCompleted; }
         set
         {
            if (_OrderCompleted != value)
            {
               _OrderCompleted = value;
               NotifyPropertyChanged(nameof(OrderCompleted));
            }
         }
      }

      private KioskItemUpSellConfig _ItemUpSell = KioskItemUpSellConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskItemUpSellConfig ItemUpSell
      {
         get { return _ItemUpSell; }
         set
         {
            if (_ItemUpSell != value)
            {
               _ItemUpSell = value;
               NotifyPropertyChanged(nameof(ItemUpSell));
            }
         }
      }

      private KioskExternalUpSellProductPageNameConfig _ExternalUpSellProductPageName = KioskExternalUpSellProductPageNameConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskExternalUpSellProductPageNameConfig ExternalUpSellProductPageName
      {
         get { return _ExternalUpSellProductPageName; }
         set
         {
            if (_ExternalUpSellProductPageName != value)
            {
               _ExternalUpSellProductPageName = value;
               NotifyPropertyChanged(nameof(ExternalUpSellProductPageName));
            }
         }
      }

      private KioskCheckoutUpSellConfig _CheckoutUpSell = KioskCheckoutUpSellConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskCheckoutUpSellConfig CheckoutUpSell
      {
         get { return _CheckoutUpSell; }
         set
         {
            if (_CheckoutUpSell != value)
            {
               _CheckoutUpSell = value;
               NotifyPropertyChanged(nameof(CheckoutUpSell));
            }
         }
      }

      /// <summary>
      /// Unlike the other sections, this starts from the parameterless constructor rather than
      /// CreateDefault. BuildDefault later replaces it with KioskUpSellGlobalConfig.CreateDefault
      /// for the requested mode.
      /// </summary>
      private KioskUpSellGlobalConfig _UpSellGlobal = new KioskUpSellGlobalConfig();
      [DataMember]
      public KioskUpSellGlobalConfig UpSellGlobal
      {
         get { return _UpSellGlobal; }
         set
         {
            if (_UpSellGlobal != value)
            {
               _UpSellGlobal = value;
               NotifyPropertyChanged(nameof(UpSellGlobal));
            }
         }
      }

      /// <summary>
      /// Runs after all members have been read. Cart icons that were stored without a color are
      /// given the current OnPrimary color before the text locks are reapplied.
      /// </summary>
      [OnDeserialized]
      private void OnDeserialized(StreamingContext context)
      {
         // Data saved without an UpSellGlobal member would otherwise leave this null. The
         // replacement is the parameterless instance, not a mode-specific default.
         if (_UpSellGlobal == null)
         {
            _UpSellGlobal = new KioskUpSellGlobalConfig();
         }
         // The fallback color comes from General's palette, matching ApplyPalette, which recolors
         // sections from General.Palette. If General or its palette is null, the icon colors stay
         // null.
         ColorPalette palette = General?.Palette;
         UIImageButtonConfig minusIcon = Cart?.MinusIcon;
         if (minusIcon != null && minusIcon.Color == null)
         {
            minusIcon.Color = palette?.OnPrimary;
         }
         UIImageButtonConfig plusIcon = Cart?.PlusIcon;
         if (plusIcon != null && plusIcon.Color == null)
         {
            plusIcon.Color = palette?.OnPrimary;
         }
         // Locks are applied again here so that a loaded config follows the same text rules as one
         // built by CreateDefault.
         LockValueTexts();
      }

      /// <summary>
      /// Sorts the texts into two groups: prices, quantities, step counters, validation buttons and
      /// order number or marker receive LockText(false), while the three product title texts
      /// receive LockText(true). A missing section or a missing text turns into a null array entry
      /// through `?.`, and that entry is skipped.
      /// </summary>
      private void LockValueTexts()
      {
         UITextConfig[] valueTexts = new UITextConfig[]
         {
            NumberInput?.Display,
            Order?.PriceText,
            Cart?.Price,
            Cart?.Qty,
            Cart?.TotalPrice,
            ProductAdjective?.StepCounterLabel,
            ProductModifier?.StepCounterLabel,
            ProductSet?.StepCounterLabel,
            ProductModifier?.ProductItemPriceText,
            ProductSet?.ProductItemPriceText,
            ProductModifier?.ValidationButton,
            ProductSet?.ValidationButton,
            UpSellGlobal?.ProductItemPriceText,
            ItemUpSell?.ProductItemPriceText,
            ExternalUpSellProductPageName?.ProductItemPriceText,
            CheckoutUpSell?.ProductItemPriceText,
            OrderCompleted?.OrderNumber,
            OrderCompleted?.OrderMarker
         };
         // txt?. skips entries left null because their section or member was absent.
         foreach (UITextConfig txt in valueTexts)
         {
            txt?.LockText(false);
         }

         // The titles are locked with the opposite argument from the value texts above.
         UITextConfig[] labelTexts = new UITextConfig[]
         {
            ProductDescription?.TitleProductName,
            ProductModifier?.TitleProductName,
            ProductSet?.TitleProductName
         };
         foreach (UITextConfig txt in labelTexts)
         {
            txt?.LockText(true);
         }
      }

      /// <summary>
      /// The sections declared after LockValueTexts are still initialized before any method runs,
      /// so NumberInput is available to it.
      /// </summary>
      private KioskToastConfig _Toast = KioskToastConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskToastConfig Toast
      {
         get { return _Toast; }
         set
         {
            if (_Toast != value)
            {
               _Toast = value;
               NotifyPropertyChanged(nameof(Toast));
            }
         }
      }

      private KioskCancelConfirmationConfig _CancelConfirmation = KioskCancelConfirmationConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskCancelConfirmationConfig CancelConfirmation
      {
         get { return _CancelConfirmation; }
         set
         {
            if (_CancelConfirmation != value)
            {
               _CancelConfirmation = value;
               NotifyPropertyChanged(nameof(CancelConfirmation));
            }
         }
      }

      private KioskInactivityDialogConfig _InactivityDialog = KioskInactivityDialogConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskInactivityDialogConfig InactivityDialog
      {
         get { return _InactivityDialog; }
         set
         {
            if (_InactivityDialog != value)
            {
               _InactivityDialog = value;
               NotifyPropertyChanged(nameof(InactivityDialog));
            }
         }
      }

      private KioskConfirmationConfig _Confirmation = KioskConfirmationConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskConfirmationConfig Confirmation
      {
         get { return _Confirmation; }
         set
         {
            if (_Confirmation != value)
            {
               _Confirmation = value;
               NotifyPropertyChanged(nameof(Confirmation));
            }
         }
      }

      private KioskNumberInputConfig _NumberInput = KioskNumberInputConfig.CreateDefault(EKioskAppearanceMode.Layout1);
      [DataMember]
      public KioskNumberInputConfig NumberInput
      {
         get { return _NumberInput; }
         set
         {
            if (_NumberInput != value)
            {
               _NumberInput = value;
               NotifyPropertyChanged(nameof(NumberInput));
            }
         }
      }

      /// <summary>
      /// This CreateDefault takes no mode, so the message popup default is the same for every
      /// appearance mode.
      /// </summary>
      private KioskMessagePopupConfig _MessagePopup = KioskMessagePopupConfig.CreateDefault();
      [DataMember]
      public KioskMessagePopupConfig MessagePopup
      {
         get { return _MessagePopup; }
         set
         {
            if (_MessagePopup != value)
            {
               _MessagePopup = value;
               NotifyPropertyChanged(nameof(MessagePopup));
            }
         }
      }

      /// <summary>
      /// Creates a default configuration for the given appearance mode.
      /// </summary>
      public static KioskAppearanceConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
      {
         // Takes Layout1 when no mode is passed.
         return BuildDefault(appearanceMode);
      }

      /// <summary>
      /// Theme is left null here, and Palette keeps the instance's clone of DefaultPalette from its
      /// field initializer.
      /// </summary>
      private static KioskAppearanceConfig BuildDefault(EKioskAppearanceMode appearanceMode)
      {
         KioskAppearanceConfig config = new KioskAppearanceConfig
         {
            General = KioskGeneralAppearanceConfig.CreateDefault(appearanceMode, false),
            Welcome = KioskWelcomeConfig.CreateDefault(appearanceMode),
            Loyalty = KioskLoyaltyConfig.CreateDefault(appearanceMode),
            LoyaltyOffers = KioskLoyaltyOffersConfig.CreateDefault(appearanceMode),
            Order = KioskOrderConfig.CreateDefault(appearanceMode),
            Cart = KioskCartConfig.CreateDefault(appearanceMode),
            ProductDescription = KioskProductDescriptionConfig.CreateDefault(appearanceMode),
            ProductModifier = KioskProductModifierConfig.CreateDefault(appearanceMode),
            ProductAdjective = KioskProductAdjectiveConfig.CreateDefault(appearanceMode),
            ProductSet = KioskProductSetConfig.CreateDefault(appearanceMode),
            OrderModeSelection = KioskOrderModeSelectionConfig.CreateDefault(appearanceMode),
            PaymentModeSelection = KioskPaymentModeSelectionConfig.CreateDefault(appearanceMode),
            Payment = KioskPaymentConfig.CreateDefault(appearanceMode),
            CancelConfirmation = KioskCancelConfirmationConfig.CreateDefault(appearanceMode),
            ItemUpSell = KioskItemUpSellConfig.CreateDefault(appearanceMode),
            ExternalUpSellProductPageName = KioskExternalUpSellProductPageNameConfig.CreateDefault(appearanceMode),
            CheckoutUpSell = KioskCheckoutUpSellConfig.CreateDefault(appearanceMode),
            UpSellGlobal = KioskUpSellGlobalConfig.CreateDefault(appearanceMode),
            OrderCompleted = KioskOrderCompletedConfig.CreateDefault(appearanceMode),
            Toast = KioskToastConfig.CreateDefault(appearanceMode),
            InactivityDialog = KioskInactivityDialogConfig.CreateDefault(appearanceMode),
            Confirmation = KioskConfirmationConfig.CreateDefault(appearanceMode),
            NumberInput = KioskNumberInputConfig.CreateDefault(appearanceMode),
            MessagePopup = KioskMessagePopupConfig.CreateDefault()
         };

         // These two calls assume the sections just assigned are non-null. Deserialization does
         // not repeat them.
         config.ProductSet.MigrateItemLayoutConfigs();
         config.ProductModifier.MigrateItemLayoutConfigs();
         // Locks are set before the palette pass. That pass is the last step, so every section has
         // been replaced by its mode default before it is recolored.
         config.LockValueTexts();
         // Passes the config's own palette back in. ApplyPalette stores a fresh clone of it and
         // hands it to General, which then feeds every other section.
         config.ApplyPalette(config.Palette);
         return config;
      }

      /// <summary>
      /// Applies a color palette to all configurable sections.
      /// </summary>
      public void ApplyPalette(ColorPalette colorPalette)
      {
         // A null argument throws on Clone before anything changes. Otherwise Palette holds a
         // clone, not the caller's object.
         Palette = colorPalette.Clone();
         // With no General section, Palette is updated but no section is recolored, because the
         // rest are fed from General.Palette.
         if (General == null)
         {
            return;
         }

         // General goes first because the other sections receive General.Palette, meaning whatever
         // General.ApplyPalette left there, rather than colorPalette directly.
         General.ApplyPalette(colorPalette);
         foreach (IKioskAppearanceSection section in EnumerateSections())
         {
            // The comparison is by reference. If General is also yielded as a section, this keeps
            // it from being recolored a second time.
            if (section != General)
            {
               section.ApplyPalette(General.Palette);
            }
         }
      }

      /// <summary>
      /// Applies one font family to all configurable label and text styles.
      /// </summary>
      public void ApplyFont(string fontFamily)
      {
         // fontFamily is passed through unchecked. ApplyTheme calls this only with a non-empty
         // family.
         foreach (IKioskAppearanceSection section in EnumerateSections())
         {
            section.ApplyFont(fontFamily);
         }
      }

      /// <summary>
      /// Applies a high-level theme to all configurable visual sections.
      /// </summary>
      public void ApplyTheme(KioskThemeConfig theme)
      {
         // The outgoing theme is captured before the setter replaces it, because the scaling below
         // is computed relative to it.
         KioskThemeConfig previousTheme = Theme;
         Theme = theme;
         // A null theme is recorded as no theme, and every color, font and size is left as it is.
         if (theme == null)
         {
            return;
         }
         // Palette and font come first. A theme without a palette or with an empty font family
         // leaves the current colors or fonts in place.
         if (theme.Palette != null)
         {
            ApplyPalette(theme.Palette);
         }
         if (!string.IsNullOrEmpty(theme.FontFamily))
         {
            ApplyFont(theme.FontFamily);
         }

         // The prior theme has already scaled pixel values, so the recursion
         // rescales by current/previous rather than applying the factor absolutely.
         double previousSizeFactor = previousTheme != null && previousTheme.SizeFactor > 0 ? previousTheme.SizeFactor : 1.0;
         // This is the total margin multiplier the previous theme applied: its size factor times
         // its margin scale. Example: SizeFactor 1.2 with MarginScale 1.5 gives 1.8. With no
         // previous theme it is 1.0.
         double previousMarginScale = previousTheme != null && previousTheme.MarginScale > 0 ? previousSizeFactor * previousTheme.MarginScale : previousSizeFactor;
         // Example: previous SizeFactor 1.2 and new SizeFactor 1.5 give 1.25, so values already
         // scaled by 1.2 end up at 1.5 overall. The new SizeFactor is not range-checked, so 0
         // yields a factor of 0.
         double sizeFactor = theme.SizeFactor / previousSizeFactor;
         // Continuing the example: a new MarginScale of 0 counts as 1.0, giving 1.5 × 1.0 / 1.8 ≈
         // 0.833, so margins fall from 1.8 to 1.5 times their base.
         double marginFactor = theme.SizeFactor * (theme.MarginScale > 0 ? theme.MarginScale : 1.0) / previousMarginScale;
         // Compares by reference, so distinct objects that override Equals to be equal are still
         // scaled separately. An instance reachable twice is scaled once, and cycles end the walk.
         System.Collections.Generic.HashSet<object> visited = new System.Collections.Generic.HashSet<object>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
         // One visited set covers all sections, so an object shared by two sections is rescaled
         // only once per call.
         foreach (IKioskAppearanceSection section in EnumerateSections())
         {
            ApplyThemeRecursive(section, theme, previousTheme, sizeFactor, marginFactor, visited);
         }
         // Only a positive column count is copied, and only when General exists.
         if (theme.ProductColumns > 0 && General != null)
         {
            General.ProductColumns = theme.ProductColumns;
         }
         // This runs after scaling, so a theme that shrinks overlays cannot push their borders
         // below the minimums.
         SanitizeOverlayBorders();
      }

      /// <summary>
      /// Enforces minimum sizes on overlay borders after theme scaling:
      /// undersized widths, heights and percentages are reset to defaults
      /// and undersized explicit overrides are cleared.
      /// </summary>
      public void SanitizeOverlayBorders()
      {
         // Large overlays take a 300×300 minimum, an 860×1000 default, and minimum percentages of
         // 30 for width and 25 for height.
         SanitizeModalBorder(General != null ? General.Border : null, 300, 300, 860, 1000, 30, 25);
         SanitizeModalBorder(Cart != null ? Cart.Border : null, 300, 300, 860, 1000, 30, 25);
         SanitizeModalBorder(LoyaltyOffers != null ? LoyaltyOffers.Border : null, 300, 300, 860, 1000, 30, 25);
         SanitizeModalBorder(ProductSet != null ? ProductSet.Border : null, 300, 300, 860, 1000, 30, 25);
         SanitizeModalBorder(ProductModifier != null ? ProductModifier.Border : null, 300, 300, 860, 1000, 30, 25);
         SanitizeModalBorder(ProductAdjective != null ? ProductAdjective.Border : null, 300, 300, 860, 1000, 30, 25);
         SanitizeModalBorder(ProductDescription != null ? ProductDescription.Border : null, 300, 300, 860, 1000, 30, 25);
         // The Confirmation sub-dialogs, like the dialogs below, take a 300×200 minimum, a 500×300
         // default, and minimum percentages of 25 and 15.
         if (Confirmation != null)
         {
            SanitizeModalBorder(Confirmation.CancelOrder != null ? Confirmation.CancelOrder.Border : null, 300, 200, 500, 300, 25, 15);
            SanitizeModalBorder(Confirmation.CancelInput != null ? Confirmation.CancelInput.Border : null, 300, 200, 500, 300, 25, 15);
            SanitizeModalBorder(Confirmation.Print != null ? Confirmation.Print.Border : null, 300, 200, 500, 300, 25, 15);
            SanitizeModalBorder(Confirmation.PaymentError != null ? Confirmation.PaymentError.Border : null, 300, 200, 500, 300, 25, 15);
            SanitizeModalBorder(Confirmation.Info != null ? Confirmation.Info.Border : null, 300, 200, 500, 300, 25, 15);
         }
         SanitizeModalBorder(CancelConfirmation != null ? CancelConfirmation.Border : null, 300, 200, 500, 300, 25, 15);
         SanitizeModalBorder(InactivityDialog != null ? InactivityDialog.Border : null, 300, 200, 500, 300, 25, 15);
         SanitizeModalBorder(MessagePopup != null ? MessagePopup.Border : null, 300, 200, 500, 300, 25, 15);
         // The number pad uses its own limits: a 300×300 minimum, a 500×600 default, and 25
         // percent in both directions.
         SanitizeModalBorder(NumberInput != null ? NumberInput.Border : null, 300, 300, 500, 600, 25, 25);
      }

      /// <summary>
      /// Width and height are handled by the same three steps. Worked example with minWidth 300 and
      /// default 860: OverrideWidth 280, Width 250 and no percent. The override is cleared, then
      /// Width is reset to 860. Width null with WidthPercent 20 against a minimum of 30: the
      /// percent is cleared and Width falls back to 860. A null border is ignored.
      /// </summary>
      private static void SanitizeModalBorder(UIBorderConfig border, int minWidth, int minHeight, int defaultWidth, int defaultHeight, int minWidthPct, int minHeightPct)
      {
         if (border == null)
         {
            return;
         }
         // An undersized explicit override is simply dropped, not reset to a default.
         if (border.OverrideWidth.HasValue && border.OverrideWidth.Value < minWidth)
         {
            border.OverrideWidth = null;
         }
         // With neither a pixel nor a percent size, the dialog receives the default pixel width.
         if (!border.Width.HasValue && !border.WidthPercent.HasValue)
         {
            border.Width = defaultWidth;
         }
         else if (border.Width.HasValue && border.Width.Value < minWidth)
         {
            border.OverrideWidth = null;
            border.Width = defaultWidth;
         }
         // At this point Width is null only when a percent was set. Clearing an undersized percent
         // therefore falls back to the default width instead of leaving no size at all.
         if (border.WidthPercent.HasValue && border.WidthPercent.Value < minWidthPct)
         {
            border.WidthPercent = null;
            if (!border.Width.HasValue || border.Width.Value < minWidth)
            {
               border.Width = defaultWidth;
            }
         }
         // Height follows the same rules as width, using minHeight, defaultHeight and
         // minHeightPct.
         if (border.OverrideHeight.HasValue && border.OverrideHeight.Value < minHeight)
         {
            border.OverrideHeight = null;
         }
         if (!border.Height.HasValue && !border.HeightPercent.HasValue)
         {
            border.Height = defaultHeight;
         }
         else if (border.Height.HasValue && border.Height.Value < minHeight)
         {
            border.OverrideHeight = null;
            border.Height = defaultHeight;
         }
         if (border.HeightPercent.HasValue && border.HeightPercent.Value < minHeightPct)
         {
            border.HeightPercent = null;
            if (!border.Height.HasValue || border.Height.Value < minHeight)
            {
               border.Height = defaultHeight;
            }
         }
      }

      /// <summary>
      /// Walks the public instance properties of obj. UI images, buttons, texts, borders and image
      /// buttons are treated as leaves and themed in place. Other reference types from this
      /// assembly are recursed into. The first matching type check wins, and each object is handled
      /// at most once per ApplyTheme call.
      /// </summary>
      private static void ApplyThemeRecursive(object obj, KioskThemeConfig theme, KioskThemeConfig previousTheme, double sizeFactor, double marginFactor, System.Collections.Generic.HashSet<object> visited)
      {
         if (obj == null || !visited.Add(obj))
         {
            return;
         }
         System.Type type = obj.GetType();
         // Only public instance properties are read, so fields and non-public members are never
         // visited. Reading a property runs its getter.
         foreach (System.Reflection.PropertyInfo prop in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
         {
            // Indexers are skipped because GetValue without index arguments would throw for them.
            if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
            {
               continue;
            }
            object value = prop.GetValue(obj);
            if (value == null)
            {
               continue;
            }
            if (value is UIImageConfig image)
            {
               if (visited.Add(image))
               {
                  image.ApplyTheme(sizeFactor);
               }
               continue;
            }
            if (value is UIButtonConfig button)
            {
               if (!visited.Add(button))
               {
                  continue;
               }
               // The property name and the button itself decide between the card corner radius and
               // the button corner radius. The matching previous-theme radius is passed along with
               // the new one.
               bool isCard = IsCardOrTileButton(prop.Name, button);
               string corner = isCard ? theme.CardCornerRadius : theme.ButtonCornerRadius;
               string previousCorner = isCard ? previousTheme?.CardCornerRadius : previousTheme?.ButtonCornerRadius;
               button.ApplyTheme(sizeFactor, marginFactor, corner, previousCorner);
               continue;
            }
            if (value is UITextConfig text)
            {
               if (visited.Add(text))
               {
                  text.ApplyTheme(sizeFactor, marginFactor);
               }
               continue;
            }
            if (value is UIBorderConfig border)
            {
               if (visited.Add(border))
               {
                  // Borders take the panel corner radius rather than a button radius.
                  border.ApplyTheme(sizeFactor, marginFactor, theme.PanelCornerRadius, previousTheme?.PanelCornerRadius);
               }
               continue;
            }
            if (value is UIImageButtonConfig imageButton)
            {
               if (visited.Add(imageButton))
               {
                  imageButton.ApplyTheme(sizeFactor);
               }
               continue;
            }
            System.Type valueType = value.GetType();
            // Only classes from this assembly are descended into. Strings, structs, and collection
            // types from the base library are not, so config objects held inside such collections
            // are never reached. Theme and palette objects are excluded so that their own values
            // are not rescaled.
            if (valueType.IsClass && valueType != typeof(string) && valueType.Assembly == typeof(KioskAppearanceConfig).Assembly && !(value is KioskThemeConfig) && !(value is ColorPalette))
            {
               ApplyThemeRecursive(value, theme, previousTheme, sizeFactor, marginFactor, visited);
            }
         }
      }

      /// <summary>
      /// A property name counts as a card or tile when it is one of the listed names or contains
      /// ProductItem or ProductPage, compared without regard to case. The two contains-tests
      /// already cover the ProductItemButton and ProductPageButton equality checks.
      /// </summary>
      private static bool IsCardOrTileButton(string propName, UIButtonConfig button)
      {
         if (string.Equals(propName, "ProductItemButton", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(propName, "ProductPageButton", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(propName, "EatInButton", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(propName, "TakeAwayButton", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(propName, "KioskPaymentButton", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(propName, "PosPaymentButton", System.StringComparison.OrdinalIgnoreCase)
            || propName.IndexOf("ProductItem", System.StringComparison.OrdinalIgnoreCase) >= 0
            || propName.IndexOf("ProductPage", System.StringComparison.OrdinalIgnoreCase) >= 0)
         {
            return true;
         }
         // When the name does not match, the button's ConfigName is searched for the listed French
         // label fragments. Both accented and unaccented spellings of the category word are
         // tested. A null or empty ConfigName falls through to false.
         if (button != null && !string.IsNullOrEmpty(button.ConfigName))
         {
            string config = button.ConfigName;
            if (config.IndexOf("manger sur place", System.StringComparison.OrdinalIgnoreCase) >= 0
               || config.IndexOf("emporter", System.StringComparison.OrdinalIgnoreCase) >= 0
               || config.IndexOf("produit", System.StringComparison.OrdinalIgnoreCase) >= 0
               || config.IndexOf("catégorie", System.StringComparison.OrdinalIgnoreCase) >= 0
               || config.IndexOf("categorie", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Reflects over the runtime type's public readable, non-indexed properties and yields each
      /// value that implements IKioskAppearanceSection. Null values fail the `is` test and are
      /// skipped. The sequence is lazy, so values are read while the caller iterates. GetProperties
      /// does not guarantee an order, so callers should not depend on which section is handled
      /// first.
      /// </summary>
      private System.Collections.Generic.IEnumerable<IKioskAppearanceSection> EnumerateSections()
      {
         foreach (System.Reflection.PropertyInfo prop in GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
         {
            if (!prop.CanRead || prop.GetIndexParameters().Length > 0)
            {
               continue;
            }
            if (prop.GetValue(this) is IKioskAppearanceSection section)
            {
               yield return section;
            }
         }
      }
   }
}
