/*
 * Describes an icon-style button drawn from a glyph, with a size, color and margin, plus a text
 * role and a capacity. Color and Size follow the same rule as the border config: the public getter
 * prefers OverrideColor or OverrideSize, and the setter writes only the persisted field.
 * OverrideWith merges role and color, ApplyPalette picks the color from the role, and Scale and
 * ApplyTheme resize the glyph.
 */
using Brimera.Objects.Config;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig
{
    public class UIImageButtonConfig : ConfigBase
    {
        #region Contenu

        public UIImageButtonCapacity Capacity
        {
            get { return _Capacity; }
            set {
                if( _Capacity != value )
                {
                    _Capacity = value;
                    NotifyPropertyChanged( $"{nameof(Capacity)}" );
                }
            }
        }
        UIImageButtonCapacity _Capacity = UIImageButtonCapacity.Default_All;

        [DataMember]
        public UITextRole Role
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
        UITextRole _Role;

        /// <summary>
        /// The persisted size defaults to 24. Size reads it only while OverrideSize is null.
        /// </summary>
        [DataMember( Name = "Size" )]
        private int _Size = 24;

        [DataMember( Name = "Color" )]
        private string _Color;

        [DataMember]
        public string OverrideColor
        {
            get => _OverrideColor;
            set
            {
                if( _OverrideColor != value )
                {
                    _OverrideColor = value;
                    NotifyPropertyChanged( $"{nameof( OverrideColor )}" );
                    NotifyPropertyChanged( $"{nameof( Color )}" );
                }
            }
        }
        string _OverrideColor;

        public string Color
        {
            // Only null falls through the ?? operator, so an empty OverrideColor still wins.
            get => OverrideColor ?? _Color;
            set
            {
                if( _Color != value )
                {
                    _Color = value;
                    NotifyPropertyChanged( $"{nameof( Color )}" );
                }
            }
        }

        [DataMember]
        public int? OverrideSize
        {
            get => _OverrideSize;
            set
            {
                if( _OverrideSize != value )
                {
                    _OverrideSize = value;
                    NotifyPropertyChanged( $"{nameof( OverrideSize )}" );
                    NotifyPropertyChanged( $"{nameof( Size )}" );
                }
            }
        }
        int? _OverrideSize;

        public int Size
        {
            // Returns OverrideSize when it is set, otherwise the persisted size.
            get => OverrideSize ?? _Size;
            set
            {
                if( _Size != value )
                {
                    _Size = value;
                    NotifyPropertyChanged( $"{nameof( Size )}" );
                }
            }
        }

        /// <summary>
        /// Copies the other config's role unless it is Free, and its effective color unless it is
        /// empty. Size, Margin and Glyph are not merged. Returns true when either value was copied,
        /// even if it equals the current one.
        /// </summary>
        public bool OverrideWith( UIImageButtonConfig uiImageButtonConfig )
        {
            if( uiImageButtonConfig == null ) return false;

            bool hasChanged = false;
            if( uiImageButtonConfig.Role != UITextRole.Free )
            {
                this.Role = uiImageButtonConfig.Role;
                hasChanged = true;
            }
            if( !string.IsNullOrEmpty( uiImageButtonConfig.Color ) )
            {
                this.Color = uiImageButtonConfig.Color;
                hasChanged = true;
            }

            return hasChanged;
        }

        public void Scale( double factor )
        {
            // Reads the effective Size and stores the result in the persisted field, with a floor
            // of 4. Size 24 with factor 0.5 gives 12. With factor 0.1 it gives 2.4, which rounds
            // to 2 and is lifted to 4.
            Size = (int)Math.Max( 4, Math.Round( Size * factor ) );
            Margin = UIScaleHelper.ScaleStringMeasure(Margin, factor);
        }

        internal void ApplyTheme( double sizeFactor )
        {
            // Scales only the persisted size and ignores both OverrideSize and Margin. The
            // notification is sent even when the rounded value did not change.
            _Size = (int)Math.Max( 4, Math.Round( _Size * sizeFactor ) );
            NotifyPropertyChanged( nameof( Size ) );
        }

        public void ApplyPalette( ColorPalette palette )
        {
            // A null palette or the Free role keeps the current color.
            if( palette == null || Role == UITextRole.Free )
            {
                return;
            }

            // Primary, Secondary, Background and Surface take the matching On color. Success,
            // Danger, Warning and Info take the status color itself. The color goes through the
            // Color setter, so OverrideColor still wins.
            switch( Role )
            {
                case UITextRole.Primary: Color = palette.OnPrimary; break;
                case UITextRole.Secondary: Color = palette.OnSecondary; break;
                case UITextRole.Success: Color = palette.Success; break;
                case UITextRole.Danger: Color = palette.Danger; break;
                case UITextRole.Warning: Color = palette.Warning; break;
                case UITextRole.Info: Color = palette.Info; break;
                case UITextRole.Background: Color = palette.OnBackground; break;
                case UITextRole.Surface: Color = palette.OnSurface; break;
                default: break;
            }
        }

        /// <summary>
        /// Margin has no override counterpart; it is read and written directly.
        /// </summary>
        [DataMember]
        public string Margin
        {
            get => _Margin;
            set
            {
                if( _Margin != value )
                {
                    _Margin = value;
                    NotifyPropertyChanged( nameof( Margin ) );
                }
            }
        }
        private string _Margin;

        [DataMember]
        public string Glyph
        {
            get => _Glyph;
            set
            {
                if( _Glyph != value )
                {
                    _Glyph = value;
                    NotifyPropertyChanged( nameof( Glyph ) );
                }
            }
        }
        private string _Glyph;
        #endregion
    }
}
