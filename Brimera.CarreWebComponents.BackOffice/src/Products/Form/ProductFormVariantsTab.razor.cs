/*
 * Backs a Blazor tab that loads a product's size-by-color configuration matrix and edits it
 * through dialogs. Every change (choosing or removing sizes and colors, bulk operations on a
 * header's cells, copying another product's grid, editing one cell) goes to
 * ProductConfigurationApiService, which answers with the whole updated matrix. Take is the one
 * place where that answer is adopted: it replaces _Matrix, sets or clears _Error, and syncs the
 * model's configurable flag. Most calls pass through RunAsync, which holds _Busy around them;
 * single-cell saves instead go through SaveCellAsync, which the cell dialog invokes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using static Brimera.CarreWebComponents.BackOffice.Products.Dialogs.ChoiceDialog;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form
{
    /// <summary>
    /// The Tab "Variants": the size × color matrix of a product.
    /// The header buttons of a row, a column or the whole grid apply one operation
    /// ("Sell price incl. taxes" / "Product price" / "Cost price" / "Coefficient" /
    /// "Activate" / "Deactivate") to the cells they cover. Every change is saved at once.
    /// </summary>
    [Authorize]
    public partial class ProductFormVariantsTab : ComponentBase
    {
        [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = null!;

        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private ConfigApiService ConfigApi { get; set; } = null!;
        [Inject] private ProductConfigurationApiService ConfigurationApi { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Stays null until the first load finishes; after Take runs it is never null again,
        /// because a failed first load leaves an empty matrix in its place.
        /// </summary>
        private ProductConfigurationMatrix? _Matrix;
        private string? _Error;
        /// <summary>
        /// True only while a RunAsync call is outstanding.
        /// </summary>
        private bool _Busy;
        private bool _ShowDeactivated;

        /// <summary>
        /// Until this load completes _Matrix is null, so the members that dereference it with !
        /// depend on it having loaded first.
        /// </summary>
        protected override async Task OnInitializedAsync() => Take(await ConfigurationApi.GetMatrixApiAsync(Model.Product.ProductId));

        /// <summary>
        /// Linear search over all cells; returns null when no cell exists for that size and color
        /// pair.
        /// </summary>
        private ProductConfigurationCell? CellOf(ProductSize size, ProductColor color) =>
            _Matrix!.Cells.FirstOrDefault(c => c.ProductSizeId == size.ProductSizeId && c.ProductColorId == color.ProductColorId);

        /// <summary>Adopts the fresh matrix — or, when the call failed, keeps what is shown.</summary>
        private void Take(ApiResult<ProductConfigurationMatrix> result)
        {
            // A success without data counts as a failure, so a null matrix is never adopted.
            if (result.IsSuccess && result.Data is not null)
            {
                _Matrix = result.Data;
                _Error = null;

                // The product's configurable flag follows the matrix.
                Model.AdoptConfigurable(result.Data.IsConfigurable);
            }
            else
            {
                // Keeps the matrix already shown; only when nothing was loaded yet does it create
                // an empty one for this product, so the later _Matrix! dereferences still hold.
                _Matrix ??= new ProductConfigurationMatrix { ProductId = Model.Product.ProductId };
                // Falls back to the localized generic error when the API message yields nothing to
                // display.
                _Error = ApiMessages.ForDisplay(result.ErrorMessage) ?? F["Error"];
            }
        }

        private async Task ChooseSizesAsync()
        {
            List<Choice> sizesChoices = ((await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.In_ProductSizes }))
                .Data?.ProductSizes ?? Array.Empty<ProductSize>())
                .Where(s => s.ProductSizeId != Guid.Empty)
                .OrderBy(s => s.SizeIndex)
                .ToList()
                .Select(s => new Choice(s.Name, s.ProductSizeId.ToString()))
                .ToList();
            // The sizes already in the matrix are preselected, so the dialog returns the complete
            // desired set rather than only additions.
            List<string> sizeIds = _Matrix!.Sizes.Select(s => s.ProductSizeId.ToString()).ToList();

            List<Choice>?
            chosen = await ChoiceDialog.AskManyAsync(DialogService, F["ChooseSizes"], sizesChoices, selectedValues: sizeIds);
            // A null result means the dialog was cancelled; nothing is sent.
            if (chosen is null) return;
            await RunAsync(() => ConfigurationApi.SetSizesApiAsync(Model.Product.ProductId, chosen.Select(c => Guid.Parse(c.Value)).ToArray()));
        }

        private async Task ChooseColorsAsync()
        {
            // Same pattern as the sizes, except colors are ordered by name.
            List<Choice> colorsChoices = ((await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.In_ProductSizes }))
                .Data?.ProductColors ?? Array.Empty<ProductColor>())
                .Where(c => c.ProductColorId != Guid.Empty)
                .OrderBy(c => c.Name)
                .ToList()
                .Select(c => new Choice(c.Name, c.ProductColorId.ToString()))
                .ToList();

            List<string> colorIds = _Matrix!.Colors.Select(c => c.ProductColorId.ToString()).ToList();
            List<Choice>? chosen = await ChoiceDialog.AskManyAsync(DialogService, F["ChooseColors"], colorsChoices, selectedValues: colorIds);
            if (chosen is null) return;
            await RunAsync(() => ConfigurationApi.SetColorsApiAsync(Model.Product.ProductId, chosen.Select(c => Guid.Parse(c.Value)).ToArray()));
        }

        /// <summary>Removing an axis removes its whole line of cells.</summary>
        private Task RemoveSizeAsync(ProductSize size) => RunAsync(() =>
            ConfigurationApi.SetSizesApiAsync(Model.Product.ProductId, _Matrix!.Sizes.Where(s => s.ProductSizeId != size.ProductSizeId).Select(s => s.ProductSizeId).ToArray()));

        /// <summary>
        /// Like RemoveSizeAsync, it sends the current axis list minus the one value rather than a
        /// delete call; for example, colors A, B, C with B removed send A and C.
        /// </summary>
        private Task RemoveColorAsync(ProductColor color) => RunAsync(() =>
            ConfigurationApi.SetColorsApiAsync(Model.Product.ProductId, _Matrix!.Colors.Where(c => c.ProductColorId != color.ProductColorId).Select(c => c.ProductColorId).ToArray()));

        /// <summary>Action menu of a row, column or whole-grid header: one operation on the cells it covers.</summary>
        private async Task BulkAsync(string title, Func<ProductConfigurationCell, bool> scope, Func<Task>? remove)
        {
            // The scope predicate picks the header's cells; a row header covering three cells
            // yields three ids, and the bulk request applies to exactly those.
            Guid[] ids = _Matrix!.Cells.Where(scope).Select(c => c.ProductConfigurationId).ToArray();
            // An empty scope opens no menu at all.
            if (ids.Length == 0) return;

            List<Choice> actions =
            [
                new(F["SellPriceInclTax"], "PRICE"),
                new(F["ProductPrice"],     "PRODUCT"),
                new(F["CostPriceExclTax"], "COST"),
                new(F["Coefficient"],      "RATIO"),
                new(F["Activate"],         "ON"),
                new(F["Deactivate"],       "OFF")
            ];
            // Remove is offered only when the caller passed a remove action.
            if (remove is not null)
                actions.Add(new(F["Remove"], "REMOVE"));

            Choice? picked = await ChoiceDialog.AskAsync(DialogService, title, actions);
            if (picked is null) return;

            // Each operation below sets just one field of the request; the other fields keep their
            // default values.
            ProductConfigurationBulkRequest request = new() { ProductId = Model.Product.ProductId, ProductConfigurationIds = ids };
            switch (picked.Value)
            {
                case "PRICE" or "RATIO" or "COST":
                {
                    // A null value means the prompt was cancelled, and the method returns without
                    // sending anything.
                    decimal? value = await NumberPromptDialog.AskAsync(DialogService, $"{title} : {picked.Name}", true);
                    if (value is null) return;
                    if (picked.Value == "PRICE") request.StandardUnitSellPrice = value;
                    else if (picked.Value == "COST") request.UnitCostPriceTaxExcluding = value;
                    else request.Ratio = value;
                    break;
                }
                case "PRODUCT":
                    request.UseProductPrice = true;
                    break;
                case "ON" or "OFF":
                    request.IsActive = picked.Value == "ON";
                    break;
                case "REMOVE":
                    // The message box result is nullable; comparing with true treats a dismissed
                    // box the same as No.
                    if (await DialogService.ShowMessageBoxAsync(F["Warning"], F["RemoveAxisConfirm", title],
                            yesText: F["Yes"], noText: F["No"]) == true)
                        await remove!();
                    // Returns so that REMOVE never falls through to the bulk cell update below.
                    return;
            }
            await RunAsync(() => ConfigurationApi.UpdateCellsApiAsync(request));
        }

        private async Task CopyGridAsync()
        {
            // The chosen product is the source; its grid is copied onto the product being edited.
            Brimera.Objects.ProductLine? source = (await Dialogs.EntryProductDialog.AskAsync(DialogService, F["CopyGrid"]));
            if (source is null) return;
            await RunAsync(() => ConfigurationApi.CopyApiAsync(source.ProductId, Model.Product.ProductId));
        }

        private async Task EditCellAsync(ProductConfigurationCell cell, ProductSize size, ProductColor color)
        {
            // SaveCellAsync is passed in as the dialog's save callback, so saving happens while
            // the dialog is still open.
            DialogParameters<ProductConfigurationCellDialog> parameters = new()
            {
                { x => x.Title, F["CellTitle", Model.Product.Name ?? string.Empty, size.Name, color.Name] },
                { x => x.Cell, cell },
                { x => x.ProductPrice, Model.Product.StandardUnitSellPrice },
                { x => x.Save, SaveCellAsync }
            };
            // Awaits the dialog's Result, so this method completes only once the dialog closes.
            await (await DialogService.ShowAsync<ProductConfigurationCellDialog>(string.Empty, parameters, new DialogOptions
            {
                MaxWidth = MaxWidth.Small, FullWidth = true, CloseOnEscapeKey = true
            })).Result;
        }

        private async Task<string?> SaveCellAsync(ProductConfigurationCellRequest request)
        {
            ApiResult<ProductConfigurationMatrix> result = await ConfigurationApi.UpdateCellApiAsync(request);
            // On failure the message goes back to the dialog and Take is not called, so the tab's
            // matrix and _Error stay as they were.
            if (!result.IsSuccess || result.Data is null)
                return ApiMessages.ForDisplay(result.ErrorMessage) ?? F["Error"];

            Take(result);
            // The dialog, not this component, invokes this callback, so the tab has to request its
            // own re-render.
            StateHasChanged();
            // Null tells the dialog the save succeeded.
            return null;
        }

        private async Task RunAsync(Func<Task<ApiResult<ProductConfigurationMatrix>>> call)
        {
            _Busy = true;
            try
            {
                Take(await call());
            }
            finally
            {
                // Reset in finally so _Busy clears even when the call throws; the exception itself
                // still propagates to the caller.
                _Busy = false;
            }
        }
    }
}
