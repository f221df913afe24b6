/*
 * Defines a serialisable set of named UI colour roles and a catalogue of built-in themes looked up
 * by name. Each role is a string property whose setter stores the value and calls
 * NotifyPropertyChanged from BaseObject. GetPredefined is the one factory. It puts the requested
 * name on a new instance and then overwrites the default colours with that theme's hex strings.
 * The static palette fields, AvailablePalettes, LightPalettes and DefaultPalette all hold
 * instances it builds during type initialisation. Identity is the name alone, so Equals and
 * GetHashCode ignore colours, while Clone and CopyFrom move every role between instances.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig;

/// <summary>
/// Only the properties marked DataMember are serialised; the backing fields and all static members
/// are not. When DataContractSerializer reads an instance back, it does not run the constructor or
/// the field initialisers below, so a role missing from the stored data stays null instead of
/// taking its default colour.
/// </summary>
[DataContract]
public class ColorPalette : BaseObject
{
    /// <summary>
    /// Field defaults apply to every new instance, so a palette built for a name with no case in
    /// GetPredefined, such as Custom, keeps these colours under that name.
    /// </summary>
    private string _Name = BlueLight;
    /// <summary>
    /// Primary, Info and OutlinePrimary all start as the same blue. These defaults are not the
    /// colours of the Blue Light case in GetPredefined, whose Primary is #42A5F5, even though the
    /// default name is Blue Light.
    /// </summary>
    private string _Primary = "#2196F3";
    private string _Secondary = "#03A9F4";
    /// <summary>
    /// Background defaults to an off-white and Surface to pure white. The light hue cases in
    /// GetPredefined reverse this, with a pure white background and a tinted surface. Only the
    /// White case reuses this #FAFAFA background.
    /// </summary>
    private string _Background = "#FAFAFA";
    private string _Surface = "#FFFFFF";
    private string _SurfaceVariant = "#E0E0E0";
    /// <summary>
    /// The status roles start with bright shades. Light themes in GetPredefined usually replace
    /// them with darker ones and dark themes with more saturated ones.
    /// </summary>
    private string _Success = "#4CAF50";
    private string _Danger = "#F44336";
    private string _Warning = "#FF9800";
    private string _Info = "#2196F3";
    private string _OnPrimary = "#FFFFFF";
    private string _OnSecondary = "#FFFFFF";
    private string _OnSurface = "#1A1A1A";
    private string _OnBackground = "#555555";
    private string _Outline = "#BDBDBD";
    /// <summary>
    /// Nothing ties OutlinePrimary to Primary at run time. Setting Primary later leaves this field
    /// at its old value until it is assigned too.
    /// </summary>
    private string _OutlinePrimary = "#2196F3";

    /// <summary>
    /// The constructor does no work of its own, so a new instance holds exactly the field defaults
    /// above. The object initialisers in GetPredefined and Clone then overwrite those defaults
    /// through the setters, one property at a time.
    /// </summary>
    public ColorPalette() { }

    #region vars
    /// <summary>
    /// These constants are the switch labels in GetPredefined and the identity used by Equals, so
    /// renaming one changes which palettes compare equal and which stored names still match.
    /// </summary>
    public const string BlueLight = "Blue Light";
    /// <summary>
    /// Because these are const, their string values are copied into any assembly that references
    /// them when it is compiled. Changing one value therefore needs a rebuild of those assemblies
    /// as well as this one.
    /// </summary>
    public const string BlueDark = "Blue Dark";
    public const string CyanLight = "Cyan Light";
    public const string CyanDark = "Cyan Dark";
    public const string TealLight = "Teal Light";
    public const string TealDark = "Teal Dark";
    public const string GreenLight = "Green Light";
    public const string GreenDark = "Green Dark";
    public const string OrangeLight = "Orange Light";
    public const string OrangeDark = "Orange Dark";
    public const string RedLight = "Red Light";
    public const string RedDark = "Red Dark";
    public const string PinkLight = "Pink Light";
    public const string PinkDark = "Pink Dark";
    public const string PurpleLight = "Purple Light";
    public const string PurpleDark = "Purple Dark";
    public const string IndigoLight = "Indigo Light";
    public const string IndigoDark = "Indigo Dark";
    public const string GrayLight = "Gray Light";
    public const string GrayDark = "Gray Dark";
    public const string GoldLight = "Gold Light";
    public const string GoldDark = "Gold Dark";
    public const string YellowLight = "Yellow Light";
    public const string YellowDark = "Yellow Dark";
    /// <summary>
    /// White and Black carry no Light or Dark suffix. White is included in LightPaletteNames and
    /// LightPalettes, and Black is not.
    /// </summary>
    public const string White = "White";
    public const string Black = "Black";
    /// <summary>
    /// Custom appears in every list of available names and palettes but in neither of the light
    /// lists.
    /// </summary>
    public const string Custom = "Custom";
    /// <summary>
    /// Teal Mockup is the only named theme besides White, Black and Custom without a paired Light
    /// or Dark constant. It is the last entry in every name list and palette array.
    /// </summary>
    public const string TealMockup = "Teal Mockup";

    /// <summary>
    /// Equality and hashing use only this value, so changing it while the palette sits in a hash
    /// set or dictionary leaves it under the old hash.
    /// </summary>
    [DataMember]
    public string Name
    {
        // The getter returns whatever was last stored, including null after a null assignment.
        // GetHashCode maps a null name to zero.
        get { return this._Name; }
        set
        {
            // Setters raise a change only when the value actually differs, so assigning the same
            // colour again stays silent.
            if (this._Name != value)
            {
                // The field is written before the notification, so a handler that reads Name
                // during the notification sees the new value.
                this._Name = value;
                // Since Name drives Equals and GetHashCode, this notification also marks the
                // moment the palette's identity changes.
                NotifyPropertyChanged(nameof(Name));
            }
        }
    }

    /// <summary>
    /// DataMember without a Name argument uses the property name as the serialised key, so renaming
    /// any of these properties changes the key under which its colour is stored and read.
    /// </summary>
    [DataMember]
    public string Primary
    {
        get { return this._Primary; }
        set
        {
            // The string comparison is ordinal. Replacing "#FFFFFF" with "#ffffff" therefore
            // counts as a change and notifies, even though both spell the same colour.
            if (this._Primary != value)
            {
                this._Primary = value;
                NotifyPropertyChanged(nameof(Primary));
            }
        }
    }

    [DataMember]
    public string Secondary
    {
        get { return this._Secondary; }
        set
        {
            // No format check is made here or in any other setter: any string, including null, is
            // stored and reported as given.
            if (this._Secondary != value)
            {
                this._Secondary = value;
                NotifyPropertyChanged(nameof(Secondary));
            }
        }
    }

    [DataMember]
    public string Background
    {
        get { return this._Background; }
        set
        {
            // In GetPredefined, Background separates light from dark. Every light hue case sets
            // #FFFFFF and every dark hue case sets #0A0A0A; White, Black and Teal Mockup set their
            // own values.
            if (this._Background != value)
            {
                this._Background = value;
                NotifyPropertyChanged(nameof(Background));
            }
        }
    }

    [DataMember]
    public string Surface
    {
        get { return this._Surface; }
        set
        {
            // Each light hue case gives Surface a pale tint of its own hue, while every dark hue
            // case uses the same #1E1E1E.
            if (this._Surface != value)
            {
                this._Surface = value;
                NotifyPropertyChanged(nameof(Surface));
            }
        }
    }

    [DataMember]
    public string SurfaceVariant
    {
        get { return this._SurfaceVariant; }
        set
        {
            // Every dark hue case sets #2A2A2A, one step lighter than its Surface. In the White
            // case SurfaceVariant and Surface hold the same value.
            if (this._SurfaceVariant != value)
            {
                this._SurfaceVariant = value;
                NotifyPropertyChanged(nameof(SurfaceVariant));
            }
        }
    }

    [DataMember]
    public string Success
    {
        get { return this._Success; }
        set
        {
            // Light cases mostly use #2E7D32 and dark cases mostly use #00C853. The Green and Teal
            // cases and Teal Mockup differ, as noted in GetPredefined.
            if (this._Success != value)
            {
                this._Success = value;
                NotifyPropertyChanged(nameof(Success));
            }
        }
    }

    [DataMember]
    public string Danger
    {
        get { return this._Danger; }
        set
        {
            // Danger is #C62828 in every light hue case and in White, and #FF1744 in every dark
            // hue case and in Black. Only Teal Mockup uses a different red.
            if (this._Danger != value)
            {
                this._Danger = value;
                NotifyPropertyChanged(nameof(Danger));
            }
        }
    }

    [DataMember]
    public string Warning
    {
        get { return this._Warning; }
        set
        {
            // Light cases mostly use #F57C00 and dark cases #FFC400. The Orange, Gold and Yellow
            // cases below replace one or the other.
            if (this._Warning != value)
            {
                this._Warning = value;
                NotifyPropertyChanged(nameof(Warning));
            }
        }
    }

    [DataMember]
    public string Info
    {
        get { return this._Info; }
        set
        {
            // Among the dark themes, only Cyan Dark sets Info to the same value as its Secondary,
            // #00E5FF. The other dark cases and Black all use #00B0FF.
            if (this._Info != value)
            {
                this._Info = value;
                NotifyPropertyChanged(nameof(Info));
            }
        }
    }

    [DataMember]
    public string OnPrimary
    {
        get { return this._OnPrimary; }
        set
        {
            // Every dark case and Black set #000000 here. Among the light cases, White also sets
            // black alongside Gold Light and Yellow Light.
            if (this._OnPrimary != value)
            {
                this._OnPrimary = value;
                NotifyPropertyChanged(nameof(OnPrimary));
            }
        }
    }

    [DataMember]
    public string OnSecondary
    {
        get { return this._OnSecondary; }
        set
        {
            // Orange Light is the only light hue case that pairs a white OnPrimary with a black
            // OnSecondary. White uses #111111 here instead of pure black.
            if (this._OnSecondary != value)
            {
                this._OnSecondary = value;
                NotifyPropertyChanged(nameof(OnSecondary));
            }
        }
    }

    [DataMember]
    public string OnSurface
    {
        get { return this._OnSurface; }
        set
        {
            // The light hue cases and White use #1A1A1A and Teal Mockup uses #1B1B18. Every dark
            // case and Black use white.
            if (this._OnSurface != value)
            {
                this._OnSurface = value;
                NotifyPropertyChanged(nameof(OnSurface));
            }
        }
    }

    [DataMember]
    public string OnBackground
    {
        get { return this._OnBackground; }
        set
        {
            // The light themes set OnBackground to a mid grey, lighter than their OnSurface. The
            // dark themes set both roles to white.
            if (this._OnBackground != value)
            {
                this._OnBackground = value;
                NotifyPropertyChanged(nameof(OnBackground));
            }
        }
    }

    [DataMember]
    public string Outline
    {
        get { return this._Outline; }
        set
        {
            // Outline is #BDBDBD for the light hue cases and #3D3D3D for the dark hue cases and
            // Black. White and Teal Mockup each set their own value.
            if (this._Outline != value)
            {
                this._Outline = value;
                NotifyPropertyChanged(nameof(Outline));
            }
        }
    }

    [DataMember]
    public string OutlinePrimary
    {
        get { return this._OutlinePrimary; }
        set
        {
            if (this._OutlinePrimary != value)
            {
                this._OutlinePrimary = value;
                NotifyPropertyChanged(nameof(OutlinePrimary));
            }
        }
    }
    #endregion
    /// <summary>
    /// Builds a fresh list on each call, so callers may change the result without affecting other
    /// callers.
    /// </summary>
    public static List<string> GetAvailablePaletteNames()
    {
        // The 28 names are twelve Light and Dark hue pairs followed by White, Black, Custom and
        // Teal Mockup. AvailablePaletteNamesArray and AvailablePalettes use the same order, so
        // index i names the same theme in all three.
        return
        [
            BlueLight, BlueDark,
            CyanLight, CyanDark,
            TealLight, TealDark,
            GreenLight, GreenDark,
            OrangeLight, OrangeDark,
            RedLight, RedDark,
            PinkLight, PinkDark,
            PurpleLight, PurpleDark,
            IndigoLight, IndigoDark,
            GrayLight, GrayDark,
            GoldLight, GoldDark,
            YellowLight, YellowDark,
            White, Black, Custom,
            TealMockup
        ];
    }


    /// <summary>
    /// This list is filled once when the type initialises and is shared, so changes made through it
    /// are seen by every reader.
    /// </summary>
    public static List<string> AvailablePaletteNames { get; } = GetAvailablePaletteNames();

    /// <summary>
    /// Hand-written literals rather than the constants, so a renamed constant is not reflected here
    /// automatically.
    /// </summary>
    public static string[] AvailablePaletteNamesArray { get; } = new string[]
    {
        "Blue Light", "Blue Dark",
        "Cyan Light", "Cyan Dark",
        "Teal Light", "Teal Dark",
        "Green Light", "Green Dark",
        "Orange Light", "Orange Dark",
        "Red Light", "Red Dark",
        "Pink Light", "Pink Dark",
        "Purple Light", "Purple Dark",
        "Indigo Light", "Indigo Dark",
        "Gray Light", "Gray Dark",
        "Gold Light", "Gold Dark",
        "Yellow Light", "Yellow Dark",
        "White", "Black", "Custom", "Teal Mockup"
    };

    /// <summary>
    /// Static fields initialise in text order, and these must run before DefaultPalette and
    /// LightPalettes below, which read them. Moving those above this block would leave them holding
    /// null.
    /// </summary>
    public static readonly ColorPalette BlueLightPalette = GetPredefined(BlueLight);
    /// <summary>
    /// Each of these fields is built once by GetPredefined during type initialisation and then
    /// shared. readonly stops a field being pointed at another palette, but not the palette's
    /// colours or name being changed through its setters.
    /// </summary>
    public static readonly ColorPalette BlueDarkPalette = GetPredefined(BlueDark);
    public static readonly ColorPalette CyanLightPalette = GetPredefined(CyanLight);
    public static readonly ColorPalette CyanDarkPalette = GetPredefined(CyanDark);
    public static readonly ColorPalette TealLightPalette = GetPredefined(TealLight);
    public static readonly ColorPalette TealDarkPalette = GetPredefined(TealDark);
    public static readonly ColorPalette GreenLightPalette = GetPredefined(GreenLight);
    public static readonly ColorPalette GreenDarkPalette = GetPredefined(GreenDark);
    public static readonly ColorPalette OrangeLightPalette = GetPredefined(OrangeLight);
    public static readonly ColorPalette OrangeDarkPalette = GetPredefined(OrangeDark);
    public static readonly ColorPalette RedLightPalette = GetPredefined(RedLight);
    public static readonly ColorPalette RedDarkPalette = GetPredefined(RedDark);
    public static readonly ColorPalette PinkLightPalette = GetPredefined(PinkLight);
    public static readonly ColorPalette PinkDarkPalette = GetPredefined(PinkDark);
    public static readonly ColorPalette PurpleLightPalette = GetPredefined(PurpleLight);
    public static readonly ColorPalette PurpleDarkPalette = GetPredefined(PurpleDark);
    public static readonly ColorPalette IndigoLightPalette = GetPredefined(IndigoLight);
    public static readonly ColorPalette IndigoDarkPalette = GetPredefined(IndigoDark);
    public static readonly ColorPalette GrayLightPalette = GetPredefined(GrayLight);
    public static readonly ColorPalette GrayDarkPalette = GetPredefined(GrayDark);
    public static readonly ColorPalette GoldLightPalette = GetPredefined(GoldLight);
    public static readonly ColorPalette GoldDarkPalette = GetPredefined(GoldDark);
    public static readonly ColorPalette YellowLightPalette = GetPredefined(YellowLight);
    public static readonly ColorPalette YellowDarkPalette = GetPredefined(YellowDark);
    /// <summary>
    /// DefaultPalette starts out as this same instance. Until DefaultPalette is reassigned, colour
    /// edits made through either reference are visible through both.
    /// </summary>
    public static readonly ColorPalette WhitePalette = GetPredefined(White);
    public static readonly ColorPalette BlackPalette = GetPredefined(Black);
    /// <summary>
    /// Custom has no case in GetPredefined, so it carries the class default colours under the
    /// Custom name.
    /// </summary>
    public static readonly ColorPalette CustomPalette = GetPredefined(Custom);
    /// <summary>
    /// The Name of each instance equals the constant passed in, because GetPredefined assigns the
    /// name before choosing colours. For example, AvailablePalettes[27].Name is "Teal Mockup",
    /// matching AvailablePaletteNames[27].
    /// </summary>
    public static readonly ColorPalette TealMockupPalette = GetPredefined(TealMockup);

    /// <summary>
    /// Built on first read and then reused, so the array holds the same shared instances as the
    /// static fields above.
    /// </summary>
    public static ColorPalette[] AvailablePalettes
    {
        // Every entry here is already initialised by the time a caller can read this property,
        // because the static fields finish first.
        get => s_AvailablePalettes ??= new[]
        {
            BlueLightPalette, BlueDarkPalette,
            CyanLightPalette, CyanDarkPalette,
            TealLightPalette, TealDarkPalette,
            GreenLightPalette, GreenDarkPalette,
            OrangeLightPalette, OrangeDarkPalette,
            RedLightPalette, RedDarkPalette,
            PinkLightPalette, PinkDarkPalette,
            PurpleLightPalette, PurpleDarkPalette,
            IndigoLightPalette, IndigoDarkPalette,
            GrayLightPalette, GrayDarkPalette,
            GoldLightPalette, GoldDarkPalette,
            YellowLightPalette, YellowDarkPalette,
            WhitePalette, BlackPalette, CustomPalette,
            TealMockupPalette
        };
    }

    /// <summary>
    /// The field starts null and is assigned only by the AvailablePalettes getter, which then
    /// returns the same array on every later read. Because the array is exposed, a caller that
    /// replaces one of its elements changes what every later reader gets.
    /// </summary>
    private static ColorPalette[] s_AvailablePalettes;

    /// <summary>
    /// Depends on WhitePalette being set earlier in text order; placed above it, this default would
    /// be null.
    /// </summary>
    public static ColorPalette DefaultPalette { get; set; } = WhitePalette;

    /// <summary>
    /// Kept parallel to LightPalettes by hand; an entry added to one must be added to the other in
    /// the same position.
    /// </summary>
    public static string[] LightPaletteNames { get; } = new[]
    {
        BlueLight, CyanLight, TealLight, GreenLight, OrangeLight, RedLight,
        PinkLight, PurpleLight, IndigoLight, GrayLight, GoldLight, YellowLight, White, TealMockup
    };

    /// <summary>
    /// Holds the shared static instances rather than copies, so edits to an element affect the
    /// matching named field.
    /// </summary>
    public static ColorPalette[] LightPalettes { get; } = new[]
    {
        BlueLightPalette, CyanLightPalette, TealLightPalette, GreenLightPalette, OrangeLightPalette, RedLightPalette,
        PinkLightPalette, PurpleLightPalette, IndigoLightPalette, GrayLightPalette, GoldLightPalette, YellowLightPalette, WhitePalette, TealMockupPalette
    };

    /// <summary>
    /// Returns a new instance on every call, unlike the static palette fields. Name is always set
    /// to the argument first, so an unknown or null name still yields a palette with that name and
    /// the default colours.
    /// </summary>
    public static ColorPalette GetPredefined(string name)
    {
        // The object initialiser runs the Name setter on the new instance. For Blue Light the
        // value equals the field default, so no Name change is raised; any other name raises one.
        var palette = new ColorPalette { Name = name };
        // The switch matches names exactly and with case, so "blue light" falls through to the
        // defaults.
        switch (name)
        {
            // Worked case: GetPredefined(BlueLight) starts from the defaults, with Primary #2196F3
            // and Background #FAFAFA. The assignments below replace them, so the result has
            // Primary #42A5F5 and Background #FFFFFF, and Info changes from #2196F3 to #0277BD.
            case BlueLight:
                // Light themes in this switch share a white background, dark on-surface text and a
                // light outline; only primary, secondary and the surface tints change per hue.
                palette.Primary = "#42A5F5";
                palette.Secondary = "#64B5F6";
                palette.Background = "#FFFFFF";
                palette.Surface = "#E3F2FD";
                palette.SurfaceVariant = "#BBDEFB";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                // On light themes, on-primary is white except where the primary is pale, as with
                // Gold and Yellow, which use black.
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                // OutlinePrimary repeats Primary in each case, so a change to one primary should
                // normally be made to both.
                palette.OutlinePrimary = "#42A5F5";
                break;
            // Blue Dark keeps the Blue Light primary but uses a different secondary, #29B6F6. Each
            // hue's Light and Dark cases share the same Primary, except Gray.
            case BlueDark:
                palette.Primary = "#42A5F5";
                palette.Secondary = "#29B6F6";
                // Dark themes share a near-black background, a dark surface pair, white text and
                // black on-primary, with brighter status colours than the light themes.
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#42A5F5";
                break;
            case CyanLight:
                palette.Primary = "#26C6DA";
                palette.Secondary = "#4DD0E1";
                palette.Background = "#FFFFFF";
                palette.Surface = "#E0F7FA";
                palette.SurfaceVariant = "#B2EBF2";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#26C6DA";
                break;
            case CyanDark:
                palette.Primary = "#26C6DA";
                palette.Secondary = "#00E5FF";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00E5FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#26C6DA";
                break;
            // Teal Light and Teal Dark use the same Primary and Secondary. Only the background
            // group, status colours and foreground roles separate them.
            case TealLight:
                palette.Primary = "#26A69A";
                palette.Secondary = "#4DB6AC";
                palette.Background = "#FFFFFF";
                palette.Surface = "#E0F2F1";
                palette.SurfaceVariant = "#B2DFDB";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#26A69A";
                break;
            // Teal Dark and Green Dark set Success to #00E676 instead of the #00C853 used by the
            // other dark cases.
            case TealDark:
                palette.Primary = "#26A69A";
                palette.Secondary = "#4DB6AC";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00E676";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#26A69A";
                break;
            // Green Light sets Success to #1B5E20, darker than the #2E7D32 in the other light hue
            // cases.
            case GreenLight:
                palette.Primary = "#66BB6A";
                palette.Secondary = "#81C784";
                palette.Background = "#FFFFFF";
                palette.Surface = "#F1F8E9";
                palette.SurfaceVariant = "#DCEDC8";
                palette.Success = "#1B5E20";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#66BB6A";
                break;
            case GreenDark:
                palette.Primary = "#66BB6A";
                palette.Secondary = "#81C784";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00E676";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#66BB6A";
                break;
            // Orange Light's Primary #FF9800 is the same string as the class default Warning. This
            // case sets Warning to #E65100 and OnSecondary to black.
            case OrangeLight:
                palette.Primary = "#FF9800";
                palette.Secondary = "#FFB74D";
                palette.Background = "#FFFFFF";
                palette.Surface = "#FFF3E0";
                palette.SurfaceVariant = "#FFE0B2";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#E65100";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#FF9800";
                break;
            // Orange Dark sets Warning to #FFAB00, as Gold Dark does, rather than the #FFC400 of
            // the other dark cases.
            case OrangeDark:
                palette.Primary = "#FF9800";
                palette.Secondary = "#FFB74D";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFAB00";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#FF9800";
                break;
            case RedLight:
                palette.Primary = "#EF5350";
                palette.Secondary = "#E57373";
                palette.Background = "#FFFFFF";
                palette.Surface = "#FFEBEE";
                palette.SurfaceVariant = "#FFCDD2";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#EF5350";
                break;
            case RedDark:
                palette.Primary = "#EF5350";
                palette.Secondary = "#E57373";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#EF5350";
                break;
            case PinkLight:
                palette.Primary = "#F06292";
                palette.Secondary = "#F48FB1";
                palette.Background = "#FFFFFF";
                palette.Surface = "#FCE4EC";
                palette.SurfaceVariant = "#F8BBD0";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#F06292";
                break;
            case PinkDark:
                palette.Primary = "#F06292";
                palette.Secondary = "#FF80AB";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#F06292";
                break;
            case PurpleLight:
                palette.Primary = "#BA68C8";
                palette.Secondary = "#CE93D8";
                palette.Background = "#FFFFFF";
                palette.Surface = "#F3E5F5";
                palette.SurfaceVariant = "#E1BEE7";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#BA68C8";
                break;
            case PurpleDark:
                palette.Primary = "#BA68C8";
                palette.Secondary = "#CE93D8";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#BA68C8";
                break;
            case IndigoLight:
                palette.Primary = "#5C6BC0";
                palette.Secondary = "#7986CB";
                palette.Background = "#FFFFFF";
                palette.Surface = "#E8EAF6";
                palette.SurfaceVariant = "#C5CAE9";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#5C6BC0";
                break;
            case IndigoDark:
                palette.Primary = "#5C6BC0";
                palette.Secondary = "#7986CB";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#5C6BC0";
                break;
            case GrayLight:
                palette.Primary = "#78909C";
                palette.Secondary = "#90A4AE";
                palette.Background = "#FFFFFF";
                palette.Surface = "#ECEFF1";
                palette.SurfaceVariant = "#CFD8DC";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#78909C";
                break;
            // Gray is the only hue whose Light and Dark primaries differ. Gray Dark's Primary
            // #90A4AE is Gray Light's Secondary, and its Secondary moves one shade lighter to
            // #B0BEC5.
            case GrayDark:
                palette.Primary = "#90A4AE";
                palette.Secondary = "#B0BEC5";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#90A4AE";
                break;
            // Gold Light and Yellow Light share the Surface #FFFDE7, and both set OnPrimary and
            // OnSecondary to black.
            case GoldLight:
                palette.Primary = "#FFD54F";
                palette.Secondary = "#FFE082";
                palette.Background = "#FFFFFF";
                palette.Surface = "#FFFDE7";
                palette.SurfaceVariant = "#FFF9C4";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#FFD54F";
                break;
            case GoldDark:
                palette.Primary = "#FFD54F";
                palette.Secondary = "#FFECB3";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFAB00";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#FFD54F";
                break;
            // Yellow Light's SurfaceVariant #FFF176 is much stronger than its Surface. Its Warning
            // is #E65100, the same as Orange Light.
            case YellowLight:
                palette.Primary = "#FDD835";
                palette.Secondary = "#FFEE58";
                palette.Background = "#FFFFFF";
                palette.Surface = "#FFFDE7";
                palette.SurfaceVariant = "#FFF176";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#E65100";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#BDBDBD";
                palette.OutlinePrimary = "#FDD835";
                break;
            case YellowDark:
                palette.Primary = "#FDD835";
                palette.Secondary = "#FFEE58";
                palette.Background = "#0A0A0A";
                palette.Surface = "#1E1E1E";
                palette.SurfaceVariant = "#2A2A2A";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#FDD835";
                break;
            // White keeps a very light grey primary and an outline equal to the background.
            case White:
                // White's Background equals the class default Background. Surface and
                // SurfaceVariant are both #F5F5F5, so the two surface roles hold the same colour.
                palette.Primary = "#DDDDDD";
                palette.Secondary = "#EEEEEE";
                palette.Background = "#FAFAFA";
                palette.Surface = "#F5F5F5";
                palette.SurfaceVariant = "#F5F5F5";
                palette.Success = "#2E7D32";
                palette.Danger = "#C62828";
                palette.Warning = "#F57C00";
                palette.Info = "#0277BD";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#111111";
                palette.OnSurface = "#1A1A1A";
                palette.OnBackground = "#555555";
                palette.Outline = "#FAFAFA";
                palette.OutlinePrimary = "#DDDDDD";
                break;
            // Black uses pure black as background, one step darker than the other dark themes.
            case Black:
                // Black's Surface #0A0A0A is the Background of the dark hue cases. Its Primary is
                // a neutral grey, with the darker grey #9E9E9E as Secondary.
                palette.Primary = "#BDBDBD";
                palette.Secondary = "#9E9E9E";
                palette.Background = "#000000";
                palette.Surface = "#0A0A0A";
                palette.SurfaceVariant = "#161616";
                palette.Success = "#00C853";
                palette.Danger = "#FF1744";
                palette.Warning = "#FFC400";
                palette.Info = "#00B0FF";
                palette.OnPrimary = "#000000";
                palette.OnSecondary = "#000000";
                palette.OnSurface = "#FFFFFF";
                palette.OnBackground = "#FFFFFF";
                palette.Outline = "#3D3D3D";
                palette.OutlinePrimary = "#BDBDBD";
                break;
            // This theme uses its own warm background and muted status colours instead of the
            // shared light set.
            case TealMockup:
                // Teal Mockup's Secondary #26A69A is the Primary of Teal Light and Teal Dark. Its
                // OnSurface and OnBackground, #1B1B18 and #575550, replace the #1A1A1A and #555555
                // used by the light hue cases.
                palette.Primary = "#007B76";
                palette.Secondary = "#26A69A";
                palette.Background = "#F5F4E9";
                palette.Surface = "#FCFCFA";
                palette.SurfaceVariant = "#E5E4E2";
                palette.Success = "#3A9742";
                palette.Danger = "#AC3031";
                palette.Warning = "#D37300";
                palette.Info = "#005681";
                palette.OnPrimary = "#FFFFFF";
                palette.OnSecondary = "#FFFFFF";
                palette.OnSurface = "#1B1B18";
                palette.OnBackground = "#575550";
                palette.Outline = "#DFDEDB";
                palette.OutlinePrimary = "#007B76";
                break;
        }

        // The caller owns the returned instance. Changing it does not touch the static palette
        // built from the same name, and that palette's changes do not reach it.
        return palette;
    }

    /// <summary>
    /// Two palettes are equal whenever their names match, even if every colour differs, so a Custom
    /// palette with edited colours still equals any other Custom palette.
    /// </summary>
    public override bool Equals(object obj)
    {
        // The pattern check returns false for null and for objects of other types, while an
        // instance of a derived type still passes. The string == comparison is ordinal. Example:
        // new ColorPalette() equals BlueLightPalette, because both are named Blue Light, although
        // their Primary values are #2196F3 and #42A5F5.
        return obj is ColorPalette other && Name == other.Name;
    }

    /// <summary>
    /// Hashing only the name gives any two palettes with the same name the same hash, whatever
    /// their colours, which keeps hashing in step with Equals.
    /// </summary>
    public override int GetHashCode()
    {
        // Null name hashes to zero, consistent with Equals treating two null names as equal.
        return Name?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Copies through the public setters into a fresh instance, so the result shares nothing with
    /// the source except the immutable strings.
    /// </summary>
    public ColorPalette Clone()
    {
        // Each role goes through its setter on the new instance, with Name first. The copy
        // compares equal to the source by Equals but is a separate object. This gives an editable
        // copy of a shared static palette without changing what other readers of that field see.
        return new ColorPalette
        {
            Name = Name,
            Primary = Primary,
            Secondary = Secondary,
            Background = Background,
            Surface = Surface,
            SurfaceVariant = SurfaceVariant,
            Success = Success,
            Danger = Danger,
            Warning = Warning,
            Info = Info,
            OnPrimary = OnPrimary,
            OnSecondary = OnSecondary,
            OnSurface = OnSurface,
            OnBackground = OnBackground,
            Outline = Outline,
            OutlinePrimary = OutlinePrimary
        };
    }

    /// <summary>
    /// A null source leaves this palette unchanged without raising any change notification.
    /// </summary>
    public void CopyFrom(ColorPalette source)
    {
        // The guard checks only for null. Passing this palette itself assigns each value onto
        // itself, and no setter raises anything because nothing differs.
        if (source == null) return;

        // Each assignment goes through its setter, so listeners hear only about the properties
        // whose values differ from the source.
        Name = source.Name;
        // Name is copied before any colour. A listener that reacts to the Name change therefore
        // runs while every colour still holds its old value. A listener reacting to Primary
        // likewise runs before OutlinePrimary has been copied.
        Primary = source.Primary;
        Secondary = source.Secondary;
        // Example: copying RedDarkPalette into a clone of RedLightPalette raises Name, since "Red
        // Light" becomes "Red Dark". Primary #EF5350 and Secondary #E57373 stay silent because
        // they match. Background then raises as #FFFFFF becomes #0A0A0A.
        Background = source.Background;
        Surface = source.Surface;
        SurfaceVariant = source.SurfaceVariant;
        Success = source.Success;
        Danger = source.Danger;
        Warning = source.Warning;
        Info = source.Info;
        OnPrimary = source.OnPrimary;
        OnSecondary = source.OnSecondary;
        OnSurface = source.OnSurface;
        OnBackground = source.OnBackground;
        Outline = source.Outline;
        // Copying into a shared static palette changes it for every reader of that field. This
        // includes DefaultPalette, which starts as WhitePalette.
        OutlinePrimary = source.OutlinePrimary;
    }
}
