/*
 * Holds the serializable appearance settings for the product-set (modifier) screen of the point of
 * sale. It has one UI config object per visual element, plus a few numeric and boolean layout and
 * behavior settings. Every setter raises NotifyPropertyChanged only on a real change: config
 * objects are compared by reference and value-type settings by value. Field initializers build
 * Layout1 defaults, so a plain `new` instance is fully populated. CreateDefault rebuilds all
 * eighteen element configs for a chosen appearance mode through the same private factories, which
 * scale sizes with GetScaleFactor, and ApplyPalette later hands one color palette to each element
 * config that is not null.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;
using Newtonsoft.Json;

namespace Brimera.Objects.Pos;

/// <summary>
/// Serialization is opt-in. Only members marked [DataMember] are written, both by
/// DataContractSerializer and by Newtonsoft.Json, which honors these attributes.
/// </summary>
[DataContract]
public class PosProductSetConfig : PosConfigBase
{
    /// <summary>
    /// Tags this object as the ProductSet section. It has no [DataMember], so it is computed on
    /// each read and never stored with the other settings.
    /// </summary>
    public override EPosSection PosSection => EPosSection.ProductSet;
    // --- UI Configs ---
    private UIBorderConfig _Border = CreateDefaultBorder(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    /// <summary>
    /// The guard compares references, not contents. Changing a property of the returned
    /// UIBorderConfig in place raises no notification; only assigning a different instance does.
    /// Assigning null is accepted, which is why ApplyPalette uses `?.` on every element.
    /// </summary>
    [DataMember] public UIBorderConfig Border { get => _Border; set { if (!ReferenceEquals(_Border, value)) { _Border = value; NotifyPropertyChanged(); } } }
    private UITextConfig _TitleProductName = CreateDefaultTitleProductName(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig TitleProductName { get => _TitleProductName; set { if (!ReferenceEquals(_TitleProductName, value)) { _TitleProductName = value; NotifyPropertyChanged(); } } }
    private UITextConfig _TitleProductPrice = CreateDefaultTitleProductPrice(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig TitleProductPrice { get => _TitleProductPrice; set { if (!ReferenceEquals(_TitleProductPrice, value)) { _TitleProductPrice = value; NotifyPropertyChanged(); } } }
    private UIImageConfig _Image = CreateDefaultImage(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIImageConfig Image { get => _Image; set { if (!ReferenceEquals(_Image, value)) { _Image = value; NotifyPropertyChanged(); } } }
    private UITextConfig _TitleModifier = CreateDefaultTitleModifier(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig TitleModifier { get => _TitleModifier; set { if (!ReferenceEquals(_TitleModifier, value)) { _TitleModifier = value; NotifyPropertyChanged(); } } }
    private UIButtonConfig _ValidationButton = CreateDefaultValidationButton(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig ValidationButton { get => _ValidationButton; set { if (!ReferenceEquals(_ValidationButton, value)) { _ValidationButton = value; NotifyPropertyChanged(); } } }

    /// <summary>
    /// Same reference-compared pattern as the other element properties. Its position here does not
    /// matter, because CreateDefault and ApplyPalette address each property by name.
    /// </summary>
    private UITextConfig _PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig PreviousSelectionsLabel { get => _PreviousSelectionsLabel; set { if (!ReferenceEquals(_PreviousSelectionsLabel, value)) { _PreviousSelectionsLabel = value; NotifyPropertyChanged(); } } }
    private UIButtonConfig _CancelButton = CreateDefaultCancelButton(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig CancelButton { get => _CancelButton; set { if (!ReferenceEquals(_CancelButton, value)) { _CancelButton = value; NotifyPropertyChanged(); } } }
    private UIButtonConfig _BackButton = CreateDefaultBackButton(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig BackButton { get => _BackButton; set { if (!ReferenceEquals(_BackButton, value)) { _BackButton = value; NotifyPropertyChanged(); } } }
    private UIButtonConfig _NextButton = CreateDefaultNextButton(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig NextButton { get => _NextButton; set { if (!ReferenceEquals(_NextButton, value)) { _NextButton = value; NotifyPropertyChanged(); } } }
    private UIButtonConfig _FinishButton = CreateDefaultFinishButton(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig FinishButton { get => _FinishButton; set { if (!ReferenceEquals(_FinishButton, value)) { _FinishButton = value; NotifyPropertyChanged(); } } }
    private UITextConfig _TotalLabel = CreateDefaultTotalLabel(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig TotalLabel { get => _TotalLabel; set { if (!ReferenceEquals(_TotalLabel, value)) { _TotalLabel = value; NotifyPropertyChanged(); } } }
    private UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig ProductItemButton { get => _ProductItemButton; set { if (!ReferenceEquals(_ProductItemButton, value)) { _ProductItemButton = value; NotifyPropertyChanged(); } } }
    private UITextConfig _ProductItemPriceText = CreateDefaultProductItemPriceText(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig ProductItemPriceText { get => _ProductItemPriceText; set { if (!ReferenceEquals(_ProductItemPriceText, value)) { _ProductItemPriceText = value; NotifyPropertyChanged(); } } }
    /// <summary>
    /// The step indicator is typed as a button config, so it carries nested Text and Border configs
    /// rather than a bare text or border.
    /// </summary>
    private UIButtonConfig _StepIndicator = CreateDefaultStepIndicator(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIButtonConfig StepIndicator { get => _StepIndicator; set { if (!ReferenceEquals(_StepIndicator, value)) { _StepIndicator = value; NotifyPropertyChanged(); } } }
    private UITextConfig _StepIndicatorLabel = CreateDefaultStepIndicatorLabel(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UITextConfig StepIndicatorLabel { get => _StepIndicatorLabel; set { if (!ReferenceEquals(_StepIndicatorLabel, value)) { _StepIndicatorLabel = value; NotifyPropertyChanged(); } } }

    // --- Modifier Specific Settings ---
    private int? _ProductColumns;
    /// <summary>
    /// Number of columns in the modifier product set layout.
    /// </summary>
    [DataMember]
    public int? ProductColumns { get => _ProductColumns; set { if (_ProductColumns != value) { _ProductColumns = value; NotifyPropertyChanged(); } } }
    /// <summary>
    /// Defaults to true, the same value CreateDefault assigns. Assigning it there therefore leaves
    /// the value unchanged and raises no notification.
    /// </summary>
    private bool _IsAutoAdvanceEnabled = true;
    /// <summary>
    /// Whether the modifier selection advances automatically.
    /// </summary>
    [DataMember]
    public bool IsAutoAdvanceEnabled { get => _IsAutoAdvanceEnabled; set { if (_IsAutoAdvanceEnabled != value) { _IsAutoAdvanceEnabled = value; NotifyPropertyChanged(); } } }

    /// <summary>
    /// The value is in milliseconds, per its summary. The field default of 300 matches
    /// CreateDefault, so a plain `new` and CreateDefault agree on it.
    /// </summary>
    private int _AutoAdvanceDelayMs = 300;
    /// <summary>
    /// Delay in milliseconds before auto-advancing.
    /// </summary>
    [DataMember]
    public int AutoAdvanceDelayMs { get => _AutoAdvanceDelayMs; set { if (_AutoAdvanceDelayMs != value) { _AutoAdvanceDelayMs = value; NotifyPropertyChanged(); } } }

    /// <summary>
    /// Defaults to 10. CreateDefault assigns the same 10, so the equality guard skips the
    /// notification during construction.
    /// </summary>
    private int _ItemSpacing = 10;
    /// <summary>
    /// Spacing between items
    /// </summary>
    [DataMember]
    public int ItemSpacing { get => _ItemSpacing; set { if (_ItemSpacing != value) { _ItemSpacing = value; NotifyPropertyChanged(); } } }

    /// <summary>
    /// Body and header panels are plain borders with no size, created by factories that do not call
    /// GetScaleFactor.
    /// </summary>
    private UIBorderConfig _BodyPanel = CreateDefaultBodyPanel(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIBorderConfig BodyPanel { get => _BodyPanel; set { if (!ReferenceEquals(_BodyPanel, value)) { _BodyPanel = value; NotifyPropertyChanged(); } } }
    private UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel(Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1);
    [DataMember] public UIBorderConfig HeaderPanel { get => _HeaderPanel; set { if (!ReferenceEquals(_HeaderPanel, value)) { _HeaderPanel = value; NotifyPropertyChanged(); } } }

    /// <summary>
    /// Builds a complete config for one appearance mode. The field initializers run first and
    /// create Layout1 objects; the object initializer then replaces each of the eighteen element
    /// configs with ones built for `appearanceMode`. For Layout1 this still swaps every element for
    /// a new, equal-valued instance, so each reference guard passes and a change notification is
    /// raised per element.
    /// </summary>
    public static PosProductSetConfig CreateDefault(Brimera.Objects.Kiosk.EKioskAppearanceMode appearanceMode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        // `ProductColumns = default` sets the nullable int to null, its existing value, so no
        // notification fires. ItemSpacing, IsAutoAdvanceEnabled and AutoAdvanceDelayMs are
        // likewise set to their field defaults, and only the config-object assignments actually
        // change state.
        return new PosProductSetConfig
        {
            ProductColumns = default,
            Border = CreateDefaultBorder(appearanceMode),
            TitleProductName = CreateDefaultTitleProductName(appearanceMode),
            TitleProductPrice = CreateDefaultTitleProductPrice(appearanceMode),
            Image = CreateDefaultImage(appearanceMode),
            TitleModifier = CreateDefaultTitleModifier(appearanceMode),
            ValidationButton = CreateDefaultValidationButton(appearanceMode),
            CancelButton = CreateDefaultCancelButton(appearanceMode),
            BackButton = CreateDefaultBackButton(appearanceMode),
            NextButton = CreateDefaultNextButton(appearanceMode),
            FinishButton = CreateDefaultFinishButton(appearanceMode),
            TotalLabel = CreateDefaultTotalLabel(appearanceMode),
            ProductItemButton = CreateDefaultProductItemButton(appearanceMode),
            ItemSpacing = 10,
            ProductItemPriceText = CreateDefaultProductItemPriceText(appearanceMode),
            StepIndicator = CreateDefaultStepIndicator(appearanceMode),
            PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel(appearanceMode),
            StepIndicatorLabel = CreateDefaultStepIndicatorLabel(appearanceMode),
            BodyPanel = CreateDefaultBodyPanel(appearanceMode),
            HeaderPanel = CreateDefaultHeaderPanel(appearanceMode),
            IsAutoAdvanceEnabled = true,
            AutoAdvanceDelayMs = 300
        };
    }

    /// <summary>
    /// Maps an appearance mode to the size multiplier the factories apply: Layout3 gives 0.6,
    /// Layout2 gives 0.8, and every other value, including Layout1 and any unlisted enum value,
    /// gives 1.0.
    /// </summary>
    private static double GetScaleFactor(Brimera.Objects.Kiosk.EKioskAppearanceMode mode) => mode switch
    {
        Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout3 => 0.6,
        Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout2 => 0.8,
        _ => 1.0
    };

    /// <summary>
    /// Outer overlay surface, 750 wide by 900 high at scale 1.0. Layout2 gives 600×720 and Layout3
    /// gives 450×540. CornerRadius and Margin are fixed strings and are not scaled. A zero border
    /// width with a Transparent color leaves the frame without a visible outline.
    /// </summary>
    private static UIBorderConfig CreateDefaultBorder(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        // Each scaled size is computed as `(int)(base * scale)`, which truncates rather than
        // rounds.
        double scale = GetScaleFactor(mode);
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Bordure de l'overlay modifieur",
            Capacity = UIBorderCapacity.Default_All_Without_Margin,
            Height = (int)(900 * scale),
            Width = (int)(750 * scale),
            BorderColor = "Transparent",
            BorderWidth = 0,
            CornerRadius = "15",
            Margin = "10"
        };
    }

    /// <summary>
    /// Font 13 and height 100 are scaled. At Layout3 this gives font 7 (13 × 0.6 = 7.8, truncated)
    /// and height 60. The capacity flags cover only font size, fore color and height, unlike the
    /// later text configs, which also include width and margin.
    /// </summary>
    private static UITextConfig CreateDefaultPreviousSelectionsLabel(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Résumé des sélections précédentes",
            Role = UITextRole.Surface,
            FontSize = (int)(13 * scale),
            Height = (int)(100 * scale),
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight
        };
    }

    /// <summary>
    /// Bold product-name title with font 30 and height 40. At Layout2 these become 24 and 32. No
    /// Capacity is set here, so the UITextConfig's own default applies.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductName(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Nom du produit",
            Role = UITextRole.Surface,
            FontSize = (int)(30 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(40 * scale)
        };
    }

    /// <summary>
    /// Bold price title with font 28 and height 35. At Layout3, 28 × 0.6 = 16.8 truncates to 16,
    /// and the height becomes 21.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductPrice(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Prix du produit",
            Role = UITextRole.Surface,
            FontSize = (int)(28 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(35 * scale)
        };
    }

    /// <summary>
    /// Square 100×100 product image with Uniform stretch. It sets no Role or Capacity, leaving
    /// those at the UIImageConfig defaults.
    /// </summary>
    private static UIImageConfig CreateDefaultImage(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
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
    /// Bold modifier title. It shares the price title's font size of 28 but uses the name title's
    /// height of 40.
    /// </summary>
    private static UITextConfig CreateDefaultTitleModifier(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Titre du modifieur",
            Role = UITextRole.Surface,
            FontSize = (int)(28 * scale),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(40 * scale)
        };
    }

    /// <summary>
    /// Despite the property name, this builds a text-only badge with the Primary role whose text
    /// prompts the user to pick an option, in French, English, Spanish and German. Only the font
    /// size (12) and border height (38) are scaled; the border sets no width.
    /// </summary>
    private static UIButtonConfig CreateDefaultValidationButton(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Badge règle de sélection",
            Role = UIButtonRole.Primary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du badge règle",
                TextFR = "Sélectionnez une option",
                TextEN = "Select an option",
                TextES = "Seleccione una opción",
                TextDE = "Wählen Sie eine Option",
                FontSize = (int)(12 * scale),
                FontAttributes = EUIFontAttributes.Bold,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                Margin = "10",
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du badge règle",
                CornerRadius = "12",
                Height = (int)(38 * scale),
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Text-only button with the Danger role. It is the only one of the four footer buttons whose
    /// text is given the ReadOnlyWithoutSize capacity. Its border is 140×60 at scale 1.0, or 84×36
    /// with font 13 at Layout3 (22 × 0.6 = 13.2, truncated).
    /// </summary>
    private static UIButtonConfig CreateDefaultCancelButton(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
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
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Secondary-role footer button. Its geometry, font and alignment match the Cancel, Next and
    /// Finish factories, and its text sets no Capacity, so the UITextConfig default applies.
    /// </summary>
    private static UIButtonConfig CreateDefaultBackButton(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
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
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Retour",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Identical to the Back button factory apart from the config names and the four translated
    /// labels; both use the Secondary role.
    /// </summary>
    private static UIButtonConfig CreateDefaultNextButton(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton Suivant",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Suivant",
                TextFR = "Suivant",
                TextEN = "Next",
                TextES = "Siguiente",
                TextDE = "Weiter",
                FontSize = (int)(22 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Suivant",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Same geometry as the other footer buttons, but with the Primary role, which the validation
    /// badge also uses.
    /// </summary>
    private static UIButtonConfig CreateDefaultFinishButton(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton Terminer",
            Role = UIButtonRole.Primary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Terminer",
                TextFR = "Terminer",
                TextEN = "Finish",
                TextES = "Terminar",
                TextDE = "Fertig",
                FontSize = (int)(22 * scale),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Terminer",
                Height = (int)(60 * scale),
                Width = (int)(140 * scale),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Bold total caption with four translations and font 22. No Height is set, so only the font
    /// size follows the scale.
    /// </summary>
    private static UITextConfig CreateDefaultTotalLabel(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Label Total",
            Role = UITextRole.Surface,
            TextFR = "Total :",
            TextEN = "Total:",
            TextES = "Total:",
            TextDE = "Gesamt:",
            FontSize = (int)(22 * scale),
            FontAttributes = EUIFontAttributes.Bold
        };
    }

    /// <summary>
    /// Numbered progress circle with the StepIndicator role. At scale 1.0 the corner radius of 25
    /// is half of the 50×50 border, giving a circle. The border capacity limits editing to border
    /// width, back color, corner radius and border color, and the fill is Transparent with a 2-wide
    /// #CCCCCC outline.
    /// </summary>
    private static UIButtonConfig CreateDefaultStepIndicator(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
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
                Role = UITextRole.None,
                FontSize = (int)(16 * scale),
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
            },
            Border = new UIBorderConfig
            {
                Role = UIBorderRole.Surface,
                ConfigName = "Bordure du cercle",
                Capacity = UIBorderCapacity.CanEditBorderWidth | UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditCornerRadius | UIBorderCapacity.CanEditBorderColor,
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
    /// Non-bold caption, font 12, scaled. Beyond the usual size, color and margin flags, it carries
    /// TextTranslatedOnCaisse, which the product item button's text also uses.
    /// </summary>
    private static UITextConfig CreateDefaultStepIndicatorLabel(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Nom du modificateur (sous le cercle)",
            Role = UITextRole.Surface,
            FontSize = (int)(12 * scale),
            FontAttributes = EUIFontAttributes.None,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.TextTranslatedOnCaisse
        };
    }

    /// <summary>
    /// Template for each selectable product tile in the grid. It combines a top-aligned text, a
    /// 100×200 border and a 150×150 uniform image. The button capacity allows editing its text,
    /// border and image. The text holds both a direct Text value and per-language TextFR/EN/ES/DE
    /// values.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemButton(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Forme du bouton produit",
            Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                TextFR = "Libellé produit",
                TextEN = "Product label",
                TextES = "Artículo de producto",
                TextDE = "Produktartikel",
                ConfigName = "Texte du bouton item produit",
                FontSize = (int)(24 * scale),
                VerticalTextAlignment = EVerticalAlignment.Top,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.None,
                Text = "Libellé produit",
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.TextTranslatedOnCaisse
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton item produit",
                CornerRadius = "10",
                Margin = "4",
                Height = (int)(200 * scale),
                Width = (int)(100 * scale),
                BorderWidth = 2,
                Capacity = UIBorderCapacity.Default_All_Without_Margin,
                BorderColor = "#CCCCCC"
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton item produit",
                Height = (int)(150 * scale),
                Width = (int)(150 * scale),
                StretchMode = EStretchMode.Uniform,
                Capacity = UIImageCapacity.Default_Aspect,
                BackColor = "Transparent"
            }
        };
    }

    /// <summary>
    /// Bottom-aligned price line for each product tile, with font and height 20 each, scaled. Text
    /// holds a sample amount, and the four language fields hold the word for price.
    /// </summary>
    private static UITextConfig CreateDefaultProductItemPriceText(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        double scale = GetScaleFactor(mode);
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            TextFR = "Prix",
            TextEN = "Price",
            TextES = "Precio",
            TextDE = "Preis",
            ConfigName = "Texte du prix item produit",
            FontSize = (int)(20 * scale),
            Height = (int)(20 * scale),
            VerticalTextAlignment = EVerticalAlignment.Bottom,
            FontAttributes = EUIFontAttributes.None,
            Text = "0,00 €",
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
        };
    }

    /// <summary>
    /// Background-role panel that exposes only its back color for editing. It has no border width,
    /// a Transparent border and no size, so its dimensions are left to the UIBorderConfig defaults.
    /// </summary>
    private static UIBorderConfig CreateDefaultBodyPanel(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        return new UIBorderConfig
        {
            Role = UIBorderRole.Background,
            ConfigName = "Panneau body modifieur",
            Capacity = UIBorderCapacity.CanEditBackColor,
            BorderWidth = 0,
            BorderColor = "Transparent",

        };
    }

    /// <summary>
    /// Matches the body panel except for the Surface role and its config name.
    /// </summary>
    private static UIBorderConfig CreateDefaultHeaderPanel(Brimera.Objects.Kiosk.EKioskAppearanceMode mode = Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1)
    {
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Panneau header modifieur",
            Capacity = UIBorderCapacity.CanEditBackColor,
            BorderWidth = 0,
            BorderColor = "Transparent",

        };
    }

    /// <summary>
    /// Pushes one palette into all eighteen element configs, in a fixed sequence. Each call uses
    /// `?.`, so an element a caller set to null is skipped instead of throwing. Nothing here checks
    /// whether `palette` itself is null; it is passed on unchanged to each element's own
    /// ApplyPalette.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        Border?.ApplyPalette(palette);
        TitleProductName?.ApplyPalette(palette);
        TitleProductPrice?.ApplyPalette(palette);
        Image?.ApplyPalette(palette);
        TitleModifier?.ApplyPalette(palette);
        ValidationButton?.ApplyPalette(palette);
        CancelButton?.ApplyPalette(palette);
        BackButton?.ApplyPalette(palette);
        NextButton?.ApplyPalette(palette);
        FinishButton?.ApplyPalette(palette);
        TotalLabel?.ApplyPalette(palette);
        StepIndicator?.ApplyPalette(palette);
        StepIndicatorLabel?.ApplyPalette(palette);
        PreviousSelectionsLabel?.ApplyPalette(palette);
        ProductItemButton?.ApplyPalette(palette);
        ProductItemPriceText?.ApplyPalette(palette);
        BodyPanel?.ApplyPalette(palette);
        HeaderPanel?.ApplyPalette(palette);
    }

}
