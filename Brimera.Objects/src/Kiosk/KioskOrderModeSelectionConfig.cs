/*
 * Holds the saved look of the screen where a customer chooses between eating in and taking away: a
 * title, a footer message, the two choice buttons, a back button, a wallpaper and a popup flag.
 * Every field starts from a private factory or an inline default, so a bare instance is already
 * complete. CreateDefault swaps in fresh instances for four of these elements. ApplyPalette and
 * ApplyFont push a theme down to each element and skip any that is null. Each property setter
 * raises a change notification only when the stored value really changes.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

[DataContract]
public class KioskOrderModeSelectionConfig : KioskConfigBase, IKioskAppearanceSection
{
    /// <summary>
    /// Fixed section tag for this screen; each of the section configs here returns its own constant
    /// value.
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.OrderModeSelection;

    /// <summary>
    /// Off by default; its setter compares by value, so setting the same bool twice raises no
    /// notification.
    /// </summary>
    private bool _IsPopupInformationActive = false;
    /// <summary>
    /// These initializers call the factories with their default Layout1 argument, so an instance
    /// made with the parameterless constructor already has full default elements.
    /// </summary>
    private UITextConfig _Title = CreateDefaultTitle();
    private UIButtonConfig _BackButton = CreateDefaultBackButton();
    private UITextConfig _Message = CreateDefaultMessage();
    /// <summary>
    /// Unlike the other elements, the wallpaper is built inline, and CreateDefault never replaces
    /// it. It sets no BackColor; ApplyPalette later sets it from palette.Surface.
    /// </summary>
    private UIImageConfig _WallPaper = new()
    {
        ImageKey = KioskImageKey.OrderModeSelectionWallPaper,
        ConfigName = "Arrière plan de la sélection du mode de consommation",
        StretchMode = EStretchMode.Fill,
        Capacity = UIImageCapacity.Default_Min
    };
    private UIButtonConfig _TakeAwayButton = CreateDefaultTakeAwayButton();
    private UIButtonConfig _EatInButton = CreateDefaultEatInButton();

    /// <summary>
    /// Does nothing itself; all starting state comes from the field initializers above.
    /// </summary>
    public KioskOrderModeSelectionConfig() { }

    /// <summary>
    /// Order does not matter, since each element is themed on its own. The null-conditional calls
    /// skip an element that has been set to null instead of throwing. The wallpaper gets no
    /// ApplyPalette call: only its BackColor is set to the palette's Surface color, and its other
    /// settings stay as they are.
    /// </summary>
    public void ApplyPalette(ColorPalette palette)
    {
        Title?.ApplyPalette(palette);
        EatInButton?.ApplyPalette(palette);
        TakeAwayButton?.ApplyPalette(palette);
        Message?.ApplyPalette(palette);
        BackButton?.ApplyPalette(palette);
        if (WallPaper != null)
            WallPaper.BackColor = palette.Surface;
    }

    /// <summary>
    /// Only the five text-bearing elements receive the font family; WallPaper and the popup flag
    /// are not touched.
    /// </summary>
    public void ApplyFont(string fontFamily)
    {
        Title?.ApplyFont(fontFamily);
        EatInButton?.ApplyFont(fontFamily);
        TakeAwayButton?.ApplyFont(fontFamily);
        Message?.ApplyFont(fontFamily);
        BackButton?.ApplyFont(fontFamily);
    }

    /// <summary>
    /// The object initializer runs after the field initializers, so Title, Message and both choice
    /// buttons are built twice, and the second set replaces the first through the setters, each
    /// raising a notification. BackButton, WallPaper and IsPopupInformationActive are not assigned,
    /// so they keep their initializer values.
    /// </summary>
    public static KioskOrderModeSelectionConfig CreateDefault(
            EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new()
    {
        Title = CreateDefaultTitle(appearanceMode),
        Message = CreateDefaultMessage(appearanceMode),
        EatInButton = CreateDefaultEatInButton(appearanceMode),
        TakeAwayButton = CreateDefaultTakeAwayButton(appearanceMode)
    };

    /// <summary>
    /// Default colors come from the shared default palette, so a fresh config matches it before any
    /// ApplyPalette call. Text is given in French, English, Spanish and German.
    /// </summary>
    private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Role = UITextRole.Background,
        ConfigName = "Texte entête",
        TextFR = "Bienvenue! Comment souhaitez-vous passer votre commande ?",
        TextEN = "Welcome! How would you like to place your order?",
        TextES = "¡Bienvenido! ¿Cómo le gustaría hacer su pedido?",
        TextDE = "Willkommen! Wie möchten Sie Ihre Bestellung aufgeben?",
        FontSize = 36,
        Height = 100,
        Width = 600,
        VerticalTextAlignment = EVerticalAlignment.Center,
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground
    };

    /// <summary>
    /// No text is set in any language, so the footer starts empty until one is configured.
    /// </summary>
    private static UITextConfig CreateDefaultMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Role = UITextRole.Background,
        ConfigName = "Texte bas de page",
        FontSize = 28,
        Height = 200,
        Margin = "40",
        HorizontalTextAlignment = EHorizontalAlignment.Center,
        VerticalTextAlignment = EVerticalAlignment.Center,
        ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground
    };

    /// <summary>
    /// The three capacity flags are combined with a bitwise OR, so text, border and image can each
    /// be edited. Source is left empty and a FallbackSource file name is given. The border is 260
    /// wide around a 200 by 200 image, and transparent with zero border width.
    /// </summary>
    private static UIButtonConfig CreateDefaultEatInButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Role = UIButtonRole.Transparent,
        ConfigName = "Bouton manger sur place",
        Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
        Image = new()
        {
            ImageKey = KioskImageKey.OrderModeSelectionEatInImage,
            ConfigName = "Image du bouton manger sur place",
            Source = string.Empty,
            FallbackSource = "surplace05.png",
            StretchMode = EStretchMode.Uniform,
            BackColor = string.Empty,
            Height = 200,
            Width = 200
        },
        Text = new()
        {
            ConfigName = "Texte du bouton manger sur place",
            TextFR = "SUR PLACE",
            TextEN = "Eat In",
            TextES = "En el lugar",
            TextDE = "Vor Ort",
            FontSize = 34,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground
        },
        Border = new()
        {
            ConfigName = "Forme du bouton manger sur place",
            Width = 260,
            BorderWidth = 0,
            CornerRadius = "10",
            BackColor = "Transparent",
            BorderColor = "Transparent"
        }
    };

    /// <summary>
    /// Mirrors the eat-in button exactly. Only the names, the image key, the fallback file and the
    /// four texts differ.
    /// </summary>
    private static UIButtonConfig CreateDefaultTakeAwayButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new()
    {
        Role = UIButtonRole.Transparent,
        ConfigName = "Bouton prendre à emporter",
        Capacity = UIButtonCapacity.CanEditText | UIButtonCapacity.CanEditBorder | UIButtonCapacity.CanEditImage,
        Image = new()
        {
            ImageKey = KioskImageKey.OrderModeSelectionTakeAwayImage,
            ConfigName = "Image du bouton à emporter",
            Source = string.Empty,
            FallbackSource = "emp05.png",
            StretchMode = EStretchMode.Uniform,
            BackColor = string.Empty,
            Height = 200,
            Width = 200
        },
        Text = new()
        {
            ConfigName = "Texte du bouton à emporter",
            TextFR = "A EMPORTER",
            TextEN = "Take away",
            TextES = "Para llevar",
            TextDE = "Zum Mitnehmen",
            FontSize = 34,
            HorizontalTextAlignment = EHorizontalAlignment.Center,
            ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground
        },
        Border = new()
        {
            ConfigName = "Forme du bouton à emporter",
            Width = 260,
            BorderWidth = 0,
            CornerRadius = "10",
            BackColor = "Transparent",
            BorderColor = "Transparent"
        }
    };

    /// <summary>
    /// Uses the Secondary role, with OnSecondary text on a Secondary background taken from the same
    /// default palette. Its text capacity is Default_NormalWithoutSize. Image is an empty new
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
            ConfigName = "Texte du bouton Retour",
            Capacity = UITextCapacity.Default_NormalWithoutSize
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
    /// Compares by reference. Assigning the same instance does nothing, while a different instance
    /// with equal contents still raises the notification. Editing a property inside the current
    /// Title raises nothing at this level.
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

    /// <summary>
    /// The only value-typed property here, so it compares with != rather than ReferenceEquals.
    /// </summary>
    [DataMember]
    public bool IsPopupInformationActive
    {
        get => _IsPopupInformationActive;
        set
        {
            if (_IsPopupInformationActive != value)
            {
                _IsPopupInformationActive = value;
                NotifyPropertyChanged(nameof(IsPopupInformationActive));
            }
        }
    }

    /// <summary>
    /// A new wallpaper instance brings its own BackColor, so a color set by an earlier ApplyPalette
    /// is lost unless the palette is applied again.
    /// </summary>
    [DataMember]
    public UIImageConfig WallPaper
    {
        get => _WallPaper;
        set
        {
            if (!ReferenceEquals(_WallPaper, value))
            {
                _WallPaper = value;
                NotifyPropertyChanged(nameof(WallPaper));
            }
        }
    }

    [DataMember]
    public UIButtonConfig TakeAwayButton
    {
        get => _TakeAwayButton;
        set
        {
            if (!ReferenceEquals(_TakeAwayButton, value))
            {
                _TakeAwayButton = value;
                NotifyPropertyChanged(nameof(TakeAwayButton));
            }
        }
    }

    [DataMember]
    public UIButtonConfig EatInButton
    {
        get => _EatInButton;
        set
        {
            if (!ReferenceEquals(_EatInButton, value))
            {
                _EatInButton = value;
                NotifyPropertyChanged(nameof(EatInButton));
            }
        }
    }
}
