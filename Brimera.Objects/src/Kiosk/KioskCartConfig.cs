/*
 * Holds the editable appearance settings of the kiosk cart screen: its outer border, text styles,
 * buttons, the product image and the plus/minus icons, each kept as a separate UI config object in
 * a data-contract property. Each backing field starts from a private static factory. CreateDefault
 * builds a complete set by calling the same factories again and assigning the results through the
 * property setters. ApplyPalette and ApplyFont push a palette or a font family down into the
 * nested configs and skip any config that is null.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{

    /// <summary>
    /// Marked DataContract, so among this class's own members only the properties tagged DataMember
    /// below take part in data-contract serialization; the computed KioskSection is not tagged.
    /// </summary>
    [DataContract]
    public class KioskCartConfig : KioskConfigBase, IKioskAppearanceSection
    {
        /// <summary>
        /// A computed override with no backing field, so every instance of this class reports Cart
        /// whatever its settings hold.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.Cart;

        /// <summary>
        /// Builds a fresh instance and then replaces sixteen of its properties with newly built
        /// defaults, passing appearanceMode to each factory. Border is not in the list, so it keeps
        /// the value from its field initializer. Because these assignments go through the setters,
        /// each one that the != check treats as a change raises NotifyPropertyChanged.
        /// </summary>
        public static KioskCartConfig CreateDefault(EKioskAppearanceMode appearanceMode = Kiosk.EKioskAppearanceMode.Layout1)
        {
            // The field initializers run before this object initializer. Each factory listed here
            // is therefore called twice per CreateDefault: once with the Layout1 default for the
            // field, then again here with appearanceMode, and the second result replaces the
            // first.
            return new KioskCartConfig
            {
                Title = KioskCartConfig.CreateDefaultTitle(appearanceMode),
                ProductItemButton = KioskCartConfig.CreateDefaultProductItemButton(appearanceMode),
                ProductImage = KioskCartConfig.CreateDefaultProductImage(appearanceMode),
                Price = KioskCartConfig.CreateDefaultPrice(appearanceMode),
                Detail = KioskCartConfig.CreateDefaultDetail(appearanceMode),
                Qty = KioskCartConfig.CreateDefaultQty(appearanceMode),
                RemoveButtonText = KioskCartConfig.CreateDefaultRemoveButtonText(appearanceMode),
                ArticleCountBadge = KioskCartConfig.CreateDefaultArticleCountBadge(appearanceMode),
                TotalLabel = KioskCartConfig.CreateDefaultTotalLabel(appearanceMode),
                TotalPrice = KioskCartConfig.CreateDefaultTotalPrice(appearanceMode),
                PlusMinusQuantityButton = KioskCartConfig.CreateDefaultPlusMinusQuantityButton(appearanceMode),
                MinusIcon = KioskCartConfig.CreateDefaultMinusIcon(appearanceMode),
                PlusIcon = KioskCartConfig.CreateDefaultPlusIcon(appearanceMode),

                PayButton = KioskCartConfig.CreateDefaultPayButton(appearanceMode),
                BackButton = KioskCartConfig.CreateDefaultBackButton(appearanceMode),
                CustomizeLabel = KioskCartConfig.CreateDefaultCustomizeLabel(appearanceMode)            };
        }

        /// <summary>
        /// Border is the only config that CreateDefault does not assign, so every new instance gets
        /// this initializer, which is built with the Layout1 default.
        /// </summary>
        private UIBorderConfig _Border = CreateDefaultBorder();

        /// <summary>
        /// Every property below follows this setter pattern. It stores the value and raises
        /// NotifyPropertyChanged with the property name only when the new value is not equal to the
        /// current one under !=, so assigning the same object again raises nothing. Except for
        /// ProductImage, each getter returns the field as it is, which can be null after a null
        /// assignment.
        /// </summary>
        [DataMember]
        public UIBorderConfig Border { get => _Border; set { if (_Border != value) { _Border = value; NotifyPropertyChanged(nameof(Border)); } } }

        private UITextConfig _Title = CreateDefaultTitle();


        [DataMember]
        public UITextConfig Title { get => _Title; set { if (_Title != value) { _Title = value; NotifyPropertyChanged(nameof(Title)); } } }

        private UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton();


        [DataMember]
        public UIButtonConfig ProductItemButton { get => _ProductItemButton; set { if (_ProductItemButton != value) { _ProductItemButton = value; NotifyPropertyChanged(nameof(ProductItemButton)); } } }

        /// <summary>
        /// Unlike the other fields, this one is also guarded by a lazy getter, so a null here does
        /// not stay visible to readers of the property.
        /// </summary>
        private UIImageConfig _ProductImage = CreateDefaultProductImage();


        /// <summary>
        /// ProductImage is the only property whose getter repairs a null field. The ??= operator
        /// builds a Layout1 default, stores it without raising NotifyPropertyChanged and returns
        /// it. Setting null through the setter raises a change notification, and the next read
        /// replaces the null with a fresh default.
        /// </summary>
        [DataMember]
        public UIImageConfig ProductImage { get => _ProductImage ??= CreateDefaultProductImage(); set { if (_ProductImage != value) { _ProductImage = value; NotifyPropertyChanged(nameof(ProductImage)); } } }

        private UITextConfig _Price = CreateDefaultPrice();


        [DataMember]
        public UITextConfig Price { get => _Price; set { if (_Price != value) { _Price = value; NotifyPropertyChanged(nameof(Price)); } } }

        private UITextConfig _Detail = CreateDefaultDetail();


        [DataMember]
        public UITextConfig Detail { get => _Detail; set { if (_Detail != value) { _Detail = value; NotifyPropertyChanged(nameof(Detail)); } } }

        private UITextConfig _Qty = CreateDefaultQty();


        [DataMember]
        public UITextConfig Qty { get => _Qty; set { if (_Qty != value) { _Qty = value; NotifyPropertyChanged(nameof(Qty)); } } }

        private UITextConfig _TotalLabel = CreateDefaultTotalLabel();


        [DataMember]
        public UITextConfig TotalLabel { get => _TotalLabel; set { if (_TotalLabel != value) { _TotalLabel = value; NotifyPropertyChanged(nameof(TotalLabel)); } } }

        private UITextConfig _CustomizeLabel = CreateDefaultCustomizeLabel();


        [DataMember]
        public UITextConfig CustomizeLabel { get => _CustomizeLabel; set { if (_CustomizeLabel != value) { _CustomizeLabel = value; NotifyPropertyChanged(nameof(CustomizeLabel)); } } }

        private UITextConfig _TotalPrice = CreateDefaultTotalPrice();


        [DataMember]
        public UITextConfig TotalPrice { get => _TotalPrice; set { if (_TotalPrice != value) { _TotalPrice = value; NotifyPropertyChanged(nameof(TotalPrice)); } } }

        private UITextConfig _RemoveButtonText = CreateDefaultRemoveButtonText();


        [DataMember]
        public UITextConfig RemoveButtonText { get => _RemoveButtonText; set { if (_RemoveButtonText != value) { _RemoveButtonText = value; NotifyPropertyChanged(nameof(RemoveButtonText)); } } }

        private UITextConfig _ArticleCountBadge = CreateDefaultArticleCountBadge();

        [DataMember]
        public UITextConfig ArticleCountBadge { get => _ArticleCountBadge; set { if (_ArticleCountBadge != value) { _ArticleCountBadge = value; NotifyPropertyChanged(nameof(ArticleCountBadge)); } } }


        private UIButtonConfig _PayButton = CreateDefaultPayButton();


        [DataMember]
        public UIButtonConfig PayButton { get => _PayButton; set { if (_PayButton != value) { _PayButton = value; NotifyPropertyChanged(nameof(PayButton)); } } }


        private UIButtonConfig _BackButton = CreateDefaultBackButton();


        [DataMember]
        public UIButtonConfig BackButton { get => _BackButton; set { if (_BackButton != value) { _BackButton = value; NotifyPropertyChanged(nameof(BackButton)); } } }

        /// <summary>
        /// The quantity control has one button config, plus separate MinusIcon and PlusIcon
        /// image-button configs. ApplyPalette reaches all three, but ApplyFont reaches only the
        /// button.
        /// </summary>
        private UIButtonConfig _PlusMinusQuantityButton = CreateDefaultPlusMinusQuantityButton();

        [DataMember]
        public UIButtonConfig PlusMinusQuantityButton { get => _PlusMinusQuantityButton; set { if (_PlusMinusQuantityButton != value) { _PlusMinusQuantityButton = value; NotifyPropertyChanged(nameof(PlusMinusQuantityButton)); } } }

        private UIImageButtonConfig _MinusIcon = CreateDefaultMinusIcon();
        [DataMember]
        public UIImageButtonConfig MinusIcon { get => _MinusIcon; set { if (_MinusIcon != value) { _MinusIcon = value; NotifyPropertyChanged(nameof(MinusIcon)); } } }

        private UIImageButtonConfig _PlusIcon = CreateDefaultPlusIcon();
        [DataMember]
        public UIImageButtonConfig PlusIcon { get => _PlusIcon; set { if (_PlusIcon != value) { _PlusIcon = value; NotifyPropertyChanged(nameof(PlusIcon)); } } }

        /// <summary>
        /// Passes the palette to all seventeen configs, and the ?. operator skips a config that is
        /// null instead of throwing. The defaults take their colors from
        /// KioskAppearanceConfig.DefaultPalette; how a nested config maps the given palette onto
        /// its own colors is decided by its own ApplyPalette.
        /// </summary>
        public void ApplyPalette(ColorPalette palette)
        {
            Border?.ApplyPalette(palette);
            Title?.ApplyPalette(palette);
            ProductItemButton?.ApplyPalette(palette);
            // Reading ProductImage here goes through its lazy getter. A null image config is first
            // rebuilt with defaults and then receives the palette, whereas the other null configs
            // are skipped and stay null.
            ProductImage?.ApplyPalette(palette);
            Price?.ApplyPalette(palette);
            Detail?.ApplyPalette(palette);
            Qty?.ApplyPalette(palette);
            RemoveButtonText?.ApplyPalette(palette);
            ArticleCountBadge?.ApplyPalette(palette);
            TotalLabel?.ApplyPalette(palette);
            TotalPrice?.ApplyPalette(palette);
            PlusMinusQuantityButton?.ApplyPalette(palette);
            MinusIcon?.ApplyPalette(palette);
            PlusIcon?.ApplyPalette(palette);
            PayButton?.ApplyPalette(palette);
            BackButton?.ApplyPalette(palette);
            CustomizeLabel?.ApplyPalette(palette);
        }

        /// <summary>
        /// Covers thirteen of the seventeen configs. Border, ProductImage, MinusIcon and PlusIcon
        /// are left out, so a font change never touches the cart border, the product image or the
        /// two glyph icons. A new text or button property has to be added both here and in
        /// ApplyPalette to follow font and palette changes.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            Title?.ApplyFont(fontFamily);
            ProductItemButton?.ApplyFont(fontFamily);
            Price?.ApplyFont(fontFamily);
            Detail?.ApplyFont(fontFamily);
            Qty?.ApplyFont(fontFamily);
            RemoveButtonText?.ApplyFont(fontFamily);
            ArticleCountBadge?.ApplyFont(fontFamily);
            TotalLabel?.ApplyFont(fontFamily);
            TotalPrice?.ApplyFont(fontFamily);
            PlusMinusQuantityButton?.ApplyFont(fontFamily);
            PayButton?.ApplyFont(fontFamily);
            BackButton?.ApplyFont(fontFamily);
            CustomizeLabel?.ApplyFont(fontFamily);
        } 
        /// <summary>
        /// Defines the outer cart surface at 900 wide by 1500 high. CornerRadius and Margin are
        /// stored as strings ("10", "20"), while Height, Width and BorderWidth are numbers. A zero
        /// BorderWidth with a Transparent border color leaves no visible frame. The mode parameter
        /// lets CreateDefault and the field initializer share one signature shape with the other
        /// factories.
        /// </summary>
        private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig()
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Forme du panier",
            Capacity = UIBorderCapacity.Default_All_Without_Margin,
            BackColor = KioskAppearanceConfig.DefaultPalette.Background,
            CornerRadius = "10",
            Height = 1500,
            Width = 900,
            Margin = "20",
            BorderWidth = 0,
            BorderColor = "Transparent",
        };

        /// <summary>
        /// The title sets its text in four languages through TextFR, TextEN, TextES and TextDE.
        /// Every localized default in this class fills all four, so a new localized default should
        /// do the same to keep the languages consistent.
        /// </summary>
        private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            ConfigName = "Titre du panier",
            TextFR = "Votre commande",
            TextEN = "Your order",
            TextES = "Su pedido",
            TextDE = "Ihre Bestellung",
            FontSize = 32,
            Height = 60,
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
        };

        /// <summary>
        /// The product row button nests a Text and a Border config. The Text uses the
        /// ReadOnlyWithoutSize_TextTranslatedOnCaisse capacity, holds placeholder wording and is
        /// colored OnSurface. The Border uses Default_Min capacity, a margin of "4" and a 1-wide
        /// border in SurfaceVariant over a Surface background.
        /// </summary>
        private static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig()
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Bouton produit du panier",
            Capacity = UIButtonCapacity.CanEditText,
            Text = new UITextConfig { ConfigName = "Texte nom produit du panier", TextFR = "Libellé du produit", TextEN = "Product name", TextES = "Nombre del producto", TextDE = "Produktname", FontSize = 24, HorizontalTextAlignment = EHorizontalAlignment.Left, FontAttributes = EUIFontAttributes.Bold, ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface, Capacity = UITextCapacity.ReadOnlyWithoutSize_TextTranslatedOnCaisse },
            Border = new UIBorderConfig { ConfigName = "Forme du produit du panier", Capacity = UIBorderCapacity.Default_Min, Role = UIBorderRole.Surface, CornerRadius = "10", Margin = "4", BorderWidth = 1, BackColor = KioskAppearanceConfig.DefaultPalette.Surface, BorderColor = KioskAppearanceConfig.DefaultPalette.SurfaceVariant },
        };

        /// <summary>
        /// The product image sets neither Role nor any color, so its default carries nothing from
        /// DefaultPalette, even though ApplyPalette still reaches it. Its box is 150 wide by 110
        /// high with Uniform stretch.
        /// </summary>
        private static UIImageConfig CreateDefaultProductImage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIImageConfig()
        {
            ConfigName = "Image produit du panier",
            Capacity = UIImageCapacity.Default_Aspect,
            StretchMode = EStretchMode.Uniform,
            Height = 110,
            Width = 150,
        };

        /// <summary>
        /// Instead of a preset, the capacity combines eight separate CanEdit flags with |. Its Role
        /// is Background and its ForeColor is OnBackground, unlike the Surface-role texts around
        /// it. It sets no Height and no alignment, so UITextConfig's defaults apply.
        /// </summary>
        private static UITextConfig CreateDefaultCustomizeLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            ConfigName = "Lien Modifier",
            Role = UITextRole.Background,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold | UITextCapacity.CanEditUnderline | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditItalic | UITextCapacity.CanEditText | UITextCapacity.CanEditMargin | UITextCapacity.CanEditFontFamily,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
            TextFR = "Modifier",
            TextEN = "Edit",
            TextES = "Modificar",
            TextDE = "Ändern",
            FontSize = 14,
        };

        /// <summary>
        /// This is the only config here with the Danger role. It is colored from
        /// DefaultPalette.Danger, right-aligned and limited to the Default_Min capacity.
        /// </summary>
        private static UITextConfig CreateDefaultRemoveButtonText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Danger,
            ConfigName = "Croix Retirer du panier",
            TextFR = "Retirer",
            TextEN = "Remove",
            TextES = "Quitar",
            TextDE = "Entfernen",
            FontSize = 16,
            Capacity = UITextCapacity.Default_Min,
            HorizontalTextAlignment = EHorizontalAlignment.Right,
            ForeColor = KioskAppearanceConfig.DefaultPalette.Danger,
        };

        /// <summary>
        /// Price, Qty and TotalPrice all use the ReadOnly capacity. Price and Detail also set
        /// BackColor to "Transparent", so they show whatever surface is behind them.
        /// </summary>
        private static UITextConfig CreateDefaultPrice(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.ReadOnly,
            ConfigName= "Prix dans le panier",
            TextFR = "Prix",
            TextEN = "Price",
            TextES = "Precio",
            TextDE = "Preis",
            FontSize = 24,
            Height = 32,
            FontAttributes = EUIFontAttributes.Bold,
            BackColor = "Transparent",
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        };

        /// <summary>
        /// Detail uses the same TextTranslatedOnCaisse capacity as the product-name text inside
        /// ProductItemButton, but it is smaller (16) and not bold.
        /// </summary>
        private static UITextConfig CreateDefaultDetail(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.ReadOnlyWithoutSize_TextTranslatedOnCaisse,
            TextFR = "Détails du produit",
            TextEN = "Product details",
            TextES = "Detalles del producto",
            TextDE = "Produktdetails",
            ConfigName= "Détails du produit dans le panier",
            FontSize = 16,
            Height = 24,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        };

        /// <summary>
        /// Qty is bold at size 20 and 32 high. It sets no alignment, so the alignment is whatever
        /// UITextConfig defaults to.
        /// </summary>
        private static UITextConfig CreateDefaultQty(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.ReadOnly,
            ConfigName= "Quantité dans le panier",
            TextFR = "Quantité",
            TextEN = "Quantity",
            TextES = "Cantidad",
            TextDE = "Menge",
            FontSize = 20,
            Height = 32,
            FontAttributes = EUIFontAttributes.Bold,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        };

        /// <summary>
        /// The +/- button's Border is 40 by 40 with a corner radius of "20", which is half of the
        /// side. Neither nested config sets a color or a Role of its own, and the button capacity
        /// is limited to CanEditBorder.
        /// </summary>
        private static UIButtonConfig CreateDefaultPlusMinusQuantityButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig()
        {
            ConfigName = "Bouton +/-",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.CanEditBorder,
            Text = new UITextConfig
            {
                ConfigName = "Couleur des signes +/-",
                FontSize = 40,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
                Capacity=UITextCapacity.ReadOnlyWithoutSize,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Fond du bouton +/-",
                CornerRadius = "20",
                Height = 40,
                Width = 40,
                BorderWidth = 0
            },
        };

        /// <summary>
        /// The minus and plus icon defaults differ only in ConfigName and Glyph. Both have size 22,
        /// the Default_All_Without_Margin capacity and a Role taken from UITextRole rather than a
        /// button role.
        /// </summary>
        private static UIImageButtonConfig CreateDefaultMinusIcon(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIImageButtonConfig()
        {
            ConfigName = "Icône du bouton -",
            Role = UITextRole.Secondary,
            Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
            Size = 22,
            Glyph = "\uE15B",
        };

        private static UIImageButtonConfig CreateDefaultPlusIcon(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIImageButtonConfig()
        {
            ConfigName = "Icône du bouton +",
            Role = UITextRole.Secondary,
            Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
            Size = 22,
            Glyph = "\uE145",
        };

        /// <summary>
        /// The pay button is the only button here that nests an Image, keyed by
        /// KioskImageKey.CartPayButton, yet its capacity is TextOnly. Its 80-high Border is filled
        /// with Primary and its text uses OnPrimary, so foreground and background come from a
        /// matching palette pair. The text margin "20,0" holds two comma-separated values.
        /// </summary>
        private static UIButtonConfig CreateDefaultPayButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig()
        {
            Role = UIButtonRole.Primary,
            ConfigName = "Bouton payer du panier",
            Capacity = UIButtonCapacity.TextOnly,
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton payer",
                ImageKey = KioskImageKey.CartPayButton,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton payer",
                Height = 80,
                CornerRadius = "10",
                BorderWidth = 0,
                BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
                Margin = "10",
            },
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton payer",
                TextFR = "Commander",
                TextEN = "Order",
                TextES = "Pagar",
                TextDE = "Bezahlen",
                FontSize = 36,
                Margin = "20,0",
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
            },
        };

        /// <summary>
        /// The back button keeps the pay button's height of 80, corner radius "10" and margin "10".
        /// It differs in its Secondary role, its Surface/OnSurface colors, having no Image, a text
        /// size of 28 that is not bold, and a text margin of "10,0".
        /// </summary>
        private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig()
        {
            Role = UIButtonRole.Secondary,
            ConfigName = "Bouton retour du panier",
            Capacity = UIButtonCapacity.TextOnly,
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton retour",
                Height = 80,
                CornerRadius = "10",
                BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
                BorderWidth = 0,
                Margin = "10"
            },
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton retour",
                TextFR = "Continuer mes achats",
                TextEN = "Continue Shopping",
                TextES = "Continuar comprando",
                TextDE = "Einkauf fortsetzen",
                FontSize = 28,
                Margin = "10,0",
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
            },
        };

        /// <summary>
        /// Each language's badge text holds a {0} composite-format placeholder. Whatever formats it
        /// with string.Format-style substitution must pass at least one argument, for example 3
        /// gives "3 item". The default wording in every language is singular.
        /// </summary>
        private static UITextConfig CreateDefaultArticleCountBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.ReadOnlyWithoutSize,
            ConfigName = "Pastille nombre d'articles",
            TextFR = "{0} article",
            TextEN = "{0} item",
            TextES = "{0} artículo",
            TextDE = "{0} Artikel",
            FontSize = 20,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        };

        /// <summary>
        /// The total label is the only config here with the Default_All capacity, so it is the most
        /// freely editable. It is colored OnBackground, while the total amount below uses
        /// OnSurface.
        /// </summary>
        private static UITextConfig CreateDefaultTotalLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.Default_All,
            ConfigName = "Label Total",
            TextFR = "Total TTC",
            TextEN = "Total incl. tax",
            TextES = "Total con impuestos",
            TextDE = "Gesamt inkl. MwSt.",
            FontSize = 24,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
        };

        /// <summary>
        /// Unlike TotalLabel, the total amount sets no text in any language and no Height; its
        /// default carries only size 30, bold, vertical centering and an OnSurface color.
        /// </summary>
        private static UITextConfig CreateDefaultTotalPrice(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig()
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.ReadOnly,
            ConfigName = "Montant Total",
            FontSize = 30,
            FontAttributes = EUIFontAttributes.Bold,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        };
    }

}
