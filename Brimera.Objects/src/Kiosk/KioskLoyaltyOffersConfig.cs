/*
 * Holds the appearance of the loyalty offers window: its frame, title, points balance label, a
 * shared offer button style, a confirm button and an icon close button. Private static factories
 * build fixed defaults with four-language texts, and both the field initializers and CreateDefault
 * use them. ApplyPalette pushes colors to every member that is not null. Before that, it changes a
 * close button whose role is None to Surface. ApplyFont reaches only the four text-bearing
 * members. The properties are serialized data members that raise a change notification only when
 * their value changes.
 */
using System.Runtime.Serialization;
using Brimera.Objects;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk {
    [DataContract]
    public class KioskLoyaltyOffersConfig : KioskConfigBase, IKioskAppearanceSection {
        /// <summary>
        /// Initializers give even a plain new instance its own default members; CreateDefault
        /// replaces all six through the setters.
        /// </summary>
        private UIBorderConfig _Border = CreateDefaultBorder();
        private UITextConfig _Title = CreateDefaultTitle();
        private UITextConfig _PointsLabel = CreateDefaultPointsLabel();
        private UIButtonConfig _OfferButton = CreateDefaultOfferButton();
        private UIButtonConfig _ConfirmButton = CreateDefaultConfirmButton();
        private UIImageButtonConfig _CloseButton = CreateDefaultCloseButton();

        /// <summary>
        /// Returns the same section value as KioskLoyaltyConfig, so both configurations report
        /// Loyalty.
        /// </summary>
        public override EKioskSection KioskSection {
            get {
                return EKioskSection.Loyalty;
            }
        }

        /// <summary>
        /// Applies the palette to each member that is not null. The close button comes last because
        /// its role is checked and possibly changed first.
        /// </summary>
        public void ApplyPalette(ColorPalette palette) {
            Title?.ApplyPalette(palette);
            PointsLabel?.ApplyPalette(palette);
            OfferButton?.ApplyPalette(palette);
            ConfirmButton?.ApplyPalette(palette);
            Border?.ApplyPalette(palette);

            // A close button whose role is None is switched to Surface, and the change stays on
            // the object. Then the palette is applied with that role. With a null CloseButton the
            // left side is null, null == None is false, and both steps are skipped without error.
            if (CloseButton?.Role == UITextRole.None) {
                CloseButton.Role = UITextRole.Surface;
            }

            CloseButton?.ApplyPalette(palette);
        }

        /// <summary>
        /// Border and CloseButton are not given the font family, so font changes leave the frame
        /// and the close icon unchanged.
        /// </summary>
        public void ApplyFont(string fontFamily) {
            Title?.ApplyFont(fontFamily);
            PointsLabel?.ApplyFont(fontFamily);
            OfferButton?.ApplyFont(fontFamily);
            ConfirmButton?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// Replaces all six members with fresh factory output for the given mode, each through its
        /// setter, so each instance owns its member objects.
        /// </summary>
        public static KioskLoyaltyOffersConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) {
            return new KioskLoyaltyOffersConfig() {
                Border = CreateDefaultBorder(appearanceMode),
                Title = CreateDefaultTitle(appearanceMode),
                PointsLabel = CreateDefaultPointsLabel(appearanceMode),
                OfferButton = CreateDefaultOfferButton(appearanceMode),
                ConfirmButton = CreateDefaultConfirmButton(appearanceMode),
                CloseButton = CreateDefaultCloseButton(appearanceMode)
            };
        }

        /// <summary>
        /// Frame default: a 600 wide by 850 high Surface panel with radius 20, zero border width
        /// and a transparent border color. Its editing capacities are the same as those of the
        /// loyalty identification frame.
        /// </summary>
        private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIBorderConfig {
                Role = UIBorderRole.Surface,
                ConfigName = "Fenêtre mes offres",
                Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
                Height = 850,
                Width = 600,
                CornerRadius = "20",
                BorderWidth = 0,
                BorderColor = "Transparent",
                BackColor = KioskAppearanceConfig.DefaultPalette.Surface
            };
        }

        private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UITextConfig {
                Role = UITextRole.Surface,
                ConfigName = "Titre écran mes offres",
                TextFR = "Mes offres",
                TextEN = "My offers",
                TextES = "Mis ofertas",
                TextDE = "Meine Angebote",
                FontSize = 26,
                Height = 64,
                BackColor = "Transparent",
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            };
        }

        /// <summary>
        /// Points label default: left-aligned 12-point uppercase text with Surface role, the
        /// smallest font size among these loyalty defaults.
        /// </summary>
        private static UITextConfig CreateDefaultPointsLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UITextConfig {
                Role = UITextRole.Surface,
                ConfigName = "Libellé du solde de points",
                TextFR = "POINTS DISPONIBLES",
                TextEN = "POINTS AVAILABLE",
                TextES = "PUNTOS DISPONIBLES",
                TextDE = "VERFÜGBARE PUNKTE",
                FontSize = 12,
                HorizontalTextAlignment = EHorizontalAlignment.Left,
                VerticalTextAlignment = EVerticalAlignment.Center
            };
        }

        /// <summary>
        /// Offer button default: its Text sets no wording, only styling: bold 16-point centered
        /// text with margin "6,4" colored from DefaultPalette.OnSurface. The 220 by 300 Surface
        /// border holds a 120 by 120 image with Uniform stretch.
        /// </summary>
        private static UIButtonConfig CreateDefaultOfferButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIButtonConfig {
                Role = UIButtonRole.Surface,
                ConfigName = "Bouton offre",
                Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
                Image = new UIImageConfig {
                    ConfigName = "Image de l'offre",
                    ImageKey = KioskImageKey.LoyaltyOfferButton,
                    Height = 120,
                    Width = 120,
                    StretchMode = EStretchMode.Uniform,
                    Capacity = UIImageCapacity.Default_Aspect
                },
                Text = new UITextConfig {
                    ConfigName = "Texte du bouton offre",
                    FontSize = 16,
                    ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    Margin = "6,4",
                    FontAttributes = EUIFontAttributes.Bold,
                    Capacity = UITextCapacity.Default_NormalWithoutSize
                },
                Border = new UIBorderConfig {
                    ConfigName = "Forme du bouton offre",
                    Height = 300,
                    Width = 220,
                    CornerRadius = "16",
                    BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
                    BorderColor = "Transparent",
                    BorderWidth = 0,
                    Margin = "6"
                }
            };
        }

        /// <summary>
        /// Confirm button default, matching the loyalty screen's confirm button in role, capacity,
        /// texts and border except that it fixes the Width at 200.
        /// </summary>
        private static UIButtonConfig CreateDefaultConfirmButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIButtonConfig {
                Role = UIButtonRole.Primary,
                ConfigName = "Bouton valider mes offres",
                Capacity = UIButtonCapacity.TextOnly,
                Text = new UITextConfig {
                    ConfigName = "Texte du bouton valider (offres)",
                    TextFR = "Valider",
                    TextEN = "Confirm",
                    TextES = "Confirmar",
                    TextDE = "Bestätigen",
                    FontSize = 20,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    Capacity = UITextCapacity.Default_NormalWithoutSize
                },
                Border = new UIBorderConfig {
                    ConfigName = "Forme du bouton valider (offres)",
                    Height = 56,
                    Width = 200,
                    CornerRadius = "10",
                    BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
                    BorderWidth = 0,
                    Margin = "4"
                }
            };
        }

        /// <summary>
        /// Close button default: a glyph icon of size 48, margin 4, colored from
        /// DefaultPalette.OnSurface, with every image-button capacity enabled. Its role is typed as
        /// UITextRole rather than a button role. It starts as Surface, so the None check in
        /// ApplyPalette acts only on roles changed or loaded later.
        /// </summary>
        private static UIImageButtonConfig CreateDefaultCloseButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIImageButtonConfig {
                ConfigName = "Bouton fermeture mes offres",
                Role = UITextRole.Surface,
                Capacity = UIImageButtonCapacity.Default_All,
                Size = 48,
                Margin = "4",
                Color = KioskAppearanceConfig.DefaultPalette.OnSurface,
                Glyph = "\uE5CD"
            };
        }

        /// <summary>
        /// As in KioskLoyaltyConfig, each setter stores the value and raises NotifyPropertyChanged
        /// with the property's name only when it compares unequal with !=.
        /// </summary>
        [DataMember]
        public UIBorderConfig Border {
            get => _Border;
            set {
                if (_Border != value) {
                    _Border = value;
                    NotifyPropertyChanged(nameof(Border));
                }
            }
        }

        [DataMember]
        public UITextConfig Title {
            get => _Title;
            set {
                if (_Title != value) {
                    _Title = value;
                    NotifyPropertyChanged(nameof(Title));
                }
            }
        }

        [DataMember]
        public UITextConfig PointsLabel {
            get => _PointsLabel;
            set {
                if (_PointsLabel != value) {
                    _PointsLabel = value;
                    NotifyPropertyChanged(nameof(PointsLabel));
                }
            }
        }

        [DataMember]
        public UIButtonConfig OfferButton {
            get => _OfferButton;
            set {
                if (_OfferButton != value) {
                    _OfferButton = value;
                    NotifyPropertyChanged(nameof(OfferButton));
                }
            }
        }

        [DataMember]
        public UIButtonConfig ConfirmButton {
            get => _ConfirmButton;
            set {
                if (_ConfirmButton != value) {
                    _ConfirmButton = value;
                    NotifyPropertyChanged(nameof(ConfirmButton));
                }
            }
        }

        /// <summary>
        /// A null CloseButton is tolerated: ApplyPalette then skips both the role check and the
        /// palette call.
        /// </summary>
        [DataMember]
        public UIImageButtonConfig CloseButton {
            get => _CloseButton;
            set {
                if (_CloseButton != value) {
                    _CloseButton = value;
                    NotifyPropertyChanged(nameof(CloseButton));
                }
            }
        }
    }
}
