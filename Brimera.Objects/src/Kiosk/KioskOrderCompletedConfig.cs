/*
 * Holds the editable look of the kiosk screen shown after an order is finished: text blocks for
 * the paid and pay-at-counter outcomes, a printing-failed notice, the order number and marker, two
 * buttons, a logo, a gif and a countdown length. Each element comes from a private static factory
 * that both the field initializers and CreateDefault call, so a plain new instance and a
 * CreateDefault result start with the same texts, sizes and colors. ApplyPalette and ApplyFont
 * push a shared palette or font family down into the elements. Each element property raises a
 * change notification only when its value changes, and all of them are data members, so the whole
 * set is serialized together.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;


/// <summary>
/// Section configuration for the order-completed screen; KioskSection ties it to
/// EKioskSection.OrderCompleted, and ApplyPalette and ApplyFont below meet the
/// IKioskAppearanceSection contract.
/// </summary>
[DataContract]
public class KioskOrderCompletedConfig : KioskConfigBase, IKioskAppearanceSection
{
    /// <summary>
    /// Computed per type rather than stored, so it is not a data member and no serialized data can
    /// change it.
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.OrderCompleted;

    /// <summary>
    /// Forwards the palette to all fifteen visual members, including the two images. Each call goes
    /// through ?. so a member that is null, for example one a caller set to null, is skipped
    /// instead of throwing. A new element property has to be added here, and also to ApplyFont if
    /// it holds text, or it will not take part in theme changes.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        SuccessTitle?.ApplyPalette(palette);
        SuccessSubTitle?.ApplyPalette(palette);
        SuccessStatus?.ApplyPalette(palette);
        SuccessInstruction?.ApplyPalette(palette);
        PrintingFailedInstruction?.ApplyPalette(palette);
        PayAtPosStatus?.ApplyPalette(palette);
        PayAtPosInstruction?.ApplyPalette(palette);
        OrderNumberLabel?.ApplyPalette(palette);
        OrderNumber?.ApplyPalette(palette);
        OrderMarker?.ApplyPalette(palette);
        PrintReceiptButton?.ApplyPalette(palette);
        CloseButton?.ApplyPalette(palette);
        CountdownMessage?.ApplyPalette(palette);
        SuccessLogo?.ApplyPalette(palette);
        SuccessGif?.ApplyPalette(palette);
    }

    /// <summary>
    /// Forwards the font family to the thirteen text and button members; SuccessLogo and SuccessGif
    /// are left out because they are image configs with no text. Null members are skipped through
    /// ?. as in ApplyPalette, and because each member is changed on its own, the call order carries
    /// no meaning.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
        SuccessTitle?.ApplyFont(fontFamily);
        SuccessSubTitle?.ApplyFont(fontFamily);
        SuccessStatus?.ApplyFont(fontFamily);
        SuccessInstruction?.ApplyFont(fontFamily);
        PrintingFailedInstruction?.ApplyFont(fontFamily);
        PayAtPosStatus?.ApplyFont(fontFamily);
        PayAtPosInstruction?.ApplyFont(fontFamily);
        OrderNumber?.ApplyFont(fontFamily);
        OrderNumberLabel?.ApplyFont(fontFamily);
        OrderMarker?.ApplyFont(fontFamily);
        PrintReceiptButton?.ApplyFont(fontFamily);
        CloseButton?.ApplyFont(fontFamily);
        CountdownMessage?.ApplyFont(fontFamily);
    }

    /// <summary>
    /// Builds a full set in one object initializer. The field initializers have already built one
    /// set of defaults by the time it runs, so each assignment replaces that first element through
    /// its property setter, and every one the setter's != comparison sees as different raises a
    /// change notification on the new object. The logo, gif and order marker factories are called
    /// without the mode. CountdownSeconds repeats the field default of 30.
    /// </summary>
    public static KioskOrderCompletedConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
        return new KioskOrderCompletedConfig
        {
            SuccessTitle = CreateDefaultSuccessTitle(appearanceMode),
            SuccessSubTitle = CreateDefaultSuccessSubTitle(appearanceMode),
            SuccessStatus = CreateDefaultSuccessStatus(appearanceMode),
            SuccessInstruction = CreateDefaultSuccessInstruction(appearanceMode),
            PrintingFailedInstruction = CreateDefaultPrintingFailedInstruction(appearanceMode),
            SuccessLogo = CreateDefaultSuccessLogo(),
            SuccessGif = CreateDefaultSuccessGif(),
            PayAtPosStatus = CreateDefaultPayAtPosStatus(appearanceMode),
            PayAtPosInstruction = CreateDefaultPayAtPosInstruction(appearanceMode),
            OrderNumberLabel = CreateDefaultOrderNumberLabel(appearanceMode),
            OrderNumber = CreateDefaultOrderNumber(appearanceMode),
            OrderMarker = CreateDefaultOrderMarker(),
            PrintReceiptButton = CreateDefaultPrintReceiptButton(appearanceMode),
            CloseButton = CreateDefaultCloseButton(appearanceMode),
            CountdownMessage = CreateDefaultCountdownMessage(appearanceMode),
            CountdownSeconds = 30
        };
    }

    /// <summary>
    /// Headline: bold 36-point text in a 600 by 60 box, centered both ways, with separate French,
    /// English, Spanish and German strings. Its ForeColor is read from
    /// KioskAppearanceConfig.DefaultPalette.OnSurface when the factory runs, so every new object
    /// starts on the default palette's on-surface color whatever palette a kiosk later applies.
    /// </summary>
    private static UITextConfig CreateDefaultSuccessTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Titre succès",
            TextFR = "Merci !",
            TextEN = "Thank you!",
            TextES = "¡Gracias!",
            TextDE = "Danke!",
            FontSize = 36,
            Height = 60,
            Width = 600,
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Subtitle under the headline: same 600 width, centering and four languages as the title, but
    /// regular weight at 24 points in a 48-high box.
    /// </summary>
    private static UITextConfig CreateDefaultSuccessSubTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Sous-titre succès",
            TextFR = "Votre commande est validée",
            TextEN = "Your order is confirmed",
            TextES = "Su pedido está confirmado",
            TextDE = "Ihre Bestellung ist bestätigt",
            FontSize = 24,
            Height = 48,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Square 640 by 640 image slot looked up by KioskImageKey.OrderCompletedLogo, on a transparent
    /// background and with Uniform stretch.
    /// </summary>
    private static UIImageConfig CreateDefaultSuccessLogo(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIImageConfig
        {
            ConfigName = "Logo de succès",
            ImageKey = KioskImageKey.OrderCompletedLogo,
            BackColor = "Transparent",
            FallbackSource = "",
            Height = 640,
            Width = 640,
            StretchMode = EStretchMode.Uniform
        };
    }

    /// <summary>
    /// Names of the three bundled success animations. CreateDefaultSuccessGif reads index 0 as its
    /// fallback, so if the array were empty that factory, and with it every construction of this
    /// class through the field initializer, would throw IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] SuccessGifLibrary = { "order_completed_gif_1.gif", "order_completed_gif_2.gif", "order_completed_gif_3.gif" };

    /// <summary>
    /// Gif slot keyed by KioskImageKey.OrderCompletedGif, 420 by 420. Its FallbackSource is the
    /// first entry of SuccessGifLibrary, "order_completed_gif_1.gif".
    /// </summary>
    private static UIImageConfig CreateDefaultSuccessGif(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIImageConfig
        {
            ConfigName = "Gif de succès",
            ImageKey = KioskImageKey.OrderCompletedGif,
            BackColor = "Transparent",
            FallbackSource = SuccessGifLibrary[0],
            Height = 420,
            Width = 420,
            StretchMode = EStretchMode.Uniform
        };
    }

    /// <summary>
    /// Payment status line. It sets the single Text property instead of the four language strings,
    /// is marked ReadOnly and sets no BackColor, so its background stays at UITextConfig's own
    /// default. At 48 points in an 80-high box it is the second largest default text, after the
    /// 72-point order number.
    /// </summary>
    private static UITextConfig CreateDefaultSuccessStatus(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Capacity = UITextCapacity.ReadOnly,
            Role = UITextRole.Surface,
            ConfigName = "Status du paiement succès",
            Text = "Paiement réussi",
            FontSize = 48,
            Height = 80,
            Width = 600,
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Line shown after a successful payment, ReadOnly like the status, 24 points in a 36-high box,
    /// with all four language strings.
    /// </summary>
    private static UITextConfig CreateDefaultSuccessInstruction(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            Capacity = UITextCapacity.ReadOnly,
            ConfigName = "Instruction après paiement réussi",
            TextFR = "Votre commande sera bientôt prête",
            TextEN = "Your order will be ready soon",
            TextES = "Su pedido estará listo pronto",
            TextDE = "Ihre Bestellung wird bald fertig sein",
            FontSize = 24,
            Height = 36,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Caption for the order number, regular 24-point text in the four languages, the same box size
    /// as SuccessInstruction.
    /// </summary>
    private static UITextConfig CreateDefaultOrderNumberLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Libellé du numéro de commande",
            TextFR = "Numéro de commande",
            TextEN = "Order Number",
            TextES = "Número de pedido",
            TextDE = "Bestellnummer",
            FontSize = 24,
            Height = 36,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Marker text with no string, Height, Width or ForeColor set, so those keep UITextConfig's own
    /// defaults; only size, bold weight, centering and a transparent background are fixed here. The
    /// Capacity values are combined with | into one set of edit permissions. It takes no mode
    /// argument, and compared with CreateDefaultOrderNumber its set lacks CanEditCornerRadius.
    /// </summary>
    private static UITextConfig CreateDefaultOrderMarker()
    {
        return new UITextConfig

        {
            Capacity = UITextCapacity.CanEditFontSize
            | UITextCapacity.CanEditBold
            | UITextCapacity.CanEditUnderline
            | UITextCapacity.CanEditForeColor
            | UITextCapacity.CanEditBackColor
            | UITextCapacity.CanEditItalic
            | UITextCapacity.CanEditHeight
            | UITextCapacity.CanEditWidth
            | UITextCapacity.CanEditHorizontalTextAlignment
            | UITextCapacity.CanEditVerticalTextAlignment
            | UITextCapacity.CanEditMargin
            | UITextCapacity.CanEditFontFamily,
            Role = UITextRole.Surface,
            ConfigName = "Bipper et nom du client",
            FontSize = 28,
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent"
        };
    }

    /// <summary>
    /// Order number display: bold 72 points in a 300 by 120 box, the largest text on this screen.
    /// Its Text is the fixed string "#999" with no per-language variants, no BackColor is set, and
    /// its Capacity is the OrderMarker set plus CanEditCornerRadius.
    /// </summary>
    private static UITextConfig CreateDefaultOrderNumber(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Capacity = UITextCapacity.CanEditFontSize
            | UITextCapacity.CanEditBold
            | UITextCapacity.CanEditUnderline
            | UITextCapacity.CanEditForeColor
            | UITextCapacity.CanEditBackColor
            | UITextCapacity.CanEditItalic
            | UITextCapacity.CanEditHeight
            | UITextCapacity.CanEditWidth
            | UITextCapacity.CanEditHorizontalTextAlignment
            | UITextCapacity.CanEditVerticalTextAlignment
            | UITextCapacity.CanEditMargin
            | UITextCapacity.CanEditFontFamily
            | UITextCapacity.CanEditCornerRadius,
            Role = UITextRole.Surface,
            ConfigName = "Numéro de commande",
            Text = "#999",
            FontSize = 72,
            Height = 120,
            Width = 300,
            FontAttributes = EUIFontAttributes.Bold,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Notice for when the receipt cannot be printed: regular 28 points, the usual 600 width but an
    /// 80-high box, with the four language strings.
    /// </summary>
    private static UITextConfig CreateDefaultPrintingFailedInstruction(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Instruction impression échouée",
            TextFR = "Rapprochez-vous du comptoir pour récupérer votre ticket",
            TextEN = "Please approach the counter to collect your ticket",
            TextES = "Acérquese al mostrador para recoger su ticket",
            TextDE = "Bitte gehen Sie zum Schalter, um Ihr Ticket abzuholen",
            FontSize = 28,
            Height = 80,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Status line for orders paid at the counter: 42 points in a 60-high box, regular weight,
    /// unlike the bold 48-point SuccessStatus used for paid orders.
    /// </summary>
    private static UITextConfig CreateDefaultPayAtPosStatus(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Statut paiement au comptoir",
            TextFR = "Commande envoyée",
            TextEN = "Order Sent",
            TextES = "Pedido enviado",
            TextDE = "Bestellung versendet",
            FontSize = 42,
            Height = 60,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Instruction paired with PayAtPosStatus, 20 points in a 60-high box, the smallest font size
    /// here along with the countdown message.
    /// </summary>
    private static UITextConfig CreateDefaultPayAtPosInstruction(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Instruction paiement au comptoir",
            TextFR = "Rapprochez-vous du comptoir pour payer",
            TextEN = "Please approach the counter to pay",
            TextES = "Acérquese al mostrador para pagar",
            TextDE = "Bitte näher an die Theke heran zum Bezahlen",
            FontSize = 20,
            Height = 60,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Each language string carries a {0} composite-format slot. If it is formatted with
    /// string.Format and a value of 30, the English text becomes "Automatic redirect in 30s"; an
    /// edited text without {0} would drop the number, and one with {1} would make string.Format
    /// throw FormatException.
    /// </summary>
    private static UITextConfig CreateDefaultCountdownMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UITextConfig
        {
            Role = UITextRole.Surface,
            ConfigName = "Message de redirection automatique",
            TextFR = "Redirection automatique dans {0}s",
            TextEN = "Automatic redirect in {0}s",
            TextES = "Redirección automática en {0}s",
            TextDE = "Automatische Umleitung in {0}s",
            FontSize = 20,
            Height = 36,
            Width = 600,
            FontAttributes = EUIFontAttributes.None,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            VerticalTextAlignment = EVerticalAlignment.Center,
            BackColor = "Transparent",
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface
        };
    }

    /// <summary>
    /// Button built from a nested label (Text) and box (Border). The label uses the default
    /// palette's OnSecondary color and the box its Secondary color, so the pair comes from the same
    /// palette. The label capacity is ReadOnlyWithoutSize. The box is 400 by 80 with CornerRadius
    /// given as the string "12" and BorderWidth 0, and BorderColor equals the background.
    /// </summary>
    private static UIButtonConfig CreateDefaultPrintReceiptButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIButtonConfig
        {
            Role = UIButtonRole.Secondary,
            ConfigName = "Bouton imprimer reçu",
            Text = new UITextConfig
            {
                TextFR = "Imprimer le reçu",
                TextEN = "Print receipt",
                TextES = "Imprimir recibo",
                TextDE = "Quittung drucken",
                FontSize = 24,
                FontAttributes = EUIFontAttributes.Bold,
                ForeColor = KioskAppearanceConfig.DefaultPalette.OnSecondary,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                BackColor = "Transparent",
                Capacity = UITextCapacity.ReadOnlyWithoutSize
            },
            Border = new UIBorderConfig
            {
                Height = 80,
                Width = 400,
                CornerRadius = "12",
                BorderWidth = 0,
                BackColor = KioskAppearanceConfig.DefaultPalette.Secondary,
                BorderColor = KioskAppearanceConfig.DefaultPalette.Secondary
            }
        };
    }

    /// <summary>
    /// Same 400 by 80 box and "12" corner radius as the print button, filled and bordered with the
    /// default palette's Primary color, with Margin set to the string "0,0,0,40". The label sets no
    /// ForeColor, BackColor or Capacity, so those stay at UITextConfig defaults, and its 36-point
    /// size is larger than the print button's 24.
    /// </summary>
    private static UIButtonConfig CreateDefaultCloseButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
    {
        return new UIButtonConfig
        {
            Role = UIButtonRole.Secondary,
            ConfigName = "Bouton terminer",
            Text = new UITextConfig
            {
                TextFR = "Terminer",
                TextEN = "Finish",
                TextES = "Terminar",
                TextDE = "Beenden",
                FontSize = 36,
                FontAttributes = EUIFontAttributes.Bold,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center
            },
            Border = new UIBorderConfig
            {
                Height = 80,
                Width = 400,
                CornerRadius = "12",
                BorderWidth = 0,
                Margin = "0,0,0,40",
                BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
                BorderColor = KioskAppearanceConfig.DefaultPalette.Primary
            }
        };
    }

    /// <summary>
    /// Backing fields drop the Success prefix of their properties, so _Title backs SuccessTitle.
    /// Field initializers run on every construction, so each instance gets its own element objects
    /// instead of sharing them.
    /// </summary>
    private UITextConfig _Title = CreateDefaultSuccessTitle();
    [DataMember]
    public UITextConfig SuccessTitle
    {
        get => _Title;
        // Notifies only when != reports a change, so assigning the current object again raises
        // nothing; changes made inside the element object never pass through this setter at all.
        // Null is accepted and stored, which ApplyPalette and ApplyFont tolerate through ?.
        set { if (_Title != value) { _Title = value; NotifyPropertyChanged(nameof(SuccessTitle)); } }
    }

    /// <summary>
    /// _SubTitle backs SuccessSubTitle, following the same setter rule as SuccessTitle.
    /// </summary>
    private UITextConfig _SubTitle = CreateDefaultSuccessSubTitle();
    [DataMember]
    public UITextConfig SuccessSubTitle
    {
        get => _SubTitle;
        set { if (_SubTitle != value) { _SubTitle = value; NotifyPropertyChanged(nameof(SuccessSubTitle)); } }
    }


    /// <summary>
    /// Image members are data members like the text ones; ApplyPalette reaches them but ApplyFont
    /// does not.
    /// </summary>
    private UIImageConfig _SuccessLogo = CreateDefaultSuccessLogo();
    [DataMember]
    public UIImageConfig SuccessLogo
    {
        get => _SuccessLogo;
        set { if (_SuccessLogo != value) { _SuccessLogo = value; NotifyPropertyChanged(nameof(SuccessLogo)); } }
    }


    private UIImageConfig _SuccessGif = CreateDefaultSuccessGif();
    [DataMember]
    public UIImageConfig SuccessGif
    {
        get => _SuccessGif;
        set { if (_SuccessGif != value) { _SuccessGif = value; NotifyPropertyChanged(nameof(SuccessGif)); } }
    }

    private UITextConfig _SuccessStatus = CreateDefaultSuccessStatus();
    [DataMember]
    public UITextConfig SuccessStatus
    {
        get => _SuccessStatus;
        set { if (_SuccessStatus != value) { _SuccessStatus = value; NotifyPropertyChanged(nameof(SuccessStatus)); } }
    }

    private UITextConfig _SuccessInstruction = CreateDefaultSuccessInstruction();
    [DataMember]
    public UITextConfig SuccessInstruction
    {
        get => _SuccessInstruction;
        set { if (_SuccessInstruction != value) { _SuccessInstruction = value; NotifyPropertyChanged(nameof(SuccessInstruction)); } }
    }

    private UITextConfig _OrderNumberLabel = CreateDefaultOrderNumberLabel();
    [DataMember]
    public UITextConfig OrderNumberLabel
    {
        get => _OrderNumberLabel;
        set { if (_OrderNumberLabel != value) { _OrderNumberLabel = value; NotifyPropertyChanged(nameof(OrderNumberLabel)); } }
    }

    /// <summary>
    /// Holds the edited order number style; its default "#999" text comes from
    /// CreateDefaultOrderNumber.
    /// </summary>
    private UITextConfig _OrderNumber = CreateDefaultOrderNumber();
    [DataMember]
    public UITextConfig OrderNumber
    {
        get => _OrderNumber;
        set { if (_OrderNumber != value) { _OrderNumber = value; NotifyPropertyChanged(nameof(OrderNumber)); } }
    }

    /// <summary>
    /// Built by CreateDefaultOrderMarker, which takes no mode, both here and in CreateDefault.
    /// </summary>
    private UITextConfig _OrderMarker = CreateDefaultOrderMarker();
    [DataMember]
    public UITextConfig OrderMarker
    {
        get => _OrderMarker;
        set { if (_OrderMarker != value) { _OrderMarker = value; NotifyPropertyChanged(nameof(OrderMarker)); } }
    }

    private UITextConfig _PrintingFailedInstruction = CreateDefaultPrintingFailedInstruction();
    [DataMember]
    public UITextConfig PrintingFailedInstruction
    {
        get => _PrintingFailedInstruction;
        set { if (_PrintingFailedInstruction != value) { _PrintingFailedInstruction = value; NotifyPropertyChanged(nameof(PrintingFailedInstruction)); } }
    }

    /// <summary>
    /// Button members hold UIButtonConfig, which nests a text config and a border config, and both
    /// ApplyPalette and ApplyFont reach them as whole buttons.
    /// </summary>
    private UIButtonConfig _PrintReceiptButton = CreateDefaultPrintReceiptButton();
    [DataMember]
    public UIButtonConfig PrintReceiptButton
    {
        get => _PrintReceiptButton;
        set { if (_PrintReceiptButton != value) { _PrintReceiptButton = value; NotifyPropertyChanged(nameof(PrintReceiptButton)); } }
    }

    private UIButtonConfig _CloseButton = CreateDefaultCloseButton();
    [DataMember]
    public UIButtonConfig CloseButton
    {
        get => _CloseButton;
        set { if (_CloseButton != value) { _CloseButton = value; NotifyPropertyChanged(nameof(CloseButton)); } }
    }

    private UITextConfig _PayAtPosStatus = CreateDefaultPayAtPosStatus();
    [DataMember]
    public UITextConfig PayAtPosStatus
    {
        get => _PayAtPosStatus;
        set { if (_PayAtPosStatus != value) { _PayAtPosStatus = value; NotifyPropertyChanged(nameof(PayAtPosStatus)); } }
    }

    private UITextConfig _PayAtPosInstruction = CreateDefaultPayAtPosInstruction();
    [DataMember]
    public UITextConfig PayAtPosInstruction
    {
        get => _PayAtPosInstruction;
        set { if (_PayAtPosInstruction != value) { _PayAtPosInstruction = value; NotifyPropertyChanged(nameof(PayAtPosInstruction)); } }
    }

    private UITextConfig _CountdownMessage = CreateDefaultCountdownMessage();
    [DataMember]
    public UITextConfig CountdownMessage
    {
        get => _CountdownMessage;
        set { if (_CountdownMessage != value) { _CountdownMessage = value; NotifyPropertyChanged(nameof(CountdownMessage)); } }
    }

    /// <summary>
    /// Same default of 30 as CreateDefault. The setter has no range check, so zero or a negative
    /// count is stored and notified as given.
    /// </summary>
    private int _CountdownSeconds = 30;
    [DataMember]
    public int CountdownSeconds
    {
        get => _CountdownSeconds;
        set { if (_CountdownSeconds != value) { _CountdownSeconds = value; NotifyPropertyChanged(nameof(CountdownSeconds)); } }
    }
}
