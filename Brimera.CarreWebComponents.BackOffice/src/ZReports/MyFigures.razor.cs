/*
 * Fetches the current user's login through Role when the component initializes, then clears the
 * loading flag once the login arrives.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

[Authorize]
public partial class MyFigures
{
    private string? _UserLogin;
    private bool _Loading = true;

    protected override async Task OnInitializedAsync()
    {
        _UserLogin = await Role.GetUserLoginAsync();
        _Loading = false;
    }
}
