/*
 * Holds the display settings for a product-adjective screen: fourteen sub-configurations for
 * borders, texts, an image and buttons, plus an auto-advance flag. Each one is a data-contract
 * property that raises a change notification. Every sub-configuration comes from a private static
 * factory that turns an appearance mode into a multiplier through GetScaleFactor and multiplies
 * its base pixel sizes by it. Field initializers call these factories with the Layout1 default.
 * CreateDefault calls them again with a chosen mode and overwrites the fields through the setters.
 * ApplyPalette then passes a color palette to each sub-configuration that is not null.
 */
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Pos;

/// <summary>
/// Only members marked DataMember take part in data-contract serialization; all fifteen public
/// properties here carry it, while the backing fields do not.
/// </summary>
[DataContract]
public class PosProductAdjectiveConfig : PosConfigBase
{
    #region Properties
    
    /// <summary>
    /// Built with Layout1 sizes, so an instance made with a plain constructor already has every
    /// sub-configuration filled in at scale 1.0; CreateDefault replaces these values when it is
    /// given another mode.
    /// </summary>
    private UIBorderConfig _Border = CreateDefaultBorder();
    [DataMember]
    public UIBorderConfig Border
    {
        get { return _Border; }
        set
        {
            // The setter stores the value and raises NotifyPropertyChanged only when the new value
            // compares unequal to the stored one, so assigning the same instance again sends no
            // notification; every property below repeats this pattern.
            if (_Border != value)
            {
                _Border = value;
                NotifyPropertyChanged(nameof(Border));
            }
        }
    }

    /// <summary>
    /// Name and price titles are separate text configs with different Layout1 sizes: 30/40 for the
    /// name and 28/35 for the price, font size then height.
    /// </summary>
    private UITextConfig _TitleProductName = CreateDefaultTitleProductName();
    [DataMember]
    public UITextConfig TitleProductName
    {
        get { return _TitleProductName; }
        set
        {
            if (_TitleProductName != value)
            {
                _TitleProductName = value;
                NotifyPropertyChanged(nameof(TitleProductName));
            }
        }
    }
    

    private UITextConfig _TitleProductPrice = CreateDefaultTitleProductPrice();
    [DataMember]
    public UITextConfig TitleProductPrice
    {
        get { return _TitleProductPrice; }
        set
        {
            if (_TitleProductPrice != value)
            {
                _TitleProductPrice = value;
                NotifyPropertyChanged(nameof(TitleProductPrice));
            }
        }
    }
    
    /// <summary>
    /// This image config belongs to the screen itself and is separate from the image nested inside
    /// ProductItemButton.
    /// </summary>
    private UIImageConfig _Image = CreateDefaultImage();
    [DataMember]
    public UIImageConfig Image
    {
        get { return _Image; }
        set
        {
            if (_Image != value)
            {
                _Image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }
    }

    private UIButtonConfig _CancelButton = CreateDefaultCancelButton();
    [DataMember]
    public UIButtonConfig CancelButton
    {
        get { return _CancelButton; }
        set
        {
            if (_CancelButton != value)
            {
                _CancelButton = value;
                NotifyPropertyChanged(nameof(CancelButton));
            }
        }
    }
    
    private UIButtonConfig _BackButton = CreateDefaultBackButton();
    [DataMember]
    public UIButtonConfig BackButton
    {
        get { return _BackButton; }
        set
        {
            if (_BackButton != value)
            {
                _BackButton = value;
                NotifyPropertyChanged(nameof(BackButton));
            }
        }
    }

    /// <summary>
    /// Describes the button used for each product entry; its border, text and image are each built
    /// by CreateDefaultProductItemButton.
    /// </summary>
    private UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton();
    [DataMember]
    public UIButtonConfig ProductItemButton
    {
        get { return _ProductItemButton; }
        set
        {
            if (_ProductItemButton != value)
            {
                _ProductItemButton = value;
                NotifyPropertyChanged(nameof(ProductItemButton));
            }
        }
    }
    
    private UITextConfig _TitleAdjective = CreateDefaultTitleAdjective();
    [DataMember]
    public UITextConfig TitleAdjective
    {
        get { return _TitleAdjective; }
        set
        {
            if (_TitleAdjective != value)
            {
                _TitleAdjective = value;
                NotifyPropertyChanged(nameof(TitleAdjective));
            }
        }
    }
    
    /// <summary>
    /// The step indicator is a full button config holding a circle and its number, while
    /// StepIndicatorLabel below is a plain text config, so the two are styled and scaled
    /// independently.
    /// </summary>
    private UIButtonConfig _StepIndicator = CreateDefaultStepIndicator();
    [DataMember]
    public UIButtonConfig StepIndicator
    {
        get { return _StepIndicator; }
        set
        {
            if (_StepIndicator != value)
            {
                _StepIndicator = value;
                NotifyPropertyChanged(nameof(StepIndicator));
            }
        }
    }
    
    
    private UITextConfig _StepIndicatorLabel = CreateDefaultStepIndicatorLabel();
    [DataMember]
    public UITextConfig StepIndicatorLabel
    {
        get { return _StepIndicatorLabel; }
        set
        {
            if (_StepIndicatorLabel != value)
            {
                _StepIndicatorLabel = value;
                NotifyPropertyChanged(nameof(StepIndicatorLabel));
            }
        }
    }
    
    private UIButtonConfig _NextButton = CreateDefaultNextButton();
    [DataMember]
    public UIButtonConfig NextButton
    {
        get { return _NextButton; }
        set
        {
            if (_NextButton != value)
            {
                _NextButton = value;
                NotifyPropertyChanged(nameof(NextButton));
            }
        }
    }
    
    private UIButtonConfig _ConfirmButton = CreateDefaultConfirmButton();
    [DataMember]
    public UIButtonConfig ConfirmButton
    {
        get { return _ConfirmButton; }
        set
        {
            if (_ConfirmButton != value)
            {
                _ConfirmButton = value;
                NotifyPropertyChanged(nameof(ConfirmButton));
            }
        }
    }

    /// <summary>
    /// BodyPanel and HeaderPanel are the only border configs here that carry no size, so they come
    /// out the same whatever mode is requested.
    /// </summary>
    private UIBorderConfig _BodyPanel = CreateDefaultBodyPanel();
    [DataMember]
    public UIBorderConfig BodyPanel
    {
        get { return _BodyPanel; }
        set
        {
            if (_BodyPanel != value)
            {
                _BodyPanel = value;
                NotifyPropertyChanged(nameof(BodyPanel));
            }
        }
    }

    private UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel();
    [DataMember]
    public UIBorderConfig HeaderPanel
    {
        get { return _HeaderPanel; }
        set
        {
            if (_HeaderPanel != value)
            {
                _HeaderPanel = value;
                NotifyPropertyChanged(nameof(HeaderPanel));
            }
        }
    }

    /// <summary>
    /// Starts as true, and CreateDefault does not set it, so it changes only through an explicit
    /// assignment to the property.
    /// </summary>
    private bool _IsAutoAdvanceEnabled = true;
    [DataMember]
    public bool IsAutoAdvanceEnabled
    {
        get { return _IsAutoAdvanceEnabled; }
        set
        {
            if (_IsAutoAdvanceEnabled != value)
            {
                _IsAutoAdvanceEnabled = value;
                NotifyPropertyChanged(nameof(IsAutoAdvanceEnabled));
            }
        }
    }
    #endregion
    #region Public and internal methods
    
    
    /// <summary>
    /// Tells code that works through PosConfigBase that this config belongs to the ProductAdjective
    /// section.
    /// </summary>
    public override EPosSection PosSection => EPosSection.ProductAdjective;
    /// <summary>
    /// Maps an appearance mode to the multiplier used for every scaled size: Layout3 gives 0.6,
    /// Layout2 gives 0.8, and Layout1 or any other value falls through to 1.0, leaving base sizes
    /// unchanged.
    /// </summary>
    private static double GetScaleFactor(EKioskAppearanceMode mode)
    {
        return mode switch
        {
            EKioskAppearanceMode.Layout3 => 0.6,
            EKioskAppearanceMode.Layout2 => 0.8,
            _ => 1.00
        };
    }
    
    
    
    /// <summary>
    /// Builds a full config for one appearance mode by calling every factory with that mode; with
    /// no argument it uses Layout1, so the result carries the same values as a plain constructor.
    /// </summary>
    public static PosProductAdjectiveConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
        // The object initializer runs after the field initializers, so each Layout1 default is
        // built first and then replaced through its setter, which can raise one change
        // notification per property on the new object.
        return new PosProductAdjectiveConfig
        {
            ProductItemButton = CreateDefaultProductItemButton(appearanceMode),
            Border = CreateDefaultBorder(appearanceMode),
            TitleProductName = CreateDefaultTitleProductName(appearanceMode),
            TitleProductPrice = CreateDefaultTitleProductPrice(appearanceMode),
            Image = CreateDefaultImage(appearanceMode),
            CancelButton = CreateDefaultCancelButton(appearanceMode),
            BackButton = CreateDefaultBackButton(appearanceMode),
            TitleAdjective = CreateDefaultTitleAdjective(appearanceMode),
            StepIndicator = CreateDefaultStepIndicator(appearanceMode),
            StepIndicatorLabel = CreateDefaultStepIndicatorLabel(appearanceMode),
            NextButton = CreateDefaultNextButton(appearanceMode),
            ConfirmButton = CreateDefaultConfirmButton(appearanceMode),
            BodyPanel = CreateDefaultBodyPanel(appearanceMode),
            HeaderPanel = CreateDefaultHeaderPanel(appearanceMode),
        };
    }

    /// <summary>
    /// Outer frame with a Surface role. Width and height scale from 750 by 900, so Layout2 gives
    /// 600 by 720 and Layout3 gives 450 by 540. Corner radius and margin are fixed strings and keep
    /// the same value in every mode.
    /// </summary>
    private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Bordure de l'overlay commentaire",
            Capacity = UIBorderCapacity.Default_All_Without_Margin,
            Height = (int)(900 * scale),
            Width = (int)(750 * scale),
            BorderColor = "Transparent",
            BorderWidth=0,
            CornerRadius = "15",
            Margin = "10"
        };
    }

    /// <summary>
    /// Bold product-name title. Only font size and height scale, and the cast to int truncates
    /// rather than rounds. The capacity flags are OR-ed together, letting font size, fore color,
    /// height, width and margin be edited.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductName(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Nom du produit",
            Role = UITextRole.Surface,
            FontSize = (int)(30 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(40 * scale),
            Capacity = UITextCapacity.CanEditFontSize|UITextCapacity.CanEditForeColor|UITextCapacity.CanEditHeight|UITextCapacity.CanEditWidth|UITextCapacity.CanEditMargin,
        };
    }
    
    /// <summary>
    /// Same capacity set as the name title with smaller bases. Truncation shows here: in Layout3
    /// the font size 28 times 0.6 is about 16.8 and becomes 16, and the height 35 becomes 21.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductPrice(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Prix du produit",
            Role = UITextRole.Surface,
            FontSize = (int)(28 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(35 * scale),
            Capacity = UITextCapacity.CanEditFontSize|UITextCapacity.CanEditForeColor|UITextCapacity.CanEditHeight|UITextCapacity.CanEditWidth|UITextCapacity.CanEditMargin 
        };
    }
    
    /// <summary>
    /// A square 100 by 100 product image with Uniform stretch; Layout2 scales it to 80 by 80. It
    /// sets no role or capacity.
    /// </summary>
    private static UIImageConfig CreateDefaultImage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIImageConfig
        {
            ConfigName = "Image du produit",
            Height = (int)(100 * scale),
            Width = (int)(100 * scale),
            StretchMode = EStretchMode.Uniform
        };
    }
    
    /// <summary>
    /// Cancel button with a Danger role and text only, holding French, English, Spanish and German
    /// captions. Its text is the only button text here given ReadOnlyWithoutSize capacity. The font
    /// size 22 becomes 13 in Layout3, since 13.2 truncates, and the 140 by 60 shape shrinks by the
    /// same factor.
    /// </summary>
    private static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton Annuler",
            Role = UIButtonRole.Danger,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Annuler",
                TextFR = "Annuler",
                TextEN = "Cancel",
                TextES = "Cancelar",
                TextDE = "Abbrechen",
                FontSize = (int)(22 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
                Capacity = UITextCapacity.ReadOnlyWithoutSize
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Annuler",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth=0,
                Margin="4"
            }
        };
    }
    
    /// <summary>
    /// Back button with the same sizes, radius and margin as Cancel but a Secondary role. Its text
    /// sets no capacity and no Text value, only the four language captions.
    /// </summary>
    private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton Retour",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Retour",
                TextFR = "Retour",
                TextEN = "Back",
                TextES = "Atrás",
                TextDE = "Zurück",
                FontSize = (int)(22 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Retour",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth=0,
                Margin="4"
            }
        };
    }
    
    /// <summary>
    /// Product item button with a Background role. Its border and image share a 150 by 150 base,
    /// and the border keeps a width of 1 where the other buttons use 0. The text is top-aligned at
    /// font size 24, which gives 19 in Layout2 because 19.2 truncates. The text sets Text alongside
    /// TextFR, and its capacity adds TextTranslatedOnCaisse to the five edit flags.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            Role = UIButtonRole.Background,
            ConfigName = "Forme du bouton produit",
            Capacity = UIButtonCapacity.TextOnly,
            Text = new()
            {
                TextFR = "Libellé produit",
                TextEN = "Product label",
                TextES = "Artículo de producto",
                TextDE = "Produktartikel",
                ConfigName = "Texte du bouton item produit",
                FontSize = (int)(24 * scale),
                VerticalTextAlignment = EVerticalAlignment.Top,
                FontAttributes = EUIFontAttributes.None,
                Text = "Libellé produit",
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.TextTranslatedOnCaisse
            },
            Border = new()
            {
                ConfigName = "Forme du bouton item produit",
                CornerRadius = "10",
                Margin = "4",
                Height = (int)(150 * scale),
                Width = (int)(150 * scale),
                BorderWidth =1
            },
            Image=new()
            {
                ConfigName="Image du bouton item produit",
                Height = (int)(150 * scale),
                Width = (int)(150 * scale),
                StretchMode = EStretchMode.Uniform
            }
        };
    }
    
    /// <summary>
    /// Adjective title, centered horizontally, at font size 28 and height 40. Layout3 gives font
    /// size 16, because 16.8 truncates, and height 24.
    /// </summary>
    private static UITextConfig CreateDefaultTitleAdjective(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Titre de la catégorie de commentaire",
            Role = UITextRole.Surface,
            FontSize = (int)(28 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(40 * scale),
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            Capacity = UITextCapacity.CanEditFontSize|UITextCapacity.CanEditForeColor|UITextCapacity.CanEditHeight|UITextCapacity.CanEditWidth|UITextCapacity.CanEditMargin
        };
    }
    
    /// <summary>
    /// Step indicator with the StepIndicator role. At Layout1 its 50 by 50 border has a corner
    /// radius of 25, half the side; the radius string does not scale with the mode. The number text
    /// has role None and a base font size of 16, which becomes 9 in Layout3 because 9.6 truncates.
    /// The border's capacity covers border width, back color, corner radius and border color, but
    /// no size or margin.
    /// </summary>
    private static UIButtonConfig CreateDefaultStepIndicator(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            Role = UIButtonRole.StepIndicator,
            ConfigName = "Indicateur de progression (cercle avec numéro)",
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Numéro de l'étape",
                Role=UITextRole.None,
                FontSize = (int)(16 * scale),
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                Capacity = UITextCapacity.CanEditFontSize|UITextCapacity.CanEditForeColor|UITextCapacity.CanEditHeight|UITextCapacity.CanEditWidth|UITextCapacity.CanEditMargin
            },
            Border = new UIBorderConfig
            {
                Role = UIBorderRole.Surface,
                ConfigName = "Bordure du cercle",
                Capacity= UIBorderCapacity.CanEditBorderWidth | UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditCornerRadius | UIBorderCapacity.CanEditBorderColor,
                Height = (int)(50 * scale),
                Width = (int)(50 * scale),
                BorderColor = "#CCCCCC",
                BorderWidth = 2,
                CornerRadius = "25",
                Margin = "5",
                BackColor = "Transparent"
            }
        };
    }
    
    
    /// <summary>
    /// Label text under the step indicator. It sets a font size but no height, and that base of 12
    /// becomes 7 in Layout3 because 7.2 truncates. Like the product item text, it includes
    /// TextTranslatedOnCaisse in its capacity.
    /// </summary>
    private static UITextConfig CreateDefaultStepIndicatorLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Nom de la catégorie (sous le cercle)",
            Role = UITextRole.Surface,
            FontSize = (int)(12 * scale),
            FontAttributes = EUIFontAttributes.None,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.TextTranslatedOnCaisse,
        };
    }
    
    /// <summary>
    /// Confirm button with a Primary role. Unlike Cancel and Back, its text also sets Text to the
    /// French caption. The shape and font values match the other action buttons: 140 by 60, radius
    /// 10, margin 4, font size 22.
    /// </summary>
    private static UIButtonConfig CreateDefaultConfirmButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton Confirmer",
            Role = UIButtonRole.Primary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Confirmer",
                TextFR = "Confirmer",
                TextEN = "Confirm",
                TextES = "Confirmar",
                TextDE = "Bestätigen",
                Text = "Confirmer",
                FontSize = (int)(22 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Confirmer",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth=0,
                Margin="4"
            }
        };
    }
    
    /// <summary>
    /// Next button built exactly like Confirm, including the Primary role and the Text value; only
    /// the config names and the captions differ.
    /// </summary>
    private static UIButtonConfig CreateDefaultNextButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton Suivant",
            Role = UIButtonRole.Primary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Suivant",
                TextFR = "Suivant",
                TextEN = "Next",
                TextES = "Siguiente",
                TextDE = "Weiter",
                Text = "Suivant",
                FontSize = (int)(22 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Suivant",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth=0,
                Margin="4"
            }
        };
    }

    
    /// <summary>
    /// Body panel with a Background role, a transparent zero-width border and no size. Only its
    /// back color is editable, and it never calls GetScaleFactor.
    /// </summary>
    private static UIBorderConfig CreateDefaultBodyPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIBorderConfig
        {
            Role = UIBorderRole.Background,
            ConfigName = "Panneau body",
            Capacity=UIBorderCapacity.CanEditBackColor,
            BorderWidth=0,
            BorderColor="Transparent"
        };
    }

    /// <summary>
    /// Header panel matching the body panel except for its Surface role, so palette handling can
    /// color the two differently.
    /// </summary>
    private static UIBorderConfig CreateDefaultHeaderPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Panneau header",
            Capacity=UIBorderCapacity.CanEditBackColor,
            BorderWidth=0,
            BorderColor="Transparent"
        };
    }
    
    #endregion
    
    #region Palette
    
    /// <summary>
    /// Passes the palette down to each of the fourteen sub-configurations in turn; what each call
    /// changes is decided by the sub-configuration types. IsAutoAdvanceEnabled is not involved.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        // Every call uses the null-conditional operator, so a property that has been set to null
        // is skipped instead of raising a NullReferenceException, and the remaining properties
        // still receive the palette.
        Border?.ApplyPalette(palette);
        TitleProductName?.ApplyPalette(palette);
        TitleProductPrice?.ApplyPalette(palette);
        Image?.ApplyPalette(palette);
        CancelButton?.ApplyPalette(palette);
        BackButton?.ApplyPalette(palette);
        TitleAdjective?.ApplyPalette(palette);
        StepIndicator?.ApplyPalette(palette);
        StepIndicatorLabel?.ApplyPalette(palette);
        NextButton?.ApplyPalette(palette);
        ConfirmButton?.ApplyPalette(palette);
        ProductItemButton?.ApplyPalette(palette);
        BodyPanel?.ApplyPalette(palette);
        HeaderPanel?.ApplyPalette(palette);
    }

   
    #endregion
}
