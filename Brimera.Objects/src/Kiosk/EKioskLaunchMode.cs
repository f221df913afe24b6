namespace Brimera.Objects.Kiosk
{
    public enum EKioskLaunchMode
    {
        /// <summary>
        /// Normal = 0 is the default.
        /// </summary>
        Normal,
        Config,
        // Names the kiosk screens give to launching into the configuration.
        OpenConfigDialog = Config,
        SETTING = Config,
        // A launch that only previews the design.
        DesignPreview = 2,
    }
}
