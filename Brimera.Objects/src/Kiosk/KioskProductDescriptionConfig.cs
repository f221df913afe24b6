/*
 * Holds the serializable appearance settings for the kiosk's product description section. These
 * cover the border, product title, image, description and allergen texts, the allergen badge, the
 * add-to-cart button and an optional close button override. Each setting is a property whose
 * setter calls NotifyPropertyChanged only when the new value differs, and most backing fields
 * start from a Layout1 default built by the private factories at the bottom. DetailAllergen and
 * AllergenBadge are created lazily and kept pointing at one shared text config. ApplyPalette and
 * ApplyFont push a palette or font family down into the child configs, and CreateDefault builds a
 * full instance for a given appearance mode.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Kiosk;

namespace Brimera.Objects.Kiosk
{
    /// <summary>
    /// Marked as a data contract, so only the [DataMember] properties are serialized, and they are
    /// read and written through the property getters and setters shown here.
    /// </summary>
    [DataContract]
    public class KioskProductDescriptionConfig : KioskConfigBase, IKioskAppearanceSection
    {
        /// <summary>
        /// Fixed value telling the KioskConfigBase side which section this config describes.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.ProductDescription;

        // border
        private UIBorderConfig _Border;
        /// <summary>
        /// Border has no initializer and no lazy fallback, so it stays null unless assigned.
        /// CreateDefault does not set it either, which is why ApplyPalette reaches it through ?.
        /// </summary>
        [DataMember]
        public UIBorderConfig Border
        {
            get => _Border;
            set
            {
                // Notification fires only on a change, so assigning the current value again raises
                // nothing. Every setter below follows the same pattern.
                if (_Border != value)
                {
                    _Border = value;
                    NotifyPropertyChanged(nameof(Border));
                }
            }
        }

        // résultat attendu : title du nom du produit gérer par l'appli metier, pas besoin de le paramterer, mais on doit pouvoir paramterer ces proprieté textuelles (taille, police de caractere, forme..  etc)
        private UITextConfig _TitleProductName = CreateDefaultTitleProductName(EKioskAppearanceMode.Layout1);

        /// <summary>
        /// The backing field starts with the Layout1 default, so an instance made with new already
        /// has a product title style. CreateDefault replaces it with the one for the requested
        /// mode.
        /// </summary>
        [DataMember]
        public UITextConfig TitleProductName
        {
            get { return _TitleProductName; }
            set
            {
                if (_TitleProductName != value)
                {
                    _TitleProductName = value; NotifyPropertyChanged("TitleProductName");
                }
            }
        }

        // résultat attendu : image du produit

        private UIImageConfig _Image = CreateDefaultImage(EKioskAppearanceMode.Layout1);
        /// <summary>
        /// Like the title, the image starts as a Layout1 default until a setter or CreateDefault
        /// replaces it.
        /// </summary>
        [DataMember]
        public UIImageConfig Image
        {
            get { return _Image; }
            set
            {
                if (_Image != value)
                {
                    _Image = value; NotifyPropertyChanged("Image");
                }
            }
        }

        // résultat attendu titre de la description gérer par l'appli metier, pas besoin de le paramterer, mais on doit pouvoir paramterer ces proprieté textuelles (taille, police de caractere, forme..  etc)

        private UITextConfig _TitleDescription = CreateDefaultTitleDescription(EKioskAppearanceMode.Layout1); [DataMember]
        public UITextConfig TitleDescription
        {
            get { return _TitleDescription; }
            set
            {
                if (_TitleDescription != value)
                {
                    _TitleDescription = value; NotifyPropertyChanged("TitleDescription");
                }
            }
        }

        // résultat attendu texte de la description gérer par l'appli metier, pas besoin de le paramterer, mais on doit pouvoir paramterer ces proprieté textuelles (taille, police de caractere, forme..  etc)

        private UITextConfig _DetailDescription = CreateDefaultDetailDescription(EKioskAppearanceMode.Layout1);
        [DataMember]
        public UITextConfig DetailDescription
        {
            get { return _DetailDescription; }
            set
            {
                if (_DetailDescription != value)
                {
                    _DetailDescription = value; NotifyPropertyChanged("DetailDescription");
                }
            }
        }

        // résultat attendu titre allergenes gérer par l'appli metier, pas besoin de le paramterer, mais on doit pouvoir paramterer ces proprieté textuelles (taille, police de caractere, forme..  etc)

        private UITextConfig _TitleAllergen = CreateDefaultTitleAllergen(EKioskAppearanceMode.Layout1); [DataMember]
        public UITextConfig TitleAllergen
        {
            get { return _TitleAllergen; }
            set
            {
                if (_TitleAllergen != value)
                {
                    _TitleAllergen = value; NotifyPropertyChanged("TitleAllergen");
                }
            }
        }

        // résultat attendu : affichage des allergenes, gérer par l'appli metier, mais on doit juste pouvoir définir la forme des items d'allergene (la coloration notemment)
        // On doit également pouvoir parmaterer ces proprieté textuelles (taille, police de caractere, forme..  etc)

        // résultat attendu nom de l'allergène gérer par l'appli metier, pas besoin de le paramterer, mais on doit pouvoir paramterer ces proprieté textuelles (taille, police de caractere, forme..  etc)
        private UITextConfig _DetailAllergen;
        /// <summary>
        /// DetailAllergen and AllergenBadge share state: the badge's Text and this property are
        /// kept as the same UITextConfig instance, and each setter updates the other side.
        /// </summary>
        [DataMember]
        public UITextConfig DetailAllergen
        {
            // Lazy fallback: if unset, it reuses the badge's Text when a badge exists and
            // otherwise creates a default text, then caches the result in the field. It reads
            // _AllergenBadge directly, never the AllergenBadge getter, so the two getters cannot
            // call each other in a loop.
            get { return _DetailAllergen ?? (_DetailAllergen = _AllergenBadge?.Text ?? CreateDefaultDetailAllergen()); }
            set
            {
                if (_DetailAllergen != value)
                {
                    _DetailAllergen = value;
                    // Only an existing badge is updated. If _AllergenBadge is still null, the
                    // AllergenBadge getter will later build the badge around this value.
                    if (_AllergenBadge != null)
                        _AllergenBadge.Text = value;
                    // Only DetailAllergen is notified here, even though the badge's Text changed
                    // too.
                    NotifyPropertyChanged("DetailAllergen");
                }
            }
        }

        // images de l'allergène
        private UIButtonConfig _AllergenBadge;
        [DataMember]
        public UIButtonConfig AllergenBadge
        {
            // When unset, builds a default badge around the DetailAllergen getter's value. Trace
            // from a fresh instance: both fields are null, DetailAllergen finds no badge and
            // creates a default text, then CreateDefaultAllergenBadge wraps that same object, so
            // badge.Text and DetailAllergen end up identical.
            get { return _AllergenBadge ?? (_AllergenBadge = CreateDefaultAllergenBadge(DetailAllergen)); }
            set
            {
                if (_AllergenBadge != value)
                {
                    _AllergenBadge = value;
                    // A badge with a null Text leaves _DetailAllergen as it was. Otherwise the
                    // detail text is replaced through the field, so no DetailAllergen notification
                    // is raised.
                    if (_AllergenBadge?.Text != null)
                        _DetailAllergen = _AllergenBadge.Text;
                    NotifyPropertyChanged("AllergenBadge");
                }
            }
        }

        // résultat attendu bouton pour ajouter au panier
        private UIButtonConfig _AddButton = CreateDefaultAddButton(EKioskAppearanceMode.Layout1);
        [DataMember]
        public UIButtonConfig AddButton
        {
            get { return _AddButton; }
            set
            {
                if (_AddButton != value)
                {
                    _AddButton = value; NotifyPropertyChanged("AddButton");
                }
            }
        }

        /// <summary>
        /// No initializer and no fallback, and CreateDefault does not set it, so it is null until
        /// assigned. ApplyPalette guards it with ?. and ApplyFont leaves it out.
        /// </summary>
        [DataMember]
        public UIImageButtonConfig OverrideCloseButton
        {
            get { return _OverrideCloseButton; }
            set
            {
                if (_OverrideCloseButton != value)
                {
                    _OverrideCloseButton = value; NotifyPropertyChanged("OverrideCloseButton");
                }
            }
        }
        private UIImageButtonConfig _OverrideCloseButton;


        /// <summary>
        /// Goes through the public getters rather than the fields, so calling it creates
        /// DetailAllergen and AllergenBadge if they were still null. Border and OverrideCloseButton
        /// are skipped by ?. when unset.
        /// </summary>
        public void ApplyPalette(ColorPalette palette)
        {
            Border?.ApplyPalette(palette);
            TitleProductName?.ApplyPalette(palette);
            Image?.ApplyPalette(palette);
            TitleDescription?.ApplyPalette(palette);
            DetailDescription?.ApplyPalette(palette);
            TitleAllergen?.ApplyPalette(palette);
            DetailAllergen?.ApplyPalette(palette);
            AllergenBadge?.ApplyPalette(palette);
            AddButton?.ApplyPalette(palette);
            OverrideCloseButton?.ApplyPalette(palette);

        }

        /// <summary>
        /// Only the text and button members get the font family; Border, Image and
        /// OverrideCloseButton are not passed it. As with ApplyPalette, the getters create the
        /// allergen text and badge if needed.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            TitleProductName?.ApplyFont(fontFamily);
            TitleDescription?.ApplyFont(fontFamily);
            DetailDescription?.ApplyFont(fontFamily);
            TitleAllergen?.ApplyFont(fontFamily);
            DetailAllergen?.ApplyFont(fontFamily);
            AllergenBadge?.ApplyFont(fontFamily);
            AddButton?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// The only adjustment made: the product title is forced back to left alignment,
        /// overwriting any value set earlier. No other member is touched.
        /// </summary>
        public void ApplyEditableCapacities()
        {
            if (TitleProductName != null)
            {
                TitleProductName.HorizontalTextAlignment = EHorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Builds a populated instance for one appearance mode, leaving Border and
        /// OverrideCloseButton null.
        /// </summary>
        public static KioskProductDescriptionConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
        {
            // The detail text is created once and passed both to DetailAllergen and to the badge
            // factory, so both hold the same object. Initializer order matters: DetailAllergen is
            // assigned while _AllergenBadge is still null, so no badge sync happens, and the
            // AllergenBadge setter then copies that same Text back into _DetailAllergen.
            var defaultDetailAllergen = CreateDefaultDetailAllergen(appearanceMode);
            // The field initializers have already built Layout1 defaults before this object
            // initializer runs; each assignment here replaces one of them.
            return new KioskProductDescriptionConfig
            {
                TitleProductName = CreateDefaultTitleProductName(appearanceMode),
                Image = CreateDefaultImage(appearanceMode),
                TitleDescription = CreateDefaultTitleDescription(appearanceMode),
                DetailDescription = CreateDefaultDetailDescription(appearanceMode),
                TitleAllergen = CreateDefaultTitleAllergen(appearanceMode),
                DetailAllergen = defaultDetailAllergen,
                AllergenBadge = CreateDefaultAllergenBadge(defaultDetailAllergen, appearanceMode),
                AddButton = CreateDefaultAddButton(appearanceMode)
            };
        }

        /// <summary>
        /// Every factory below switches on the mode but has only a default branch, so each
        /// EKioskAppearanceMode value, Layout1 included, gets the same config. ForeColor comes from
        /// KioskAppearanceConfig.DefaultPalette as it stands when the factory runs.
        /// </summary>
        private static UITextConfig CreateDefaultTitleProductName(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UITextConfig
                    {
                        Role = UITextRole.Surface,
                        ConfigName = "Nom du produit",
                        FontSize = 36,
                        Height = 60,
                        FontAttributes = EUIFontAttributes.Bold,
                        HorizontalTextAlignment = EHorizontalAlignment.Left,
                        VerticalTextAlignment = EVerticalAlignment.Center,
                        BackColor = "Transparent",
                        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
                    };
            }
        }

        /// <summary>
        /// The capacity flags combine editable height, width and stretch mode. The image starts
        /// with StretchMode Center and a transparent background.
        /// </summary>
        private static UIImageConfig CreateDefaultImage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            var capacity = UIImageCapacity.CanEditHeight | UIImageCapacity.CanEditWidth | UIImageCapacity.CanEditStretchMode;

            switch (mode)
            {
                default:
                    return new UIImageConfig
                    {
                        Capacity = capacity,
                        ConfigName = "Image du produit",
                        BackColor = "Transparent",
                        StretchMode = EStretchMode.Center
                    };
            }
        }

        /// <summary>
        /// Margin interpolates four constants, giving the string "10,10,10,10". The detail
        /// description below gives "10,0,0,10" and the add button "20,10,20,20".
        /// </summary>
        private static UITextConfig CreateDefaultTitleDescription(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UITextConfig
                    {
                        Role = UITextRole.Surface,
                        ConfigName = "Titre de la description",
                        TextFR = "Description",
                        TextEN = "Description",
                        TextES = "Descripción",
                        TextDE = "Beschreibung",
                        FontSize = 24,
                        Height = 40,
                        Margin = $"{10},{10},{10},{10}",
                        FontAttributes = EUIFontAttributes.Bold,
                        HorizontalTextAlignment = EHorizontalAlignment.Left,
                        VerticalTextAlignment = EVerticalAlignment.Center,
                        BackColor = "Transparent",
                        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
                    };
            }
        }

        /// <summary>
        /// Unlike the titles, this text is top-aligned, not bold, and given Height 100 against 40
        /// for the description title.
        /// </summary>
        private static UITextConfig CreateDefaultDetailDescription(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UITextConfig
                    {
                        Role = UITextRole.Surface,
                        ConfigName = "Texte de la description",
                        FontSize = 18,
                        Height = 100,
                        Margin = $"{10},{0},{0},{10}",
                        FontAttributes = EUIFontAttributes.None,
                        HorizontalTextAlignment = EHorizontalAlignment.Left,
                        VerticalTextAlignment = EVerticalAlignment.Top,
                        BackColor = "Transparent",
                        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
                    };
            }
        }

        /// <summary>
        /// Carries fixed French, English, Spanish and German labels, as TitleDescription does. The
        /// product name and description text factories set no text at all.
        /// </summary>
        private static UITextConfig CreateDefaultTitleAllergen(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UITextConfig
                    {
                        Role = UITextRole.Surface,
                        ConfigName = "Titre des allergènes",
                        TextFR = "Allergènes",
                        TextEN = "Allergens",
                        TextES = "Alérgenos",
                        TextDE = "Allergene",
                        FontSize = 22,
                        Height = 35,
                        FontAttributes = EUIFontAttributes.Bold,
                        HorizontalTextAlignment = EHorizontalAlignment.Left,
                        Margin = $"{10},{10},{10},{10}",
                        VerticalTextAlignment = EVerticalAlignment.Center,
                        BackColor = "Transparent",
                        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
                    };
            }
        }

        /// <summary>
        /// Used both for DetailAllergen and as the badge's Text. Unlike the other text factories,
        /// it sets no Height and declares a Capacity combining font size, bold, fore color, italic
        /// and font family flags.
        /// </summary>
        private static UITextConfig CreateDefaultDetailAllergen(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UITextConfig
                    {
                        Role = UITextRole.Surface,
                        ConfigName = "Nom de l'allergène",
                        FontSize = 18,
                        FontAttributes = EUIFontAttributes.Bold,
                        HorizontalTextAlignment = EHorizontalAlignment.Left,
                        VerticalTextAlignment = EVerticalAlignment.Center,
                        BackColor = "Transparent",
                        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
                        Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditItalic | UITextCapacity.CanEditFontFamily
                    };
            }
        }

        /// <summary>
        /// A null text argument gets a fresh default detail text, so the badge returned here always
        /// has a Text. CreateDefault and the AllergenBadge getter pass the shared DetailAllergen
        /// instance instead. The nested border uses string CornerRadius and Margin with a numeric
        /// BorderWidth, and the icon is 40 by 40 with Uniform stretch.
        /// </summary>
        private static UIButtonConfig CreateDefaultAllergenBadge(UITextConfig text = null, EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UIButtonConfig
                    {
                        Role = UIButtonRole.Surface,
                        ConfigName = "Pastille d'allergène",
                        Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
                        Text = text ?? CreateDefaultDetailAllergen(mode),
                        Border = new UIBorderConfig
                        {
                            Role = UIBorderRole.Surface,
                            ConfigName = "Forme de la pastille d'allergène",
                            CornerRadius = "14",
                            Margin = "6",
                            BorderWidth = 4,
                            BorderColor = KioskAppearanceConfig.DefaultPalette.Primary,
                            BackColor = KioskAppearanceConfig.DefaultPalette.SurfaceVariant,
                            Capacity = UIBorderCapacity.Default_Min
                        },
                        Image = new UIImageConfig
                        {
                            ConfigName = "Icône d'allergène",
                            Height = 40,
                            Width = 40,
                            StretchMode = EStretchMode.Uniform,
                            Capacity = UIImageCapacity.CanEditHeight | UIImageCapacity.CanEditWidth
                        }
                    };
            }
        }

        /// <summary>
        /// A Primary-role button whose text uses OnPrimary over a border filled with Primary. Its
        /// 300 by 70 size is set on the Border, not on the text. The text capacity is
        /// Default_NormalWithoutSize, and the border sets no Capacity.
        /// </summary>
        private static UIButtonConfig CreateDefaultAddButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            switch (mode)
            {
                default:
                    return new UIButtonConfig
                    {
                        Role = UIButtonRole.Primary,
                        ConfigName = "Bouton ajouter au panier",
                        Text = new UITextConfig
                        {
                            TextFR = "Ajouter",
                            TextEN = "Add",
                            TextES = "Agregar",
                            TextDE = "Hinzufügen",
                            FontSize = 24,
                            FontAttributes = EUIFontAttributes.Bold,
                            VerticalTextAlignment = EVerticalAlignment.Center,
                            HorizontalTextAlignment = EHorizontalAlignment.Center,
                            ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
                            BackColor = "Transparent",
                            Capacity = UITextCapacity.Default_NormalWithoutSize
                        },
                        Border = new UIBorderConfig
                        {
                            Height = 70,
                            Width = 300,
                            CornerRadius = "12",
                            BorderWidth = 0,
                            BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
                            BorderColor = KioskAppearanceConfig.DefaultPalette.Primary,
                            Margin = $"20,{10},20,{20}"
                        }
                    };
            }
        }
    }
}
