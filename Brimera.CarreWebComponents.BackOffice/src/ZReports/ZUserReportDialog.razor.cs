/*
 * A dialog component that returns a login and a report kind. Callers open it through the static
 * AskAsync. On initialization, the login starts at the caller's current login. The offered list
 * holds the active users' logins in sorted order, and the current login is placed first if it is
 * missing. If the user request fails, the list holds only the current login.
 */
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

public partial class ZUserReportDialog : ComponentBase {

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

    [Inject] private UserApiService UserApi { get; set; } = default!;

    [Parameter, EditorRequired] public string CurrentLogin { get; set; } = string.Empty;

    private string _Login = string.Empty;
    private List<string>? _Users;
    private EUserReportKind _Kind;

    public static async Task<(string Login, EUserReportKind Kind)?> AskAsync(IDialogService dialogService, string title, string currentLogin) {
        DialogParameters<ZUserReportDialog> parameters = new DialogParameters<ZUserReportDialog>
        {
            { x => x.CurrentLogin, currentLogin }
        };
        DialogOptions options = new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraSmall,
            FullWidth = true
        };
        IDialogReference dialog = await dialogService.ShowAsync<ZUserReportDialog>(title, parameters, options);
        DialogResult? result = await dialog.Result;
        // Only a non-cancelled result whose Data is a (string, EUserReportKind) tuple is returned;
        // any other data gives null.
        return result is { Canceled: false, Data: ValueTuple<string, EUserReportKind> selection }
            ? selection
            : null;
    }

    protected override async Task OnInitializedAsync() {
        _Login = CurrentLogin;
        ApiResult<List<User>> usersResult = await UserApi.GetAllUsersAsync();
        List<string> users = usersResult is { IsSuccess: true, Data: { } all }
            ? all.Where(user => user.IsActive).Select(user => user.Login).Order().ToList()
            : new List<string>();
        // Example: with active logins [ann, bob] and current login zed, the list becomes [zed,
        // ann, bob]; with current login ann it stays [ann, bob].
        _Users = users.Contains(CurrentLogin) ? users : new List<string>(users.Count + 1) { CurrentLogin, }.Concat(users).ToList();
    }

}
