namespace Brimera.Objects.Kiosk
{
    public enum EKioskAppearanceMode
    {
        /// <summary>
        /// Implicit values from 0; add new layouts at the end.
        /// </summary>
        Layout1,
        Layout2,
        Layout3,
        // Names the kiosk configuration dialog gives to the three layouts.
        Mode1Expert = Layout1,
        Mode2Traditional = Layout2,
        Mode3Retro = Layout3,
    }
}
