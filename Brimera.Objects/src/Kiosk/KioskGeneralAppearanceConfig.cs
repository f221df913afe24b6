/*
 * Holds the general appearance settings: a colour palette, accessibility sizing, two layout
 * settings, a product column count, and the images, buttons, border and text configs. Each member
 * starts from a private factory, and each setter raises NotifyPropertyChanged only on a real
 * change. ApplyPalette stores a clone of the given palette, fills in roles left as None, then
 * passes the stored palette to every sub-config, while ApplyFont reaches only the button and text
 * configs. CreateDefault builds an instance and runs ApplyPalette with either the light or the
 * dark palette.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskGeneralAppearanceConfig : BaseObject, IKioskAppearanceSection
    {
        /// <summary>
        /// Takes the result of DefaultPalette.Clone(), not the static DefaultPalette object itself.
        /// ApplyPalette follows the same pattern by cloning whatever palette it is given.
        /// </summary>
        private ColorPalette _Palette = KioskAppearanceConfig.DefaultPalette.Clone();
        /// <summary>
        /// Pixel height used by AccessibilityHeightPercentOrDefault whenever no percentage is
        /// stored. The default of 960 works out to 50 percent there.
        /// </summary>
        private int _AccessibilityHeight = 960;
        /// <summary>
        /// Null means no percentage has been stored, which sends
        /// AccessibilityHeightPercentOrDefault to the pixel-based computation.
        /// </summary>
        private int? _AccessibilityHeightPercent;
        private bool _IsAccessibilityEnabled = true;
        private bool _IsOrderLayoutVertical = true;
        /// <summary>
        /// Nothing in the setter bounds this value, so zero or a negative column count is stored as
        /// given.
        /// </summary>
        private int _ProductColumns = 3;
        private UIImageConfig _WallPaper = CreateDefaultWallPaper();
        private UIImageConfig _Banner = CreateDefaultBanner();
        private UIImageButtonConfig _InfoButton = CreateDefaultInfoButton();
        private UIImageButtonConfig _CloseButton = CreateDefaultCloseButton();
        private UIBorderConfig _Border = CreateDefaultBorder();
        private UIButtonConfig _PMRButton = CreateDefaultPMRButton();
        private UIImageButtonConfig _PMRGlyph = CreateDefaultPMRGlyph();
        private UIImageConfig _PmrWallPaper = CreateDefaultPmrWallPaper();
        private UIButtonConfig _LanguageButton = CreateDefaultLanguageButton();
        private UIButtonConfig _CGVButton = CreateDefaultCGVButton();
        private UITextConfig _Text = CreateDefaultText();
        private UIButtonConfig _OkButton = CreateDefaultOkButton();

        [DataMember]
        public ColorPalette Palette
        {
            get => _Palette;
            set
            {
                // Like every setter in this class, it notifies only when the new value differs by
                // !=, so reassigning the current value is silent.
                if (_Palette != value)
                {
                    _Palette = value;
                    NotifyPropertyChanged(nameof(Palette));
                }
            }
        }

        [DataMember]
        public int AccessibilityHeight
        {
            get => _AccessibilityHeight;
            set
            {
                if (_AccessibilityHeight != value)
                {
                    _AccessibilityHeight = value;
                    NotifyPropertyChanged(nameof(AccessibilityHeight));
                }
            }
        }

        [DataMember]
        public int? AccessibilityHeightPercent
        {
            get => _AccessibilityHeightPercent;
            set
            {
                if (_AccessibilityHeightPercent != value)
                {
                    _AccessibilityHeightPercent = value;
                    NotifyPropertyChanged(nameof(AccessibilityHeightPercent));
                }
            }
        }

        /// <summary>
        /// This is not a DataMember, so it is computed on each read and is not serialized. Example:
        /// with no percent stored, a height of 960 gives 960 / 1920 * 100 = 50.0 and a height of
        /// 1000 gives about 52.08. A stored percent of 40 returns 40 whatever the height.
        /// </summary>
        public double AccessibilityHeightPercentOrDefault
        {
            get
            {
                if (AccessibilityHeightPercent == null)
                {
                    // The cast to double is required: in integer arithmetic 960 / 1920 is 0, so
                    // every height below 1920 would come out as 0 percent.
                    return ((double)AccessibilityHeight / 1920) * 100;
                }

                // The value is known to be non-null here, so the ?? 0 only turns the int? into a
                // plain int, which then widens to double.
                return AccessibilityHeightPercent ?? 0;
            }
        }

        [DataMember]
        public bool IsAccessibilityEnabled
        {
            get => _IsAccessibilityEnabled;
            set
            {
                if (_IsAccessibilityEnabled != value)
                {
                    _IsAccessibilityEnabled = value;
                    NotifyPropertyChanged(nameof(IsAccessibilityEnabled));
                }
            }
        }

        [DataMember]
        public bool IsOrderLayoutVertical  
        {
            get => _IsOrderLayoutVertical;
            set
            {
                if (_IsOrderLayoutVertical != value)
                {
                    _IsOrderLayoutVertical = value;
                    NotifyPropertyChanged(nameof(IsOrderLayoutVertical));
                }
            }
        }

        [DataMember]
        public int ProductColumns
        {
            get => _ProductColumns;
            set
            {
                if (_ProductColumns != value)
                {
                    _ProductColumns = value;
                    NotifyPropertyChanged(nameof(ProductColumns));
                }
            }
        }

        [DataMember]
        public UIImageConfig WallPaper
        {
            get => _WallPaper;
            set
            {
                if (_WallPaper != value)
                {
                    _WallPaper = value;
                    NotifyPropertyChanged(nameof(WallPaper));
                }
            }
        }

        [DataMember]
        public UIImageConfig Banner
        {
            get => _Banner;
            set
            {
                if (_Banner != value)
                {
                    _Banner = value;
                    NotifyPropertyChanged(nameof(Banner));
                }
            }
        }

        [DataMember]
        public UIImageButtonConfig InfoButton
        {
            get => _InfoButton;
            set
            {
                if (_InfoButton != value)
                {
                    _InfoButton = value;
                    NotifyPropertyChanged(nameof(InfoButton));
                }
            }
        }

        [DataMember]
        public UIImageButtonConfig CloseButton
        {
            get => _CloseButton;
            set
            {
                if (_CloseButton != value)
                {
                    _CloseButton = value;
                    NotifyPropertyChanged(nameof(CloseButton));
                }
            }
        }

        [DataMember]
        public UIBorderConfig Border
        {
            get => _Border;
            set
            {
                if (_Border != value)
                {
                    _Border = value;
                    NotifyPropertyChanged(nameof(Border));
                }
            }
        }

        [DataMember]
        public UIButtonConfig PMRButton
        {
            get => _PMRButton;
            set
            {
                if (_PMRButton != value)
                {
                    _PMRButton = value;
                    NotifyPropertyChanged(nameof(PMRButton));
                }
            }
        }

        [DataMember]
        public UIImageButtonConfig PMRGlyph
        {
            get => _PMRGlyph;
            set
            {
                if (_PMRGlyph != value)
                {
                    _PMRGlyph = value;
                    NotifyPropertyChanged(nameof(PMRGlyph));
                }
            }
        }

        [DataMember]
        public UIImageConfig PmrWallPaper
        {
            get => _PmrWallPaper;
            set
            {
                if (_PmrWallPaper != value)
                {
                    _PmrWallPaper = value;
                    NotifyPropertyChanged(nameof(PmrWallPaper));
                }
            }
        }

        [DataMember]
        public UIButtonConfig LanguageButton
        {
            get => _LanguageButton;
            set
            {
                if (_LanguageButton != value)
                {
                    _LanguageButton = value;
                    NotifyPropertyChanged(nameof(LanguageButton));
                }
            }
        }

        [DataMember]
        public UIButtonConfig CGVButton
        {
            get => _CGVButton;
            set
            {
                if (_CGVButton != value)
                {
                    _CGVButton = value;
                    NotifyPropertyChanged(nameof(CGVButton));
                }
            }
        }

        [DataMember]
        public UITextConfig Text
        {
            get => _Text;
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    NotifyPropertyChanged(nameof(Text));
                }
            }
        }

        [DataMember]
        public UIButtonConfig OkButton
        {
            get => _OkButton;
            set
            {
                if (_OkButton != value)
                {
                    _OkButton = value;
                    NotifyPropertyChanged(nameof(OkButton));
                }
            }
        }

        /// <summary>
        /// The order of steps matters. The palette is stored first, so every later step reads the
        /// stored clone rather than the argument. Roles left as None are filled in before the
        /// sub-configs take the palette. The three images get the surface colour directly rather
        /// than through an ApplyPalette call. A null colorPalette throws at the Clone call before
        /// anything is changed.
        /// </summary>
        public void ApplyPalette(ColorPalette colorPalette)
        {
            // Assigning through the property raises a Palette change event whenever the new object
            // differs from the stored one.
            Palette = colorPalette.Clone();

            // A role of None is replaced with the role that member's factory assigns: Secondary
            // here, Surface for CloseButton and Transparent for CGVButton. Any other role is kept
            // as it is. PMRButton, PMRGlyph, LanguageButton, Text and OkButton get no such
            // fallback.
            if (InfoButton?.Role == UITextRole.None)
            {
                InfoButton.Role = UITextRole.Secondary;
            }

            if (CloseButton?.Role == UITextRole.None)
            {
                CloseButton.Role = UITextRole.Surface;
            }

            if (CGVButton?.Role == UIButtonRole.None)
            {
                CGVButton.Role = UIButtonRole.Transparent;
            }

            // Every sub-config receives the stored Palette rather than the argument, and any
            // sub-config that is null is skipped.
            InfoButton?.ApplyPalette(Palette);
            CloseButton?.ApplyPalette(Palette);
            PMRButton?.ApplyPalette(Palette);
            PMRGlyph?.ApplyPalette(Palette);
            LanguageButton?.ApplyPalette(Palette);
            CGVButton?.ApplyPalette(Palette);
            Text?.ApplyPalette(Palette);
            OkButton?.ApplyPalette(Palette);

            // The three image configs take Palette.Surface as their back colour. PmrWallPaper's
            // factory sets no BackColor, so this is the only place it receives one.
            if (WallPaper != null)
            {
                WallPaper.BackColor = Palette.Surface;
            }

            if (PmrWallPaper != null)
            {
                PmrWallPaper.BackColor = Palette.Surface;
            }

            if (Banner != null)
            {
                Banner.BackColor = Palette.Surface;
            }

            Border?.ApplyPalette(Palette);
        }

        /// <summary>
        /// Only the five button and text configs receive the font. This includes PMRButton and
        /// LanguageButton even though their Capacity is ImageOnly. The three image buttons, the
        /// three images and Border are left untouched.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            PMRButton?.ApplyFont(fontFamily);
            LanguageButton?.ApplyFont(fontFamily);
            CGVButton?.ApplyFont(fontFamily);
            Text?.ApplyFont(fontFamily);
            OkButton?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// Only WallPaper, Banner and InfoButton are rebuilt here with the given mode. Every other
        /// member keeps the instance its field initializer created.
        /// </summary>
        public static KioskGeneralAppearanceConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1, bool isDarkTheme = false)
        {
            KioskGeneralAppearanceConfig config = new KioskGeneralAppearanceConfig
            {
                WallPaper = CreateDefaultWallPaper(appearanceMode),
                Banner = CreateDefaultBanner(appearanceMode),
                InfoButton = CreateDefaultInfoButton(appearanceMode),
            };

            // Example: isDarkTheme true selects ColorPalette.BlueDarkPalette, so after
            // ApplyPalette, WallPaper and Banner carry its Surface colour instead of the
            // DefaultPalette.Surface their factories set. ApplyPalette stores a clone rather than
            // the static palette object.
            ColorPalette palette = isDarkTheme ? ColorPalette.BlueDarkPalette : KioskAppearanceConfig.DefaultPalette;
            config.ApplyPalette(palette);
            return config;
        }

        /// <summary>
        /// The two general images differ only in image key and name. Both use Fill stretch and
        /// Default_Normal capacity, and both start with DefaultPalette.Surface as back colour until
        /// ApplyPalette replaces it.
        /// </summary>
        private static UIImageConfig CreateDefaultWallPaper(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIImageConfig
            {
                ImageKey = KioskImageKey.GeneralWallPaper,
                ConfigName = "Arrière plan général",
                StretchMode = EStretchMode.Fill,
                BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
                Capacity = UIImageCapacity.Default_Normal,
            };
        }

        private static UIImageConfig CreateDefaultBanner(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIImageConfig
            {
                ImageKey = KioskImageKey.GeneralBanner,
                ConfigName = "Bannière général",
                StretchMode = EStretchMode.Fill,
                BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
                Capacity = UIImageCapacity.Default_Normal,
            };
        }

        /// <summary>
        /// Unlike the other two images, this one has Default_Min capacity and no BackColor;
        /// ApplyPalette supplies the colour later.
        /// </summary>
        private static UIImageConfig CreateDefaultPmrWallPaper(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIImageConfig
            {
                ImageKey = KioskImageKey.GeneralPmrWallPaper,
                ConfigName = "Arrière plan du mode PMR",
                StretchMode = EStretchMode.Fill,
                Capacity = UIImageCapacity.Default_Min,
            };
        }

        /// <summary>
        /// The info and close image buttons share capacity and margin "4" but differ in role, size
        /// (44 versus 48) and glyph. Each starting Color is the DefaultPalette on-colour of its
        /// role: OnSecondary for Secondary, OnSurface for Surface.
        /// </summary>
        private static UIImageButtonConfig CreateDefaultInfoButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIImageButtonConfig
            {
                ConfigName = "Image information produit",
                Role = UITextRole.Secondary,
                Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
                Size = 44,
                Margin = "4",
                Color = KioskAppearanceConfig.DefaultPalette.OnSecondary,
                Glyph = "\ue88e",
            };
        }

        private static UIImageButtonConfig CreateDefaultCloseButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIImageButtonConfig
            {
                ConfigName = "Image fermeture produit",
                Role = UITextRole.Surface,
                Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
                Size = 48,
                Margin = "4",
                Color = KioskAppearanceConfig.DefaultPalette.OnSurface,
                Glyph = "\ue5cd",
            };
        }

        /// <summary>
        /// These are the defaults for the shared window border: 860 wide, 1000 high, corner radius
        /// "15", margin "10", and no visible border line (width 0, transparent colour).
        /// </summary>
        private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIBorderConfig
            {
                Role = UIBorderRole.Surface,
                ConfigName = "Bordure commune des fenêtres",
                Capacity = UIBorderCapacity.Default_All,
                BorderWidth = 0,
                Height = 1000,
                Width = 860,
                BorderColor = "Transparent",
                CornerRadius = "15",
                Margin = "10",
            };
        }

        /// <summary>
        /// PMRButton and LanguageButton are image-only buttons with the same transparent 54 by 54
        /// shape (corner "8", margin "4", border width 0). This one draws its image by the
        /// GeneralPMRButton key and sets no Role, so ApplyPalette never fills one in for it.
        /// </summary>
        private static UIButtonConfig CreateDefaultPMRButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIButtonConfig
            {
                ConfigName = "Bouton d'accessibilité",
                Capacity = UIButtonCapacity.ImageOnly,
                Image = new UIImageConfig
                {
                    ConfigName = "Image du bouton d'accessibilité",
                    ImageKey = KioskImageKey.GeneralPMRButton,
                },
                Border = new UIBorderConfig
                {
                    ConfigName = "Forme du bouton d'accessibilité",
                    BackColor = "Transparent",
                    Height = 54,
                    CornerRadius = "8",
                    Width = 54,
                    BorderWidth = 0,
                    Margin = "4",
                },
            };
        }

        /// <summary>
        /// The glyph is on the Background role and starts with DefaultPalette.OnBackground, the
        /// on-colour that matches that role. Its size is 34.
        /// </summary>
        private static UIImageButtonConfig CreateDefaultPMRGlyph(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIImageButtonConfig
            {
                ConfigName = "Icône du bouton d'accessibilité",
                Role = UITextRole.Background,
                Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
                Size = 34,
                Color = KioskAppearanceConfig.DefaultPalette.OnBackground,
                Glyph = "\ue914",
            };
        }

        /// <summary>
        /// Unlike PMRButton, the image here has no ImageKey. It sets a FallbackSource file with
        /// IsSourceFixed true, and its Capacity allows only height, width and stretch mode to be
        /// edited.
        /// </summary>
        private static UIButtonConfig CreateDefaultLanguageButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIButtonConfig
            {
                ConfigName = "Bouton de langue",
                Capacity = UIButtonCapacity.ImageOnly,
                Image = new UIImageConfig
                {
                    ConfigName = "Image du bouton de langue",
                    Capacity = UIImageCapacity.CanEditHeight | UIImageCapacity.CanEditWidth | UIImageCapacity.CanEditStretchMode,
                    FallbackSource = "drapeau_france.png",
                    IsSourceFixed = true,
                },
                Border = new UIBorderConfig
                {
                    ConfigName = "Forme du bouton de langue",
                    BackColor = "Transparent",
                    Height = 54,
                    CornerRadius = "8",
                    Width = 54,
                    BorderWidth = 0,
                    Margin = "4",
                },
            };
        }

        /// <summary>
        /// A text-only button on the same transparent 54 by 54 shape. Its label has one entry per
        /// language (FR, EN, DE, ES) at size 18, centred both ways. Transparent is also the role
        /// ApplyPalette restores if this button's role is None.
        /// </summary>
        private static UIButtonConfig CreateDefaultCGVButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIButtonConfig
            {
                ConfigName = "Bouton CGV",
                Role = UIButtonRole.Transparent,
                Capacity = UIButtonCapacity.TextOnly,
                Border = new UIBorderConfig
                {
                    ConfigName = "Forme du bouton CGV",
                    BackColor = "Transparent",
                    Height = 54,
                    CornerRadius = "8",
                    Width = 54,
                    BorderWidth = 0,
                    Margin = "4",
                },
                Text = new UITextConfig
                {
                    ConfigName = "Texte du bouton CGV",
                    TextFR = "CGV",
                    TextEN = "T&C",
                    TextDE = "AGB",
                    TextES = "T&C",
                    ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
                    FontSize = 18,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    Capacity = UITextCapacity.Default_NormalWithoutSize,
                },
            };
        }

        /// <summary>
        /// The general text and OK button that the General tab edits. No file gives their look, so
        /// they carry only their names, a surface role and, for the button, the "OK" label and
        /// primary role of KioskMessagePopupConfig's OK button.
        /// </summary>
        private static UITextConfig CreateDefaultText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UITextConfig
            {
                ConfigName = "Texte",
                Role = UITextRole.Surface,
            };
        }

        /// <summary>
        /// No Border or Capacity is set here, so those come from UIButtonConfig's own defaults. The
        /// label is "OK" in all four languages at size 24.
        /// </summary>
        private static UIButtonConfig CreateDefaultOkButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIButtonConfig
            {
                ConfigName = "Bouton OK",
                Role = UIButtonRole.Primary,
                Text = new UITextConfig
                {
                    ConfigName = "Texte du bouton OK",
                    TextFR = "OK",
                    TextEN = "OK",
                    TextES = "OK",
                    TextDE = "OK",
                    FontSize = 24,
                },
            };
        }
    }
}
