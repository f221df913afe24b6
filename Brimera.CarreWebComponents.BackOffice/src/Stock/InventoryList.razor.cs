/*
 * Shows inventory sheets from the last 60 months for one selected campaign, and lets the user
 * create a sheet or close a campaign. LoadAsync fills the shared sheet and campaign lists that
 * Sheets filters on. The create dialog saves through CreateSheetAsync. A successful close reloads,
 * so the lists and the selection are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

// Campaign selector + list of inventory sheets, newest first; creating asks the campaign
// first. The footer totals cover the sheets of the selected campaign.
public partial class InventoryList : ComponentBase
{
    /// <summary>
    /// Sorted newest first by LoadAsync and replaced as a whole on each successful load.
    /// </summary>
    private List<InventoryForm> _Forms = new();
    /// <summary>
    /// Distinct non-empty RefData values in sheet order, so the first entry is the campaign of the
    /// newest sheet.
    /// </summary>
    private List<string> _Campaigns = new();
    /// <summary>
    /// Null when no sheet has a campaign; Sheets then keeps only sheets whose RefData is null.
    /// </summary>
    private string? _Campaign;
    private bool _Loading;
    private string? _Error;

    private IEnumerable<InventoryForm> Sheets => _Forms.Where(f => f.RefData == _Campaign);

    protected override Task OnInitializedAsync()
    {
        return LoadAsync();
    }

    // Campaign first, then the sheet-creation screen with it pre-set.
    private async Task NewSheetAsync()
    {
        DialogParameters<InventoryFormDialog> Parameters = new()
            {
                { x => x.Campaigns, _Campaigns },
                { x => x.DefaultCampaign, _Campaign },
                { x => x.Save, CreateSheetAsync },
            };
        IDialogReference Dialog = await DialogService.ShowAsync<InventoryFormDialog>(string.Empty, Parameters, new DialogOptions { MaxWidth = MaxWidth.Medium, FullWidth = true, CloseOnEscapeKey = true });
        DialogResult? Result = await Dialog.Result;
        // Only a confirmed dialog that returns a Guid opens the new sheet; a cancel or any other
        // data stays on the list.
        if (Result is not null && !Result.Canceled
                && Result.Data is Guid Id)
        {
            NavigationManager.NavigateTo($"stock/inventory/{Id}");
        }
    }

    // Campaign close; asks before closing.
    private async Task CloseCampaignAsync()
    {
        // The is-not-true check treats a dismissed box (null) the same as a refusal.
        if (await DialogService.ShowMessageBoxAsync(L["CloseCampaign"], L["CloseCampaignConfirm", _Campaign ?? string.Empty], yesText: L["Valid"], cancelText: L["Cancel"]) is not true)
        {
            return;
        }

        ApiResult<InventoryCloseCampaignResult> Result = await StockApi.CloseInventoryCampaignApiAsync(_Campaign);
        if (!Result.IsSuccess)
        {
            Snackbar.Add(ApiMessages.ForDisplay(Result.ErrorMessage) ?? L["Error", string.Empty], Severity.Error);
            return;
        }
        // Shows the archived count, or 0 when no data came back, then reloads so the campaigns and
        // selection match the server.
        Snackbar.Add(L["CampaignClosed", Result.Data?.Archived ?? 0], Severity.Success);
        await LoadAsync();
    }

    private async Task<string?> CreateSheetAsync(InventoryNewFormRequest Request)
    {
        ApiResult<InventoryFormResult> Result = await StockApi.NewInventoryFormApiAsync(Request);
        // Null signals success to the caller; otherwise it returns the displayable error text.
        return Result.IsSuccess ? null : ApiMessages.ForDisplay(Result.ErrorMessage);
    }



    private async Task LoadAsync()
    {
        _Loading = true;
        _Error = null;
        ApiResult<InventoryFormGetResult> Result = await StockApi.GetInventoryFormsAsync(new() { BeginCreateDate = DateTime.Today.AddMonths(-60) });
        if (Result is not null && Result.IsSuccess && Result.Data is not null)
        {
            _Forms = (Result.Data.InventoryForms ?? Array.Empty<InventoryForm>()).OrderByDescending(f => f.CreateDate).ToList();
            _Campaigns = _Forms.Select(f => f.RefData!).Where(c => !string.IsNullOrEmpty(c)).Distinct().ToList();
            // Keeps the current campaign across reloads while it still exists; otherwise it falls
            // back to the newest sheet's campaign.
            if (_Campaign is null || !_Campaigns.Contains(_Campaign))
            {
                _Campaign = _Campaigns.FirstOrDefault();
            }
        }
        else
        {
            _Error = ApiMessages.ForDisplay(Result!.ErrorMessage);
        }
        _Loading = false;
    }

}
