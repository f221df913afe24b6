/*
 * Holds the configuration of the global up-sell screen: a data contract that adds three bordered
 * panels (header, body and product area) to what KioskUpSellConfigBase already holds. Each panel
 * setter stores the new instance and raises a change notification only when the held value
 * actually changes. CreateDefault builds a fully populated instance from the private static
 * factories, and each factory call returns a new object, so two default instances never share a
 * panel or button. ApplyPalette lets the base restyle its members first and then passes the
 * palette to each panel that is not null. KioskSection is fixed by the type and always reports
 * ItemUpSelling.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    /// <summary>
    /// Global up-sell screen: adds the header, body and center panels to the shared base layout.
    /// </summary>
    [DataContract]
    public class KioskUpSellGlobalConfig : KioskUpSellConfigBase
    {
        /// <summary>
        /// Field initializers keep the panels non-null after plain construction or deserialization;
        /// CreateDefault still replaces them with new instances.
        /// </summary>
        private Brimera.Objects.UIConfig.UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel();
        private Brimera.Objects.UIConfig.UIBorderConfig _BodyPanel = CreateDefaultBodyPanel();
        private Brimera.Objects.UIConfig.UIBorderConfig _CenterPanel = CreateDefaultCenterPanel();
        /// <summary>
        /// This has no setter and no DataMember, so the section comes from the type itself and
        /// cannot be changed by deserialized data.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.ItemUpSelling;

        /// <summary>
        /// Fond du panneau haut (celui du <see cref="KioskUpSellConfigBase.Title"/>).
        /// </summary>
        [DataMember]
        public Brimera.Objects.UIConfig.UIBorderConfig HeaderPanel
        {
            // This can return null if a caller assigned null through the setter, because nothing
            // here rejects it; ApplyPalette allows for that.
            get => _HeaderPanel;
            set
            {
                // Assigning the value that is already held raises no PropertyChanged event, so
                // listeners only hear about real replacements.
                if (_HeaderPanel != value)
                {
                    // The field is stored before the notification, so a handler that reads
                    // HeaderPanel during the event sees the new panel.
                    _HeaderPanel = value;
                    NotifyPropertyChanged(nameof(HeaderPanel));
                }
            }
        }

        /// <summary>
        /// Fond du panneau principal.
        /// </summary>
        [DataMember]
        public Brimera.Objects.UIConfig.UIBorderConfig BodyPanel
        {
            get => _BodyPanel;
            set
            {
                // This is the same guard as HeaderPanel: re-assigning the held value is silent.
                if (_BodyPanel != value)
                {
                    _BodyPanel = value;
                    NotifyPropertyChanged(nameof(BodyPanel));
                }
            }
        }

        /// <summary>
        /// Zone dédiée aux cartes produit proposées en up-sell.
        /// </summary>
        [DataMember]
        public Brimera.Objects.UIConfig.UIBorderConfig CenterPanel
        {
            get => _CenterPanel;
            set
            {
                if (_CenterPanel != value)
                {
                    // Null is accepted here as well; the palette pass then leaves this panel out.
                    _CenterPanel = value;
                    NotifyPropertyChanged(nameof(CenterPanel));
                }
            }
        }

        /// <summary>
        /// The appearance mode is not used. OverlayBorder is set from CreateDefaultOverlayBorder.
        /// </summary>
        public static KioskUpSellGlobalConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
        {
            // With 3 columns and 260-wide item buttons with a margin of 4, one row needs about 3 *
            // 268 plus 2 gaps of 10, which is about 824.
            return new KioskUpSellGlobalConfig
            {
                ProductColumns = 3,
                ItemSpacing = 10,
                Title = CreateDefaultTitle(),
                DeclineButton = CreateDefaultDeclineButton(),
                ProductItemButton = CreateDefaultProductItemButton(),
                ProductItemPriceText = CreateDefaultProductItemPriceText(),
                HeaderPanel = CreateDefaultHeaderPanel(),
                BodyPanel = CreateDefaultBodyPanel(),
                CenterPanel = CreateDefaultCenterPanel(),
                OverlayBorder = CreateDefaultOverlayBorder(),
                OverrideInfoButton = CreateDefaultOverrideInfoButton()
            };
        }

        public override void ApplyPalette(Brimera.Objects.UIConfig.ColorPalette palette)
        {
            // The base call comes first, so the shared members such as the title and buttons are
            // restyled before the panels this class adds.
            base.ApplyPalette(palette);
            // The null-conditional calls skip any panel that was set to null instead of throwing,
            // so a partly filled configuration can still take a palette.
            HeaderPanel?.ApplyPalette(palette);
            BodyPanel?.ApplyPalette(palette);
            CenterPanel?.ApplyPalette(palette);
        }

        /// <summary>
        /// Adds nothing; the panels added by this class have no text to restyle.
        /// </summary>
        public override void ApplyFont(string fontFamily)
        {
            base.ApplyFont(fontFamily);
        }
        /// <summary>
        /// Only the French and English texts are set, so the Spanish and German titles stay unset.
        /// </summary>
        private static Brimera.Objects.UIConfig.UITextConfig CreateDefaultTitle()
        {
            // At size 32 the title is the largest default text on this screen; the decline button
            // uses 28, product labels 24 and prices 20.
            return new Brimera.Objects.UIConfig.UITextConfig
            {
                ConfigName = "Texte entête upsell global",
                Role = Brimera.Objects.UIConfig.UITextRole.Surface,
                FontSize = 32,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Top,
                TextFR = "Articles supplémentaires ?",
                TextEN = "Additional items?"
            };
        }

        /// <summary>
        /// At 900 wide, the overlay leaves about 76 beyond the roughly 824 that CreateDefault
        /// estimates for a row of three product buttons. At 700 high, it holds one row of 330-high
        /// buttons, which take 338 with their margin of 4, plus the title and decline button.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIBorderConfig CreateDefaultOverlayBorder()
        {
            // With a zero border width and a transparent color, no outline is drawn, and only the
            // corner radius of 10 shapes the overlay's background.
            return new Brimera.Objects.UIConfig.UIBorderConfig
            {
                Role = Brimera.Objects.UIConfig.UIBorderRole.Surface,
                ConfigName = "Bordure overlay upsell global",
                Height = 700,
                Width = 900,
                BorderWidth = 0,
                BorderColor = "Transparent",
                CornerRadius = "10"
            };
        }
        /// <summary>
        /// The button is text only; its border sets a height but no width, so the width depends on
        /// the layout.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIButtonConfig CreateDefaultDeclineButton()
        {
            // The border margin "4,4,4,0" leaves no space below the button, while the text margin
            // "10,0" pads the label by 10 on the left and right only.
            return new Brimera.Objects.UIConfig.UIButtonConfig
            {
                ConfigName = "Bouton Continuer",
                Role = Brimera.Objects.UIConfig.UIButtonRole.Secondary,
                Capacity = Brimera.Objects.UIConfig.UIButtonCapacity.TextOnly,
                Text = new Brimera.Objects.UIConfig.UITextConfig
                {
                    ConfigName = "Texte du bouton Continuer",
                    TextFR = "Continuer",
                    TextEN = "Continue",
                    Margin = "10,0",
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    FontSize = 28,
                    Capacity = Brimera.Objects.UIConfig.UITextCapacity.Default_NormalWithoutSize
                },
                Border = new Brimera.Objects.UIConfig.UIBorderConfig
                {
                    ConfigName = "Forme du bouton Continuer",
                    Height = 60,
                    CornerRadius = "10",
                    BorderWidth = 0,
                    Margin = "4,4,4,0"
                }
            };
        }

        /// <summary>
        /// The product name comes from the register's translation and is read-only; the static
        /// texts here serve as a preview placeholder.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIButtonConfig CreateDefaultProductItemButton()
        {
            // The three capacity flags are combined with a bitwise OR, so this one button allows
            // its text, its border and its image to be edited. The 150x150 image fits inside the
            // 260x330 border, which leaves 180 of height for the label. The border color is read
            // from KioskAppearanceConfig.DefaultPalette.Outline each time this factory runs.
            return new Brimera.Objects.UIConfig.UIButtonConfig
            {
                Role = Brimera.Objects.UIConfig.UIButtonRole.Selectable,
                ConfigName = "Forme du bouton produit upsell global",
                Capacity = Brimera.Objects.UIConfig.UIButtonCapacity.CanEditText
                           | Brimera.Objects.UIConfig.UIButtonCapacity.CanEditBorder
                           | Brimera.Objects.UIConfig.UIButtonCapacity.CanEditImage,
                Text = new Brimera.Objects.UIConfig.UITextConfig
                {
                    TextFR = "Libellé produit",
                    TextEN = "Product label",
                    ConfigName = "Texte du bouton item produit",
                    FontSize = 24,
                    VerticalTextAlignment = EVerticalAlignment.Top,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    FontAttributes = Brimera.Objects.UIConfig.EUIFontAttributes.None,
                    Text = "Libellé produit",
                    Capacity = Brimera.Objects.UIConfig.UITextCapacity.ReadOnly_TextTranslatedOnCaisse
                },
                Border = new Brimera.Objects.UIConfig.UIBorderConfig
                {
                    ConfigName = "Forme du bouton item produit",
                    CornerRadius = "10",
                    Margin = "4",
                    Height = 330,
                    Width = 260,
                    BorderWidth = 2,
                    Capacity = Brimera.Objects.UIConfig.UIBorderCapacity.Default_All_Without_Margin,
                    BorderColor = KioskAppearanceConfig.DefaultPalette.Outline
                },
                Image = new Brimera.Objects.UIConfig.UIImageConfig
                {
                    ConfigName = "Image du bouton item produit",
                    ImageKey = KioskImageKey.OrderMainProductItemButton,
                    Height = 150,
                    Width = 150,
                    StretchMode = Brimera.Objects.UIConfig.EStretchMode.Uniform,
                    Capacity = Brimera.Objects.UIConfig.UIImageCapacity.Default_Aspect,
                    BackColor = "Transparent"
                }
            };
        }

        /// <summary>
        /// No text is set on this config, only its styling and a fixed height of 40. Its ReadOnly
        /// capacity marks it as a display element, unlike the editable product button.
        /// </summary>
        private static Brimera.Objects.UIConfig.UITextConfig CreateDefaultProductItemPriceText()
        {
            return new Brimera.Objects.UIConfig.UITextConfig
            {
                ConfigName = "Prix du produit upsell global",
                Role = Brimera.Objects.UIConfig.UITextRole.Surface,
                FontSize = 20,
                Height = 40,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                FontAttributes = Brimera.Objects.UIConfig.EUIFontAttributes.None,
                Capacity = Brimera.Objects.UIConfig.UITextCapacity.ReadOnly
            };
        }

        /// <summary>
        /// Only the back color is listed as editable. Because the border is zero wide and
        /// transparent, the panel shows nothing but its background.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIBorderConfig CreateDefaultHeaderPanel()
        {
            return new Brimera.Objects.UIConfig.UIBorderConfig
            {
                Role = Brimera.Objects.UIConfig.UIBorderRole.Surface,
                ConfigName = "Panneau entête upsell global",
                Capacity = Brimera.Objects.UIConfig.UIBorderCapacity.CanEditBackColor,
                BorderWidth = 0,
                BorderColor = "Transparent"
            };
        }

        /// <summary>
        /// This is the only panel with the Background role; the header and product area use
        /// Surface, so the body is styled under a different role from the other two.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIBorderConfig CreateDefaultBodyPanel()
        {
            return new Brimera.Objects.UIConfig.UIBorderConfig
            {
                Role = Brimera.Objects.UIConfig.UIBorderRole.Background,
                ConfigName = "Panneau body upsell global",
                Capacity = Brimera.Objects.UIConfig.UIBorderCapacity.CanEditBackColor,
                BorderWidth = 0,
                BorderColor = "Transparent"
            };
        }

        /// <summary>
        /// This is the only panel with its own back color (WhiteSmoke), a corner radius of 10 and a
        /// margin of 4. Its border width and color are editable even though both start invisible at
        /// 0 and Transparent.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIBorderConfig CreateDefaultCenterPanel()
        {
            return new Brimera.Objects.UIConfig.UIBorderConfig
            {
                Role = Brimera.Objects.UIConfig.UIBorderRole.Surface,
                ConfigName = "Zone produits upsell global",
                Capacity = Brimera.Objects.UIConfig.UIBorderCapacity.CanEditBorderWidth
                           | Brimera.Objects.UIConfig.UIBorderCapacity.CanEditBackColor
                           | Brimera.Objects.UIConfig.UIBorderCapacity.CanEditBorderColor,
                BackColor = "WhiteSmoke",
                CornerRadius = "10",
                Margin = "4",
                BorderWidth = 0,
                BorderColor = "Transparent"
            };
        }

        /// <summary>
        /// The glyph is an icon-font code point drawn at size 38.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIImageButtonConfig CreateDefaultOverrideInfoButton()
        {
            // Unlike the other defaults, no Role is set here. The color is given directly as
            // Black, and the size is a single value of 38 rather than a separate width and height.
            return new Brimera.Objects.UIConfig.UIImageButtonConfig
            {
                ConfigName = "Image information produit (upsell)",
                Capacity = Brimera.Objects.UIConfig.UIImageButtonCapacity.Default_All_Without_Margin,
                Size = 38,
                Margin = "4",
                Color = "Black",
                Glyph = "\uE88E"
            };
        }
    }
}
