/*
 * Shows one customer's cashed sales orders in a MudBlazor dialog and turns the ticked ones into
 * one bill group through the bill group API. The user can narrow the orders to a period by closing
 * date and tick them. OnInitializedAsync loads the orders and ticks them all. The period selector
 * then calls SelectPeriod, which rebuilds the visible rows through RefreshView, while the
 * checkboxes edit a shared set of selected ids. Only rows that are both visible and ticked are
 * totalled and invoiced. After the user confirms, CreateAsync posts the bill group and closes the
 * dialog with a true result, or shows the error and reloads while keeping ticks that are still
 * valid; ShowAsync opens the dialog and turns that result into a boolean.
 */
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills;

[Authorize]
public class MonthlyBillDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Parameter, EditorRequired]
    public Guid CustomerId { get; set; }

    [Parameter, EditorRequired]
    public string CustomerLogin { get; set; } = string.Empty;

    /// <summary>
    /// _Orders holds every order from the last successful load, whatever its date; _Shown is the
    /// subset inside the current period, sorted by closing date, and is what the table, the header
    /// checkbox and the total work on.
    /// </summary>
    private SalesOrder[] _Orders = [];
    private SalesOrder[] _Shown = [];

    /// <summary>
    /// Ids ticked by the user; it may hold ids of orders outside the current period, which stay
    /// ticked but are left out of CheckedOrders until the period shows them again.
    /// </summary>
    private HashSet<Guid> _SelectedIds = [];

    /// <summary>
    /// True while loading or while an invoice is being created; it drives the progress bar, the
    /// disabled checkboxes and the Busy state of the dialog actions.
    /// </summary>
    private bool Busy => _Loading || _Busy;

    /// <summary>
    /// False on an empty list, so the header checkbox is not shown as ticked when the period has no
    /// rows.
    /// </summary>
    private bool AllChecked => _Shown.Length > 0 && _Shown.All(order => _SelectedIds.Contains(order.SalesOrderId));

    private IEnumerable<SalesOrder> CheckedOrders => _Shown.Where(order => _SelectedIds.Contains(order.SalesOrderId));

    /// <summary>
    /// Counts all loaded orders, not only shown ones, closed in the given month of _Begin's year;
    /// the period selector uses it as its figure per month. Example: with orders closed on
    /// 2024-03-05, 2024-03-20 and 2023-03-10 and _Begin in 2024, TicketsOfMonth(3) returns 2.
    /// </summary>
    private int TicketsOfMonth(int month) => _Orders.Count(order => order.ClosedDate is { } closedDate && closedDate.Year == _Begin.Year && closedDate.Month == month);

    /// <summary>
    /// Inclusive date bounds of the period, stored without a time part by SelectPeriod; until it
    /// runs both are default(DateTime), so RefreshView keeps no order with an ordinary closing
    /// date.
    /// </summary>
    private DateTime
        _Begin = default,
        _End = default;

    private bool _Loading = true,
        _Busy = false;
    private string? _Error = null,
        _ActionError = null;
    private string? _UserLogin = null;

    /// <summary>
    /// Pager fragment, passed to the table only when it has 100 or more rows.
    /// </summary>
    private RenderFragment TablePager => pager =>
    {
        pager.OpenComponent<MudTablePager>(0);
        pager.CloseComponent();
    };

    /// <summary>
    /// The tree is built by hand, and each sequence number is a fixed constant tied to one
    /// position, which Blazor's diffing relies on; a new element needs a number not used elsewhere
    /// in this method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            // The error from a failed invoice comes first as an error alert, then a load error as
            // a warning.
            if (_ActionError is not null)
            {
                content.OpenComponent<MudAlert>(3);
                content.AddComponentParameter(4, "Severity", Severity.Error);
                content.AddComponentParameter(5, "Dense", true);
                content.AddComponentParameter(6, "Class", "mb-2");
                content.AddAttribute(7, "ChildContent", (RenderFragment)(alert => alert.AddContent(8, _ActionError)));
                content.CloseComponent();
            }
            if (_Error is not null)
            {
                content.OpenComponent<MudAlert>(9);
                content.AddComponentParameter(10, "Severity", Severity.Warning);
                content.AddComponentParameter(11, "Dense", true);
                content.AddComponentParameter(12, "Class", "mb-2");
                content.AddAttribute(13, "ChildContent", (RenderFragment)(alert => alert.AddContent(14, _Error)));
                content.CloseComponent();
            }
            // Checked only after loading, since _UserLogin is read at the start of LoadAsync; a
            // blank login also turns off CanSave below.
            if (!_Loading && string.IsNullOrWhiteSpace(_UserLogin))
            {
                content.OpenComponent<MudAlert>(15);
                content.AddComponentParameter(16, "Severity", Severity.Info);
                content.AddComponentParameter(17, "Dense", true);
                content.AddComponentParameter(18, "Class", "mb-2");
                content.AddAttribute(19, "ChildContent", (RenderFragment)(alert => alert.AddContent(20, (string)L["UserRequired"])));
                content.CloseComponent();
            }

            content.OpenComponent<PeriodSelector>(21);
            content.AddComponentParameter(22, "Year", _Begin.Year);
            content.AddComponentParameter(23, "Month", _Begin.Month);
            content.AddComponentParameter(24, "ShowModeToggle", true);
            // Passed as a delegate so the selector can ask for the count of any month it displays.
            content.AddComponentParameter(25, "GetValueForMonth", new Func<int, int>(TicketsOfMonth));
            content.AddComponentParameter(26, "MaxDate", (DateTime?)DateTime.Today);
            content.AddComponentParameter(27, "BorderBottom", false);
            // The selector reports the chosen range through SelectPeriod, the only code that
            // changes _Begin and _End.
            content.AddComponentParameter(28, "OnPeriodChanged",
                EventCallback.Factory.Create<(DateTime, DateTime)>(this, new Action<(DateTime, DateTime)>(SelectPeriod)));
            content.CloseComponent();

            if (Busy)
            {
                content.OpenComponent<MudProgressLinear>(29);
                content.AddComponentParameter(30, "Color", Color.Primary);
                content.AddComponentParameter(31, "Indeterminate", true);
                content.CloseComponent();
            }

            content.OpenComponent<MudTable<SalesOrder>>(32);
            content.AddComponentParameter(33, "Items", _Shown);
            content.AddComponentParameter(34, "Dense", true);
            content.AddComponentParameter(35, "Elevation", 0);
            content.AddComponentParameter(36, "Breakpoint", Breakpoint.None);
            // From 100 rows up the table pages by 50 with a pager, so 120 rows give pages of 50,
            // 50 and 20; below that RowsPerPage is 0 and no pager content is given.
            content.AddComponentParameter(37, "RowsPerPage", _Shown.Length >= 100 ? 50 : 0);
            content.AddComponentParameter(38, "PagerContent", _Shown.Length >= 100 ? TablePager : null);
            content.AddAttribute(39, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(40);
                header.AddAttribute(41, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudCheckBox<bool>>(42);
                    // The header checkbox reads and sets the ticks of the shown rows only, through
                    // AllChecked and SelectAll.
                    cell.AddComponentParameter(43, "Value", AllChecked);
                    cell.AddComponentParameter(44, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Action<bool>(SelectAll)));
                    cell.AddComponentParameter(45, "Disabled", Busy || _Shown.Length == 0);
                    cell.AddComponentParameter(46, "Dense", true);
                    cell.AddComponentParameter(47, "aria-label", L["SelectAll"]);
                    cell.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(48);
                header.AddAttribute(49, "ChildContent", (RenderFragment)(cell => cell.AddContent(50, (string)L["Number"])));
                header.CloseComponent();

                header.OpenComponent<MudTh>(51);
                header.AddAttribute(52, "ChildContent", (RenderFragment)(cell => cell.AddContent(53, (string)L["Date"])));
                header.CloseComponent();

                header.OpenComponent<MudTh>(54);
                header.AddAttribute(55, "ChildContent", (RenderFragment)(cell => cell.AddContent(56, (string)L["SalesType"])));
                header.CloseComponent();

                header.OpenComponent<MudTh>(57);
                header.AddComponentParameter(58, "Class", "text-right");
                header.AddAttribute(59, "ChildContent", (RenderFragment)(cell => cell.AddContent(60, (string)L["TotalIncludingTax"])));
                header.CloseComponent();
            }));
            content.AddAttribute(61, "RowTemplate", (RenderFragment<SalesOrder>)(order => row =>
            {
                row.OpenComponent<MudTd>(62);
                row.AddAttribute(63, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudCheckBox<bool>>(64);
                    // Each row's fragment captures its own order, so the callback ticks or unticks
                    // that order's id.
                    cell.AddComponentParameter(65, "Value", _SelectedIds.Contains(order.SalesOrderId));
                    cell.AddComponentParameter(66, "ValueChanged",
                        EventCallback.Factory.Create<bool>(this, new Action<bool>(value => SelectTicket(order.SalesOrderId, value))));
                    cell.AddComponentParameter(67, "Disabled", Busy);
                    cell.AddComponentParameter(68, "Dense", true);
                    cell.AddComponentParameter(69, "aria-label", L["SelectTicket", order.ReceiptNumber]);
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(70);
                row.AddAttribute(71, "ChildContent", (RenderFragment)(cell => cell.AddContent(72, order.ReceiptNumber)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(73);
                row.AddAttribute(74, "ChildContent", (RenderFragment)(cell => cell.AddContent(75, order.ClosedDate?.ToString("g"))));
                row.CloseComponent();

                row.OpenComponent<MudTd>(76);
                row.AddAttribute(77, "ChildContent", (RenderFragment)(cell => cell.AddContent(78, order.SalesTypeName)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(79);
                row.AddComponentParameter(80, "Class", "text-right");
                row.AddAttribute(81, "ChildContent", (RenderFragment)(cell => cell.AddContent(82, Currency.Format(order.TotalDueWithTax))));
                row.CloseComponent();
            }));
            content.AddAttribute(83, "NoRecordsContent", (RenderFragment)(empty =>
            {
                // The empty-table text is held back while loading or when a load error is already
                // shown, so it appears only after a successful load of a period with no rows.
                if (!_Loading && _Error is null)
                {
                    empty.OpenComponent<MudText>(84);
                    empty.AddComponentParameter(85, "Typo", Typo.caption);
                    empty.AddComponentParameter(86, "Class", "mud-text-disabled");
                    empty.AddAttribute(87, "ChildContent", (RenderFragment)(text => text.AddContent(88, (string)L["NoTicketsToBill"])));
                    empty.CloseComponent();
                }
            }));
            content.CloseComponent();

            content.OpenComponent<MudText>(89);
            content.AddComponentParameter(90, "Typo", Typo.body2);
            content.AddComponentParameter(91, "Class", "font-weight-bold mt-2");
            content.AddAttribute(92, "ChildContent", (RenderFragment)(text =>
                text.AddContent(93, (string)L["SelectedTotal", Currency.Format(CheckedOrders.Sum(order => order.TotalDueWithTax))])));
            content.CloseComponent();
        }));
        builder.AddAttribute(94, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(95);
            // Saving needs a successful load, a non-blank user login and at least one shown ticked
            // order; CreateAsync repeats part of this check itself.
            actions.AddComponentParameter(96, "CanSave", _Error is null && !string.IsNullOrWhiteSpace(_UserLogin) && CheckedOrders.Any());
            actions.AddComponentParameter(97, "Busy", Busy);
            actions.AddComponentParameter(98, "OnSave", EventCallback.Factory.Create(this, new Func<Task>(CreateAsync)));
            // Cancel gives a canceled result, which ShowAsync turns into false.
            actions.AddComponentParameter(99, "OnCancel", EventCallback.Factory.Create(this, new Action(() => MudDialog?.Cancel())));
            actions.AddComponentParameter(100, "SaveLabel", (string)L["Invoice"]);
            actions.AddComponentParameter(101, "CancelLabel", (string)L["Cancel"]);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    public static async Task<bool> ShowAsync(IDialogService dialogService, Guid customerId, string customerLogin, string title)
    {
        var dialogParameters = new DialogParameters<MonthlyBillDialog>
        {
            { x => x.CustomerId, customerId },
            { x => x.CustomerLogin, customerLogin }
        };
        // Wide dialog that a backdrop click or the escape key does not dismiss.
        var reference = await dialogService.ShowAsync<MonthlyBillDialog>(
            title,
            dialogParameters,
            new DialogOptions
            {
                MaxWidth        = MaxWidth.ExtraExtraLarge,
                FullWidth       = true,
                BackdropClick   = false,
                CloseOnEscapeKey = false
            });
        var result = await reference.Result;
        // True only when the dialog closed without cancel and its data is the boolean true, which
        // CreateAsync sets after the bill group is created; any other result gives false.
        return result is { Canceled: false, Data: bool closed } && closed;
    }

    protected override Task OnInitializedAsync() =>
        LoadAsync(selectAll: true);

    // Charge les tickets du client. Au premier chargement tous sont sélectionnés ;
    // un rechargement (après une action) conserve la sélection encore possible
    // et écarte les tickets qui ne sont plus à facturer.
    private async Task LoadAsync(bool selectAll = false)
    {
        // Clearing _Error first lets a reload show fresh results; the finally block resets
        // _Loading on every path, including the early return for a missing customer.
        _Loading = true;
        _Error = null;
        try
        {
            // The user login is read before the customer check, so it is known even when the
            // customer parameters are missing.
            _UserLogin = await Role.GetUserLoginAsync();
            if (CustomerId == Guid.Empty || string.IsNullOrWhiteSpace(CustomerLogin))
            {
                _Error = L["MissingCustomer"];
                return;
            }
            
            // Asks only for this customer's orders with a cashed status.
            var orders = await BillGroupApi.GetCustomerSalesOrdersAsync( new CustomerSalesOrderFilter()
                {
                    CustomerId      = CustomerId,
                    CashInStatus    = ECashInStatus.Cashed
                }
            );
            if ( (orders != null) && orders.IsSuccess )
            {
                var data = orders.Data;
                if ( data is not null )
                {
                    _Orders = data;
                    // selectAll ticks every loaded id. A reload instead keeps only ticked ids the
                    // API still returns: ticks {A, B, C} with a reload returning {B, C, D} become
                    // {B, C}, and D starts unticked.
                    if (selectAll)
                        _SelectedIds = [..data.Select(order => order.SalesOrderId)];
                    else
                        _SelectedIds.IntersectWith(data.Select(order => order.SalesOrderId));
                    RefreshView();
                    return;
                }
            }
            // Reached when the call fails or returns no data; the message comes from the API
            // result.
            _Error = L.ApiErrorText(orders.ErrorMessage);
        }
        finally
        {
            _Loading = false;
        }
    }

    // Restreint les tickets affichés à la période choisie, d'après leur date de clôture.
    private void SelectPeriod((DateTime Begin, DateTime End) range)
    {
        (_Begin, _End) = (range.Begin.Date, range.End.Date);
        // Rebuilt at once so the table, the total and CanSave follow the new period.
        RefreshView();
    }

    private void RefreshView()
    {
        // Orders without a closing date never show. Both bounds compare dates only, so with a
        // range of 2024-03-01 to 2024-03-31 an order closed on 2024-03-31 at 18:45 is kept. Rows
        // are sorted by closing time, and the selection is left as it is.
        _Shown = _Orders.Where(order => order.ClosedDate is { } closedDate &&
                closedDate.Date >= _Begin &&
                closedDate.Date <= _End)
            .OrderBy(order => order.ClosedDate).ToArray();
    }

    private void SelectTicket(Guid id, bool value)
    {
        // HashSet Add and Remove make a repeated tick or untick harmless.
        if (value) _SelectedIds.Add(id);
        else       _SelectedIds.Remove(id);
    }

    private void SelectAll(bool value)
    {
        // Only shown rows change; ticks on orders outside the period are kept.
        foreach (var order in _Shown)
            SelectTicket(order.SalesOrderId, value);
    }

    private async Task CreateAsync()
    {
        // Repeats the save conditions inside the handler, so a call while busy, after a load error
        // or with nothing ticked changes no state.
        if (Busy || _Error is not null)
            return;
        // Snapshot taken before any await, so the confirmation text and the API call use the same
        // orders.
        var selectedOrders = CheckedOrders.ToArray();
        if (selectedOrders.Length == 0)
            return;

        // _Busy disables the checkboxes and feeds the actions' Busy state until the finally block
        // clears it.
        _Busy = true;
        _ActionError = null;
        try
        {
            // The message box returns a nullable bool, and ! applies to it before ??: Yes (true)
            // gives false and goes on, No (false) gives true, and a dismissal (null) stays null
            // and becomes true, so both of these return without invoicing.
            if ( ! await DialogService.ShowMessageBoxAsync(
                    L["ConfirmTitle"],
                    L["ConfirmMessage",
                        string.Join(", ", selectedOrders.Select(order => order.ReceiptNumber))],
                    yesText: L["Invoice"],
                    cancelText: L["Cancel"] ) ?? true )
                return;

            // The bill group is built from the ticked ids, the customer login, the current user
            // login and the server machine name from the POS context; the CanSave condition given
            // to the actions requires a non-blank _UserLogin.
            var orders = await BillGroupApi.CreateBillGroupFromToBillAsync
                (
                  CustomerAccountRules.BillGroup(
                    selectedOrders.Select( order => order.SalesOrderId ), 
                    CustomerLogin, _UserLogin!, PosContext.ServerMachineName
                    ) 
                    
                );
            if ( (orders != null) && orders.IsSuccess )
            {
                var data = orders.Data;
                if ( data != null )
                {
                    // On success the new bill number is announced and the dialog closes with true,
                    // which ShowAsync returns.
                    Snackbar.Add(L["Created", data.ActualNumber], Severity.Success);
                    MudDialog?.Close(DialogResult.Ok(true));
                    return;
                }
            }
            // On failure the error stays in the dialog, and the orders are reloaded without
            // selectAll, so ticks on orders that can still be billed survive while orders no
            // longer returned drop out.
            _ActionError = L.ApiErrorText(orders.ErrorMessage);
            await LoadAsync();
        }
        finally
        {
            _Busy = false;
        }
    }

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private IPosContext PosContext { get; set; } = default!;
    [Inject] private IBackOfficeRole Role { get; set; } = default!;
    [Inject] private BillGroupApiService BillGroupApi { get; set; } = default!;
    [Inject] private IStringLocalizer<MonthlyBillsText> L { get; set; } = default!;

    /// <summary>
    /// Formats the amount of each row and the ticked total.
    /// </summary>
    [Inject] private ApplicationObjects.EstablishmentCurrency Currency { get; set; } = default!;
}
