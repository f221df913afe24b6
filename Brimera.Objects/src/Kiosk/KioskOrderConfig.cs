/*
 * Holds the look of the kiosk order screen: six surface panels, buttons, badges and text configs,
 * plus a column count, item spacing and an animation flag. Each element has a private static
 * factory. The field initializers call these factories with Layout1 for objects made with new, and
 * CreateDefault calls them again with the requested mode to build a second, fully separate set.
 * Every serialized value goes through a property whose setter raises a change notification only
 * when the new value differs from the stored one. ApplyPalette and ApplyFont forward a palette or
 * a font family to each non-null element, so they can run at any time, even on an object that was
 * only partly filled from stored data.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
  /// <summary>
  /// Only members carrying DataMember are serialized. KioskSection has no DataMember here and
  /// always comes from its getter. No DataMember sets an Order, so DataContractSerializer writes
  /// these members in alphabetical order by name, not in the order they are declared.
  /// </summary>
  [DataContract]
  public class KioskOrderConfig : KioskConfigBase, IKioskAppearanceSection
  {
    /// <summary>
    /// Tells the shared kiosk config code which screen section this object describes.
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.Order;

    /// <summary>
    /// Builds a full default set in which every element is a new instance, so later edits never
    /// leak into another config. ProductColumns is set to null explicitly. OverrideInfoButton is
    /// not set and stays null. IsFlyingAnimationEnabled keeps its field default of true.
    /// </summary>
    public static KioskOrderConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
      // The object initializer runs after the constructor, so the field initializers have already
      // built one Layout1 set. Each assignment below then passes a separately built instance
      // through the matching setter. ProductColumns is still null at that point, so its setter
      // finds no difference and raises no notification.
      return new KioskOrderConfig()
      {
        ProductColumns = null,

        SideMenuPanel = CreateDefaultSideMenuPanel(appearanceMode),
        TopMenuPanel = CreateDefaultTopMenuPanel(appearanceMode),
        TopPanel = CreateDefaultTopPanel(appearanceMode),
        FilterPanel = CreateDefaultFilterPanel(appearanceMode),
        CenterPanel = CreateDefaultCenterPanel(appearanceMode),
        BottomPanel = CreateDefaultBottomPanel(appearanceMode),

        ShowCartButton = CreateDefaultShowCartButton(appearanceMode),
        GiveUpButton = CreateDefaultGiveUpButton(appearanceMode),
        ProductItemButton = CreateDefaultProductItemButton(appearanceMode),
        ProductInfoButton = CreateDefaultProductInfoButton(appearanceMode),
        ProductPageButton = CreateDefaultProductPageButton(appearanceMode),
        UnavailableProductItem = CreateDefaultUnavailableProductItem(appearanceMode),
        EmptyCart = CreateDefaultEmptyCart(appearanceMode),
        TotalBadge = CreateDefaultTotalBadge(appearanceMode),
        QuantityBadge = CreateDefaultQuantityBadge(appearanceMode),
        LoyaltyBadgeButton = CreateDefaultLoyaltyBadgeButton(appearanceMode),
        UnavailableProductText = CreateDefaultUnavailableProductText(appearanceMode),
        OutOfStockProductText = CreateDefaultOutOfStockProductText(appearanceMode),
        UnavailableMessage = CreateDefaultUnavailableMessage(appearanceMode),
        PriceText = CreateDefaultPriceText(appearanceMode),

        ItemSpacing = 10,
      };
    }

    /// <summary>
    /// The field initializers give a Layout1 default to an object made with new.
    /// DataContractSerializer runs neither the constructors nor these initializers. So a member
    /// absent from stored data is left null, or false or 0 for the value types, rather than taking
    /// these defaults.
    /// </summary>
    UIBorderConfig _SideMenuPanel = CreateDefaultSideMenuPanel(EKioskAppearanceMode.Layout1);

    /// <summary>
    /// Each factory call returns a new object. Two configs made with new therefore never share a
    /// panel, and editing one leaves the other untouched.
    /// </summary>
    UIBorderConfig _TopMenuPanel = CreateDefaultTopMenuPanel(EKioskAppearanceMode.Layout1);

    UIBorderConfig _TopPanel = CreateDefaultTopPanel(EKioskAppearanceMode.Layout1);

    UIBorderConfig _FilterPanel = CreateDefaultFilterPanel(EKioskAppearanceMode.Layout1);

    UIBorderConfig _CenterPanel = CreateDefaultCenterPanel(EKioskAppearanceMode.Layout1);

    /// <summary>
    /// This field has no initializer. The nullable value is null after new, after CreateDefault,
    /// and after reading data that lacks this member.
    /// </summary>
    int? _ProductColumns;

    /// <summary>
    /// This is the only member of type UIImageButtonConfig, and nothing in this class builds one.
    /// CreateDefault does not assign it either, so it stays null until a caller sets it.
    /// </summary>
    UIImageButtonConfig _OverrideInfoButton;

    UIBorderConfig _BottomPanel = CreateDefaultBottomPanel(EKioskAppearanceMode.Layout1);

    UIButtonConfig _ShowCartButton = CreateDefaultShowCartButton(EKioskAppearanceMode.Layout1);

    UIButtonConfig _GiveUpButton = CreateDefaultGiveUpButton(EKioskAppearanceMode.Layout1);

    UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton(EKioskAppearanceMode.Layout1);

    UIButtonConfig _ProductInfoButton = CreateDefaultProductInfoButton(EKioskAppearanceMode.Layout1);

    UIButtonConfig _ProductPageButton = CreateDefaultProductPageButton(EKioskAppearanceMode.Layout1);

    UIButtonConfig _UnavailableProductItem = CreateDefaultUnavailableProductItem(EKioskAppearanceMode.Layout1);

    /// <summary>
    /// EmptyCart and the four UITextConfig fields further down are plain text configs. Their
    /// factories set text properties directly, with no Border or Image wrapper, unlike the
    /// UIButtonConfig elements.
    /// </summary>
    UITextConfig _EmptyCart = CreateDefaultEmptyCart(EKioskAppearanceMode.Layout1);

    UIButtonConfig _TotalBadge = CreateDefaultTotalBadge(EKioskAppearanceMode.Layout1);

    UIButtonConfig _QuantityBadge = CreateDefaultQuantityBadge(EKioskAppearanceMode.Layout1);

    UIButtonConfig _LoyaltyBadgeButton = CreateDefaultLoyaltyBadgeButton(EKioskAppearanceMode.Layout1);

    UITextConfig _UnavailableProductText = CreateDefaultUnavailableProductText(EKioskAppearanceMode.Layout1);

    UITextConfig _OutOfStockProductText = CreateDefaultOutOfStockProductText(EKioskAppearanceMode.Layout1);

    UITextConfig _UnavailableMessage = CreateDefaultUnavailableMessage(EKioskAppearanceMode.Layout1);

    UITextConfig _PriceText = CreateDefaultPriceText(EKioskAppearanceMode.Layout1);

    bool _IsFlyingAnimationEnabled = true;

    int _ItemSpacing = 10;

    /// <summary>
    /// The field initializers run before this empty body. When it returns, every factory-backed
    /// field holds a Layout1 instance, and the four fields without initializers hold their type
    /// defaults. Those four are ProductColumns, OverrideInfoButton, QtyLabel and TotalLabel.
    /// </summary>
    public KioskOrderConfig()
    {
    }

    /// <summary>
    /// Pushes one palette down to every element, including OverrideInfoButton. Each call uses ?.
    /// because after deserialization or an explicit null assignment any member may be null. A null
    /// member is skipped instead of throwing.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
      // The same palette object is handed to all 23 members: panels first, then buttons and texts,
      // and last the three members that start null. The palette argument itself is not checked for
      // null here and is forwarded exactly as given.
      SideMenuPanel?.ApplyPalette(palette);
      TopMenuPanel?.ApplyPalette(palette);
      TopPanel?.ApplyPalette(palette);
      FilterPanel?.ApplyPalette(palette);
      CenterPanel?.ApplyPalette(palette);
      BottomPanel?.ApplyPalette(palette);
      ProductPageButton?.ApplyPalette(palette);
      ProductItemButton?.ApplyPalette(palette);
      ProductInfoButton?.ApplyPalette(palette);
      UnavailableProductItem?.ApplyPalette(palette);
      UnavailableProductText?.ApplyPalette(palette);
      OutOfStockProductText?.ApplyPalette(palette);
      UnavailableMessage?.ApplyPalette(palette);
      ShowCartButton?.ApplyPalette(palette);
      GiveUpButton?.ApplyPalette(palette);
      EmptyCart?.ApplyPalette(palette);
      TotalBadge?.ApplyPalette(palette);
      QuantityBadge?.ApplyPalette(palette);
      LoyaltyBadgeButton?.ApplyPalette(palette);
      PriceText?.ApplyPalette(palette);
      OverrideInfoButton?.ApplyPalette(palette);
      // QtyLabel and TotalLabel have no default. On an object from new or CreateDefault these two
      // calls do nothing until the properties are assigned.
      QtyLabel?.ApplyPalette(palette);
      TotalLabel?.ApplyPalette(palette);
    }

    /// <summary>
    /// Only elements that carry text get the font. The six panels are border configs and are not
    /// visited here, and neither is OverrideInfoButton. A null member is skipped.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
      // Visits 16 members in the same relative order as ApplyPalette, leaving out the six panels
      // and OverrideInfoButton. The fontFamily string is forwarded unchanged, whether null or
      // empty, and each element decides how to handle it.
      ProductPageButton?.ApplyFont(fontFamily);
      ProductItemButton?.ApplyFont(fontFamily);
      ProductInfoButton?.ApplyFont(fontFamily);
      UnavailableProductItem?.ApplyFont(fontFamily);
      UnavailableProductText?.ApplyFont(fontFamily);
      OutOfStockProductText?.ApplyFont(fontFamily);
      UnavailableMessage?.ApplyFont(fontFamily);
      ShowCartButton?.ApplyFont(fontFamily);
      GiveUpButton?.ApplyFont(fontFamily);
      EmptyCart?.ApplyFont(fontFamily);
      TotalBadge?.ApplyFont(fontFamily);
      QuantityBadge?.ApplyFont(fontFamily);
      LoyaltyBadgeButton?.ApplyFont(fontFamily);
      PriceText?.ApplyFont(fontFamily);
      QtyLabel?.ApplyFont(fontFamily);
      TotalLabel?.ApplyFont(fontFamily);
    }

    /// <summary>
    /// The default palette's Surface colour is used for both back and border colours. With
    /// BorderWidth 0, no border line shows against the fill. The same applies to the other surface
    /// panels.
    /// </summary>
    static UIBorderConfig CreateDefaultSideMenuPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
      Role = UIBorderRole.Surface,
      ConfigName = "Panneau menu latéral (mode vertical)",
      Capacity = UIBorderCapacity.Default_Min,

      CornerRadius = "10",
      Margin = "4,4,4,4",
      BorderWidth = 0,
      BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
      BorderColor = KioskAppearanceConfig.DefaultPalette.Surface,
    };

    /// <summary>
    /// Its capacity flags list neither CanEditHeight nor CanEditBorderWidth. The 180 height and
    /// zero border width are therefore not among its listed editable properties, while FilterPanel
    /// below does list CanEditHeight.
    /// </summary>
    static UIBorderConfig CreateDefaultTopPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
      Role = UIBorderRole.Surface,
      ConfigName = "Panneau page produit du haut",
      Capacity = UIBorderCapacity.CanEditBackColor
        | UIBorderCapacity.CanEditCornerRadius
        | UIBorderCapacity.CanEditBorderColor
        | UIBorderCapacity.CanEditMargin,

      Height = 180,
      CornerRadius = "10",
      Margin = "4",
      BorderWidth = 0,
      BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
      BorderColor = KioskAppearanceConfig.DefaultPalette.Surface,
    };

    /// <summary>
    /// At 60 high it is one third of the 180 used by TopPanel and TopMenuPanel. Its five capacity
    /// flags are TopPanel's four plus CanEditHeight.
    /// </summary>
    static UIBorderConfig CreateDefaultFilterPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
      Role = UIBorderRole.Surface,
      ConfigName = "Panneau filtre",
      Capacity = UIBorderCapacity.CanEditBackColor
        | UIBorderCapacity.CanEditHeight
        | UIBorderCapacity.CanEditCornerRadius
        | UIBorderCapacity.CanEditBorderColor
        | UIBorderCapacity.CanEditMargin,

      Height = 60,
      CornerRadius = "10",
      Margin = "4,8,4,4",
      BorderWidth = 0,
      BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
      BorderColor = KioskAppearanceConfig.DefaultPalette.Surface,
    };

    /// <summary>
    /// Lists six capacity flags: FilterPanel's five plus CanEditBorderWidth. These are the same six
    /// that BottomPanel lists.
    /// </summary>
    static UIBorderConfig CreateDefaultTopMenuPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
      Role = UIBorderRole.Surface,
      ConfigName = "Panneau menu du haut (mode horizontal)",
      Capacity = UIBorderCapacity.CanEditBorderWidth
        | UIBorderCapacity.CanEditBackColor
        | UIBorderCapacity.CanEditHeight
        | UIBorderCapacity.CanEditCornerRadius
        | UIBorderCapacity.CanEditBorderColor
        | UIBorderCapacity.CanEditMargin,

      Height = 180,
      CornerRadius = "10",
      Margin = "10",
      BorderWidth = 0,
      BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
      BorderColor = KioskAppearanceConfig.DefaultPalette.Surface,
    };

    /// <summary>
    /// Sets neither Height nor Margin, so both keep whatever UIBorderConfig gives by default.
    /// SideMenuPanel also has no Height but does set a Margin.
    /// </summary>
    static UIBorderConfig CreateDefaultCenterPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
      Role = UIBorderRole.Surface,
      ConfigName = "Couleur de fond zone produits",
      Capacity = UIBorderCapacity.Default_Min,

      BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
      CornerRadius = "10",
      BorderWidth = 0,
      BorderColor = KioskAppearanceConfig.DefaultPalette.Surface,
    };

    /// <summary>
    /// This is the only panel with a visible border by default (width 2). Its border colour matches
    /// the fill, so the edge does not contrast until BorderColor is edited or a palette is applied.
    /// </summary>
    static UIBorderConfig CreateDefaultBottomPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
      Role = UIBorderRole.SurfaceSelectable,
      ConfigName = "Panneau du bas",
      Capacity = UIBorderCapacity.CanEditBorderWidth
        | UIBorderCapacity.CanEditBackColor
        | UIBorderCapacity.CanEditHeight
        | UIBorderCapacity.CanEditCornerRadius
        | UIBorderCapacity.CanEditBorderColor
        | UIBorderCapacity.CanEditMargin,

      Height = 200,
      CornerRadius = "10",
      Margin = "4,0,4,4",
      BorderWidth = 2,
      BorderColor = KioskAppearanceConfig.DefaultPalette.Surface,
      BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
    };

    /// <summary>
    /// Back and border both take the palette's Primary colour and the text takes OnPrimary, so the
    /// label is drawn in the colour paired with that fill. The text margin of "40,0" keeps the
    /// FontSize 36 label away from the sides of the 600-wide border.
    /// </summary>
    static UIButtonConfig CreateDefaultShowCartButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
      Role = UIButtonRole.Primary,
      Capacity = UIButtonCapacity.TextOnly,
      Image = new UIImageConfig
      {
        ImageKey = KioskImageKey.OrderMainShowCartButton,
        ConfigName = "Image du bouton afficher le panier",
      },
      Text = new UITextConfig
      {
        ConfigName = "Texte du bouton afficher le panier",
        TextFR = "VOIR LE PANIER",
        TextDE = "WARENKORB ANZEIGEN",
        TextEN = "VIEW CART",
        TextES = "VER CARRITO",
        FontSize = 36,
        Margin = "40,0",
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        Capacity = UITextCapacity.Default_NormalWithoutSize,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Forme du bouton afficher le panier",
        Height = 80,
        CornerRadius = "10",
        BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
        BorderColor = KioskAppearanceConfig.DefaultPalette.Primary,
        Width = 600,
        Margin = "0,4,0,0",
        BorderWidth = 0,
      },
    };

    /// <summary>
    /// Back and border colours are "Transparent", so only the text and the cancel image are drawn
    /// over the background. The text therefore uses the OnBackground colour.
    /// </summary>
    static UIButtonConfig CreateDefaultGiveUpButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
      Role = UIButtonRole.Transparent,
      Capacity = UIButtonCapacity.TextOnly,
      Text = new UITextConfig
      {
        TextFR = "Annuler ma commande",
        TextEN = "Cancel my order",
        TextES = "Cancelar mi pedido",
        TextDE = "Meine Bestellung stornieren",
        ConfigName = "Texte du bouton abandonner ma commande",
        Margin = "10,0",
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        FontSize = 20,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Forme du bouton abandonner",
        Height = 60,
        CornerRadius = "10",
        BackColor = "Transparent",
        BorderColor = "Transparent",
        BorderWidth = 0,
        Margin = "4,4,4,0",
      },
      Image = new UIImageConfig
      {
        ImageKey = KioskImageKey.OrderMainCancelButton
      }
    };

    /// <summary>
    /// The overlay colour "#AA000000" is in ARGB form. Its alpha of 0xAA is 170 out of 255, which
    /// makes it black at about 67% opacity, so the tile beneath stays faintly visible.
    /// </summary>
    static UIButtonConfig CreateDefaultUnavailableProductItem(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
      Role = UIButtonRole.Warning,
      Capacity = UIButtonCapacity.CanEditBorder,
      Image = new UIImageConfig
      {
        ImageKey = KioskImageKey.OrderMainProductItemButton,
        ConfigName = "Image du produit indisponible",
      },
      Text = new UITextConfig
      {
        ConfigName = "Texte produit indisponible",
        FontSize = 16,
        Margin = "10,0",
        ForeColor = "#888888",
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Apparence produit indisponible",
        CornerRadius = "10",
        Margin = "4",
        BackColor = "#AA000000",
        BorderColor = "Transparent",
        BorderWidth = 0,
        Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditCornerRadius,
      },
    };

    /// <summary>
    /// The image is 160×160 inside a tile of 260×300. Uniform stretch keeps the product picture's
    /// aspect ratio within that box.
    /// </summary>
    static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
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
        FontSize = 24,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSecondary,
        VerticalTextAlignment = EVerticalAlignment.Top,
        FontAttributes = EUIFontAttributes.None,
        Text = "Lillellé produit",
        Capacity = UITextCapacity.ReadOnlyWithoutSize_TextTranslatedOnCaisse,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Forme du bouton item produit",
        CornerRadius = "10",
        Margin = "4",
        Height = 300,
        Width = 260,
        BorderWidth = 0,
        Capacity = UIBorderCapacity.Default_All,
        BackColor = KioskAppearanceConfig.DefaultPalette.Secondary,
      },
      Image = new UIImageConfig
      {
        ConfigName = "Image du bouton item produit",
        ImageKey = KioskImageKey.OrderMainProductItemButton,
        Height = 160,
        Width = 160,
        BackColor = "Transparent",
        StretchMode = EStretchMode.Uniform,
        Capacity = UIImageCapacity.Default_Aspect,
      },
    };

    /// <summary>
    /// The image is sized to the full 60 by 60 square of its border, and Uniform stretch keeps the
    /// icon's aspect ratio inside it. The Background role matches text in OnBackground and a border
    /// coloured Background.
    /// </summary>
    static UIButtonConfig CreateDefaultProductInfoButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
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
        FontSize = 24,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
        FontAttributes = EUIFontAttributes.Bold,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Forme du bouton info produit",
        CornerRadius = "10",
        BorderColor = KioskAppearanceConfig.DefaultPalette.Background,
        Margin = "4",
        Height = 60,
        Width = 60,
      },
      Image = new UIImageConfig
      {
        ConfigName = "Image du bouton info produit",
        ImageKey = KioskImageKey.OrderMainProductInfoButton,
        Height = 60,
        Width = 60,
        StretchMode = EStretchMode.Uniform,
      },
    };

    /// <summary>
    /// Apart from the transparent image back, it sets no colour on its text, border or image. Those
    /// colours stay at the config types' own defaults unless they are edited. Its 230 by 230 image
    /// is the largest image size set in this class, larger than the 160 by 160 of
    /// ProductItemButton.
    /// </summary>
    static UIButtonConfig CreateDefaultProductPageButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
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
        FontSize = 24,
        FontAttributes = EUIFontAttributes.Bold,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        Capacity = UITextCapacity.ReadOnlyWithoutSize_TextTranslatedOnCaisse,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Forme du bouton page produit",
        CornerRadius = "20",
        Margin = "4",
        BorderWidth = 2,
        Capacity = UIBorderCapacity.Default_Min,
      },
      Image = new UIImageConfig
      {
        ConfigName = "Image du bouton page produit",
        ImageKey = KioskImageKey.OrderMainProductPageButton,
        Height = 230,
        Width = 230,
        BackColor = "Transparent",
        StretchMode = EStretchMode.Uniform,
        Capacity = UIImageCapacity.Default_Aspect,
      },
    };

    /// <summary>
    /// Sets no ForeColor and no Capacity, so both keep UITextConfig's defaults. Vertical centring
    /// places the FontSize 24 line in the middle of its 60-high band.
    /// </summary>
    static UITextConfig CreateDefaultEmptyCart(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig
    {
      ConfigName = "Texte du panier vide",
      TextFR = "Panier vide",
      TextEN = "Empty cart",
      TextES = "Carrito vacío",
      TextDE = "Leerer Warenkorb",
      FontSize = 24,
      Height = 60,
      FontAttributes = EUIFontAttributes.Bold,
      VerticalTextAlignment = EVerticalAlignment.Center,
    };

    /// <summary>
    /// The button role is Primary, but the text uses the Surface role with the OnSurface colour.
    /// Its seven text capacity flags are the same seven that QuantityBadge lists. All four language
    /// texts start empty.
    /// </summary>
    static UIButtonConfig CreateDefaultTotalBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
      ConfigName = "Badge total",
      Role = UIButtonRole.Primary,
      Capacity = UIButtonCapacity.TextOnly,
      Text = new UITextConfig
      {
        ConfigName = "Couleur du texte du badge total",
        TextFR = "",
        TextEN = "",
        TextES = "",
        TextDE = "",
        FontSize = 20,
        FontAttributes = EUIFontAttributes.Bold,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        VerticalTextAlignment = EVerticalAlignment.Center,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        Role = UITextRole.Surface,
        Capacity = UITextCapacity.CanEditFontSize
          | UITextCapacity.CanEditForeColor
          | UITextCapacity.CanEditHeight
          | UITextCapacity.CanEditWidth
          | UITextCapacity.CanEditText
          | UITextCapacity.CanEditMargin
          | UITextCapacity.CanEditFontFamily,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Fond du badge total",
        CornerRadius = "14",
        Height = 38,
        Width = 100,
        BorderWidth = 0,
        Margin = "4",
      },
    };

    /// <summary>
    /// The border is narrower than the total badge (42 against 100) because it holds only a short
    /// quantity. The extra top margin of 6 lowers it slightly compared with the other badges.
    /// </summary>
    static UIButtonConfig CreateDefaultQuantityBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
      ConfigName = "Badge quantité (x{qty})",
      Role = UIButtonRole.Warning,
      Capacity = UIButtonCapacity.TextOnly,
      Text = new UITextConfig
      {
        ConfigName = "Couleur du texte du badge",
        FontSize = 20,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        FontAttributes = EUIFontAttributes.Bold,
        Capacity = UITextCapacity.CanEditFontSize
         | UITextCapacity.CanEditForeColor
         | UITextCapacity.CanEditHeight
         | UITextCapacity.CanEditWidth
         | UITextCapacity.CanEditText
     | UITextCapacity.CanEditMargin
     | UITextCapacity.CanEditFontFamily,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Fond du badge quantité",
        CornerRadius = "14",
        Height = 38,
        Width = 42,
        BorderWidth = 0,
        Margin = "4,6,4,4",
      },
    };

    /// <summary>
    /// Sets no Height, Width or colours, so size and colours rely on the UIBorderConfig and
    /// UITextConfig defaults. At button level only CanEditBorder is granted, and the text keeps
    /// Default_NormalWithoutSize.
    /// </summary>
    static UIButtonConfig CreateDefaultLoyaltyBadgeButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
      ConfigName = "Pastille fidélité (Mes Offres)",
      Role = UIButtonRole.Primary,
      Capacity = UIButtonCapacity.CanEditBorder,
      Text = new UITextConfig
      {
        ConfigName = "Texte de la pastille fidélité",
        FontSize = 16,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        FontAttributes = EUIFontAttributes.Bold,
        Capacity = UITextCapacity.Default_NormalWithoutSize,
      },
      Border = new UIBorderConfig
      {
        ConfigName = "Forme de la pastille fidélité",
        CornerRadius = "20",
        BorderWidth = 0,
        Margin = "4",
      },
    };

    /// <summary>
    /// CreateDefaultOutOfStockProductText also starts from this factory, so a change here to size,
    /// weight, alignment or colour changes both notices. The white ForeColor is a literal value,
    /// not a palette entry, so it does not follow DefaultPalette.
    /// </summary>
    static UITextConfig CreateDefaultUnavailableProductText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig
    {
      ConfigName = "Texte sur produit indisponible",
      TextFR = "INDISPONIBLE",
      TextEN = "UNAVAILABLE",
      TextES = "NO DISPONIBLE",
      TextDE = "NICHT VERFÜGBAR",
      FontSize = 36,
      FontAttributes = EUIFontAttributes.Bold,
      HorizontalTextAlignment = EHorizontalAlignment.Center,
      VerticalTextAlignment = EVerticalAlignment.Center,
      ForeColor = "#FFFFFF",
    };

    /// <summary>
    /// Starts from the unavailable-text default so that the size (36), bold weight, centring and
    /// white colour stay identical between the two notices. Only the name and the four texts
    /// differ. The call returns a new instance, so changing one notice never alters the other.
    /// </summary>
    static UITextConfig CreateDefaultOutOfStockProductText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
      var config = CreateDefaultUnavailableProductText(mode);
      // The name must be replaced here. Without it, both notices would carry the same ConfigName.
      config.ConfigName = "Texte sur produit en rupture de stock";
      config.TextFR = "VICTIME DE SON SUCCÈS";
      config.TextEN = "SOLD OUT";
      config.TextES = "AGOTADO";
      config.TextDE = "AUSVERKAUFT";
      return config;
    }

    /// <summary>
    /// Uses the palette's OnSurface colour, like the TotalBadge text. At FontSize 20 it is smaller
    /// than the 36 used by the two notices shown on a product tile.
    /// </summary>
    static UITextConfig CreateDefaultUnavailableMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig
    {
      ConfigName = "Message toast produit indisponible",
      TextFR = "Produit indisponible",
      TextEN = "Product unavailable",
      TextES = "Producto no disponible",
      TextDE = "Produkt nicht verfügbar",
      FontSize = 20,
      HorizontalTextAlignment = EHorizontalAlignment.Center,
      VerticalTextAlignment = EVerticalAlignment.Center,
      ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
    };

    /// <summary>
    /// The Secondary text role with OnSecondary colour matches ProductItemButton, whose border back
    /// is Secondary and whose text is OnSecondary. Its 13 flags are the longest explicitly listed
    /// set in this class. They include CanEditBackColor and CanEditCornerRadius, which the other
    /// listed text sets do not include.
    /// </summary>
    static UITextConfig CreateDefaultPriceText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig
    {
      ConfigName = "Texte du prix du produit",
      Role = UITextRole.Secondary,
      FontSize = 24,
      Height = 30,
      FontAttributes = EUIFontAttributes.Bold,
      HorizontalTextAlignment = EHorizontalAlignment.Center,
      VerticalTextAlignment = EVerticalAlignment.Center,
      ForeColor = KioskAppearanceConfig.DefaultPalette.OnSecondary,
      Capacity = UITextCapacity.CanEditFontSize
        | UITextCapacity.CanEditBold
        | UITextCapacity.CanEditUnderline
        | UITextCapacity.CanEditForeColor
        | UITextCapacity.CanEditBackColor
        | UITextCapacity.CanEditItalic
        | UITextCapacity.CanEditHeight
        | UITextCapacity.CanEditWidth
        | UITextCapacity.CanEditHorizontalTextAlignment
        | UITextCapacity.CanEditVerticalTextAlignment
        | UITextCapacity.CanEditMargin
        | UITextCapacity.CanEditFontFamily
        | UITextCapacity.CanEditCornerRadius,
    };

    /// <summary>
    /// DataMember sets no Name, so the member is stored under the property name. When reading,
    /// DataContractSerializer assigns through this setter. Because the field is still null at that
    /// point, the != check usually passes and the notification can fire while the object is being
    /// read.
    /// </summary>
    [DataMember]
    public UIBorderConfig SideMenuPanel
    {
      get { return _SideMenuPanel; }
      // Notification fires only when a different value is assigned. Changing a property inside the
      // current panel object does not raise PropertyChanged for SideMenuPanel. The same pattern
      // applies to every property below.
      set { if (_SideMenuPanel != value) { _SideMenuPanel = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Assigning null is accepted like any other value. After that, ApplyPalette skips this panel.
    /// </summary>
    [DataMember]
    public UIBorderConfig TopMenuPanel
    {
      get { return _TopMenuPanel; }
      set { if (_TopMenuPanel != value) { _TopMenuPanel = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIBorderConfig TopPanel
    {
      get { return _TopPanel; }
      set { if (_TopPanel != value) { _TopPanel = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIBorderConfig FilterPanel
    {
      get { return _FilterPanel; }
      set { if (_FilterPanel != value) { _FilterPanel = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Like the other five panels, CenterPanel receives palettes from ApplyPalette but is never
    /// visited by ApplyFont.
    /// </summary>
    [DataMember]
    public UIBorderConfig CenterPanel
    {
      get { return _CenterPanel; }
      set { if (_CenterPanel != value) { _CenterPanel = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Null means no column count has been chosen, and CreateDefault leaves it null on purpose. The
    /// lifted != makes a change between null and a number count as a change, so it raises a
    /// notification.
    /// </summary>
    [DataMember]
    public int? ProductColumns
    {
      get { return _ProductColumns; }
      set { if (_ProductColumns != value) { _ProductColumns = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// ProductInfoButton is built by both new and CreateDefault, but this member stays null until
    /// it is assigned. Once assigned, ApplyPalette starts forwarding palettes to it, while
    /// ApplyFont still never does.
    /// </summary>
    [DataMember]
    public UIImageButtonConfig OverrideInfoButton
    {
      get { return _OverrideInfoButton; }
      set { if (_OverrideInfoButton != value) { _OverrideInfoButton = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// SurfaceSelectable is the only panel role here that differs from Surface. The other five
    /// panels all use UIBorderRole.Surface.
    /// </summary>
    [DataMember]
    public UIBorderConfig BottomPanel
    {
      get { return _BottomPanel; }
      set { if (_BottomPanel != value) { _BottomPanel = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig ShowCartButton
    {
      get { return _ShowCartButton; }
      set { if (_ShowCartButton != value) { _ShowCartButton = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig GiveUpButton
    {
      get { return _GiveUpButton; }
      set { if (_GiveUpButton != value) { _GiveUpButton = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig ProductItemButton
    {
      get { return _ProductItemButton; }
      set { if (_ProductItemButton != value) { _ProductItemButton = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig ProductInfoButton
    {
      get { return _ProductInfoButton; }
      set { if (_ProductInfoButton != value) { _ProductInfoButton = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig ProductPageButton
    {
      get { return _ProductPageButton; }
      set { if (_ProductPageButton != value) { _ProductPageButton = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Its image uses KioskImageKey.OrderMainProductItemButton, the same key as ProductItemButton's
    /// image.
    /// </summary>
    [DataMember]
    public UIButtonConfig UnavailableProductItem
    {
      get { return _UnavailableProductItem; }
      set { if (_UnavailableProductItem != value) { _UnavailableProductItem = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UITextConfig EmptyCart
    {
      get { return _EmptyCart; }
      set { if (_EmptyCart != value) { _EmptyCart = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig TotalBadge
    {
      get { return _TotalBadge; }
      set { if (_TotalBadge != value) { _TotalBadge = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig QuantityBadge
    {
      get { return _QuantityBadge; }
      set { if (_QuantityBadge != value) { _QuantityBadge = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Quantity and total captions of the horizontal order bottom bar. They have no default and
    /// stay null until set; the view then shows its own caption and style.
    /// </summary>
    UITextConfig _QtyLabel;
    /// <summary>
    /// Reached by both ApplyPalette and ApplyFont, unlike OverrideInfoButton, which only receives
    /// palettes.
    /// </summary>
    [DataMember]
    public UITextConfig QtyLabel
    {
      get { return _QtyLabel; }
      set { if (_QtyLabel != value) { _QtyLabel = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Follows the same rules as QtyLabel: it has no initializer, CreateDefault does not set it,
    /// and both Apply methods visit it once it is assigned.
    /// </summary>
    UITextConfig _TotalLabel;
    [DataMember]
    public UITextConfig TotalLabel
    {
      get { return _TotalLabel; }
      set { if (_TotalLabel != value) { _TotalLabel = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UIButtonConfig LoyaltyBadgeButton
    {
      get { return _LoyaltyBadgeButton; }
      set { if (_LoyaltyBadgeButton != value) { _LoyaltyBadgeButton = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UITextConfig UnavailableProductText
    {
      get { return _UnavailableProductText; }
      set { if (_UnavailableProductText != value) { _UnavailableProductText = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// This notice is stored separately from UnavailableProductText. After reading, each holds its
    /// own values, even though both defaults come from one factory.
    /// </summary>
    [DataMember]
    public UITextConfig OutOfStockProductText
    {
      get { return _OutOfStockProductText; }
      set { if (_OutOfStockProductText != value) { _OutOfStockProductText = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UITextConfig UnavailableMessage
    {
      get { return _UnavailableMessage; }
      set { if (_UnavailableMessage != value) { _UnavailableMessage = value; NotifyPropertyChanged(); } }
    }
    [DataMember]
    public UITextConfig PriceText
    {
      get { return _PriceText; }
      set { if (_PriceText != value) { _PriceText = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// Has no factory. It defaults to true only for objects built with new, because deserialization
    /// does not run the field initializer.
    /// </summary>
    [DataMember]
    public bool IsFlyingAnimationEnabled
    {
      get { return _IsFlyingAnimationEnabled; }
      set { if (_IsFlyingAnimationEnabled != value) { _IsFlyingAnimationEnabled = value; NotifyPropertyChanged(); } }
    }
    /// <summary>
    /// The value 10 is set both here and in CreateDefault. Keep the two in step so that a fresh
    /// object and CreateDefault agree.
    /// </summary>
    [DataMember]
    public int ItemSpacing
    {
      get { return _ItemSpacing; }
      // Any int is accepted here, negative values included, since the setter checks only for
      // inequality and no range.
      set { if (_ItemSpacing != value) { _ItemSpacing = value; NotifyPropertyChanged(); } }
    }
  }
}
