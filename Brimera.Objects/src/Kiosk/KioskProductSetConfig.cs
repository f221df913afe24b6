/*
 * Holds the kiosk appearance settings for the product-set screen, which has steps, a summary and
 * navigation buttons: one serializable UI config object per on-screen part, plus column,
 * layout-mode, spacing and auto-advance values. Each part field starts from a private factory, and
 * CreateDefault rebuilds the same parts through their setters. The shared Border, the tile and
 * line item buttons and the close button start null; MigrateItemLayoutConfigs fills the item
 * buttons, and the Effective… properties supply fallbacks when reading. ApplyEditableCapacities
 * resets which properties an editor may change, and ApplyPalette and ApplyFont push a theme into
 * each non-null part. Every serialized setter raises NotifyPropertyChanged only when the value
 * differs, and several also notify the derived read-only property built on them.
 */
using System.Runtime.Serialization;
using Brimera.Objects;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Only members marked [DataMember] take part in data-contract serialization, so the constant, the
/// private fields and the computed ItemLayoutModeOrDefault, ProductColumnsOrDefault and Effective…
/// properties are never written out. They are recomputed from the stored members on each read.
/// </summary>
[DataContract]
public class KioskProductSetConfig : KioskConfigBase, IKioskAppearanceSection
{
    /// <summary>
    /// Shared label flags that ApplyTileButtonCapacity and ApplyLineButtonCapacity give to item
    /// text. ApplyEditableCapacities writes the same five flags inline for TitleProductName,
    /// TitleModifier and ValidationButton, so changing this constant does not change those three
    /// parts.
    /// </summary>
    private const UITextCapacity ItemLabelCapacity =
        UITextCapacity.CanEditFontSize |
        UITextCapacity.CanEditBold |
        UITextCapacity.CanEditForeColor |
        UITextCapacity.CanEditItalic |
        UITextCapacity.CanEditFontFamily;

    /// <summary>
    /// No initializer, and CreateDefault does not assign it either, so Border stays null until set.
    /// ApplyPalette uses ?. and ApplyEditableCapacities checks for null before touching it.
    /// </summary>
    private UIBorderConfig _Border;
    /// <summary>
    /// Each initializer calls its factory with the default Layout1 argument and gets a fresh
    /// object, so no two instances share part objects. A plain new KioskProductSetConfig() is
    /// therefore already fully styled, except for the members left without an initializer.
    /// </summary>
    private UITextConfig _TitleProductName = CreateDefaultTitleProductName();
    private UITextConfig _TitleModifier = CreateDefaultTitleModifier();
    private UITextConfig _ValidationButton = CreateDefaultValidationButton();
    private UIButtonConfig _CancelButton = CreateDefaultCancelButton();
    private UIButtonConfig _BackButton = CreateDefaultBackButton();
    private UIButtonConfig _NextButton = CreateDefaultNextButton();
    private UIButtonConfig _FinishButton = CreateDefaultFinishButton();
    private UITextConfig _TotalLabel = CreateDefaultTotalLabel();
    private UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton();
    /// <summary>
    /// Null until MigrateItemLayoutConfigs or a caller sets it. Until then, EffectiveItemTileButton
    /// falls back to ProductItemButton and then to a fresh tile default.
    /// </summary>
    private UIButtonConfig _ProductItemTileButton;
    /// <summary>
    /// Null until MigrateItemLayoutConfigs or a caller sets it. Until then, EffectiveItemLineButton
    /// returns a fresh line default on each read.
    /// </summary>
    private UIButtonConfig _ProductItemLineButton;
    /// <summary>
    /// Null means no mode was chosen. ItemLayoutModeOrDefault turns null into Tile.
    /// </summary>
    private EKioskItemLayoutMode? _ItemLayoutMode;
    private UITextConfig _StepCounterLabel = CreateDefaultStepCounterLabel();
    private UITextConfig _SummaryTitle = CreateDefaultSummaryTitle();
    private UITextConfig _SummarySubtitle = CreateDefaultSummarySubtitle();
    /// <summary>
    /// Null, zero and negative values all read as 2 through ProductColumnsOrDefault.
    /// </summary>
    private int? _ProductColumns;
    private UITextConfig _ProductItemPriceText = CreateDefaultProductItemPriceText();
    private UIImageButtonConfig _OverrideInfoButton = CreateDefaultOverrideInfoButton();
    /// <summary>
    /// Unlike OverrideInfoButton, this has no factory. It is null until assigned, and ApplyPalette
    /// and ApplyEditableCapacities skip it while it is null.
    /// </summary>
    private UIImageButtonConfig _OverrideCloseButton;
    private UITextConfig _SummaryCategoryLabel = CreateDefaultSummaryCategoryLabel();
    private UITextConfig _SummarySelectionLabel = CreateDefaultSummarySelectionLabel();
    private UITextConfig _SummaryEditLabel = CreateDefaultSummaryEditLabel();
    /// <summary>
    /// These three values are repeated in CreateDefault (true, 300, 10). Changing one place without
    /// the other makes new() and CreateDefault() produce different settings.
    /// </summary>
    private bool _IsAutoAdvanceEnabled = true;
    /// <summary>
    /// Default of 300. The setter stores any int as given, with no range check in this class.
    /// </summary>
    private int _AutoAdvanceDelayMs = 300;
    /// <summary>
    /// Default spacing of 10. It is a plain int that the setter stores without bounds.
    /// </summary>
    private int _ItemSpacing = 10;
    private UIImageConfig _Image = CreateDefaultImage();
    private UITextConfig _TitleProductPrice = CreateDefaultTitleProductPrice();
    private UIButtonConfig _StepIndicator = CreateDefaultStepIndicator();
    private UITextConfig _StepIndicatorLabel = CreateDefaultStepIndicatorLabel();
    private UITextConfig _PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel();



    /// <summary>
    /// Identifies this configuration to the base class as the ProductSet section.
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.ProductSet;

    /// <summary>
    /// All defaults come from the field initializers. A public parameterless constructor also lets
    /// CreateDefault use the target-typed new().
    /// </summary>
    public KioskProductSetConfig() { }

    /// <summary>
    /// The object initializer runs after the field initializers, so each listed part is built
    /// twice: the setter replaces the initializer's object and raises a notification, although
    /// nothing can be listening yet. Assignments that equal the current value raise nothing. For
    /// example, ProductColumns = null and IsAutoAdvanceEnabled = true notify nothing. Border, the
    /// tile and line buttons, OverrideCloseButton and ItemLayoutMode are not listed, so they stay
    /// null. A fresh result therefore reads ProductColumnsOrDefault 2 and ItemLayoutModeOrDefault
    /// Tile.
    /// </summary>
    public static KioskProductSetConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ProductColumns = null,
            TitleProductName = CreateDefaultTitleProductName(appearanceMode),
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
            OverrideInfoButton = CreateDefaultOverrideInfoButton(appearanceMode),
            StepCounterLabel = CreateDefaultStepCounterLabel(appearanceMode),
            SummaryTitle = CreateDefaultSummaryTitle(appearanceMode),
            SummarySubtitle = CreateDefaultSummarySubtitle(appearanceMode),
            SummaryCategoryLabel = CreateDefaultSummaryCategoryLabel(appearanceMode),
            SummarySelectionLabel = CreateDefaultSummarySelectionLabel(appearanceMode),
            SummaryEditLabel = CreateDefaultSummaryEditLabel(appearanceMode),
            IsAutoAdvanceEnabled = true,
            AutoAdvanceDelayMs = 300,
            Image = CreateDefaultImage(appearanceMode),
            TitleProductPrice = CreateDefaultTitleProductPrice(appearanceMode),
            StepIndicator = CreateDefaultStepIndicator(appearanceMode),
            StepIndicatorLabel = CreateDefaultStepIndicatorLabel(appearanceMode),
            PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel(appearanceMode),
        };

    /// <summary>
    /// Sets no text and no Capacity. ApplyEditableCapacities later gives it the five label flags.
    /// Font size and box Height are both 40.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductName(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Nom du produit",
            Role = UITextRole.Surface,
            FontSize = 40,
            FontAttributes = EUIFontAttributes.Bold,
            Height = 40,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
        };

    /// <summary>
    /// Same shape as the product-name title but with a smaller font: 34 inside the same Height of
    /// 40.
    /// </summary>
    private static UITextConfig CreateDefaultTitleModifier(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Titre du modifieur",
            Role = UITextRole.Surface,
            FontSize = 34,
            FontAttributes = EUIFontAttributes.Bold,
            Height = 40,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
        };

    /// <summary>
    /// This is the only factory also called after construction. ApplyEditableCapacities calls it,
    /// with Layout1, to replace a ValidationButton whose TextFR is null or empty, so these four
    /// texts and this style are what such a stored config becomes.
    /// </summary>
    private static UITextConfig CreateDefaultValidationButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Texte de la règle de sélection",
            Role = UITextRole.Background,
            TextFR = "Sélectionnez une option",
            TextEN = "Select an option",
            TextES = "Seleccione una opción",
            TextDE = "Wählen Sie eine Option",
            FontSize = 24,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            VerticalTextAlignment = EVerticalAlignment.Center,
        };

    /// <summary>
    /// The text Capacity of ReadOnlyWithoutSize set here does not last once
    /// ApplyNavigationButtonCapacity runs. That method replaces it with five flags that include
    /// CanEditText, and it also replaces the border and button capacities. CornerRadius is a
    /// string, while Height and BorderWidth are numbers.
    /// </summary>
    private static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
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
                FontSize = 28,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
                Capacity = UITextCapacity.ReadOnlyWithoutSize,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Annuler",
                Height = 80,
                CornerRadius = "10",
                BorderWidth = 0,
            }
        };

    /// <summary>
    /// Matches the Cancel button except for the Secondary role, the texts and the missing text
    /// Capacity. ApplyNavigationButtonCapacity sets that capacity later.
    /// </summary>
    private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Bouton Précédent",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Texte du bouton Précédent",
                TextFR = "Précédent",
                TextEN = "Back",
                TextES = "Atrás",
                TextDE = "Zurück",
                FontSize = 28,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Précédent",
                Height = 80,
                CornerRadius = "10",
                BorderWidth = 0,
            }
        };

    /// <summary>
    /// Shares the Primary role, size and shape with the Finish button. Only the texts differ.
    /// </summary>
    private static UIButtonConfig CreateDefaultNextButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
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
                FontSize = 28,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Suivant",
                Height = 80,
                CornerRadius = "10",
                BorderWidth = 0,
            }
        };

    /// <summary>
    /// Same layout as the Next button. The two are kept as separate objects, so editing one does
    /// not affect the other.
    /// </summary>
    private static UIButtonConfig CreateDefaultFinishButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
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
                FontSize = 28,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Terminer",
                Height = 80,
                CornerRadius = "10",
                BorderWidth = 0,
            }
        };

    /// <summary>
    /// Sets no horizontal alignment, and ApplyEditableCapacities does not pass it to
    /// AlignLeftIfUnset. Its alignment therefore stays null unless set.
    /// </summary>
    private static UITextConfig CreateDefaultTotalLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Label Total",
            Role = UITextRole.Surface,
            TextFR = "Total :",
            TextEN = "Total:",
            TextES = "Total:",
            TextDE = "Gesamt:",
            FontSize = 28,
            FontAttributes = EUIFontAttributes.Bold,
        };

    /// <summary>
    /// The ReadOnly capacity set here is replaced by four edit flags (font size, bold, colour,
    /// family) in ApplyEditableCapacities. No text is set.
    /// </summary>
    private static UITextConfig CreateDefaultStepCounterLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Compteur d'étape (Étape n/N)",
            Role = UITextRole.Surface,
            FontSize = 32,
            Capacity = UITextCapacity.ReadOnly,
        };

    /// <summary>
    /// Left aligned at size 36. ApplyEditableCapacities later allows editing its text and italic
    /// style, which most labels here cannot do.
    /// </summary>
    private static UITextConfig CreateDefaultSummaryTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Titre du récapitulatif",
            Role = UITextRole.Surface,
            TextFR = "Votre composition",
            TextEN = "Your selection",
            TextES = "Su selección",
            TextDE = "Ihre Auswahl",
            FontSize = 36,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
        };

    /// <summary>
    /// Uses the Background role, unlike the title's Surface role. ApplyEditableCapacities allows
    /// text editing but not italic.
    /// </summary>
    private static UITextConfig CreateDefaultSummarySubtitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Sous-titre du récapitulatif",
            Role = UITextRole.Background,
            TextFR = "Vérifiez vos choix, puis validez.",
            TextEN = "Check your choices, then confirm.",
            TextES = "Revise sus opciones y confirme.",
            TextDE = "Prüfen Sie Ihre Auswahl und bestätigen Sie.",
            FontSize = 24,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
        };

    /// <summary>
    /// Its Capacity already equals the four flags that ApplyEditableCapacities assigns, so that
    /// reset leaves this part unchanged.
    /// </summary>
    private static UITextConfig CreateDefaultSummaryCategoryLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Récapitulatif — libellé de catégorie",
            Role = UITextRole.Secondary,
            FontSize = 16,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                       UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily,
        };

    /// <summary>
    /// Same capacity and alignment as the category label, with a larger font (24 against 16).
    /// </summary>
    private static UITextConfig CreateDefaultSummarySelectionLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Récapitulatif — choix retenus",
            Role = UITextRole.Secondary,
            FontSize = 24,
            HorizontalTextAlignment = EHorizontalAlignment.Left,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                       UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily,
        };

    /// <summary>
    /// Image, TitleProductPrice, StepIndicator(Label) and PreviousSelectionsLabel take the Layout1 values
    /// of the same parts of PosProductSetConfig; as for the other parts here, the mode is not used.
    /// </summary>
    private static UIImageConfig CreateDefaultImage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Image du produit",
            Height = 100,
            Width = 100,
            StretchMode = EStretchMode.Uniform,
        };

    /// <summary>
    /// Has no alignment and no capacity. ApplyEditableCapacities does not touch it, so a stored
    /// capacity survives.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductPrice(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Prix du produit",
            Role = UITextRole.Surface,
            FontSize = 28,
            FontAttributes = EUIFontAttributes.Bold,
            Height = 35,
        };

    /// <summary>
    /// The border is 50 by 50 with CornerRadius 25, half the side, which makes the step a circle.
    /// Resizing it keeps the circle only if the radius stays at half the side, for example 60 and
    /// 30. ApplyEditableCapacities does not touch this part, so the capacities set here are the
    /// ones that last.
    /// </summary>
    private static UIButtonConfig CreateDefaultStepIndicator(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            Role = UIButtonRole.StepIndicator,
            ConfigName = "Indicateur de progression (cercle avec numéro)",
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Numéro de l'étape",
                Role = UITextRole.None,
                FontSize = 16,
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin,
            },
            Border = new UIBorderConfig
            {
                Role = UIBorderRole.Surface,
                ConfigName = "Bordure du cercle",
                Capacity = UIBorderCapacity.CanEditBorderWidth | UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditCornerRadius | UIBorderCapacity.CanEditBorderColor,
                Height = 50,
                Width = 50,
                BorderColor = "#CCCCCC",
                BorderWidth = 2,
                CornerRadius = "25",
                Margin = "5",
                BackColor = "Transparent",
            }
        };

    /// <summary>
    /// The only capacity source for this label, since ApplyEditableCapacities leaves it alone. It
    /// also carries the TextTranslatedOnCaisse flag.
    /// </summary>
    private static UITextConfig CreateDefaultStepIndicatorLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Nom du modificateur (sous le cercle)",
            Role = UITextRole.Surface,
            FontSize = 12,
            FontAttributes = EUIFontAttributes.None,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.TextTranslatedOnCaisse,
        };

    /// <summary>
    /// Centred at size 13 in a box of Height 100. ApplyEditableCapacities does not reset its
    /// capacity.
    /// </summary>
    private static UITextConfig CreateDefaultPreviousSelectionsLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Résumé des sélections précédentes",
            Role = UITextRole.Surface,
            FontSize = 13,
            Height = 100,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight,
        };

    /// <summary>
    /// Right aligned and underlined. ApplyEditableCapacities later gives it CanEditUnderline, and
    /// it is the only part in this class with that flag.
    /// </summary>
    private static UITextConfig CreateDefaultSummaryEditLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Récapitulatif — lien modifier",
            Role = UITextRole.Secondary,
            TextFR = "Modifier",
            TextEN = "Edit",
            TextES = "Modificar",
            TextDE = "Ändern",
            FontSize = 18,
            TextDecorations = EUITextDecorations.Underline,
            HorizontalTextAlignment = EHorizontalAlignment.Right,
            VerticalTextAlignment = EVerticalAlignment.Center,
        };

    /// <summary>
    /// This legacy shared item button serves two roles. It is the second fallback in
    /// EffectiveItemTileButton and the source passed to KioskItemLayoutMigration.Adopt. Its
    /// button-level flags equal those of ApplyTileButtonCapacity, but that method narrows the
    /// border capacity, which is Default_All_Without_Margin here, and the image capacity, which is
    /// Default_Aspect here.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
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
                FontSize = 18,
                VerticalTextAlignment = EVerticalAlignment.Top,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.None,
                Text = "Libellé produit",
                Capacity = UITextCapacity.ReadOnly_TextTranslatedOnCaisse
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton item produit",
                CornerRadius = "10",
                Margin = "6,8,6,8",
                Height = 250,
                Width = 120,
                BorderWidth = 2,
                Capacity = UIBorderCapacity.Default_All_Without_Margin,
                BorderColor = KioskAppearanceConfig.DefaultPalette.Outline
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton item produit",
                ImageKey = KioskImageKey.OrderMainProductItemButton,
                Height = 150,
                Width = 150,
                StretchMode = EStretchMode.Uniform,
                Capacity = UIImageCapacity.Default_Aspect,
                BackColor = "Transparent"
            }
        };

    /// <summary>
    /// Built fresh on every call. EffectiveItemTileButton returns such an object when both stored
    /// buttons are null, and MigrateItemLayoutConfigs passes one to Adopt. Compared with the legacy
    /// button, it is taller (270 against 250) and has a bigger image (160), bold 28 text and a
    /// thinner border (1).
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemTileButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Bouton produit — présentation tuile",
            Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                ConfigName = "Nom du produit (tuile)",
                TextFR = "Libellé produit",
                TextEN = "Product label",
                TextES = "Artículo de producto",
                TextDE = "Produktartikel",
                FontSize = 28,
                FontAttributes = EUIFontAttributes.Bold,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                Capacity = UITextCapacity.ReadOnly_TextTranslatedOnCaisse
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Cadre de la tuile",
                CornerRadius = "10",
                Margin = "0",
                Height = 270,
                Width = 120,
                BorderWidth = 1,
                Capacity = UIBorderCapacity.Default_All_Without_Margin,
                BorderColor = KioskAppearanceConfig.DefaultPalette.OutlinePrimary
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image de la tuile",
                ImageKey = KioskImageKey.OrderMainProductItemButton,
                Height = 160,
                Width = 160,
                StretchMode = EStretchMode.Uniform,
                Capacity = UIImageCapacity.Default_Aspect,
                BackColor = "Transparent"
            }
        };

    /// <summary>
    /// Sets no border Width and uses CornerRadius 0 and BorderWidth 0. ApplyLineButtonCapacity
    /// never touches Border, so this border keeps Default_All_Without_Margin even after
    /// ApplyEditableCapacities runs.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemLineButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Bouton produit — présentation ligne",
            Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                ConfigName = "Nom du produit (ligne)",
                TextFR = "Libellé produit",
                TextEN = "Product label",
                TextES = "Artículo de producto",
                TextDE = "Produktartikel",
                FontSize = 32,
                FontAttributes = EUIFontAttributes.Bold,
                HorizontalTextAlignment = EHorizontalAlignment.Left,
                VerticalTextAlignment = EVerticalAlignment.Center,
                Capacity = UITextCapacity.ReadOnly_TextTranslatedOnCaisse
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Ligne produit",
                CornerRadius = "0",
                Margin = "0",
                Height = 176,
                BorderWidth = 0,
                Capacity = UIBorderCapacity.Default_All_Without_Margin,
                BorderColor = KioskAppearanceConfig.DefaultPalette.OutlinePrimary
            },
            Image = new UIImageConfig
            {
                ConfigName = "Vignette de la ligne",
                ImageKey = KioskImageKey.OrderMainProductItemButton,
                Height = 130,
                Width = 130,
                StretchMode = EStretchMode.Center,
                Capacity = UIImageCapacity.Default_Aspect,
                BackColor = "Transparent"
            }
        };

    /// <summary>
    /// Bottom aligned. Its ReadOnly capacity is replaced by four edit flags (font size, bold,
    /// colour, family) in ApplyEditableCapacities.
    /// </summary>
    private static UITextConfig CreateDefaultProductItemPriceText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            Role = UITextRole.Surface,
            TextFR = "Prix",
            TextEN = "Price",
            TextES = "Precio",
            TextDE = "Preis",
            ConfigName = "Texte du prix item produit",
            FontSize = 26,
            VerticalTextAlignment = EVerticalAlignment.Bottom,
            FontAttributes = EUIFontAttributes.None,
            Text = "0,00 €",
            Capacity = UITextCapacity.ReadOnly
        };

    /// <summary>
    /// The capacity set here is the same value ApplyEditableCapacities assigns again later. The
    /// size is 56 with a margin of "4".
    /// </summary>
    private static UIImageButtonConfig CreateDefaultOverrideInfoButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) =>
        new()
        {
            ConfigName = "Image information produit (menu)",
            Capacity = UIImageButtonCapacity.Default_All_Without_Margin,
            Size = 56,
            Margin = "4",
            Role = UITextRole.Surface,
            Color = "Black",
            Glyph = "\uE88E"
        };

    /// <summary>
    /// Forwards the palette to each part that is not null (26 parts, including Border and both
    /// image buttons); ?. skips null parts. A tile or line button that is still null receives
    /// nothing. Fallback objects created later by the Effective… properties or
    /// MigrateItemLayoutConfigs keep their factory colours unless this method runs again.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        Border?.ApplyPalette(palette);
        TitleProductName?.ApplyPalette(palette);
        TitleModifier?.ApplyPalette(palette);
        ValidationButton?.ApplyPalette(palette);
        CancelButton?.ApplyPalette(palette);
        BackButton?.ApplyPalette(palette);
        NextButton?.ApplyPalette(palette);
        FinishButton?.ApplyPalette(palette);
        TotalLabel?.ApplyPalette(palette);
        StepCounterLabel?.ApplyPalette(palette);
        SummaryTitle?.ApplyPalette(palette);
        SummarySubtitle?.ApplyPalette(palette);
        SummaryCategoryLabel?.ApplyPalette(palette);
        SummarySelectionLabel?.ApplyPalette(palette);
        SummaryEditLabel?.ApplyPalette(palette);
        ProductItemButton?.ApplyPalette(palette);
        ProductItemTileButton?.ApplyPalette(palette);
        ProductItemLineButton?.ApplyPalette(palette);
        ProductItemPriceText?.ApplyPalette(palette);
        OverrideCloseButton?.ApplyPalette(palette);
        OverrideInfoButton?.ApplyPalette(palette);
        Image?.ApplyPalette(palette);
        TitleProductPrice?.ApplyPalette(palette);
        StepIndicator?.ApplyPalette(palette);
        StepIndicatorLabel?.ApplyPalette(palette);
        PreviousSelectionsLabel?.ApplyPalette(palette);
    }

    /// <summary>
    /// Passes the family to 22 text and button parts, skipping null ones. Border, Image,
    /// OverrideInfoButton and OverrideCloseButton are not passed the font.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
        TitleProductName?.ApplyFont(fontFamily);
        TitleModifier?.ApplyFont(fontFamily);
        ValidationButton?.ApplyFont(fontFamily);
        CancelButton?.ApplyFont(fontFamily);
        BackButton?.ApplyFont(fontFamily);
        NextButton?.ApplyFont(fontFamily);
        FinishButton?.ApplyFont(fontFamily);
        TotalLabel?.ApplyFont(fontFamily);
        StepCounterLabel?.ApplyFont(fontFamily);
        SummaryTitle?.ApplyFont(fontFamily);
        SummarySubtitle?.ApplyFont(fontFamily);
        SummaryCategoryLabel?.ApplyFont(fontFamily);
        SummarySelectionLabel?.ApplyFont(fontFamily);
        SummaryEditLabel?.ApplyFont(fontFamily);
        ProductItemButton?.ApplyFont(fontFamily);
        ProductItemTileButton?.ApplyFont(fontFamily);
        ProductItemLineButton?.ApplyFont(fontFamily);
        ProductItemPriceText?.ApplyFont(fontFamily);
        TitleProductPrice?.ApplyFont(fontFamily);
        StepIndicator?.ApplyFont(fontFamily);
        StepIndicatorLabel?.ApplyFont(fontFamily);
        PreviousSelectionsLabel?.ApplyFont(fontFamily);
    }

    /// <summary>
    /// Overwrites the Capacity of the listed parts whatever their stored value, so capacities read
    /// from stored data do not survive this call. Image, TitleProductPrice, StepIndicator,
    /// StepIndicatorLabel and PreviousSelectionsLabel are not touched. Running the method twice
    /// gives the same result. After the first run, ValidationButton has a French text, so it is not
    /// replaced again, and AlignLeftIfUnset only changes null alignments.
    /// </summary>
    public void ApplyEditableCapacities()
    {
        // The same value Default_All_Without_Margin is used for the border's capacity here and for
        // the item buttons' borders in the factories.
        if (Border != null)
            Border.Capacity = UIBorderCapacity.Default_All_Without_Margin;

        // Product-name and modifier titles get five flags, including italic, but not text editing.
        if (TitleProductName != null)
            TitleProductName.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditItalic |
                UITextCapacity.CanEditFontFamily;

        if (TitleModifier != null)
            TitleModifier.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditItalic |
                UITextCapacity.CanEditFontFamily;

        // Unlike the summary title, the step counter gets neither italic nor text editing.
        if (StepCounterLabel != null)
            StepCounterLabel.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;

        // Gets six flags, the most of any label here: text and italic editing on top of the common
        // four.
        if (SummaryTitle != null)
            SummaryTitle.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditItalic |
                UITextCapacity.CanEditText | UITextCapacity.CanEditFontFamily;

        // Allows text editing but not italic, the same as TotalLabel below.
        if (SummarySubtitle != null)
            SummarySubtitle.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditText |
                UITextCapacity.CanEditFontFamily;

        if (TotalLabel != null)
            TotalLabel.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditText |
                UITextCapacity.CanEditFontFamily;

        // The object is replaced, not patched, when it is null or its French text is null or
        // empty. For example, a stored config with TextFR "" and FontSize 30 becomes the factory
        // object with FontSize 24 and the four default texts. This must run before the capacity
        // assignment and before AlignLeftIfUnset so that the replacement gets both.
        if (string.IsNullOrEmpty(ValidationButton?.TextFR))
            ValidationButton = CreateDefaultValidationButton();
        if (ValidationButton != null)
            ValidationButton.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditItalic |
                UITextCapacity.CanEditFontFamily;

        // The price text gets the same four flags as the step counter. Text editing is not among
        // them.
        if (ProductItemPriceText != null)
            ProductItemPriceText.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;

        // All four navigation buttons get identical capacities, and each border also loses its
        // Width and Margin values.
        ApplyNavigationButtonCapacity(CancelButton);
        ApplyNavigationButtonCapacity(BackButton);
        ApplyNavigationButtonCapacity(NextButton);
        ApplyNavigationButtonCapacity(FinishButton);
        // The legacy shared button and the tile button get the same tile capacities. The line
        // button uses its own, narrower set.
        ApplyTileButtonCapacity(ProductItemButton);
        ApplyTileButtonCapacity(ProductItemTileButton);
        ApplyLineButtonCapacity(ProductItemLineButton);

        // Both image buttons get the same capacity. The close button is skipped while it is null.
        if (OverrideInfoButton != null)
            OverrideInfoButton.Capacity = UIImageButtonCapacity.Default_All_Without_Margin;
        if (OverrideCloseButton != null)
            OverrideCloseButton.Capacity = UIImageButtonCapacity.Default_All_Without_Margin;

        // The flags are the same as the factory value, so on a default config this assignment
        // changes nothing.
        if (SummaryCategoryLabel != null)
            SummaryCategoryLabel.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;
        if (SummarySelectionLabel != null)
            SummarySelectionLabel.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;
        // CanEditUnderline is added here, the only place it is used, to match the underline
        // decoration set in the factory.
        if (SummaryEditLabel != null)
            SummaryEditLabel.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditUnderline | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;

        // Les textes sont alignés à gauche par défaut ; seules les valeurs absentes (anciennes
        // configurations) sont harmonisées — un alignement choisi par l'utilisateur est conservé.
        AlignLeftIfUnset(TitleProductName);
        AlignLeftIfUnset(TitleModifier);
        AlignLeftIfUnset(ValidationButton);
        AlignLeftIfUnset(SummaryTitle);
        AlignLeftIfUnset(SummarySubtitle);
        AlignLeftIfUnset(SummaryCategoryLabel);
        AlignLeftIfUnset(SummarySelectionLabel);
    }

    /// <summary>
    /// Leaves a null text alone and keeps any alignment already set. For example, Center stays
    /// Center, and only null becomes Left. This works because HorizontalTextAlignment is nullable.
    /// </summary>
    private static void AlignLeftIfUnset(UITextConfig text)
    {
        if (text != null && !text.HorizontalTextAlignment.HasValue)
            text.HorizontalTextAlignment = EHorizontalAlignment.Left;
    }

    /// <summary>
    /// Nulls Border.Width and Border.Margin on every run. This matches the border capacity, which
    /// has no width or margin flag, so any stored width or margin is dropped each time.
    /// </summary>
    private static void ApplyNavigationButtonCapacity(UIButtonConfig button)
    {
        // A missing button is skipped rather than created.
        if (button == null) return;
        button.Capacity = UIButtonCapacity.TextOnly;
        if (button.Border != null)
        {
            button.Border.Capacity =
                UIBorderCapacity.CanEditBorderWidth |
                UIBorderCapacity.CanEditBackColor |
                UIBorderCapacity.CanEditHeight |
                UIBorderCapacity.CanEditCornerRadius |
                UIBorderCapacity.CanEditBorderColor;
            button.Border.Width = null;
            button.Border.Margin = null;
        }
        // Text capacity includes CanEditText. This replaces, for example, the Cancel text's
        // ReadOnlyWithoutSize set by its factory.
        if (button.Text != null)
            button.Text.Capacity =
                UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditText |
                UITextCapacity.CanEditFontFamily;
    }

    /// <summary>
    /// The border gets four flags: it loses back colour, width and margin compared with the
    /// factory's Default_All_Without_Margin. Unlike the navigation version, this method leaves the
    /// Width and Margin values in place. The image may change only its height and stretch mode.
    /// </summary>
    private static void ApplyTileButtonCapacity(UIButtonConfig button)
    {
        if (button == null) return;
        button.Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage;
        if (button.Border != null)
            button.Border.Capacity =
                UIBorderCapacity.CanEditBorderWidth |
                UIBorderCapacity.CanEditHeight |
                UIBorderCapacity.CanEditCornerRadius |
                UIBorderCapacity.CanEditBorderColor;
        if (button.Image != null)
            button.Image.Capacity = UIImageCapacity.CanEditHeight | UIImageCapacity.CanEditStretchMode;
        if (button.Text != null)
            button.Text.Capacity = ItemLabelCapacity;
    }

    /// <summary>
    /// The button-level flags drop CanEditBorder, and Border is not touched at all, so its stored
    /// capacity stays. The image gains CanEditWidth, which the tile version does not grant.
    /// </summary>
    private static void ApplyLineButtonCapacity(UIButtonConfig button)
    {
        if (button == null) return;
        button.Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditImage;
        if (button.Image != null)
            button.Image.Capacity =
                UIImageCapacity.CanEditHeight | UIImageCapacity.CanEditWidth | UIImageCapacity.CanEditStretchMode;
        if (button.Text != null)
            button.Text.Capacity = ItemLabelCapacity;
    }

    /// <summary>
    /// Every serialized property below follows the same pattern. The setter compares with !=,
    /// stores the value and calls NotifyPropertyChanged with its own name. Assigning a value that
    /// compares equal raises no notification.
    /// </summary>
    [DataMember]
    public UIBorderConfig Border
    {
        get => _Border;
        set { if (_Border != value) { _Border = value; NotifyPropertyChanged(nameof(Border)); } }
    }

    [DataMember]
    public UITextConfig TitleProductName
    {
        get => _TitleProductName;
        set { if (_TitleProductName != value) { _TitleProductName = value; NotifyPropertyChanged(nameof(TitleProductName)); } }
    }

    [DataMember]
    public UITextConfig TitleModifier
    {
        get => _TitleModifier;
        set { if (_TitleModifier != value) { _TitleModifier = value; NotifyPropertyChanged(nameof(TitleModifier)); } }
    }

    [DataMember]
    public UITextConfig ValidationButton
    {
        get => _ValidationButton;
        set { if (_ValidationButton != value) { _ValidationButton = value; NotifyPropertyChanged(nameof(ValidationButton)); } }
    }

    [DataMember]
    public UIButtonConfig CancelButton
    {
        get => _CancelButton;
        set { if (_CancelButton != value) { _CancelButton = value; NotifyPropertyChanged(nameof(CancelButton)); } }
    }

    [DataMember]
    public UIButtonConfig BackButton
    {
        get => _BackButton;
        set { if (_BackButton != value) { _BackButton = value; NotifyPropertyChanged(nameof(BackButton)); } }
    }

    [DataMember]
    public UIButtonConfig NextButton
    {
        get => _NextButton;
        set { if (_NextButton != value) { _NextButton = value; NotifyPropertyChanged(nameof(NextButton)); } }
    }

    [DataMember]
    public UIButtonConfig FinishButton
    {
        get => _FinishButton;
        set { if (_FinishButton != value) { _FinishButton = value; NotifyPropertyChanged(nameof(FinishButton)); } }
    }

    [DataMember]
    public UITextConfig TotalLabel
    {
        get => _TotalLabel;
        set { if (_TotalLabel != value) { _TotalLabel = value; NotifyPropertyChanged(nameof(TotalLabel)); } }
    }

    [DataMember]
    public UIButtonConfig ProductItemButton
    {
        get => _ProductItemButton;
        set { if (_ProductItemButton != value) { _ProductItemButton = value; NotifyPropertyChanged(nameof(ProductItemButton)); } }
    }

    /// <summary>Valeur stockée (null = non posée). La lecture normale passe par
    /// <see cref="ItemLayoutModeOrDefault"/>.</summary>
    [DataMember]
    public EKioskItemLayoutMode? ItemLayoutMode
    {
        get => _ItemLayoutMode;
        set
        {
            // Also notifies ItemLayoutModeOrDefault, because that property is computed from this
            // value and has no setter of its own.
            if (_ItemLayoutMode != value)
            {
                _ItemLayoutMode = value;
                NotifyPropertyChanged(nameof(ItemLayoutMode));
                NotifyPropertyChanged(nameof(ItemLayoutModeOrDefault));
            }
        }
    }

    /// <summary>Mode effectif : valeur stockée, sinon tuile.</summary>
    public EKioskItemLayoutMode ItemLayoutModeOrDefault => ItemLayoutMode ?? EKioskItemLayoutMode.Tile;

    [DataMember]
    public UITextConfig StepCounterLabel
    {
        get => _StepCounterLabel;
        set { if (_StepCounterLabel != value) { _StepCounterLabel = value; NotifyPropertyChanged(nameof(StepCounterLabel)); } }
    }

    [DataMember]
    public UITextConfig SummaryTitle
    {
        get => _SummaryTitle;
        set { if (_SummaryTitle != value) { _SummaryTitle = value; NotifyPropertyChanged(nameof(SummaryTitle)); } }
    }

    [DataMember]
    public UITextConfig SummarySubtitle
    {
        get => _SummarySubtitle;
        set { if (_SummarySubtitle != value) { _SummarySubtitle = value; NotifyPropertyChanged(nameof(SummarySubtitle)); } }
    }

    /// <summary>
    /// Uses the stored column count when it is above zero and otherwise uses 2. For example, 3
    /// gives 3, while null, 0 and -1 all give 2.
    /// </summary>
    public int ProductColumnsOrDefault => ProductColumns is > 0 ? ProductColumns.Value : 2;

    /// <summary>Présentation tuile de l'article produit (mode grille).</summary>
    [DataMember]
    public UIButtonConfig ProductItemTileButton
    {
        get => _ProductItemTileButton;
        // Also notifies EffectiveItemTileButton, which reads this value first.
        set { if (_ProductItemTileButton != value) { _ProductItemTileButton = value; NotifyPropertyChanged(nameof(ProductItemTileButton)); NotifyPropertyChanged(nameof(EffectiveItemTileButton)); } }
    }

    /// <summary>Présentation ligne de l'article produit (mode liste verticale).</summary>
    [DataMember]
    public UIButtonConfig ProductItemLineButton
    {
        get => _ProductItemLineButton;
        // Also notifies EffectiveItemLineButton, which reads this value first.
        set { if (_ProductItemLineButton != value) { _ProductItemLineButton = value; NotifyPropertyChanged(nameof(ProductItemLineButton)); NotifyPropertyChanged(nameof(EffectiveItemLineButton)); } }
    }

    /// <summary>
    /// Returns the first non-null of tile, legacy ProductItemButton and a new tile default. If only
    /// the legacy button is set, callers get that same object, so edits through this property
    /// change ProductItemButton. If both are null, each read builds a new object that is not
    /// stored, so changes made to it are lost and two reads return different instances.
    /// </summary>
    public UIButtonConfig EffectiveItemTileButton =>
        ProductItemTileButton ?? ProductItemButton ?? CreateDefaultProductItemTileButton();

    /// <summary>
    /// There is no legacy fallback here. While ProductItemLineButton is null, every read builds a
    /// new, unstored default.
    /// </summary>
    public UIButtonConfig EffectiveItemLineButton =>
        ProductItemLineButton ?? CreateDefaultProductItemLineButton();

    /// <summary>Alimente la présentation tuile manquante depuis l'ancien bouton partagé.
    /// La ligne n'a pas d'héritage et prend directement ses défauts.</summary>
    public void MigrateItemLayoutConfigs()
    {
        // Only fills members that are null, so stored tile and line buttons are kept and calling
        // the method again leaves existing values alone. Adopt receives the legacy button, which
        // may be null, plus a fresh tile default, and its result is stored through the setter. The
        // setter also notifies EffectiveItemTileButton.
        if (ProductItemTileButton == null)
            ProductItemTileButton = KioskItemLayoutMigration.Adopt(ProductItemButton, CreateDefaultProductItemTileButton());
        // Stores a fresh line default so that later reads of EffectiveItemLineButton return this
        // same object instead of building a new one each time.
        if (ProductItemLineButton == null)
            ProductItemLineButton = CreateDefaultProductItemLineButton();
    }

    [DataMember]
    public UITextConfig ProductItemPriceText
    {
        get => _ProductItemPriceText;
        set { if (_ProductItemPriceText != value) { _ProductItemPriceText = value; NotifyPropertyChanged(nameof(ProductItemPriceText)); } }
    }

    [DataMember]
    public int? ProductColumns
    {
        get => _ProductColumns;
        // Also notifies ProductColumnsOrDefault. For example, changing null to 4 changes the
        // effective value from 2 to 4.
        set { if (_ProductColumns != value) { _ProductColumns = value; NotifyPropertyChanged(nameof(ProductColumns)); NotifyPropertyChanged(nameof(ProductColumnsOrDefault)); } }
    }

    [DataMember]
    public UIImageButtonConfig OverrideInfoButton
    {
        get => _OverrideInfoButton;
        set { if (_OverrideInfoButton != value) { _OverrideInfoButton = value; NotifyPropertyChanged(nameof(OverrideInfoButton)); } }
    }

    [DataMember]
    public UITextConfig SummaryCategoryLabel
    {
        get => _SummaryCategoryLabel;
        set { if (_SummaryCategoryLabel != value) { _SummaryCategoryLabel = value; NotifyPropertyChanged(nameof(SummaryCategoryLabel)); } }
    }

    [DataMember]
    public UITextConfig SummarySelectionLabel
    {
        get => _SummarySelectionLabel;
        set { if (_SummarySelectionLabel != value) { _SummarySelectionLabel = value; NotifyPropertyChanged(nameof(SummarySelectionLabel)); } }
    }

    [DataMember]
    public UITextConfig SummaryEditLabel
    {
        get => _SummaryEditLabel;
        set { if (_SummaryEditLabel != value) { _SummaryEditLabel = value; NotifyPropertyChanged(nameof(SummaryEditLabel)); } }
    }

    [DataMember]
    public UIImageConfig Image
    {
        get => _Image;
        set { if (_Image != value) { _Image = value; NotifyPropertyChanged(nameof(Image)); } }
    }

    [DataMember]
    public UITextConfig TitleProductPrice
    {
        get => _TitleProductPrice;
        set { if (_TitleProductPrice != value) { _TitleProductPrice = value; NotifyPropertyChanged(nameof(TitleProductPrice)); } }
    }

    [DataMember]
    public UIButtonConfig StepIndicator
    {
        get => _StepIndicator;
        set { if (_StepIndicator != value) { _StepIndicator = value; NotifyPropertyChanged(nameof(StepIndicator)); } }
    }

    [DataMember]
    public UITextConfig StepIndicatorLabel
    {
        get => _StepIndicatorLabel;
        set { if (_StepIndicatorLabel != value) { _StepIndicatorLabel = value; NotifyPropertyChanged(nameof(StepIndicatorLabel)); } }
    }

    [DataMember]
    public UITextConfig PreviousSelectionsLabel
    {
        get => _PreviousSelectionsLabel;
        set { if (_PreviousSelectionsLabel != value) { _PreviousSelectionsLabel = value; NotifyPropertyChanged(nameof(PreviousSelectionsLabel)); } }
    }

    [DataMember]
    public UIImageButtonConfig OverrideCloseButton
    {
        get => _OverrideCloseButton;
        set { if (_OverrideCloseButton != value) { _OverrideCloseButton = value; NotifyPropertyChanged(nameof(OverrideCloseButton)); } }
    }

    [DataMember]
    public bool IsAutoAdvanceEnabled
    {
        get => _IsAutoAdvanceEnabled;
        // Defaults to true both in the field and in CreateDefault. The setter notifies only on an
        // actual change.
        set { if (_IsAutoAdvanceEnabled != value) { _IsAutoAdvanceEnabled = value; NotifyPropertyChanged(nameof(IsAutoAdvanceEnabled)); } }
    }

    [DataMember]
    public int AutoAdvanceDelayMs
    {
        get => _AutoAdvanceDelayMs;
        // The setter stores any int, including zero or a negative value, without clamping.
        set { if (_AutoAdvanceDelayMs != value) { _AutoAdvanceDelayMs = value; NotifyPropertyChanged(nameof(AutoAdvanceDelayMs)); } }
    }

    [DataMember]
    public int ItemSpacing
    {
        get => _ItemSpacing;
        // The setter stores the value unchanged. It is not bounded in this class.
        set { if (_ItemSpacing != value) { _ItemSpacing = value; NotifyPropertyChanged(nameof(ItemSpacing)); } }
    }
}
