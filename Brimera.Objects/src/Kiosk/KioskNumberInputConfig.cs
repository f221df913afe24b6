/*
 * Holds the appearance settings of the kiosk's numeric entry window: a title, a value display, the
 * window border, confirm and cancel buttons, and the shared styles for digit keys and the delete
 * key. Each part comes from its own private factory. Field initializers use those factories, and
 * CreateDefault builds a complete new set through the property setters. ApplyPalette first lets
 * every child restyle itself, then forces the display and key colours this window needs. After
 * deserialization, the key and delete borders are reset to a fixed capacity with no stored size,
 * so a saved config cannot pin a size on the keys.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk;

[ DataContract ]
public class KioskNumberInputConfig : KioskConfigBase, IKioskAppearanceSection
{
    /// <summary>
    /// Lets key borders edit only their background colour and corner radius, not their height or
    /// width. Both key factories assign this value, and OnDeserialized restores it after loading,
    /// so one constant keeps the three places in step.
    /// </summary>
    private const UIBorderCapacity KeyBorderCapacity = UIBorderCapacity.CanEditBackColor
                                                     | UIBorderCapacity.CanEditCornerRadius;
    public override EKioskSection KioskSection => EKioskSection.NumberInput;

    /// <summary>
    /// Each property stores the new value and raises NotifyPropertyChanged only when it differs
    /// from the current one. For these reference types that is a reference comparison unless the
    /// type overloads !=.
    /// </summary>
    [ DataMember ]
    public UITextConfig Title
    {
        get => _Title;
        set
        {
            if( _Title != value )
            {
                _Title = value;
                NotifyPropertyChanged( nameof( Title ) );
            }
        }
    }

    [ DataMember ]
    public UITextConfig Display
    {
        get => _Display;
        set
        {
            if( _Display != value )
            {
                _Display = value;
                NotifyPropertyChanged( nameof( Display ) );
            }
        }
    }

    [ DataMember ]
    public UIBorderConfig Border
    {
        get => _Border;
        set
        {
            if( _Border != value )
            {
                _Border = value;
                NotifyPropertyChanged( nameof( Border ) );
            }
        }
    }

    [ DataMember ]
    public UIButtonConfig ConfirmButton
    {
        get => _ConfirmButton;
        set
        {
            if( _ConfirmButton != value )
            {
                _ConfirmButton = value;
                NotifyPropertyChanged( nameof( ConfirmButton ) );
            }
        }
    }

    [ DataMember ]
    public UIButtonConfig CancelButton
    {
        get => _CancelButton;
        set
        {
            if( _CancelButton != value )
            {
                _CancelButton = value;
                NotifyPropertyChanged( nameof( CancelButton ) );
            }
        }
    }

    [ DataMember ]
    public UIButtonConfig KeyButton
    {
        get => _KeyButton;
        set
        {
            if( _KeyButton != value )
            {
                _KeyButton = value;
                NotifyPropertyChanged( nameof( KeyButton ) );
            }
        }
    }

    [ DataMember ]
    public UIButtonConfig DeleteButton
    {
        get => _DeleteButton;
        set
        {
            if( _DeleteButton != value )
            {
                _DeleteButton = value;
                NotifyPropertyChanged( nameof( DeleteButton ) );
            }
        }
    }

    /// <summary>
    /// These make a constructed or default-initialized instance usable without CreateDefault,
    /// always with the Layout1 defaults. CreateDefault builds a second set of objects and replaces
    /// these through the setters.
    /// </summary>
    private UITextConfig _Title = CreateDefaultTitle( EKioskAppearanceMode.Layout1 );
    private UITextConfig _Display = CreateDefaultDisplay( EKioskAppearanceMode.Layout1 );
    private UIBorderConfig _Border = CreateDefaultBorder(EKioskAppearanceMode.Layout1);
    private UIButtonConfig _ConfirmButton = CreateDefaultConfirmButton( EKioskAppearanceMode.Layout1 );
    private UIButtonConfig _CancelButton = CreateDefaultCancelButton( EKioskAppearanceMode.Layout1 );
    private UIButtonConfig _KeyButton = CreateDefaultKeyButton( EKioskAppearanceMode.Layout1 );
    private UIButtonConfig _DeleteButton = CreateDefaultDeleteButton( EKioskAppearanceMode.Layout1 );

    /// <summary>
    /// The children are restyled first, and even a null palette is passed down, so each child's own
    /// null handling decides what happens there. The forced colours below come after the children,
    /// so they take precedence over anything the children's ApplyPalette set on those same members.
    /// </summary>
    public void ApplyPalette( ColorPalette palette )
    {
        Title?.ApplyPalette( palette );
        Display?.ApplyPalette( palette );
        Border?.ApplyPalette( palette );
        ConfirmButton?.ApplyPalette( palette );
        CancelButton?.ApplyPalette( palette );
        KeyButton?.ApplyPalette( palette );
        DeleteButton?.ApplyPalette( palette );

        // With no palette there is nothing to force, so only the children's handling of null
        // applies.
        if( palette == null ) return;

        // Whatever role colour the children chose, the display and both key borders end up on
        // SurfaceVariant and the delete label on Danger. Each line checks its own parent and child
        // for null, so a missing delete Text still lets its border be recoloured.
        if( Display != null ) Display.BackColor = palette.SurfaceVariant;
        if( KeyButton != null && KeyButton.Border != null ) KeyButton.Border.BackColor = palette.SurfaceVariant;
        if( DeleteButton != null && DeleteButton.Border != null ) DeleteButton.Border.BackColor = palette.SurfaceVariant;
        if( DeleteButton != null && DeleteButton.Text != null ) DeleteButton.Text.ForeColor = palette.Danger;
    }

    /// <summary>
    /// Border carries no text and gets no call. Every other part receives the same family, passed
    /// on unchecked.
    /// </summary>
    public void ApplyFont( string fontFamily )
    {
        Title?.ApplyFont( fontFamily );
        Display?.ApplyFont( fontFamily );
        ConfirmButton?.ApplyFont( fontFamily );
        CancelButton?.ApplyFont( fontFamily );
        KeyButton?.ApplyFont( fontFamily );
        DeleteButton?.ApplyFont( fontFamily );
    }

    /// <summary>
    /// The object initializer runs after construction, so the Layout1 objects built by the field
    /// initializers are created first and then replaced through the setters, which can raise
    /// notifications. The mode is passed to every factory, and each call returns a new object, so
    /// no two configs share children.
    /// </summary>
    public static KioskNumberInputConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
        return new KioskNumberInputConfig {
                                                            Title = CreateDefaultTitle( appearanceMode ), 
                                                            Display = CreateDefaultDisplay( appearanceMode ),
                                                            Border = CreateDefaultBorder( appearanceMode ),
                                                            ConfirmButton = CreateDefaultConfirmButton( appearanceMode ),
                                                            CancelButton = CreateDefaultCancelButton( appearanceMode ),
                                                            KeyButton = CreateDefaultKeyButton( appearanceMode ),
                                                            DeleteButton = CreateDefaultDeleteButton( appearanceMode )
                                                        };
    }

    /// <summary>
    /// Role Surface with bold text centred both ways in a 64-high band over a transparent
    /// background. Only the role-driven foreground is left for ApplyPalette to decide.
    /// </summary>
    private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode)
    {
        var textConfig = new UITextConfig {
                                              Role = UITextRole.Surface,
                                              ConfigName = "Titre saisie numérique",
                                              TextFR = "Entrer le numéro du bipper",
                                              TextEN = "Enter the pager number",
                                              TextES = "Ingresar el número del biper",
                                              TextDE = "Pager-Nummer eingeben",
                                              FontSize = 24,
                                              Height = 64,
                                              BackColor = "Transparent",
                                              HorizontalTextAlignment = EHorizontalAlignment.Center,
                                              VerticalTextAlignment = EVerticalAlignment.Center,
                                              FontAttributes = EUIFontAttributes.Bold
                                          };

        return textConfig;
    }

    /// <summary>
    /// Sets no localized text. Its colours are copied from KioskAppearanceConfig.DefaultPalette
    /// when the object is built, so a different palette takes effect only once ApplyPalette runs,
    /// which also forces SurfaceVariant back onto the background.
    /// </summary>
    private static UITextConfig CreateDefaultDisplay(EKioskAppearanceMode mode)
    {
        var textConfig = new UITextConfig {
                                              Role = UITextRole.Surface,
                                              ConfigName = "Affichage valeur saisie",
                                              FontSize = 36,
                                              Height = 72,
                                              BackColor = KioskAppearanceConfig.DefaultPalette.SurfaceVariant,
                                              ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
                                              HorizontalTextAlignment = EHorizontalAlignment.Center,
                                              VerticalTextAlignment = EVerticalAlignment.Center,
                                              Margin = "20,8,20,8"
                                          };

        return textConfig;
    }

    /// <summary>
    /// A 400-wide, 560-high window with corner radius "16" and no visible outline: BorderWidth is 0
    /// and the outline is transparent. Its capacity, unlike the keys', also allows height and width
    /// to be edited.
    /// </summary>
    private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode)
    {
        var borderConfig = new UIBorderConfig {
                                                    Role = UIBorderRole.Surface,
                                                   ConfigName = "Fenêtre saisie numérique",
                                                   Capacity = UIBorderCapacity.CanEditBackColor
                                                            | UIBorderCapacity.CanEditHeight
                                                            | UIBorderCapacity.CanEditWidth
                                                            | UIBorderCapacity.CanEditCornerRadius,
                                                   Height = 560,
                                                   Width = 400,
                                                   CornerRadius = "16",
                                                   BorderWidth = 0,
                                                   BorderColor = "Transparent",
                                                   BackColor = KioskAppearanceConfig.DefaultPalette.Surface
                                               };

        return borderConfig;
    }

    /// <summary>
    /// Text-only Primary button, 120 by 56 with radius "10", with a Primary fill and OnPrimary text
    /// so the label contrasts with its fill under the default palette.
    /// </summary>
    private static UIButtonConfig CreateDefaultConfirmButton(EKioskAppearanceMode mode)
    {
        var buttonConfig = new UIButtonConfig {
                                                  ConfigName = "Bouton valider",
                                                  Capacity = UIButtonCapacity.TextOnly,
                                                  Role = UIButtonRole.Primary,
                                                  Border = new UIBorderConfig {
                                                                                  Height = 56,
                                                                                  Width = 120,
                                                                                  CornerRadius = "10",
                                                                                  BackColor = KioskAppearanceConfig
                                                                                             .DefaultPalette.Primary,
                                                                                  BorderWidth = 0
                                                                              },
                                                  Text = new UITextConfig {
                                                                              TextFR = "Valider",
                                                                              TextEN = "Confirm",
                                                                              TextES = "Confirmar",
                                                                              TextDE = "Bestätigen",
                                                                              FontSize = 18,
                                                                              ForeColor = KioskAppearanceConfig
                                                                                         .DefaultPalette.OnPrimary,
                                                                              HorizontalTextAlignment = EHorizontalAlignment.Center,
                                                                              VerticalTextAlignment = EVerticalAlignment.Center
                                                                          }
                                              };

        return buttonConfig;
    }

    /// <summary>
    /// Same size and shape as the confirm button, but with a transparent fill and OnSurface text,
    /// so it shows as text on the window surface.
    /// </summary>
    private static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode)
    {
        var buttonConfig = new UIButtonConfig {
                                                  ConfigName = "Bouton annuler",
                                                  Capacity = UIButtonCapacity.TextOnly,
                                                  Role = UIButtonRole.Secondary,
                                                  Border = new UIBorderConfig {
                                                                                  Height = 56,
                                                                                  Width = 120,
                                                                                  CornerRadius = "10",
                                                                                  BackColor = "Transparent",
                                                                                  BorderWidth = 0
                                                                              },
                                                  Text = new UITextConfig {
                                                                              TextFR = "Annuler",
                                                                              TextEN = "Cancel",
                                                                              TextES = "Cancelar",
                                                                              TextDE = "Abbrechen",
                                                                              FontSize = 18,
                                                                              ForeColor = KioskAppearanceConfig
                                                                                         .DefaultPalette.OnSurface,
                                                                              HorizontalTextAlignment = EHorizontalAlignment.Center,
                                                                              VerticalTextAlignment = EVerticalAlignment.Center
                                                                          }
                                              };

        return buttonConfig;
    }

    /// <summary>
    /// Runs after a data-contract read has filled the properties. It overrides whatever was stored
    /// for the two key borders, bringing them back to what the factories produce.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized( StreamingContext context )
    {
        // The null-conditionals put null into the array when a button is missing, and the loop
        // skips those entries.
        foreach( var border in new[] {
                                         KeyButton?.Border, DeleteButton?.Border
                                     } )
        {
            if( border == null ) continue;
            border.Capacity       = KeyBorderCapacity;
            // Both the override and base sizes are cleared, so no saved height or width from an
            // older config survives the load. This matches the factories, which never give key
            // borders a size.
            border.OverrideHeight = null;
            border.OverrideWidth  = null;
            border.Height         = null;
            border.Width          = null;
        }
    }

    /// <summary>
    /// Keys expose only their border for editing, and that border has no height or width. Text has
    /// a size, colour and alignment but no strings, so the key captions are not part of this
    /// config.
    /// </summary>
    private static UIButtonConfig CreateDefaultKeyButton(EKioskAppearanceMode mode)
    {
        var buttonConfig = new UIButtonConfig {
                                                  ConfigName = "Touches numériques",
                                                  Capacity = UIButtonCapacity.CanEditBorder,
                                                  Role = UIButtonRole.Surface,
                                                  Border = new UIBorderConfig {
                                                                                  Capacity = KeyBorderCapacity,
                                                                                  CornerRadius = "10",
                                                                                  BackColor = KioskAppearanceConfig
                                                                                             .DefaultPalette.SurfaceVariant,
                                                                                  BorderWidth = 0,
                                                                                  BorderColor = "Transparent"
                                                                              },
                                                  Text = new UITextConfig {
                                                                              FontSize = 28,
                                                                              ForeColor = KioskAppearanceConfig
                                                                                         .DefaultPalette.OnSurface,
                                                                              HorizontalTextAlignment = EHorizontalAlignment.Center,
                                                                              VerticalTextAlignment = EVerticalAlignment.Center
                                                                          }
                                              };

        return buttonConfig;
    }

    /// <summary>
    /// The factory sets no border background and no text colour. Those come from the base types'
    /// defaults until ApplyPalette supplies SurfaceVariant for the border and Danger for the label.
    /// Its text is 24 while digit keys use 28.
    /// </summary>
    private static UIButtonConfig CreateDefaultDeleteButton(EKioskAppearanceMode mode)
    {
        var buttonConfig = new UIButtonConfig {
                                                  ConfigName = "Touche effacement",
                                                  Capacity = UIButtonCapacity.CanEditBorder,
                                                  Role = UIButtonRole.Danger,
                                                  Border = new UIBorderConfig {
                                                                                  Capacity = KeyBorderCapacity,
                                                                                  CornerRadius = "10",
                                                                                  BorderWidth = 0,
                                                                                  BorderColor = "Transparent"
                                                                              },
                                                  Text = new UITextConfig {
                                                                              FontSize = 24,
                                                                              HorizontalTextAlignment = EHorizontalAlignment.Center,
                                                                              VerticalTextAlignment = EVerticalAlignment.Center
                                                                          }
                                              };

        return buttonConfig;
    }
}
