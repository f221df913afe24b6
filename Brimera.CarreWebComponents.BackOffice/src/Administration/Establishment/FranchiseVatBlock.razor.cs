/*
 * Shows a warning block listing the franchise VAT rates with their product counts, plus a button
 * that moves products to the zero VAT rate. ReloadAsync fetches the rates on init and again after
 * a successful update. It is public, so a parent can call it to refresh. Nothing renders when the
 * data is missing or ProductCount is zero or less. The button asks for confirmation, calls
 * SetProductsToZeroVatApiAsync and reports how many products changed.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Establishment;

[Authorize]
public class FranchiseVatBlock : ComponentBase {
    private FranchiseVatRates? _Franchise;
    private bool _Busy;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private TaxApiService TaxApi { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AdministrationText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    protected override Task OnInitializedAsync() => ReloadAsync();

    public async Task ReloadAsync() {
        ApiResult<FranchiseVatRates> result = await TaxApi.GetFranchiseVatRatesApiAsync();
        // Any failure or null data sets the field to null, which hides the whole block instead of
        // showing stale rates.
        _Franchise = result is not null && result.IsSuccess && result.Data != null ? result.Data : null;
        // Needed because a parent can call ReloadAsync from outside a lifecycle event or UI
        // callback.
        StateHasChanged();
    }

    private async Task SetProductsToZeroAsync() {
        if (_Franchise == null)
            return;
        // Without a zero tax name there is no target rate, so it warns and stops before the
        // confirmation prompt.
        if (string.IsNullOrEmpty(_Franchise.ZeroTaxName)) {
            Snackbar.Add(L!["NoZeroTax"], Severity.Warning);
            return;
        }
        bool? confirm = await DialogService.ShowMessageBoxAsync(L!["Confirm"], L!["SetProductsToZeroConfirm", _Franchise.ProductCount, _Franchise.ZeroTaxName], yesText: L!["Yes"], cancelText: L!["No"]);
        // A dismissed box (null) and "No" (false) both abort.
        if (confirm != true)
            return;
        _Busy = true;
        try {
            ApiResult<int> result = await TaxApi.SetProductsToZeroVatApiAsync();
            if (!result.IsSuccess) {
                // ForDisplay may give null, and an empty string is shown instead.
                Snackbar.Add(result.ErrorMessage.ForDisplay() ?? string.Empty, Severity.Error);
                return;
            }
            // Data is the count returned by the API and is inserted into the success text.
            Snackbar.Add(L!["ProductsSetToZero", result.Data], Severity.Success);
            // Refreshes the counts; if ProductCount becomes zero, the block disappears on the next
            // render.
            await ReloadAsync();
        } finally {
            _Busy = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // A local copy, so the alert's fragment reads the same instance this render checked.
        FranchiseVatRates? franchise = _Franchise;
        if (franchise == null || franchise.ProductCount <= 0)
            return;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "grid-column: 1 / -1;");

        builder.OpenComponent<MudAlert>(2);
        builder.AddComponentParameter(3, "Severity", Severity.Warning);
        builder.AddComponentParameter(4, "Dense", true);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => {
            // Rate is a fraction: 0.055 with 12 products gives "5.5 % (12)", and entries are
            // joined with ", ".
            string rates = string.Join(", ", franchise.Rates.Select(r => $"{r.Rate * 100d:0.##} % ({r.ProductCount})"));
            content.AddContent(6, L!["FranchiseRates", rates].Value);
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(7);
        builder.AddComponentParameter(8, "Variant", Variant.Outlined);
        builder.AddComponentParameter(9, "Size", Size.Small);
        builder.AddComponentParameter(10, "Class", "mt-1");
        builder.AddComponentParameter(11, "Disabled", _Busy);
        builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SetProductsToZeroAsync));
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(content => content.AddContent(14, L!["SetProductsToZero"].Value)));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
