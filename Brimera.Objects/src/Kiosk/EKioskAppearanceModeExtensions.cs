/*
 * Maps each kiosk appearance mode to a size multiplier: Layout2 gives 0.8, Layout3 gives 0.6, and
 * any other mode gives 1.0.
 */
namespace Brimera.Objects.Kiosk;

public static class EKioskAppearanceModeExtensions
{
    public static double GetScaleFactor(this EKioskAppearanceMode mode)
    {
        return mode switch
        {
            EKioskAppearanceMode.Layout2 => 0.8,
            EKioskAppearanceMode.Layout3 => 0.6,
            _ => 1.0
        };
    }
}
