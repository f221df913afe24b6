/*
 * Renders, through BuildRenderTree, a modal where a back-office user picks a customer's
 * outstanding tickets and cashes them into the customer account. ShowAsync opens it and reports
 * whether a cash-in succeeded. OnInitializedAsync loads the tickets and the eligible payment types
 * and checks every loaded ticket. The render methods read the shared fields, the checkbox
 * callbacks change _Selected, and CheckedOrders and Total are recomputed on each render from those
 * fields. CashInAsync asks for confirmation, sends one transaction for the checked tickets, and
 * then either closes the dialog or shows the API error.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>A customer cashes its postpaid tickets into its account balance.</summary>
/// <remarks>
/// <para>Lists the customer's postpaid tickets that still need a cash-in, all checked at
/// first; the checked ones are cashed in for their remaining value
/// (<see cref="CustomerSaleRules.TicketRemaining"/>) in one account transaction
/// (<see cref="SalesOrderPayment.AdditionalInfo_MonneyToAccount"/>). The payment type is
/// chosen among the active account-mode ones, the first one by default.</para>
/// </remarks>
[Authorize]
public class CashInTicketsDialog : ComponentBase
{
    /// <summary>
    /// Tickets with a positive remaining value, oldest closed date first; also the table's Items,
    /// so this order drives the order of CheckedOrders.
    /// </summary>
    private SalesOrder[] _Orders = [];
    private PaymentType[] _PaymentTypes = [];
    /// <summary>
    /// Ids of the checked tickets; being a set, checking the same row twice never duplicates an id.
    /// </summary>
    private readonly HashSet<Guid> _Selected = [];
    /// <summary>
    /// Code of the chosen payment type; null when no eligible type loaded, which disables Save and
    /// makes CashInAsync return early.
    /// </summary>
    private string? _PaymentType;
    /// <summary>
    /// Login sent with the transaction; if it is blank, Save stays disabled, which the
    /// null-forgiving use in the request relies on.
    /// </summary>
    private string? _UserLogin;
    /// <summary>
    /// True until OnInitializedAsync ends; meanwhile RenderContent shows only any error and a
    /// progress bar.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Shown above the table; the later checks in OnInitializedAsync only fill it while it is still
    /// null, so the first failure found is the one shown.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Set only during the transaction call; disables the checkboxes and the select and makes
    /// CashInAsync ignore repeated clicks.
    /// </summary>
    private bool _Busy;

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Parameter][EditorRequired] public CustomerLine Line { get; set; } = null!;

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private IBackOfficeRole Role { get; set; } = null!;
    [Inject] private ConfigApiService ConfigApi { get; set; } = null!;
    [Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;
    [Inject] private BillGroupApiService BillGroupApi { get; set; } = null!;
    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>The checked tickets, in list order.</summary>
    private IEnumerable<SalesOrder> CheckedOrders => _Orders.Where(order => _Selected.Contains(order.SalesOrderId));
    /// <summary>
    /// Summed on every access; with checked remainders 12.50 and 7.50 it gives 20.00, the value
    /// both displayed and sent.
    /// </summary>
    private decimal Total => CheckedOrders.Sum(CustomerSaleRules.TicketRemaining);
    /// <summary>
    /// False on an empty list so the header box is not shown checked for no rows; _Selected only
    /// ever holds ids from _Orders, so equal counts mean every row is checked.
    /// </summary>
    private bool AllChecked => _Orders.Length > 0 && _Selected.Count == _Orders.Length;

    /// <summary>
    /// Escape and backdrop clicks cannot close it; returns true only when it closes with Ok(true)
    /// after a successful cash-in, and false on Cancel.
    /// </summary>
    public static async Task<bool> ShowAsync(IDialogService dialogService, CustomerLine line)
    {
        var parameters = new DialogParameters<CashInTicketsDialog> { { x => x.Line, line } };
        var dialog = await dialogService.ShowAsync<CashInTicketsDialog>(string.Empty, parameters,
            new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = false, BackdropClick = false });
        return await dialog.Result is { Canceled: false, Data: true };
    }

    protected override async Task OnInitializedAsync()
    {
        _UserLogin = await Role.GetUserLoginAsync();
        // Server-side filter for this customer's orders marked as needing cash-in, excluding
        // negative orders.
        var orders = await BillGroupApi.GetCustomerSalesOrdersAsync(new CustomerSalesOrderFilter
            {
                CustomerId = Line.CustomerId,
                WithNegativesSalesOrders = false,
                CashInStatus = ECashInStatus.NeedCashIn,
                WithToBillWithBill = true
            });
        if (orders is { IsSuccess: true, Data: { } data })
        {
            // Orders whose remaining value is zero or less are dropped even when the server lists
            // them; with OrderBy, a null ClosedDate sorts first.
            _Orders = data.Where(order => CustomerSaleRules.TicketRemaining(order) > decimal.Zero)
                .OrderBy(order => order.ClosedDate).ToArray();
            // Every ticket starts checked.
            foreach (var order in _Orders) _Selected.Add(order.SalesOrderId);
        }
        else
        {
            // The table stays empty on failure, but payment types are still loaded below.
            _Error = L.ApiErrorText(orders?.ErrorMessage);
        }

        // If this call fails, _PaymentTypes stays empty and the NoPaymentMode check below reports
        // it, unless an earlier error is already set.
        var config = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.PaymentTypes });
        if (config is { IsSuccess: true, Data: not null })
        {
            // Only active account-mode types, by Index, so the default is the one with the lowest
            // Index.
            _PaymentTypes = (config.Data.PaymentTypes ?? [])
                .Where(type => type.IsActive && CustomerAccountRules.IsAccountMode(type.Type))
                .OrderBy(type => type.Index).ToArray();
            _PaymentType = _PaymentTypes.FirstOrDefault()?.Type;
        }
        // These checks run only when no earlier error exists, so a failed ticket load keeps its
        // own message.
        if (_Error is null && _PaymentTypes.Length == 0) _Error = L["NoPaymentMode"];
        if (_Error is null && string.IsNullOrWhiteSpace(_UserLogin)) _Error = L["UserRequired"];
        _Loading = false;
    }

    /// <summary>
    /// Header checkbox handler: clearing first and then refilling leaves either every ticket or
    /// none checked.
    /// </summary>
    private void SelectAll(bool on)
    {
        _Selected.Clear();
        if (on) foreach (var order in _Orders) _Selected.Add(order.SalesOrderId);
    }

    private void Select(Guid id, bool on)
    {
        if (on) _Selected.Add(id); else _Selected.Remove(id);
    }

    private async Task CashInAsync()
    {
        // Snapshot taken before the confirmation, so the count and receipt numbers shown are those
        // of the ids sent.
        var chosen = CheckedOrders.ToArray();
        // Returns early on re-entry, when nothing is checked, or with no payment type.
        if (_Busy || chosen.Length == 0 || _PaymentType is null) return;

        // A dismissed message box yields null, treated like Cancel. First can only find a match
        // because _PaymentType is only ever set to the Type of a loaded entry.
        if (!(await DialogService.ShowMessageBoxAsync(L["CashInTickets"],
            L["CashInConfirm", Currency.Format(Total), _PaymentTypes.First(type => type.Type == _PaymentType).Label,
                chosen.Length, Line.Login, string.Join(", ", chosen.Select(order => order.ReceiptNumber))],
            L["Ok"], null, L["Cancel"]) ?? false)) return;

        // Busy is set only after confirmation, so nothing is locked while the message box is open.
        _Busy = true;
        _Error = null;
        // One transaction covers all the chosen ids with the summed Total, the chosen payment type
        // code and the money-to-account marker.
        var result = await CustomerAccountApi.ExecuteSalesOrderTransactionApiAsync(new CustomerTransactionRequest
        {
            CustomerId = Line.CustomerId,
            AffectedSalesOrderIds = chosen.Select(order => order.SalesOrderId).ToArray(),
            TransactionType = (int)ECustomerTransactionType.TicketAEncaisser,
            TransactionValue = Total,
            TransactionPaymentType = _PaymentType,
            AdditionnalInfo = SalesOrderPayment.AdditionalInfo_MonneyToAccount,
            UserLogin = _UserLogin!,
            PosMachineName = PosContext.ServerMachineName
        });
        // Reset before branching so that on failure the controls re-enable and the user can retry.
        _Busy = false;
        // Success needs both IsSuccess and non-null Data; a success without Data is shown as an
        // error.
        if (result is { IsSuccess: true, Data: not null })
        {
            Snackbar.Add(L["CashInDone"], Severity.Success);
            MudDialog.Close(DialogResult.Ok(true));
        }
        else
        {
            _Error = L.ApiErrorText(result?.ErrorMessage);
        }
    }

    /// <summary>
    /// Dialog shell with title, content and action fragments; the literal sequence numbers let
    /// Blazor match elements between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)RenderTitle);
        builder.AddAttribute(3, "DialogContent", (RenderFragment)RenderContent);
        builder.AddAttribute(4, "DialogActions", (RenderFragment)RenderActions);
        builder.CloseComponent();
    }

    private void RenderTitle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h6);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, (string)L["CashInTickets"])));
        builder.CloseComponent();
        builder.OpenComponent<MudText>(3);
        builder.AddComponentParameter(4, "Typo", Typo.caption);
        builder.AddComponentParameter(5, "Class", "mud-text-secondary");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, Line.Login)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shows the error alert first, then either the loading bar and nothing else, or the table, the
    /// payment select and the total.
    /// </summary>
    private void RenderContent(RenderTreeBuilder builder)
    {
        if (_Error is not null)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Error);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Class", "mb-2");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, _Error)));
            builder.CloseComponent();
        }
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(5);
            builder.AddComponentParameter(6, "Color", Color.Primary);
            builder.AddComponentParameter(7, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudTable<SalesOrder>>(8);
        builder.AddComponentParameter(9, "Items", _Orders);
        builder.AddComponentParameter(10, "Dense", true);
        builder.AddComponentParameter(11, "Elevation", 0);
        builder.AddComponentParameter(12, "Breakpoint", Breakpoint.None);
        builder.AddComponentParameter(13, "Height", "40vh");
        builder.AddComponentParameter(14, "FixedHeader", true);
        builder.AddAttribute(15, "HeaderContent", (RenderFragment)RenderHeader);
        builder.AddAttribute(16, "RowTemplate", (RenderFragment<SalesOrder>)(order => row => RenderRow(row, order)));
        builder.AddAttribute(17, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(0);
            empty.AddComponentParameter(1, "Typo", Typo.caption);
            empty.AddComponentParameter(2, "Class", "mud-text-disabled");
            empty.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, (string)L["NoTicketToCashIn"])));
            empty.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudSelect<string>>(18);
        builder.AddComponentParameter(19, "Label", (string)L["PaymentMode"]);
        builder.AddComponentParameter(20, "Variant", Variant.Outlined);
        builder.AddComponentParameter(21, "Margin", Margin.Dense);
        builder.AddComponentParameter(22, "Class", "mt-2");
        // Locked during the call and when there is no ticket to cash in.
        builder.AddComponentParameter(23, "Disabled", _Busy || _Orders.Length == 0);
        builder.AddComponentParameter(24, "Value", _PaymentType);
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _PaymentType = value));
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var type in _PaymentTypes)
            {
                items.OpenComponent<MudSelectItem<string>>(0);
                items.AddComponentParameter(1, "Value", type.Type);
                items.AddAttribute(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, type.Label)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(27);
        builder.AddComponentParameter(28, "Typo", Typo.body2);
        builder.AddComponentParameter(29, "Class", "font-weight-bold mt-2");
        // Recomputed on each render, so the total follows every checkbox change.
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(0, (string)L["CashInTotal", Currency.Format(Total)])));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudCheckBox<bool>>(0);
            cell.AddComponentParameter(1, "Value", AllChecked);
            // SelectAll receives the new header value: checking selects all rows, unchecking
            // clears them.
            cell.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, SelectAll));
            cell.AddComponentParameter(3, "Disabled", _Busy || _Orders.Length == 0);
            cell.AddComponentParameter(4, "Dense", true);
            cell.AddComponentParameter(5, "aria-label", L["SelectAll"]);
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, (string)L["Ticket"])));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, (string)L["Date"])));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(6);
        builder.AddComponentParameter(7, "Class", "text-right");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, (string)L["RemainingToCashIn"])));
        builder.CloseComponent();
    }

    private void RenderRow(RenderTreeBuilder builder, SalesOrder order)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudCheckBox<bool>>(0);
            cell.AddComponentParameter(1, "Value", _Selected.Contains(order.SalesOrderId));
            // Each row's callback captures its own order's id.
            cell.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, on => Select(order.SalesOrderId, on)));
            cell.AddComponentParameter(3, "Disabled", _Busy);
            cell.AddComponentParameter(4, "Dense", true);
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, order.ReceiptNumber)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(4);
        // Day/month/year format; a null date leaves the cell empty.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, order.ClosedDate?.ToString("dd/MM/yyyy"))));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(6);
        builder.AddComponentParameter(7, "Class", "text-right");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, Currency.Format(CustomerSaleRules.TicketRemaining(order)))));
        builder.CloseComponent();
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditDialogActions>(0);
        // Enabled only after loading, with a checked ticket, a payment type and a non-blank login.
        builder.AddComponentParameter(1, "CanSave", !_Loading && CheckedOrders.Any() && _PaymentType is not null && !string.IsNullOrWhiteSpace(_UserLogin));
        builder.AddComponentParameter(2, "Busy", _Busy);
        builder.AddComponentParameter(3, "OnSave", EventCallback.Factory.Create(this, CashInAsync));
        // A canceled result makes ShowAsync return false.
        builder.AddComponentParameter(4, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
        builder.AddComponentParameter(5, "SaveLabel", (string)L["CashInTickets"]);
        builder.AddComponentParameter(6, "CancelLabel", (string)L["Cancel"]);
        builder.CloseComponent();
    }
}
