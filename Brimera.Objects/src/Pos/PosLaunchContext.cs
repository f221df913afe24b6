/*
 * Holds process-wide Pos launch state in one shared Instance, because the private constructor
 * prevents creating any other instance.
 */
using Brimera.Objects.Kiosk;

namespace Brimera.Objects.Pos
{
    /// <summary>
    /// Contexte global de lancement du Pos.
    /// </summary>
    public class PosLaunchContext
    {
        private PosLaunchContext() { }

        public EKioskAppearanceMode AppearanceMode { get; set; } = EKioskAppearanceMode.Layout2;

        public EKioskLaunchMode LaunchMode { get; set; }
        /// <summary>
        /// Computed on each read, so it follows later changes to LaunchMode.
        /// </summary>
        public bool IsConfigMode => LaunchMode == EKioskLaunchMode.Config;

        public bool IsPaymentVerified { get; set; } = false;
        public bool IsTpeSkipped { get; set; } = false;

        public static PosLaunchContext Instance = new PosLaunchContext();
    }
}
