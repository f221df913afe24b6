/*
 * Code-behind for a Blazor component that shows a product's stock and its stock movements over a
 * chosen period. On initialization, LoadAsync fetches the stock, then reloads the movements.
 * Adding a movement first asks for a variant when the product's matrix is configurable. It then
 * opens a dialog whose Save callback posts the movement, and reloads everything unless the dialog
 * was canceled. Changing the period reloads only the movements.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

/// <summary>
/// Stock d'un article et détail de ses mouvements sur une période, dans le
/// fiche article.
/// </summary>
[Authorize]
public partial class ProductStockPanel
{
    /// <summary>
    /// L'article dont on montre le stock.
    /// </summary>
    [Parameter, EditorRequired] public Guid ProductId { get; set; }

    /// <summary>
    /// L'unité de l'article, pour libeller les quantités.
    /// </summary>
    [Parameter] public string? UnitCode { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private ProductConfigurationApiService ConfigurationApi { get; set; } = default!;
    [Inject] private StockApiService StockApi { get; set; } = default!;
    [Inject] private IStringLocalizer<StockText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    ProductInStock? _Stock;
    List<ProductStockMovementLine> _Movements = new();
    /// <summary>
    /// The default period runs from the first day of the current month to today, so on the 15th it
    /// covers the 1st to the 15th.
    /// </summary>
    DateTime _Begin = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
    DateTime _End = DateTime.Today;
    /// <summary>
    /// Starts true so the movement list shows as loading until the first fetch ends.
    /// </summary>
    bool _LoadingMovements = true;
    /// <summary>
    /// Compared with the whole days between _Begin and _End: a span of 365 days is accepted, and
    /// 366 is refused.
    /// </summary>
    const int MaxDays = 366;

    string? _Refusal;
    string? _Error;

    protected override Task OnInitializedAsync() => LoadAsync();

    async Task LoadAsync()
    {
        _Error = null;
        var r = await StockApi.GetProductStockAsync(ProductId);
        // On a null or failed response, the previous _Stock stays and _Error is set; movements
        // load either way.
        if (r is not null && r.IsSuccess && r.Data is { } d)
            _Stock = d;
        else
            _Error = ApiMessages.ForDisplay(r?.ErrorMessage);
        await LoadMovementsAsync();
    }

    /// <summary>
    /// Ouvre le dialogue d'ajout d'un mouvement ; pour un article décliné,
    /// on fait d'abord choisir la déclinaison.
    /// </summary>
    async Task AddMovementAsync()
    {
        Guid? cellId = null;
        // If the matrix fetch fails, no dialog opens at all.
        var matrix = await ConfigurationApi.GetMatrixApiAsync(ProductId);
        if (matrix is null || !matrix.IsSuccess)
        {
            Snackbar.Add(ApiMessages.ForDisplay(matrix?.ErrorMessage) ?? L["Error", string.Empty], Severity.Error);
            return;
        }
        if (matrix.Data is { IsConfigurable: true } data)
        {
            // Only created cells are offered, labelled "size / colour". A missing size or colour
            // leaves that side empty. Each value is the configuration id as text, parsed back into
            // a Guid below.
            var cells = data.Cells.Where(c => c.IsCreated)
                .Select(c => new ChoiceDialog.Choice(
                    $"{data.Sizes.FirstOrDefault(s => s.ProductSizeId == c.ProductSizeId)?.Name} / {data.Colors.FirstOrDefault(k => k.ProductColorId == c.ProductColorId)?.Name}",
                    c.ProductConfigurationId.ToString())).ToList();
            if (cells.Count == 0)
            {
                Snackbar.Add(L["NoActiveVariant"], Severity.Warning);
                return;
            }
            var chosen = await ChoiceDialog.AskAsync(DialogService, L["ChooseVariant"], cells);
            // Null means the choice dialog was dismissed, so nothing is added.
            if (chosen is null)
                return;
            cellId = Guid.Parse(chosen.Value);
        }

        var p = new DialogParameters<StockMovementDialog>
        {
            { x => x.Title, L["AddMovement"].Value },
            { x => x.ProductId, ProductId },
            { x => x.ProductConfigurationId, cellId },
            { x => x.UnitCode, UnitCode },
            { x => x.Save, (StockMovementRequest r) => SaveMovementAsync(r) },
        };
        var dlg = await DialogService.ShowAsync<StockMovementDialog>(string.Empty, p,
            new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true });
        var result = await dlg.Result;
        // Stock and movements are refetched only when the dialog was closed without canceling.
        if (result is not null && !result.Canceled)
            await LoadAsync();
    }

    /// <summary>
    /// Enregistre le mouvement ; renvoie le message d'erreur à afficher dans
    /// le dialogue, ou null si l'enregistrement a réussi.
    /// </summary>
    async Task<string?> SaveMovementAsync(StockMovementRequest request)
    {
        var r = await StockApi.AddMovementApiAsync(request);
        // Unlike LoadAsync, this uses the response without a null check.
        return !r.IsSuccess ? ApiMessages.ForDisplay(r.ErrorMessage) : null;
    }

    Task SelectPeriodAsync((DateTime Begin, DateTime End) range)
    {
        _Begin = range.Begin.Date;
        // Time parts are dropped, and an end after today is clamped to today.
        _End = range.End > DateTime.Today ? DateTime.Today : range.End.Date;
        return LoadMovementsAsync();
    }

    /// <summary>
    /// Charge les mouvements sur la période courante ; refusé si elle dépasse
    /// un an, on demande alors de la resserrer et on présente un tableau vide.
    /// </summary>
    async Task LoadMovementsAsync()
    {
        // For example, a begin on the 1st and an end 366 days later gives a refusal, an empty
        // table and no loading state.
        _Refusal = (_End - _Begin).Days >= MaxDays ? L["PeriodTooLong", MaxDays].Value : null;
        if (_Refusal is not null)
        {
            _Movements = new List<ProductStockMovementLine>();
            _LoadingMovements = false;
            return;
        }
        _LoadingMovements = true;
        var r = await StockApi.GetProductMovementsAsync(new ProductStockMovementFilter
        {
            ProductId = ProductId,
            BeginDate = _Begin,
            EndDate = _End.AddDays(1),
        });
        // Movements are shown newest first. Null data gives an empty list, and a failure also
        // empties the list without setting any message.
        _Movements = r.IsSuccess
            ? (r.Data ?? Array.Empty<ProductStockMovementLine>()).OrderByDescending(m => m.CreateDate).ToList()
            : new List<ProductStockMovementLine>();
        _LoadingMovements = false;
    }
}
