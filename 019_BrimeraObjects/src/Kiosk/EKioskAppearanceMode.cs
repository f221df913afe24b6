namespace Brimera.Objects.Kiosk
{
    public enum EKioskAppearanceMode
    {
        /// <summary>
        /// Implicit values from 0; add new layouts at the end.
        /// </summary>
        Layout1,
        Layout2,
        Layout3
    }
}
