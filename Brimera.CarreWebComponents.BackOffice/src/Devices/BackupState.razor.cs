/*
 * Loads the cloud backup object-storage state, but only after the current user is confirmed as an
 * administrator. OnInitializedAsync checks the role first, then calls LoadAsync, which keeps
 * either the returned state or the error message in fields for the component's markup to read.
 */
namespace Brimera.CarreWebComponents.BackOffice.Devices;

using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

[Authorize]
public partial class BackupState : ComponentBase
{
    [Inject] private IServiceProvider Services { get; set; } = null!;

    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;

    [Inject] private CloudBackupApiService CloudBackupApi { get; set; } = null!;

    [Inject] private IStringLocalizer<DevicesText> L { get; set; } = null!;

    /// <summary>Pas d'appel réseau tant que l'admin n'est pas confirmé.</summary>
    private bool? _IsAdmin;
    private bool _Loading;
    private string? _Error;
    private CloudBackupObjectStorageState? _State;

    protected override async Task OnInitializedAsync()
    {
        // The role service is optional here: if no IBackOfficeRole is registered, _IsAdmin becomes
        // false rather than failing, and nothing is loaded.
        this._IsAdmin = this.Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role
                        && await role.IsAdminAsync();

        if (this._IsAdmin == true)
        {
            await this.LoadAsync();
        }
    }

    private async Task LoadAsync()
    {
        // A second call while a request is still running returns at once, so loads never overlap.
        if (this._Loading)
        {
            return;
        }

        this._Loading = true;
        this._Error = null;

        ApiResult<CloudBackupObjectStorageState> result = await this.CloudBackupApi.GetObjectStorageStateApiAsync();
        this._Loading = false;

        if (result.IsSuccess)
        {
            this._State = result.Data;
        }
        else
        {
            // On failure the last good _State stays in place; only _Error is set.
            this._Error = result.ErrorMessage;
        }
    }
}
