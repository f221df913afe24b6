using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Bills;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

[Authorize]
public partial class CustomerTicketsHistory
{
    /// <summary>
    /// Gets or sets the customer line that owns the history.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public CustomerLine Line { get; set; } = new();

    /// <summary>
    /// Gets the button action that closes this history.
    /// </summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Gets the button action that opens one shared ticket.
    /// </summary>
    [Parameter]
    public EventCallback<SalesOrder> OnTicket { get; set; }

    /// <summary>
    /// Always the first day of a month; the period selector and the month bounds are built from it.
    /// </summary>
    private DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    private SalesOrder[] _Orders = [];
    private Dictionary<Guid, BillDocument[]> _BillsByTicket = [];
    private bool _Loading = true;
    private string _Error;
    private string _BillError;
    /// <summary>
    /// Raised by every load so that an answer arriving after a newer load has started can be
    /// recognised and dropped.
    /// </summary>
    private int _Version;

    /// <summary>
    /// Gets the services used to observe the user's permissions.
    /// </summary>
    [Inject]
    private IServiceProvider Services { get; set; }

    /// <summary>
    /// Gets the invoice labels.
    /// </summary>
    [Inject]
    private IStringLocalizer<BillsText> BillsL { get; set; }

    /// <summary>
    /// Gets the customer API.
    /// </summary>
    [Inject]
    private CustomerAccountApiService CustomerAccountApi { get; set; }

    /// <summary>
    /// Gets the ticket history API.
    /// </summary>
    [Inject]
    private SalesOrderApiService SalesOrderApi { get; set; }

    /// <summary>
    /// Gets the shared customer labels.
    /// </summary>
    [Inject]
    private IStringLocalizer<CustomersText> L { get; set; }

    /// <summary>
    /// Gets the establishment currency used to display ticket totals.
    /// </summary>
    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    /// <inheritdoc/>
    protected override Task OnInitializedAsync()
    {
        Services.ObservePermission(UserPermission.SalesOrderSearch, true, "CustomerTicketsHistory.Access");
        return LoadAsync();
    }

    /// <summary>
    /// Shows the tickets of the chosen month.
    /// </summary>
    /// <param name="range">Begin and end dates chosen by the user.</param>
    /// <returns>Work running after the period selector callback.</returns>
    private Task SelectMonthAsync(ValueTuple<DateTime, DateTime> range)
    {
        // Only the year and month of the range start are kept, so a start of 17 March becomes 1
        // March.
        _Month = new DateTime(range.Item1.Year, range.Item1.Month, 1);
        return LoadAsync();
    }

    /// <summary>
    /// Reads every ticket of the customer for the selected month, then its invoices.
    /// </summary>
    /// <returns>Work running while the customer waits.</returns>
    private async Task LoadAsync()
    {
        // Taken before the first await; the checks after each call compare against it.
        int currentVersion = ++_Version;
        _Loading = true;
        // Both messages are cleared so an error from the previous month does not stay under the
        // new one.
        _Error = _BillError = null;

        CustomerSaleRules.MonthBounds(_Month, out DateTime begin, out DateTime end);

        // The sale is the contractual part of this history. It is shown even
        // when the optional invoice lookup fails.
        ApiResult<List<SalesOrder>> orders = await SalesOrderApi.GetSalesOrdersApiAsync(new SalesOrderFilter
        {
            CustomerLogin = Line.Login,
            BeginDate = begin,
            EndDate = end,
            DocumentType = "Ticket"
        });
        // A newer load started while this call was waiting. That load owns the list, the errors
        // and the loading flag, so this one changes nothing.
        if (currentVersion != _Version)
        {
            return;
        }
        // The rows and invoices are cleared so the previous month's tickets and total are not
        // shown under the newly chosen period.
        if (orders?.IsSuccess != true || orders.Data is null)
        {
            _Orders = [];
            _BillsByTicket = [];
            _Error = Reason(orders?.ErrorMessage);
            _Loading = false;
            return;
        }

        ApiResult<BillDocument[]> documents = await CustomerAccountApi.GetBillDocumentsApiAsync(new BillDocumentFilter
        {
            Begin = begin,
            End = end,
            CustomerId = Line.CustomerId
        });
        // The same check is made again because the invoice call is a second await.
        if (currentVersion != _Version)
        {
            return;
        }
        // Newest closed ticket first. A ticket without a closed date sorts last, because null
        // compares lowest.
        _Orders = [.. orders.Data.OrderByDescending(static order => order.ClosedDate)];
        // Tickets without an entry show a placeholder, or a warning when the invoice read failed.
        _BillsByTicket = [];
        if (documents?.IsSuccess == true && documents.Data is not null)
        {
            // Invoices match by ticket id first. The receipt number is a case-insensitive
            // fallback. Blank receipt numbers are left out so that they never match each other.
            ILookup<Guid, BillDocument> byTicket = documents.Data.ToLookup(static document => document.SalesOrderId);
            ILookup<string, BillDocument> byReceipt = documents.Data
                .Where(static document => !string.IsNullOrWhiteSpace(document.ReceiptNumber))
                .ToLookup(static document => document.ReceiptNumber, StringComparer.OrdinalIgnoreCase);
            foreach (SalesOrder order in _Orders)
            {
                BillDocument[] invoices = [.. byTicket[order.SalesOrderId]];
                _BillsByTicket[order.SalesOrderId] = invoices.Length > 0
                    ? invoices
                    : string.IsNullOrWhiteSpace(order.ReceiptNumber)
                        ? []
                        : [.. byReceipt[order.ReceiptNumber]];
            }
        }
        else
        {
            // The tickets still show; each row displays the unavailable warning instead of its
            // invoices.
            _BillError = Reason(documents?.ErrorMessage);
        }
        _Loading = false;
    }

    /// <summary>
    /// The conflict reason wins. Otherwise the message is shown without its HTTP code, and the
    /// localized text is used when the message is null.
    /// </summary>
    private string Reason(string message) =>
        ApiResponseStatusCodes.GetReason(message, "409")
        ?? message.ForDisplay()
        ?? L["CustomerReadFailed"];
}
