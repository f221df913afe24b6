namespace Brimera.Objects.Kiosk
{
    public enum EKioskLaunchMode
    {
        /// <summary>
        /// Normal = 0 is the default.
        /// </summary>
        Normal,
        Config,
    }
}
