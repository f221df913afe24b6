/*
 * Backs the quotation editor page, which collects a customer, a sales type, a validity period, a
 * global discount and a list of product or free lines, then posts them as a sales order. On start
 * it loads settings, sales types and taxes. When a source order id is routed in, it prefills the
 * lines from that order, but only if every detail can be quoted. Edits change the fields and the
 * line objects in place, and each render re-reads them for totals and for whether Save is enabled.
 * Save hands all the state to QuotationRequestBuilder, posts the result and goes back to the
 * quotations list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>
/// Quotation editor: a header (customer, sales type, validity, discount) and
/// product or free lines, saved as a quotation sales order.
/// </summary>
[Authorize]
[Route("/quotations/new")]
[Route("/quotations/new/{FromId:guid}")]
public class QuotationEditor : ComponentBase
{
    /// <summary>
    /// SVG path markup handed unchanged to the Icon and StartIcon parameters of the header and
    /// footer buttons.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string SaveIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V7l-4-4zm-5 16c-1.66 0-3-1.34-3-3s1.34-3 3-3 3 1.34 3 3-1.34 3-3 3zm3-10H5V5h10v4z\"/>";
    private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
    private const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
    private const string FreeLineIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,10h11v2H3V10z M3,8h11V6H3V8z M3,16h7v-2H3V16z M18.01,12.87l0.71-0.71c0.39-0.39,1.02-0.39,1.41,0l0.71,0.71 c0.39,0.39,0.39,1.02,0,1.41l-0.71,0.71L18.01,12.87z M17.3,13.58l-5.3,5.3V21h2.12l5.3-5.3L17.3,13.58z\"/>";

    /// <summary>
    /// The API services return results whose IsSuccess, Data and ErrorMessage are checked before
    /// use throughout this component.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IBackOfficeRole Role { get; set; } = default!;
    [Inject] private IPosContext PosContext { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private CustomerApiService CustomerApi { get; set; } = default!;
    [Inject] private ProductApiService ProductApi { get; set; } = default!;
    [Inject] private TaxApiService TaxApi { get; set; } = default!;
    [Inject] private SalesTypeApiService SalesTypeApi { get; set; } = default!;
    [Inject] private QuotationApiService QuotationApi { get; set; } = default!;
    [Inject] private SalesOrderDetailApiService DetailApi { get; set; } = default!;
    [Inject] private ConfigApiService ConfigApi { get; set; } = default!;
    [Inject] private SystemConfigurationStateApiService SecurityApi { get; set; } = default!;
    [Inject] private SalesOrderApiService SalesOrderApi { get; set; } = default!;
    [Inject] private IStringLocalizer<QuotationsText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Lines in display order, filled by TakeFromAsync, AddProductAsync and AddFreeLine, then
    /// edited in place by the table inputs, so totals and CanSave read the latest values on each
    /// render.
    /// </summary>
    private readonly List<QuotationLine> _Lines = new();

    /// <summary>
    /// Fallback bounds until OnInitializedAsync replaces them with server settings; when that load
    /// fails they remain, but the error view hides every field that uses them.
    /// </summary>
    private QuotationSettings _Settings = new()
    {
        DefaultValidityDays = 30,
        MinValidityDays = 1,
        MaxValidityDays = 365
    };
    private List<SalesType> _SalesTypes = new();
    private List<Tax> _Taxes = new();

    private CustomerLine? _Customer;
    private SalesType? _SalesType;
    /// <summary>
    /// Matches the fallback DefaultValidityDays and is overwritten with the loaded default once
    /// settings arrive.
    /// </summary>
    private int _ValidityDays = 30;
    private decimal _DiscountPercent;
    private string? _DiscountReason;
    private FunctionSecurityOptions? _SecurityOptions;
    private List<string> _DiscountReasons = new();
    /// <summary>
    /// Set on the first positive discount so the security options and reason list are fetched at
    /// most once per editor instance.
    /// </summary>
    private bool _DiscountReasonLoaded;
    /// <summary>
    /// Raw requirement from the security options; IsDiscountReasonRequired also needs a positive
    /// discount before it applies.
    /// </summary>
    private bool _DiscountReasonRequired;
    /// <summary>
    /// Starts true so the first render shows only the progress bar while OnInitializedAsync awaits
    /// its three loads.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Quotation number of the order the editor was prefilled from; when set, an info banner names
    /// it above the fields.
    /// </summary>
    private string? _SourceNumber;
    /// <summary>
    /// Any non-null value makes RenderContent show a warning alert instead of the fields and lines,
    /// so the editor stays unusable for that visit.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// True only while SaveAsync runs; it disables Save through CanSave and disables the add
    /// buttons in the footer.
    /// </summary>
    private bool _Busy;

    /// <summary>When set, the editor is prefilled from this sales order.</summary>
    [Parameter] public Guid? FromId { get; set; }

    /// <summary>
    /// Every rule must hold. For example, with a customer, a sales type, one valid line, 30 days
    /// within 1–365 and a 5 % discount whose reason is required but blank, the last clause fails
    /// and Save stays disabled.
    /// </summary>
    private bool CanSave => !_Loading && !_Busy
                            && _Customer != null && _SalesType != null && _Lines.Count > 0
                            && _Lines.All(line => line.IsValid)
                            && _ValidityDays >= _Settings.MinValidityDays
                            && _ValidityDays <= _Settings.MaxValidityDays
                            && _DiscountPercent >= 0 && _DiscountPercent <= 100
                            && (!IsDiscountReasonRequired || !string.IsNullOrWhiteSpace(_DiscountReason));

    /// <summary>
    /// A zero discount never needs a reason, even after the options have marked reasons as
    /// required.
    /// </summary>
    private bool IsDiscountReasonRequired => _DiscountPercent > 0 && _DiscountReasonRequired;

    /// <summary>
    /// Helper text under the reason field: the security options' own warning message when they ask
    /// for it, else the localized default.
    /// </summary>
    private string DiscountReasonWarning =>
        _SecurityOptions?.UseWarningReason == true
            ? FunctionSecurityOptions.WarningReasonMessage
            : L["DiscountReasonRequired"];

    /// <summary>
    /// Sum of each line's Total before the global discount.
    /// </summary>
    private decimal LinesTotal => _Lines.Sum(line => line.Total);
    /// <summary>
    /// Applies the percent and rounds half away from zero to cents, e.g. lines totalling 123.45 at
    /// 10 % give 111.105, which becomes 111.11.
    /// </summary>
    private decimal DiscountedTotal => decimal.Round(LinesTotal * (1m - _DiscountPercent / 100m), 2, MidpointRounding.AwayFromZero);

    /// <summary>Active taxes a free line can take, highest rate first.</summary>
    private List<Tax> FreeLineTaxes =>
        _Taxes.Where(tax => tax.IsActive && tax.TaxId != Guid.Empty)
            .OrderByDescending(tax => tax.Value)
            .ToList();

    /// <summary>
    /// Loads settings, sales types and taxes one after another before anything is shown, then
    /// prefills from FromId when present.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var settings = await QuotationApi.GetSettingsApiAsync();
        var salesTypes = await SalesTypeApi.GetSalesTypesApiAsync();
        var taxes = await TaxApi.GetTaxesApiAsync();

        // A successful settings call with no data counts as a failure, because the validity bounds
        // and defaults come from it.
        if (!settings.IsSuccess || !salesTypes.IsSuccess || !taxes.IsSuccess || settings.Data == null)
        {
            // Shows the first error message in the order settings, sales types, taxes, then the
            // generic load failure text.
            _Error = settings.ErrorMessage ?? salesTypes.ErrorMessage ?? taxes.ErrorMessage ?? L["LoadFailed"];
            _Loading = false;
            return;
        }

        _Settings = settings.Data;
        _ValidityDays = _Settings.DefaultValidityDays;
        // Sorted by name so the select lists them alphabetically, and the first by name becomes
        // the preselected sales type.
        _SalesTypes = (salesTypes.Data ?? Array.Empty<SalesType>()).OrderBy(t => t.Name).ToList();
        _SalesType = _SalesTypes.FirstOrDefault();
        _Taxes = (taxes.Data ?? Array.Empty<Tax>()).ToList();

        // Runs after the taxes and the default sales type are set, since BuildLineAsync resolves
        // fallback taxes against _SalesType.
        if (FromId is { } sourceId)
        {
            await TakeFromAsync(sourceId);
        }

        // Cleared even when TakeFromAsync set _Error, so the render moves from the progress bar to
        // the error alert.
        _Loading = false;
    }

    /// <summary>
    /// Prefills the editor from a sales order. Every detail that is not cancelled is
    /// checked first; if one of them is composed, a child line, a free item or a product
    /// that cannot be quoted, no line is taken over and the editor shows which ones.
    /// </summary>
    private async Task TakeFromAsync(Guid sourceId)
    {
        // Fetches the order header and its details; both are needed before any line can be built.
        var order = await SalesOrderApi.GetSalesOrderApiAsync(sourceId);
        var details = await DetailApi.GetSalesOrderDetailsApiAsync(sourceId);

        // A details call that succeeds with no data is treated as an empty list further down, not
        // as a failure.
        if (!order.IsSuccess || order.Data == null || !details.IsSuccess)
        {
            _Error = order.ErrorMessage ?? details.ErrorMessage ?? L["LoadFailed"];
            return;
        }

        _SourceNumber = order.Data.QuotationNumber;

        // Names of details that cannot be quoted, joined into the error message if any are found.
        var notEditable = new List<string>();
        foreach (var detail in (details.Data ?? new List<SalesOrderDetail>())
                     .Where(d => !d.IsCancelled))
        {
            // A detail is rejected when it has child details, has a parent detail, is free, or has
            // no product id.
            if ((detail.SalesOrderDetails is { Length: > 0 })
                || detail.ParentSalesOrderDetailId != null
                || detail.IsFree
                || detail.ProductId == Guid.Empty)
            {
                notEditable.Add(detail.Name);
                continue;
            }

            // The default product id marks a free line; it is copied as it stands without fetching
            // a product.
            if (detail.ProductId == Product.DefaultProductId)
            {
                _Lines.Add(FreeLineFrom(detail));
                continue;
            }

            // Keeps the detail's quantity, unit price, name and discounts. The tax still comes
            // from the current product and tax list, falling back to the preselected sales type's
            // tax, because the order's own sales type is applied only at the end.
            var line = await BuildLineAsync(
                detail.ProductId, (decimal)detail.Qty, detail.UnitPrice, detail.Name,
                detail.DiscountValue, detail.DiscountPercentInfo);
            // Null means the product could not be fetched or needs something a quotation line
            // cannot carry.
            if (line == null)
            {
                notEditable.Add(detail.Name);
                continue;
            }

            _Lines.Add(line);
        }

        // All or nothing: lines already built from earlier details are discarded, and the customer
        // and sales type are left as they were.
        if (notEditable.Count > 0)
        {
            _Lines.Clear();
            _Error = L["NotEditable", string.Join(", ", notEditable)];
            return;
        }

        if (!string.IsNullOrWhiteSpace(order.Data.CustomerLogin))
        {
            // Searches by the login as a keyword and keeps only an exact login match among the
            // first 20 results; without one, _Customer stays null and must be picked by hand.
            var customers = await CustomerApi.GetCustomerLinesApiAsync(
                new CustomerFilters { Keywords = order.Data.CustomerLogin }, null, 20);
            _Customer = customers.Data?.CustomerLines?
                            .FirstOrDefault(c => c.Login == order.Data.CustomerLogin);
        }

        // Falls back to the preselected sales type when no loaded sales type has the order's code.
        _SalesType = _SalesTypes.FirstOrDefault(t => t.Code == order.Data.SalesTypeCode) ?? _SalesType;
    }

    /// <summary>A free line taken over from a sales order detail.</summary>
    private static QuotationLine FreeLineFrom(SalesOrderDetail detail) => new()
    {
        ProductId = Product.DefaultProductId,
        Name = detail.Name ?? string.Empty,
        UnitPrice = detail.UnitPrice,
        Qty = (decimal)detail.Qty,
        TaxId = detail.TaxId == Guid.Empty ? null : detail.TaxId,
        TaxCode = detail.TaxCode,
        TaxRate = detail.TaxRate,
        DiscountValue = detail.DiscountValue,
        DiscountPercentInfo = detail.DiscountPercentInfo
    };

    /// <summary>
    /// Builds a product line from a fresh product fetch, or returns null when the product cannot be
    /// loaded or cannot be quoted; both TakeFromAsync and AddProductAsync rely on that null.
    /// </summary>
    private async Task<QuotationLine?> BuildLineAsync(
        Guid productId, decimal qty, decimal? price,
        string? name = null, decimal discountValue = 0, double? discountPercentInfo = null)
    {
        // A failed call and a successful call without data both yield null, which callers report
        // as a non-quotable product.
        var product = await ProductApi.GetProductApiAsync(productId);
        if (!product.IsSuccess || product.Data is not { } p)
        {
            return null;
        }

        // A product needing sets, compositions, side dishes, modifiers, configuration,
        // quantity pricing rules or additional taxes is not quoted.
        if (p.IsSetRequired || p.IsCompositionRequired || p.IsSideDishRequired
            || p.IsModifierRequired || p.IsConfigurable
            || !string.IsNullOrEmpty(p.PricingPerQtyRulesString)
            || p.GetAdditionalTaxRate(0) != null
            || p.GetAdditionalTaxRate(1) != null
            || p.GetAdditionalTaxRate(2) != null
            || p.GetAdditionalTaxRate(3) != null)
        {
            return null;
        }

        // Takes the product's default tax when it has a non-empty one, else the current sales
        // type's tax. When neither is found among the loaded taxes, the line gets no tax id and a
        // rate of 0.
        var taxId = p.DefaultTaxId;
        var tax = taxId != null && taxId != Guid.Empty
            ? _Taxes.FirstOrDefault(t => t.TaxId == taxId)
            : _Taxes.FirstOrDefault(t => t.TaxId == _SalesType?.TaxId);

        // A null price means the product's standard price; StandardUnitPrice always keeps the
        // product's price even when the detail price differs.
        return new QuotationLine
        {
            ProductId = p.ProductId,
            Name = string.IsNullOrWhiteSpace(name) ? p.Name : name,
            Code = p.InternalCode,
            UnitPrice = price ?? p.StandardUnitSellPrice,
            StandardUnitPrice = p.StandardUnitSellPrice,
            Qty = qty,
            TaxId = tax?.TaxId,
            TaxCode = tax?.Code,
            TaxRate = tax?.Value ?? 0,
            DiscountValue = discountValue,
            DiscountPercentInfo = discountPercentInfo
        };
    }

    /// <summary>
    /// Requires a tax, so it does nothing when no active tax exists; the footer button is disabled
    /// in that case anyway.
    /// </summary>
    private void AddFreeLine()
    {
        // A free line starts with the sales type's tax, else the first available one.
        var tax = FreeLineTaxes.FirstOrDefault(choice => choice.TaxId == _SalesType?.TaxId)
                  ?? FreeLineTaxes.FirstOrDefault();
        if (tax == null)
        {
            return;
        }

        // Starts with an empty name and a zero price, so the name and unit price fields show
        // errors until the user fills them in.
        _Lines.Add(new QuotationLine
        {
            ProductId = Product.DefaultProductId,
            Name = string.Empty,
            UnitPrice = 0,
            Qty = 1,
            TaxId = tax.TaxId,
            TaxCode = tax.Code,
            TaxRate = tax.Value
        });
    }

    /// <summary>
    /// Bound to the discount field; the percent is stored first so the reason field and totals
    /// react even while the options below are still loading.
    /// </summary>
    private async Task SetDiscountPercentAsync(decimal percent)
    {
        _DiscountPercent = percent;

        // Zero or negative percents, and any call after the first load, skip the fetch and only
        // store the value.
        if (percent <= 0 || _DiscountReasonLoaded)
        {
            return;
        }

        // Both flags are set before the first await, so a second change during the load neither
        // starts another fetch nor leaves the reason optional in the meantime.
        _DiscountReasonLoaded = true;
        _DiscountReasonRequired = true;

        var options = await SecurityApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.FunctionSecurityManager.Code);
        // If the options cannot be read, the user is warned and _SecurityOptions stays null, which
        // keeps the reason required.
        if (options != null && options.IsSuccess && options.Data != null)
        {
            _SecurityOptions = new FunctionSecuritySystemConfigurationStateManager(options.Data).Options;
        }
        else
        {
            Snackbar.Add(L["DiscountReasonOptionUnread"], Severity.Warning);
        }

        // A reason is required unless readable options explicitly turn discount reasons off; in
        // that case no reason list is loaded.
        _DiscountReasonRequired = _SecurityOptions == null || _SecurityOptions.IsReasonDiscountUsed;
        if (!_DiscountReasonRequired)
        {
            return;
        }

        var config = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.PreparedMessages });
        // Keeps non-blank discount reason messages other than "-", trimmed, deduplicated and
        // sorted with case-insensitive current-culture comparison, e.g. "Damaged " and "damaged"
        // collapse into one entry.
        _DiscountReasons = (config.Data?.PreparedMessages ?? Array.Empty<PreparedMessage>())
            .Where(message => message.Type == EPreparedMessageType.ReasonDiscountSystem
                              && !string.IsNullOrWhiteSpace(message.Message)
                              && message.Message != "-")
            .Select(message => message.Message!.Trim())
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .OrderBy(reason => reason, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Search callback for the reason autocomplete: blank text returns every reason, otherwise a
    /// case-insensitive substring match; it completes synchronously and ignores the token.
    /// </summary>
    private Task<IEnumerable<string>> SearchDiscountReasonsAsync(string? text, CancellationToken cancellationToken)
    {
        IEnumerable<string> values = string.IsNullOrWhiteSpace(text)
            ? _DiscountReasons
            : _DiscountReasons.Where(reason => reason.Contains(text, StringComparison.CurrentCultureIgnoreCase));

        return Task.FromResult(values);
    }

    /// <summary>
    /// A free line's tax choice. An id that is not among the free line taxes
    /// leaves the line unchanged.
    /// </summary>
    private void SetTax(QuotationLine line, Guid? taxId)
    {
        // Looks the id up only among the active, non-empty taxes, so a null or unknown id matches
        // nothing.
        var tax = FreeLineTaxes.FirstOrDefault(t => t.TaxId == taxId);
        if (tax == null)
        {
            return;
        }

        line.TaxId = tax.TaxId;
        line.TaxCode = tax.Code;
        line.TaxRate = tax.Value;
    }

    /// <summary>
    /// Opens the product picker and adds the chosen product as one unit at its standard price;
    /// cancelling the dialog adds nothing.
    /// </summary>
    private async Task AddProductAsync()
    {
        var picked = await EntryProductDialog.AskAsync(DialogService, L["AddProduct"]);
        if (picked == null)
        {
            return;
        }

        // A null result covers both a failed product fetch and a product rejected by
        // BuildLineAsync; both get the same warning.
        var line = await BuildLineAsync(picked.ProductId, 1, null);
        if (line == null)
        {
            // A product that needs building up or configuring is not a quotable line.
            Snackbar.Add(L["ProductNotEditable", picked.Name ?? string.Empty], Severity.Warning);
            return;
        }

        _Lines.Add(line);
    }

    /// <summary>
    /// Label shown in the customer autocomplete, e.g. login "C042", first name "Ann", last name
    /// "Lee" gives "C042 - Ann Lee".
    /// </summary>
    private static string CustomerLabel(CustomerLine customer)
    {
        // Without a last name only the login is shown, even when a first name exists.
        if (!string.IsNullOrWhiteSpace(customer.LastName))
        {
            return $"{customer.Login} - {customer.FirstName} {customer.LastName}".Trim();
        }

        return customer.Login;
    }

    /// <summary>
    /// Search callback for the customer autocomplete, capped at 20 results; a failed call yields an
    /// empty list rather than an error.
    /// </summary>
    private async Task<IEnumerable<CustomerLine>> SearchCustomersAsync(string? text, CancellationToken cancellationToken)
    {
        var customers = await CustomerApi.GetCustomerLinesApiAsync(
            new CustomerFilters { Keywords = text }, null, 20);
        return customers.Data?.CustomerLines ?? Array.Empty<CustomerLine>();
    }

    /// <summary>
    /// Posts the quotation. _Busy is reset in finally so the buttons come back after a failure or
    /// an exception from the calls.
    /// </summary>
    private async Task SaveAsync()
    {
        _Busy = true;
        try
        {
            // An unknown login is sent as an empty string rather than null.
            var sentFromLogin = await Role.GetUserLoginAsync() ?? string.Empty;
            // Uses the server machine name from the POS context and the local current time for the
            // request.
            var dto = QuotationRequestBuilder.Build(
                _Lines, _Customer, _SalesType, _ValidityDays,
                _DiscountPercent, _DiscountReason,
                sentFromLogin, PosContext.ServerMachineName, DateTime.Now);

            var response = await SalesOrderApi.PostSalesOrderMobileObjectApiAsync(dto);
            if (!response.IsSuccess || response.Data == null)
            {
                Snackbar.Add(response.ErrorMessage ?? L["SaveFailed"], Severity.Error);
                return;
            }

            // A Result of 8 in an otherwise successful response is treated as a failure and
            // reports the response's own message.
            if (response.Data.Result == 8)
            {
                Snackbar.Add(response.Data.ErrorMessage ?? L["SaveFailed"], Severity.Error);
                return;
            }

            // The new quotation number is shown in the confirmation, or an empty string when the
            // response carries no sales order.
            Snackbar.Add(L["Saved", response.Data.SalesOrder?.QuotationNumber ?? string.Empty], Severity.Success);
            // Relative navigation to the quotations list; the editor's state is not kept.
            NavigationManager.NavigateTo("quotations");
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Page title and app shell; the actual content is built by RenderContent as the shell's child
    /// content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, L["EditorTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(2);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// The header with Back and Save is always rendered; below it comes the progress bar, the error
    /// alert, or the editor body.
    /// </summary>
    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(0);
        builder.AddComponentParameter(1, "Title", L["EditorTitle"].Value);
        builder.AddComponentParameter(2, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(0);
            left.AddComponentParameter(1, "Icon", BackIcon);
            left.AddComponentParameter(2, "Label", L["Back"].Value);
            // Back goes through the navigation orchestrator rather than NavigationManager.
            left.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddComponentParameter(3, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderButton>(0);
            right.AddComponentParameter(1, "Icon", SaveIcon);
            right.AddComponentParameter(2, "Label", L["SaveQuotation"].Value);
            // Re-evaluated on each render, so Save turns on as soon as the last rule in CanSave is
            // met.
            right.AddComponentParameter(3, "Disabled", !CanSave);
            right.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, SaveAsync));
            right.CloseComponent();
        }));
        builder.CloseComponent();

        // Returns early, so no fields exist until loading ends.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(4);
            builder.AddComponentParameter(5, "Color", Color.Primary);
            builder.AddComponentParameter(6, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        // The alert fully replaces the editor, so load errors and non-quotable source orders leave
        // no editable fields.
        if (_Error != null)
        {
            builder.OpenComponent<MudAlert>(7);
            builder.AddComponentParameter(8, "Severity", Severity.Warning);
            builder.AddComponentParameter(9, "Class", "ma-2");
            builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, _Error)));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "pa-2");

        if (_SourceNumber != null)
        {
            builder.OpenComponent<MudAlert>(13);
            builder.AddComponentParameter(14, "Severity", Severity.Info);
            builder.AddComponentParameter(15, "Dense", true);
            builder.AddComponentParameter(16, "Class", "mb-2");
            builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, L["TakenFrom", _SourceNumber].Value)));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudGrid>(18);
        builder.AddComponentParameter(19, "Spacing", 1);
        builder.AddComponentParameter(20, "ChildContent", (RenderFragment)RenderHeaderFields);
        builder.CloseComponent();

        // An empty list shows a hint instead of an empty table; CanSave also needs at least one
        // line.
        if (_Lines.Count == 0)
        {
            builder.OpenComponent<MudText>(21);
            builder.AddComponentParameter(22, "Typo", Typo.body2);
            builder.AddComponentParameter(23, "Class", "mud-text-disabled my-3");
            builder.AddComponentParameter(24, "ChildContent", (RenderFragment)(text => text.AddContent(0, L["NoLine"].Value)));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudSimpleTable>(25);
            builder.AddComponentParameter(26, "Dense", true);
            builder.AddComponentParameter(27, "Elevation", 0);
            builder.AddComponentParameter(28, "Class", "mt-2");
            builder.AddComponentParameter(29, "ChildContent", (RenderFragment)RenderLinesTable);
            builder.CloseComponent();
        }

        RenderFooter(builder);

        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers inside each child-content lambda start at 0 again, because each fragment is
    /// diffed on its own builder.
    /// </summary>
    private void RenderHeaderFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "sm", 5);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            // The customer picker writes the chosen CustomerLine straight into _Customer; clearing
            // it sets null and disables Save.
            item.OpenComponent<MudAutocomplete<CustomerLine>>(0);
            item.AddComponentParameter(1, "Label", L["Customer"].Value);
            item.AddComponentParameter(2, "Value", _Customer);
            item.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<CustomerLine>(this, c => _Customer = c));
            item.AddComponentParameter(4, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CustomerLine>>>(SearchCustomersAsync));
            item.AddComponentParameter(5, "ToStringFunc", new Func<CustomerLine, string>(c => c == null ? string.Empty : CustomerLabel(c)));
            // Typed text is not replaced by the selected customer's label, and empty text resets
            // the value to null.
            item.AddComponentParameter(6, "CoerceText", false);
            item.AddComponentParameter(7, "Clearable", true);
            item.AddComponentParameter(8, "ResetValueOnEmptyText", true);
            // Waits 350 ms after typing and needs at least one character before
            // SearchCustomersAsync runs.
            item.AddComponentParameter(9, "DebounceInterval", 350);
            item.AddComponentParameter(10, "MinCharacters", 1);
            item.AddComponentParameter(11, "Variant", Variant.Outlined);
            item.AddComponentParameter(12, "Margin", Margin.Dense);
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(4);
        builder.AddComponentParameter(5, "xs", 12);
        builder.AddComponentParameter(6, "sm", 3);
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(item =>
        {
            // Options are the sorted sales types loaded at start; changing one does not change the
            // taxes of existing lines.
            item.OpenComponent<MudSelect<SalesType>>(0);
            item.AddComponentParameter(1, "Label", L["SalesType"].Value);
            item.AddComponentParameter(2, "Variant", Variant.Outlined);
            item.AddComponentParameter(3, "Margin", Margin.Dense);
            item.AddComponentParameter(4, "Value", _SalesType);
            item.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<SalesType>(this, value => _SalesType = value));
            item.AddComponentParameter(6, "ChildContent", (RenderFragment)(options =>
            {
                foreach (var type in _SalesTypes)
                {
                    options.OpenComponent<MudSelectItem<SalesType>>(0);
                    options.AddComponentParameter(1, "Value", type);
                    options.AddComponentParameter(2, "ChildContent", (RenderFragment)(option => option.AddContent(0, type.Name)));
                    options.CloseComponent();
                }
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(8);
        builder.AddComponentParameter(9, "xs", 6);
        builder.AddComponentParameter(10, "sm", 2);
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<BoNumericField<int>>(0);
            item.AddComponentParameter(1, "Label", L["ValidityDays"].Value);
            // The field gets the loaded bounds, and CanSave checks the same bounds again before
            // saving.
            item.AddComponentParameter(2, "Min", _Settings.MinValidityDays);
            item.AddComponentParameter(3, "Max", _Settings.MaxValidityDays);
            item.AddComponentParameter(4, "Variant", Variant.Outlined);
            item.AddComponentParameter(5, "Margin", Margin.Dense);
            item.AddComponentParameter(6, "Value", _ValidityDays);
            item.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<int>(this, value => _ValidityDays = value));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(12);
        builder.AddComponentParameter(13, "xs", 6);
        builder.AddComponentParameter(14, "sm", 2);
        builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<BoNumericField<decimal>>(0);
            item.AddComponentParameter(1, "Value", _DiscountPercent);
            // Routed through SetDiscountPercentAsync so the first positive value triggers the
            // reason requirement load.
            item.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<decimal>(this, SetDiscountPercentAsync));
            item.AddComponentParameter(3, "Label", L["Discount"].Value);
            item.AddComponentParameter(4, "Min", 0m);
            item.AddComponentParameter(5, "Max", 100m);
            item.AddComponentParameter(6, "Variant", Variant.Outlined);
            item.AddComponentParameter(7, "Margin", Margin.Dense);
            item.AddComponentParameter(8, "HideSpinButtons", true);
            item.CloseComponent();
        }));
        builder.CloseComponent();

        // The reason field appears only while the discount is positive and a reason is required.
        if (IsDiscountReasonRequired)
        {
            builder.OpenComponent<MudItem>(16);
            builder.AddComponentParameter(17, "xs", 12);
            builder.AddComponentParameter(18, "sm", 5);
            builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudAutocomplete<string>>(0);
                item.AddComponentParameter(1, "Value", _DiscountReason);
                item.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, v => _DiscountReason = v));
                item.AddComponentParameter(3, "Label", L["DiscountReason"].Value);
                item.AddComponentParameter(4, "HelperText", DiscountReasonWarning);
                item.AddComponentParameter(5, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<string>>>(SearchDiscountReasonsAsync));
                // Lets a typed reason be kept as the value even when it is not in the loaded list.
                item.AddComponentParameter(6, "CoerceValue", true);
                item.AddComponentParameter(7, "ResetValueOnEmptyText", true);
                item.AddComponentParameter(8, "Clearable", true);
                // Marked as an error while blank, matching the CanSave clause that blocks saving.
                item.AddComponentParameter(9, "Error", string.IsNullOrWhiteSpace(_DiscountReason));
                item.AddComponentParameter(10, "Variant", Variant.Outlined);
                item.AddComponentParameter(11, "Margin", Margin.Dense);
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Renders one row per line with inputs bound directly to that line object, so edits change
    /// _Lines without copying.
    /// </summary>
    private void RenderLinesTable(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "thead");
        builder.OpenElement(1, "tr");
        builder.OpenElement(2, "th");
        builder.AddContent(3, L["Product"].Value);
        builder.CloseElement();
        builder.OpenElement(4, "th");
        builder.AddContent(5, L["Tax"].Value);
        builder.CloseElement();
        builder.OpenElement(6, "th");
        builder.AddAttribute(7, "class", "text-right");
        builder.AddContent(8, L["UnitPrice"].Value);
        builder.CloseElement();
        builder.OpenElement(9, "th");
        builder.AddAttribute(10, "class", "text-right");
        builder.AddContent(11, L["Qty"].Value);
        builder.CloseElement();
        builder.OpenElement(12, "th");
        builder.AddAttribute(13, "class", "text-right");
        builder.AddContent(14, L["LineTotal"].Value);
        builder.CloseElement();
        // Empty header cell above the remove buttons.
        builder.AddMarkupContent(15, "<th></th>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(16, "tbody");
        // Rows are emitted in list order with the same sequence numbers each pass, so Blazor
        // matches rows by position.
        foreach (var item in _Lines)
        {
            builder.OpenElement(17, "tr");

            builder.OpenElement(18, "td");
            // Only free lines have an editable name; product lines show their name as text.
            if (item.IsFreeLine)
            {
                builder.OpenComponent<MudTextField<string>>(19);
                builder.AddComponentParameter(20, "Value", item.Name);
                builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, v => item.Name = v ?? string.Empty));
                // The name is flagged as an error whenever FreeLineName returns null for it.
                builder.AddComponentParameter(22, "Error", AddSalesOrderDetailInfo.FreeLineName(item.Name) == null);
                builder.AddComponentParameter(23, "Immediate", true);
                builder.AddComponentParameter(24, "Variant", Variant.Outlined);
                builder.AddComponentParameter(25, "Margin", Margin.Dense);
                builder.AddComponentParameter(26, "Placeholder", L["Designation"].Value);
                builder.CloseComponent();
            }
            else
            {
                builder.AddContent(27, item.Name);
            }
            builder.CloseElement();

            builder.OpenElement(28, "td");
            if (item.IsFreeLine)
            {
                // Free lines choose among active taxes only; product lines keep the tax chosen
                // when they were built.
                builder.OpenComponent<MudSelect<Guid?>>(29);
                builder.AddComponentParameter(30, "Value", item.TaxId);
                builder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, v => SetTax(item, v)));
                builder.AddComponentParameter(32, "Variant", Variant.Outlined);
                builder.AddComponentParameter(33, "Margin", Margin.Dense);
                builder.AddComponentParameter(34, "Style", "min-width: 110px;");
                builder.AddComponentParameter(35, "ChildContent", (RenderFragment)(options =>
                {
                    foreach (var tax in FreeLineTaxes)
                    {
                        options.OpenComponent<MudSelectItem<Guid?>>(0);
                        options.AddComponentParameter(1, "Value", (Guid?)tax.TaxId);
                        // P2 multiplies the rate by 100, so a rate of 0.2 shows as 20.00 % in the
                        // culture's format.
                        options.AddComponentParameter(2, "ChildContent", (RenderFragment)(option => option.AddContent(0, tax.Value.ToString("P2"))));
                        options.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.AddContent(36, item.TaxRate.ToString("P2"));
            }
            builder.CloseElement();

            builder.OpenElement(37, "td");
            builder.AddAttribute(38, "class", "text-right");
            // Price and quantity can be changed on every line, product or free.
            builder.OpenComponent<BoNumericField<decimal>>(39);
            builder.AddComponentParameter(40, "Value", item.UnitPrice);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => item.UnitPrice = v));
            // A zero or negative price is flagged; the same happens for quantity below.
            builder.AddComponentParameter(42, "Error", item.UnitPrice <= 0);
            builder.AddComponentParameter(43, "Immediate", true);
            builder.AddComponentParameter(44, "Variant", Variant.Outlined);
            builder.AddComponentParameter(45, "Margin", Margin.Dense);
            builder.AddComponentParameter(46, "HideSpinButtons", true);
            builder.AddComponentParameter(47, "Style", "max-width: 110px; display: inline-flex;");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(48, "td");
            builder.AddAttribute(49, "class", "text-right");
            builder.OpenComponent<BoNumericField<decimal>>(50);
            builder.AddComponentParameter(51, "Value", item.Qty);
            builder.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => item.Qty = v));
            builder.AddComponentParameter(53, "Error", item.Qty <= 0);
            builder.AddComponentParameter(54, "Immediate", true);
            builder.AddComponentParameter(55, "Variant", Variant.Outlined);
            builder.AddComponentParameter(56, "Margin", Margin.Dense);
            builder.AddComponentParameter(57, "HideSpinButtons", true);
            builder.AddComponentParameter(58, "Style", "max-width: 90px; display: inline-flex;");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(59, "td");
            builder.AddAttribute(60, "class", "text-right");
            // Reads the line's Total at render time, so it follows the price and quantity edits.
            builder.AddContent(61, Currency.Format(item.Total));
            builder.CloseElement();

            builder.OpenElement(62, "td");
            builder.AddAttribute(63, "class", "text-right");
            builder.OpenComponent<MudIconButton>(64);
            builder.AddComponentParameter(65, "Icon", DeleteIcon);
            builder.AddComponentParameter(66, "Size", Size.Small);
            // Removes this row's own line object, captured by the loop closure.
            builder.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _Lines.Remove(item); }));
            builder.AddComponentParameter(68, "aria-label", L["RemoveLine"].Value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Add buttons on the left and the total on the right.
    /// </summary>
    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-wrap align-center mt-2");

        builder.OpenComponent<MudButton>(2);
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(4, "StartIcon", AddIcon);
        // Disabled while saving so lines are not added during a post.
        builder.AddComponentParameter(5, "Disabled", _Busy);
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddProductAsync));
        builder.AddComponentParameter(7, "Class", "mr-3");
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(button => button.AddContent(0, L["AddProduct"].Value)));
        builder.CloseComponent();

        // Free lines can only be added when the loaded settings report the invoice system as
        // unlocked.
        if (_Settings.IsInvoiceSystemUnlocked)
        {
            builder.OpenComponent<MudButton>(9);
            builder.AddComponentParameter(10, "Variant", Variant.Outlined);
            builder.AddComponentParameter(11, "StartIcon", FreeLineIcon);
            // Also disabled when there is no active tax, matching the early return in AddFreeLine.
            builder.AddComponentParameter(12, "Disabled", _Busy || FreeLineTaxes.Count == 0);
            builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddFreeLine));
            builder.AddComponentParameter(14, "Class", "mr-3");
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(button => button.AddContent(0, L["AddFreeLine"].Value)));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudText>(16);
        builder.AddComponentParameter(17, "Typo", Typo.subtitle2);
        builder.AddComponentParameter(18, "Class", "ml-auto");
        // With a positive discount both totals are shown, before and after the discount; otherwise
        // only the lines total.
        builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(text => text.AddContent(0,
            _DiscountPercent > 0
                ? L["QuotationTotalWithDiscount", Currency.Format(LinesTotal), Currency.Format(DiscountedTotal)].Value
                : L["QuotationTotal", Currency.Format(LinesTotal)].Value)));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
