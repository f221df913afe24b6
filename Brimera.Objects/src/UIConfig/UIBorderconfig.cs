/*
 * Holds the box settings of one UI border: height, width, border width and color, corner radius,
 * margin and background color, plus a role and a capacity. Each visual value has a persisted base
 * field and a public Override property. The public getter returns the override when it is set and
 * the base value otherwise. The public setter and every method here write only the base. Every
 * setter also notifies the properties that are derived from the value it changes, so the OrDefault
 * and Percent values refresh with it. OverrideWith merges another config, ApplyPalette sets colors
 * by role, and Scale and ApplyTheme resize the geometry.
 */
using Brimera.Objects.Config;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig
{
    public class UIBorderConfig: ConfigBase
    {
        #region Contenu

        /// <summary>
        /// Capacity defaults to Default_All. Capacity and Role have no DataMember attribute, unlike
        /// the size and color values below.
        /// </summary>
        public UIBorderCapacity Capacity
        {
            get { return _Capacity; }
            set {
                // The notification is raised only on a real change, so assigning the same value
                // again stays silent.
                if( _Capacity != value )
                {
                    _Capacity = value;
                    NotifyPropertyChanged( $"{nameof(Capacity)}" );
                }
            }
        }
        UIBorderCapacity _Capacity = UIBorderCapacity.Default_All;

        public UIBorderRole Role
        {
            get { return _Role; }
            set {
                if( _Role != value )
                {
                    _Role = value;
                    NotifyPropertyChanged( $"{nameof(Role)}" );
                }
            }
        }
        UIBorderRole _Role;

        /// <summary>
        /// The persisted height is marked as a data member named Height. The public Height property
        /// reads it only while OverrideHeight is null.
        /// </summary>
        [DataMember(Name = "Height")]
        private int? _Height;

        [DataMember]
        public int? OverrideHeight
        {
            get => _OverrideHeight;
            set
            {
                if( _OverrideHeight != value )
                {
                    _OverrideHeight = value;
                    NotifyPropertyChanged( $"{nameof(OverrideHeight)}" );
                    // Height, HeightOrDefault and HeightPercentOrDefault all read the override, so
                    // each of them is notified when it changes.
                    NotifyPropertyChanged( $"{nameof( Height )}" );
                    NotifyPropertyChanged( $"{nameof( HeightOrDefault )}" );
                    NotifyPropertyChanged( $"{nameof( HeightPercentOrDefault )}" );
                }
            }
        }
        int? _OverrideHeight;
        public int? Height
        {
            // The override wins. With OverrideHeight 300 and a persisted 200, Height reads 300.
            get => OverrideHeight ?? _Height;
            set
            {
                // This compares and writes the persisted field, not the effective value. While
                // OverrideHeight is set, an assignment here changes what is stored but not what
                // Height returns.
                if( _Height != value )
                {
                    _Height = value;
                    NotifyPropertyChanged( nameof( Height ) );
                    NotifyPropertyChanged( $"{nameof( HeightOrDefault )}" );
                    NotifyPropertyChanged( $"{nameof( HeightPercentOrDefault )}" );
                }
            }
        }

        /// <summary>
        /// Returns -1 when neither the override nor the persisted height is set. A set value passes
        /// through unchanged as a double.
        /// </summary>
        public double HeightOrDefault => Height.GetValueOrDefault( -1 );

        /// <summary>
        /// The persisted width follows the same scheme as _Height, under the data member name
        /// Width.
        /// </summary>
        [DataMember(Name = "Width")]
        private int? _Width;

        [DataMember]
        public int? OverrideWidth
        {
            get => _OverrideWidth;
            set
            {
                if( _OverrideWidth != value )
                {
                    _OverrideWidth = value;
                    NotifyPropertyChanged( $"{nameof(OverrideWidth)}" );
                    NotifyPropertyChanged( $"{nameof( Width )}" );
                    NotifyPropertyChanged( $"{nameof( WidthOrDefault )}" );
                    NotifyPropertyChanged( $"{nameof( WidthPercentOrDefault )}" );
                }
            }
        }
        int? _OverrideWidth;
        public int? Width
        {
            // Same precedence as Height: OverrideWidth first, then the persisted width.
            get => OverrideWidth ?? _Width;
            set
            {
                if( _Width != value )
                {
                    _Width = value;
                    NotifyPropertyChanged( nameof( Width ) );
                    NotifyPropertyChanged( $"{nameof( WidthOrDefault )}" );
                    NotifyPropertyChanged( $"{nameof( WidthPercentOrDefault )}" );
                }
            }
        }

        /// <summary>
        /// Returns -1 when no width is set at all.
        /// </summary>
        public double WidthOrDefault => Width.GetValueOrDefault( -1 );

        /// <summary>
        /// Reference screen width used to compute the percentage relative to the Width.
        /// </summary>
        public const double ReferenceWidth = 1080.0;

        /// <summary>
        /// Reference screen height used to compute the percentage relative to the Height.
        /// </summary>
        public const double ReferenceHeight = 1920.0;

        /// <summary>
        /// Height expressed as a percentage of <see cref="ReferenceHeight"/> (0-100).
        /// Overrides the explicit <see cref="Height"/> value when both are available.
        /// </summary>
        [DataMember]
        public int? HeightPercent
        {
            get => _HeightPercent;
            set
            {
                if( _HeightPercent != value )
                {
                    _HeightPercent = value;
                    NotifyPropertyChanged( $"{nameof( HeightPercent )}" );
                    NotifyPropertyChanged( $"{nameof( HeightPercentOrDefault )}" );
                }
            }
        }
        int? _HeightPercent;

        /// <summary>
        /// HeightPercent wins when it is set. Otherwise the effective Height is converted against
        /// ReferenceHeight, so Height 960 gives 960 * 100 / 1920 = 50.0. Returns null when neither
        /// value is set.
        /// </summary>
        public double? HeightPercentOrDefault
        {
            get
            {
                if( HeightPercent.HasValue )
                    return HeightPercent.Value;
                if( Height.HasValue )
                    return Height.Value * 100.0 / ReferenceHeight;
                return null;
            }
        }

        /// <summary>
        /// Width expressed as a percentage of <see cref="ReferenceWidth"/> (0-100).
        /// Overrides the explicit <see cref="Width"/> value when both are available.
        /// </summary>
        [DataMember]
        public int? WidthPercent
        {
            get => _WidthPercent;
            set
            {
                if( _WidthPercent != value )
                {
                    _WidthPercent = value;
                    NotifyPropertyChanged( $"{nameof( WidthPercent )}" );
                    NotifyPropertyChanged( $"{nameof( WidthPercentOrDefault )}" );
                }
            }
        }
        int? _WidthPercent;

        /// <summary>
        /// WidthPercent wins when it is set. Otherwise the effective Width is converted against
        /// ReferenceWidth, so Width 540 gives 540 * 100 / 1080 = 50.0. Returns null when neither
        /// value is set.
        /// </summary>
        public double? WidthPercentOrDefault
        {
            get
            {
                if( WidthPercent.HasValue )
                    return WidthPercent.Value;
                if( Width.HasValue )
                    return Width.Value * 100.0 / ReferenceWidth;
                return null;
            }
        }

        [DataMember]
        public int? OverrideBorderWidth
        {
            get => _OverrideBorderWidth;
            set
            {
                if( _OverrideBorderWidth != value )
                {
                    _OverrideBorderWidth = value;
                    NotifyPropertyChanged( $"{nameof(OverrideBorderWidth)}" );
                    NotifyPropertyChanged( $"{nameof( BorderWidth )}" );
                    NotifyPropertyChanged( $"{nameof( BorderWidthOrDefault )}" );
                }
            }
        }
        int? _OverrideBorderWidth;

        /// <summary>
        /// Starts at 0 rather than null, so a fresh config reports BorderWidth 0. Scale and
        /// ApplyTheme leave a zero border width at 0.
        /// </summary>
        [DataMember( Name = "BorderWidth" )]
        private int? _BorderWidth = 0;

        public int? BorderWidth
        {
            // Returns OverrideBorderWidth when it is set, otherwise the persisted width.
            get => OverrideBorderWidth ?? _BorderWidth;
            set
            {
                if( _BorderWidth != value )
                {
                    _BorderWidth = value;
                    NotifyPropertyChanged( nameof( BorderWidth ) );
                    NotifyPropertyChanged( $"{nameof( BorderWidthOrDefault )}" );
                }
            }
        }

        /// <summary>
        /// GetValueOrDefault without an argument turns a null border width into 0, unlike the -1
        /// used for Height and Width.
        /// </summary>
        public double BorderWidthOrDefault => BorderWidth.GetValueOrDefault();

        [DataMember]
        public string OverrideBorderColor
        {
            get => _OverrideBorderColor;
            set
            {
                if( _OverrideBorderColor != value )
                {
                    _OverrideBorderColor = value;
                    NotifyPropertyChanged( $"{nameof(OverrideBorderColor)}" );
                    NotifyPropertyChanged( $"{nameof( BorderColor )}" );
                }
            }
        }
        string _OverrideBorderColor;

        [DataMember( Name = "BorderColor" )]
        private string _BorderColor;
        public string BorderColor
        {
            // Only null falls through the ?? operator. An empty override string therefore still
            // wins over the persisted color.
            get => OverrideBorderColor ?? _BorderColor;
            set
            {
                if( _BorderColor != value )
                {
                    _BorderColor = value;
                    NotifyPropertyChanged( $"{nameof( BorderColor )}" );
                }
            }
        }

        [DataMember]
        public string OverrideCornerRadius
        {
            get => _OverrideCornerRadius;
            set
            {
                if( _OverrideCornerRadius != value )
                {
                    _OverrideCornerRadius = value;
                    NotifyPropertyChanged( $"{nameof(OverrideCornerRadius)}" );
                    NotifyPropertyChanged( $"{nameof( CornerRadius )}" );
                }
            }
        }
        string _OverrideCornerRadius;

        [DataMember( Name = "CornerRadius" )]
        private string _CornerRadius;
        public string CornerRadius
        {
            // Same override-first rule as the colors. CornerRadius and Margin are strings here,
            // and their scaling is left to UIScaleHelper.
            get => OverrideCornerRadius ?? _CornerRadius;
            set
            {
                if( _CornerRadius != value )
                {
                    _CornerRadius = value;
                    NotifyPropertyChanged( $"{nameof( CornerRadius )}" );
                }
            }
        }

        [DataMember]
        public string OverrideMargin
        {
            get => _OverrideMargin;
            set
            {
                if( _OverrideMargin != value )
                {
                    _OverrideMargin = value;
                    NotifyPropertyChanged( $"{nameof(OverrideMargin)}" );
                    NotifyPropertyChanged( $"{nameof( Margin )}" );
                }
            }
        }
        string _OverrideMargin;

        [DataMember( Name = "Margin" )]
        private string _Margin;
        public string Margin
        {
            get => OverrideMargin ?? _Margin;
            set
            {
                if( _Margin != value )
                {
                    _Margin = value;
                    NotifyPropertyChanged( $"{nameof( Margin )}" );
                }
            }
        }

        [DataMember]
        public string OverrideBackColor
        {
            get => _OverrideBackColor;
            set
            {
                if( _OverrideBackColor != value )
                {
                    _OverrideBackColor = value;
                    NotifyPropertyChanged( $"{nameof(OverrideBackColor)}" );
                    NotifyPropertyChanged( $"{nameof( BackColor )}" );
                }
            }
        }
        string _OverrideBackColor;

        [DataMember( Name = "BackColor" )]
        private string _BackColor;
        public string BackColor
        {
            get => OverrideBackColor ?? _BackColor;
            set
            {
                if( _BackColor != value )
                {
                    _BackColor = value;
                    NotifyPropertyChanged( $"{nameof( BackColor )}" );
                }
            }
        }

        /// <summary>
        /// Plain auto-property: changing it raises no notification.
        /// </summary>
        public string Name { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies each value that is set on the other config into this config's persisted fields.
        /// It reads the other config's effective values, so the other config's overrides count.
        /// Null numbers and null or empty strings are skipped. Returns true once anything was
        /// copied, even a value equal to the current one. Role, Capacity, the percent values and
        /// this config's own overrides are left alone, so an override here still hides what was
        /// copied.
        /// </summary>
        public bool OverrideWith( UIBorderConfig uiBorderConfig )
        {
            // A null source changes nothing and reports false.
            if( uiBorderConfig == null )
            {
                return false;
            }

            bool hasChanged = false;

            if( !string.IsNullOrEmpty( uiBorderConfig.BackColor ) )
            {
                this.BackColor = uiBorderConfig.BackColor;
                hasChanged = true;
            }
            if( !string.IsNullOrEmpty( uiBorderConfig.BorderColor ) )
            {
                this.BorderColor = uiBorderConfig.BorderColor;
                hasChanged = true;
            }
            if( uiBorderConfig.BorderWidth.HasValue )
            {
                this.BorderWidth = uiBorderConfig.BorderWidth;
                hasChanged = true;
            }
            if( !string.IsNullOrEmpty( uiBorderConfig.CornerRadius ) )
            {
                this.CornerRadius = uiBorderConfig.CornerRadius;
                hasChanged = true;
            }
            if( uiBorderConfig.Height.HasValue )
            {
                this.Height = uiBorderConfig.Height;
                hasChanged = true;
            }
            if( uiBorderConfig.Width.HasValue )
            {
                this.Width = uiBorderConfig.Width;
                hasChanged = true;
            }
            if( !string.IsNullOrEmpty( uiBorderConfig.Margin ) )
            {
                this.Margin = uiBorderConfig.Margin;
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Applies the colors of <paramref name="palette"/> according to the current <see cref="Role"/>.
        /// Involves only <see cref="BackColor"/> and <see cref="BorderColor"/>.
        /// </summary>
        internal void ApplyPalette( ColorPalette palette )
        {
            // Writes go through the public setters, so the colors land in the persisted fields and
            // any OverrideBackColor or OverrideBorderColor still wins. A null palette leaves both
            // colors as they are.
            if( palette == null )
            {
                return;
            }

            switch( Role )
            {
                case UIBorderRole.Primary:
                    BackColor = palette.Primary;
                    BorderColor = palette.Primary;
                    break;
                case UIBorderRole.Surface:
                    BackColor = palette.Surface;
                    BorderColor = palette.Surface;
                    break;
                // A selectable surface keeps the surface fill but takes the secondary color for
                // its outline.
                case UIBorderRole.SurfaceSelectable:
                    BackColor = palette.Surface;
                    BorderColor = palette.Secondary;
                    break;
                // Background and any role not listed above both fall through to the background
                // color.
                case UIBorderRole.Background:
                default:
                    BackColor = palette.Background;
                    BorderColor = palette.Background;
                    break;
            }
        }

        /// <summary>
        /// Resizes through the public properties, so it reads effective values and stores the
        /// scaled results in the persisted fields. When an override is set, the stored result is
        /// the scaled override. Height and Width never drop below 4. For example, Height 50 with
        /// factor 0.05 gives 2.5; Math.Round rounds to even, giving 2, and the floor lifts it to 4.
        /// </summary>
        public void Scale( double factor )
        {
            if( Height.HasValue )
            {
                Height = (int)Math.Max( 4, Math.Round( Height.Value * factor ) );
            }
            if( Width.HasValue )
            {
                Width = (int)Math.Max( 4, Math.Round( Width.Value * factor ) );
            }
            // A null or zero border width is left alone, so a config without a border keeps none.
            // A positive width stays at 1 or more after scaling.
            if( BorderWidth.HasValue && BorderWidth.Value > 0 )
            {
                BorderWidth = (int)Math.Max(1, Math.Round(BorderWidth.Value * factor));
            }
            // Margin and CornerRadius are scaled by the same factor as the dimensions.
            Margin = UIScaleHelper.ScaleStringMeasure(Margin, factor);
            CornerRadius = UIScaleHelper.ScaleStringMeasure( CornerRadius, factor );
        }

        /// <summary>
        /// Applies a theme override to geometric properties (Height, Width, BorderWidth, CornerRadius, Margin).
        /// Height, Width, BorderWidth and Margin are scaled. The CornerRadius is scaled when it is rounded
        /// relative to the border size or passed through unchanged by the theme; otherwise it is replaced
        /// by the target theme value.
        /// </summary>
        /// <param name="sizeFactor">
        /// Ratio used to scale the dimensions.
        /// </param>
        /// <param name="marginFactor">
        /// Margin scaling ratio.
        /// </param>
        /// <param name="cornerRadius">
        /// The target theme CornerRadius to apply (may be null to keep the current value).
        /// </param>
        /// <param name="previousCornerRadius">
        /// The previously applied theme CornerRadius (null if none). Used to detect unmodified persisted values.
        /// </param>
        internal void ApplyTheme( double sizeFactor, double marginFactor, string cornerRadius, string previousCornerRadius )
        {
            // Only the persisted fields are read here; overrides play no part. minDim is the
            // smaller of height and width, or whichever of the two is set, or null when neither
            // is. Height 40 and width 100 give 40.
            double? minDim = _Height.HasValue && _Width.HasValue
                ? Math.Min( _Height.Value, _Width.Value )
                : (_Height ?? _Width);

            var currentRadiusValue = UIScaleHelper.ParseFirstMeasure( _CornerRadius );

            // True when the stored radius equals the non-empty radius that the previous theme
            // wrote. In that case both flags below are false, and the new theme radius, when not
            // null, replaces the stored one.
            bool alreadyPersisted = !string.IsNullOrEmpty( previousCornerRadius )
                                 && _CornerRadius == previousCornerRadius;

            // A radius of at least 0.3 of minDim counts as a rounded shape and is scaled instead
            // of replaced. Radius 12 on minDim 40 gives 0.3 and qualifies; radius 10 gives 0.25
            // and does not. A null minDim makes the lifted comparison false.
            bool radiusIsDefault = !alreadyPersisted
                && currentRadiusValue.HasValue
                && minDim > 0
                && currentRadiusValue.Value / minDim.Value >= 0.3;

            // When the new theme radius equals the previous one, the theme does not change the
            // radius. The current value is then scaled along with the rest of the geometry.
            bool radiusIsPassThrough = !alreadyPersisted
                && currentRadiusValue.HasValue
                && cornerRadius != null
                && cornerRadius == previousCornerRadius;

            // --- Geometry: scale the persisted theme values ---
            if( _Height.HasValue )
            {
                // The three flags were computed above from the unscaled values, so the scaling
                // here cannot affect the radius decision. The floor of 4 matches Scale.
                // Notifications are sent even when the rounded value is unchanged.
                _Height = (int)Math.Max( 4, Math.Round( _Height.Value * sizeFactor ) );
                NotifyPropertyChanged( nameof( Height ) );
                NotifyPropertyChanged( $"{nameof( HeightOrDefault )}" );
                NotifyPropertyChanged( $"{nameof( HeightPercentOrDefault )}" );
            }
            if( _Width.HasValue )
            {
                _Width = (int)Math.Max( 4, Math.Round( _Width.Value * sizeFactor ) );
                NotifyPropertyChanged( nameof( Width ) );
                NotifyPropertyChanged( $"{nameof( WidthOrDefault )}" );
                NotifyPropertyChanged( $"{nameof( WidthPercentOrDefault )}" );
            }
            if( !string.IsNullOrEmpty( _Margin ) )
            {
                // Margin is scaled by marginFactor rather than sizeFactor, and an empty margin is
                // skipped.
                _Margin = UIScaleHelper.ScaleStringMeasure( _Margin, marginFactor );
                NotifyPropertyChanged( nameof( Margin ) );
            }
            // A null or zero border width fails this lifted comparison and stays as it is.
            if( _BorderWidth > 0 )
            {
                _BorderWidth = (int)Math.Max( 1, Math.Round( _BorderWidth.Value * sizeFactor ) );
                NotifyPropertyChanged( nameof( BorderWidth ) );
                NotifyPropertyChanged( $"{nameof( BorderWidthOrDefault )}" );
            }

            // --- CornerRadius decision ---
            if( radiusIsDefault || radiusIsPassThrough )
            {
                // The radius is scaled by sizeFactor, the same as the dimensions.
                _CornerRadius = UIScaleHelper.ScaleStringMeasure( _CornerRadius, sizeFactor );
                NotifyPropertyChanged( nameof( CornerRadius ) );
            }
            else if( cornerRadius != null )
            {
                // Otherwise the theme value replaces the stored radius. A null theme radius falls
                // through both branches and leaves the radius untouched.
                _CornerRadius = cornerRadius;
                NotifyPropertyChanged( nameof( CornerRadius ) );
            }
        }
        #endregion
    }
}
