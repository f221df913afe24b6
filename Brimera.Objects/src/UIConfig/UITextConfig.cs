/*
 * Holds the display settings for one piece of text: four language variants, font, colours, size,
 * margin, corner radius, alignment, a role and capacity flags. Every notification goes through
 * ConfigBase. Most visual properties pair a base value with an Override value. The getter returns
 * the override when it is non-null, the setter writes only the base, and serialization stores the
 * base field and the override separately. Text reads and writes the variant for the current
 * application language. OverrideWith, Scale, ApplyTheme and ApplyPalette change the base values in
 * bulk from another config, a factor or a colour palette.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Config;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig
{

    public class UITextConfig : ConfigBase
    {
        public UITextConfig()
        {
        }


        /// <summary>
        /// Removes the CanEditText flag and keeps every other flag. When asked, it also adds
        /// TextTranslatedOnCaisse. For example, CanEditText|X becomes X, or
        /// X|TextTranslatedOnCaisse. The setter raises a notification only if the flags actually
        /// change.
        /// </summary>
        public void LockText(bool isTranslatedOnCaisse = false)
        {
            var newFlags = Capacity & ~UITextCapacity.CanEditText;
            Capacity = isTranslatedOnCaisse
                ? newFlags | UITextCapacity.TextTranslatedOnCaisse
                : newFlags;
        }

        public UITextCapacity Capacity
        {
            get => _Capacity;
            set
            {
                if (_Capacity != value)
                {
                    _Capacity = value;
                    NotifyPropertyChanged(nameof(Capacity));
                }
            }
        }
        public UITextRole Role
        {
            get => _Role;
            set
            {
                if (_Role != value)
                {
                    _Role = value;
                    NotifyPropertyChanged(nameof(Role));
                }
            }
        }

        #region public proprties



        /// <summary>
        /// Copies every value the other config has set into this one. Role is copied unless it is
        /// None. Strings are copied when non-empty and nullables when they have a value. The other
        /// config's getters return its override when present, so its effective value lands in this
        /// config's base field. This config's own overrides still win when read. The method returns
        /// true once anything is copied, even an equal value.
        /// </summary>
        public bool OverrideWith(UITextConfig uiTextConfig)
        {
            if (uiTextConfig == null) return false;
            bool isChanged = false;

            if (uiTextConfig.Role != UITextRole.None)
            {
                this.Role = uiTextConfig.Role;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.BackColor) == false) 
            {
                BackColor = uiTextConfig.BackColor;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.TextFR) == false)
            {
                TextFR = uiTextConfig.TextFR;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.TextEN) == false)
            {
                TextEN = uiTextConfig.TextEN;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.TextDE) == false)
            {
                TextDE = uiTextConfig.TextDE;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.TextES) == false)
            {
                TextES = uiTextConfig.TextES;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.ForeColor) == false)
            {
                ForeColor = uiTextConfig.ForeColor;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.FontFamily) == false)
            {
                FontFamily = uiTextConfig.FontFamily;
                isChanged = true;
            }
            // The field starts as None, not null. A source built with the constructor therefore
            // still has a value here, unless it was set to null, and copies None over this one.
            if (uiTextConfig.FontAttributes.HasValue)
            {
                FontAttributes = uiTextConfig.FontAttributes;
                isChanged = true;
            }
            if (uiTextConfig.TextDecorations.HasValue)
            {
                TextDecorations = uiTextConfig.TextDecorations;
                isChanged = true;
            }
            if (uiTextConfig.FontSize.HasValue)
            {
                FontSize = uiTextConfig.FontSize;
                isChanged = true;
            }
            if (uiTextConfig.Height.HasValue)
            {
                Height = uiTextConfig.Height;
                isChanged = true;
            }
            if (uiTextConfig.Width.HasValue)
            {
                Width = uiTextConfig.Width;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.Margin) == false)
            {
                Margin = uiTextConfig.Margin;
                isChanged = true;
            }
            if (string.IsNullOrEmpty(uiTextConfig.CornerRadius) == false)
            {
                CornerRadius = uiTextConfig.CornerRadius;
                isChanged = true;
            }

            if (uiTextConfig.HorizontalTextAlignment.HasValue)
            {
                HorizontalTextAlignment = uiTextConfig.HorizontalTextAlignment;
                isChanged = true;
            }

            if (uiTextConfig.VerticalTextAlignment.HasValue)
            {
                VerticalTextAlignment = uiTextConfig.VerticalTextAlignment;
                isChanged = true;
            }

            return isChanged;
        }


        [DataMember]
        public string TextEN
        {
            get => _TextEN;
            set
            {
                if (_TextEN != value)
                {
                    _TextEN = value;
                    NotifyPropertyChanged(nameof(TextEN));
                    NotifyPropertyChanged(nameof(Text));
                }
            }
        }


        [DataMember]
        public string TextES
        {
            get => _TextES;
            set
            {
                if (_TextES != value)
                {
                    _TextES = value;
                    NotifyPropertyChanged(nameof(TextES));
                    NotifyPropertyChanged(nameof(Text));
                }
            }
        }

        [DataMember]
        public string TextDE
        {
            get => _TextDE;
            set
            {
                if (_TextDE != value)
                {
                    _TextDE = value;
                    NotifyPropertyChanged(nameof(TextDE));
                    NotifyPropertyChanged(nameof(Text));
                }
            }
        }

        [DataMember]
        public string TextFR
        {
            get => _TextFR;
            set
            {
                if (_TextFR != value)
                {
                    _TextFR = value;
                    NotifyPropertyChanged(nameof(TextFR));
                    NotifyPropertyChanged(nameof(Text));
                }
            }
        }

        /// <summary>
        /// Any language other than EN, ES or DE falls through to French. The setter writes only the
        /// current language's variant and leaves the others unchanged. Changing CurrentLanguage
        /// raises no notification here by itself, which is the case NotifyTextChanged covers.
        /// </summary>
        public string Text
        {
            get
            {
                switch (BusinessContext.Current.CurrentLanguage)
                {
                    case EAppLanguage.EN: return TextEN;
                    case EAppLanguage.ES: return TextES;
                    case EAppLanguage.DE: return TextDE;
                    default: return TextFR;
                }
            }
            set
            {
                switch (BusinessContext.Current.CurrentLanguage)
                {
                    case EAppLanguage.EN: TextEN = value; break;
                    case EAppLanguage.ES: TextES = value; break;
                    case EAppLanguage.DE: TextDE = value; break;
                    default: TextFR = value; break;
                }
            }
        }

        /// <summary>Notifies the binder that the active-language Text must be re-resolved.</summary>
        public void NotifyTextChanged()
        {
            NotifyPropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Each size is read through its getter and written through its setter. An override value
        /// is therefore scaled into the base field while the getter keeps returning the override.
        /// For example, OverrideFontSize 20, base 10 and factor 2 give a base of 40, and FontSize
        /// still reads 20. Height and Width are clamped to at least 4 and FontSize to at least 8.
        /// </summary>
        public void Scale(double factor)
        {
            if (Height.HasValue)
                Height = (int)Math.Max(4, Math.Round(Height.Value * factor));
            if (Width.HasValue)
                Width = (int)Math.Max(4, Math.Round(Width.Value * factor));
            if (FontSize.HasValue)
                FontSize = (int)Math.Max(8, Math.Round(FontSize.Value * factor));
            // Margin and CornerRadius are passed to the helper even when null, with no check in
            // this method.
            Margin = UIScaleHelper.ScaleStringMeasure(Margin, factor);
            CornerRadius = UIScaleHelper.ScaleStringMeasure(CornerRadius, factor);
        }

        // Font size, explicit height/width and margins (fixed pixel values) are scaled
        // by the global size / margin factors.
        internal void ApplyTheme(double sizeFactor, double marginFactor)
        {
            // Scales only the base fields and leaves the overrides alone. Unlike Scale, it leaves
            // CornerRadius alone. The font is clamped to at least 8: base 12 with sizeFactor 0.5
            // gives 6 and is raised to 8. Notifications fire even when an override keeps the
            // visible value the same.
            if (_FontSize.HasValue)
            {
                _FontSize = (int)Math.Max(8, Math.Round(_FontSize.Value * sizeFactor));
                NotifyPropertyChanged(nameof(FontSize));
                NotifyPropertyChanged(nameof(FontSizeOrDefault));
            }
            if (_Height.HasValue)
            {
                _Height = (int)Math.Max(4, Math.Round(_Height.Value * sizeFactor));
                NotifyPropertyChanged(nameof(Height));
                NotifyPropertyChanged(nameof(HeightOrDefault));
            }
            if (_Width.HasValue)
            {
                _Width = (int)Math.Max(4, Math.Round(_Width.Value * sizeFactor));
                NotifyPropertyChanged(nameof(Width));
                NotifyPropertyChanged(nameof(WidthOrDefault));
            }
            // The margin uses its own factor, separate from the one for the font and the sizes,
            // and is skipped when null or empty.
            if (!string.IsNullOrEmpty(_Margin))
            {
                _Margin = UIScaleHelper.ScaleStringMeasure(_Margin, marginFactor);
                NotifyPropertyChanged(nameof(Margin));
            }
        }

        /// <summary>
        /// Does nothing without a palette or when Role is None. For Primary, Secondary, Background
        /// and Surface the text takes the matching "On" colour. For Success, Danger, Warning and
        /// Info it takes that colour itself. Any other role leaves ForeColor as it is.
        /// </summary>
        public void ApplyPalette(ColorPalette palette) {
            if (palette == null || this.Role == UITextRole.None) return;
            switch (this.Role) {
                case UITextRole.Primary:
                    this.ForeColor = palette.OnPrimary;
                    break;
                case UITextRole.Secondary:
                    this.ForeColor = palette.OnSecondary;
                    break;
                case UITextRole.Success:
                    this.ForeColor = palette.Success;
                    break;
                case UITextRole.Danger:
                    this.ForeColor = palette.Danger;
                    break;
                case UITextRole.Warning:
                    this.ForeColor = palette.Warning;
                    break;
                case UITextRole.Info:
                    this.ForeColor = palette.Info;
                    break;
                case UITextRole.Background:
                    this.ForeColor = palette.OnBackground;
                    break;
                case UITextRole.Surface:
                    this.ForeColor = palette.OnSurface;
                    break;
            }

            // A background is recoloured only when one is already shown and it is not
            // "Transparent", compared without regard to case. Every role the switch does not list,
            // Surface included, falls to SurfaceVariant. The check reads the effective colour,
            // override included, but the write changes only the base value.
            if (!string.IsNullOrEmpty(this.BackColor) && !this.BackColor.Equals("Transparent", StringComparison.OrdinalIgnoreCase)) {
                switch (this.Role) {
                    case UITextRole.Primary: this.BackColor = palette.Primary; break;
                    case UITextRole.Secondary: this.BackColor = palette.Secondary; break;
                    case UITextRole.Success: this.BackColor = palette.Success; break;
                    case UITextRole.Danger: this.BackColor = palette.Danger; break;
                    case UITextRole.Warning: this.BackColor = palette.Warning; break;
                    case UITextRole.Info: this.BackColor = palette.Info; break;
                    case UITextRole.Background: this.BackColor = palette.Background; break;
                    default: this.BackColor = palette.SurfaceVariant; break;
                }
            }
        }

        /// <summary>
        /// These fallbacks give binders concrete values: font size 14, -1 for a missing height or
        /// width, and Center for both alignments.
        /// </summary>
        public double FontSizeOrDefault => FontSize ?? 14;
        public double HeightOrDefault => Height ?? -1;
        public double WidthOrDefault => Width ?? -1;
        public EHorizontalAlignment HorizontalAlignmentOrDefault => HorizontalTextAlignment ?? EHorizontalAlignment.Center;
        public EVerticalAlignment VerticalAlignmentOrDefault => VerticalTextAlignment ?? EVerticalAlignment.Center;

        /// <summary>
        /// A non-null OverrideFontFamily masks the base value on read. The setter compares and
        /// writes only the base.
        /// </summary>
        public string FontFamily
        {
            get => OverrideFontFamily ?? _FontFamily;
            set
            {
                if (_FontFamily != value)
                {
                    _FontFamily = value;
                    NotifyPropertyChanged(nameof(FontFamily));
                }
            }
        }

        [DataMember]
        public string OverrideFontFamily
        {
            get => _OverrideFontFamily;
            set
            {
                if (_OverrideFontFamily != value)
                {
                    _OverrideFontFamily = value;
                    NotifyPropertyChanged(nameof(OverrideFontFamily));
                    NotifyPropertyChanged(nameof(FontFamily));
                }
            }
        }

        /// <summary>
        /// Writes the base font directly and notifies even when the value is the same, unlike the
        /// FontFamily setter. If an override is set, the visible font does not change.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            _FontFamily = fontFamily;
            NotifyPropertyChanged(nameof(FontFamily));
        }

        /// <summary>
        /// A non-null OverrideFontSize masks the base value on read. Scale reads through this
        /// getter, and ApplyTheme reads the field.
        /// </summary>
        public int? FontSize
        {
            get => OverrideFontSize ?? _FontSize;
            set
            {
                if (_FontSize != value)
                {
                    _FontSize = value;
                    NotifyPropertyChanged(nameof(FontSize));
                    NotifyPropertyChanged(nameof(FontSizeOrDefault));
                }
            }
        }

        [DataMember]
        public int? OverrideFontSize
        {
            get => _OverrideFontSize;
            set
            {
                if (_OverrideFontSize != value)
                {
                    _OverrideFontSize = value;
                    NotifyPropertyChanged(nameof(OverrideFontSize));
                    NotifyPropertyChanged(nameof(FontSize));
                    NotifyPropertyChanged(nameof(FontSizeOrDefault));
                }
            }
        }

        /// <summary>
        /// The attribute sits on the field so that the stored value is the base colour, not the
        /// getter's override-merged result. The override is stored under its own name.
        /// </summary>
        [DataMember(Name = "ForeColor")]
        private string _ForeColor;

        public string ForeColor
        {
            get => OverrideForeColor ?? _ForeColor;
            set
            {
                if (_ForeColor != value)
                {
                    _ForeColor = value;
                    NotifyPropertyChanged(nameof(ForeColor));
                }
            }
        }

        /// <summary>
        /// Another name for ForeColor, which some views read. Not serialized: ForeColor is.
        /// </summary>
        public string FontColor
        {
            get => ForeColor;
            set => ForeColor = value;
        }

        [DataMember]
        public string OverrideForeColor
        {
            get => _OverrideForeColor;
            set
            {
                if (_OverrideForeColor != value)
                {
                    _OverrideForeColor = value;
                    NotifyPropertyChanged(nameof(OverrideForeColor));
                    NotifyPropertyChanged(nameof(ForeColor));
                }
            }
        }

        [DataMember(Name = "BackColor")]
        private string _BackColor;

        public string BackColor
        {
            get => OverrideBackColor ?? _BackColor;
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    NotifyPropertyChanged(nameof(BackColor));
                }
            }
        }

        [DataMember]
        public string OverrideBackColor
        {
            get => _OverrideBackColor;
            set
            {
                if (_OverrideBackColor != value)
                {
                    _OverrideBackColor = value;
                    NotifyPropertyChanged(nameof(OverrideBackColor));
                    NotifyPropertyChanged(nameof(BackColor));
                }
            }
        }

        /// <summary>
        /// FontAttributes is nullable. A null value makes the lifted AND null, the comparison
        /// false, and the text neither bold nor italic.
        /// </summary>
        public bool IsBold => (FontAttributes & EUIFontAttributes.Bold) == EUIFontAttributes.Bold;
        public bool IsItalic => (FontAttributes & EUIFontAttributes.Italic) == EUIFontAttributes.Italic;

        [DataMember]
        public EUIFontAttributes? FontAttributes
        {
            get => _FontAttributes;
            set
            {
                if (_FontAttributes != value)
                {
                    _FontAttributes = value;
                    NotifyPropertyChanged(nameof(FontAttributes));
                    NotifyPropertyChanged(nameof(IsBold));
                    NotifyPropertyChanged(nameof(IsItalic));
                }
            }
        }

        /// <summary>
        /// A null TextDecorations is treated as None, so both flags read false.
        /// </summary>
        public bool IsUnderLine => ((TextDecorations ?? EUITextDecorations.None) & EUITextDecorations.Underline) != EUITextDecorations.None;
        public bool IsStrikethrough => ((TextDecorations ?? EUITextDecorations.None) & EUITextDecorations.StrikeThrough) != EUITextDecorations.None;

        [DataMember]
        public EUITextDecorations? TextDecorations
        {
            get => _TextDecorations;
            set
            {
                if (_TextDecorations != value)
                {
                    _TextDecorations = value;
                    NotifyPropertyChanged(nameof(TextDecorations));
                    NotifyPropertyChanged(nameof(IsUnderLine));
                    NotifyPropertyChanged(nameof(IsStrikethrough));
                }
            }
        }

        /// <summary>
        /// As with ForeColor, the base height is stored under the "Height" name, apart from
        /// OverrideHeight.
        /// </summary>
        [DataMember(Name = "Height")]
        private int? _Height;

        /// <summary>
        /// The setter compares against the base field, not the effective value. Assigning the value
        /// an override already shows still changes the base and notifies.
        /// </summary>
        public int? Height
        {
            get => OverrideHeight ?? _Height;
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                    NotifyPropertyChanged(nameof(Height));
                    NotifyPropertyChanged(nameof(HeightOrDefault));
                }
            }
        }

        [DataMember]
        public int? OverrideHeight
        {
            get => _OverrideHeight;
            set
            {
                if (_OverrideHeight != value)
                {
                    _OverrideHeight = value;
                    NotifyPropertyChanged(nameof(OverrideHeight));
                    NotifyPropertyChanged(nameof(Height));
                    NotifyPropertyChanged(nameof(HeightOrDefault));
                }
            }
        }

        [DataMember(Name = "Width")]
        private int? _Width;

        public int? Width
        {
            get => OverrideWidth ?? _Width;
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    NotifyPropertyChanged(nameof(Width));
                    NotifyPropertyChanged(nameof(WidthOrDefault));
                }
            }
        }

        [DataMember]
        public int? OverrideWidth
        {
            get => _OverrideWidth;
            set
            {
                if (_OverrideWidth != value)
                {
                    _OverrideWidth = value;
                    NotifyPropertyChanged(nameof(OverrideWidth));
                    NotifyPropertyChanged(nameof(Width));
                    NotifyPropertyChanged(nameof(WidthOrDefault));
                }
            }
        }

        /// <summary>
        /// The base margin string is stored here, and ApplyTheme rewrites it directly with the
        /// margin factor.
        /// </summary>
        [DataMember(Name = "Margin")]
        private string _Margin;

        /// <summary>
        /// A non-null OverrideMargin masks the base on read. Scale reads that effective value and
        /// writes the scaled result into the base.
        /// </summary>
        public string Margin
        {
            get => OverrideMargin ?? _Margin;
            set
            {
                if (_Margin != value)
                {
                    _Margin = value;
                    NotifyPropertyChanged(nameof(Margin));
                }
            }
        }

        [DataMember]
        public string OverrideMargin
        {
            get => _OverrideMargin;
            set
            {
                if (_OverrideMargin != value)
                {
                    _OverrideMargin = value;
                    NotifyPropertyChanged(nameof(OverrideMargin));
                    NotifyPropertyChanged(nameof(Margin));
                }
            }
        }

        /// <summary>
        /// The base corner radius string is stored here. Only Scale changes it; ApplyTheme leaves
        /// it alone.
        /// </summary>
        [DataMember(Name = "CornerRadius")]
        private string _CornerRadius;

        public string CornerRadius
        {
            get => OverrideCornerRadius ?? _CornerRadius;
            set
            {
                if (_CornerRadius != value)
                {
                    _CornerRadius = value;
                    NotifyPropertyChanged(nameof(CornerRadius));
                }
            }
        }

        [DataMember]
        public string OverrideCornerRadius
        {
            get => _OverrideCornerRadius;
            set
            {
                if (_OverrideCornerRadius != value)
                {
                    _OverrideCornerRadius = value;
                    NotifyPropertyChanged(nameof(OverrideCornerRadius));
                    NotifyPropertyChanged(nameof(CornerRadius));
                }
            }
        }

        /// <summary>
        /// Null means no alignment has been chosen. VerticalAlignmentOrDefault then gives Center,
        /// and OverrideWith skips this value.
        /// </summary>
        [DataMember]
        public EVerticalAlignment? VerticalTextAlignment
        {
            get => _VerticalTextAlignment;
            set
            {
                if (_VerticalTextAlignment != value)
                {
                    _VerticalTextAlignment = value;
                    NotifyPropertyChanged(nameof(VerticalTextAlignment));
                }
            }
        }

        [DataMember]
        public EHorizontalAlignment? HorizontalTextAlignment
        {
            get => _HorizontalTextAlignment;
            set
            {
                if (_HorizontalTextAlignment != value)
                {
                    _HorizontalTextAlignment = value;
                    NotifyPropertyChanged(nameof(HorizontalTextAlignment));
                }
            }
        }
        /// <summary>
        /// Starting values: every capacity flag from Default_All, empty strings rather than null
        /// for the four texts, and None for the attributes and decorations.
        /// </summary>
        private UITextCapacity _Capacity = UITextCapacity.Default_All;
        private string _TextEN = string.Empty;
        private string _TextES = string.Empty;
        private string _TextDE = string.Empty;
        private string _TextFR = string.Empty;
        private UITextRole _Role;
        [DataMember(Name = "FontFamily")]
        private string _FontFamily;
        private string _OverrideFontFamily;
        [DataMember(Name = "FontSize")]
        private int? _FontSize;
        private int? _OverrideFontSize;
        private string _OverrideForeColor;
        private string _OverrideBackColor;
        /// <summary>
        /// Because these two start as None and not null, HasValue is true on a constructed
        /// instance.
        /// </summary>
        private EUIFontAttributes? _FontAttributes = EUIFontAttributes.None;
        private EUITextDecorations? _TextDecorations = EUITextDecorations.None;
        private int? _OverrideHeight;
        private int? _OverrideWidth;
        private string _OverrideMargin;
        private string _OverrideCornerRadius;
        private EVerticalAlignment? _VerticalTextAlignment;
        private EHorizontalAlignment? _HorizontalTextAlignment;


        #endregion

    }
}
