namespace Brimera.Objects.Pad
{
    public enum EPadAppearanceMode
    {
        /// <summary>
        /// Same layout names as EKioskAppearanceMode, but a separate type.
        /// </summary>
        Layout1,
        Layout2,
        Layout3,
        // The name another version gives to the default layout.
        Attached = Layout1
    }
}
