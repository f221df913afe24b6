/*
 * Blazor back-office page that lists supplier orders or supplier receipts, depending on which of
 * its two routes opened it. LoadAsync fetches documents from the stock API for a window of months
 * and keeps them in _Documents. The supplier filter narrows that list in memory, with no further
 * request. BuildRenderTree and its helpers build the markup by hand from _Documents, _Supplier,
 * _Months, _Loading and _Error. A header button opens a dialog that creates a new document and
 * then navigates to its detail page.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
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
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

/// <summary>
/// One component serves both routes, and every mode-dependent member re-reads IsReceipt from the
/// current URI rather than caching it.
/// </summary>
[Authorize]
[Route("/stock/orders")]
[Route("/stock/receipts")]
public class SupplierDocumentList : ComponentBase
{
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string EmptyIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 8h-3V4H3c-1.1 0-2 .9-2 2v11h2c0 1.66 1.34 3 3 3s3-1.34 3-3h6c0 1.66 1.34 3 3 3s3-1.34 3-3h2v-5l-3-4zm-.5 1.5l1.96 2.5H17V9.5h2.5zM6 18c-.55 0-1-.45-1-1s.45-1 1-1 1 .45 1 1-.45 1-1 1zm2.22-3c-.55-.61-1.33-1-2.22-1s-1.67.39-2.22 1H3V6h12v9H8.22zM18 18c-.55 0-1-.45-1-1s.45-1 1-1 1 .45 1 1-.45 1-1 1z\"/>";

    /// <summary>
    /// Choices offered by the age selector, in months; the default of 3 in _Months is one of them,
    /// so the selector starts with a matching item.
    /// </summary>
    private static readonly int[] S_Ages = [1, 3, 6, 12];

    /// <summary>
    /// Full result of the last successful load, sorted newest first; the supplier filter is applied
    /// on top of it by Documents, never stored here.
    /// </summary>
    private List<SupplierOrder> _Documents = new();
    private int _Months = 3;
    /// <summary>
    /// Null means no supplier filter, so every loaded document is shown; otherwise only documents
    /// whose Name equals it exactly.
    /// </summary>
    private string _Supplier;
    /// <summary>
    /// Read by BuildContent to show the progress bar and to suppress the empty-state message while
    /// a load is pending.
    /// </summary>
    private bool _Loading;
    /// <summary>
    /// Display message from the last failed load, or null; a non-null value shows the warning alert
    /// and hides the empty state.
    /// </summary>
    private string _Error;

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private SupplierApiService SupplierApi { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private NavigationOrchestratorService Navigation { get; set; }
    [Inject] private StockApiService StockApi { get; set; }
    [Inject] private IStringLocalizer<StockText> L { get; set; }
    [Inject] private EstablishmentCurrency Currency { get; set; }

    // Vrai quand la route courante est "stock/receipts" : même écran de liste que les commandes.
    private bool IsReceipt =>
        NavigationManager.ToBaseRelativePath(NavigationManager.Uri)
            .StartsWith("stock/receipts", StringComparison.OrdinalIgnoreCase);
    /// <summary>
    /// Base path for detail links, so orders open under stock/orders/{id} and receipts under
    /// stock/receipts/{id}.
    /// </summary>
    private string Route => IsReceipt ? "stock/receipts" : "stock/orders";
    private string Title => IsReceipt ? L["ReceiptsTitle"] : L["OrdersTitle"];

    // Loaded documents, filtered on the selected supplier.
    private IEnumerable<SupplierOrder> Documents => _Documents.Where(d => _Supplier == null || d.Name == _Supplier);

    /// <summary>
    /// First load happens on initialisation, with the default window of 3 months and the mode taken
    /// from the URI.
    /// </summary>
    protected override Task OnInitializedAsync() => LoadAsync();

    // New order or receipt: pick a known supplier, then open the created document.
    private async Task NewOrderAsync()
    {
        // Supplier names are fetched fresh each time the button is pressed; on failure a snackbar
        // is shown and no dialog opens.
        ApiResult<Supplier[]> suppliers = await SupplierApi.GetSuppliersApiAsync();
        if (!suppliers.IsSuccess)
        {
            // Falls back to the localised generic error when ForDisplay yields null.
            Snackbar.Add(ApiMessages.ForDisplay(suppliers.ErrorMessage) ?? L["Error", string.Empty], Severity.Error);
            return;
        }

        // A null Data array becomes an empty list; blank names are dropped and the rest are sorted
        // alphabetically for the dialog's picker.
        List<string> names = (suppliers.Data ?? []).Select(s => s.Name).Where(n => !string.IsNullOrEmpty(n))
            .Order().ToList();
        // CreateOrderAsync goes in as the Save parameter, together with the current mode.
        var parameters = new DialogParameters<SupplierOrderNewDialog>
        {
            { x => x.Suppliers, names },
            { x => x.IsReceipt, IsReceipt },
            { x => x.Save, CreateOrderAsync }
        };
        var dialog = await DialogService.ShowAsync<SupplierOrderNewDialog>(string.Empty, parameters,
            new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true });
        // Navigation happens only when the dialog closes without cancelling and returns a Guid;
        // for example, Data = g in order mode goes to stock/orders/g. Any other outcome leaves the
        // list unchanged and does not reload it.
        DialogResult result = await dialog.Result;
        if (result?.Canceled == false && result.Data is Guid id)
            NavigationManager.NavigateTo($"{Route}/{id}");
    }

    // Sends the request; returns null on success, else the message for the dialog's save function.
    private async Task<string> CreateOrderAsync(SupplierNewOrderRequest request)
    {
        // The endpoint follows the mode, but both take the same request and return the same result
        // type.
        ApiResult<SupplierDocumentResult> result = IsReceipt
            ? await StockApi.NewSupplierReceiptApiAsync(request)
            : await StockApi.NewSupplierOrderApiAsync(request);
        // Null signals success; any other value is the error message to display.
        return result.IsSuccess ? null : ApiMessages.ForDisplay(result.ErrorMessage);
    }

    // Age selector: reload on the newly chosen window.
    private Task ChangeMonthsAsync(int months)
    {
        // Set before LoadAsync runs, because LoadAsync reads _Months to compute the start date.
        _Months = months;
        return LoadAsync();
    }

    // Loads the supplier documents created within the chosen number of months, newest first.
    private async Task LoadAsync()
    {
        // Setting the flag before the await lets the render that happens while the request is
        // pending show the progress bar. Cards from the previous load stay visible meanwhile.
        _Loading = true;
        _Error = null;
        // The window starts at local midnight today minus _Months; with 3, it covers documents
        // created from three calendar months before today onward.
        ApiResult<SupplierOrderGetResult> api = await StockApi.GetSupplierDocumentsAsync(
            new SupplierOrderFilter { BeginCreateDate = DateTime.Today.AddMonths(-_Months) },
            IsReceipt);
        // On success a null document list becomes empty. On failure _Documents is left as it was,
        // so the old cards still render under the warning.
        if (api != null && api.IsSuccess && api.Data != null)
            _Documents = (api.Data.SupplierOrders ?? []).OrderByDescending(d => d.CreateDate).ToList();
        else _Error = ApiMessages.ForDisplay(api.ErrorMessage);
        _Loading = false;
    }

    /// <summary>
    /// Orders show their planned date (minutes precision) and receipts their closed date (seconds
    /// precision); the result is null when the relevant date is unset.
    /// </summary>
    private string StatusDetail(SupplierOrder document)
    {
        if (!IsReceipt)
            return document.PlanificationDate is { } planification ? L["PlannedOn", planification.ToString("dd MMM yy HH:mm")].Value : null;
        return document.ClosedDate is { } closed ? L["ReceivedOn", closed.ToString("dd MMM yy HH:mm:ss")].Value : null;
    }

    // Receipts use their own colour scale.
    private string StatusColor(SupplierOrder document) => IsReceipt
        ? OrderStatuses.GetReceiptColor(document.OrderStatus)
        : OrderStatuses.GetColor(document.OrderStatus);

    /// <summary>
    /// Top-level tree: page title, stock styles, the AppContent shell wrapping BuildContent, then
    /// list styles.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
        builder.CloseComponent();

        builder.OpenComponent<StockStyles>(4);
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();

        builder.OpenComponent<ListStyles>(99);
        builder.CloseComponent();
    }

    /// <summary>
    /// The sequence numbers are literal constants. Helpers that write into this same builder
    /// (BuildFilters, BuildCard) use numbers that do not overlap this method's, so the diff pairs
    /// frames by source position.
    /// </summary>
    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(8);
        builder.AddComponentParameter(9, "Title", Title);
        builder.AddAttribute(10, "LeftSection", (RenderFragment)BuildLeftSection);
        builder.AddAttribute(15, "RightSection", (RenderFragment)BuildRightSection);
        builder.CloseComponent();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "st-page");
        // Materialised once so the cards and the footer count come from the same filtered
        // snapshot.
        List<SupplierOrder> documents = Documents.ToList();

        BuildFilters(builder);

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "bo-list");
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(62);
            builder.AddComponentParameter(63, "Color", Color.Primary);
            builder.AddComponentParameter(64, "Indeterminate", true);
            builder.CloseComponent();
        }
        if (_Error != null)
        {
            builder.OpenComponent<MudAlert>(65);
            builder.AddComponentParameter(66, "Severity", Severity.Warning);
            builder.AddComponentParameter(67, "Dense", true);
            builder.AddComponentParameter(68, "Class", "ma-2");
            builder.AddAttribute(69, "ChildContent", (RenderFragment)(alert => alert.AddContent(70, StockLoadError.Describe(L, _Error))));
            builder.CloseComponent();
        }
        // The empty state appears only after a load has finished without error and the filtered
        // list has no entries; this includes a supplier filter that matches nothing.
        if (!_Loading && _Error == null && documents.Count == 0)
        {
            builder.OpenComponent<ListEmpty>(71);
            builder.AddComponentParameter(72, "Icon", EmptyIcon);
            builder.AddComponentParameter(73, "Text", (string)L["NoDocument"]);
            builder.CloseComponent();
        }
        // Each card reuses sequence numbers 74 to 89, so cards are matched by position on
        // re-render.
        foreach (SupplierOrder document in documents)
            BuildCard(builder, document);
        builder.CloseElement();

        // The footer count is the filtered count, not the number of loaded documents.
        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "st-footer");
        builder.OpenElement(93, "span");
        builder.AddContent(94, (string)L["CountLabel"]);
        builder.AddContent(95, " ");
        builder.OpenElement(96, "b");
        builder.AddContent(97, documents.Count);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildLeftSection(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeaderButton>(11);
        builder.AddComponentParameter(12, "Icon", BackIcon);
        builder.AddComponentParameter(13, "Label", (string)L["Back"]);
        // Going back is delegated to BackOfficeNavigation with the orchestrator service, not to
        // the browser history.
        builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
        builder.CloseComponent();
    }

    private void BuildRightSection(RenderTreeBuilder builder)
    {
        // The new-document button is rendered only as child content of PosFeature with code
        // "stock-order-edit"; its label follows the mode.
        builder.OpenComponent<PosFeature>(16);
        builder.AddComponentParameter(17, "Code", "stock-order-edit");
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(feature =>
        {
            feature.OpenComponent<HeaderButton>(19);
            feature.AddComponentParameter(20, "Icon", AddIcon);
            feature.AddComponentParameter(21, "Label", (string)L[IsReceipt ? "NewReceipt" : "NewOrder"]);
            feature.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create(this, NewOrderAsync));
            feature.CloseComponent();
        }));
        builder.CloseComponent();

        // Refresh reloads the current month window and keeps the selected supplier.
        builder.OpenComponent<HeaderButton>(24);
        builder.AddComponentParameter(25, "Icon", RefreshIcon);
        builder.AddComponentParameter(26, "Label", (string)L["Refresh"]);
        builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
        builder.CloseComponent();
    }

    // Supplier filter (suppliers of the loaded documents) and age selector.
    private void BuildFilters(RenderTreeBuilder builder)
    {
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "st-filters");

        builder.OpenComponent<MudSelect<string>>(33);
        builder.AddComponentParameter(34, "Label", (string)L["Supplier"]);
        builder.AddComponentParameter(35, "Variant", Variant.Outlined);
        builder.AddComponentParameter(36, "Margin", Margin.Dense);
        builder.AddComponentParameter(37, "Clearable", true);
        builder.AddComponentParameter(38, "Style", "width: 200px;");
        builder.AddComponentParameter(39, "Value", _Supplier);
        // Selecting a supplier only assigns _Supplier; the event callback re-renders the component
        // and Documents filters client-side, with no API call.
        builder.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Supplier = value));
        builder.AddAttribute(41, "ChildContent", (RenderFragment)(items =>
        {
            // Options come from _Documents, not Documents, so picking one supplier does not remove
            // the others from the list. Entries are distinct and sorted, and blank names are
            // skipped.
            foreach (string supplier in _Documents.Select(d => d.Name).Where(n => !string.IsNullOrEmpty(n)).Distinct().Order())
            {
                items.OpenComponent<MudSelectItem<string>>(42);
                items.AddComponentParameter(43, "Value", supplier);
                items.AddAttribute(44, "ChildContent", (RenderFragment)(item => item.AddContent(45, supplier)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudSelect<int>>(47);
        builder.AddComponentParameter(48, "Value", _Months);
        // Unlike the supplier filter, changing the age triggers a new API load through
        // ChangeMonthsAsync.
        builder.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<int>(this, ChangeMonthsAsync));
        builder.AddComponentParameter(50, "Label", (string)L["Age"]);
        builder.AddComponentParameter(51, "Variant", Variant.Outlined);
        builder.AddComponentParameter(52, "Margin", Margin.Dense);
        builder.AddComponentParameter(53, "Style", "width: 118px;");
        builder.AddAttribute(54, "ChildContent", (RenderFragment)(items =>
        {
            foreach (int months in S_Ages)
            {
                items.OpenComponent<MudSelectItem<int>>(55);
                items.AddComponentParameter(56, "Value", months);
                items.AddAttribute(57, "ChildContent", (RenderFragment)(item => item.AddContent(58, (string)L["Months", months])));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void BuildCard(RenderTreeBuilder builder, SupplierOrder document)
    {
        // Receipts prefer their reference data and fall back to the sales order number when it is
        // null; orders always use the sales order number.
        string number = IsReceipt ? document.RefData ?? document.SalesOrderNumber : document.SalesOrderNumber;

        builder.OpenComponent<ListCard>(74);
        builder.AddComponentParameter(75, "Title", document.Name);
        // Only receipts append the creation date, giving for example "R-12 · 05/03/2024".
        builder.AddComponentParameter(76, "Subtitle", number + (IsReceipt ? $" · {document.CreateDate:dd/MM/yyyy}" : string.Empty));
        builder.AddComponentParameter(77, "Value", Currency.Format(document.TotalDueWoTax));
        // The detail link uses SalesOrderId together with the route of the current mode.
        builder.AddComponentParameter(78, "OnClick", EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo($"{Route}/{document.SalesOrderId}")));
        builder.AddAttribute(79, "Info", (RenderFragment)(info =>
        {
            // For orders, ClosedDate is shown as the sent date. Receipts show the same field
            // through StatusDetail instead, so it is not displayed twice.
            if (!IsReceipt && document.ClosedDate is { } sent)
            {
                info.OpenElement(80, "div");
                info.AddAttribute(81, "class", "bo-card-meta");
                info.AddContent(82, (string)L["SentOn", sent.ToString("dd MMM yyyy à HH:mm:ss")]);
                info.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(document.Information))
            {
                info.OpenElement(83, "div");
                info.AddAttribute(84, "class", "bo-card-meta");
                info.AddContent(85, document.Information);
                info.CloseElement();
            }
            info.OpenComponent<StockStatus>(86);
            info.AddComponentParameter(87, "Label", document.OrderStatusLabel);
            info.AddComponentParameter(88, "Detail", StatusDetail(document));
            // The colour comes from the receipt scale or the order scale, following the mode used
            // elsewhere on the card.
            info.AddComponentParameter(89, "Color", StatusColor(document));
            info.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
