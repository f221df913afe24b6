/*
 * Lists back-office users with their roles and seller status, and lets an operator add or edit
 * them. On first render it reads the business configuration to decide whether role security is
 * used, then loads users and roles together. Those two lists feed a filtered, sorted view and the
 * subtitles built from role ids. Adding or editing opens a user form dialog with the same roles
 * and setting, then reloads both lists so the view reflects the saved data.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Security.Cryptography;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Users;

public partial class UserList : ComponentBase
{
    private const string SysAdminLogin = "SYSADMIN";

    [Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = null!;

    private List<User> _Users = new();
    private List<Role> _Roles = new();
    private bool _Loading = true;
    private bool _ShowInactive;
    private bool _UseRoleSecurity;
    private string _Search = string.Empty;
    private string? _LoadError;

    /// <summary>
    /// Recomputed on every access: inactive users are hidden unless shown, the trimmed search
    /// matches anywhere in the login ignoring case, and rows are ordered by login.
    /// </summary>
    private List<User> Filtered =>
        _Users.Where(u =>
                (_ShowInactive || u.IsActive) &&
                (string.IsNullOrWhiteSpace(_Search) || u.Login.Contains(_Search.Trim(), StringComparison.CurrentCultureIgnoreCase)))
            .OrderBy(u => u.Login).ToList();

    /// <summary>The user's avatar asset (defaults to "useranonym").</summary>
    internal static string AvatarUrl(string? imageSource) =>
        $"_content/Brimera.CarreWebComponents/images/users/{(string.IsNullOrWhiteSpace(imageSource) ? "useranonym" : imageSource.ToLowerInvariant())}.png";

    /// <summary>Row subtitle: role names and seller status.</summary>
    private string Subtitle(User user) =>
        $"{RoleNames(user)} · {L[user.SalesManagement ? "Seller" : "NotSeller"]}";

    /// <summary>
    /// A role id with no matching loaded role is shown as the raw id, so a user with ids "a" and
    /// "x" where only "a" is known might read "Admin, x".
    /// </summary>
    private string RoleNames(User user) =>
        string.Join(", ", (user.UserRoles ?? new List<string>())
            .Select(id => _Roles.FirstOrDefault(r => r.RoleId == id)?.Name ?? id));

    protected override async Task OnInitializedAsync()
    {
        var configResult = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(
            SystemConfigurationItem.BusinessConfigurationData.Code);

        // With no configuration data, role security stays off.
        if (configResult.Data is { } Configuration)
        {
            _UseRoleSecurity = new BusinessConfigurationSystemConfigurationStateManager(Configuration).Data.UseRoleSecurity;
        }

        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        _Loading = true;
        _LoadError = null;

        // Users and roles are fetched one after the other, and both must succeed before either
        // list is replaced.
        var users = await UserApiService.GetAllUsersAsync();
        var roles = await RoleApiService.GetAllRolesAsync();

        if (users is not null && users.IsSuccess && roles is not null && roles.IsSuccess)
        {
            // System users are dropped here, which is why the SYSADMIN login is checked separately
            // when adding.
            _Users = (users.Data ?? new List<User>()).Where(u => !u.IsSystem).ToList();
            _Roles = roles.Data ?? new List<Role>();
        }
        else
        {
            // On failure the previous lists are kept; the users' message wins, falling back to the
            // roles' message.
            _LoadError = users?.ErrorMessage ?? roles?.ErrorMessage;
        }

        _Loading = false;
    }

    // ------------------------------------------------------------------ actions

    private async Task AddAsync()
    {
        var login = await TextPromptDialog.AskAsync(DialogService, L["NewUser"], L["Login"]);

        if (login is null || string.IsNullOrWhiteSpace(login))
        {
            return;
        }

        login = login.Trim();

        // Duplicates are compared without case against loaded users, so "bob" clashes with an
        // existing "Bob".
        if (_Users.Any(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase))
            || string.Equals(login, SysAdminLogin, StringComparison.OrdinalIgnoreCase))
        {
            Snackbar.Add(L["LoginExists", login], Severity.Warning);
            return;
        }

        // Only an administrator may create the built-in ADMIN login.
        if (login == "ADMIN" && !(Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole backOfficeRole
            && await backOfficeRole.IsAdminAsync()))
        {
            // Records the denied attempt before warning the operator.
            Services.ObservePermission(UserPermission.CreateAdmin, false, "UserList.CreateAdmin");
            Snackbar.Add(L["CannotCreateAdmin"], Severity.Warning);
            return;
        }

        // ADMIN gets a fixed id while any other login gets a fresh one; the 12 random bytes give a
        // 16-character Base64 initial password.
        var user = new User
        {
            UserId = login == "ADMIN" ? new Guid("00000000-0000-0000-0000-000000000001") : Guid.NewGuid(),
            Login = login,
            Password = Convert.ToBase64String(RandomNumberGenerator.GetBytes(12)),
            ImageSource = "User3",
            IsActive = true,
            UserApplications = EUserApplication.BackOffice,
            UserRoles = new List<string> { Role.User },
            Options = new UserOptions()
        };

        // The list is reloaded only when the dialog reports success, so a cancelled creation
        // changes nothing.
        var Ok = await UserFormDialog.OpenAsync(DialogService, user, _Roles, isNew: true, useRoleSecurity: _UseRoleSecurity);

        if (Ok)
        {
            await LoadAsync();
        }
    }

    private async Task EditAsync(User user)
    {
        await UserFormDialog.OpenAsync(DialogService, user, _Roles, isNew: false, useRoleSecurity: _UseRoleSecurity);
        // Reloads whatever the dialog returns, discarding any unsaved changes the dialog made to
        // the passed user object.
        await LoadAsync();
    }
}
