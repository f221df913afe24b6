using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// The back office's role of the person at the till: the user logged in on it, as one of the three normalised
/// roles (nobody logged in is a plain user).
/// </summary>
public sealed class TillBackOfficeRole(UserService users) : IBackOfficeRole
{
    public Task<bool> IsAdminAsync() => Task.FromResult(NormalizedRoles.Of(users.GetCurrentUser()) == ENormalizedRole.Admin);

    public Task<string> GetRoleAsync() => Task.FromResult(NormalizedRoles.Of(users.GetCurrentUser()).ToString());

    public Task<string> GetUserLoginAsync() => Task.FromResult(users.GetCurrentUser()?.Login);
}
