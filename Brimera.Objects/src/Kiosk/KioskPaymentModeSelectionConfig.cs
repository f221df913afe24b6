/*
 * Holds the saved look of the screen where the customer chooses to pay at the kiosk or at the
 * counter: a title, a total-due label, the two payment buttons and a back button. Fields start
 * from private factories, and CreateDefault replaces all five elements. ApplyPalette and ApplyFont
 * forward a theme to each element and skip nulls. Each setter raises a change notification only
 * when a different instance is assigned.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

[DataContract]
public class KioskPaymentModeSelectionConfig : KioskConfigBase, IKioskAppearanceSection
{
    /// <summary>
    /// Fixed section tag for the payment mode selection screen.
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.PaymentModeSelection;


    /// <summary>
    /// Built with the factories' default Layout1 argument, so a parameterless construction is
    /// already fully populated.
    /// </summary>
    private UITextConfig _Title = CreateDefaultTitle();
    private UIButtonConfig _BackButton = CreateDefaultBackButton();
    private UIButtonConfig _KioskPaymentButton = CreateDefaultKioskPaymentButton();
    private UIButtonConfig _PosPaymentButton = CreateDefaultPosPaymentButton();
    private UITextConfig _TotalDueLabel = CreateDefaultTotalDueLabel();

    public KioskPaymentModeSelectionConfig() { }

    /// <summary>
    /// Each element is themed on its own, so the call order has no effect. A null element is
    /// skipped rather than causing an exception.
    /// </summary>
    public void ApplyPalette(ColorPalette colorPalette)
    {
        Title?.ApplyPalette(colorPalette);
        TotalDueLabel?.ApplyPalette(colorPalette);
        KioskPaymentButton?.ApplyPalette(colorPalette);
        PosPaymentButton?.ApplyPalette(colorPalette);
        BackButton?.ApplyPalette(colorPalette);
    }

    /// <summary>
    /// All five elements take the font, because each holds text; the buttons hold it inside their
    /// Text part.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
        Title?.ApplyFont(fontFamily);
        TotalDueLabel?.ApplyFont(fontFamily);
        KioskPaymentButton?.ApplyFont(fontFamily);
        PosPaymentButton?.ApplyFont(fontFamily);
        BackButton?.ApplyFont(fontFamily);
    }

    /// <summary>
    /// Assigns all five elements, so unlike the order-mode screen, the back button is also rebuilt,
    /// and each assignment raises its own notification.
    /// </summary>
    public static KioskPaymentModeSelectionConfig CreateDefault(
        EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new()
    {
        Title = CreateDefaultTitle(appearanceMode),
        KioskPaymentButton = CreateDefaultKioskPaymentButton(appearanceMode),
        PosPaymentButton = CreateDefaultPosPaymentButton(appearanceMode),
        TotalDueLabel = CreateDefaultTotalDueLabel(appearanceMode),
        BackButton = CreateDefaultBackButton(appearanceMode)
    };

    /// <summary>
    /// The margin is written out as four zeros, and the title spans 600 by 100 with centered text.
    /// </summary>
    private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Role = UITextRole.Background,
        ConfigName = "Titre de l'écran de sélection du mode de paiement",
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
        FontSize = 36,
        Margin = "0,0,0,0",
        Height = 100,
        Width = 600,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        TextFR = "Comment souhaitez-vous régler ?",
        TextEN = "How would you like to pay?",
        TextES = "¿Cómo le gustaría pagar?",
        TextDE = "Wie möchten Sie bezahlen?"
    };

    /// <summary>
    /// Same size, margin and alignment as the order-mode footer message, but with a filled label in
    /// all four languages.
    /// </summary>
    private static UITextConfig CreateDefaultTotalDueLabel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Montant à payer",
        Role = UITextRole.Background,
        FontSize = 28,
        Height = 200,
        Margin = "40",
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        VerticalTextAlignment = EVerticalAlignment.Center,
        TextFR = "Montant total à payer",
        TextEN = "Total amount due",
        TextES = "Importe total a pagar",
        TextDE = "Zu zahlender Gesamtbetrag"
    };

    /// <summary>
    /// The button's three editable parts come from flags combined with a bitwise OR. The image has
    /// an empty Source and a fallback file name. The text capacity is Default_NormalWithoutSize,
    /// and the transparent border is 260 wide around the 200 by 200 image.
    /// </summary>
    private static UIButtonConfig CreateDefaultKioskPaymentButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Bouton de paiement borne",
        Role = UIButtonRole.Transparent,
        Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
        Image = new()
        {
            ConfigName = "Image du bouton de paiement borne",
            ImageKey = KioskImageKey.PaymentModeSelectionKioskPaymentImage,
            Source = string.Empty,
            StretchMode = EStretchMode.Uniform,
            BackColor = string.Empty,
            Height = 200,
            Width = 200,
            FallbackSource = "kioskpayment05.png"
        },
        Text = new()
        {
            ConfigName = "Texte du bouton de paiement borne",
            FontSize = 34,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
            TextFR = "Paiement sur la borne",
            TextEN = "Payment at the kiosk",
            TextES = "Pago en el quiosco",
            TextDE = "Zahlung am Kiosk",
            Capacity = UITextCapacity.Default_NormalWithoutSize
        },
        Border = new()
        {
            ConfigName = "Forme du bouton de paiement borne",
            Width = 260,
            BorderWidth = 0,
            BackColor = "Transparent",
            BorderColor = "Transparent",
            CornerRadius = "10"
        }
    };

    /// <summary>
    /// Built the same way as the kiosk payment button apart from names, image key, fallback file
    /// and texts. Its text sets no Capacity, so it keeps whatever UITextConfig starts with.
    /// </summary>
    private static UIButtonConfig CreateDefaultPosPaymentButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Bouton de paiement au comptoir",
        Role = UIButtonRole.Transparent,
        Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
        Image = new()
        {
            ConfigName = "Image du bouton de paiement au comptoir",
            ImageKey = KioskImageKey.PaymentModeSelectionPosPaymentImage,
            Source = string.Empty,
            StretchMode = EStretchMode.Uniform,
            BackColor = string.Empty,
            Height = 200,
            Width = 200,
            FallbackSource = "pospayment05.png"
        },
        Text = new()
        {
            ConfigName = "Texte du bouton de paiement au comptoir",
            FontSize = 34,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
            TextFR = "Paiement au comptoir",
            TextEN = "Payment at the pos",
            TextES = "Pago en la caja",
            TextDE = "Zahlung an der Kasse"
        },
        Border = new()
        {
            ConfigName = "Forme du bouton paiement au comptoir",
            Width = 260,
            BorderWidth = 0,
            CornerRadius = "10",
            BackColor = "Transparent",
            BorderColor = "Transparent"
        }
    };

    /// <summary>
    /// Matches the order-mode back button except that its text sets no Capacity. Image is an empty
    /// instance rather than null.
    /// </summary>
    private static UIButtonConfig CreateDefaultBackButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        ConfigName = "Bouton Retour général",
        Role = UIButtonRole.Secondary,
        Text = new()
        {
            TextFR = "Retour",
            TextEN = "Back",
            TextDE = "Zurück",
            TextES = "Volver",
            FontSize = 24,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnSecondary,
            VerticalTextAlignment = EVerticalAlignment.Center,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            ConfigName = "Texte du bouton Retour"
        },
        Border = new()
        {
            Height = 60,
            Width = 520,
            CornerRadius = "10",
            Margin = "0,0,0,10",
            BorderWidth = 0,
            BackColor = KioskAppearanceConfig.DefaultPalette.Secondary,
            ConfigName = "Forme du bouton Retour"
        },
        Image = new()
    };

    /// <summary>
    /// Compares by reference. Assigning the same instance does nothing, and a different one raises
    /// the notification even if its contents are equal.
    /// </summary>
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
    public UIButtonConfig BackButton
    {
        get => _BackButton;
        set
        {
            if (!ReferenceEquals(_BackButton, value))
            {
                _BackButton = value;
                NotifyPropertyChanged(nameof(BackButton));
            }
        }
    }

    /// <summary>
    /// Same reference check as the other setters. Edits inside the current button do not raise
    /// KioskPaymentButton's notification.
    /// </summary>
    [DataMember]
    public UIButtonConfig KioskPaymentButton
    {
        get => _KioskPaymentButton;
        set
        {
            if (!ReferenceEquals(_KioskPaymentButton, value))
            {
                _KioskPaymentButton = value;
                NotifyPropertyChanged(nameof(KioskPaymentButton));
            }
        }
    }

    [DataMember]
    public UIButtonConfig PosPaymentButton
    {
        get => _PosPaymentButton;
        set
        {
            if (!ReferenceEquals(_PosPaymentButton, value))
            {
                _PosPaymentButton = value;
                NotifyPropertyChanged(nameof(PosPaymentButton));
            }
        }
    }

    /// <summary>
    /// Replacing the label drops any palette or font applied earlier, so ApplyPalette and ApplyFont
    /// have to run again to theme the new instance.
    /// </summary>
    [DataMember]
    public UITextConfig TotalDueLabel
    {
        get => _TotalDueLabel;
        set
        {
            if (!ReferenceEquals(_TotalDueLabel, value))
            {
                _TotalDueLabel = value;
                NotifyPropertyChanged(nameof(TotalDueLabel));
            }
        }
    }
}
