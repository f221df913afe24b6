/*
 * Groups the image, text and border configurations of one button with its content alignment, role
 * and capacity, and passes each operation on to those parts. OverrideWith, Scale, ApplyTheme and
 * ApplyFont delegate to the sub-configurations. ApplyPalette maps the button role to palette
 * colors and writes them onto the border and the text. Each sub-configuration starts as a new
 * instance. Scale, ApplyTheme, ApplyFont and ApplyPalette skip any sub-configuration that has been
 * set to null.
 */
using Brimera.Objects.Config;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig
{
    public class UIButtonConfig : ConfigBase
    {
        #region Property

        /// <summary>
        /// Capacity defaults to All. Capacity and Role carry no DataMember attribute, unlike the
        /// parts and alignments.
        /// </summary>
        public UIButtonCapacity Capacity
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
        UIButtonCapacity _Capacity = UIButtonCapacity.All;

        public UIButtonRole Role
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
        UIButtonRole _Role;

        [DataMember]
        public UIImageConfig Image
        {
            get { return _Image; }
            set {
                if( _Image != value )
                {
                    _Image = value;
                    NotifyPropertyChanged( $"{nameof(Image)}" );
                }
            }
        }
        UIImageConfig _Image = new UIImageConfig();

        [DataMember]
        public UITextConfig Text
        {
            get { return _Text; }
            set {
                if( _Text != value)
                {
                    _Text = value;
                    NotifyPropertyChanged( $"{nameof(Text)}" );
                }
            }
        }
        UITextConfig _Text = new UITextConfig();

        [DataMember]
        public UIBorderConfig Border
        {
            get { return _Border; }
            set {
                if( _Border != value )
                {
                    _Border = value;
                    NotifyPropertyChanged( $"{nameof(Border)}" );
                }
            }
        }
        UIBorderConfig _Border = new UIBorderConfig();

        [DataMember]
        public EHorizontalAlignment? HorizontalContentAlignment
        {
            get { return _HorizontalContentAlignment; }
            set
            {
                if( _HorizontalContentAlignment != value )
                {
                    _HorizontalContentAlignment = value;
                    NotifyPropertyChanged( $"{nameof(HorizontalContentAlignment)}" );
                }
            }
        }
        /// <summary>
        /// Content starts centered on both axes. The nullable type also allows no alignment at all.
        /// </summary>
        EHorizontalAlignment? _HorizontalContentAlignment = EHorizontalAlignment.Center;

        [DataMember]
        public EVerticalAlignment? VerticalContentAlignment
        {
            get { return _VerticalContentAlignment; }
            set
            {
                if( _VerticalContentAlignment != value )
                {
                    _VerticalContentAlignment = value;
                    NotifyPropertyChanged( $"{nameof(VerticalContentAlignment)}" );
                }
            }
        }
        EVerticalAlignment? _VerticalContentAlignment = EVerticalAlignment.Center;

        #endregion

        #region Methodes

        /// <summary>
        /// Merges each part in turn and reports whether any part changed.
        /// </summary>
        public bool OverrideWith( UIButtonConfig uiButtonConfig )
        {

            bool result = false;
            // A null source returns false without touching any part.
            if (uiButtonConfig == null) 
            {
                return false;
            }

            // The non-short-circuit | operator runs all three merges. With ||, the text and image
            // merges would be skipped once the border reported a change.
            return result
                    | this.Border.OverrideWith( uiButtonConfig.Border )
                    | this.Text.OverrideWith( uiButtonConfig.Text )
                    | this.Image.OverrideWith( uiButtonConfig.Image )
                    ;
        }


        /// <summary>
        /// Forwards a change notification to the text configuration.
        /// </summary>
        public void NotifyTextChanged()
        {
            // Does nothing when Text is null.
            Text?.NotifyTextChanged();
        }

        public void Scale( double factor )
        {
            Border?.Scale( factor );
            Text?.Scale( factor );
            Image?.Scale( factor );
        }

        /// <summary>
        /// Applies a theme override to all sub-configurations.
        /// </summary>
        internal void ApplyTheme( double sizeFactor, double marginFactor, string buttonCornerRadius, string previousButtonCornerRadius )
        {
            // Only the border receives the corner radii. The text takes both factors, and the
            // image only the size factor.
            Border?.ApplyTheme( sizeFactor, marginFactor, buttonCornerRadius, previousButtonCornerRadius );
            Text?.ApplyTheme( sizeFactor, marginFactor );
            Image?.ApplyTheme( sizeFactor );
        }

        /// <summary>
        /// Applies the Border and Text colors of <paramref name="palette"/> according to the current <see cref="Role"/>.
        /// </summary>
        public void ApplyPalette( ColorPalette palette )
        {
            // A null palette or the Free role leaves every color as configured.
            if( palette == null || Role == UIButtonRole.Free )
            {
                return;
            }

            // Each role sets the border fill, the border outline and the text color. Border colors
            // go through the border's public setters, so the border's own overrides still take
            // precedence. Success, Danger, Warning, Info and PrimaryTransparent all use OnPrimary
            // for the text.
            switch( Role )
            {
                case UIButtonRole.Primary:
                    if( Border != null ) { Border.BackColor = palette.Primary; Border.BorderColor = palette.Primary; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnPrimary;
                        break;
                    }

                    break;
                case UIButtonRole.Secondary:
                    if( Border != null ) { Border.BackColor = palette.Secondary; Border.BorderColor = palette.Secondary; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnSecondary;
                        break;
                    }

                    break;
                case UIButtonRole.Success:
                    if( Border != null ) { Border.BackColor = palette.Success; Border.BorderColor = palette.Success; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnPrimary;
                        break;
                    }

                    break;
                case UIButtonRole.Background:
                    if( Border != null ) { Border.BackColor = palette.Background; Border.BorderColor = palette.Background; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnBackground;
                        break;
                    }

                    break;
                case UIButtonRole.Surface:
                    if( Border != null ) { Border.BackColor = palette.Surface; Border.BorderColor = palette.Surface; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnSurface;
                        break;
                    }

                    break;
                case UIButtonRole.Danger:
                    if( Border != null ) { Border.BackColor = palette.Danger; Border.BorderColor = palette.Danger; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnPrimary;
                        break;
                    }

                    break;
                case UIButtonRole.Warning:
                    if( Border != null ) { Border.BackColor = palette.Warning; Border.BorderColor = palette.Warning; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnPrimary;
                        break;
                    }

                    break;
                case UIButtonRole.Info:
                    if( Border != null ) { Border.BackColor = palette.Info; Border.BorderColor = palette.Info; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnPrimary;
                        break;
                    }

                    break;
                // Selectable uses the same surface fill and text color as Surface, but outlines
                // with Secondary.
                case UIButtonRole.Selectable:
                    if( Border != null ) { Border.BackColor = palette.Surface; Border.BorderColor = palette.Secondary; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnSurface;
                        break;
                    }

                    break;
                // The step indicator pairs a primary fill with the Outline color for its border
                // and OnSurface text.
                case UIButtonRole.StepIndicator:
                    if( Border != null ) { Border.BackColor = palette.Primary; Border.BorderColor = palette.Outline; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnSurface;
                        break;
                    }

                    break;
                // The transparent roles set the fill to the literal color name Transparent and
                // keep the role color only on the outline.
                case UIButtonRole.Transparent:
                    if( Border != null ) { Border.BackColor = "Transparent"; Border.BorderColor = palette.Background; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnBackground;
                        break;
                    }

                    break;
                case UIButtonRole.PrimaryTransparent:
                    if( Border != null ) { Border.BackColor = "Transparent"; Border.BorderColor = palette.Primary; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnPrimary;
                        break;
                    }

                    break;
                case UIButtonRole.SurfaceTransparent:
                    if( Border != null ) { Border.BackColor = "Transparent"; Border.BorderColor = palette.Surface; }

                    if ( Text != null )
                    {
                        Text.ForeColor = palette.OnSurface;
                        break;
                    }
                    break;
                // Any other role leaves all colors unchanged.
                default: break;
            }
        }

        #endregion

        /// <summary>
        /// Fonts apply only to the text part. Does nothing when Text is null.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            Text?.ApplyFont(fontFamily);
        }
    }
}
