/*
 * Lists one customer's quotations for a single month, newest first, below a month selector. The
 * selected month is held as its first day. The initial load and every month change go through
 * ReadMonthAsync, which clears the view, queries the quotation API for that month's bounds, and
 * stores either the sorted items or an error text. Rendering picks the first state that applies:
 * error alert, progress bar while items are null, empty message, or one row per quotation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Quotations;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>Liste des devis d'un client, mois par mois.</summary>
[Authorize]
public class CustomerQuotations : ComponentBase
{
    [Parameter, EditorRequired] public string CustomerLogin { get; set; } = string.Empty;

    /// <summary>
    /// Starts on day 1 of the current month; day 1 is also kept by SelectMonthAsync, so the bounds
    /// and the selector's Year and Month stay consistent.
    /// </summary>
    private DateTime _Month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
    /// <summary>
    /// Null means loading; an empty array means the month has no quotations.
    /// </summary>
    private QuotationListItem[]? _Items;
    /// <summary>
    /// Any non-null value, even an empty one, shows the alert ahead of every other state.
    /// </summary>
    private string? _Error;
    private int _Version;

    protected override Task OnInitializedAsync()
    {
        return ReadMonthAsync();
    }

    private async Task ReadMonthAsync()
    {
        // Each call takes a new number. If another month is picked while this request is pending,
        // the later call raises _Version and this older response is dropped at the check below, so
        // a slow reply cannot overwrite the newer month.
        int version = ++_Version;
        // Clearing both fields before the await makes the render during the pending request show
        // the progress bar.
        _Items = null;
        _Error = null;
        CustomerSaleRules.MonthBounds(_Month, out DateTime beginDate, out DateTime endDate);
        ApiResult<QuotationListItem[]> result = await QuotationApi.GetQuotationsApiAsync(
            new QuotationFilter
            {
                CustomerLogin = CustomerLogin,
                BeginDate = beginDate,
                EndDate = endDate
            });
        if (version != _Version)
        {
            return;
        }
        if (result != null && result.IsSuccess && result.Data != null)
        {
            // Descending order on the nullable date puts quotations without a date last, because
            // null compares below any value.
            _Items = result.Data.OrderByDescending(item => item.QuotationDate).ToArray();
        }
        else
        {
            // If ForDisplay yields null, the empty-string fallback keeps _Error non-null, so the
            // alert shows instead of an endless progress bar.
            _Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? string.Empty;
        }
    }

    private Task SelectMonthAsync((DateTime, DateTime) range)
    {
        // Normalizes whatever start the selector reports to day 1 of its month; for example, a
        // range starting on the 15th becomes the 1st of that month.
        _Month = new DateTime(range.Item1.Year, range.Item1.Month, 1);
        return ReadMonthAsync();
    }

    [Inject] private IStringLocalizer<QuotationsText> QuotationText { get; set; } = default!;
    [Inject] private QuotationApiService QuotationApi { get; set; } = default!;
    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PeriodSelector>(0);
        builder.AddComponentParameter(1, "Year", _Month.Year);
        builder.AddComponentParameter(2, "Month", _Month.Month);
        builder.AddComponentParameter(3, "ShowValues", false);
        builder.AddComponentParameter(4, "MaxDate", (DateTime?)DateTime.Today);
        builder.AddComponentParameter(5, "BorderBottom", false);
        builder.AddComponentParameter(6, "OnPeriodChanged",
            EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectMonthAsync));
        builder.CloseComponent();

        if (_Error != null)
        {
            builder.OpenComponent<MudAlert>(7);
            builder.AddComponentParameter(8, "Severity", Severity.Warning);
            builder.AddComponentParameter(9, "Dense", true);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
                content.AddContent(11, L["Error", _Error].Value)));
            builder.CloseComponent();
        }
        else if (_Items == null)
        {
            builder.OpenComponent<MudProgressLinear>(12);
            builder.AddComponentParameter(13, "Color", Color.Primary);
            builder.AddComponentParameter(14, "Indeterminate", true);
            builder.CloseComponent();
        }
        else if (_Items.Length == 0)
        {
            builder.OpenComponent<MudText>(15);
            builder.AddComponentParameter(16, "Typo", Typo.caption);
            builder.AddComponentParameter(17, "Class", "mud-text-disabled");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
                content.AddContent(19, L["NoQuotations"].Value)));
            builder.CloseComponent();
        }
        else
        {
            // Sequence numbers repeat on each iteration, which Blazor allows; with no key, rows
            // are matched by position when the list changes.
            foreach (QuotationListItem item in _Items)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "cq-row");

                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "cq-main");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "font-weight-bold");
                builder.AddContent(26, item.QuotationNumber);
                builder.CloseElement();
                builder.AddMarkupContent(27, "\r\n                ");
                builder.OpenElement(28, "span");
                builder.AddAttribute(29, "class", "cd-label");
                // In a custom format, "/" is replaced by the current culture's date separator; a
                // missing quotation date adds nothing.
                builder.AddContent(30, item.QuotationDate?.ToString("dd/MM/yyyy"));
                builder.AddContent(31, " ");
                // With no end date the content is null and nothing is added, so only the quotation
                // date shows.
                builder.AddContent(32, item.EndDate.HasValue
                    ? L["QuotationUntil", item.EndDate.Value.ToString("dd/MM/yyyy")].Value
                    : null);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(33, "\r\n            ");

                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "cq-amount");
                builder.OpenElement(36, "span");
                builder.AddContent(37, Currency.Format(item.TotalDue));
                builder.CloseElement();
                builder.AddMarkupContent(38, "\r\n                ");
                builder.OpenComponent<MudText>(39);
                builder.AddComponentParameter(40, "Typo", Typo.caption);
                builder.AddComponentParameter(41, "Color", QuotationDialog.StateColor(item.DisplayState));
                builder.AddAttribute(42, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(43, QuotationDialog.StateLabel(QuotationText, item))));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }
        }

        // The style block is emitted on every render after the rows, and its rules match by class
        // name across the whole page.
        builder.AddMarkupContent(44, "<style>\r\n    .cq-row { display: grid; grid-template-columns: minmax(0, 1fr) auto; align-items: center; column-gap: 4px; padding: 6px 0; border-bottom: 1px solid var(--mud-palette-lines-default); }\r\n    .cq-main, .cq-amount { display: flex; flex-direction: column; min-width: 0; }\r\n    .cq-amount { align-items: flex-end; }\r\n</style>");
    }
}
