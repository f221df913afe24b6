/*
 * Holds the editable appearance of the kiosk loyalty screen: its header text, login, skip and back
 * buttons, wallpaper, and an identification panel with a title, name and phone labels, a confirm
 * button and a frame. Each member starts from a private static factory that builds a fixed default
 * with French, English, Spanish and German texts. CreateDefault builds a fresh instance through
 * those same factories. ApplyPalette and ApplyFont push a shared palette or font family down to
 * the members that are not null. Each public property is a serialized data member whose setter
 * raises a change notification only when the assigned value differs.
 */
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using System.Drawing;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk {
    /// <summary>
    /// Only the properties marked [DataMember] take part in the data contract; the private backing
    /// fields below are not marked.
    /// </summary>
    [DataContract]
    public class KioskLoyaltyConfig : KioskConfigBase, IKioskAppearanceSection {
        /// <summary>
        /// These initializers give every instance, even one made with a plain new, its own default
        /// member objects from the factories below. CreateDefault then replaces nine of them
        /// through the property setters.
        /// </summary>
        private UITextConfig _Title = CreateDefaultTitle();
        private UIButtonConfig _BackButton = CreateDefaultBackButton();
        /// <summary>
        /// The wallpaper has no factory, and CreateDefault does not assign it. Its default image
        /// key, Fill stretch mode and minimal capacity are therefore set only here.
        /// </summary>
        private UIImageConfig _WallPaper = new UIImageConfig() {
            ImageKey = KioskImageKey.LoyaltyWallPaper,
            ConfigName = "Arrière plan de l'écran de fidélité",
            StretchMode = EStretchMode.Fill,
            Capacity = UIImageCapacity.Default_Min
        };
        private UIButtonConfig _SkipButton = CreateDefaultSkipButton();
        private UIButtonConfig _LogButton = CreateDefaultLogButton();
        private UITextConfig _IdentificationTitle = CreateDefaultIdentificationTitle();
        private UITextConfig _NameFieldLabel = CreateDefaultNameFieldLabel();
        private UITextConfig _PhoneFieldLabel = CreateDefaultPhoneFieldLabel();
        private UIButtonConfig _ConfirmButton = CreateDefaultConfirmButton();
        private UIBorderConfig _IdentificationBorder = CreateDefaultIdentificationBorder();

        /// <summary>
        /// Reports Loyalty as this configuration's section. KioskLoyaltyOffersConfig returns the
        /// same value.
        /// </summary>
        public override EKioskSection KioskSection {
            get {
                return EKioskSection.Loyalty;
            }
        }

        /// <summary>
        /// Applies the palette member by member, and each ?. skips a member that is null instead of
        /// throwing. The wallpaper is not asked to apply the palette itself; only its BackColor is
        /// overwritten with palette.Surface. So a null palette throws a NullReferenceException here
        /// whenever WallPaper is set.
        /// </summary>
        public void ApplyPalette(ColorPalette palette) {
            Title?.ApplyPalette(palette);
            LogButton?.ApplyPalette(palette);
            SkipButton?.ApplyPalette(palette);
            BackButton?.ApplyPalette(palette);
            IdentificationTitle?.ApplyPalette(palette);
            NameFieldLabel?.ApplyPalette(palette);
            PhoneFieldLabel?.ApplyPalette(palette);
            ConfirmButton?.ApplyPalette(palette);
            IdentificationBorder?.ApplyPalette(palette);
            if (WallPaper != null) {
                WallPaper.BackColor = palette.Surface;
            }
        }

        /// <summary>
        /// Passes the font family to the eight text-bearing members only. IdentificationBorder and
        /// WallPaper are not included, so a font change never reaches them. Null members are
        /// skipped.
        /// </summary>
        public void ApplyFont(string fontFamily) {
            Title?.ApplyFont(fontFamily);
            LogButton?.ApplyFont(fontFamily);
            SkipButton?.ApplyFont(fontFamily);
            BackButton?.ApplyFont(fontFamily);
            IdentificationTitle?.ApplyFont(fontFamily);
            NameFieldLabel?.ApplyFont(fontFamily);
            PhoneFieldLabel?.ApplyFont(fontFamily);
            ConfirmButton?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// Builds a new instance and overwrites every member except WallPaper with fresh factory
        /// output for the given mode, so each instance owns its member objects. Each assignment
        /// goes through its setter. The field already holds the instance made by its initializer,
        /// so a change notification is raised for every value that compares unequal to it.
        /// WallPaper keeps its initializer value.
        /// </summary>
        public static KioskLoyaltyConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) {
            return new KioskLoyaltyConfig() {
                Title = CreateDefaultTitle(appearanceMode),
                LogButton = CreateDefaultLogButton(appearanceMode),
                SkipButton = CreateDefaultSkipButton(appearanceMode),
                BackButton = CreateDefaultBackButton(appearanceMode),
                IdentificationTitle = CreateDefaultIdentificationTitle(appearanceMode),
                NameFieldLabel = CreateDefaultNameFieldLabel(appearanceMode),
                PhoneFieldLabel = CreateDefaultPhoneFieldLabel(appearanceMode),
                ConfirmButton = CreateDefaultConfirmButton(appearanceMode),
                IdentificationBorder = CreateDefaultIdentificationBorder(appearanceMode)
            };
        }

        /// <summary>
        /// Header default: 36-point centered text in a 600 by 100 box with no margin, using role
        /// Background. Its fore color is the value of
        /// KioskAppearanceConfig.DefaultPalette.OnBackground read when this factory runs.
        /// </summary>
        private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UITextConfig {
                Role = UITextRole.Background,
                ConfigName = "Texte entête",
                TextFR = "Vous avez un compte fidélité ?",
                TextEN = "Do you have a loyalty account?",
                TextES = "¿Tiene una cuenta de fidelización?",
                TextDE = "Haben Sie ein Kundenkonto?",
                FontSize = 36,
                Margin = "0,0,0,0",
                Height = 100,
                Width = 600,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground
            };
        }

        /// <summary>
        /// Login button default: primary role, with editable text, border and image, a 500 by 60
        /// shape with radius 20 and no border line. Its margin "4,400,4,4" differs from the skip
        /// button's uniform "4" only in its second component, 400.
        /// </summary>
        private static UIButtonConfig CreateDefaultLogButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIButtonConfig {
                Role = UIButtonRole.Primary,
                ConfigName = "Bouton se connecter (fidélité)",
                Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
                Image = new UIImageConfig {
                    ConfigName = "Image du bouton se connecter (fidélité)",
                    ImageKey = KioskImageKey.LogButton
                },
                Text = new UITextConfig {
                    ConfigName = "Texte du bouton se connecter (fidélité)",
                    TextFR = "Se connecter",
                    TextEN = "Login in",
                    TextES = "Iniciar sesión",
                    TextDE = "Anmelden",
                    FontSize = 36,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    Capacity = UITextCapacity.Default_NormalWithoutSize
                },
                Border = new UIBorderConfig {
                    ConfigName = "Forme du bouton manger sur place",
                    Height = 60,
                    CornerRadius = "20",
                    Width = 500,
                    BorderWidth = 0,
                    Margin = "4,400,4,4"
                }
            };
        }

        /// <summary>
        /// Skip button default: secondary role, with the same 500 by 60 shape, 36-point centered
        /// text and editing capacities as the login button, and a uniform margin of 4.
        /// </summary>
        private static UIButtonConfig CreateDefaultSkipButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIButtonConfig {
                Role = UIButtonRole.Secondary,
                ConfigName = "Bouton passer fidélité",
                Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
                Image = new UIImageConfig {
                    ConfigName = "Image du bouton passer (fidélité)",
                    ImageKey = KioskImageKey.SkipButton
                },
                Text = new UITextConfig {
                    ConfigName = "Texte du bouton passer (fidélité)",
                    TextFR = "Passer",
                    TextEN = "Skip",
                    TextES = "Omitir",
                    TextDE = "Überspringen",
                    FontSize = 36,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    Capacity = UITextCapacity.Default_NormalWithoutSize
                },
                Border = new UIBorderConfig {
                    ConfigName = "Forme du bouton passer (fidélité)",
                    Height = 60,
                    CornerRadius = "20",
                    Width = 500,
                    BorderWidth = 0,
                    Margin = "4"
                }
            };
        }

        /// <summary>
        /// Back button default: 24-point text on a 520 by 60 border with radius 10 and margin
        /// "0,0,0,10". Its colors come from DefaultPalette.OnSecondary and
        /// DefaultPalette.Secondary. It sets no Capacity, and Image is an empty UIImageConfig, so
        /// Image is not null by default.
        /// </summary>
        private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIButtonConfig {
                ConfigName = "Bouton Retour général",
                Role = UIButtonRole.Secondary,
                Text = new UITextConfig() {
                    TextFR = "Retour",
                    TextEN = "Back",
                    TextDE = "Zurück",
                    TextES = "Volver",
                    FontSize = 24,
                    ForeColor = KioskAppearanceConfig.DefaultPalette.OnSecondary,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    ConfigName = "Texte du bouton Retour",
                    Capacity = UITextCapacity.Default_NormalWithoutSize
                },
                Border = new UIBorderConfig() {
                    Height = 60,
                    Width = 520,
                    CornerRadius = "10",
                    Margin = "0,0,0,10",
                    BorderWidth = 0,
                    BackColor = KioskAppearanceConfig.DefaultPalette.Secondary,
                    ConfigName = "Forme du bouton Retour"
                },
                Image = new UIImageConfig()
            };
        }

        /// <summary>
        /// Identification panel title: bold 24-point centered text, 64 high, with Surface role and
        /// a transparent background.
        /// </summary>
        private static UITextConfig CreateDefaultIdentificationTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UITextConfig {
                Role = UITextRole.Surface,
                ConfigName = "Titre identification fidélité",
                TextFR = "Content de te revoir !",
                TextEN = "Welcome back!",
                TextES = "¡Encantado de volver a verte!",
                TextDE = "Schön, dich wiederzusehen!",
                FontSize = 24,
                Height = 64,
                BackColor = "Transparent",
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            };
        }

        /// <summary>
        /// Name field label: left-aligned, vertically centered 18-point text with Surface role and
        /// no fixed size. The German and English texts are the same word. The phone label below
        /// uses the same layout.
        /// </summary>
        private static UITextConfig CreateDefaultNameFieldLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UITextConfig {
                Role = UITextRole.Surface,
                ConfigName = "Libellé champ nom (fidélité)",
                TextFR = "Nom",
                TextEN = "Name",
                TextES = "Nombre",
                TextDE = "Name",
                FontSize = 18,
                HorizontalTextAlignment = EHorizontalAlignment.Left,
                VerticalTextAlignment = EVerticalAlignment.Center
            };
        }

        private static UITextConfig CreateDefaultPhoneFieldLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UITextConfig {
                Role = UITextRole.Surface,
                ConfigName = "Libellé champ téléphone (fidélité)",
                TextFR = "Numéro de téléphone",
                TextEN = "Phone number",
                TextES = "Número de teléfono",
                TextDE = "Telefonnummer",
                FontSize = 18,
                HorizontalTextAlignment = EHorizontalAlignment.Left,
                VerticalTextAlignment = EVerticalAlignment.Center
            };
        }

        /// <summary>
        /// Identification confirm button: TextOnly capacity and no Image, unlike the login and skip
        /// buttons. Its 56-high border sets no Width and takes its background from
        /// DefaultPalette.Primary.
        /// </summary>
        private static UIButtonConfig CreateDefaultConfirmButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIButtonConfig {
                Role = UIButtonRole.Primary,
                ConfigName = "Bouton valider identification (fidélité)",
                Capacity = UIButtonCapacity.TextOnly,
                Text = new UITextConfig {
                    ConfigName = "Texte du bouton valider (fidélité)",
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
                    ConfigName = "Forme du bouton valider (fidélité)",
                    Height = 56,
                    CornerRadius = "10",
                    BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
                    BorderWidth = 0,
                    Margin = "4"
                }
            };
        }

        /// <summary>
        /// Identification frame: a 420 by 420 Surface panel with radius 16, zero border width and a
        /// transparent border color. Its Capacity flags allow editing only the background color,
        /// height, width and corner radius.
        /// </summary>
        private static UIBorderConfig CreateDefaultIdentificationBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) {
            return new UIBorderConfig {
                Role = UIBorderRole.Surface,
                ConfigName = "Fenêtre identification fidélité",
                Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
                Height = 420,
                Width = 420,
                CornerRadius = "16",
                BorderWidth = 0,
                BorderColor = "Transparent",
                BackColor = KioskAppearanceConfig.DefaultPalette.Surface
            };
        }

        /// <summary>
        /// Every property below follows this pattern. The setter stores the value and raises
        /// NotifyPropertyChanged with the property's own name only when the value compares unequal
        /// with !=, so reassigning the same instance raises nothing. A value may also be set to
        /// null, and ApplyPalette and ApplyFont then skip that member.
        /// </summary>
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
        public UIButtonConfig BackButton {
            get => _BackButton;
            set {
                if (_BackButton != value) {
                    _BackButton = value;
                    NotifyPropertyChanged(nameof(BackButton));
                }
            }
        }

        /// <summary>
        /// Setting WallPaper to null makes ApplyPalette skip its background color update, which is
        /// the only place palette.Surface is read directly.
        /// </summary>
        [DataMember]
        public UIImageConfig WallPaper {
            get => _WallPaper;
            set {
                if (_WallPaper != value) {
                    _WallPaper = value;
                    NotifyPropertyChanged(nameof(WallPaper));
                }
            }
        }

        [DataMember]
        public UIButtonConfig SkipButton {
            get => _SkipButton;
            set {
                if (_SkipButton != value) {
                    _SkipButton = value;
                    NotifyPropertyChanged(nameof(SkipButton));
                }
            }
        }

        [DataMember]
        public UIButtonConfig LogButton {
            get => _LogButton;
            set {
                if (_LogButton != value) {
                    _LogButton = value;
                    NotifyPropertyChanged(nameof(LogButton));
                }
            }
        }

        [DataMember]
        public UITextConfig IdentificationTitle {
            get => _IdentificationTitle;
            set {
                if (_IdentificationTitle != value) {
                    _IdentificationTitle = value;
                    NotifyPropertyChanged(nameof(IdentificationTitle));
                }
            }
        }

        [DataMember]
        public UITextConfig NameFieldLabel {
            get => _NameFieldLabel;
            set {
                if (_NameFieldLabel != value) {
                    _NameFieldLabel = value;
                    NotifyPropertyChanged(nameof(NameFieldLabel));
                }
            }
        }

        [DataMember]
        public UITextConfig PhoneFieldLabel {
            get => _PhoneFieldLabel;
            set {
                if (_PhoneFieldLabel != value) {
                    _PhoneFieldLabel = value;
                    NotifyPropertyChanged(nameof(PhoneFieldLabel));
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

        [DataMember]
        public UIBorderConfig IdentificationBorder {
            get => _IdentificationBorder;
            set {
                if (_IdentificationBorder != value) {
                    _IdentificationBorder = value;
                    NotifyPropertyChanged(nameof(IdentificationBorder));
                }
            }
        }
    }
}
