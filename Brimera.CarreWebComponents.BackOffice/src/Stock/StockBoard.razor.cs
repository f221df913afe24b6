/*
 * Lists stock-managed products for a back-office view, filters them in memory and formats their
 * quantities and thresholds. LoadAsync fetches the lines, keeps the stock-bound ones and sets the
 * _Loading and _Error flags. It runs at initialization and again after an inventory close
 * succeeds. Visible re-applies the category, brand, supplier, below-threshold and search filters
 * each time it is read, and Distinct builds combo options from the loaded list. OpenAsync shows
 * the stock dialog only when the "stock-product" feature is supported.
 */
using System.Collections.Generic;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

/// <summary>
/// Stock board — the read-only inventory view: every stock-managed product
/// with its on-hand quantity, thresholds, pending-order load and last
/// inventory. Clicking a row opens the product-stock dialog (the stock sheet).
/// </summary>
[Authorize]
[Route("/stock")]
public partial class StockBoard : ComponentBase
{
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 2H4c-1 0-2 .9-2 2v3.01c0 .72.43 1.34 1 1.69V20c0 1.1 1.1 2 2 2h14c.9 0 2-.9 2-2V8.7c.57-.35 1-.97 1-1.69V4c0-1.1-1-2-2-2zm-5 12H9v-2h6v2zm5-7H4V4l16-.02V7z\"/>";
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private StockApiService StockApi { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private IPosFeatures Features { get; set; } = default!;
    [Inject] private ProductApiService ProductApi { get; set; } = default!;
    [Inject] private IStringLocalizer<StockText> L { get; set; } = default!;

    /// <summary>Currency formatter for the footer totals.</summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Holds only lines flagged IsStockBinding, sorted by category then name. A failed load keeps
    /// the previous list instead of clearing it.
    /// </summary>
    private List<ProductLine> _Products = new();
    /// <summary>
    /// Starts true, so the board counts as loading until the first LoadAsync finishes.
    /// </summary>
    private bool _Loading = true;
    private string? _Search, _Error;
    /// <summary>
    /// When set, Visible keeps only products for which IsBelow is true.
    /// </summary>
    private bool _BelowOnly;

    /// <summary>The dynamic combo sources: the distinct non-empty values of one column.</summary>
    private IEnumerable<string> Distinct(Func<ProductLine, string?> select) =>
        _Products.Select(select).Where(name => !string.IsNullOrEmpty(name)).Select(name => name!).Distinct().Order();
    /// <summary>
    /// A null value means that column is not filtered. Otherwise the match is exact equality on the
    /// name, so case matters.
    /// </summary>
    private string? _Category, _Brand, _Supplier;

    /// <summary>The filtered working list.</summary>
    private IEnumerable<ProductLine> Visible => _Products
        .Where(p => _Category == null || p.ProductCategoryName == _Category)
        .Where(p => _Brand == null || p.BrandName == _Brand)
        .Where(p => _Supplier == null || p.SupplierName == _Supplier)
        .Where(p => !_BelowOnly || IsBelow(p))
        .Where(p => string.IsNullOrWhiteSpace(_Search) || Matches(p, _Search.Trim()));

    /// <inheritdoc />
    protected override Task OnInitializedAsync() => LoadAsync();

    /// <summary>Closes the stock inventory and reloads the board.</summary>
    private async Task CloseInventoryAsync()
    {
        // The message box returns a nullable bool, so cancelling or dismissing it does not
        // proceed; only an explicit true continues.
        var ok = await DialogService.ShowMessageBoxAsync(
            L["CloseStockInventory"], L["CloseStockInventoryConfirm"], L["Valid"], cancelText: L["Cancel"]);
        if (ok != true) return;
        var r = await StockApi.CloseStockInventoryApiAsync();
        if (!r.IsSuccess)
        {
            // Prefers the server's display message and falls back to the localized "Error" text
            // with an empty argument. The board is not reloaded on failure.
            Snackbar.Add(ApiMessages.ForDisplay(r.ErrorMessage) ?? L["Error", string.Empty], Severity.Error);
            return;
        }
        Snackbar.Add(L["StockInventoryClosed"], Severity.Success);
        // Re-fetches the product lines only after the close succeeded.
        await LoadAsync();
    }

    /// <summary>Loads every stock-managed product (server-side filter).</summary>
    private async Task LoadAsync()
    {
        _Loading = true;
        // Clears any earlier error so a retry that succeeds shows no stale message.
        _Error = null;
        // The server filters on IsStockManagement; the IsStockBinding filter below is applied on
        // the client.
        var r = await ProductApi.GetProductLinesApiAsync(new ProductFilters { IsStockManagement = true });
        // Requires both success and a non-null ProductLines list. A successful response with no
        // list takes the error branch.
        if (r is { IsSuccess: true, Data.ProductLines: { } l })
            _Products = l.Where(p => p.IsStockBinding)
              .OrderBy(p => p.ProductCategoryName).ThenBy(p => p.Name).ToList();
        else
            _Error = ApiMessages.ForDisplay(r!.ErrorMessage);
        _Loading = false;
    }

    /// <summary>
    /// Only a positive LowLevel counts, and a missing quantity is treated as 0. For example,
    /// LowLevel 5 with QtyInStock null gives 0 &lt;= 5, so the product is below. QtyInStock 5 is
    /// also below because the test is &lt;=. A LowLevel of null or 0 never marks a product below.
    /// </summary>
    internal static bool IsBelow(ProductLine product) =>
        product.LowLevel is > 0 && (product.QtyInStock ?? 0) <= product.LowLevel;

    /// <summary>A quantity with its unit, or "N/A" when there was never a stock entry.</summary>
    internal static string Qty(decimal? qty, string? unit) => qty is not { } v ? "N/A"
        : $"{v:0.###}{(string.IsNullOrWhiteSpace(unit) ? string.Empty : " " + unit)}";

    /// <summary>A plain number for the threshold cells; null when never set.</summary>
    private static string? Level(decimal? level) => level is > 0 ? level.Value.ToString("0.###") : null;

    /// <summary>The shared "not applicable" class for the threshold / pending cells.</summary>
    private static string? NaClass(object? value) => value == null ? "st-na" : null;

    /// <summary>
    /// Name and category are compared with current-culture case-insensitive rules, barcode and
    /// internal code ordinally ignoring case. A null field is a non-match. Visible passes the
    /// search already trimmed.
    /// </summary>
    private static bool Matches(ProductLine product, string search) =>
        (product.Name?.Contains(search, StringComparison.CurrentCultureIgnoreCase) ?? false)
        || (product.ProductCategoryName?.Contains(search, StringComparison.CurrentCultureIgnoreCase) ?? false)
        || (product.BarCode?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false)
        || (product.InternalCode?.Contains(search, StringComparison.OrdinalIgnoreCase) ?? false);

    /// <summary>Opens the stock sheet for a product (no-op without the capability).</summary>
    private Task OpenAsync(ProductLine product) =>
        Features.Supports("stock-product")
            ? DialogService.ShowAsync<ProductStockDialog>(
                L["StockCard", product.Name],
                new DialogParameters<ProductStockDialog> { { x => x.Product, product } },
                new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true, CloseOnEscapeKey = true, CloseButton = true })
            : Task.CompletedTask;
}
