/*
 * Lets a back-office user set one property to a single value on many product lines at once. The
 * user picks a field with PickField, then a value with PickValue, and Apply sends that pair for
 * the current targets. Picking a new field clears the stored value, so a value never outlives its
 * field. Most fields go through UpdateAsync as a property name and string value, while "Tags" goes
 * through AddTagsAsync, which merges label codes. _Busy disables the apply button while a value
 * dialog or a save runs, and Applied is raised only after a successful save.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Choice = Brimera.CarreWebComponents.BackOffice.Products.Dialogs.ChoiceDialog.Choice;

namespace Brimera.CarreWebComponents.BackOffice.Products;

[Authorize]
public partial class ProductBulkEdit : ComponentBase
{
    /// <summary>Les lignes ciblées, évaluées à chaque usage (la sélection peut changer entre-temps).</summary>
    [Parameter][EditorRequired] public Func<IReadOnlyList<ProductLine>> Targets { get; set; } = () => [];
    /// <summary>
    /// Raised only at the end of Apply, after the save succeeded and the success message was shown.
    /// </summary>
    [Parameter] public EventCallback Applied { get; set; }
    /// <summary>
    /// Bound to the header's close button; the component only forwards the click.
    /// </summary>
    [Parameter] public EventCallback OnClose { get; set; }

    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private BackOfficeChanges Changes { get; set; } = null!;
    [Inject] private PrintLocationNames PrintLocationNames { get; set; } = null!;
    [Inject] private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; } = null!;
    [Inject] private LabelApiService LabelApiService { get; set; } = null!;
    [Inject] private ProductAdjectiveApiService AdjectiveApiService { get; set; } = null!;
    [Inject] private ProductPageApiService ProductPageApiService { get; set; } = null!;
    [Inject] private TaxApiService TaxApiService { get; set; } = null!;
    [Inject] private SupplierApiService SupplierApiService { get; set; } = null!;
    [Inject] private BrandApiService BrandApiService { get; set; } = null!;
    [Inject] private ProductApiService ProductApiService { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Value holds the property name later passed to the update request; Name is the localized
    /// label shown on the field button.
    /// </summary>
    private Choice? _Field;
    /// <summary>
    /// Value is the string sent with the update, or the comma-separated label codes when the field
    /// is "Tags"; null means nothing chosen yet.
    /// </summary>
    private Choice? _Value;
    /// <summary>
    /// Set while a value dialog or an update is running; the render tree uses it to disable the
    /// apply button.
    /// </summary>
    private bool _Busy;

    /// <summary>
    /// Builds a field choice whose label comes from the localizer key "Field_" plus the property,
    /// and whose value is the property string itself.
    /// </summary>
    private Choice Field(string property) => new(L[$"Field_{property}"], property);

    /// <summary>Les champs proposés ; les options dépendantes d'une fonctionnalité n'y sont ajoutées que si elle est active.</summary>
    private async Task PickField()
    {
        // Property names and a few literal keys; the literal "Tags" is the one Apply routes to
        // AddTagsAsync instead of the generic update.
        List<Choice> Fields =
        [
            Field("Active"), Field(nameof(Product.IsSideDishRequired)), Field("SideDishPage"),
            Field(nameof(Product.AdjectiveCategory)), Field(nameof(Product.IsAdjectiveRequired)),
            Field(nameof(Product.AdjectiveCategory2)), Field("IsAdjectiv2eRequired"),
            Field(nameof(Product.AdjectiveCategory3)), Field(nameof(Product.IsAdjective3Required)),
            Field(nameof(Product.ProductSubCategoryId)), Field(nameof(Product.BackColor)),
            Field(nameof(Product.ForeColor)), Field(nameof(Product.OffSales)), Field(nameof(Product.ImageSource)),
            Field("Supplier"), Field(nameof(Product.IsFree)), Field(nameof(Product.BrandId)),
            Field(nameof(Product.AffectedLevel)), Field(nameof(Product.StandardUnitSellPrice)),
            Field(nameof(Product.SeasonName)), Field(nameof(Product.SeasonYear)), Field(nameof(Product.ProductStatus)),
            Field("AccountingAccountGroupName"), Field(nameof(Product.DefaultTaxId)),
            Field(nameof(Product.UnitCode)), Field(nameof(Product.UnitPrice1)), Field(nameof(Product.UnitPrice2)),
            Field(nameof(Product.IsUsedForGuestCount)), Field(nameof(Product.GuestValue)),
            Field(nameof(Product.IsAttachedProduct)),
            Field("Tags"),
            Field(nameof(Product.PrintLocation)), Field(nameof(Product.PrintLabel)), Field(nameof(Product.IsLabelSplitQty)),
            Field(nameof(Product.PrintProductVoucher)), Field(nameof(Product.IsVoucherSplitQty)),
            Field(nameof(Product.IsSendStatusToReady)),
            Field(nameof(Product.FidCoeff)), Field(nameof(Product.UseFidCoeff)), Field(nameof(Product.FidSellValue)),
            Field(nameof(Product.IsReadBalanceRequired)), Field(nameof(Product.IsPromptTare)),
        ];
        // IsOffLevel is offered only when the business configuration loads successfully with
        // UseComputedLevel set; a failed or empty result simply leaves it out.
        ApiResult<SystemConfigurationState> businessResult = await SystemConfigurationStateApiService.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.BusinessConfigurationData.Code);
        if (businessResult != null && businessResult.IsSuccess && businessResult.Data != null && new BusinessConfigurationSystemConfigurationStateManager(businessResult.Data).Data.UseComputedLevel)
        {
            Fields.Add(Field(nameof(Product.IsOffLevel)));
        }
        // The off-sales option is dropped unless OffSalesRules allows it, given whether the
        // feature is enabled and whether any current target is already off-sale.
        if (!OffSalesRules.IsOptionVisible(await OffSalesHelp.IsEnabledAsync(SystemConfigurationStateApiService), Targets().Any(p => p.OffSales))) {
            Fields.RemoveAll(f => f.Value == nameof(Product.OffSales));
        }
        // Choices are sorted by their localized label and shown in two columns; a cancelled dialog
        // leaves the previous field and value untouched.
        Choice? result = await ChoiceDialog.AskAsync(DialogService, L["ChooseField"], [.. Fields.OrderBy(f => f.Name)], columns: 2);
        if (result == null) return;
        _Field = result;
        // A value chosen for the previous field would not fit the new one, so it is cleared.
        _Value = null;
    }

    private async Task PickValue()
    {
        string? property = _Field?.Value;
        if (property == null)
        {
            // Without a field there is no way to know which value dialog to open.
            Snackbar.Add(L["ChooseFieldFirst"], Severity.Info);
            return;
        }
        try
        {
            // The finally block resets the flag even if the dialog or an API call throws.
            _Busy = true;
            Choice? result = await AskValueAsync(property);
            // A cancelled value dialog keeps the value already chosen.
            if (result != null) _Value = result;
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Single-column dialog whose choices carry the literal strings "true" and "false" as values.
    /// </summary>
    private Task<Choice?> AskYesNoAsync(string title) => ChoiceDialog.AskAsync(
        DialogService,
        title,
        [
            new Choice(L["Yes"], Yes),
            new Choice(L["No"], No),
        ],
        columns: 1);

    /// <summary>
    /// Boolean values travel as these strings in Choice.Value and in the update request.
    /// </summary>
    private const string Yes = "true";
    private const string No = "false";

    /// <summary>Nombre saisi : la valeur est conservée au format invariant, l'affichage suit la culture courante.</summary>
    private async Task<Choice?> AskNumberAsync(string titleKey, bool allowDecimals)
    {
        // The current value, if it parses in invariant format, seeds the prompt; otherwise it
        // starts at 0.
        decimal? result = await NumberPromptDialog.AskAsync(DialogService, L[titleKey], allowDecimals, decimal.TryParse(_Value?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal seed) ? seed : 0m);
        return result is decimal number ? new Choice(number.ToString(CultureInfo.CurrentCulture), number.ToString(CultureInfo.InvariantCulture)) : null;
    }

    /// <summary>
    /// Sélection parmi les objets existants : la liste est lue depuis l'API au moment de l'ouverture.
    /// </summary>
    private async Task<Choice?> AskFromApiAsync<T>(
        Task<ApiResult<T[]>> call,
        Func<IEnumerable<T>, IEnumerable<Choice>> map,
        string titleKey,
        int columns = 2)
    {
        // The API call is awaited before any dialog opens, so the list reflects the server at that
        // moment.
        ApiResult<T[]> result = await call;
        if (!result.IsSuccess)
        {
            // On failure the error goes to a snackbar and null is returned, which callers treat
            // like a cancelled dialog.
            Snackbar.Add($"{L["Error"]} : {result.ErrorMessage.ForDisplay()}", Severity.Error);
            return null;
        }
        // A successful result with no data gives an empty choice list rather than an error.
        return await ChoiceDialog.AskAsync(DialogService, L[titleKey], [.. map(result.Data ?? [])], columns: columns);
    }

    private async Task Apply()
    {
        // Targets is read once here, so the confirmation count and every retry use the same set of
        // lines.
        IReadOnlyList<ProductLine> products = Targets();
        // Only a tax change excludes off-sale lines; for 10 targets with 3 off-sale, 7 are updated
        // and the snackbar reports 3 left out.
        int OffSalesCount = _Field?.Value == nameof(Product.DefaultTaxId) ? products.Count(p => p.OffSales) : 0;
        if (OffSalesCount > 0)
        {
            products = [.. products.Where(p => !p.OffSales)];
            Snackbar.Add(L["OffSalesLeftOut", OffSalesCount], Severity.Info);
        }
        // Checked before the value, so an all-off-sale tax change reports no available product.
        if (products.Count == 0)
        {
            Snackbar.Add(L["NoProductAvailable"], Severity.Info);
            return;
        }
        var property = _Field?.Value;
        if (property == null || _Value == null)
        {
            Snackbar.Add(L["ChooseValueFirst"], Severity.Info);
            return;
        }
        // The count shown is the filtered count; a dismissed box returns null and is treated as
        // No.
        if (!(await DialogService.ShowMessageBoxAsync(L["Confirm"], L["BulkEditConfirm", _Field!.Name, products.Count], yesText: L["Yes"], noText: L["No"]) ?? false)) return;
        _Busy = true;
        try
        {
            bool Ok;
            bool Retry;
            // Repeats the same save until it succeeds or the user declines a retry.
            do
            {
                string? Error;
                (Ok, Error) = property == "Tags" ? await AddTagsAsync(products, _Value.Value ?? string.Empty) : await UpdateAsync(products, property, _Value.Value);
                if (Ok) break;
                // Cancel or dismissal gives false and ends the loop with Ok still false.
                Retry = await DialogService.ShowMessageBoxAsync(L["Error"], Error ?? string.Empty, yesText: L["Retry"], cancelText: L["Cancel"]) ?? false;
            } while (Retry);
            // Returning from inside try still runs the finally, so _Busy is cleared on failure
            // too.
            if (!Ok) return;
        }
        finally
        {
            _Busy = false;
        }
        Snackbar.Add(L["BulkEditDone"], Severity.Success);
        await Applied.InvokeAsync();
    }

    private async Task<(bool Ok, string? Error)> UpdateAsync(IReadOnlyList<ProductLine> products, string property, string? value)
    {
        // Any of the three price fields triggers the ChangeProductStandardUnitSellPrice permission
        // call before the update is sent.
        if (property is nameof(Product.StandardUnitSellPrice) or nameof(Product.UnitPrice1) or nameof(Product.UnitPrice2))
        {
            Services.ObservePermission(UserPermission.ChangeProductStandardUnitSellPrice, true, "Products.BulkPrice");
        }
        // One request carries every product id, the property name and the raw string value.
        ApiResult<Product[]> result = await ProductApiService.UpdateProductsApiAsync(new UpdateProductRequest([.. products.Select(p => p.ProductId)], property, value));
        // The product change is marked only when the server reports success.
        if (result.IsSuccess) Changes.Mark(ETransferConfigDataFlag.Product);
        return (result.IsSuccess, result.ErrorMessage.ForDisplay());
    }

    /// <summary>Ajout des codes aux produits cibles — `SaveProductLabels` remplace la liste, d'où le calcul des fusions.</summary>
    private async Task<(bool Ok, string? Error)> AddTagsAsync(IReadOnlyList<ProductLine> products, string tagCodes)
    {
        // Reads the labels of all products, because saving replaces each target's list and
        // existing codes must be carried over.
        ApiResult<ProductLabel[]> current = await LabelApiService.GetProductLabelsApiAsync();
        if (!current.IsSuccess)
        {
            return (false, current.ErrorMessage.ForDisplay());
        }
        // Empty entries are dropped, so an empty or trailing-comma value adds nothing.
        string[] chosen = tagCodes.Split(',', StringSplitOptions.RemoveEmptyEntries);
        // Groups label rows per product, so each product id maps to its current codes.
        Dictionary<Guid, IEnumerable<string>> lookup = (current.Data ?? []).GroupBy(l => l.ProductId).ToDictionary(g => g.Key, g => g.Select(l => l.LabelCode));
        // Union also removes duplicates: existing A,B with chosen "B,C" gives A,B,C; a product
        // with no labels gets only B,C.
        ProductLabelAssignment[] assignments = [.. products.Select(p => new ProductLabelAssignment { ProductId = p.ProductId, LabelCodes = [.. (lookup.TryGetValue(p.ProductId, out IEnumerable<string>? codes) ? codes : []).Union(chosen)] })];
        ApiResult<bool> result = await LabelApiService.SaveProductLabelsApiAsync(assignments);
        return (result.IsSuccess, result.ErrorMessage.ForDisplay());
    }

    /// <summary>
    /// Built by hand with fixed sequence numbers, which Blazor uses to match elements between
    /// renders, so they must stay constant per call site.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Outlined", true);
        builder.AddComponentParameter(2, "Class", "pa-3 ma-2");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenElement(4, "div");
            paper.AddAttribute(5, "class", "d-flex align-center");
            paper.OpenComponent<MudText>(6);
            paper.AddComponentParameter(7, "Typo", Typo.caption);
            paper.AddComponentParameter(8, "Class", "font-weight-bold");
            paper.AddComponentParameter(9, "ChildContent", (RenderFragment)(title => title.AddContent(10, L["BulkEditTitle"].Value)));
            paper.CloseComponent();
            paper.OpenComponent<MudSpacer>(11);
            paper.CloseComponent();
            paper.OpenComponent<MudIconButton>(12);
            paper.AddComponentParameter(13, "Icon", Icons.Material.Filled.Close);
            paper.AddComponentParameter(14, "Size", Size.Small);
            // Forwards the click to the parent's OnClose callback.
            paper.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            paper.CloseComponent();
            paper.CloseElement();

            paper.OpenComponent<MudGrid>(16);
            paper.AddComponentParameter(17, "Spacing", 2);
            paper.AddComponentParameter(18, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(19);
                grid.AddComponentParameter(20, "xs", 6);
                grid.AddComponentParameter(21, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudButton>(22);
                    item.AddComponentParameter(23, "Variant", Variant.Outlined);
                    item.AddComponentParameter(24, "FullWidth", true);
                    item.AddComponentParameter(25, "EndIcon", Icons.Material.Filled.ExpandMore);
                    item.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PickField));
                    // Shows the chosen field's label, or the generic "Field" text before one is
                    // picked.
                    item.AddComponentParameter(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, _Field?.Name ?? L["Field"].Value)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(29);
                grid.AddComponentParameter(30, "xs", 6);
                grid.AddComponentParameter(31, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudButton>(32);
                    item.AddComponentParameter(33, "Variant", Variant.Outlined);
                    item.AddComponentParameter(34, "FullWidth", true);
                    item.AddComponentParameter(35, "EndIcon", Icons.Material.Filled.ExpandMore);
                    item.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PickValue));
                    // Three states: nothing chosen shows "Value", a chosen value with an empty
                    // label shows "NoValue", otherwise the value's label.
                    item.AddComponentParameter(37, "ChildContent", (RenderFragment)(text => text.AddContent(38,
                        _Value == null ? L["Value"].Value : string.IsNullOrEmpty(_Value.Name) ? L["NoValue"].Value : _Value.Name)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(39);
                grid.AddComponentParameter(40, "xs", 12);
                grid.AddComponentParameter(41, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudButton>(42);
                    item.AddComponentParameter(43, "Variant", Variant.Filled);
                    item.AddComponentParameter(44, "Color", Color.Primary);
                    item.AddComponentParameter(45, "FullWidth", true);
                    // Prevents a second Apply while a dialog or save from this component is still
                    // running.
                    item.AddComponentParameter(46, "Disabled", _Busy);
                    item.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Apply));
                    item.AddComponentParameter(48, "ChildContent", (RenderFragment)(text => text.AddContent(49, L["Valid"].Value)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
