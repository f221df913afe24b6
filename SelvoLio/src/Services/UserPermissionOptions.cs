namespace SelvoLio.Services;

/// <summary>
/// The options of MauiUserPermissions: how the permission checks run (Off unless configured).
/// </summary>
public class UserPermissionOptions
{
    public UserPermissionMode Mode { get; set; }
}
