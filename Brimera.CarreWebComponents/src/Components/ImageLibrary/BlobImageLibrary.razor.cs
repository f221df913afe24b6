/*
 * Loads the blob data lines of one category from an API service, filters them locally by keyword
 * against name and description, and renders them as a paged grid of clickable image tiles.
 * OnParametersSetAsync starts a load only when Category differs from the last one loaded.
 * RefreshAsync stores the response in _Items, then Filter rebuilds _Filtered and resets paging.
 * Rendering is built by hand: the toolbar comes first, then one of four things: a progress bar, an
 * error alert, an empty-state alert, or the tile grid. A tile click hands the whole line to
 * OnSelected.
 */
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.Components.ImageLibrary
{
    /// <summary>
    /// State lives in private fields changed by the handlers. The EventCallbacks are created with
    /// this as receiver, so Blazor re-renders after each handler and keyword, page and refresh
    /// changes reach the screen.
    /// </summary>
    public class BlobImageLibrary: ComponentBase
    {
        // ---------------------------------------------------------------------
        // Paramètres
        // ---------------------------------------------------------------------

        /// <summary>
        /// Catégorie d'images à afficher.
        /// </summary>
        [Parameter, EditorRequired]
        public string Category { get; set; } = string.Empty;

        /// <summary>
        /// Résout le Code d'un BlobDataLine en URL affichable.
        /// </summary>
        [Parameter, EditorRequired]
        public Func<string, string> ResolveUrl { get; set; } = _ => string.Empty;

        /// <summary>
        /// Callback sur clic d'une image (data line complète : code + description).
        /// </summary>
        [Parameter]
        public EventCallback<BlobDataLine> OnSelected { get; set; }

        /// <summary>
        /// Used only by RefreshAsync.
        /// </summary>
        [Inject]
        private Brimera.Objects.Services.ApiServices.BlobDataApiService BlobDataApiService { get; set; }

        // ---------------------------------------------------------------------
        // Etat interne
        // ---------------------------------------------------------------------
        private const int PageSize = 48;

        /// <summary>
        /// Replaced by an empty array on failure or missing data, so Filter never enumerates null.
        /// </summary>
        private BlobDataLine[] _Items = Array.Empty<BlobDataLine>();
        /// <summary>
        /// Rendering and the count chip read this list rather than _Items.
        /// </summary>
        private List<BlobDataLine> _Filtered = new List<BlobDataLine>();
        private string _Keyword;
        private int _Page = 1;
        /// <summary>
        /// Filter clamps this value so it is never below 1, even with zero matches.
        /// </summary>
        private int _PageCount = 1;
        private string _Error;
        private bool _IsLoading;
        /// <summary>
        /// Compared with Category so that parent re-renders with an unchanged Category do not
        /// trigger a new request.
        /// </summary>
        private string _LoadedCategory;
        /// <summary>
        /// Bumped by each RefreshAsync call. A call whose captured version no longer matches this
        /// value drops its result, so only the latest request writes state.
        /// </summary>
        private int _LoadVersion;

        protected override Task OnParametersSetAsync()
        {
            if (_LoadedCategory == Category)
            {
                return Task.CompletedTask;
            }
            // Set before the await, so a second parameter pass with the same category during the
            // load does not start another request.
            _LoadedCategory = Category;
            return RefreshAsync();
        }

        private async Task RefreshAsync()
        {
            // Example: the first load captures 1, and a refresh click before it returns captures
            // 2. Load 1 then returns early at the check below, and _IsLoading stays true until
            // load 2 ends.
            var version = ++_LoadVersion;
            _IsLoading = true;
            _Error = null;
            try
            {
                var result = await BlobDataApiService.SearchBlobDataApiAsync(new BlobDataFilter { Category = Category });
                if (version != _LoadVersion)
                {
                    return;
                }
                // A successful result with null data or null lines gives an empty array. This
                // shows the empty-state alert, not an error.
                _Items = result.IsSuccess && result.Data?.BlobDataLines != null ? result.Data.BlobDataLines : Array.Empty<BlobDataLine>();
                if (!result.IsSuccess)
                {
                    _Error = result.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                // Failures of a superseded request are ignored, just like its results.
                if (version != _LoadVersion)
                {
                    return;
                }
                _Error = ex.Message;
                _Items = Array.Empty<BlobDataLine>();
            }
            // Reapplies the current keyword to the new items and goes back to page 1.
            Filter();
            _IsLoading = false;
        }

        /// <summary>
        /// Called by the text field after its debounce. Filtering is local and sends no request.
        /// </summary>
        private void OnKeywordChanged(string value)
        {
            _Keyword = value;
            Filter();
        }

        private void Filter()
        {
            _Filtered = string.IsNullOrEmpty(_Keyword)
                ? _Items.ToList()
                : _Items.Where(x => (x.Name?.Contains(_Keyword, StringComparison.CurrentCultureIgnoreCase) ?? false) ||
                                    (x.Description?.Contains(_Keyword, StringComparison.CurrentCultureIgnoreCase) ?? false)).ToList();
            // Example: 100 matches give 100/48 = 2.08, rounded up to 3 pages. With 0 matches
            // Ceiling gives 0, which Max raises to 1.
            _PageCount = Math.Max(1, (int)Math.Ceiling(_Filtered.Count / (double)PageSize));
            // Reset because the old page number may exceed the new page count.
            _Page = 1;
        }

        /// <summary>
        /// Stored as received. The tile loop treats it as 1-based.
        /// </summary>
        private void OnPageChanged(int page)
        {
            _Page = page;
        }

        private Task OnPick(BlobDataLine line)
        {
            // With no bound handler, a click does nothing.
            return OnSelected.HasDelegate ? OnSelected.InvokeAsync(line) : Task.CompletedTask;
        }

        // ---------------------------------------------------------------------
        // Rendu
        // ---------------------------------------------------------------------

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The toolbar is drawn in every state, so search stays usable during a load or after
            // an error.
            builder.OpenComponent<MudToolBar>(0);
            builder.AddComponentParameter(1, "Dense", true);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildToolBarContent);
            builder.CloseComponent();

            if (_IsLoading)
            {
                builder.OpenComponent<MudProgressLinear>(26);
                builder.AddComponentParameter(27, "Indeterminate", true);
                builder.AddComponentParameter(28, "Color", Color.Primary);
                builder.CloseComponent();
                return;
            }

            // Copied to a local so the child-content lambda captures this render's message.
            var error = _Error;
            if (error != null)
            {
                builder.OpenComponent<MudAlert>(29);
                builder.AddComponentParameter(30, "Severity", Severity.Error);
                builder.AddComponentParameter(31, "Class", "ma-3");
                builder.AddAttribute(32, "ChildContent", (RenderFragment)(content => content.AddContent(33, error)));
                builder.CloseComponent();
                return;
            }

            if (_Filtered.Count == 0)
            {
                builder.OpenComponent<MudAlert>(34);
                builder.AddComponentParameter(35, "Severity", Severity.Info);
                builder.AddComponentParameter(36, "Class", "ma-3");
                builder.AddAttribute(37, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(38, "Aucune image dans cette catégorie.")));
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-flex flex-wrap pa-1");
            // Example: page 2 skips 48 items and takes up to 48, which are items 49 to 96 of
            // _Filtered.
            foreach (var line in _Filtered.Skip((_Page - 1) * PageSize).Take(PageSize))
            {
                builder.OpenComponent<MudPaper>(41);
                builder.AddComponentParameter(42, "Outlined", true);
                builder.AddComponentParameter(43, "Class", "pa-1 ma-1");
                builder.AddComponentParameter(44, "Style", "width:150px;");
                // Each lambda captures that iteration's line, so every tile reports its own entry.
                builder.AddComponentParameter(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPick(line)));
                builder.AddAttribute(46, "ChildContent", (RenderFragment)(content => BuildTileContent(content, line)));
                // Keying by Code lets the diff reuse tiles across filtering and paging. Codes must
                // be unique within a page, since Blazor rejects duplicate keys among siblings.
                builder.SetKey(line.Code);
                builder.CloseComponent();
            }
            builder.CloseElement();

            // No pager is shown when everything fits on one page.
            if (_PageCount > 1)
            {
                builder.OpenComponent<MudPagination>(65);
                builder.AddComponentParameter(66, "Count", _PageCount);
                builder.AddComponentParameter(67, "Selected", _Page);
                builder.AddComponentParameter(68, "SelectedChanged", EventCallback.Factory.Create<int>(this, OnPageChanged));
                builder.AddComponentParameter(69, "BoundaryCount", 1);
                builder.AddComponentParameter(70, "MiddleCount", 3);
                builder.AddComponentParameter(71, "Class", "d-flex justify-center pa-2");
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Renders into the toolbar's child-content builder, with its own fixed sequence numbers.
        /// </summary>
        private void BuildToolBarContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(3);
            // Bound from _Keyword so the field and the active filter show the same text.
            builder.AddComponentParameter(4, "Value", _Keyword);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, OnKeywordChanged));
            builder.AddComponentParameter(6, "Immediate", true);
            // With Immediate set, ValueChanged fires once typing has paused for 250 ms rather than
            // on blur.
            builder.AddComponentParameter(7, "DebounceInterval", 250d);
            builder.AddComponentParameter(8, "Placeholder", "Rechercher");
            builder.AddComponentParameter(9, "Adornment", Adornment.Start);
            builder.AddComponentParameter(10, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddComponentParameter(11, "Variant", Variant.Outlined);
            builder.AddComponentParameter(12, "Margin", Margin.Dense);
            builder.AddComponentParameter(13, "Class", "mt-0 mr-2");
            builder.CloseComponent();

            builder.OpenComponent<MudChip<string>>(15);
            builder.AddComponentParameter(16, "Size", (Size?)Size.Small);
            builder.AddComponentParameter(17, "Color", (Color?)Color.Default);
            builder.AddComponentParameter(18, "Class", "mr-2");
            // Shows the number of matches after filtering, not the total loaded.
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, _Filtered.Count)));
            builder.CloseComponent();

            builder.OpenComponent<MudIconButton>(22);
            builder.AddComponentParameter(23, "Icon", Icons.Material.Filled.Refresh);
            builder.AddComponentParameter(24, "Disabled", _IsLoading);
            // Reloads the current Category directly, bypassing the unchanged-category check in
            // OnParametersSetAsync.
            builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshAsync));
            builder.CloseComponent();
        }

        private void BuildTileContent(RenderTreeBuilder builder, BlobDataLine line)
        {
            builder.OpenElement(47, "img");
            // The caller maps Code to a URL. This runs for each visible tile on every render.
            builder.AddAttribute(48, "src", ResolveUrl(line.Code));
            builder.AddAttribute(49, "alt", line.Name);
            builder.AddAttribute(50, "loading", "lazy");
            builder.AddAttribute(51, "style", "display:block;width:100%;height:110px;object-fit:contain;");
            // Inline script hides a broken image but keeps its space, so the tile layout does not
            // shift.
            builder.AddAttribute(52, "onerror", "this.style.visibility='hidden';");
            builder.CloseElement();

            builder.OpenComponent<MudText>(54);
            builder.AddComponentParameter(55, "Typo", Typo.body2);
            builder.AddComponentParameter(56, "Class", "text-truncate");
            // Name and description are truncated by CSS to fit the 150px tile width.
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(content => content.AddContent(58, line.Name)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(60);
            builder.AddComponentParameter(61, "Typo", Typo.caption);
            builder.AddComponentParameter(62, "Class", "mud-text-secondary text-truncate d-block");
            builder.AddAttribute(63, "ChildContent", (RenderFragment)(content => content.AddContent(64, line.Description)));
            builder.CloseComponent();
        }
    }
}
