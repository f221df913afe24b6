/*
 * Holds the appearance settings for the kiosk's product adjective section: four buttons, an
 * optional border, four text labels, an optional image button and an auto-advance flag. Each
 * stored member sits behind a setter that raises a change notification only when the value
 * actually changes. Private factory methods supply the defaults, used both by the field
 * initializers and by CreateDefault. ApplyPalette, ApplyFont and ApplyEditableCapacities walk the
 * child configs, pushing a shared palette or font family down to them or setting which attributes
 * an editor may change. Null children are skipped throughout, because members that were never
 * assigned stay null.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
    /// <summary>
    /// With DataContract, only members marked DataMember are serialized. A serializer that skips
    /// constructors and field initializers, as DataContractSerializer does, leaves any member
    /// missing from the data at null or false instead of its initializer default.
    /// </summary>
    [DataContract]
    public class KioskProductAdjectiveConfig : KioskConfigBase, IKioskAppearanceSection
    {
        /// <summary>
        /// The field initializer gives a plain new instance a ready Cancel button built with the
        /// factory's Layout1 default; CreateDefault then replaces it.
        /// </summary>
        private UIButtonConfig _CancelButton = CreateDefaultCancelButton();

        [DataMember]
        public UIButtonConfig CancelButton
        {
            get => this._CancelButton;
            set
            {
                // Assigning a value that compares equal to the current one leaves the field
                // untouched and raises nothing; every stored setter below uses the same guard.
                if (this._CancelButton != value)
                {
                    this._CancelButton = value;
                    this.NotifyPropertyChanged(nameof(CancelButton));
                }
            }
        }

        private UIButtonConfig _BackButton = CreateDefaultBackButton();

        [DataMember]
        public UIButtonConfig BackButton
        {
            get => this._BackButton;
            set
            {
                if (this._BackButton != value)
                {
                    this._BackButton = value;
                    this.NotifyPropertyChanged(nameof(BackButton));
                }
            }
        }

        private UIButtonConfig _NextButton = CreateDefaultNextButton();

        [DataMember]
        public UIButtonConfig NextButton
        {
            get => this._NextButton;
            set
            {
                if (this._NextButton != value)
                {
                    this._NextButton = value;
                    this.NotifyPropertyChanged(nameof(NextButton));
                }
            }
        }

        private UIButtonConfig _ConfirmButton = CreateDefaultConfirmButton();

        [DataMember]
        public UIButtonConfig ConfirmButton
        {
            get => this._ConfirmButton;
            set
            {
                if (this._ConfirmButton != value)
                {
                    this._ConfirmButton = value;
                    this.NotifyPropertyChanged(nameof(ConfirmButton));
                }
            }
        }

        /// <summary>
        /// Border has no initializer and no factory, and CreateDefault does not set it, so it stays
        /// null until assigned; ApplyPalette and ApplyEditableCapacities check for that.
        /// </summary>
        private UIBorderConfig _Border;

        [DataMember]
        public UIBorderConfig Border
        {
            get => this._Border;
            set
            {
                if (this._Border != value)
                {
                    this._Border = value;
                    this.NotifyPropertyChanged(nameof(Border));
                }
            }
        }

        private UITextConfig _CategoryLabel = CreateDefaultCategoryLabel();

        [DataMember]
        public UITextConfig CategoryLabel
        {
            get => this._CategoryLabel;
            set
            {
                if (this._CategoryLabel != value)
                {
                    this._CategoryLabel = value;
                    this.NotifyPropertyChanged(nameof(CategoryLabel));
                }
            }
        }

        private UITextConfig _ProductTitle = CreateDefaultProductTitle();

        [DataMember]
        public UITextConfig ProductTitle
        {
            get => this._ProductTitle;
            set
            {
                if (this._ProductTitle != value)
                {
                    this._ProductTitle = value;
                    this.NotifyPropertyChanged(nameof(ProductTitle));
                }
            }
        }

        private UITextConfig _StepCounterLabel = CreateDefaultStepCounterLabel();

        [DataMember]
        public UITextConfig StepCounterLabel
        {
            get => this._StepCounterLabel;
            set
            {
                if (this._StepCounterLabel != value)
                {
                    this._StepCounterLabel = value;
                    this.NotifyPropertyChanged(nameof(StepCounterLabel));
                }
            }
        }

        private UITextConfig _OptionLabel = CreateDefaultOptionLabel();

        [DataMember]
        public UITextConfig OptionLabel
        {
            get => this._OptionLabel;
            set
            {
                if (this._OptionLabel != value)
                {
                    this._OptionLabel = value;
                    this.NotifyPropertyChanged(nameof(OptionLabel));
                }
            }
        }

        /// <summary>
        /// Null by default like Border; when set, it takes palette colors and gets the
        /// Default_All_Without_Margin capacity, but ApplyFont does not touch it.
        /// </summary>
        private UIImageButtonConfig _OverrideCloseButton;

        [DataMember]
        public UIImageButtonConfig OverrideCloseButton
        {
            get => this._OverrideCloseButton;
            set
            {
                if (this._OverrideCloseButton != value)
                {
                    this._OverrideCloseButton = value;
                    this.NotifyPropertyChanged(nameof(OverrideCloseButton));
                }
            }
        }

        /// <summary>
        /// True for instances built in code; a deserialized instance lacking this member gets false
        /// when the serializer skips initializers.
        /// </summary>
        private bool _IsAutoAdvanceEnabled = true;

        [DataMember]
        public bool IsAutoAdvanceEnabled
        {
            get => this._IsAutoAdvanceEnabled;
            set
            {
                if (this._IsAutoAdvanceEnabled != value)
                {
                    this._IsAutoAdvanceEnabled = value;
                    this.NotifyPropertyChanged(nameof(IsAutoAdvanceEnabled));
                }
            }
        }

        // Step indicators and option buttons of the overlay: no editor sets them, so they are not
        // stored and keep a plain default.
        private UIButtonConfig _StepIndicator;
        /// <summary>
        /// The ??= creates an instance on first read, so the getter never returns null even though
        /// the field is not stored; assigning null just makes the next read build a new default.
        /// </summary>
        public UIButtonConfig StepIndicator { get => this._StepIndicator ??= new UIButtonConfig(); set => this._StepIndicator = value; }

        private UIButtonConfig _ProductItemButton;
        public UIButtonConfig ProductItemButton { get => this._ProductItemButton ??= new UIButtonConfig(); set => this._ProductItemButton = value; }

        public override EKioskSection KioskSection => EKioskSection.ProductAdjective;

        /// <summary>
        /// The object initializer runs after the field initializers, so each default child is built
        /// twice and the second instance replaces the first through its setter. Each factory call
        /// builds a new object, so two configs never share child instances.
        /// </summary>
        public static KioskProductAdjectiveConfig CreateDefault(
            EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
            => new KioskProductAdjectiveConfig
            {
                CancelButton = CreateDefaultCancelButton(appearanceMode),
                BackButton = CreateDefaultBackButton(appearanceMode),
                NextButton = CreateDefaultNextButton(appearanceMode),
                ConfirmButton = CreateDefaultConfirmButton(appearanceMode),
                CategoryLabel = CreateDefaultCategoryLabel(appearanceMode),
                ProductTitle = CreateDefaultProductTitle(appearanceMode),
                StepCounterLabel = CreateDefaultStepCounterLabel(appearanceMode),
                OptionLabel = CreateDefaultOptionLabel(appearanceMode)
            };

        /// <summary>
        /// Of the four labels, only this default carries text in all four languages;
        /// ApplyEditableCapacities also calls this factory to refill a label whose French text is
        /// missing.
        /// </summary>
        private static UITextConfig CreateDefaultCategoryLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UITextConfig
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

        /// <summary>
        /// This default has no text of its own; its Left alignment is also forced on every
        /// ApplyEditableCapacities call, whatever value was stored.
        /// </summary>
        private static UITextConfig CreateDefaultProductTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UITextConfig
            {
                ConfigName = "Titre du produit",
                Role = UITextRole.Surface,
                FontSize = 40,
                HorizontalTextAlignment = EHorizontalAlignment.Left,
                VerticalTextAlignment = EVerticalAlignment.Bottom
            };

        /// <summary>
        /// Sets only a font size and a bottom vertical alignment, so the horizontal alignment is
        /// whatever UITextConfig defaults to.
        /// </summary>
        private static UITextConfig CreateDefaultStepCounterLabel(
            EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UITextConfig
            {
                ConfigName = "Compteur d'étape",
                Role = UITextRole.Background,
                FontSize = 26,
                VerticalTextAlignment = EVerticalAlignment.Bottom
            };

        private static UITextConfig CreateDefaultOptionLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UITextConfig
            {
                ConfigName = "Libellé d'option",
                Role = UITextRole.Surface,
                FontSize = 26,
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center
            };

        /// <summary>
        /// The Danger role and the ReadOnlyWithoutSize text capacity apply only until
        /// ApplyEditableCapacities runs, since ApplyButtonCapacity overwrites the text capacity
        /// with five editable flags.
        /// </summary>
        private static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UIButtonConfig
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

        /// <summary>
        /// Same shape as the Cancel default but with the Secondary role and no explicit text
        /// capacity.
        /// </summary>
        private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UIButtonConfig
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
                    FontSize = 28,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    FontAttributes = EUIFontAttributes.Bold
                },
                Border = new UIBorderConfig
                {
                    ConfigName = "Forme du bouton Retour",
                    Height = 80,
                    CornerRadius = "10",
                    BorderWidth = 0
                }
            };

        /// <summary>
        /// Besides the four per-language texts, this default also fills Text with the French word,
        /// as the Next default does.
        /// </summary>
        private static UIButtonConfig CreateDefaultConfirmButton(
            EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UIButtonConfig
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
                    FontSize = 28,
                    VerticalTextAlignment = EVerticalAlignment.Center,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    FontAttributes = EUIFontAttributes.Bold
                },
                Border = new UIBorderConfig
                {
                    ConfigName = "Forme du bouton Confirmer",
                    Height = 80,
                    CornerRadius = "10",
                    BorderWidth = 0
                }
            };

        /// <summary>
        /// Shares the Primary role with Confirm, so both buttons take the same palette colors
        /// unless edited.
        /// </summary>
        private static UIButtonConfig CreateDefaultNextButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
            => new UIButtonConfig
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

        /// <summary>
        /// Forwards the palette to every stored child that is set, Border and OverrideCloseButton
        /// included; the unstored StepIndicator and ProductItemButton are not reached, so they keep
        /// their own colors.
        /// </summary>
        public void ApplyPalette(ColorPalette palette)
        {
            this.Border?.ApplyPalette(palette);
            this.CategoryLabel?.ApplyPalette(palette);
            this.ProductTitle?.ApplyPalette(palette);
            this.StepCounterLabel?.ApplyPalette(palette);
            this.OptionLabel?.ApplyPalette(palette);
            this.CancelButton?.ApplyPalette(palette);
            this.BackButton?.ApplyPalette(palette);
            this.NextButton?.ApplyPalette(palette);
            this.ConfirmButton?.ApplyPalette(palette);
            this.OverrideCloseButton?.ApplyPalette(palette);
        }

        /// <summary>
        /// Only the eight text-bearing children get the font family: four labels and four buttons.
        /// Border and OverrideCloseButton are not passed it.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            this.CategoryLabel?.ApplyFont(fontFamily);
            this.ProductTitle?.ApplyFont(fontFamily);
            this.StepCounterLabel?.ApplyFont(fontFamily);
            this.OptionLabel?.ApplyFont(fontFamily);
            this.CancelButton?.ApplyFont(fontFamily);
            this.BackButton?.ApplyFont(fontFamily);
            this.NextButton?.ApplyFont(fontFamily);
            this.ConfirmButton?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// Recomputes editor permissions from scratch, overwriting any Capacity values that were
        /// loaded, so it can be called repeatedly with the same result.
        /// </summary>
        public void ApplyEditableCapacities()
        {
            if (this.Border is not null)
            {
                // The section border may be resized and rounded but, unlike button borders, gets
                // no flag for color or width editing.
                this.Border.Capacity = UIBorderCapacity.CanEditHeight
                    | UIBorderCapacity.CanEditWidth
                    | UIBorderCapacity.CanEditCornerRadius;
            }

            ApplyButtonCapacity(this.CancelButton);
            ApplyButtonCapacity(this.BackButton);
            ApplyButtonCapacity(this.NextButton);
            ApplyButtonCapacity(this.ConfirmButton);

            if (this.OverrideCloseButton is not null)
            {
                this.OverrideCloseButton.Capacity = UIImageButtonCapacity.Default_All_Without_Margin;
            }

            // A null label makes TextFR null through ?., so both a missing label and one with
            // empty French text are replaced by the Layout1 default, for example a deserialized
            // config whose data had no CategoryLabel.
            if (string.IsNullOrEmpty(this.CategoryLabel?.TextFR))
            {
                this.CategoryLabel = CreateDefaultCategoryLabel();
            }

            // This runs after the refill so that a freshly created default label also receives
            // these flags; the set matches the four style flags ApplyStyleOnlyCapacity uses.
            if (this.CategoryLabel is not null)
            {
                this.CategoryLabel.Capacity = UITextCapacity.CanEditFontSize
                    | UITextCapacity.CanEditBold
                    | UITextCapacity.CanEditForeColor
                    | UITextCapacity.CanEditFontFamily;
            }

            ApplyStyleOnlyCapacity(this.ProductTitle);
            ApplyStyleOnlyCapacity(this.StepCounterLabel);
            ApplyStyleOnlyCapacity(this.OptionLabel);

            // Applied after the capacities so the product title is always left aligned, whatever
            // alignment was stored or edited.
            if (this.ProductTitle is not null)
            {
                this.ProductTitle.HorizontalTextAlignment = EHorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Grants size, bold, color and font-family edits but not CanEditText, so the product
        /// title, step counter and option label can be restyled while their text stays fixed.
        /// </summary>
        private static void ApplyStyleOnlyCapacity(UITextConfig text)
        {
            if (text is null)
            {
                return;
            }

            text.Capacity = UITextCapacity.CanEditFontSize
                | UITextCapacity.CanEditBold
                | UITextCapacity.CanEditForeColor
                | UITextCapacity.CanEditFontFamily;
        }

        /// <summary>
        /// Each null part is skipped on its own, so a button whose Border or Text is missing still
        /// gets the remaining capacities.
        /// </summary>
        private static void ApplyButtonCapacity(UIButtonConfig button)
        {
            if (button is null)
            {
                return;
            }

            // Resets the button to TextOnly even if a loaded config held another capacity.
            button.Capacity = UIButtonCapacity.TextOnly;

            if (button.Border is not null)
            {
                button.Border.Capacity = UIBorderCapacity.CanEditBorderWidth
                    | UIBorderCapacity.CanEditBackColor
                    | UIBorderCapacity.CanEditHeight
                    | UIBorderCapacity.CanEditCornerRadius
                    | UIBorderCapacity.CanEditBorderColor;
            }

            // Adds CanEditText to the style flags, so button captions, unlike the style-only
            // labels, can be rewritten in the editor.
            if (button.Text is not null)
            {
                button.Text.Capacity = UITextCapacity.CanEditFontSize
                    | UITextCapacity.CanEditBold
                    | UITextCapacity.CanEditForeColor
                    | UITextCapacity.CanEditText
                    | UITextCapacity.CanEditFontFamily;
            }
        }
    }
}
