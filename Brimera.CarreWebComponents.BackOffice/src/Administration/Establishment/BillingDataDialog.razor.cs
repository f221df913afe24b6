/*
 * Loads the business-entity-data configuration state when the dialog initializes and wraps it in a
 * manager that SaveAsync synchronizes and persists. If loading fails, it shows a localized error
 * and cancels the dialog, so _Manager stays null. After the first render, extra-small viewports
 * get a narrower line width. ShowAsync opens it as a medium, full-width dialog.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Establishment;

[Authorize]
public partial class BillingDataDialog : ComponentBase
{
    [CascadingParameter] IMudDialogInstance MudDialog { get; set; }
    [Inject] IBrowserViewportService Viewport { get; set; }
    [Inject] ISnackbar              Snackbar { get; set; }
    [Inject] SystemConfigurationStateApiService ConfigApi { get; set; }
    [Inject] IStringLocalizer<AdministrationText> L { get; set; }
    [Inject] EstablishmentCurrency Currency { get; set; }

    BusinessEntityDataSystemConfigurationStateManager _Manager;

    protected override async Task OnInitializedAsync()
    {
        var r = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(
            SystemConfigurationItem.BusinessEntityData.Code);

        // A null response, a failed call, or Data that is not a SystemConfigurationState all fall
        // through to the error path.
        if (r != null && r.IsSuccess && r.Data is SystemConfigurationState v)
        { _Manager = new BusinessEntityDataSystemConfigurationStateManager(v); return; }

        // The null-conditional covers a null response; a missing message becomes an empty string.
        Snackbar.Add(L["LoadFailed", r?.ErrorMessage ?? string.Empty], Severity.Error);
        MudDialog.Cancel();
    }

    async Task SaveAsync()
    {
        // The manager is synchronized first, and then its SystemConfigurationState is what gets
        // saved.
        _Manager.Synchronize();
        var r = await ConfigApi.SaveSystemConfigurationStateApiAsync(_Manager.SystemConfigurationState);
        // On failure the dialog stays open so the user can retry.
        if (r.IsSuccess) MudDialog.Close();
        else Snackbar.Add(L["SaveError", r.ErrorMessage ?? string.Empty], Severity.Error);
    }

    int _CharsPerLine = 110;
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The breakpoint is queried only once, and StateHasChanged forces a re-render because
        // changing a field here does not trigger one.
        if (firstRender && await Viewport.GetCurrentBreakpointAsync() == Breakpoint.Xs)
        { _CharsPerLine = 25; StateHasChanged(); }
    }

    // Hauteur en lignes : compte de retours à la ligne + enroulement, 4–14 lignes.
    static int TermsLines(string text, int charsPerLine) =>
        Math.Clamp((text ?? string.Empty).Split('\n').Sum(line => 1 + line.Length / charsPerLine), 4, 14);

    /// <summary>
    /// BackdropClick is false, so clicking outside does not dismiss the dialog.
    /// </summary>
    public static Task ShowAsync(IDialogService dialogService, string title) =>
        dialogService.ShowAsync<BillingDataDialog>(title, new DialogOptions
        {
            MaxWidth      = MaxWidth.Medium,
            FullWidth     = true,
            BackdropClick = false
        });
}
