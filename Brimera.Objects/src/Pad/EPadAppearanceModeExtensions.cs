/*
 * Maps a pad appearance mode to a display name and to the matching kiosk appearance mode. Layout2
 * and Layout3 are matched explicitly, and every other value falls back to the first profile.
 */
using Brimera.Objects.Kiosk;

namespace Brimera.Objects.Pad;

/// <summary>Méthodes d'extension d'EPadAppearanceMode.</summary>
public static class EPadAppearanceModeExtensions
{
    /// <summary>Nom par défaut d'un profil.</summary>
    public static string DefaultName(this EPadAppearanceMode mode)
    {
        // Any value other than Layout2 or Layout3 gets the name Standard. This includes values
        // cast from an int that the enum does not define.
        return mode switch
        {
            EPadAppearanceMode.Layout2 => "Profil 2",
            EPadAppearanceMode.Layout3 => "Profil 3",
            _ => "Standard"
        };
    }

    /// <summary>Nom configuré, sinon nom par défaut.</summary>
    public static string NameOf(this EPadAppearanceMode mode, PadAppearanceConfig? appearance)
    {
        // A name made only of whitespace counts as absent. For example, Layout3 with a blank
        // configured name gives Profil 3.
        if (appearance == null || string.IsNullOrWhiteSpace(appearance.Name))
        {
            return mode.DefaultName();
        }
        return appearance.Name;
    }

    /// <summary>Mode de kiosque équivalent.</summary>
    public static EKioskAppearanceMode ToKioskMode(this EPadAppearanceMode mode)
    {
        return mode switch
        {
            EPadAppearanceMode.Layout2 => EKioskAppearanceMode.Layout2,
            EPadAppearanceMode.Layout3 => EKioskAppearanceMode.Layout3,
            _ => EKioskAppearanceMode.Layout1
        };
    }
}
