/*
 * Holds the launch mode, appearance mode and payment flags in one shared instance that viewmodels
 * read and write.
 */
namespace Brimera.Objects.Kiosk;

public class KioskLaunchContext
{
    /// <summary>
    /// Private by default, so only Instance below creates one.
    /// </summary>
    KioskLaunchContext()
    {

    }

    public EKioskLaunchMode LaunchMode { get; set; }
    public bool IsConfigMode => LaunchMode == EKioskLaunchMode.Config;
    public EKioskAppearanceMode AppearanceMode { get; set; }

    // États à partager entre viewmodels
    public bool IsPaymentVerified { get; set; }
    public bool IsTpeSkipped { get; set; }

    public static KioskLaunchContext Instance = new();
}
