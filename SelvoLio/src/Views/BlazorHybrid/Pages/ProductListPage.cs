/*
 * Displays the product lines fetched once from the injected source in a MudTable that filters
 * them, pages them and opens a product page when a row is clicked. OnInitializedAsync fills
 * _Lines, _Error and _Loaded. BuildRenderTree reads these fields and shows one of three states: an
 * error alert, a progress bar while loading, or the table. The search field writes _Keyword, and
 * each render hands Matches to the table as its filter, so typing narrows the rows without a new
 * fetch. Detail and Named build the grey second line of each row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>
/// Liste paginée des produits, avec recherche. Les produits inactifs
/// restent affichés, marqués « PAS EN VENTE ».
/// </summary>
[Route("/lab/products")]
[Route("/products/list")]
[Route("/products")]
public class ProductListPage : ComponentBase
{
    /// <summary>
    /// Initial rows per page. It equals the first entry of S_PageSizes, the choices the pager
    /// offers.
    /// </summary>
    const int PageSize = 50;
    /// <summary>
    /// Milliseconds the search field waits after the last keystroke before it raises ValueChanged.
    /// </summary>
    const int DebounceMs = 250;
    static readonly int[] S_PageSizes = { 50, 100 };

    /// <summary>
    /// When no layout cascades, the null-conditional call below skips SetTitle.
    /// </summary>
    [CascadingParameter]
    AdminLayout? Layout { get; set; }

    [Inject]
    ApiReferentialSource Source { get; set; } = default!;

    [Inject]
    NavigationManager Navigation { get; set; } = default!;

    /// <summary>
    /// Starts empty rather than null, so the table and the Length check never receive null.
    /// </summary>
    ProductLine[] _Lines = System.Array.Empty<ProductLine>();

    string? _Keyword;
    string? _Error;
    bool _Loaded;

    /// <summary>
    /// Runs once per component instance. Until the awaited load returns, _Loaded is false and
    /// _Error is null, so the render in between shows the progress bar.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        Layout?.SetTitle("Produits", "/");
        try
        {
            _Lines = await Source.GetProductLinesAsync();
            // An empty result counts as an error. The source's LastError is shown when set,
            // otherwise a fixed message, and the table is not rendered at all.
            _Error = _Lines.Length == 0 ? Source.LastError ?? "Aucun produit." : null;
        }
        catch (Exception ex)
        {
            // Any load failure becomes a message made of the exception type and its text. _Loaded
            // is still set below.
            _Error = $"{ex.GetType().Name} : {ex.Message}";
        }
        _Loaded = true;
    }

    /// Filtre : « contient » à partir de trois lettres, « commence par »
    /// en dessous. Casse ignorée.
    bool Matches(ProductLine line)
    {
        // An empty or whitespace-only keyword lets every line through.
        if (string.IsNullOrWhiteSpace(_Keyword))
            return true;
        var keyword = _Keyword;
        bool Hit(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            // Example: "ab" (two letters) matches "Abricot" but not "Tablette", while "abl"
            // (three) matches "Tablette". The keyword is not trimmed, so surrounding spaces count
            // toward both the length and the match.
            return keyword.Length > 2
                ? value.Contains(keyword, System.StringComparison.CurrentCultureIgnoreCase)
                : value.StartsWith(keyword, System.StringComparison.CurrentCultureIgnoreCase);
        }
        // A line is kept when any one of name, internal code or barcode matches. Empty fields
        // never match.
        return Hit(line.Name) || Hit(line.InternalCode) || Hit(line.BarCode);
    }

    /// <summary>
    /// Builds the caption under the product name from the parts that are not empty. Example: code
    /// "A12", no barcode, category "Boissons", subcategory equal to the no-category name, inactive
    /// line → "A12 · Boissons · PAS EN VENTE". When every part is empty, the result is an empty
    /// string.
    /// </summary>
    static string? Detail(ProductLine line)
    {
        var parts = new[]
        {
            line.InternalCode,
            line.BarCode,
            Named(line.ProductCategoryName),
            Named(line.ProductSubCategoryName),
            line.IsActive ? null : "PAS EN VENTE",
        };
        return string.Join(" · ", parts.Where(part => !string.IsNullOrEmpty(part)));
    }

    /// <summary>
    /// Replaces the placeholder category name with null, so lines without a category show no
    /// category text.
    /// </summary>
    static string? Named(string name) =>
        name == ProductCategory.NoProductCategoryName ? null : name;

    void Open(TableRowClickEventArgs<ProductLine> args)
    {
        // Clicks that carry no item are ignored. Otherwise the page navigates to the product by
        // its id.
        if (args.Item != null)
            Navigation.NavigateTo($"/product/{args.Item.ProductId}");
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The error check comes first, so an error replaces both the progress bar and the table.
        if (_Error is { } error)
        {
            __builder.OpenComponent<MudAlert>(0);
            __builder.AddComponentParameter(1, "Severity", Severity.Error);
            __builder.AddComponentParameter(2, "Class", "ma-4");
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, error)));
            __builder.CloseComponent();
            return;
        }
        if (!_Loaded)
        {
            __builder.OpenComponent<MudProgressLinear>(5);
            __builder.AddComponentParameter(6, "Indeterminate", true);
            __builder.CloseComponent();
            return;
        }

        __builder.OpenComponent<MudTable<ProductLine>>(7);
        __builder.AddComponentParameter(8, "Items", _Lines);
        // MudTable calls this for each item when it renders, so the filter always reads the
        // current _Keyword.
        __builder.AddComponentParameter(9, "Filter", (Func<ProductLine, bool>)Matches);
        __builder.AddComponentParameter(10, "Dense", true);
        __builder.AddComponentParameter(11, "Hover", true);
        __builder.AddComponentParameter(12, "Striped", true);
        // Created with this as the receiver, so the handler runs in this component's context.
        __builder.AddComponentParameter(13, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<ProductLine>>(this, Open));
        __builder.AddComponentParameter(14, "RowsPerPage", PageSize);
        __builder.AddComponentParameter(15, "Elevation", 0);
        __builder.AddComponentParameter(16, "Class", "pa-0");
        __builder.AddAttribute(17, "ToolBarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudTextField<string>>(18);
            // Immediate pushes the value while the user types rather than on blur, and the
            // debounce spaces out those updates.
            toolbar.AddComponentParameter(19, "DebounceInterval", (double)DebounceMs);
            toolbar.AddComponentParameter(20, "Immediate", true);
            toolbar.AddComponentParameter(21, "Placeholder", "Nom, code ou code-barres");
            toolbar.AddComponentParameter(22, "Adornment", Adornment.Start);
            toolbar.AddComponentParameter(23, "AdornmentIcon", Icons.Material.Filled.Search);
            toolbar.AddComponentParameter(24, "Margin", Margin.Dense);
            toolbar.AddComponentParameter(25, "Class", "mt-0");
            toolbar.AddComponentParameter(26, "Value", _Keyword);
            // Setting _Keyword through an EventCallback whose receiver is this re-renders the
            // page, which applies the filter again.
            toolbar.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _Keyword = value; }));
            toolbar.CloseComponent();
        }));
        __builder.AddAttribute(28, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(29);
            header.AddAttribute(30, "ChildContent", (RenderFragment)(th => th.AddContent(31, "Produit")));
            header.CloseComponent();
            header.OpenComponent<MudTh>(32);
            header.AddComponentParameter(33, "Style", "text-align:right");
            header.AddAttribute(34, "ChildContent", (RenderFragment)(th => th.AddContent(35, "Prix")));
            header.CloseComponent();
        }));
        __builder.AddAttribute(36, "RowTemplate", (RenderFragment<ProductLine>)(line => row =>
        {
            row.OpenComponent<MudTd>(37);
            row.AddComponentParameter(38, "DataLabel", "Produit");
            row.AddAttribute(39, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(40);
                cell.AddComponentParameter(41, "Typo", Typo.body2);
                cell.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, line.Name)));
                cell.CloseComponent();
                cell.OpenComponent<MudText>(44);
                cell.AddComponentParameter(45, "Typo", Typo.caption);
                cell.AddComponentParameter(46, "Class", "mud-text-secondary");
                cell.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, Detail(line))));
                cell.CloseComponent();
            }));
            row.CloseComponent();
            row.OpenComponent<MudTd>(49);
            row.AddComponentParameter(50, "DataLabel", "Prix");
            row.AddComponentParameter(51, "Style", "text-align:right;white-space:nowrap");
            // The price uses the app-wide amount format, and nowrap keeps the amount on one line.
            row.AddAttribute(52, "ChildContent", (RenderFragment)(cell => cell.AddContent(53, SystemConfig.FormatAmount(line.StandardUnitSellPrice))));
            row.CloseComponent();
        }));
        __builder.AddAttribute(54, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(55);
            pager.AddComponentParameter(56, "PageSizeOptions", S_PageSizes);
            pager.AddComponentParameter(57, "InfoFormat", "{first_item}-{last_item} / {all_items}");
            pager.AddComponentParameter(58, "RowsPerPageString", "Par page");
            pager.CloseComponent();
        }));
        __builder.AddAttribute(59, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(60);
            empty.AddComponentParameter(61, "Class", "pa-4");
            empty.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, "Aucun produit pour cette recherche.")));
            empty.CloseComponent();
        }));
        __builder.CloseComponent();

        // When the source exposes timing text, an info alert shows it below the table.
        if (Source.Timings is { } measure)
        {
            __builder.OpenComponent<MudAlert>(64);
            __builder.AddComponentParameter(65, "Severity", Severity.Info);
            __builder.AddComponentParameter(66, "Dense", true);
            __builder.AddComponentParameter(67, "Class", "ma-2");
            __builder.AddAttribute(68, "ChildContent", (RenderFragment)(content => content.AddContent(69, measure)));
            __builder.CloseComponent();
        }
    }
}
