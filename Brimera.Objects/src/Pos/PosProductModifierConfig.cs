/*
 * Holds the adjustable look of the POS product-modifier screen: one serializable configuration per
 * visual element, plus a product column count. Each element field starts from a private factory
 * built at Layout1 size. CreateDefault calls every factory again with a chosen appearance mode,
 * where GetScaleFactor shrinks pixel sizes, and assigns the results through the public setters.
 * Each setter stores the value and raises NotifyPropertyChanged only when != reports a difference.
 * ApplyPalette then passes a color palette to every element that is not null.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Pos;

/// <summary>
/// Serialization follows the data-contract model. Only the properties tagged DataMember below take
/// part; the private backing fields carry no attribute of their own.
/// </summary>
[DataContract]
public class PosProductModifierConfig : PosConfigBase
{
    /// <summary>
    /// This value is fixed for the type, so every instance reports the product-modifier section
    /// whatever its element settings hold.
    /// </summary>
    public override EPosSection PosSection => EPosSection.ProductModifier;

    #region Default Configuration

    /// <summary>
    /// Builds a complete configuration for one appearance mode. With no argument the mode is
    /// Layout1, which GetScaleFactor maps to 1.0, so the sizes match those the field initializers
    /// already produced. The field initializers run first and fill every element at Layout1 size.
    /// The object initializer then replaces each element through its setter, and each replacement
    /// raises a change notification whenever != sees a difference.
    /// </summary>
    public static PosProductModifierConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
        // ProductColumns is set to 3 here as well as in its field initializer, so both
        // construction paths agree. Every other property gets an instance just created with new by
        // its factory, so configurations built this way share no element objects.
        var config = new PosProductModifierConfig
        {
            ProductColumns = 3,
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
            ProductItemPriceText = CreateDefaultProductItemPriceText(appearanceMode),
            StepIndicator = CreateDefaultStepIndicator(appearanceMode),
            StepIndicatorLabel = CreateDefaultStepIndicatorLabel(appearanceMode),
            PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel(appearanceMode),
            PlusMinusQuantityButton = CreateDefaultPlusMinusQuantityButton(appearanceMode),
            QuantityBadge = CreateDefaultQuantityBadge(appearanceMode),
            SupplementBadge = CreateDefaultSupplementBadge(appearanceMode),
            BodyPanel = CreateDefaultBodyPanel(appearanceMode),
            HeaderPanel = CreateDefaultHeaderPanel(appearanceMode)
        };

        // No palette is applied at this point. Colors stay as the factories and element types
        // leave them until ApplyPalette is called on the result.
        return config;
    }

    /// <summary>
    /// Maps the appearance mode to the multiplier that every sized factory uses. Layout3 gives 0.6
    /// and Layout2 gives 0.8; Layout1, or any other value, falls to the discard arm and gives 1.0.
    /// Factories multiply a base pixel size by this factor and cast to int, which truncates. For
    /// example, the 900 by 750 overlay border becomes 720 by 600 under Layout2 and 540 by 450 under
    /// Layout3. A font size of 28 under Layout3 gives 16.8, which truncates to 16.
    /// </summary>
    private static double GetScaleFactor(EKioskAppearanceMode mode) => mode switch
    {
        EKioskAppearanceMode.Layout3 => 0.6,
        EKioskAppearanceMode.Layout2 => 0.8,
        _ => 1.0
    };

    /// <summary>
    /// Outer frame of the overlay. Only Height and Width pass through the factor. CornerRadius and
    /// Margin are strings set as they are, so they keep the same value in every mode.
    /// </summary>
    private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        // The outline has zero width and a Transparent color. The frame's size and radius
        // therefore shape the overlay without any drawn edge in these defaults.
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Bordure de l'overlay modifieur",
            Capacity = UIBorderCapacity.Default_All_Without_Margin,
            Height = (int)(900 * factorApplied),
            Width = (int)(750 * factorApplied),
            BorderColor = "Transparent",
            BorderWidth = 0,
            CornerRadius = "15",
            Margin = "10"
        };
    }

    /// <summary>
    /// Product name heading: font 30 and height 40 at full scale, which become 24 and 32 under
    /// Layout2. It sets no Capacity, so it keeps whatever default the text config type provides.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductName(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Nom du produit",
            Role = UITextRole.Surface,
            FontSize = (int)(30 * factorApplied),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(40 * factorApplied)
        };
    }

    /// <summary>
    /// Built the same way as the name heading but slightly smaller, at 28 and 35 at full scale.
    /// Under Layout3, 35 × 0.6 gives 21, and 28 × 0.6 gives 16.8, which truncates to 16.
    /// </summary>
    private static UITextConfig CreateDefaultTitleProductPrice(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Prix du produit",
            Role = UITextRole.Surface,
            FontSize = (int)(28 * factorApplied),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(35 * factorApplied)
        };
    }

    /// <summary>
    /// Product picture box, 100 by 100 at full scale and 60 by 60 under Layout3, with StretchMode
    /// set to Uniform.
    /// </summary>
    private static UIImageConfig CreateDefaultImage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UIImageConfig
        {
            ConfigName = "Image du produit",
            Height = (int)(100 * factorApplied),
            Width = (int)(100 * factorApplied),
            StretchMode = EStretchMode.Uniform
        };
    }

    /// <summary>
    /// Unlike the two product headings, this text sets an explicit Capacity of five edit flags:
    /// font size, fore color, height, width and margin. The same five-flag combination recurs in
    /// several factories below.
    /// </summary>
    private static UITextConfig CreateDefaultTitleModifier(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin,
            ConfigName = "Titre du modifieur",
            Role = UITextRole.Surface,
            FontSize = (int)(28 * factorApplied),
            FontAttributes = EUIFontAttributes.Bold,
            Height = (int)(40 * factorApplied)
        };
    }

    /// <summary>
    /// A primary, text-only button whose text carries four language versions. Its border sets a
    /// height but no width, so only the height and font scale. Under Layout2 the height 38 becomes
    /// 30.4, truncated to 30, and the font 12 becomes 9.6, truncated to 9.
    /// </summary>
    private static UIButtonConfig CreateDefaultValidationButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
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
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin,
                FontSize = (int)(12 * factorApplied),
                FontAttributes = EUIFontAttributes.Bold,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                Margin = "10"
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du badge règle",
                CornerRadius = "12",
                Height = (int)(38 * factorApplied),
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Summary text, 100 high at full scale and centered horizontally. Its Capacity adds
    /// TextTranslatedOnCaisse but leaves out the width and margin flags found in the five-flag set.
    /// </summary>
    private static UITextConfig CreateDefaultPreviousSelectionsLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Résumé des sélections précédentes",
            Role = UITextRole.Surface,
            FontSize = (int)(13 * factorApplied),
            Height = (int)(100 * factorApplied),
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.TextTranslatedOnCaisse
        };
    }

    /// <summary>
    /// The +/- control's corner radius of 20 is half of its 40 by 40 box at full scale. The radius
    /// is an unscaled string, so under Layout3 the box shrinks to 24 by 24 while the radius stays
    /// 20.
    /// </summary>
    private static UIButtonConfig CreateDefaultPlusMinusQuantityButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Bouton +/-",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Couleur des signes +/-",
                FontSize = (int)(20 * factorApplied),
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Fond du bouton +/-",
                CornerRadius = "20",
                Height = (int)(40 * factorApplied),
                Width = (int)(40 * factorApplied),
                BorderWidth = 0
            }
        };
    }

    /// <summary>
    /// Quantity badge, 42 wide by 28 high, with radius 14, half its full-scale height. Its text
    /// uses the five-flag Capacity, so font, color and layout of the label can be edited.
    /// </summary>
    private static UIButtonConfig CreateDefaultQuantityBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Badge quantité (x{qty})",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Couleur du texte du badge",
                FontSize = (int)(13 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Fond du badge quantité",
                CornerRadius = "14",
                Height = (int)(28 * factorApplied),
                Width = (int)(42 * factorApplied),
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Same shape and flags as the quantity badge, but 65 wide and with smaller text of 11. Under
    /// Layout2 it measures 52 by 22, and the font becomes 8.8, truncated to 8.
    /// </summary>
    private static UIButtonConfig CreateDefaultSupplementBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            ConfigName = "Badge supplément (+x,xx €)",
            Role = UIButtonRole.Secondary,
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Couleur du texte du badge supplément",
                FontSize = (int)(11 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold,
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Fond du badge supplément",
                CornerRadius = "14",
                Height = (int)(28 * factorApplied),
                Width = (int)(65 * factorApplied),
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Cancel takes the Danger role. Its text gets the ReadOnlyWithoutSize capacity, whereas Back,
    /// Next and Finish set no text Capacity at all. Otherwise all four share size-22 bold centered
    /// text in a 140 by 60 border with radius 10 and margin 4.
    /// </summary>
    private static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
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
                Capacity = UITextCapacity.ReadOnlyWithoutSize,
                FontSize = (int)(22 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Annuler",
                Height = (int)(60 * factorApplied),
                Width = (int)(140 * factorApplied),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Back uses the Secondary role and the shared button geometry. Under Layout3 that geometry
    /// becomes 84 by 36 with font 13, since 22 × 0.6 = 13.2 truncates.
    /// </summary>
    private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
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
                FontSize = (int)(22 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Retour",
                Height = (int)(60 * factorApplied),
                Width = (int)(140 * factorApplied),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Next is identical to Back in role and geometry. Only the ConfigName strings and the four
    /// translated labels differ.
    /// </summary>
    private static UIButtonConfig CreateDefaultNextButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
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
                FontSize = (int)(22 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Suivant",
                Height = (int)(60 * factorApplied),
                Width = (int)(140 * factorApplied),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Finish takes the Primary role, like ValidationButton, which sets it apart from the Secondary
    /// Back and Next buttons while keeping their size.
    /// </summary>
    private static UIButtonConfig CreateDefaultFinishButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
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
                FontSize = (int)(22 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton Terminer",
                Height = (int)(60 * factorApplied),
                Width = (int)(140 * factorApplied),
                CornerRadius = "10",
                BorderWidth = 0,
                Margin = "4"
            }
        };
    }

    /// <summary>
    /// Total caption with four language texts. It sets no Height, so only FontSize, 22 at full
    /// scale, follows the mode.
    /// </summary>
    private static UITextConfig CreateDefaultTotalLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Label Total",
            Role = UITextRole.Surface,
            TextFR = "Total :",
            TextEN = "Total:",
            TextES = "Total:",
            TextDE = "Gesamt:",
            FontSize = (int)(22 * factorApplied),
            FontAttributes = EUIFontAttributes.Bold
        };
    }

    /// <summary>
    /// Step marker built as a text-only button with the StepIndicator role. Its 50 by 50 border has
    /// radius 25, a 2-wide #CCCCCC outline and a Transparent back color. The border's Capacity
    /// lists flags for border width, back color, corner radius and border color but none for size.
    /// The number text uses Role None with the five-flag Capacity.
    /// </summary>
    private static UIButtonConfig CreateDefaultStepIndicator(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            Role = UIButtonRole.StepIndicator,
            ConfigName = "Indicateur de progression (cercle avec numéro)",
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig
            {
                ConfigName = "Numéro de l'étape",
                Role = UITextRole.None,
                FontSize = (int)(16 * factorApplied),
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
                Height = (int)(50 * factorApplied),
                Width = (int)(50 * factorApplied),
                BorderColor = "#CCCCCC",
                BorderWidth = 2,
                CornerRadius = "25",
                Margin = "5",
                BackColor = "Transparent"
            }
        };
    }

    /// <summary>
    /// Plain caption with FontAttributes None and size 12. It sets no Height, so only the font
    /// scales, giving 9 under Layout2 after truncating 9.6.
    /// </summary>
    private static UITextConfig CreateDefaultStepIndicatorLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            ConfigName = "Nom du modificateur (sous le cercle)",
            Role = UITextRole.Surface,
            FontSize = (int)(12 * factorApplied),
            FontAttributes = EUIFontAttributes.None,
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
        };
    }

    /// <summary>
    /// Selectable product tile whose text, border and image each scale on their own. At full scale
    /// the border is 100 wide by 80 high while the image is 100 by 100. The text sets the four
    /// language versions and also sets Text to the same value as TextFR. Its Capacity is the
    /// five-flag set plus TextTranslatedOnCaisse.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UIButtonConfig
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Forme du bouton produit",
            Capacity = UIButtonCapacity.TextOnly,
            Text = new UITextConfig()
            {
                TextFR = "Libellé produit",
                TextEN = "Product label",
                TextES = "Artículo de producto",
                TextDE = "Produktartikel",
                ConfigName = "Texte du bouton item produit",
                Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.TextTranslatedOnCaisse,
                FontSize = (int)(24 * factorApplied),
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.None,
                Text = "Libellé produit"
            },
            Border = new UIBorderConfig
            {
                ConfigName = "Forme du bouton item produit",
                CornerRadius = "10",
                Margin = "4",
                Height = (int)(80 * factorApplied),
                Width = (int)(100 * factorApplied),
                BorderWidth = 2,
                BorderColor = "#CCCCCC"
            },
            Image = new UIImageConfig
            {
                ConfigName = "Image du bouton item produit",
                Height = (int)(100 * factorApplied),
                Width = (int)(100 * factorApplied),
                StretchMode = EStretchMode.Uniform
            }
        };
    }

    /// <summary>
    /// Price text with four language labels. Text holds a zero amount written with a comma decimal
    /// and a euro sign. Font 20 and height 40 scale with the mode; vertical alignment is centered
    /// and no horizontal alignment is set.
    /// </summary>
    private static UITextConfig CreateDefaultProductItemPriceText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        double factorApplied = GetScaleFactor(mode);
        return new UITextConfig
        {
            TextFR = "Prix",
            TextEN = "Price",
            TextES = "Precio",
            TextDE = "Preis",
            ConfigName = "Texte du prix item produit",
            Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin,
            FontSize = (int)(20 * factorApplied),
            Height = (int)(40 * factorApplied),
            VerticalTextAlignment = EVerticalAlignment.Center,
            FontAttributes = EUIFontAttributes.None,
            Text = "0,00 €"
        };
    }

    /// <summary>
    /// Background-role panel that sets no sizes and never calls GetScaleFactor, so its output is
    /// the same whatever mode is passed. Only back-color editing is enabled in its Capacity.
    /// </summary>
    private static UIBorderConfig CreateDefaultBodyPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIBorderConfig
        {
            Role = UIBorderRole.Background,
            ConfigName = "Panneau body modifieur",
            Capacity = UIBorderCapacity.CanEditBackColor,
            BorderWidth = 0,
            BorderColor = "Transparent"
        };
    }

    /// <summary>
    /// Matches the body panel in every setting except the Surface role and the ConfigName.
    /// </summary>
    private static UIBorderConfig CreateDefaultHeaderPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIBorderConfig
        {
            Role = UIBorderRole.Surface,
            ConfigName = "Panneau header modifieur",
            Capacity = UIBorderCapacity.CanEditBackColor,
            BorderWidth = 0,
            BorderColor = "Transparent"
        };
    }

    /// <summary>
    /// Applique une palette de couleurs à toutes les propriétés UIConfig de la configuration.
    /// </summary>
    /// <param name="palette">La palette de couleurs à appliquer.</param>
    public void ApplyPalette(ColorPalette palette)
    {
        // Each element is reached through ?., so any element set to null through its setter is
        // skipped rather than causing a null reference exception. The list covers every element
        // property declared in this class; ProductColumns has no color and is left out.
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
        // Only the button object itself is called here. Whether its nested text, border and image
        // receive the palette depends on UIButtonConfig.ApplyPalette.
        ProductItemButton?.ApplyPalette(palette);
        ProductItemPriceText?.ApplyPalette(palette);
        StepIndicator?.ApplyPalette(palette);
        StepIndicatorLabel?.ApplyPalette(palette);
        PreviousSelectionsLabel?.ApplyPalette(palette);
        PlusMinusQuantityButton?.ApplyPalette(palette);
        QuantityBadge?.ApplyPalette(palette);
        SupplementBadge?.ApplyPalette(palette);
        BodyPanel?.ApplyPalette(palette);
        HeaderPanel?.ApplyPalette(palette);
    }

    #endregion
    
    
    /// <summary>
    /// Every backing field is initialized from its factory with the Layout1 default. As a result,
    /// an instance made with new, without CreateDefault, already has a full set of non-null
    /// elements at full size.
    /// </summary>
    private UIBorderConfig _Border = CreateDefaultBorder();
    [DataMember]
    public UIBorderConfig Border
    {
        get => _Border;
        // The setter compares with != before storing, so assigning the current value raises no
        // notification. The nameof argument keeps the event's property name in step with a rename.
        // Every element property below follows this same pattern.
        set { if (_Border != value) { _Border = value; NotifyPropertyChanged(nameof(Border)); } }
    }

    private UITextConfig _TitleProductName = CreateDefaultTitleProductName();
    [DataMember]
    public UITextConfig TitleProductName
    {
        get => _TitleProductName;
        // The notification fires only for replacing the whole text config. Changes made inside the
        // existing TitleProductName object do not pass through this setter.
        set { if (_TitleProductName != value) { _TitleProductName = value; NotifyPropertyChanged(nameof(TitleProductName)); } }
    }

    private UITextConfig _TitleProductPrice = CreateDefaultTitleProductPrice();
    [DataMember]
    public UITextConfig TitleProductPrice
    {
        get => _TitleProductPrice;
        set { if (_TitleProductPrice != value) { _TitleProductPrice = value; NotifyPropertyChanged(nameof(TitleProductPrice)); } }
    }

    private UIImageConfig _Image = CreateDefaultImage();
    [DataMember]
    public UIImageConfig Image
    {
        get => _Image;
        // The Image property holds the standalone product picture. It is a separate object from
        // the image nested inside ProductItemButton, so changing one leaves the other as it was.
        set { if (_Image != value) { _Image = value; NotifyPropertyChanged(nameof(Image)); } }
    }

    private UITextConfig _TitleModifier = CreateDefaultTitleModifier();
    [DataMember]
    public UITextConfig TitleModifier
    {
        get => _TitleModifier;
        set { if (_TitleModifier != value) { _TitleModifier = value; NotifyPropertyChanged(nameof(TitleModifier)); } }
    }

    private UIButtonConfig _ValidationButton = CreateDefaultValidationButton();
    [DataMember]
    public UIButtonConfig ValidationButton
    {
        get => _ValidationButton;
        // ValidationButton keeps its own text and border objects, built fresh by its factory.
        // Replacing the property swaps both at once.
        set { if (_ValidationButton != value) { _ValidationButton = value; NotifyPropertyChanged(nameof(ValidationButton)); } }
    }

    private UIButtonConfig _CancelButton = CreateDefaultCancelButton();
    [DataMember]
    public UIButtonConfig CancelButton
    {
        get => _CancelButton;
        set { if (_CancelButton != value) { _CancelButton = value; NotifyPropertyChanged(nameof(CancelButton)); } }
    }

    private UIButtonConfig _BackButton = CreateDefaultBackButton();
    [DataMember]
    public UIButtonConfig BackButton
    {
        get => _BackButton;
        set { if (_BackButton != value) { _BackButton = value; NotifyPropertyChanged(nameof(BackButton)); } }
    }

    private UIButtonConfig _NextButton = CreateDefaultNextButton();
    [DataMember]
    public UIButtonConfig NextButton
    {
        get => _NextButton;
        set { if (_NextButton != value) { _NextButton = value; NotifyPropertyChanged(nameof(NextButton)); } }
    }

    private UIButtonConfig _FinishButton = CreateDefaultFinishButton();
    [DataMember]
    public UIButtonConfig FinishButton
    {
        get => _FinishButton;
        set { if (_FinishButton != value) { _FinishButton = value; NotifyPropertyChanged(nameof(FinishButton)); } }
    }

    private UITextConfig _TotalLabel = CreateDefaultTotalLabel();
    [DataMember]
    public UITextConfig TotalLabel
    {
        get => _TotalLabel;
        set { if (_TotalLabel != value) { _TotalLabel = value; NotifyPropertyChanged(nameof(TotalLabel)); } }
    }

    private UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton();
    [DataMember]
    public UIButtonConfig ProductItemButton
    {
        get => _ProductItemButton;
        // Replacing ProductItemButton swaps the tile's text, border and image together, because
        // all three are built inside the same button config.
        set { if (_ProductItemButton != value) { _ProductItemButton = value; NotifyPropertyChanged(nameof(ProductItemButton)); } }
    }

    private UITextConfig _ProductItemPriceText = CreateDefaultProductItemPriceText();
    [DataMember]
    public UITextConfig ProductItemPriceText
    {
        get => _ProductItemPriceText;
        set { if (_ProductItemPriceText != value) { _ProductItemPriceText = value; NotifyPropertyChanged(nameof(ProductItemPriceText)); } }
    }

    private UIButtonConfig _StepIndicator = CreateDefaultStepIndicator();
    [DataMember]
    public UIButtonConfig StepIndicator
    {
        get => _StepIndicator;
        // StepIndicator and StepIndicatorLabel are independent properties. Resizing the marker's
        // border does not change the caption's font.
        set { if (_StepIndicator != value) { _StepIndicator = value; NotifyPropertyChanged(nameof(StepIndicator)); } }
    }

    private UITextConfig _StepIndicatorLabel = CreateDefaultStepIndicatorLabel();
    [DataMember]
    public UITextConfig StepIndicatorLabel
    {
        get => _StepIndicatorLabel;
        set { if (_StepIndicatorLabel != value) { _StepIndicatorLabel = value; NotifyPropertyChanged(nameof(StepIndicatorLabel)); } }
    }

    private UITextConfig _PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel();
    [DataMember]
    public UITextConfig PreviousSelectionsLabel
    {
        get => _PreviousSelectionsLabel;
        set { if (_PreviousSelectionsLabel != value) { _PreviousSelectionsLabel = value; NotifyPropertyChanged(nameof(PreviousSelectionsLabel)); } }
    }

    private UIButtonConfig _PlusMinusQuantityButton = CreateDefaultPlusMinusQuantityButton();
    [DataMember]
    public UIButtonConfig PlusMinusQuantityButton
    {
        get => _PlusMinusQuantityButton;
        set { if (_PlusMinusQuantityButton != value) { _PlusMinusQuantityButton = value; NotifyPropertyChanged(nameof(PlusMinusQuantityButton)); } }
    }

    private UIButtonConfig _QuantityBadge = CreateDefaultQuantityBadge();
    [DataMember]
    public UIButtonConfig QuantityBadge
    {
        get => _QuantityBadge;
        set { if (_QuantityBadge != value) { _QuantityBadge = value; NotifyPropertyChanged(nameof(QuantityBadge)); } }
    }

    private UIButtonConfig _SupplementBadge = CreateDefaultSupplementBadge();
    [DataMember]
    public UIButtonConfig SupplementBadge
    {
        get => _SupplementBadge;
        set { if (_SupplementBadge != value) { _SupplementBadge = value; NotifyPropertyChanged(nameof(SupplementBadge)); } }
    }

    /// <summary>
    /// The column count defaults to 3, the same value CreateDefault assigns. The setter checks no
    /// range, so zero or negative numbers are stored and notified like any other int.
    /// </summary>
    private int _ProductColumns = 3;
    [DataMember]
    public int ProductColumns
    {
        get => _ProductColumns;
        // The != test here compares int values, so writing the same number again stays silent.
        set { if (_ProductColumns != value) { _ProductColumns = value; NotifyPropertyChanged(nameof(ProductColumns)); } }
    }

    private UIBorderConfig _BodyPanel = CreateDefaultBodyPanel();
    [DataMember]
    public UIBorderConfig BodyPanel
    {
        get => _BodyPanel;
        // BodyPanel is declared after ProductColumns, but it is initialized from its factory like
        // the other elements. Declaration order here does not affect construction or serialization
        // membership.
        set { if (_BodyPanel != value) { _BodyPanel = value; NotifyPropertyChanged(nameof(BodyPanel)); } }
    }

    private UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel();
    [DataMember]
    public UIBorderConfig HeaderPanel
    {
        get => _HeaderPanel;
        // HeaderPanel is the last element property. ApplyPalette lists it as well, and any element
        // property added later needs a matching line there to receive palette colors.
        set { if (_HeaderPanel != value) { _HeaderPanel = value; NotifyPropertyChanged(nameof(HeaderPanel)); } }
    }
}
