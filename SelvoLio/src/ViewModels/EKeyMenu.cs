namespace SelvoLio.ViewModels;

/// <summary>
/// What the key menu asks the keyboard editor to do with the tapped key.
/// </summary>
public enum EKeyMenu
{
    Normal,
    Add,
    Delete,
    OneMoveOnly,
    ManyMove,
}
