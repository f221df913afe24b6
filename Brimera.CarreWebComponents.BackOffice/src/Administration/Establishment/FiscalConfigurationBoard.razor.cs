/*
 * A routed Blazor page, open only to authorized users, that loads the establishment's fiscal
 * configuration from the business-entity API. It lets the user edit the tax regime, VAT on debits,
 * the currency and which sales types are on-site, then sends those edits for validation. Loading
 * copies the returned state into editable fields; on failure it only sets an error message and the
 * fields keep their defaults. Validation builds one request from the fields plus the loaded
 * modified date, and on success reloads the page state and then the franchise block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Establishment;

/// <summary>
/// Configuration fiscale de l'établissement : régime de TVA, encaissement de la TVA,
/// devise et types de ventes encaissés sur place.
/// </summary>
[Authorize]
[Route("/settings/fiscal-configuration")]
public partial class FiscalConfigurationBoard : ComponentBase
{
    /// <summary>
    /// Last state returned by the API; it stays null when loading fails, which turns validation
    /// into a no-op.
    /// </summary>
    private FiscalConfigurationState? _State;
    private IReadOnlyList<FiscalConfigurationSalesType> _SalesTypes = [];
    /// <summary>
    /// Ids of the sales types ticked as on-site; as a set, ticking the same id twice keeps one
    /// entry.
    /// </summary>
    private readonly HashSet<Guid> _OnSite = [];
    /// <summary>
    /// Franchise child block; each use checks it for null because it may not be set.
    /// </summary>
    private FranchiseVatBlock? _Franchise;
    private List<string> _Reasons = [];
    private string? _Error;
    private string _Currency = "EUR";
    private int _TaxRegime = 1;
    private bool _VatOnDebits;
    private bool _Busy;

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;

    [Inject] private BusinessEntityApiService BusinessEntityApi { get; set; } = default!;
    [Inject] private IStringLocalizer<AdministrationText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>Régimes de TVA proposés.</summary>
    private static readonly int[] S_TaxRegimes = [1, 2, 3, 4];

    private static readonly string[] S_Currencies = ["EUR", "CHF"];

    protected override async Task OnInitializedAsync()
    {
        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        var result = await BusinessEntityApi.GetFiscalConfigurationAsync();
        // Treats both an unsuccessful result and a successful one without data as a load failure.
        if (result is not { IsSuccess: true } || result.Data is not { } state)
        {
            _Error = L["LoadFailed", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty];
            return;
        }

        _State = state;
        _TaxRegime = state.TaxRegime;
        _VatOnDebits = state.VatOnDebits;
        _Currency = state.CurrencyCode;
        _SalesTypes = state.SalesTypes;
        // Cleared before refilling so a reload drops ids that are no longer marked on-site.
        _OnSite.Clear();
        _OnSite.UnionWith(state.SalesTypes.Where(t => t.IsOnSite).Select(t => t.SalesTypeId));
    }

    private async Task SetTaxRegimeAsync(int regime)
    {
        _TaxRegime = regime;
        if (_Franchise is not null) await _Franchise.ReloadAsync();
    }

    private void SetOnSite(Guid id, bool value)
    {
        if (value) _OnSite.Add(id);
        else _OnSite.Remove(id);
    }

    private async Task ValidateAsync()
    {
        if (_State is null) return;
        _Busy = true;
        // Cleared up front so a successful run leaves no reasons from an earlier failure.
        _Reasons = [];
        try
        {
            var result = await BusinessEntityApi.ValidateFiscalConfigurationAsync(new FiscalConfigurationRequest
            {
                TaxRegime = _TaxRegime,
                VatOnDebits = _VatOnDebits,
                CurrencyCode = _Currency,
                OnSiteSalesTypeIds = [.. _OnSite],
                BusinessEntityModifiedDate = _State.BusinessEntityModifiedDate,
            });

            if (!result.IsSuccess)
            {
                // A failure always yields exactly one reason, so reading index 0 below is valid
                // even when the message is empty.
                _Reasons = [ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty];
                Snackbar.Add(L["FiscalNotValidated"] + " " + _Reasons[0], Severity.Warning, o => o.RequireInteraction = true);
                return;
            }

            Snackbar.Add(L["FiscalValidated"], Severity.Success);
            // Reloading refreshes the state, including the modified date sent by the next
            // validation.
            await LoadAsync();
            // Le bloc franchise est rechargé pour montrer les valeurs conservées.
            if (_Franchise is not null) await _Franchise.ReloadAsync();
        }
        finally
        {
            // Placed in finally so the busy flag is reset even if the API call throws.
            _Busy = false;
        }
    }
}
