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
        Attached = Layout1,
        // The names the pad settings give to the three profiles, in this order.
        Pinpad = Layout1,
        NumericKeypad = Layout2,
        Rooms = Layout3
    }
}
