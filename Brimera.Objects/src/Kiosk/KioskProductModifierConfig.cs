/*
 * Holds the stored appearance settings for the kiosk product-modifier section. It keeps one text,
 * button, border or image config for each visual part, plus a grid column count, an item spacing
 * and an optional item layout mode. Each property setter writes its field only when the new value
 * differs, then raises a change notification. Setters that feed a derived property
 * (ProductColumnsOrDefault, ItemLayoutModeOrDefault, EffectiveItemLineButton,
 * EffectiveItemTileButton) also notify that derived name. The same static CreateDefault* factories
 * feed both the field initializers and CreateDefault. MigrateItemLayoutConfigs fills the
 * per-layout option buttons when they are absent, and ApplyPalette, ApplyFont and
 * ApplyEditableCapacities push colours, a font family and operator edit rights down into the
 * nested configs, mostly passing over null parts.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Only the members marked DataMember make up the persisted shape. The computed properties
/// (ProductColumnsOrDefault, ItemLayoutModeOrDefault and the two Effective* buttons) carry no
/// DataMember and are derived again from the stored values on each read.
/// </summary>
[DataContract]
public class KioskProductModifierConfig : KioskConfigBase, IKioskAppearanceSection
{
	/// <summary>
	/// Combines the five style flags (font size, bold, fore colour, italic, font family).
	/// ApplyEditableCapacities writes the same set inline for TitleProductName, TitleModifier,
	/// ValidationButton and the text of tile and line buttons, so a change here does not reach
	/// those assignments.
	/// </summary>
	private const UITextCapacity ItemLabelCapacity = UITextCapacity.CanEditFontSize
	                                                 | UITextCapacity.CanEditBold
	                                                 | UITextCapacity.CanEditForeColor
	                                                 | UITextCapacity.CanEditItalic
	                                                 | UITextCapacity.CanEditFontFamily;

	/// <summary>
	/// Identifies this config as the product-modifier section, which is how a caller that holds
	/// only the KioskConfigBase can tell which kiosk section it has.
	/// </summary>
	public override EKioskSection KioskSection => EKioskSection.ProductModifier;

	/// <summary>
	/// Builds a fully populated instance with the given mode passed to each part factory. Border,
	/// OverrideCloseButton, ItemLayoutMode and the line and tile option buttons are not set here,
	/// so they stay at their field defaults: null, except ItemSpacing, which keeps 14.
	/// </summary>
	public static KioskProductModifierConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
	{
		// The object initializer runs after the field initializers, so each part is built twice.
		// The field initializer builds the first copy, and the assignment replaces it through the
		// property setter, which may raise a change notification on the brand-new object.
		return new KioskProductModifierConfig
		{
            ProductColumns= 3,
            TitleProductName = CreateDefaultTitleProductName(appearanceMode),
			TitleModifier = CreateDefaultTitleModifier(appearanceMode),
			ValidationButton = CreateDefaultValidationButton(appearanceMode),
			CancelButton = CreateDefaultCancelButton(appearanceMode),
			BackButton = CreateDefaultBackButton(appearanceMode),
			NextButton = CreateDefaultNextButton(appearanceMode),
			FinishButton = CreateDefaultFinishButton(appearanceMode),
			TotalLabel = CreateDefaultTotalLabel(appearanceMode),
			ProductItemButton = CreateDefaultProductItemButton(appearanceMode),
			ProductItemPriceText = CreateDefaultProductItemPriceText(appearanceMode),
			OverrideInfoButton = CreateDefaultOverrideInfoButton(appearanceMode),
			StepCounterLabel = CreateDefaultStepCounterLabel(appearanceMode),
			SummaryTitle = CreateDefaultSummaryTitle(appearanceMode),
			SummarySubtitle = CreateDefaultSummarySubtitle(appearanceMode),
			SummaryCategoryLabel = CreateDefaultSummaryCategoryLabel(appearanceMode),
			SummarySelectionLabel = CreateDefaultSummarySelectionLabel(appearanceMode),
			SummaryEditLabel = CreateDefaultSummaryEditLabel(appearanceMode),
			Image = CreateDefaultImage(appearanceMode),
			PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel(appearanceMode),
			StepIndicator = CreateDefaultStepIndicator(appearanceMode),
			StepIndicatorLabel = CreateDefaultStepIndicatorLabel(appearanceMode),
			QuantityBadge = CreateDefaultQuantityBadge(appearanceMode),
			PlusMinusQuantityButton = CreateDefaultPlusMinusQuantityButton(appearanceMode)
		};
	}

	/// <summary>
	/// Has no initializer and is not assigned by CreateDefault, so the section border stays null
	/// until a caller or deserialization sets it. ApplyPalette and ApplyEditableCapacities both
	/// skip it while it is null.
	/// </summary>
	private UIBorderConfig _Border;
	/// <summary>
	/// These initializers call the factories without an argument, so they use the Layout1 default
	/// for mode and give a plain `new` instance the same values that CreateDefault assigns.
	/// </summary>
	private UITextConfig _TitleProductName = CreateDefaultTitleProductName();
	private UITextConfig _TitleModifier = CreateDefaultTitleModifier();
	/// <summary>
	/// Holds a text config despite its name. Its French text also serves as the test in
	/// ApplyEditableCapacities, which swaps in a fresh default whenever TextFR is null or empty.
	/// </summary>
	private UITextConfig _ValidationButton = CreateDefaultValidationButton();
	private UIButtonConfig _CancelButton = CreateDefaultCancelButton();
	private UIButtonConfig _BackButton = CreateDefaultBackButton();
	private UIButtonConfig _NextButton = CreateDefaultNextButton();
	private UIButtonConfig _FinishButton = CreateDefaultFinishButton();
	private UITextConfig _TotalLabel = CreateDefaultTotalLabel();
	private UIButtonConfig _ProductItemButton = CreateDefaultProductItemButton();

	[DataMember]
	public UIBorderConfig Border
	{
		get => _Border;
		set
		{
			// The test uses whatever != the config type defines. When it reports no difference,
			// the assignment is a no-op and listeners hear nothing, so setting the same value
			// again does not redraw.
			if (_Border != value)
			{
				_Border = value;
				// The notification is raised after the field is written, so a handler that reads
				// the property back sees the new value.
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UITextConfig TitleProductName
	{
		get => _TitleProductName;
		set
		{
			if (_TitleProductName != value)
			{
				_TitleProductName = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UITextConfig TitleModifier
	{
		get => _TitleModifier;
		set
		{
			if (_TitleModifier != value)
			{
				_TitleModifier = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UITextConfig ValidationButton
	{
		get => _ValidationButton;
		set
		{
			if (_ValidationButton != value)
			{
				_ValidationButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UIButtonConfig CancelButton
	{
		get => _CancelButton;
		set
		{
			if (_CancelButton != value)
			{
				_CancelButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UIButtonConfig BackButton
	{
		get => _BackButton;
		set
		{
			if (_BackButton != value)
			{
				_BackButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UIButtonConfig NextButton
	{
		get => _NextButton;
		set
		{
			if (_NextButton != value)
			{
				_NextButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UIButtonConfig FinishButton
	{
		get => _FinishButton;
		set
		{
			if (_FinishButton != value)
			{
				_FinishButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UITextConfig TotalLabel
	{
		get => _TotalLabel;
		set
		{
			if (_TotalLabel != value)
			{
				_TotalLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	[DataMember]
	public UIButtonConfig ProductItemButton
	{
		get => _ProductItemButton;
		set
		{
			if (_ProductItemButton != value)
			{
				_ProductItemButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// Starts at 14 and has no clamp or fallback, so any integer, including zero or a negative
	/// value, is stored and returned as given.
	/// </summary>
	private int _ItemSpacing = 14;

	[DataMember]
	public int ItemSpacing
	{
		get => _ItemSpacing;
		set
		{
			if (_ItemSpacing != value)
			{
				_ItemSpacing = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// Null means no layout mode was chosen. It is stored as nullable so that an unset value stays
	/// distinguishable from the enum's zero member in persisted data.
	/// </summary>
	private EKioskItemLayoutMode? _ItemLayoutMode;

	[DataMember]
	public EKioskItemLayoutMode? ItemLayoutMode
	{
		get => _ItemLayoutMode;
		set
		{
			if (_ItemLayoutMode != value)
			{
				_ItemLayoutMode = value;
				NotifyPropertyChanged();
				// ItemLayoutModeOrDefault is computed from this field, so its listeners must be
				// told as well, or a binding to it would keep showing the old mode.
				NotifyPropertyChanged(nameof(ItemLayoutModeOrDefault));
			}
		}
	}

	/// <summary>
	/// Resolves null through GetValueOrDefault, so an unset mode reads as
	/// default(EKioskItemLayoutMode), the member whose numeric value is 0. Any explicit value
	/// passes through unchanged.
	/// </summary>
	public EKioskItemLayoutMode ItemLayoutModeOrDefault => ItemLayoutMode.GetValueOrDefault();

	/// <summary>
	/// The factory default is ReadOnly. ApplyEditableCapacities later opens only style flags on it
	/// and never CanEditText.
	/// </summary>
	private UITextConfig _StepCounterLabel = CreateDefaultStepCounterLabel();

	[DataMember]
	public UITextConfig StepCounterLabel
	{
		get => _StepCounterLabel;
		set
		{
			if (_StepCounterLabel != value)
			{
				_StepCounterLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _SummaryTitle = CreateDefaultSummaryTitle();

	[DataMember]
	public UITextConfig SummaryTitle
	{
		get => _SummaryTitle;
		set
		{
			if (_SummaryTitle != value)
			{
				_SummaryTitle = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _SummarySubtitle = CreateDefaultSummarySubtitle();

	[DataMember]
	public UITextConfig SummarySubtitle
	{
		get => _SummarySubtitle;
		set
		{
			if (_SummarySubtitle != value)
			{
				_SummarySubtitle = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// Colonnes utilisées par la présentation en grille. Une valeur inférieure ou égale à 0
	/// est remplacée par le défaut (2).
	/// </summary>
	public int ProductColumnsOrDefault => ProductColumns > 0 ? ProductColumns : 2;

    /// <summary>
    /// Nullable, and not assigned by CreateDefault or any field initializer. It stays null until it
    /// is set directly or filled by MigrateItemLayoutConfigs, and readers that need a value should
    /// use EffectiveItemLineButton.
    /// </summary>
    [DataMember]
    public UIButtonConfig? ProductItemLineButton
    {
        get => _ProductItemLineButton;
        set
        {
            if (_ProductItemLineButton != value)
            {
                _ProductItemLineButton = value;
                NotifyPropertyChanged();
                // EffectiveItemLineButton reads this property first, so a change here can alter
                // what it returns and its listeners must be told too.
                NotifyPropertyChanged(nameof(EffectiveItemLineButton));
            }
        }
    }

    [DataMember]
    public UIButtonConfig? ProductItemTileButton
    {
        get => _ProductItemTileButton;
        set
        {
            if (_ProductItemTileButton != value)
            {
                _ProductItemTileButton = value;
                NotifyPropertyChanged();
                // EffectiveItemTileButton reads this property first, so its listeners are notified
                // together with this one.
                NotifyPropertyChanged(nameof(EffectiveItemTileButton));
            }
        }
    }

    /// <summary>
    /// Falls back in three steps: the line button, then the single ProductItemButton, then a
    /// default line button. Example: with the line button null and ProductItemButton set, the
    /// ProductItemButton is returned. With both null, a new default line button is built on each
    /// read and never kept in the field, so changes made to that object do not persist.
    /// </summary>
    public UIButtonConfig EffectiveItemLineButton =>
        ProductItemLineButton ?? ProductItemButton ?? CreateDefaultProductItemLineButton();

    /// <summary>
    /// Unlike the line chain, this never falls back to ProductItemButton. A null tile button yields
    /// a new default tile (270 high, 120 wide, 1-wide border) on every read, and that object is not
    /// stored.
    /// </summary>
    public UIButtonConfig EffectiveItemTileButton =>
        ProductItemTileButton ?? CreateDefaultProductItemTileButton();

    /// <summary>
    /// Stores real objects in the two per-layout slots so that later edits, palette and font calls
    /// reach them. Slots that already hold a value are left as they are. Once both slots are
    /// non-null, a further call changes nothing. Both assignments go through the setters, so the
    /// Effective* notifications fire. ApplyEditableCapacities skips null line and tile buttons, so
    /// capacities reach the migrated buttons only if this method runs before it.
    /// </summary>
    public void MigrateItemLayoutConfigs()
    {
        if (ProductItemLineButton == null)
            ProductItemLineButton = KioskItemLayoutMigration.Adopt(ProductItemButton, CreateDefaultProductItemLineButton());
        if (ProductItemTileButton == null)
            ProductItemTileButton = CreateDefaultProductItemTileButton();
    }

	private UITextConfig _ProductItemPriceText = CreateDefaultProductItemPriceText();

    [DataMember]
	public UITextConfig ProductItemPriceText
	{
		get => _ProductItemPriceText;
		set
		{
			if (_ProductItemPriceText != value)
			{
				_ProductItemPriceText = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// Defaults to 3 and accepts any integer. Values of zero or below are stored as given, and only
	/// ProductColumnsOrDefault substitutes its fallback.
	/// </summary>
	private int _ProductColumns = 3;

	/// <summary>
	/// Nombre de colonnes de la présentation en grille.
	/// </summary>
	[DataMember]
	public int ProductColumns
	{
		get => _ProductColumns;
		set
		{
			if (_ProductColumns != value)
			{
				_ProductColumns = value;
				NotifyPropertyChanged();
				// ProductColumnsOrDefault depends on this value. Example: going from 3 to 0
				// changes the derived value from 3 to 2, so its listeners must be told as well.
				NotifyPropertyChanged(nameof(ProductColumnsOrDefault));
			}
		}
	}

	/// <summary>
	/// Backing fields for the per-layout option buttons. They stay null until assigned, and that
	/// null is what MigrateItemLayoutConfigs and the Effective* fallbacks test for.
	/// </summary>
	private UIButtonConfig? _ProductItemLineButton;

	private UIButtonConfig? _ProductItemTileButton;

	/// <summary>
	/// Bouton de fermeture de l'overlay de surcharge d'option choisie.
	/// </summary>
	private UIImageButtonConfig _OverrideCloseButton;

	/// <summary>
	/// Its backing field has no initializer and CreateDefault does not set it, so this stays null
	/// until assigned. ApplyPalette and ApplyEditableCapacities skip it while it is null, and
	/// ApplyFont never touches it.
	/// </summary>
	[DataMember]
	public UIImageButtonConfig OverrideCloseButton
	{
		get => _OverrideCloseButton;
		set
		{
			if (_OverrideCloseButton != value)
			{
				_OverrideCloseButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// Bouton « info » d'une tuile produit — ouvre l'overlay de surcharge d'option choisie.
	/// </summary>
	private UIImageButtonConfig _OverrideInfoButton = CreateDefaultOverrideInfoButton();

	/// <summary>
	/// Starts with an edit capacity of CanEditSize only. ApplyEditableCapacities later widens it to
	/// Default_All_Without_Margin.
	/// </summary>
	[DataMember]
	public UIImageButtonConfig OverrideInfoButton
	{
		get => _OverrideInfoButton;
		set
		{
			if (_OverrideInfoButton != value)
			{
				_OverrideInfoButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _SummaryCategoryLabel = CreateDefaultSummaryCategoryLabel();

	[DataMember]
	public UITextConfig SummaryCategoryLabel
	{
		get => _SummaryCategoryLabel;
		set
		{
			if (_SummaryCategoryLabel != value)
			{
				_SummaryCategoryLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _SummarySelectionLabel = CreateDefaultSummarySelectionLabel();

	[DataMember]
	public UITextConfig SummarySelectionLabel
	{
		get => _SummarySelectionLabel;
		set
		{
			if (_SummarySelectionLabel != value)
			{
				_SummarySelectionLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _SummaryEditLabel = CreateDefaultSummaryEditLabel();

	[DataMember]
	public UITextConfig SummaryEditLabel
	{
		get => _SummaryEditLabel;
		set
		{
			if (_SummaryEditLabel != value)
			{
				_SummaryEditLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// Plain image config. Its default carries a size and stretch mode but no ImageKey, unlike the
	/// images nested in the option buttons.
	/// </summary>
	private UIImageConfig _Image = CreateDefaultImage();

	[DataMember]
	public UIImageConfig Image
	{
		get => _Image;
		set
		{
			if (_Image != value)
			{
				_Image = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _PreviousSelectionsLabel = CreateDefaultPreviousSelectionsLabel();

	[DataMember]
	public UITextConfig PreviousSelectionsLabel
	{
		get => _PreviousSelectionsLabel;
		set
		{
			if (_PreviousSelectionsLabel != value)
			{
				_PreviousSelectionsLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// A whole button config, with a text part for the number and a round border, rather than a
	/// bare text config. It is therefore handled by the button overloads of ApplyPalette and
	/// ApplyFont.
	/// </summary>
	private UIButtonConfig _StepIndicator = CreateDefaultStepIndicator();

	[DataMember]
	public UIButtonConfig StepIndicator
	{
		get => _StepIndicator;
		set
		{
			if (_StepIndicator != value)
			{
				_StepIndicator = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UITextConfig _StepIndicatorLabel = CreateDefaultStepIndicatorLabel();

	[DataMember]
	public UITextConfig StepIndicatorLabel
	{
		get => _StepIndicatorLabel;
		set
		{
			if (_StepIndicatorLabel != value)
			{
				_StepIndicatorLabel = value;
				NotifyPropertyChanged();
			}
		}
	}

	/// <summary>
	/// The badge and the +/- button are independent button configs, so styling one never changes
	/// the other.
	/// </summary>
	private UIButtonConfig _QuantityBadge = CreateDefaultQuantityBadge();

	[DataMember]
	public UIButtonConfig QuantityBadge
	{
		get => _QuantityBadge;
		set
		{
			if (_QuantityBadge != value)
			{
				_QuantityBadge = value;
				NotifyPropertyChanged();
			}
		}
	}

	private UIButtonConfig _PlusMinusQuantityButton = CreateDefaultPlusMinusQuantityButton();

	[DataMember]
	public UIButtonConfig PlusMinusQuantityButton
	{
		get => _PlusMinusQuantityButton;
		set
		{
			if (_PlusMinusQuantityButton != value)
			{
				_PlusMinusQuantityButton = value;
				NotifyPropertyChanged();
			}
		}
	}

	// Defaults
	private static UITextConfig CreateDefaultTitleProductName(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Sets no text in any language, only the style. The content is supplied elsewhere at
		// display time, and Height 40 matches the font size of 40.
		return new UITextConfig
		{
			ConfigName = "Nom du produit",
			Role = UITextRole.Surface,
			FontSize = 40,
			FontAttributes = EUIFontAttributes.Bold,
			Height = 40,
			HorizontalTextAlignment = EHorizontalAlignment.Left
		};
	}

	private static UITextConfig CreateDefaultTitleModifier(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// The factory marks this title ReadOnly, but ApplyEditableCapacities replaces that with
		// five style flags. The ReadOnly value holds only until that method runs.
		return new UITextConfig
		{
			ConfigName = "Titre du modifieur",
			Role = UITextRole.Surface,
			FontSize = 34,
			FontAttributes = EUIFontAttributes.Bold,
			Height = 40,
			HorizontalTextAlignment = EHorizontalAlignment.Left,
			Capacity = UITextCapacity.ReadOnly
		};
	}

	private static UITextConfig CreateDefaultValidationButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Carries the rule prompt in four languages. Its Background role sets it apart from the
		// Surface role of the two titles above. Its TextFR value must stay non-empty, or
		// ApplyEditableCapacities treats the config as missing and rebuilds it.
		return new UITextConfig
		{
			ConfigName = "Texte de la règle de sélection",
			Role = UITextRole.Background,
			TextFR = "Sélectionnez une option",
			TextEN = "Select an option",
			TextES = "Seleccione una opción",
			TextDE = "Wählen Sie eine Option",
			FontSize = 24,
			HorizontalTextAlignment = EHorizontalAlignment.Left,
			VerticalTextAlignment = EVerticalAlignment.Center
		};
	}

	private static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// The four navigation buttons share a text-only capacity, an 80-high border with corner
		// radius "10" and no border width. They differ in role, and Cancel is the only one that
		// fixes its text capacity at ReadOnlyWithoutSize. ApplyNavigationButtonCapacity overwrites
		// that capacity later anyway.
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
				FontSize = 28,
				VerticalTextAlignment = EVerticalAlignment.Center,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				FontAttributes = EUIFontAttributes.Bold,
				Capacity = UITextCapacity.ReadOnlyWithoutSize
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Forme du bouton Annuler",
				Height = 80,
				CornerRadius = "10",
				BorderWidth = 0
			}
		};
	}

	private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Secondary role. No width or margin is set on its border, which matches what
		// ApplyNavigationButtonCapacity clears to null.
		return new UIButtonConfig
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
				FontAttributes = EUIFontAttributes.Bold
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Forme du bouton Précédent",
				Height = 80,
				CornerRadius = "10",
				BorderWidth = 0
			}
		};
	}

	private static UIButtonConfig CreateDefaultNextButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Primary role, like Finish. Apart from role the two differ only in their names and texts.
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
				FontSize = 28,
				VerticalTextAlignment = EVerticalAlignment.Center,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				FontAttributes = EUIFontAttributes.Bold
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Forme du bouton Suivant",
				Height = 80,
				CornerRadius = "10",
				BorderWidth = 0
			}
		};
	}

	private static UIButtonConfig CreateDefaultFinishButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// The same shape as Next, with the Finish texts in four languages.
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
				FontSize = 28,
				VerticalTextAlignment = EVerticalAlignment.Center,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				FontAttributes = EUIFontAttributes.Bold
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Forme du bouton Terminer",
				Height = 80,
				CornerRadius = "10",
				BorderWidth = 0
			}
		};
	}

	private static UITextConfig CreateDefaultTotalLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// The label text ends in a colon in every language, and the same four languages are filled
		// here as on the other labels.
		return new UITextConfig
		{
			ConfigName = "Label Total",
			Role = UITextRole.Surface,
			TextFR = "Total :",
			TextEN = "Total:",
			TextES = "Total:",
			TextDE = "Gesamt:",
			FontSize = 28,
			FontAttributes = EUIFontAttributes.Bold
		};
	}

	private static UITextConfig CreateDefaultStepCounterLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Has no text of its own and only a size. The ReadOnly capacity set here is later replaced
		// by style-only flags in ApplyEditableCapacities.
		return new UITextConfig
		{
			ConfigName = "Compteur d'étape (Étape n/N)",
			Role = UITextRole.Surface,
			FontSize = 32,
			// Calculé depuis le rang de l'option/du groupe courant — pas éditable à l'opérateur.
			Capacity = UITextCapacity.ReadOnly
		};
	}

	private static UITextConfig CreateDefaultSummaryTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Title and subtitle are left-aligned by default. AlignLeftIfUnset applies the same left
		// alignment when a loaded config lacks a value.
		return new UITextConfig
		{
			ConfigName = "Titre du récapitulatif",
			Role = UITextRole.Surface,
			TextFR = "Votre composition",
			TextEN = "Your selection",
			TextES = "Su selección",
			TextDE = "Ihre Auswahl",
			FontSize = 36,
			HorizontalTextAlignment = EHorizontalAlignment.Left
		};
	}

	private static UITextConfig CreateDefaultSummarySubtitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Background role, unlike the Surface title above it.
		return new UITextConfig
		{
			ConfigName = "Sous-titre du récapitulatif",
			Role = UITextRole.Background,
			TextFR = "Vérifiez vos choix, puis validez.",
			TextEN = "Check your choices, then confirm.",
			TextES = "Revise sus opciones y confirme.",
			TextDE = "Prüfen Sie Ihre Auswahl und bestätigen Sie.",
			FontSize = 24,
			HorizontalTextAlignment = EHorizontalAlignment.Left
		};
	}

	private static UITextConfig CreateDefaultSummaryCategoryLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Category and selection labels share role, alignment and capacity and differ only in font
		// size: 16 for the category, 24 for the selections. The capacity set here is the same one
		// ApplyEditableCapacities writes back.
		return new UITextConfig
		{
			ConfigName = "Récapitulatif — libellé de catégorie",
			Role = UITextRole.Secondary,
			FontSize = 16,
			HorizontalTextAlignment = EHorizontalAlignment.Left,
			Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
			           UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily
		};
	}

	private static UITextConfig CreateDefaultSummarySelectionLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		return new UITextConfig
		{
			ConfigName = "Récapitulatif — choix retenus",
			Role = UITextRole.Secondary,
			FontSize = 24,
			HorizontalTextAlignment = EHorizontalAlignment.Left,
			Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
			           UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily
		};
	}

	private static UITextConfig CreateDefaultSummaryEditLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Starts with an underline and right alignment. ApplyEditableCapacities adds
		// CanEditUnderline, so the operator can turn the underline off.
		return new UITextConfig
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
			VerticalTextAlignment = EVerticalAlignment.Center
		};
	}

	private static UIButtonConfig CreateDefaultProductItemButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Single item button used by the option grid before the per-layout buttons existed. It is
		// still the second step of EffectiveItemLineButton and the source passed to
		// KioskItemLayoutMigration.Adopt.
		return new UIButtonConfig
		{
			Role = UIButtonRole.Selectable,
			ConfigName = "Forme du bouton produit",
			Capacity = UIButtonCapacity.TextOnly,
			Text = new UITextConfig
			{
				TextFR = "Libellé produit", 
                TextEN = "Product label", 
                TextES = "Artículo de producto", 
                TextDE = "Produktartikel",
				ConfigName = "Texte du bouton item produit",
				FontSize = 24,
				VerticalTextAlignment = EVerticalAlignment.Center,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				FontAttributes = EUIFontAttributes.None,
				Text = "Libellé produit",
				Capacity = UITextCapacity.ReadOnly_TextTranslatedOnCaisse
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Forme du bouton item produit",
				CornerRadius = "10",
				Margin = "4",
				Height = 80,
				Width = 100,
				BorderWidth = 2,
				BorderColor = KioskAppearanceConfig.DefaultPalette.Outline
			},
			Image = new UIImageConfig
			{
				ConfigName = "Image du bouton item produit",
				ImageKey = KioskImageKey.OrderMainProductItemButton,
				Height = 100,
				Width = 100,
				StretchMode = EStretchMode.Uniform
			}
		};
	}

    /// <summary>
    /// Bouton option — présentation « Liste » : ruban horizontal bord à bord
    /// (vignette à gauche, nom + prix à droite), identique à la liste plein-produit.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemLineButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Builds a fresh object on each call, so EffectiveItemLineButton and
        // MigrateItemLayoutConfigs never share an instance. CornerRadius "0", Margin "0" and
        // BorderWidth 0 make a flat row. The 130-high thumbnail fits inside the 136-high row,
        // leaving 6 spare. The factory allows border editing, but ApplyLineButtonCapacity removes
        // CanEditBorder.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Bouton option — présentation ligne",
            Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                ConfigName = "Nom de l'option (ligne)",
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
                ConfigName = "Ligne d'option",
                CornerRadius = "0",
                Margin = "0",
                Height = 136,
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
    }

    /// <summary>
    /// Bouton option — présentation « Tuiles » : carte indépendante à fins contours,
    /// nom au-dessus et image dessous, identique à la grille plein-produit.
    /// </summary>
    private static UIButtonConfig CreateDefaultProductItemTileButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        // Builds a fresh object on each call. It forms a card with a 1-wide outline, corner radius
        // "10", centred 28-point bold text and a 160 by 160 image with Uniform stretch inside a
        // 270 by 120 border.
        return new UIButtonConfig
        {
            Role = UIButtonRole.Selectable,
            ConfigName = "Bouton option — présentation tuile",
            Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
            Text = new UITextConfig
            {
                ConfigName = "Nom de l'option (tuile)",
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
    }

	private static UITextConfig CreateDefaultProductItemPriceText(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Text "0,00 €" is a fixed sample string shown until a real price replaces it. The config
		// sets no Role, unlike most other text parts here.
		return new UITextConfig
		{
			TextFR = "Prix", 
            TextEN = "Price", 
            TextES = "Precio", 
            TextDE = "Preis",
			ConfigName = "Texte du prix item produit",
			FontSize = 26,
			Height = 40,
			VerticalTextAlignment = EVerticalAlignment.Center,
			FontAttributes = EUIFontAttributes.None,
			Text = "0,00 €",
			Capacity = UITextCapacity.ReadOnly
		};
	}

	private static UIImageButtonConfig CreateDefaultOverrideInfoButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Sized only through Size (56) with a margin of "4", and CanEditSize lets the operator
		// change nothing but that size until ApplyEditableCapacities widens the capacity.
		return new UIImageButtonConfig
		{
			ConfigName = "Image information produit (options)",
			Capacity = UIImageButtonCapacity.CanEditSize,
			Size = 56,
			Margin = "4",
			Role = UITextRole.Surface,
			Color = "Black",
			Glyph = "\uE88E" // Icône « info ».
		};
	}

	// Image, PreviousSelectionsLabel, StepIndicator(Label), QuantityBadge and PlusMinusQuantityButton take
	// the Layout1 values of the same parts of PosProductModifierConfig; as for the other kiosk parts,
	// the mode is not used (KioskAppearanceConfig.ApplyTheme rescales).
	private static UIImageConfig CreateDefaultImage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Only size and stretch mode are set. No ImageKey is given, so the image shown depends on
		// whatever the caller supplies.
		return new UIImageConfig
		{
			ConfigName = "Image du produit",
			Height = 100,
			Width = 100,
			StretchMode = EStretchMode.Uniform
		};
	}

	private static UITextConfig CreateDefaultPreviousSelectionsLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// The capacity includes TextTranslatedOnCaisse together with size, colour and height
		// flags, and no text is set here. ApplyEditableCapacities never touches this capacity.
		return new UITextConfig
		{
			ConfigName = "Résumé des sélections précédentes",
			Role = UITextRole.Surface,
			FontSize = 13,
			Height = 100,
			HorizontalTextAlignment = EHorizontalAlignment.Center,
			Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.TextTranslatedOnCaisse
		};
	}

	private static UIButtonConfig CreateDefaultStepIndicator(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Forms a circle by making the corner radius half the side: 50 / 2 = 25, so each corner
		// rounds into the next. The margin "5" spaces neighbouring circles, and the Transparent
		// back colour lets the border alone draw the ring.
		return new UIButtonConfig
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
				Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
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
				BackColor = "Transparent"
			}
		};
	}

	private static UITextConfig CreateDefaultStepIndicatorLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// Only size and weight are set, with no alignment. AlignLeftIfUnset is not applied to it,
		// so it keeps whatever alignment it is given.
		return new UITextConfig
		{
			ConfigName = "Nom du modificateur (sous le cercle)",
			Role = UITextRole.Surface,
			FontSize = 12,
			FontAttributes = EUIFontAttributes.None,
			Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
		};
	}

	private static UIButtonConfig CreateDefaultQuantityBadge(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// A pill shape: corner radius 14 is half the height of 28, so both ends round fully while
		// the width of 42 leaves 14 of straight edge.
		return new UIButtonConfig
		{
			ConfigName = "Badge quantité (x{qty})",
			Role = UIButtonRole.Secondary,
			Capacity = UIButtonCapacity.TextOnly,
			Text = new UITextConfig
			{
				ConfigName = "Couleur du texte du badge",
				FontSize = 13,
				VerticalTextAlignment = EVerticalAlignment.Center,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				FontAttributes = EUIFontAttributes.Bold,
				Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditForeColor | UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Fond du badge quantité",
				CornerRadius = "14",
				Height = 28,
				Width = 42,
				BorderWidth = 0,
				Margin = "4"
			}
		};
	}

	private static UIButtonConfig CreateDefaultPlusMinusQuantityButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
	{
		// A circle, since corner radius 20 is half of the 40 by 40 size. Only the sign colour and
		// weight are set on its text.
		return new UIButtonConfig
		{
			ConfigName = "Bouton +/-",
			Role = UIButtonRole.Secondary,
			Capacity = UIButtonCapacity.TextOnly,
			Text = new UITextConfig
			{
				ConfigName = "Couleur des signes +/-",
				FontSize = 20,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				FontAttributes = EUIFontAttributes.Bold
			},
			Border = new UIBorderConfig
			{
				ConfigName = "Fond du bouton +/-",
				CornerRadius = "20",
				Height = 40,
				Width = 40,
				BorderWidth = 0
			}
		};
	}

	/// <summary>
	/// Applique les couleurs d'une palette aux configurations UI rattachées à cette section.
	/// </summary>
	public void ApplyPalette(ColorPalette palette)
	{
		// Reaches every UI config property of the class, including Border and the image button
		// parts. Each call is null-conditional, so unset parts are skipped rather than throwing.
		Border?.ApplyPalette(palette);
		TitleProductName?.ApplyPalette(palette);
		TitleModifier?.ApplyPalette(palette);
		ValidationButton?.ApplyPalette(palette);
		CancelButton?.ApplyPalette(palette);
		BackButton?.ApplyPalette(palette);
		NextButton?.ApplyPalette(palette);
		FinishButton?.ApplyPalette(palette);
		TotalLabel?.ApplyPalette(palette);
		ProductItemButton?.ApplyPalette(palette);
        // Uses the stored line and tile buttons, not the Effective* ones. A null slot therefore
        // gets no palette, and its default fallback is built uncoloured on each read until
        // MigrateItemLayoutConfigs stores a real object.
        ProductItemLineButton?.ApplyPalette(palette);
        ProductItemTileButton?.ApplyPalette(palette);
		ProductItemPriceText?.ApplyPalette(palette);
		OverrideCloseButton?.ApplyPalette(palette);
		OverrideInfoButton?.ApplyPalette(palette);
		StepCounterLabel?.ApplyPalette(palette);
		SummaryTitle?.ApplyPalette(palette);
		SummarySubtitle?.ApplyPalette(palette);
		SummaryCategoryLabel?.ApplyPalette(palette);
		SummarySelectionLabel?.ApplyPalette(palette);
		SummaryEditLabel?.ApplyPalette(palette);
		Image?.ApplyPalette(palette);
		PreviousSelectionsLabel?.ApplyPalette(palette);
		StepIndicator?.ApplyPalette(palette);
		StepIndicatorLabel?.ApplyPalette(palette);
		QuantityBadge?.ApplyPalette(palette);
		PlusMinusQuantityButton?.ApplyPalette(palette);
	}

	/// <summary>
	/// Applique la police de kiosque aux configurations UI rattachées à cette section.
	/// </summary>
	public void ApplyFont(string fontFamily)
	{
		// Covers the same parts as ApplyPalette except Border, Image, OverrideCloseButton and
		// OverrideInfoButton, which never receive the font family. Null parts are skipped.
		TitleProductName?.ApplyFont(fontFamily);
		TitleModifier?.ApplyFont(fontFamily);
		ValidationButton?.ApplyFont(fontFamily);
		CancelButton?.ApplyFont(fontFamily);
		BackButton?.ApplyFont(fontFamily);
		NextButton?.ApplyFont(fontFamily);
		FinishButton?.ApplyFont(fontFamily);
		TotalLabel?.ApplyFont(fontFamily);
		ProductItemButton?.ApplyFont(fontFamily);
        // As with the palette, only stored per-layout buttons receive the font, so call
        // MigrateItemLayoutConfigs first if the fallback objects should be styled.
        ProductItemLineButton?.ApplyFont(fontFamily);
        ProductItemTileButton?.ApplyFont(fontFamily);
		ProductItemPriceText?.ApplyFont(fontFamily);
		StepCounterLabel?.ApplyFont(fontFamily);
		SummaryTitle?.ApplyFont(fontFamily);
		SummarySubtitle?.ApplyFont(fontFamily);
		SummaryCategoryLabel?.ApplyFont(fontFamily);
		SummarySelectionLabel?.ApplyFont(fontFamily);
		SummaryEditLabel?.ApplyFont(fontFamily);
		PreviousSelectionsLabel?.ApplyFont(fontFamily);
		StepIndicator?.ApplyFont(fontFamily);
		StepIndicatorLabel?.ApplyFont(fontFamily);
		QuantityBadge?.ApplyFont(fontFamily);
		PlusMinusQuantityButton?.ApplyFont(fontFamily);
	}

	/// <summary>
	/// Impose les capacités d'édition opérateur aux éléments déclarés exposés par ce modèle.
	/// </summary>
	public void ApplyEditableCapacities()
	{
		// Each Capacity is overwritten outright rather than merged, so flags from the factories or
		// from a loaded config are replaced. Running it twice gives the same result as running it
		// once.
		if (Border != null)
		{
			Border.Capacity = UIBorderCapacity.Default_All_Without_Margin;
		}

		if (TitleProductName != null)
		{
			// The title becomes fully styleable but gets no CanEditText, since its content comes
			// from the product.
			TitleProductName.Capacity = UITextCapacity.CanEditFontSize |
			                            UITextCapacity.CanEditBold |
			                            UITextCapacity.CanEditForeColor |
			                            UITextCapacity.CanEditItalic |
			                            UITextCapacity.CanEditFontFamily;
		}

		if (TitleModifier != null)
		{
			// Replaces the factory's ReadOnly with the same five style flags as the product name.
			TitleModifier.Capacity = UITextCapacity.CanEditFontSize |
			                         UITextCapacity.CanEditBold |
			                         UITextCapacity.CanEditForeColor |
			                         UITextCapacity.CanEditItalic |
			                         UITextCapacity.CanEditFontFamily;
		}

		if (StepCounterLabel != null)
		{
			// Style flags only, without italic or text editing, because the counter's text is
			// computed and the operator may restyle it but not reword it.
			StepCounterLabel.Capacity = UITextCapacity.CanEditFontSize |
			                            UITextCapacity.CanEditBold |
			                            UITextCapacity.CanEditForeColor |
			                            UITextCapacity.CanEditFontFamily;
		}

		if (SummaryTitle != null)
		{
			// Title and subtitle include CanEditText, since their texts are the fixed defaults the
			// operator may reword. Only the title also allows italic.
			SummaryTitle.Capacity = UITextCapacity.CanEditFontSize |
			                        UITextCapacity.CanEditBold |
			                        UITextCapacity.CanEditForeColor |
			                        UITextCapacity.CanEditItalic |
			                        UITextCapacity.CanEditText |
			                        UITextCapacity.CanEditFontFamily;
		}

		if (SummarySubtitle != null)
		{
			SummarySubtitle.Capacity = UITextCapacity.CanEditFontSize |
			                           UITextCapacity.CanEditBold |
			                           UITextCapacity.CanEditForeColor |
			                           UITextCapacity.CanEditText |
			                           UITextCapacity.CanEditFontFamily;
		}

		if (TotalLabel != null)
		{
			// The total label may be reworded as well as restyled, the same set as the subtitle.
			TotalLabel.Capacity = UITextCapacity.CanEditFontSize |
			                      UITextCapacity.CanEditBold |
			                      UITextCapacity.CanEditForeColor |
			                      UITextCapacity.CanEditText |
			                      UITextCapacity.CanEditFontFamily;
		}

		// Uses the French text as the sign of a usable config. Example: a loaded config whose
		// TextFR is "" or null is replaced, through the setter, by a default that has all four
		// texts and font size 24. Any other settings it held are dropped.
		if (string.IsNullOrEmpty(ValidationButton?.TextFR))
		{
			ValidationButton = CreateDefaultValidationButton();
		}

		if (ValidationButton != null)
		{
			// The null check always passes here, because the previous step replaced a missing
			// config. The factory capacity, which was unset, becomes the five style flags.
			ValidationButton.Capacity = UITextCapacity.CanEditFontSize |
			                           UITextCapacity.CanEditBold |
			                           UITextCapacity.CanEditForeColor |
			                           UITextCapacity.CanEditItalic |
			                           UITextCapacity.CanEditFontFamily;
		}

		if (ProductItemPriceText != null)
		{
			// The price text changes from ReadOnly to style flags, still without CanEditText,
			// since the amount is not operator text.
			ProductItemPriceText.Capacity = UITextCapacity.CanEditFontSize |
			                                UITextCapacity.CanEditBold |
			                                UITextCapacity.CanEditForeColor |
			                                UITextCapacity.CanEditFontFamily;
		}

		// Cancel, Back, Next and Finish are given the same rights through one helper, so a change
		// to that helper affects all four.
		ApplyNavigationButtonCapacity(CancelButton);
		ApplyNavigationButtonCapacity(BackButton);
		ApplyNavigationButtonCapacity(NextButton);
		ApplyNavigationButtonCapacity(FinishButton);

		// The tile rules apply both to the single ProductItemButton and to the per-layout tile
		// button, so the two grid styles expose the same edit rights.
		ApplyTileButtonCapacity(ProductItemButton);
        ApplyTileButtonCapacity(ProductItemTileButton);
        // The line button gets its own helper, which drops border editing. A null line slot is
        // skipped, so its rights are set only once it has been stored.
        ApplyLineButtonCapacity(ProductItemLineButton);

		// Both image buttons receive Default_All_Without_Margin, replacing the CanEditSize-only
		// default of the info button.
		if (OverrideCloseButton != null)
		{
			OverrideCloseButton.Capacity = UIImageButtonCapacity.Default_All_Without_Margin;
		}

		if (OverrideInfoButton != null)
		{
			OverrideInfoButton.Capacity = UIImageButtonCapacity.Default_All_Without_Margin;
		}

		if (SummaryCategoryLabel != null)
		{
			SummaryCategoryLabel.Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
			                                UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;
		}

		if (SummarySelectionLabel != null)
		{
			SummarySelectionLabel.Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
			                                 UITextCapacity.CanEditForeColor | UITextCapacity.CanEditFontFamily;
		}

		if (SummaryEditLabel != null)
		{
			// Adds CanEditUnderline to the usual style set, matching the underline the factory
			// puts on this label.
			SummaryEditLabel.Capacity = UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold |
			                            UITextCapacity.CanEditUnderline | UITextCapacity.CanEditForeColor |
			                            UITextCapacity.CanEditFontFamily;
		}

		// L'affichage doit rester indépendant de la langue du visiteur/operateur : on impose un
		// alignement explicite (gauche) lorsqu'aucun n'est défini, afin qu'un appearance importé sans
		// valeur ne laisse pas l'UI dériver de la langue active vers un défaut droite ou centré.
		AlignLeftIfUnset(TitleProductName);
		// Only these seven texts are forced to an explicit alignment. Their factory defaults
		// already say Left, so this matters only for loaded configs with no value.
		AlignLeftIfUnset(TitleModifier);
		AlignLeftIfUnset(ValidationButton);
		AlignLeftIfUnset(SummaryTitle);
		AlignLeftIfUnset(SummarySubtitle);
		AlignLeftIfUnset(SummaryCategoryLabel);
		AlignLeftIfUnset(SummarySelectionLabel);
	}

	/// <summary>
	/// Acts only on a non-null text whose HorizontalTextAlignment is null. An explicit Center or
	/// Right is kept as it is.
	/// </summary>
	private static void AlignLeftIfUnset(UITextConfig? text)
	{
		if (text != null && !text.HorizontalTextAlignment.HasValue)
		{
			text.HorizontalTextAlignment = EHorizontalAlignment.Left;
		}
	}

	/// <summary>
	/// Returns early on null. Otherwise it overwrites the button, border and text capacities.
	/// </summary>
	private static void ApplyNavigationButtonCapacity(UIButtonConfig? button)
	{
		if (button == null)
		{
			return;
		}

		// TextOnly leaves the image and the other parts of the button out of operator edits.
		button.Capacity = UIButtonCapacity.TextOnly;
		if (button.Border != null)
		{
			// BackColor and Height are open to the operator, but Width is not, because the
			// button's width is left to the layout.
			button.Border.Capacity = UIBorderCapacity.CanEditBorderWidth |
			                         UIBorderCapacity.CanEditBackColor |
			                         UIBorderCapacity.CanEditHeight |
			                         UIBorderCapacity.CanEditCornerRadius |
			                         UIBorderCapacity.CanEditBorderColor;
			// Width and Margin are cleared to null on every run, so values from a loaded config
			// are dropped, matching the removed CanEditWidth. The factory defaults never set them.
			button.Border.Width = null;
			button.Border.Margin = null;
		}

		if (button.Text != null)
		{
			// Navigation text includes CanEditText, so the operator may reword Cancel, Back, Next
			// and Finish.
			button.Text.Capacity = UITextCapacity.CanEditFontSize |
			                       UITextCapacity.CanEditBold |
			                       UITextCapacity.CanEditForeColor |
			                       UITextCapacity.CanEditText |
			                       UITextCapacity.CanEditFontFamily;
		}
	}

	/// <summary>
	/// Returns early on null. Shared by ProductItemButton and the tile button.
	/// </summary>
	private static void ApplyTileButtonCapacity(UIButtonConfig? button)
	{
		if (button == null)
		{
			return;
		}

		// Opens text, border and image on the whole button.
		button.Capacity = UIButtonCapacity.CanEditText |
		                  UIButtonCapacity.CanEditBorder |
		                  UIButtonCapacity.CanEditImage;

		if (button.Border != null)
		{
			// The border may change width, height, radius and colour, but not its back colour.
			button.Border.Capacity = UIBorderCapacity.CanEditBorderWidth |
			                         UIBorderCapacity.CanEditHeight |
			                         UIBorderCapacity.CanEditCornerRadius |
			                         UIBorderCapacity.CanEditBorderColor;
		}

		if (button.Image != null)
		{
			// The image may change height and stretch mode only.
			button.Image.Capacity = UIImageCapacity.CanEditHeight |
			                        UIImageCapacity.CanEditStretchMode;
		}

		if (button.Text != null)
		{
			// The item text may be restyled, including italic, but never reworded, since it is the
			// option's name.
			button.Text.Capacity = UITextCapacity.CanEditFontSize |
			                       UITextCapacity.CanEditBold |
			                       UITextCapacity.CanEditForeColor |
			                       UITextCapacity.CanEditItalic |
			                       UITextCapacity.CanEditFontFamily;
		}
	}

	/// <summary>
	/// Returns early on null. Only the button, image and text capacities are set here.
	/// </summary>
	private static void ApplyLineButtonCapacity(UIButtonConfig? button)
	{
		if (button == null)
		{
			return;
		}

		// Présentation ligne : bordure non surchargeable (jugée disgracieuse)
		button.Capacity = UIButtonCapacity.CanEditText |
		                  UIButtonCapacity.CanEditImage;

		if (button.Image != null)
		{
			// Unlike tiles, the line thumbnail may also change width, because a row has room along
			// its length.
			button.Image.Capacity = UIImageCapacity.CanEditHeight |
			                        UIImageCapacity.CanEditWidth |
			                        UIImageCapacity.CanEditStretchMode;
		}

		if (button.Text != null)
		{
			// Text rights are the same five style flags as tiles, so an option name is never
			// reworded in either layout.
			button.Text.Capacity = UITextCapacity.CanEditFontSize |
			                       UITextCapacity.CanEditBold |
			                       UITextCapacity.CanEditForeColor |
			                       UITextCapacity.CanEditItalic |
			                       UITextCapacity.CanEditFontFamily;
		}
	}
}
