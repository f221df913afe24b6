/*
 * Shows and edits the recipe sheet of the product in the form, with the sheet loaded from the
 * server when the tab starts. Add, quantity change, removal and portion edits each ask through a
 * dialog and then go through RunAsync, which raises _Busy, awaits the API call and hands the
 * returned sheet to Take. Take keeps that sheet, or an error message, and copies the sheet's cost
 * and allergens onto Model.Product when the sheet has a RecipeId. The PDF download sets _Busy
 * itself because it returns bytes rather than a sheet. Rendering is built by hand: BuildRenderTree
 * shows the error, a progress bar or the sheet section, and RenderSheet and RenderLines fill that
 * section.
 */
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
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// Recipe tab of the product form: the ingredient sheet of the product being edited.
/// Every change goes straight to the server, which returns the updated sheet.
/// </summary>
[Authorize]
public class ProductFormRecipeTab : ComponentBase
{
    /// <summary>The form model.</summary>
    [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = default!;

    [Inject] private IFileDelivery FileDelivery { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private RecipeApiService RecipeApi { get; set; } = default!;
    /// <summary>
    /// F supplies every prompt, label and message text used below.
    /// </summary>
    [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = default!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;
    /// <summary>
    /// Formats the cost and margin figures and each line's cost.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Stays null until the first Take, and the render shows a progress bar while it is null.
    /// </summary>
    private RecipeSheet? _Sheet;
    /// <summary>
    /// Shown as a warning above the sheet; only a successful Take clears it.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Disables the buttons while a server call runs; both setters reset it in a finally block, so
    /// an exception cannot leave the tab locked.
    /// </summary>
    private bool _Busy;

    protected override async Task OnInitializedAsync()
    {
        // Take also handles failure here, so a failed first load still replaces the progress bar.
        Take(await RecipeApi.GetRecipeSheetApiAsync(Model.Product.ProductId));
    }

    /// <summary>Puts the server's sheet in hand and links the product to it.</summary>
    private void Take(ApiResult<RecipeSheet> result)
    {
        // Success needs both the flag and non-null data; anything else takes the error branch.
        if (result.IsSuccess && result.Data is not null)
        {
            _Sheet = result.Data;
            _Error = null;
            // A sheet without RecipeId leaves the product's cost and allergens as they were.
            if (_Sheet.RecipeId is not null)
            {
                // The sheet's cost becomes the product's unit cost; its allergens follow.
                Model.Product.UnitCostPriceTaxExcluding = _Sheet.CostPriceTaxExcluding;
                Model.Product.Allergens = _Sheet.Allergens;
            }
        }
        else
        {
            // ??= keeps the last good sheet on screen after a failed edit; only a failed first
            // load creates an empty sheet carrying the product id.
            _Sheet ??= new RecipeSheet { ProductId = Model.Product.ProductId };
            // When ForDisplay yields null, the generic Error text is shown instead.
            _Error = ApiMessages.ForDisplay(result.ErrorMessage) ?? F["Error"];
        }
    }

    /// <summary>Picks a product, asks the quantity in the product's unit of use.</summary>
    private async Task AddAsync()
    {
        // Cancelling either dialog returns before any server call.
        ProductLine? product = await EntryProductDialog.AskAsync(DialogService, F["AddIngredient"]);
        if (product is null) return;
        // The prompt names the unit of use, but ToStockQty converts the answer before it is sent,
        // so the server gets stock units.
        decimal? qty = await NumberPromptDialog.AskAsync(
            DialogService,
            F["IngredientQty", RecipeProduct.UsageUnitCode(product.UnitCode), product.Name ?? string.Empty],
            allowDecimals: true, initial: 1);
        if (qty is null) return;

        await RunAsync(() => RecipeApi.AddRecipeLineApiAsync(
            Model.Product.ProductId, product.ProductId,
            RecipeProduct.ToStockQty(qty.Value, product.UnitCode)));
    }

    /// <summary>Downloads the sheet as a PDF.</summary>
    private async Task DownloadPdfAsync()
    {
        // Does not use RunAsync because the result is a file, not a sheet, and Take is never
        // called.
        _Busy = true;
        try
        {
            var pdf = await RecipeApi.GetRecipeSheetPdfApiAsync(Model.Product.ProductId);
            // A null result, a failed result and an empty byte array are all treated as an error.
            if (pdf is not null && pdf.IsSuccess && pdf.Data is { Length: > 0 } bytes)
            {
                // The name is built from the product name, e.g. product "Tart" gives
                // FICHE_TECHNIQUE_Tart.pdf; default passes no cancellation token.
                await FileDelivery.DeliverAsync("FICHE_TECHNIQUE_" + Model.Product.Name + ".pdf", bytes, "application/pdf", default);
            }
            else
            {
                // A failed download sets _Error but leaves _Sheet unchanged.
                _Error = ApiMessages.ForDisplay(pdf?.ErrorMessage) ?? F["Error"];
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>Sets how many portions one sheet makes.</summary>
    private async Task ChangePortionsAsync()
    {
        // _Sheet is not null here because the portions button is only rendered from RenderSheet,
        // which runs once a sheet exists.
        decimal? portions = await NumberPromptDialog.AskAsync(
            DialogService, F["RecipePortionsQuestion"], allowDecimals: false, initial: _Sheet!.Portions);
        if (portions is null) return;

        // The cast drops any fraction, e.g. 2.7 becomes 2.
        await RunAsync(() => RecipeApi.SetRecipePortionsApiAsync(Model.Product.ProductId, (int)portions.Value));
    }

    /// <summary>Reads a new quantity in the line's unit; asks first, removing zero.</summary>
    private async Task ChangeQtyAsync(RecipeProduct line)
    {
        decimal? qty = await NumberPromptDialog.AskAsync(
            DialogService, F["IngredientQty", line.UsageUnit, line.Name ?? string.Empty],
            allowDecimals: true, initial: line.UsageQty);
        if (qty is null) return;

        // The zero test uses the converted stock quantity; a result of zero or less asks for
        // confirmation, and declining cancels the change.
        decimal stockQty = RecipeProduct.ToStockQty(qty.Value, line.UnitCode);
        if (stockQty <= 0 && !await ConfirmAsync(F["RemoveIngredientConfirm", line.Name ?? string.Empty])) return;

        await RunAsync(() => RecipeApi.ChangeRecipeLineQtyApiAsync(line.RecipeProductId, stockQty));
    }

    /// <summary>Removes an ingredient from the product's sheet, asked first.</summary>
    private async Task RemoveAsync(RecipeProduct line)
    {
        if (!await ConfirmAsync(F["RemoveIngredientConfirm", line.Name ?? string.Empty])) return;
        // Removal is sent as a quantity change to 0, the same endpoint ChangeQtyAsync uses.
        await RunAsync(() => RecipeApi.ChangeRecipeLineQtyApiAsync(line.RecipeProductId, 0));
    }

    private async Task<bool> ConfirmAsync(string message)
    {
        bool? result = await DialogService.ShowMessageBoxAsync(F["RecipeConfirmTitle"], message,
            yesText: F["Yes"], noText: F["No"]);
        // A dismissed message box gives null, so only an explicit Yes counts.
        return result == true;
    }

    private async Task RunAsync(System.Func<Task<ApiResult<RecipeSheet>>> call)
    {
        _Busy = true;
        try
        {
            // If the call throws, Take is skipped and the exception propagates after _Busy is
            // reset.
            Take(await call());
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per call site, so Blazor can diff successive renders; they must
    /// not be computed at run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_Error is not null)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Warning);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Class", "mb-2");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(5, _Error)));
            builder.CloseComponent();
        }

        // Returning here skips the sheet section until the first Take has set _Sheet.
        if (_Sheet is null)
        {
            builder.OpenComponent<MudProgressLinear>(6);
            builder.AddComponentParameter(7, "Color", Color.Primary);
            builder.AddComponentParameter(8, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<FormSection>(9);
        builder.AddComponentParameter(10, "Title", F["RecipeIngredients"].Value);
        // RenderSheet gets its own builder, so its sequence numbers start again at 0.
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)RenderSheet);
        builder.CloseComponent();
    }

    /// <summary>The toolbar, the figures, the allergens and the ingredient lines.</summary>
    private void RenderSheet(RenderTreeBuilder builder)
    {
        RecipeSheet sheet = _Sheet!;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-wrap align-center gap-6 mb-2");

        // Each region gives a helper call its own sequence-number space, so repeated calls to
        // RenderButton and RenderFigure, which reuse the same numbers, do not clash.
        builder.OpenRegion(2);
        RenderButton(builder, Icons.Material.Filled.Add, _Busy, AddAsync, F["AddIngredient"]);
        builder.CloseRegion();

        builder.OpenRegion(3);
        // Portions and PDF are disabled while the sheet has no RecipeId. For a label, 4 portions
        // uses RecipeForPortions with 4, and 1 or fewer uses the single-portion text.
        RenderButton(builder, null, _Busy || sheet.RecipeId is null, ChangePortionsAsync,
            sheet.Portions > 1 ? F["RecipeForPortions", sheet.Portions] : F["RecipeForOnePortion"]);
        builder.CloseRegion();

        builder.OpenRegion(4);
        RenderButton(builder, Icons.Material.Filled.PictureAsPdf, _Busy || sheet.RecipeId is null, DownloadPdfAsync, F["RecipePdf"]);
        builder.CloseRegion();

        builder.OpenRegion(5);
        RenderFigure(builder, "ml-auto", F["RecipeCost"], Currency.Format(sheet.CostPriceTaxExcluding));
        builder.CloseRegion();

        builder.OpenRegion(6);
        RenderFigure(builder, null, F["RecipeMargin"],
            sheet.MarginTaxExcluding is decimal margin ? Currency.Format(margin) : "N/A");
        builder.CloseRegion();

        builder.OpenRegion(7);
        // Two decimals, e.g. 3.456 shows "3.46"; a null ratio shows "N/A".
        RenderFigure(builder, null, F["Coefficient"], sheet.Ratio?.ToString("0.00") ?? "N/A");
        builder.CloseRegion();

        builder.CloseElement();

        string allergens = Allergen.GetAllergensString(sheet.Allergens);
        builder.OpenComponent<MudText>(8);
        builder.AddComponentParameter(9, "Typo", Typo.body2);
        builder.AddComponentParameter(10, "Class", "mb-2");
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(0, "b");
            // An empty allergen string is replaced by the NoAllergen text inside the
            // RecipeAllergens sentence.
            content.AddContent(1, F["RecipeAllergens", allergens is { Length: > 0 } ? allergens : F["NoAllergen"].Value].Value);
            content.CloseElement();
        }));
        builder.CloseComponent();

        // Ingredients without a cost are listed comma-joined, e.g. A and B give "A, B", in an
        // error-level alert.
        if (sheet.MissingCostNames.Length != 0)
        {
            builder.OpenComponent<MudAlert>(12);
            builder.AddComponentParameter(13, "Severity", Severity.Error);
            builder.AddComponentParameter(14, "Dense", true);
            builder.AddComponentParameter(15, "Class", "mb-2");
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, F["RecipeCostIncomplete", string.Join(", ", sheet.MissingCostNames)].Value)));
            builder.CloseComponent();
        }

        if (sheet.Lines.Length == 0)
        {
            builder.OpenComponent<MudText>(17);
            builder.AddComponentParameter(18, "Typo", Typo.body2);
            builder.AddComponentParameter(19, "Class", "mud-text-disabled");
            builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(content => content.AddContent(0, F["NoIngredient"].Value)));
            builder.CloseComponent();
            // An empty sheet shows only the placeholder text, and the return skips the table.
            return;
        }

        builder.OpenComponent<MudSimpleTable>(21);
        builder.AddComponentParameter(22, "Dense", true);
        builder.AddComponentParameter(23, "Elevation", 0);
        // The lambda captures the local sheet, so the table rows are built from the same sheet as
        // the figures above.
        builder.AddComponentParameter(24, "ChildContent", (RenderFragment)(content => RenderLines(content, sheet)));
        builder.CloseComponent();
    }

    /// <summary>One outlined toolbar button.</summary>
    private void RenderButton(RenderTreeBuilder builder, string? icon, bool disabled, System.Func<Task> onClick, string text)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Outlined);
        // With no icon, sequence 2 is simply skipped; the fixed numbers of the other parameters
        // keep diffing stable.
        if (icon is not null)
        {
            builder.AddComponentParameter(2, "StartIcon", icon);
        }
        builder.AddComponentParameter(3, "Disabled", disabled);
        // Passing this as receiver makes Blazor re-render the component after the handler; for
        // async handlers it also renders at the first await, so _Busy = true shows while the call
        // runs.
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    }

    /// <summary>A caption over a bold figure.</summary>
    private static void RenderFigure(RenderTreeBuilder builder, string? divClass, string label, string value)
    {
        builder.OpenElement(0, "div");
        // Sequence 1 is left out when no class is given, which keeps the other numbers fixed.
        if (divClass is not null)
        {
            builder.AddAttribute(1, "class", divClass);
        }

        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Typo", Typo.caption);
        builder.AddComponentParameter(4, "Class", "mud-text-secondary d-block");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, label)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Typo", Typo.subtitle1);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(0, "b");
            content.AddContent(1, value);
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>One row per ingredient: quantity button, name, cost and delete button.</summary>
    private void RenderLines(RenderTreeBuilder builder, RecipeSheet sheet)
    {
        builder.OpenElement(0, "tbody");
        // Every row reuses the same sequence numbers and sets no key, so rows are matched by
        // position when the sheet changes.
        foreach (RecipeProduct item in sheet.Lines)
        {
            builder.OpenElement(1, "tr");

            builder.OpenElement(2, "td");
            builder.OpenComponent<MudButton>(3);
            builder.AddComponentParameter(4, "Variant", Variant.Outlined);
            builder.AddComponentParameter(5, "Size", Size.Small);
            builder.AddComponentParameter(6, "Disabled", _Busy);
            // A foreach loop variable is new on each iteration, so each row's handlers act on
            // their own line.
            builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeQtyAsync(item)));
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content =>
            {
                // Up to three decimals without trailing zeros, e.g. 1.5000 shows "1.5" and 0.125
                // shows "0.125".
                content.AddContent(0, item.UsageQty.ToString("0.###"));
                content.AddContent(1, " ");
                content.AddContent(2, item.UsageUnit);
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "td");
            builder.AddContent(10, item.Name);
            builder.CloseElement();

            builder.OpenElement(11, "td");
            builder.AddAttribute(12, "class", "text-right");
            builder.OpenComponent<NaText>(13);
            builder.AddComponentParameter(14, "Value",
                item.TotalCostPriceTaxExcluding is decimal cost ? Currency.Format(cost) : null);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(15, "td");
            builder.AddAttribute(16, "class", "text-right");
            builder.OpenComponent<MudIconButton>(17);
            builder.AddComponentParameter(18, "Icon", Icons.Material.Filled.Delete);
            builder.AddComponentParameter(19, "Size", Size.Small);
            builder.AddComponentParameter(20, "Disabled", _Busy);
            builder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(item)));
            // The icon-only button gets its accessible label from the Delete text.
            builder.AddComponentParameter(22, "aria-label", F["Delete"]);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
