/*
 * Serves every read-only referential from one routed component: the Slug names an entry in
 * ReferentialCatalog, whose definition supplies the title and the row loader. OnParametersSetAsync
 * looks up the definition and loads its rows each time parameters are set. It resets the search
 * and the load state, so moving between slugs can reuse the same instance. BuildRenderTree then
 * shows, in order of priority, an unknown-name warning, an error, a progress bar, or a searchable
 * table with a colour swatch, name, detail and code. Timing text from the source, if any, follows
 * the table.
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
/// Écran-gabarit des référentiels en lecture seule. Une seule
/// page : la route porte le nom (`/ref/&lt;Slug&gt;`) et
/// `ReferentialCatalog` donne titre, source et affichage — ajouter
/// un référentiel, c'est une ligne de catalogue, pas une page.
///
/// Un nom inconnu affiche « Référentiel inconnu » plutôt qu'une
/// exception de navigation.
///
/// Affichage : couleur d'abord, puis le nom du référentiel, les
/// données secondaires en dessous et le code à droite.
/// </summary>
[Route("/ref/{Slug}")]
public class ReferentialPage : ComponentBase
{
    /// <summary>
    /// Filled from the {Slug} route segment. A new slug runs OnParametersSetAsync again.
    /// </summary>
    [Parameter]
    public string Slug { get; set; } = default!;

    [Inject]
    ApiReferentialSource Source { get; set; } = default!;

    [CascadingParameter]
    AdminLayout? Layout { get; set; }

    /// <summary>
    /// Null when the slug is not in the catalog. BuildRenderTree tests it before anything else.
    /// </summary>
    ReferentialDefinition? _Definition;
    ReferentialRow[] _Rows = System.Array.Empty<ReferentialRow>();

    /// <summary>Nombre de lignes au-delà duquel le pager s'affiche.</summary>
    const int PageSize = 100;
    /// <summary>
    /// Page-size choices for the pager. The first entry equals PageSize.
    /// </summary>
    static readonly int[] S_PageSizes = { 100, 250 };

    /// Laisse arriver le mot entier avant de filtrer.
    const int DebounceMs = 250;
    string? _Keyword;
    string? _Error;
    bool _Loaded;

    /// <summary>
    /// Runs on the first load and again each time parameters change, for example when navigating
    /// from one /ref/ slug to another within this component.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        _Definition = ReferentialCatalog.Find(Slug);
        // An unknown slug returns without loading anything. Because the render checks _Definition
        // first, it shows the warning, and no state left from a previous slug is displayed.
        if (_Definition is null)
            return;
        Layout?.SetTitle(_Definition.Title, "/");
        // These fields are reset before the await, so the render in between shows the progress bar
        // rather than the previous slug's rows or error. Clearing the keyword stops an old search
        // from filtering the new list.
        _Loaded = false;
        _Error = null;
        _Keyword = null;
        try
        {
            _Rows = await _Definition.LoadAsync(Source);
            // An empty result is treated as an error, using the source's LastError when it is set.
            if (_Rows.Length == 0)
                _Error = Source.LastError ?? "Ce référentiel est vide.";
        }
        catch (Exception ex)
        {
            // A load failure is shown as its exception type and message. _Loaded is still set
            // afterwards.
            _Error = $"{ex.GetType().Name} : {ex.Message}";
        }
        _Loaded = true;
    }

    /// <summary>Filtre : « contient », casse ignorée.</summary>
    bool Matches(ReferentialRow row)
    {
        // A blank or whitespace-only keyword keeps every row.
        if (string.IsNullOrWhiteSpace(_Keyword))
            return true;
        string keyword = _Keyword;
        // Unlike the product list, a keyword of even one letter matches anywhere in the value.
        // Empty values never match.
        bool Hit(string value) => !string.IsNullOrEmpty(value) && value.Contains(keyword, System.StringComparison.CurrentCultureIgnoreCase);
        // The Detail field is searched as well as the name and the code.
        return Hit(row.Name) || Hit(row.Code) || Hit(row.Detail);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (_Definition is null)
        {
            __builder.OpenComponent<MudAlert>(0);
            __builder.AddComponentParameter(1, "Severity", Severity.Warning);
            __builder.AddComponentParameter(2, "Class", "ma-4");
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                // The fixed text is added as markup, while the slug goes through AddContent and is
                // therefore rendered as plain text.
                content.AddMarkupContent(4, "Référentiel inconnu : ");
                content.AddContent(5, Slug);
            }));
            __builder.CloseComponent();
            return;
        }
        if (_Error is { } error)
        {
            __builder.OpenComponent<MudAlert>(6);
            __builder.AddComponentParameter(7, "Severity", Severity.Error);
            __builder.AddComponentParameter(8, "Class", "ma-4");
            __builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, error)));
            __builder.CloseComponent();
            return;
        }
        if (!_Loaded)
        {
            __builder.OpenComponent<MudProgressLinear>(11);
            __builder.AddComponentParameter(12, "Indeterminate", true);
            __builder.CloseComponent();
            return;
        }

        // A local copy that is not null, so the header closure does not read the nullable field.
        var definition = _Definition;
        __builder.OpenComponent<MudTable<ReferentialRow>>(13);
        __builder.AddComponentParameter(14, "Items", _Rows);
        __builder.AddComponentParameter(15, "Filter", (Func<ReferentialRow, bool>)Matches);
        __builder.AddComponentParameter(16, "Dense", true);
        __builder.AddComponentParameter(17, "Hover", true);
        __builder.AddComponentParameter(18, "Striped", true);
        __builder.AddComponentParameter(19, "Elevation", 0);
        __builder.AddComponentParameter(20, "Class", "pa-0");
        // Rows per page start at PageSize, so up to 100 rows fit on the first page.
        __builder.AddComponentParameter(81, "RowsPerPage", PageSize);
        __builder.AddAttribute(21, "ToolBarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudTextField<string>>(22);
            toolbar.AddComponentParameter(23, "DebounceInterval", (double)DebounceMs);
            toolbar.AddComponentParameter(24, "Immediate", true);
            toolbar.AddComponentParameter(25, "Placeholder", "Rechercher");
            toolbar.AddComponentParameter(26, "Adornment", Adornment.Start);
            toolbar.AddComponentParameter(27, "AdornmentIcon", Icons.Material.Filled.Search);
            toolbar.AddComponentParameter(28, "Margin", Margin.Dense);
            toolbar.AddComponentParameter(29, "Class", "mt-0");
            toolbar.AddComponentParameter(30, "Value", _Keyword);
            toolbar.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _Keyword = value; }));
            toolbar.CloseComponent();
        }));
        __builder.AddAttribute(32, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(33);
            header.AddAttribute(34, "ChildContent", (RenderFragment)(th => th.AddContent(35, definition.Title)));
            header.CloseComponent();
            header.OpenComponent<MudTh>(36);
            header.AddComponentParameter(37, "Style", "text-align:right");
            header.AddAttribute(38, "ChildContent", (RenderFragment)(th => th.AddContent(39, "Code")));
            header.CloseComponent();
        }));
        __builder.AddAttribute(40, "RowTemplate", (RenderFragment<ReferentialRow>)(row => line =>
        {
            line.OpenComponent<MudTd>(41);
            line.AddAttribute(42, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(43, "div");
                cell.AddAttribute(44, "class", "d-flex align-center");
                // The swatch appears only when BackColor has at least one character. Its value is
                // inserted unchanged as the CSS background.
                if (row.BackColor is { Length: > 0 } hex)
                {
                    cell.OpenElement(45, "span");
                    cell.AddAttribute(46, "style", "background:" + hex + ";width:14px;height:14px;border-radius:3px;flex:none;margin-right:8px");
                    cell.CloseElement();
                }
                cell.OpenElement(47, "div");
                cell.OpenComponent<MudText>(48);
                cell.AddComponentParameter(49, "Typo", Typo.body2);
                cell.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, row.Name)));
                cell.CloseComponent();
                // The caption line appears only when Detail is not null. An empty string still
                // produces an empty caption.
                if (row.Detail is { } detail)
                {
                    cell.OpenComponent<MudText>(52);
                    cell.AddComponentParameter(53, "Typo", Typo.caption);
                    cell.AddComponentParameter(54, "Class", "mud-text-secondary");
                    cell.AddAttribute(55, "ChildContent", (RenderFragment)(text => text.AddContent(56, detail)));
                    cell.CloseComponent();
                }
                cell.CloseElement();
                cell.CloseElement();
            }));
            line.CloseComponent();
            line.OpenComponent<MudTd>(57);
            line.AddComponentParameter(58, "Style", "text-align:right;white-space:nowrap");
            line.AddAttribute(59, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(60);
                cell.AddComponentParameter(61, "Typo", Typo.body2);
                // A missing code shows "N/A" in the disabled text colour. A null class keeps the
                // default colour.
                cell.AddComponentParameter(62, "Class", string.IsNullOrEmpty(row.Code) ? "mud-text-disabled" : null);
                cell.AddAttribute(63, "ChildContent", (RenderFragment)(text => text.AddContent(64, string.IsNullOrEmpty(row.Code) ? "N/A" : row.Code)));
                cell.CloseComponent();
            }));
            line.CloseComponent();
        }));
        __builder.AddAttribute(65, "PagerContent", (RenderFragment)(pager =>
        {
            // This compares the full row count, not the filtered count. Example: with 120 rows the
            // pager shows even when a search leaves 10. With 80 rows it never shows, and the 100
            // rows per page already display them all.
            if (_Rows.Length > PageSize)
            {
                pager.OpenComponent<MudTablePager>(66);
                pager.AddComponentParameter(67, "PageSizeOptions", S_PageSizes);
                pager.AddComponentParameter(68, "InfoFormat", "{first_item}-{last_item} / {all_items}");
                pager.AddComponentParameter(69, "RowsPerPageString", "Par page");
                pager.CloseComponent();
            }
        }));
        __builder.AddAttribute(70, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(71);
            empty.AddComponentParameter(72, "Class", "pa-4");
            empty.AddAttribute(73, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(74, "Aucune entrée pour cette recherche.")));
            empty.CloseComponent();
        }));
        __builder.CloseComponent();

        // An info alert after the table shows the timing text, only when the source provides it.
        if (Source.Timings is { } measure)
        {
            __builder.OpenComponent<MudAlert>(75);
            __builder.AddComponentParameter(76, "Severity", Severity.Info);
            __builder.AddComponentParameter(77, "Dense", true);
            __builder.AddComponentParameter(78, "Class", "ma-2");
            __builder.AddAttribute(79, "ChildContent", (RenderFragment)(content => content.AddContent(80, measure)));
            __builder.CloseComponent();
        }
    }
}
