/*
 * Holds the settings of the overlay dialog that warns of inactivity: two durations in seconds, a
 * target route string, and the styles of its border, title, message and OK button. Each public
 * setter stores a new value and raises NotifyPropertyChanged only when != finds it different, so
 * assigning an equal value sends no notification. A plain constructor leaves the four style
 * properties null, while CreateDefault fills them from private factories with French, English,
 * Spanish and German texts. ApplyPalette and ApplyFont pass a palette or font family to whichever
 * style objects are set.
 */
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Configuration du dialogue superposé d'avertissement d'inactivité
/// </summary>
[DataContract]
public class KioskInactivityDialogConfig : KioskConfigBase, IKioskAppearanceSection
{
    public override EKioskSection KioskSection => EKioskSection.InactivityDialog;

    /// <summary>
    /// Factory for a fully filled dialog: the durations and route repeat the field initializers,
    /// and each style object is newly created by its factory, so two defaults never share a style
    /// instance.
    /// </summary>
    public static KioskInactivityDialogConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new KioskInactivityDialogConfig
    {
        InactivityDurationSeconds = 60,
        WarningCountdownSeconds = 30,
        TargetRoute = "//KioskWelcomeView",

        Border = CreateDefaultBorder(appearanceMode),
        Title = CreateDefaultTitle(appearanceMode),
        Message = CreateDefaultMessage(appearanceMode),
        OkButton = CreateDefaultOkButton(appearanceMode),
    };

    /// <summary>
    /// The initializers give 60, 30 and //KioskWelcomeView even without CreateDefault; the setters
    /// accept any int or string, including zero, negatives or null, with no checks.
    /// </summary>
    private int _InactivityDurationSeconds = 60;
    [DataMember]
    public int InactivityDurationSeconds
    {
        get => _InactivityDurationSeconds;
        set
        {
            if (_InactivityDurationSeconds != value)
            {
                _InactivityDurationSeconds = value;
                NotifyPropertyChanged(nameof(InactivityDurationSeconds));
            }
        }
    }

    private int _WarningCountdownSeconds = 30;
    [DataMember]
    public int WarningCountdownSeconds
    {
        get => _WarningCountdownSeconds;
        set
        {
            if (_WarningCountdownSeconds != value)
            {
                _WarningCountdownSeconds = value;
                NotifyPropertyChanged(nameof(WarningCountdownSeconds));
            }
        }
    }

    private string _TargetRoute = "//KioskWelcomeView";
    [DataMember]
    public string TargetRoute
    {
        get => _TargetRoute;
        set
        {
            if (_TargetRoute != value)
            {
                _TargetRoute = value;
                NotifyPropertyChanged(nameof(TargetRoute));
            }
        }
    }

    /// <summary>
    /// The style fields have no initializer and stay null until set, which is why ApplyPalette and
    /// ApplyFont below use ?. on each of them.
    /// </summary>
    private UITextConfig _Title;
    [DataMember]
    public UITextConfig Title
    {
        get => _Title;
        set
        {
            // The != check skips the notification when the same instance is assigned again;
            // changes made inside an already assigned UITextConfig do not pass through this
            // setter.
            if (_Title != value)
            {
                _Title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }
    }

    private UITextConfig _Message;
    [DataMember]
    public UITextConfig Message
    {
        get => _Message;
        set
        {
            if (_Message != value)
            {
                _Message = value;
                NotifyPropertyChanged(nameof(Message));
            }
        }
    }

    private UIBorderConfig _Border;
    [DataMember]
    public UIBorderConfig Border
    {
        get => _Border;
        set
        {
            if (_Border != value)
            {
                _Border = value;
                NotifyPropertyChanged(nameof(Border));
            }
        }
    }

    private UIButtonConfig _OkButton;
    [DataMember]
    public UIButtonConfig OkButton
    {
        get => _OkButton;
        set
        {
            if (_OkButton != value)
            {
                _OkButton = value;
                NotifyPropertyChanged(nameof(OkButton));
            }
        }
    }

    /// <summary>
    /// Default border: a 600 by 650 surface with corner radius 20 and no visible edge (width 0,
    /// transparent color); its back color is read from the default palette's Surface each time this
    /// runs.
    /// </summary>
    private static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
        ConfigName = "Forme de l'overlay",
        Capacity = UIBorderCapacity.Default_All,
        Role = UIBorderRole.Surface,
        BackColor = KioskAppearanceConfig.DefaultPalette.Surface,
        Height = 650,
        Width = 600,
        CornerRadius = "20",
        BorderWidth = 0,
        BorderColor = "Transparent",
    };

    /// <summary>
    /// Title and message use OnSurface text on a transparent back, matching the border's Surface
    /// back color; the title adds bold 28-point text and a fixed height of 80.
    /// </summary>
    private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig
    {
        ConfigName = "Titre du dialogue",
        Role = UITextRole.Surface,
        FontSize = 28,
        FontAttributes = EUIFontAttributes.Bold,
        TextFR = "Êtes-vous toujours là ?",
        TextEN = "Are you still there?",
        TextES = "¿Sigues ahí?",
        TextDE = "Sind Sie noch da?",
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        BackColor = "Transparent",
        Height = 80,
        HorizontalTextAlignment = EHorizontalAlignment.Center
    };

    private static UITextConfig CreateDefaultMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UITextConfig
    {
        ConfigName = "Message du dialogue",
        Role = UITextRole.Surface,
        FontSize = 20,
        TextFR = "Nous n'avons détecté aucune activité. Votre commande sera bientôt annulée.",
        TextEN = "We haven't detected any activity. Your order will be cancelled soon.",
        TextES = "No hemos detectado ninguna actividad. Su pedido se cancelará pronto.",
        TextDE = "Wir haben keine Aktivität festgestellt. Ihre Bestellung wird bald storniert.",
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
        BackColor = "Transparent",
        HorizontalTextAlignment = EHorizontalAlignment.Center
    };

    /// <summary>
    /// The OK button sets no colors of its own, only the Primary role, its four texts and a shape
    /// 60 high with radius 10 and margin 4.
    /// </summary>
    private static UIButtonConfig CreateDefaultOkButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIButtonConfig
    {
        ConfigName = "Bouton de confirmation",
        Role = UIButtonRole.Primary,
        Capacity = UIButtonCapacity.TextOnly,
        Text = new UITextConfig
        {
            ConfigName = "Texte du bouton OK",
            TextFR = "Je suis là",
            TextEN = "I'm here",
            TextES = "Estoy aquí",
            TextDE = "Ich bin hier",
            FontSize = 24,
            FontAttributes = EUIFontAttributes.Bold,
            VerticalTextAlignment = EVerticalAlignment.Center,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            Capacity = UITextCapacity.Default_NormalWithoutSize
        },
        Border = new UIBorderConfig
        {
            ConfigName = "Forme du bouton OK",
            Height = 60,
            CornerRadius = "10",
            BorderWidth = 0,
            Margin = "4"
        }
    };

    /// <summary>
    /// Passes the palette to each style object in turn; null ones are skipped instead of throwing,
    /// so a dialog built without CreateDefault still accepts the call.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        Border?.ApplyPalette(palette);

        Title?.ApplyPalette(palette);

        Message?.ApplyPalette(palette);

        OkButton?.ApplyPalette(palette);

    }

    /// <summary>
    /// Border is left out because only the title, message and button carry text; null ones are
    /// skipped as in ApplyPalette.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
        Title?.ApplyFont(fontFamily);

        Message?.ApplyFont(fontFamily);

        OkButton?.ApplyFont(fontFamily);

    }

}
