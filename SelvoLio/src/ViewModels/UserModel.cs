/*
 * Wraps a User for list binding, adding a selection flag and a comma-joined role label as
 * observable properties.
 */
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class UserModel : ObservableObject
{
    public UserModel(User user)
    {
        _User = user;
        // Roles are joined once here, so two roles A and B show as "A, B".
        RoleName = string.Join(", ", user.UserRoles);
    }

    [ObservableProperty]
    private User _User;

    [ObservableProperty]
    private bool _IsSelected;

    [ObservableProperty]
    private string _RoleName;
}
