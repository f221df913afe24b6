/*
 * Backs a cloud-backup settings page that loads the POS machine's connected services once and lets
 * the user check object-storage state on demand. Has answers per-service questions from that list.
 * TestObjectStorageAsync sets three fields that ObjectStorageSummary turns into one status text.
 * ChooseServerAsync shows a server-number picker and passes the pick to a caller-supplied
 * callback.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    /// <summary>
    /// Configures cloud backups without exposing FTP or object-storage secrets.
    /// </summary>
    [Authorize]
    [Route("/settings/cloud-backup")]
    public partial class CloudBackupSettings : ComponentBase
    {
        private List<string> _Services;
        private CloudBackupObjectStorageState _Storage;
        private string _StorageError;
        private bool _Testing;

        [Inject]
        private PosMachineApiService PosMachineApi { get; set; }

        [Inject]
        private CloudBackupApiService CloudBackupApi { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IStringLocalizer<DevicesText> L { get; set; }

        [Inject]
        private EstablishmentCurrency Currency { get; set; }

        private string ObjectStorageSummary
        {
            get
            {
                // The checks run in order: a test in progress first, then a failed test's message,
                // then the last result. So a failure after an earlier success shows the error, not
                // Active.
                if (_Testing)
                    return L["Testing"];
                if (_StorageError != null)
                    return _StorageError;
                return _Storage == null ? L["NotTested"] : _Storage.IsActive ? L["Active"] : L["Inactive"];
            }
        }

        protected override async Task OnInitializedAsync()
        {
            ApiResult<List<string>> services = await PosMachineApi.GetConnectedServicesApiAsync();
            _Services = services.IsSuccess ? services.Data : null;
        }

        private bool Has(string service)
        {
            // If the service list couldn't be loaded, every service counts as present. Names are
            // compared ignoring case.
            return _Services == null || _Services.Contains(service, StringComparer.OrdinalIgnoreCase);
        }

        private async Task TestObjectStorageAsync()
        {
            _Testing = true;
            // Clearing the old error lets the summary show only this run's outcome. A failure
            // keeps the previous _Storage, but the error text hides it.
            _StorageError = null;
            ApiResult<CloudBackupObjectStorageState> result = await CloudBackupApi.GetObjectStorageStateApiAsync();
            _Testing = false;
            if (result.IsSuccess)
            {
                _Storage = result.Data;
            }
            else
            {
                _StorageError = result.ErrorMessage;
            }
        }

        private async Task ChooseServerAsync(int current, int[] servers, Action<int> apply)
        {
            List<ChoiceDialog.Choice> choices = servers.Select(s => new ChoiceDialog.Choice(L["ServerNumber", s], s.ToString())).ToList();
            // Each choice's value is the server number as text, and current is preselected. A
            // cancelled dialog or a null value skips apply.
            ChoiceDialog.Choice chosen = await ChoiceDialog.AskAsync(DialogService, L["ServerIndex"], choices, selectedValue: current.ToString());
            if (chosen != null && chosen.Value != null)
                apply(int.Parse(chosen.Value));
        }
    }
}
