/*
 * Holds the serializable appearance settings for the point-of-sale order screen. These cover the
 * menu panels, product area, product, info and page buttons, unavailable-product visuals, cart
 * panel, badges, pay button, price text, spacing, column count, animation flag and keyboard style.
 * Every sub-config field starts from a private static factory at Layout1 size. CreateDefault
 * rebuilds them all for a chosen appearance mode, and each factory multiplies its pixel sizes by
 * GetScaleFactor before truncating to int. ApplyPalette hands one palette to every non-null
 * sub-config, and each setter stores and calls NotifyPropertyChanged only when the new value
 * differs from the stored one.
 */
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Pad;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Pos;

[DataContract]
public class PosOrderConfig : PosConfigBase
{
    /// <summary>
    /// Each initializer calls its factory with the Layout1 default, so a plain constructor call
    /// already yields full-size sub-configs. On the CreateDefault path these objects are built and
    /// then replaced, so every factory runs twice.
    /// </summary>
    private Brimera.Objects.UIConfig.UIBorderConfig _SideMenuPanel = CreateDefaultSideMenuPanel();
    private Brimera.Objects.UIConfig.UIBorderConfig _TopMenuPanel = CreateDefaultTopMenuPanel();
    private Brimera.Objects.UIConfig.UIBorderConfig _CenterPanel = CreateDefaultCenterPanel();
    private Brimera.Objects.UIConfig.UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton();
    private Brimera.Objects.UIConfig.UIButtonConfig _ProductInfoButton = CreateDefaultProductInfoButton();
    private Brimera.Objects.UIConfig.UIButtonConfig _ProductPageButton = CreateDefaultProductPageButton();
    private Brimera.Objects.UIConfig.UIButtonConfig _UnavailableProductItem = CreateDefaultUnavailableProductItem();
    /// <summary>
    /// EmptyCart, UnavailableProductText, UnavailableMessage and PriceText hold text configs, while
    /// the badge, pay and product entries hold button configs that nest text, border and image
    /// parts.
    /// </summary>
    private Brimera.Objects.UIConfig.UITextConfig _EmptyCart = CreateDefaultEmptyCart();
    private Brimera.Objects.UIConfig.UIButtonConfig _TotalBadge = CreateDefaultTotalBadge();
    private Brimera.Objects.UIConfig.UIButtonConfig _QuantityBadge = CreateDefaultQuantityBadge();
    private Brimera.Objects.UIConfig.UITextConfig _UnavailableProductText = CreateDefaultUnavailableProductText();
    private Brimera.Objects.UIConfig.UITextConfig _UnavailableMessage = CreateDefaultUnavailableMessage();
    private Brimera.Objects.UIConfig.UITextConfig _PriceText = CreateDefaultPriceText();
    private Brimera.Objects.UIConfig.UIBorderConfig _CartPanel = CreateDefaultCartPanel();
    private Brimera.Objects.UIConfig.UIButtonConfig _PayButton = CreateDefaultPayButton();
    /// <summary>
    /// The flying animation starts enabled, and CreateDefault does not assign it, so defaults built
    /// either way keep true.
    /// </summary>
    private bool _IsFlyingAnimationEnabled = true;
    /// <summary>
    /// Starts at 10, the same value CreateDefault assigns, so that assignment finds no change and
    /// raises no notification.
    /// </summary>
    private int _ItemSpacing = 10;
    /// <summary>
    /// Null is the starting value, and CreateDefault also sets it explicitly to null.
    /// </summary>
    private int? _ProductColumns;
    /// <summary>
    /// Stays null unless assigned; EffectiveProductKeyboardStyle reads null as Pos.
    /// </summary>
    private EPadKeyboardStyle? _ProductKeyboardStyle;

    /// <summary>
    /// The section is fixed for every instance of this class, whatever its settings.
    /// </summary>
    public override EPosSection PosSection => EPosSection.GeneralAppearance;

    /// <summary>
    /// With no argument this uses Layout1, which gives the same sizes as the field initializers;
    /// Layout2 and Layout3 shrink every scaled size.
    /// </summary>
    public static PosOrderConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
        // The object initializer runs after the field initializers, so each setter below compares
        // a fresh factory result with the Layout1 object already stored. IsFlyingAnimationEnabled
        // and ProductKeyboardStyle are not listed, so they keep true and null.
        return new PosOrderConfig
        {
            ProductColumns = null,
            SideMenuPanel = CreateDefaultSideMenuPanel(appearanceMode),
            TopMenuPanel = CreateDefaultTopMenuPanel(appearanceMode),
            CenterPanel = CreateDefaultCenterPanel(appearanceMode),
            CartPanel = CreateDefaultCartPanel(appearanceMode),
            PayButton = CreateDefaultPayButton(appearanceMode),
            ProductItemButton = CreateDefaultProductItemButton(appearanceMode),
            ProductInfoButton = CreateDefaultProductInfoButton(appearanceMode),
            ProductPageButton = CreateDefaultProductPageButton(appearanceMode),
            UnavailableProductItem = CreateDefaultUnavailableProductItem(appearanceMode),
            EmptyCart = CreateDefaultEmptyCart(appearanceMode),
            TotalBadge = CreateDefaultTotalBadge(appearanceMode),
            QuantityBadge = CreateDefaultQuantityBadge(appearanceMode),
            UnavailableProductText = CreateDefaultUnavailableProductText(appearanceMode),
            UnavailableMessage = CreateDefaultUnavailableMessage(appearanceMode),
            PriceText = CreateDefaultPriceText(appearanceMode),
            ItemSpacing = 10
        };
    }

    // ✅ FACTEUR DE SCALE
    private static double GetScaleFactor(EKioskAppearanceMode mode) =>
        mode switch
        {
            EKioskAppearanceMode.Layout3 => 0.6,
            EKioskAppearanceMode.Layout2 => 0.8,
            _ => 1.0
        };

    /// <summary>
    /// Null-conditional calls skip any sub-config property that was set to null, instead of
    /// throwing. What each color becomes is left to the sub-config's own ApplyPalette. Spacing,
    /// columns, animation flag and keyboard style are not touched.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        // The calls go through panels, product buttons, unavailable-product visuals, pay button,
        // empty cart, badges and price text; each of the fifteen sub-config properties appears
        // exactly once.
        SideMenuPanel?.ApplyPalette(palette);
        TopMenuPanel?.ApplyPalette(palette);
        CenterPanel?.ApplyPalette(palette);
        CartPanel?.ApplyPalette(palette);

        ProductPageButton?.ApplyPalette(palette);
        ProductItemButton?.ApplyPalette(palette);
        ProductInfoButton?.ApplyPalette(palette);

        UnavailableProductItem?.ApplyPalette(palette);
        UnavailableProductText?.ApplyPalette(palette);
        UnavailableMessage?.ApplyPalette(palette);

        PayButton?.ApplyPalette(palette);

        EmptyCart?.ApplyPalette(palette);

        TotalBadge?.ApplyPalette(palette);
        QuantityBadge?.ApplyPalette(palette);

        PriceText?.ApplyPalette(palette);
    }

    // ✅ PANIER - Scale
    private static UIBorderConfig CreateDefaultCartPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Layout2 gives 0.8, Layout3 gives 0.6, and Layout1 or any other mode falls back to 1.0.
        // For Layout3 the width becomes (int)(620 * 0.6) = 372.
        var scale = GetScaleFactor(mode);

        // Only the width is sized. The capacity flags let an editor change width, but not height,
        // along with colors, border width, corner radius and margin.
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Panneau panier (caisse)",
            Capacity = UIBorderCapacity.CanEditBorderWidth
                       | UIBorderCapacity.CanEditBackColor
                       | UIBorderCapacity.CanEditWidth
                       | UIBorderCapacity.CanEditCornerRadius
                       | UIBorderCapacity.CanEditBorderColor
                       | UIBorderCapacity.CanEditMargin,
            Width = (int)(620 * scale),
            CornerRadius = "0",
            Margin = "0",
            BorderWidth = 0,
            BackColor = ColorPalette.DefaultPalette.Surface,
            BorderColor = ColorPalette.DefaultPalette.Surface
        };
    }

    // ✅ PAYER - Scale
    private static UIButtonConfig CreateDefaultPayButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // The int cast truncates rather than rounds. In Layout3 the font is 27 * 0.6 = 16.2,
        // stored as 16, and in Layout2 it is 27 * 0.8 = 21.6, stored as 21.
        var scale = GetScaleFactor(mode);

        // The text uses OnPrimary over a border whose background and border color are both Primary
        // from DefaultPalette, with zero border width; the button's own capacity is TextOnly.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Primary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton payer",
                TextFR = "PAYER",
                TextEN = "PAY",
                TextES = "PAGAR",
                TextDE = "BEZAHLEN",
                FontSize = (int)(27 * scale),
                FontAttributes = EUIFontAttributes.Bold,
                ForeColor = ColorPalette.DefaultPalette.OnPrimary,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                Capacity = UITextCapacity.Default_NormalWithoutSize
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton payer",
                Height = (int)(56 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BackColor = ColorPalette.DefaultPalette.Primary,
                BorderColor = ColorPalette.DefaultPalette.Primary,
                BorderWidth = 0,
                Margin = "12,8"
            },
            Image = new UIImageConfig
            {
                ImageKey = KioskImageKey.OrderMainShowCartButton
            }
        };
    }

    // ✅ MENU LATÉRAL - Scale
    private static UIBorderConfig CreateDefaultSideMenuPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // The width scales from 220, giving 176 in Layout2 and 132 in Layout3.
        var scale = GetScaleFactor(mode);

        // This panel is sized by width and its capacity allows width edits. The top panel below is
        // sized by height and allows height edits instead.
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Panneau menu latéral (mode vertical)",
            Capacity = UIBorderCapacity.CanEditBorderWidth
                       | UIBorderCapacity.CanEditBackColor
                       | UIBorderCapacity.CanEditWidth
                       | UIBorderCapacity.CanEditCornerRadius
                       | UIBorderCapacity.CanEditBorderColor
                       | UIBorderCapacity.CanEditMargin,
            Width = (int)(220 * scale),
            CornerRadius = "10",
            Margin = "10",
            BorderWidth = 0,
            BackColor = ColorPalette.DefaultPalette.Surface,
            BorderColor = ColorPalette.DefaultPalette.Surface
        };
    }

    // ✅ MENU HAUT - Scale
    private static UIBorderConfig CreateDefaultTopMenuPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // The height scales from 180, giving 144 in Layout2 and 108 in Layout3.
        var scale = GetScaleFactor(mode);

        // Mirrors the side panel except that Height and CanEditHeight replace Width and
        // CanEditWidth.
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Panneau menu du haut (mode horizontal)",
            Capacity = UIBorderCapacity.CanEditBorderWidth
                       | UIBorderCapacity.CanEditBackColor
                       | UIBorderCapacity.CanEditHeight
                       | UIBorderCapacity.CanEditCornerRadius
                       | UIBorderCapacity.CanEditBorderColor
                       | UIBorderCapacity.CanEditMargin,
            Height = (int)(180 * scale),
            CornerRadius = "10",
            Margin = "10",
            BorderWidth = 0,
            BackColor = ColorPalette.DefaultPalette.Surface,
            BorderColor = ColorPalette.DefaultPalette.Surface
        };
    }

    // ✅ CENTRE (PAS SCALÉ)
    private static UIBorderConfig CreateDefaultCenterPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // No scale factor is read and no width or height is given here, so every layout gets the
        // same center panel; its capacity is Default_Min.
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Couleur de fond zone produits",
            Capacity = UIBorderCapacity.Default_Min,
            BackColor = ColorPalette.DefaultPalette.Surface,
            CornerRadius = "10",
            Margin = "10",
            BorderWidth = 0,
            BorderColor = ColorPalette.DefaultPalette.Surface
        };
    }

    // ✅ PRODUIT INDISPONIBLE - Scale
    private static UIButtonConfig CreateDefaultUnavailableProductItem(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Only the text font scales: 16 becomes 12 in Layout2 (12.8 truncated) and 9 in Layout3
        // (9.6 truncated).
        var scale = GetScaleFactor(mode);

        // The text foreground, border background and border color are fixed color strings rather
        // than DefaultPalette entries. The border's own capacity limits edits to background and
        // corner radius.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Warning,
            Capacity = UIButtonCapacity.CanEditBorder,

            Image = new UIImageConfig
            {
                ImageKey = KioskImageKey.OrderMainProductItemButton,
                ConfigName = "Image du produit indisponible"
            },
            Text = new UITextConfig
            {
                ConfigName = "Texte produit indisponible",
                FontSize = (int)(16 * scale),
                Margin = "10,0",
                ForeColor = "#888888",
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Apparence produit indisponible",
                CornerRadius = "10",
                Margin = "4",
                BackColor = "#AA000000",
                BorderColor = "Transparent",
                BorderWidth = 0,
                Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditCornerRadius
            }
        };
    }

    // ✅ ITEM D'UN PRODUIT - Scale
    private static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // The border, image and font all scale. Layout3 gives a border 156 wide and 180 tall, a
        // 120 by 120 image, and font 14 (14.4 truncated).
        var scale = GetScaleFactor(mode);

        // The text sets TextFR through TextDE and also a separate Text value, with top vertical
        // alignment and the ReadOnlyWithoutSize_TextTranslatedOnCaisse capacity. The border's
        // capacity is Default_All_Without_Margin.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Secondary,
            ConfigName = "Forme du bouton produit",
            Capacity = UIButtonCapacity.CanEditText
                       | UIButtonCapacity.CanEditBorder
                       | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                TextFR = "Libellé produit",
                TextEN = "Product label",
                TextES = "Artículo de producto",
                TextDE = "Produktartikel",
                ConfigName = "Texte du bouton item produit",
                FontSize = (int)(24 * scale),
                ForeColor = ColorPalette.DefaultPalette.OnSecondary,
                VerticalTextAlignment = EVerticalAlignment.Top,
                FontAttributes = EUIFontAttributes.None,
                Text = "Lillellé produit",
                Capacity = UITextCapacity.ReadOnlyWithoutSize_TextTranslatedOnCaisse
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton item produit",
                CornerRadius = "10",
                Margin = "4",
                Height = (int)(300 * scale),
                Width = (int)(260 * scale),
                BorderWidth = 0,
                Capacity = UIBorderCapacity.Default_All_Without_Margin,
                BackColor = ColorPalette.DefaultPalette.Secondary
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton item produit",
                ImageKey = KioskImageKey.OrderMainProductItemButton,
                Height = (int)(200 * scale),
                Width = (int)(200 * scale),
                BackColor = "Transparent",
                StretchMode = EStretchMode.Uniform,
                Capacity = UIImageCapacity.Default_Aspect
            }
        };
    }

    // ✅ BOUTON INFO PRODUIT - Scale
    private static UIButtonConfig CreateDefaultProductInfoButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // The border and image share one square size: 60 at Layout1, 48 at Layout2 and 36 at
        // Layout3. Font 24 drops to 19 and 14 (19.2 and 14.4 truncated).
        var scale = GetScaleFactor(mode);

        // Only the border's BorderColor and the text's ForeColor come from DefaultPalette. Neither
        // the border nor the text sets a Capacity here, while the button itself is TextOnly.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Background,
            ConfigName = "Forme du bouton info produit",
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                TextFR = "Info produit",
                TextEN = "Product info",
                TextES = "Información del producto",
                TextDE = "Produktinfo",
                ConfigName = "Texte du bouton info produit",
                FontSize = (int)(24 * scale),
                ForeColor = ColorPalette.DefaultPalette.OnBackground,
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton info produit",
                CornerRadius = "10",
                BorderColor = ColorPalette.DefaultPalette.Background,
                Margin = "4",
                Height = (int)(60 * scale),
                Width = (int)(60 * scale)
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton info produit",
                ImageKey = KioskImageKey.OrderMainProductInfoButton,
                Height = (int)(60 * scale),
                Width = (int)(60 * scale),
                StretchMode = EStretchMode.Uniform
            }
        };
    }

    // ✅ BOUTON PAGE PRODUIT - Scale
    private static UIButtonConfig CreateDefaultProductPageButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // At Layout1 the border is 180 wide by 160 tall with a 100 by 100 image. Layout2 gives 144
        // by 128 with an 80 by 80 image.
        var scale = GetScaleFactor(mode);

        // The border has width 2 and corner radius 20, larger than the 10 used by the product item
        // button. The text's role is set to None, and no ForeColor is assigned in this factory.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Forme du bouton page produit",
            Capacity = UIButtonCapacity.CanEditText
                       | UIButtonCapacity.CanEditBorder
                       | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                Role = UITextRole.None,
                TextFR = "Page produit",
                TextEN = "Product page",
                TextES = "Página de producto",
                TextDE = "Produktseite",
                ConfigName = "Texte du bouton page produit",
                FontSize = (int)(24 * scale),
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                Capacity = UITextCapacity.ReadOnlyWithoutSize_TextTranslatedOnCaisse
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton page produit",
                CornerRadius = "20",
                Margin = "4",
                Height = (int)(160 * scale),
                Width = (int)(180 * scale),
                BorderWidth = 2
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton page produit",
                ImageKey = KioskImageKey.OrderMainProductPageButton,
                Height = (int)(100 * scale),
                Width = (int)(100 * scale),
                BackColor = "Transparent",
                StretchMode = EStretchMode.Uniform,
                Capacity = UIImageCapacity.Default_Aspect
            }
        };
    }

    // ✅ PANIER VIDE - Scale
    private static UITextConfig CreateDefaultEmptyCart(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Font and height scale together: 24 and 60 become 19 and 48 in Layout2, and 14 and 36 in
        // Layout3.
        var scale = GetScaleFactor(mode);

        // Only vertical alignment is set. Horizontal alignment, colors and capacity keep whatever
        // UITextConfig starts with.
        return new UITextConfig
        {
            ConfigName = "Texte du panier vide",
            TextFR = "Panier vide",
            TextEN = "Empty cart",
            TextES = "Carrito vacío",
            TextDE = "Leerer Warenkorb",
            FontSize = (int)(24 * scale),
            Height = (int)(60 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            VerticalTextAlignment = EVerticalAlignment.Center
        };
    }

    // ✅ TOTAL BADGE - Scale
    private static UIButtonConfig CreateDefaultTotalBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // The badge border is 102 by 38 at Layout1. In Layout3 that becomes 61 by 22 with font 12,
        // each value truncated from 61.2, 22.8 and 12.
        var scale = GetScaleFactor(mode);

        // All four language texts start as empty strings, and the text capacity lets editors
        // change text, font size, color, size and margin. The role is set on both the button
        // (SurfaceTransparent) and the text (Surface), with a transparent text background.
        return new UIButtonConfig
        {
            ConfigName = "Badge total",
            Role = UIButtonRole.SurfaceTransparent,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Couleur du texte du badge total",
                TextFR = "",
                TextEN = "",
                TextES = "",
                TextDE = "",
                FontSize = (int)(20 * scale),
                FontAttributes = EUIFontAttributes.Bold,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                ForeColor = ColorPalette.DefaultPalette.OnSurface,
                BackColor = "Transparent",
                Role = UITextRole.Surface,
                Capacity = UITextCapacity.CanEditFontSize
                           | UITextCapacity.CanEditForeColor
                           | UITextCapacity.CanEditHeight
                           | UITextCapacity.CanEditWidth
                           | UITextCapacity.CanEditText
                           | UITextCapacity.CanEditMargin,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Fond du badge total",
                CornerRadius = "14",
                Height = (int)(38 * scale),
                Width = (int)(102 * scale),
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    // ✅ QUANTITY BADGE - Scale
    private static UIButtonConfig CreateDefaultQuantityBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Same height and font as the total badge but narrower. The width is 42, becoming 33 in
        // Layout2 (33.6) and 25 in Layout3 (25.2).
        var scale = GetScaleFactor(mode);

        // No language texts or colors are set here, only size, alignment, bold weight and a
        // transparent text background. The Warning role sits on the button.
        return new UIButtonConfig
        {
            ConfigName = "Badge quantité (x{qty})",
            Role = UIButtonRole.Warning,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Couleur du texte du badge",
                FontSize = (int)(20 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
                BackColor = "Transparent",
                Capacity = UITextCapacity.CanEditFontSize
                           | UITextCapacity.CanEditForeColor
                           | UITextCapacity.CanEditHeight
                           | UITextCapacity.CanEditWidth
                           | UITextCapacity.CanEditText
                           | UITextCapacity.CanEditMargin,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Fond du badge quantité",
                CornerRadius = "14",
                Height = (int)(38 * scale),
                Width = (int)(42 * scale),
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    // ✅ UNAVAILABLE PRODUCT TEXT - Scale
    private static UITextConfig CreateDefaultUnavailableProductText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // At 36 this is the largest default font in the class. It shrinks to 28 in Layout2 (28.8
        // truncated) and 21 in Layout3 (21.6 truncated).
        var scale = GetScaleFactor(mode);

        // The white foreground is a fixed string rather than a palette entry, and no capacity is
        // set.
        return new UITextConfig
        {
            ConfigName = "Texte sur produit indisponible",
            TextFR = "INDISPONIBLE",
            TextEN = "UNAVAILABLE",
            TextES = "NO DISPONIBLE",
            TextDE = "NICHT VERFÜGBAR",
            FontSize = (int)(36 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = "#FFFFFF"
        };
    }

    // ✅ UNAVAILABLE MESSAGE - Scale
    private static UITextConfig CreateDefaultUnavailableMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Font 20 becomes 16 in Layout2 and 12 in Layout3; only the foreground comes from
        // DefaultPalette.
        var scale = GetScaleFactor(mode);

        return new UITextConfig
        {
            ConfigName = "Message toast produit indisponible",
            TextFR = "Produit indisponible",
            TextEN = "Product unavailable",
            TextES = "Producto no disponible",
            TextDE = "Produkt nicht verfügbar",
            FontSize = (int)(20 * scale),
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = ColorPalette.DefaultPalette.OnSurface
        };
    }

    // ✅ PRICE TEXT - Scale
    private static UITextConfig CreateDefaultPriceText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Font 24 and height 30 scale together, giving 14 (14.4 truncated) and 18 in Layout3.
        var scale = GetScaleFactor(mode);

        // Pairs the Secondary role with an OnSecondary foreground, as the product item text does,
        // and uses a read-only capacity without size editing.
        return new UITextConfig
        {
            ConfigName = "Texte du prix du produit",
            Role = UITextRole.Secondary,
            FontSize = (int)(24 * scale),
            Height = (int)(30 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = ColorPalette.DefaultPalette.OnSecondary,
            Capacity = UITextCapacity.ReadOnlyWithoutSize
        };
    }

    // --- Propriétés
    [DataMember]
    public UIBorderConfig SideMenuPanel
    {
        // The getter returns the stored object itself. A caller who edits its members changes this
        // config directly, and this class raises no notification for such edits.
        get => _SideMenuPanel;
        set
        {
            // Assigning the value already stored returns early with no notification. Null is
            // accepted, and ApplyPalette then skips this panel.
            if (_SideMenuPanel == value) return;
            _SideMenuPanel = value;
            // nameof keeps the notified name tied to the property if it is renamed.
            NotifyPropertyChanged(nameof(SideMenuPanel));
        }
    }

    [DataMember]
    public UIBorderConfig TopMenuPanel
    {
        get => _TopMenuPanel;
        set
        {
            if (_TopMenuPanel == value) return;
            _TopMenuPanel = value;
            NotifyPropertyChanged(nameof(TopMenuPanel));
        }
    }

    [DataMember]
    public UIBorderConfig CenterPanel
    {
        get => _CenterPanel;
        set
        {
            // The center panel follows the same early-return pattern; its factory ignores the
            // layout, so replacing it is the only way to change its size.
            if (_CenterPanel == value) return;
            _CenterPanel = value;
            NotifyPropertyChanged(nameof(CenterPanel));
        }
    }

    [DataMember]
    public int? ProductColumns
    {
        get => _ProductColumns;
        set
        {
            // The int? comparison is lifted: null equals null, and null differs from any number. A
            // change between null and a count therefore always stores and notifies.
            if (_ProductColumns == value) return;
            _ProductColumns = value;
            NotifyPropertyChanged(nameof(ProductColumns));
        }
    }

    [DataMember]
    public UIButtonConfig ProductItemButton
    {
        get => _ProductItemButton;
        set
        {
            // Every reference-typed setter in this class uses this same check, assign, notify
            // order. Notifying before assigning would let listeners read the old object.
            if (_ProductItemButton == value) return;
            _ProductItemButton = value;
            NotifyPropertyChanged(nameof(ProductItemButton));
        }
    }

    [DataMember]
    public UIButtonConfig ProductInfoButton
    {
        get => _ProductInfoButton;
        set
        {
            if (_ProductInfoButton == value) return;
            _ProductInfoButton = value;
            NotifyPropertyChanged(nameof(ProductInfoButton));
        }
    }

    [DataMember]
    public UIButtonConfig ProductPageButton
    {
        get => _ProductPageButton;
        set
        {
            if (_ProductPageButton == value) return;
            _ProductPageButton = value;
            NotifyPropertyChanged(nameof(ProductPageButton));
        }
    }

    [DataMember]
    public UIButtonConfig UnavailableProductItem
    {
        get => _UnavailableProductItem;
        set
        {
            // The unavailable product item, text and message are separate properties. Replacing
            // one leaves the other two as they were.
            if (_UnavailableProductItem == value) return;
            _UnavailableProductItem = value;
            NotifyPropertyChanged(nameof(UnavailableProductItem));
        }
    }

    [DataMember]
    public UITextConfig EmptyCart
    {
        get => _EmptyCart;
        set
        {
            if (_EmptyCart == value) return;
            _EmptyCart = value;
            NotifyPropertyChanged(nameof(EmptyCart));
        }
    }

    [DataMember]
    public UIButtonConfig TotalBadge
    {
        get => _TotalBadge;
        set
        {
            // Replacing the whole badge object is what notifies; changing its inner Text or Border
            // members does not pass through this setter.
            if (_TotalBadge == value) return;
            _TotalBadge = value;
            NotifyPropertyChanged(nameof(TotalBadge));
        }
    }

    [DataMember]
    public UIButtonConfig QuantityBadge
    {
        get => _QuantityBadge;
        set
        {
            // Same pattern as TotalBadge; the two badges are independent objects, even though
            // their factories share height and font.
            if (_QuantityBadge == value) return;
            _QuantityBadge = value;
            NotifyPropertyChanged(nameof(QuantityBadge));
        }
    }

    [DataMember]
    public UITextConfig UnavailableProductText
    {
        get => _UnavailableProductText;
        set
        {
            // Storing null here is allowed, and ApplyPalette then skips this text.
            if (_UnavailableProductText == value) return;
            _UnavailableProductText = value;
            NotifyPropertyChanged(nameof(UnavailableProductText));
        }
    }

    [DataMember]
    public UITextConfig UnavailableMessage
    {
        get => _UnavailableMessage;
        set
        {
            if (_UnavailableMessage == value) return;
            _UnavailableMessage = value;
            NotifyPropertyChanged(nameof(UnavailableMessage));
        }
    }

    [DataMember]
    public UITextConfig PriceText
    {
        get => _PriceText;
        set
        {
            if (_PriceText == value) return;
            _PriceText = value;
            NotifyPropertyChanged(nameof(PriceText));
        }
    }

    [DataMember]
    public bool IsFlyingAnimationEnabled
    {
        get => _IsFlyingAnimationEnabled;
        set
        {
            // The check is inverted into a guarded block instead of an early return, but the
            // outcome is the same: only a real change stores and notifies.
            if (_IsFlyingAnimationEnabled != value)
            {
                _IsFlyingAnimationEnabled = value;
                NotifyPropertyChanged(nameof(IsFlyingAnimationEnabled));
            }
        }
    }

    [DataMember]
    public int ItemSpacing
    {
        get => _ItemSpacing;
        set
        {
            // There is no range check, so zero or negative spacing is stored as given.
            if (_ItemSpacing != value)
            {
                _ItemSpacing = value;
                NotifyPropertyChanged(nameof(ItemSpacing));
            }
        }
    }

    [DataMember]
    public UIBorderConfig CartPanel
    {
        get => _CartPanel;
        set
        {
            // CreateDefault assigns the cart panel after the center panel. Each assignment
            // notifies under its own name, so the order only affects the sequence of
            // notifications.
            if (_CartPanel == value) return;
            _CartPanel = value;
            NotifyPropertyChanged(nameof(CartPanel));
        }
    }

    [DataMember]
    public UIButtonConfig PayButton
    {
        get => _PayButton;
        set
        {
            // Replacing the pay button swaps its text, border and image together, since they live
            // in one UIButtonConfig.
            if (_PayButton == value) return;
            _PayButton = value;
            NotifyPropertyChanged(nameof(PayButton));
        }
    }

    [DataMember]
    public EPadKeyboardStyle? ProductKeyboardStyle
    {
        get => _ProductKeyboardStyle;
        set
        {
            // The stored value keeps whatever was assigned, including Pos or null. Only
            // EffectiveProductKeyboardStyle collapses it to two choices.
            if (_ProductKeyboardStyle == value) return;
            _ProductKeyboardStyle = value;
            NotifyPropertyChanged(nameof(ProductKeyboardStyle));
        }
    }

    /// <summary>
    /// Returns Flow only when Flow is stored. Null and every other enum value read as Pos, so with
    /// nothing set the effective style is Pos.
    /// </summary>
    public EPadKeyboardStyle EffectiveProductKeyboardStyle =>
        _ProductKeyboardStyle == EPadKeyboardStyle.Flow ? EPadKeyboardStyle.Flow : EPadKeyboardStyle.Pos;
}
