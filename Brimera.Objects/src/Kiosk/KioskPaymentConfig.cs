/*
 * Holds the saved look of the payment screen shown while the customer pays on the terminal: a
 * logo, a title, a total line, a terminal message and a footer message. Fields start from private
 * factories, and CreateDefault rebuilds all five elements. ApplyPalette and ApplyFont forward a
 * theme to each element and skip nulls. Setters raise a change notification only when a different
 * instance is assigned.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;
[DataContract]
public class KioskPaymentConfig : KioskConfigBase, IKioskAppearanceSection
{
    /// <summary>
    /// Fixed section tag for the payment screen.
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.Payment;

    /// <summary>
    /// Instance field initializers run at construction, after the static LogoGifLibrary array is
    /// set, so CreateDefaultLogo can safely read its first entry.
    /// </summary>
    private UIImageConfig _Logo = CreateDefaultLogo();
    private UITextConfig _Message = CreateDefaultMessage();
    private UITextConfig _Title = CreateDefaultTitle();
    private UITextConfig _TpeMessage = CreateDefaultTpeMessage();
    private UITextConfig _Total = CreateDefaultTotal();

    /// <summary>
    /// Five selectable GIF file names. The default logo uses the entry at index 0. The readonly
    /// keyword fixes only the array reference, not its entries.
    /// </summary>
    public static readonly string[] LogoGifLibrary = new[]
    {
        "payment_gif_1.gif",
        "payment_gif_2.gif",
        "payment_gif_3.gif",
        "payment_gif_4.gif",
        "payment_gif_5.gif",
    };

    public KioskPaymentConfig() { }

    /// <summary>
    /// The logo goes through its own ApplyPalette here, unlike the order-mode wallpaper, which only
    /// has its BackColor set.
    /// </summary>
    public void ApplyPalette(ColorPalette colorPalette)
    {
        Title?.ApplyPalette(colorPalette);
        Message?.ApplyPalette(colorPalette);
        Logo?.ApplyPalette(colorPalette);
        Total?.ApplyPalette(colorPalette);
        TpeMessage?.ApplyPalette(colorPalette);
    }

    /// <summary>
    /// Logo is skipped, so only the four text elements get the font family.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
        Title?.ApplyFont(fontFamily);
        Message?.ApplyFont(fontFamily);
        Total?.ApplyFont(fontFamily);
        TpeMessage?.ApplyFont(fontFamily);
    }

    /// <summary>
    /// Unlike the order-mode screen, every element is replaced here, so none keeps its
    /// field-initializer instance.
    /// </summary>
    public static KioskPaymentConfig CreateDefault(
        EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new()
    {
        Logo = CreateDefaultLogo(appearanceMode),
        Title = CreateDefaultTitle(appearanceMode),
        Message = CreateDefaultMessage(appearanceMode),
        Total = CreateDefaultTotal(appearanceMode),
        TpeMessage = CreateDefaultTpeMessage(appearanceMode),
    };

    /// <summary>
    /// Tall format, 600 high by 400 wide, scaled uniformly on a transparent background, with the
    /// first library GIF as the fallback.
    /// </summary>
    private static UIImageConfig CreateDefaultLogo(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Logo de l'écran paiement",
        ImageKey = KioskImageKey.PaymentLogo,
        BackColor = "Transparent",
        FallbackSource = LogoGifLibrary[0],
        Height = 600,
        Width = 400,
        StretchMode = EStretchMode.Uniform,
    };

    /// <summary>
    /// Uses OnSurface rather than OnBackground for its color, as do all the texts on this screen.
    /// </summary>
    private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Titre écran paiement",
        Role = UITextRole.Background,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        TextFR = "Veuillez suivre les informations sur le TPE",
        TextEN = "Please follow the instructions on the payment terminal",
        TextES = "Siga las instrucciones en el terminal de pago",
        TextDE = "Bitte folgen Sie den Anweisungen auf dem Zahlungsterminal",
        FontSize = 28,
        Width = 600,
        Height = 100,
        VerticalTextAlignment = EVerticalAlignment.Center,
        Margin = "0,10",
    };

    /// <summary>
    /// The only text here with Default_All capacity. Its labels end in " :", so the amount is
    /// expected to follow them.
    /// </summary>
    private static UITextConfig CreateDefaultTotal(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Capacity = UITextCapacity.Default_All,
        ConfigName = "Total à payer écran paiement",
        Role = UITextRole.Background,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        TextFR = "Total à payer :",
        TextEN = "Total to pay :",
        TextES = "Total a pagar :",
        TextDE = "Zu zahlender Gesamtbetrag :",
        FontSize = 36,
        Width = 600,
        Height = 80,
        VerticalTextAlignment = EVerticalAlignment.Center,
        Margin = "0,10",
    };

    /// <summary>
    /// Marked ReadOnly and given no text in any language.
    /// </summary>
    private static UITextConfig CreateDefaultTpeMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Capacity = UITextCapacity.ReadOnly,
        ConfigName = "Message TPE écran paiement",
        Role = UITextRole.Background,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        FontSize = 22,
        Width = 600,
        Height = 80,
        VerticalTextAlignment = EVerticalAlignment.Center,
    };

    /// <summary>
    /// Bold, centered footer, 500 wide, also starting with no text.
    /// </summary>
    private static UITextConfig CreateDefaultMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Message pied de page",
        Role = UITextRole.Background,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        FontSize = 18,
        FontAttributes = EUIFontAttributes.Bold,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        VerticalTextAlignment = EVerticalAlignment.Center,
        Width = 500,
        Height = 80,
        Margin = "40",
    };

    /// <summary>
    /// Compares by reference. A different instance raises Logo's notification, while changes made
    /// inside the current logo do not.
    /// </summary>
    [DataMember]
    public UIImageConfig Logo
    {
        get => _Logo;
        set
        {
            if (!ReferenceEquals(_Logo, value))
            {
                _Logo = value;
                NotifyPropertyChanged(nameof(Logo));
            }
        }
    }

    [DataMember]
    public UITextConfig Message
    {
        get => _Message;
        set
        {
            if (!ReferenceEquals(_Message, value))
            {
                _Message = value;
                NotifyPropertyChanged(nameof(Message));
            }
        }
    }

    [DataMember]
    public UITextConfig Title
    {
        get => _Title;
        set
        {
            if (!ReferenceEquals(_Title, value))
            {
                _Title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }
    }

    [DataMember]
    public UITextConfig TpeMessage
    {
        get => _TpeMessage;
        set
        {
            if (!ReferenceEquals(_TpeMessage, value))
            {
                _TpeMessage = value;
                NotifyPropertyChanged(nameof(TpeMessage));
            }
        }
    }

    [DataMember]
    public UITextConfig Total
    {
        get => _Total;
        set
        {
            if (!ReferenceEquals(_Total, value))
            {
                _Total = value;
                NotifyPropertyChanged(nameof(Total));
            }
        }
    }
}
