/*
 * Keeps one PosAppearanceConfig per kiosk layout, each built by PosAppearanceConfig.CreateDefault
 * for its own mode, so new Layout2 and Layout3 entries start with ScaleFactor 0.8 and 0.6.
 * GetAppearance reads the entry for a mode, SetAppearance replaces one, and OverrideWith replaces
 * all three.
 */
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;

namespace Brimera.Objects.Pos;

[DataContract]
public class PosAppearancesConfig : BaseObject
{
    /// <summary>
    /// The initializers run on every construction, CreateDefault included, so each new instance
    /// builds three full appearance configs.
    /// </summary>
    private PosAppearanceConfig _Layout2Appearance = CreateDefaultLayout2Appearance();
    private PosAppearanceConfig _Layout3Appearance = CreateDefaultLayout3Appearance();
    private PosAppearanceConfig _Layout1Appearance = CreateDefaultLayout1Appearance();

    [DataMember]
    public PosAppearanceConfig Layout2Appearance
    {
        get => _Layout2Appearance;
        set { if (_Layout2Appearance != value) { _Layout2Appearance = value; NotifyPropertyChanged(nameof(Layout2Appearance)); } }
    }

    [DataMember]
    public PosAppearanceConfig Layout3Appearance
    {
        get => _Layout3Appearance;
        set { if (_Layout3Appearance != value) { _Layout3Appearance = value; NotifyPropertyChanged(nameof(Layout3Appearance)); } }
    }

    [DataMember]
    public PosAppearanceConfig Layout1Appearance
    {
        get => _Layout1Appearance;
        set { if (_Layout1Appearance != value) { _Layout1Appearance = value; NotifyPropertyChanged(nameof(Layout1Appearance)); } }
    }

    public static PosAppearancesConfig CreateDefault()
    {
        return new PosAppearancesConfig();
    }

    private static PosAppearanceConfig CreateDefaultLayout2Appearance()
    {
        return PosAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout2);
    }

    private static PosAppearanceConfig CreateDefaultLayout3Appearance()
    {
        return PosAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout3);
    }

    private static PosAppearanceConfig CreateDefaultLayout1Appearance()
    {
        return PosAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout1);
    }

    /// <summary>
    /// Any mode other than Layout3 and Layout2 falls back to Layout1Appearance.
    /// </summary>
    public PosAppearanceConfig GetAppearance(EKioskAppearanceMode appearanceMode)
    {
        return appearanceMode switch
        {
            EKioskAppearanceMode.Layout3 => Layout3Appearance,
            EKioskAppearanceMode.Layout2 => Layout2Appearance,
            _ => Layout1Appearance,
        };
    }


    /// <summary>
    /// The three objects are shared with the source, not copied, so later edits through either
    /// container reach the same instances. The argument is dereferenced directly and must not be
    /// null; null entries in it are stored as null.
    /// </summary>
    public void OverrideWith(PosAppearancesConfig PeltarixAppearancesConfig)
    {
        Layout2Appearance = PeltarixAppearancesConfig.Layout2Appearance;
        Layout3Appearance = PeltarixAppearancesConfig.Layout3Appearance;
        Layout1Appearance = PeltarixAppearancesConfig.Layout1Appearance;
    }
    public void SetAppearance(PosAppearanceConfig PeltarixAppearanceConfig, EKioskAppearanceMode appearanceMode)
    {
        // A null config is ignored and leaves all three entries as they are.
        if (PeltarixAppearanceConfig == null)
            return;

        switch (appearanceMode)
        {
            case EKioskAppearanceMode.Layout2:
                Layout2Appearance = PeltarixAppearanceConfig;
                break;
            case EKioskAppearanceMode.Layout3:
                Layout3Appearance = PeltarixAppearanceConfig;
                break;
            case EKioskAppearanceMode.Layout1:
                Layout1Appearance = PeltarixAppearanceConfig;
                break;
            // Unlike GetAppearance, a mode outside the three layouts stores nothing instead of
            // falling back to Layout1.
            default:
                break;
        }
    }
}
