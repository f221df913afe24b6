/*
 * Holds the appearance settings of the kiosk's warning message popup: its title, message, detail
 * text, OK button, border, size and header and background colours, all serialized as a data
 * contract. CreateDefault fills a fresh instance with built-in texts in four languages and colours
 * taken from the default palette. ApplyPalette and ApplyFont later restyle the popup and push the
 * change down into each child config. OverrideWith merges another popup config into this one. Each
 * property setter raises a change notification only when the stored value really changes.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Only members marked DataMember are serialized, so the computed KioskSection is rebuilt from code
/// rather than stored.
/// </summary>
[ DataContract ]
public class KioskMessagePopupConfig( ) : KioskConfigBase, IKioskAppearanceSection
{
    public override EKioskSection KioskSection => EKioskSection.WarningPopup;

    /// <summary>
    /// A new instance already holds non-null sub-configs from the field initializers, so
    /// SetDefaultValues can write straight into them. An instance made with plain new keeps the
    /// "White" colours and no texts.
    /// </summary>
    public static KioskMessagePopupConfig CreateDefault( )
    {
        KioskMessagePopupConfig kioskMessagePopupConfig = new KioskMessagePopupConfig();

        kioskMessagePopupConfig.SetDefaultValues( );
        return kioskMessagePopupConfig;
    }

    /// <summary>
    /// Writes into the existing Title, Message, Detail and OkButton objects instead of replacing
    /// them, so the setters of those four properties raise no notification. Border keeps whatever
    /// its field initializer gave it.
    /// </summary>
    private void SetDefaultValues()
    {
        Title.Role                     = UITextRole.Primary;
        Title.FontSize                 = 28;
        Title.TextFR                   = "Information";
        Title.TextEN                   = "Information";
        Title.TextES                   = "Información";
        Title.TextDE                   = "Information";
        Title.ForeColor                = ColorPalette.DefaultPalette.OnPrimary;
        Title.BackColor                = "Transparent";
        Title.Height                   = 80;

        Message.Role                   = UITextRole.Surface;
        Message.ForeColor              = ColorPalette.DefaultPalette.OnSurface;
        Message.FontSize               = 20;
        Message.TextFR                 = "Cher client";
        Message.TextEN                 = "Dear customer";
        Message.TextES                 = "Estimado cliente";
        Message.TextDE                 = "Sehr geehrter Kunde";
        Message.BackColor              = "Transparent";

        Detail.Role                    = UITextRole.Surface;
        Detail.ForeColor               = ColorPalette.DefaultPalette.OnSurface;
        Detail.FontSize                = 16;
        Detail.TextFR                  = "La borne ne prend pas les tickets resto, veuillez passer la commande à la caisse";
        Detail.TextEN                  = "The kiosk does not accept restaurant vouchers, please place your order at the cashier";
        Detail.TextES                  = "El kiosco no acepta vales de restaurante, por favor haga su pedido en la caja";
        Detail.TextDE                  = "Der Kiosk akzeptiert keine Essensgutscheine, bitte bestellen Sie an der Kasse";
        Detail.BackColor               = "Transparent";

        OkButton.Role                  = UIButtonRole.Primary;
        OkButton.Text.FontSize         = 24;
        OkButton.Text.TextFR           = "OK";
        OkButton.Text.TextEN           = "OK";
        OkButton.Text.TextES           = "OK";
        OkButton.Text.TextDE           = "OK";

        // Height and Width already hold 400 from their fields, so these two assignments change
        // nothing and notify nothing. HeaderColor and BackColor move from "White" to the palette
        // values and do notify.
        Height                         = 400;
        Width                          = 400;
        HeaderColor                    = ColorPalette.DefaultPalette.Primary;
        BackColor                      = ColorPalette.DefaultPalette.Surface;
    }

    /// <summary>
    /// A null palette leaves everything untouched. Otherwise the popup's own header and background
    /// colours are set first, and then each child restyles itself. The null-conditional calls skip
    /// any child that was set to null.
    /// </summary>
    public void ApplyPalette( ColorPalette palette )
    {
        if( palette == null ) return;
        HeaderColor = palette.Primary;
        BackColor   = palette.Surface;
        Title?.ApplyPalette( palette );
        Message?.ApplyPalette( palette );
        Detail?.ApplyPalette( palette );
        OkButton?.ApplyPalette( palette );
    }

    /// <summary>
    /// Passes the family through unchecked, even when it is null; each child's ApplyFont decides
    /// what a null or empty family means.
    /// </summary>
    public void ApplyFont( string fontFamily )
    {
        Title?.ApplyFont( fontFamily );
        Message?.ApplyFont( fontFamily );
        Detail?.ApplyFont( fontFamily );
        OkButton?.ApplyFont( fontFamily );
    }

    /// <summary>
    /// The gate reads this instance's IsOverridable, not the source's. There are no
    /// null-conditionals here, so the argument and all five sub-configs on both sides must be
    /// non-null. Children merge through their own OverrideWith, but the four scalars are copied as
    /// they are: a source with Height 0 sets this popup's Height to 0.
    /// </summary>
    public void OverrideWith( KioskMessagePopupConfig kioskMessagePopupConfig )
    {
        if( IsOverridable == false ) return;
        Title.OverrideWith( kioskMessagePopupConfig.Title );
        Message.OverrideWith( kioskMessagePopupConfig.Message );
        Detail.OverrideWith( kioskMessagePopupConfig.Detail );
        Border.OverrideWith( kioskMessagePopupConfig.Border );
        OkButton.OverrideWith( kioskMessagePopupConfig.OkButton );
        Height          = kioskMessagePopupConfig.Height;
        Width           = kioskMessagePopupConfig.Width;
        HeaderColor     = kioskMessagePopupConfig.HeaderColor;
        BackColor       = kioskMessagePopupConfig.BackColor;
    }

    /// <summary>
    /// Every property here follows one pattern: store the value and notify only when it differs.
    /// For the sub-config types, != compares references unless those types overload it, so
    /// assigning the same object again stays silent.
    /// </summary>
    [DataMember]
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
    [DataMember]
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

    [DataMember]
    public UITextConfig Message
    {
        get => _Message;
        set
        {
            if( _Message != value )
            {
                _Message = value;
                NotifyPropertyChanged( nameof( Message ) );
            }
        }
    }

    [DataMember]
    public UITextConfig Detail
    {
        get => _Detail;
        set
        {
            if( _Detail != value )
            {
                _Detail = value;
                NotifyPropertyChanged( nameof( Detail ) );
            }
        }
    }

    [DataMember]
    public int Height
    {
        get => _Height;
        set
        {
            if( _Height != value )
            {
                _Height = value;
                NotifyPropertyChanged( nameof( Height ) );
            }
        }
    }

    [DataMember]
    public int Width
    {
        get => _Width;
        set
        {
            if( _Width != value )
            {
                _Width = value;
                NotifyPropertyChanged( nameof( Width ) );
            }
        }
    }

    [DataMember]
    public string HeaderColor
    {
        get => _HeaderColor;
        set
        {
            if( _HeaderColor != value )
            {
                _HeaderColor = value;
                NotifyPropertyChanged( nameof( HeaderColor ) );
            }
        }
    }

    [DataMember]
    public string BackColor
    {
        get => _BackColor;
        set
        {
            if( _BackColor != value )
            {
                _BackColor = value;
                NotifyPropertyChanged( nameof( BackColor ) );
            }
        }
    }

    [DataMember]
    public UIButtonConfig OkButton
    {
        get => _OkButton;
        set
        {
            if( _OkButton != value )
            {
                _OkButton = value;
                NotifyPropertyChanged( nameof( OkButton ) );
            }
        }
    }

    /// <summary>
    /// These initializers guarantee non-null sub-configs on a freshly constructed object. The 400
    /// and "White" values apply only until SetDefaultValues or OverrideWith replaces them.
    /// </summary>
    UIBorderConfig  _Border      = new UIBorderConfig( );
    UITextConfig    _Title       = new UITextConfig( );
    UITextConfig    _Message     = new UITextConfig( );
    UITextConfig    _Detail      = new UITextConfig( );
    int             _Height      = 400;
    int             _Width       = 400;
    string          _HeaderColor = "White";
    string          _BackColor   = "White";
    UIButtonConfig  _OkButton    = new UIButtonConfig( );
}
