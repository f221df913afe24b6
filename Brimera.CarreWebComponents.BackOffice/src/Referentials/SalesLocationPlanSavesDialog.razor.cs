/*
 * Loads the two save slots of the sales location plan when the dialog opens, showing the error and
 * cancelling the dialog if that fails. Saving and restoring share one path: a message box names
 * the slot and its last save time, and on confirmation the matching API call runs with the slot
 * number. A successful call replaces the held saves with the returned data and shows a localized
 * success message. `_Busy` is set while a call runs, and `_Restored` records whether any restore
 * has succeeded.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;


using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;

namespace Brimera.CarreWebComponents.BackOffice.Referentials
{
    [Authorize]
    public partial class SalesLocationPlanSavesDialog
    {
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

        private SalesLocationPlanSaves? _Saves;
        private bool _Busy;
        private bool _Restored;

        protected override async Task OnInitializedAsync()
        {
            ApiResult<SalesLocationPlanSaves> result = await SalesLocationItemApi.GetSalesLocationPlanSavesApiAsync();
            if (result.IsSuccess)
            {
                // Success with null data still yields an empty saves object, so the dialog renders
                // with no save dates.
                _Saves = result.Data ?? new SalesLocationPlanSaves();
            }
            else
            {
                Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty, Severity.Error);
                // Nothing was loaded, so the dialog is closed.
                MudDialog.Cancel();
            }
        }

        private Task SaveAsync(int slot)
            => ConfirmedAsync (slot, "PlanSaveConfirm", SalesLocationItemApi.SaveSalesLocationPlanApiAsync, "PlanSaved", false);

        private Task RestoreAsync(int slot)
            => ConfirmedAsync (slot, "PlanRestoreConfirm", SalesLocationItemApi.RestoreSalesLocationPlanApiAsync, "PlanRestored", true);

        private async Task ConfirmedAsync (int slot, string confirmKey, Func<int, Task<ApiResult<SalesLocationPlanSaves>>> action, string doneKey, bool restores)
        {
            // Slot 1 reads `Save1Date` and any other number reads `Save2Date`; the "g" format
            // shows short date and time, or the never-saved text when there is no date.
            DateTime? savedAt = slot == 1 ? _Saves?.Save1Date : _Saves?.Save2Date;
            bool? confirmed = await DialogService.ShowMessageBoxAsync(L["PlanSavesTitle"],
                L[confirmKey, slot, savedAt?.ToString("g") ?? L["PlanSaveNever"].Value], L["Yes"], null, L["Cancel"]);
            // A dismissed box gives null, which aborts just as Cancel does.
            if (confirmed != true)
                return;

            _Busy = true;
            try
            {
                ApiResult<SalesLocationPlanSaves> result = await action(slot);
                if (!result.IsSuccess || result.Data is null)
                {
                    Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty, Severity.Error);
                    return;
                }
                _Saves = result.Data;
                // Or-assignment means one successful restore keeps this true; later saves cannot
                // clear it.
                _Restored |= restores;
                Snackbar.Add(L[doneKey, slot], Severity.Success);
            }
            finally
            {
                // Runs even when the call throws, so the busy flag never stays set.
                _Busy = false;
            }
        }
    }
}
