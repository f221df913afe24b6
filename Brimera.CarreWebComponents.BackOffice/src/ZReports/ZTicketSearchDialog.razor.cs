/*
 * Shows a modal dialog that searches closed sales tickets, either for one archived month or within
 * a list of orders the caller already holds, and lists the matches next to a ticket panel. Callers
 * open it through one of the static Show methods, which wait until the dialog closes.
 * Initialization loads users, POS machines, sales types and payment types to fill the criteria
 * selects. Until that finishes, the loading flag disables the form and blocks searching.
 * SearchAsync reads the criteria fields that the hand-written render tree binds and fills the
 * order list. The render tree then shows that list in pages of fifty, with the selected ticket's
 * panel beside it.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Component with no markup file: BuildRenderTree reads the fields below. A field set by an event
/// callback is redrawn because an EventCallback created on this component re-renders it after the
/// handler returns.
/// </summary>
[Authorize]
public class ZTicketSearchDialog : ComponentBase
{
    /// <summary>
    /// Supplied by the enclosing MudBlazor dialog. The Back button uses it to close the dialog,
    /// which completes the Result awaited in ShowAsync.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }

    [Inject] private IDialogService DialogService { get; set; }
    /// <summary>
    /// Used only by archive searches; service mode filters the caller's orders in memory and never
    /// calls it.
    /// </summary>
    [Inject] private SalesOrderApiService SalesOrderApi { get; set; }
    [Inject] private ConfigApiService ConfigApi { get; set; }
    [Inject] private SalesTypeApiService SalesTypeApi { get; set; }
    [Inject] private PosMachineApiService PosMachineApi { get; set; }
    [Inject] private UserApiService UserApi { get; set; }
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; }
    /// <summary>
    /// Formats the amount on each ticket row and the footer total.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Year and Month are read only when ServiceOrders is null. In that case they must form a valid
    /// month (Month 1 to 12), because new DateTime(Year, Month, 1) in SearchAsync and in the period
    /// caption throws otherwise. The service entry point leaves both at zero, which neither path
    /// reaches.
    /// </summary>
    [Parameter] public int Year { get; set; }
    [Parameter] public int Month { get; set; }
    /// <summary>Etiquette du service affichée en tête de la recherche.</summary>
    [Parameter] public string ServiceTitle { get; set; } = string.Empty;

    /// <summary>Bons à exposer ; null = recherche d'archives sur la période.</summary>
    [Parameter] public IReadOnlyList<SalesOrder> ServiceOrders { get; set; }

    /// <summary>
    /// Ticket whose panel is shown, compared by reference with the rows. Cleared at every search so
    /// a previous selection never lingers after the list is replaced.
    /// </summary>
    private SalesOrder _Selected;
    /// <summary>
    /// Text criteria bound to the form controls; a cleared select sets its field back to null. They
    /// pass through Filled only in archive mode.
    /// </summary>
    private string _SearchText;
    private string _Seller;
    private string _Cashier;
    private string _Machine;
    private string _Payment;
    private string _SalesType;
    /// <summary>
    /// Tri-state criteria from the YesNo selects: null means any, and true or false restricts. Only
    /// _ToBill is shown and used in archive mode; the other three appear and apply only when
    /// ServiceOrders is set.
    /// </summary>
    private bool? _ToBill;
    private bool? _SellerNotCashier;
    private bool? _CorrectedAfterCashIn;
    private bool? _Unbalanced;
    /// <summary>
    /// Set by the first search so the "no search yet" hint gives way to the results or to the
    /// "nothing found" text.
    /// </summary>
    private bool _Searched;
    /// <summary>
    /// Display text of the last failed archive search; reset to null at the start of each search.
    /// </summary>
    private string _Error;
    /// <summary>
    /// Lookup lists for the selects, built once in OnInitializedAsync. Each stays empty when its
    /// API call fails, leaving that select with no choices.
    /// </summary>
    private List<string> _Users = new();
    private List<string> _Machines = new();
    private List<string> _SalesTypes = new();
    private List<string> _Payments = new();
    /// <summary>
    /// Result of the last search, sorted by ClosedDate. Never null, so the render code reads Count
    /// and Take directly.
    /// </summary>
    private List<SalesOrder> _Orders = new();
    /// <summary>
    /// Starts true so the form is disabled and SearchAsync returns early until the lookup lists
    /// have loaded; also true while a search runs.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Number of result rows rendered. It grows by 50 per "show more" click and returns to 50 on
    /// each search.
    /// </summary>
    private int _VisibleCount = 50;

    /// <summary>
    /// Archive mode: ServiceOrders stays null, so searches query the server for the given month.
    /// </summary>
    public static Task ShowAsync(IDialogService dialogService, int year, int month)
        => ShowAsync(dialogService, new DialogParameters<ZTicketSearchDialog> { { x => x.Year, year }, { x => x.Month, month } });

    /// <summary>Fenêtre dédiée au service : recherche sur les bons déjà chargés.</summary>
    public static Task ShowServiceAsync(IDialogService dialogService, IReadOnlyList<SalesOrder> orders, string serviceTitle)
        => ShowAsync(dialogService, new DialogParameters<ZTicketSearchDialog>
                                     {
                                         { x => x.ServiceOrders, orders },
                                         { x => x.ServiceTitle, serviceTitle }
                                     });

    /// <summary>
    /// Shared by both entry points: opens the dialog without a MudBlazor title bar, because the
    /// PageHeader inside draws its own. Returns only once the user closes it, so callers can await
    /// the end of the search session.
    /// </summary>
    private static async Task ShowAsync(IDialogService dialogService, DialogParameters<ZTicketSearchDialog> parameters)
    {
        DialogOptions options = new()
                                 {
                                     MaxWidth = MaxWidth.Medium,
                                     FullWidth = true,
                                     NoHeader = true,
                                     CloseOnEscapeKey = true
                                 };
        var dialog = await dialogService.ShowAsync<ZTicketSearchDialog>(string.Empty, parameters, options);
        // Awaiting Result makes the returned task finish when the dialog is closed, not when it is
        // shown.
        await dialog.Result;
    }

    /// <summary>
    /// Loads the four lookup sources one after another. A failed call only empties its own list and
    /// shows no error. The loading flag is cleared at the end so the form becomes usable.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        ApiResult<List<User>> users = await UserApi.GetAllUsersAsync();
        ApiResult<PosMachine[]> machines = await PosMachineApi.GetPosMachinesApiAsync();
        ApiResult<SalesType[]> salesTypes = await SalesTypeApi.GetSalesTypesApiAsync();
        ApiResult<ConfigObject> config = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.PaymentType });

        // Keeps the logins of active users, skipping blank ones and duplicates, sorted. The same
        // list feeds both the seller and the cashier select.
        _Users = users is { IsSuccess: true, Data: {} allUsers }
                     ? allUsers.Where(user => user.IsActive).Select(user => user.Login).Where(login => !string.IsNullOrWhiteSpace(login)).Distinct().Order().ToList()
                     : new List<string>();

        // Machine and sales type names get the same cleanup: blanks and duplicates removed, then
        // sorted in default string order.
        _Machines = machines is { IsSuccess: true, Data: {} allMachines } ? allMachines.Select(machine => machine.Name).Where(name => !string.IsNullOrWhiteSpace(name)).Distinct().Order().ToList() : new List<string>();

        _SalesTypes = salesTypes is { IsSuccess: true, Data: {} allTypes } ? allTypes.Select(type => type.Name).Where(name => !string.IsNullOrWhiteSpace(name)).Distinct().Order().ToList() : new List<string>();

        // Payment symbols keep the configured Index order rather than alphabetical order. Distinct
        // keeps the first occurrence, so two active types that map to the same symbol appear once,
        // at the position of the lower Index.
        _Payments = (config is { IsSuccess: true, Data: { PaymentTypes: { } payments } })
                        ? payments.Where(payment => payment.IsActive).OrderBy(payment => payment.Index).Select(payment => PaymentType.GetSymbol(payment.Type)).Distinct().ToList()
                        : new List<string>();
        _Loading = false;
    }

    /// <summary>
    /// Runs a search with the current criteria and replaces the result list. With ServiceOrders
    /// set, every criterion is applied in memory to those orders. Otherwise the month is fetched
    /// from the server with text, seller, cashier and machine as server filters, and payment, sales
    /// type and to-bill are applied afterwards. Also wired to the ticket panel's OnChanged so the
    /// list refreshes after a change there.
    /// </summary>
    private async Task SearchAsync()
    {
        // Ignores a second click or a panel callback while lookups or a previous search are still
        // loading.
        if (_Loading)
        {
            return;
        }

        // State is reset before any await, so the next render shows the progress bar with no old
        // rows, selection or error. _Searched becomes true even if the search then fails.
        _Loading = true;
        _Error = null;
        _Searched = true;
        _Orders = new List<SalesOrder>();
        _Selected = null;
        _VisibleCount = 50;

        try
        {
            // Service mode makes no server call. The raw field values go to the filter untrimmed,
            // together with the three extra tri-state criteria that only this mode shows.
            if (ServiceOrders is not null)
            {
                _Orders = new ZTicketFilter
                          {
                              Text = _SearchText,
                              Seller = _Seller,
                              Cashier = _Cashier,
                              Machine = _Machine,
                              Payment = _Payment,
                              SalesType = _SalesType,
                              ToBill = _ToBill,
                              SellerNotCashier = _SellerNotCashier,
                              CorrectedAfterCashIn = _CorrectedAfterCashIn,
                              Unbalanced = _Unbalanced
                          }
                         .Apply(ServiceOrders).OrderBy(order => order.ClosedDate).ToList();
                // Returning inside try still runs the finally block, which clears the loading
                // flag.
                return;
            }

            // BeginDate is the month's first day and EndDate the first day of the next month.
            // AddMonths rolls the year, so for Month 12 EndDate is 1 January of Year + 1.
            DateTime date = new(Year, Month, 1);
            // Only these four text criteria are sent to the server. Each goes through Filled, so
            // blank input is sent as null and other input is trimmed.
            var filter = new SalesOrderFilter
                          {
                              BeginDate = date,
                              EndDate = date.AddMonths(1),
                              FilterByArchivedDates = true,
                              SearchText = Filled(_SearchText),
                              CreateUserLogin = Filled(_Seller),
                              ClosedUserLogin = Filled(_Cashier),
                              ClosedPosMachineName = Filled(_Machine)
                          };
            // Fetches the month's orders that match the server-side criteria; success and data are
            // checked below before use.
            ApiResult<List<SalesOrder>> result = await SalesOrderApi.GetSalesOrdersApiAsync(filter);
            if (result is { IsSuccess: true, Data: {} all })
            {
                // Payment, sales type and to-bill are applied here to the fetched orders.
                // Seller-not-cashier, corrected-after-cash-in and unbalanced are not used in
                // archive mode, in line with their selects being hidden there.
                ZTicketFilter clientSide = new()
                                            {
                                                Payment = Filled(_Payment),
                                                SalesType = Filled(_SalesType),
                                                ToBill = _ToBill
                                            };
                // OrderBy is stable, so orders with equal ClosedDate keep their fetched order; a
                // null ClosedDate sorts first.
                _Orders = clientSide.Apply(all).OrderBy(order => order.ClosedDate).ToList();
                return;
            }

            // Reached only when the call failed or returned no data. If ForDisplay yields null for
            // the server message, the localized LoadFailed text is shown instead.
            _Error = ApiMessages.ForDisplay(result.ErrorMessage) ?? L["LoadFailed"];
        }
        finally
        {
            // Runs on every exit, including an exception from the API call, so the form is enabled
            // again; the exception still reaches the caller.
            _Loading = false;
        }
    }

    /// <summary>
    /// Normalizes optional criteria: null, empty or whitespace becomes null, and anything else is
    /// trimmed, so "  A12 " becomes "A12" and "   " becomes null.
    /// </summary>
    private static string Filled(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>
    /// Builds the dialog by hand. Sequence numbers are fixed per call site so Blazor's diff can
    /// match frames across renders, and numbers inside loops repeat per item as expected. Keep each
    /// number unique within its builder when adding or moving frames. Order: header with a Back
    /// button, caption, criteria grid, Search button, one status block chosen by state, then an
    /// inline stylesheet.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-0");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageHeader>(3);
            content.AddComponentParameter(4, "Title", (string)L["TicketSearchTitle"]);
            content.AddAttribute(5, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(6);
                left.AddComponentParameter(7, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
                left.AddComponentParameter(8, "Label", (string)L["Back"]);
                // Closes the dialog with no result; the Result awaited in ShowAsync then
                // completes.
                left.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, () => MudDialog.Close()));
                left.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenElement(11, "div");
            content.AddAttribute(12, "class", "pa-3");

            content.OpenComponent<MudText>(13);
            content.AddComponentParameter(14, "Typo", Typo.body2);
            content.AddComponentParameter(15, "Class", "mb-2");
            // In archive mode the caption names the month, using the current culture's month name
            // and year. In service mode it shows the caller's service title.
            content.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, ServiceOrders is null
                                                                                                  ? (string)L["SearchPeriod", new DateTime(Year, Month, 1).ToString("MMMM yyyy")]
                                                                                                  : (string)L["SearchService", ServiceTitle])));
            content.CloseComponent();

            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "zs-criteria");

            content.OpenComponent<CaisseFieldRow>(21);
            content.AddComponentParameter(22, "Label", (string)L["SearchTextLabel"]);
            content.AddAttribute(23, "ChildContent", (RenderFragment)(row =>
            {
                // Value is stored as typed; trimming happens only in SearchAsync's archive branch.
                row.OpenComponent<MudTextField<string>>(24);
                row.AddComponentParameter(25, "Placeholder", (string)L["SearchTextHelp"]);
                row.AddComponentParameter(26, "Variant", Variant.Outlined);
                row.AddComponentParameter(27, "Margin", Margin.Dense);
                row.AddComponentParameter(28, "Disabled", _Loading);
                row.AddComponentParameter(29, "Value", _SearchText);
                row.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _SearchText = value));
                row.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<CaisseFieldRow>(32);
            content.AddComponentParameter(33, "Label", (string)L["Seller"]);
            content.AddAttribute(34, "ChildContent", (RenderFragment)(row =>
            {
                // Clearable resets the value to null, which drops this criterion from the next
                // search.
                row.OpenComponent<MudSelect<string>>(35);
                row.AddComponentParameter(36, "Clearable", true);
                row.AddComponentParameter(37, "Variant", Variant.Outlined);
                row.AddComponentParameter(38, "Margin", Margin.Dense);
                row.AddComponentParameter(39, "Disabled", _Loading);
                row.AddComponentParameter(40, "Value", _Seller);
                row.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Seller = value));
                row.AddAttribute(42, "ChildContent", (RenderFragment)(items =>
                {
                    foreach (string login in _Users)
                    {
                        items.OpenComponent<MudSelectItem<string>>(43);
                        items.AddComponentParameter(44, "Value", login);
                        items.AddAttribute(45, "ChildContent", (RenderFragment)(item => item.AddContent(46, login)));
                        items.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<CaisseFieldRow>(48);
            content.AddComponentParameter(49, "Label", (string)L["Cashier"]);
            content.AddAttribute(50, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudSelect<string>>(51);
                row.AddComponentParameter(52, "Clearable", true);
                row.AddComponentParameter(53, "Variant", Variant.Outlined);
                row.AddComponentParameter(54, "Margin", Margin.Dense);
                row.AddComponentParameter(55, "Disabled", _Loading);
                row.AddComponentParameter(56, "Value", _Cashier);
                row.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Cashier = value));
                row.AddAttribute(58, "ChildContent", (RenderFragment)(items =>
                {
                    // Same user list as the seller select, so any active login can be picked as
                    // the closing cashier.
                    foreach (string login in _Users)
                    {
                        items.OpenComponent<MudSelectItem<string>>(59);
                        items.AddComponentParameter(60, "Value", login);
                        items.AddAttribute(61, "ChildContent", (RenderFragment)(item => item.AddContent(62, login)));
                        items.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<CaisseFieldRow>(64);
            content.AddComponentParameter(65, "Label", (string)L["Machine"]);
            content.AddAttribute(66, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudSelect<string>>(67);
                row.AddComponentParameter(68, "Clearable", true);
                row.AddComponentParameter(69, "Variant", Variant.Outlined);
                row.AddComponentParameter(70, "Margin", Margin.Dense);
                row.AddComponentParameter(71, "Disabled", _Loading);
                row.AddComponentParameter(72, "Value", _Machine);
                row.AddComponentParameter(73, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Machine = value));
                row.AddAttribute(74, "ChildContent", (RenderFragment)(items =>
                {
                    foreach (string machine in _Machines)
                    {
                        items.OpenComponent<MudSelectItem<string>>(75);
                        items.AddComponentParameter(76, "Value", machine);
                        items.AddAttribute(77, "ChildContent", (RenderFragment)(item => item.AddContent(78, machine)));
                        items.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<CaisseFieldRow>(80);
            content.AddComponentParameter(81, "Label", (string)L["PaymentCriterion"]);
            content.AddAttribute(82, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudSelect<string>>(83);
                row.AddComponentParameter(84, "Clearable", true);
                row.AddComponentParameter(85, "Variant", Variant.Outlined);
                row.AddComponentParameter(86, "Margin", Margin.Dense);
                row.AddComponentParameter(87, "Disabled", _Loading);
                row.AddComponentParameter(88, "Value", _Payment);
                row.AddComponentParameter(89, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Payment = value));
                row.AddAttribute(90, "ChildContent", (RenderFragment)(items =>
                {
                    foreach (string payment in _Payments)
                    {
                        items.OpenComponent<MudSelectItem<string>>(91);
                        items.AddComponentParameter(92, "Value", payment);
                        items.AddAttribute(93, "ChildContent", (RenderFragment)(item => item.AddContent(94, payment)));
                        items.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<CaisseFieldRow>(96);
            content.AddComponentParameter(97, "Label", (string)L["SalesType"]);
            content.AddAttribute(98, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudSelect<string>>(99);
                row.AddComponentParameter(100, "Clearable", true);
                row.AddComponentParameter(101, "Variant", Variant.Outlined);
                row.AddComponentParameter(102, "Margin", Margin.Dense);
                row.AddComponentParameter(103, "Disabled", _Loading);
                row.AddComponentParameter(104, "Value", _SalesType);
                row.AddComponentParameter(105, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _SalesType = value));
                row.AddAttribute(106, "ChildContent", (RenderFragment)(items =>
                {
                    foreach (string salesType in _SalesTypes)
                    {
                        items.OpenComponent<MudSelectItem<string>>(107);
                        items.AddComponentParameter(108, "Value", salesType);
                        items.AddAttribute(109, "ChildContent", (RenderFragment)(item => item.AddContent(110, salesType)));
                        items.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));
            content.CloseComponent();

            // To-bill is offered in both modes. The next three criteria appear only when searching
            // the caller's orders, since SearchAsync uses them only there.
            content.AddContent(112, YesNo(L["ToBill"], _ToBill, value => _ToBill = value));
            if (ServiceOrders is not null)
            {
                content.AddContent(113, YesNo(L["SellerNotCashier"], _SellerNotCashier, value => _SellerNotCashier = value));
                content.AddContent(114, YesNo(L["CorrectedAfterCashIn"], _CorrectedAfterCashIn, value => _CorrectedAfterCashIn = value));
                content.AddContent(115, YesNo(L["UnbalancedTicket"], _Unbalanced, value => _Unbalanced = value));
            }

            content.CloseElement();

            // Disabled while loading; SearchAsync also checks the flag, so a click that gets
            // through still does nothing.
            content.OpenComponent<MudButton>(117);
            content.AddComponentParameter(118, "Variant", Variant.Filled);
            content.AddComponentParameter(119, "Disabled", _Loading);
            content.AddComponentParameter(120, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SearchAsync));
            content.AddComponentParameter(121, "Class", "zs-go mt-2");
            content.AddAttribute(122, "ChildContent", (RenderFragment)(label => label.AddContent(123, (string)L["Search"])));
            content.CloseComponent();

            // Exactly one status block is drawn, by priority: progress bar, error, "no search yet"
            // hint, "nothing found", then the results.
            if (_Loading)
            {
                content.OpenComponent<MudProgressLinear>(124);
                content.AddComponentParameter(125, "Color", Color.Primary);
                content.AddComponentParameter(126, "Indeterminate", true);
                content.AddComponentParameter(127, "Class", "mt-2");
                content.CloseComponent();
            }
            else if (_Error is not null)
            {
                content.OpenComponent<MudAlert>(128);
                content.AddComponentParameter(129, "Severity", Severity.Warning);
                content.AddComponentParameter(130, "Dense", true);
                content.AddComponentParameter(131, "Class", "mt-2");
                // The stored error text is inserted into the localized Error message.
                content.AddAttribute(132, "ChildContent", (RenderFragment)(alert => alert.AddContent(133, (string)L["Error", _Error])));
                content.CloseComponent();
            }
            else if (!_Searched)
            {
                content.OpenComponent<MudText>(134);
                content.AddComponentParameter(135, "Typo", Typo.body2);
                content.AddComponentParameter(136, "Class", "mt-2 mud-text-secondary");
                content.AddAttribute(137, "ChildContent", (RenderFragment)(text => text.AddContent(138, (string)L["SearchNotDone"])));
                content.CloseComponent();
            }
            else if (_Orders.Count == 0)
            {
                // Shown only after a search that finished without error and returned no rows.
                content.OpenComponent<MudText>(139);
                content.AddComponentParameter(140, "Typo", Typo.body2);
                content.AddComponentParameter(141, "Class", "mt-2");
                content.AddAttribute(142, "ChildContent", (RenderFragment)(text => text.AddContent(143, (string)L["NoTicketFound"])));
                content.CloseComponent();
            }
            else
            {
                // Results and ticket panel share a grid that stacks on narrow screens and goes
                // side by side from 1000 px wide, per the stylesheet at the end.
                content.OpenElement(144, "div");
                content.AddAttribute(145, "class", "zs-split");

                content.OpenElement(146, "div");
                content.OpenComponent<MudSimpleTable>(147);
                content.AddComponentParameter(148, "Dense", true);
                content.AddComponentParameter(149, "Elevation", 0);
                content.AddComponentParameter(150, "Class", "mt-2");
                content.AddAttribute(151, "ChildContent", (RenderFragment)(table =>
                {
                    table.OpenElement(152, "thead");
                    table.OpenElement(153, "tr");
                    table.OpenElement(154, "th");
                    table.AddContent(155, (string)L["Idx"]);
                    table.CloseElement();
                    table.OpenElement(157, "th");
                    table.AddAttribute(158, "class", "zs-wide");
                    table.AddContent(159, (string)L["Hour"]);
                    table.CloseElement();
                    table.OpenElement(161, "th");
                    table.AddContent(162, (string)L["Info"]);
                    table.CloseElement();
                    table.OpenElement(164, "th");
                    table.AddAttribute(165, "class", "text-right");
                    table.AddContent(166, (string)L["TotalColumn"]);
                    table.CloseElement();
                    table.OpenElement(168, "th");
                    table.AddAttribute(169, "class", "zs-wide");
                    table.AddContent(170, (string)L["Payment"]);
                    table.CloseElement();
                    table.CloseElement();
                    table.CloseElement();

                    table.OpenElement(172, "tbody");
                    // Only the first _VisibleCount orders are rendered; the footer still counts
                    // and totals the whole list.
                    foreach (SalesOrder order in _Orders.Take(_VisibleCount))
                    {
                        table.OpenElement(173, "tr");
                        // Clicking a row only sets the selection. The EventCallback re-renders the
                        // dialog, which highlights the row and shows its panel.
                        table.AddAttribute(174, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Selected = order));
                        // The highlight uses reference identity, so only the exact clicked object
                        // is marked.
                        table.AddAttribute(175, "class", ReferenceEquals(order, _Selected) ? "cursor-pointer zs-selected" : "cursor-pointer");

                        table.OpenElement(176, "td");
                        table.AddContent(177, order.ActualNumber);
                        table.CloseElement();

                        table.OpenElement(179, "td");
                        table.AddAttribute(180, "class", "zs-wide");
                        // Day/month and 24-hour time; empty when the order has no closing date.
                        // This column is hidden below 600 px.
                        table.AddContent(181, order.ClosedDate?.ToString("dd/MM HH:mm"));
                        table.CloseElement();

                        // Info column: order name and sales type, with the creating user's login
                        // underneath in caption style.
                        table.OpenElement(183, "td");
                        table.AddContent(184, order.Name);
                        table.AddContent(185, " ");
                        table.AddContent(186, order.SalesTypeName);
                        table.OpenComponent<MudText>(188);
                        table.AddComponentParameter(189, "Typo", Typo.caption);
                        table.AddComponentParameter(190, "Class", "mud-text-secondary");
                        table.AddAttribute(191, "ChildContent", (RenderFragment)(seller => seller.AddContent(192, order.CreateUserLogin)));
                        table.CloseComponent();
                        table.CloseElement();

                        table.OpenElement(194, "td");
                        table.AddAttribute(195, "class", "text-right");
                        table.AddContent(196, Currency.Format(order.TotalDueWithTax));
                        table.CloseElement();

                        table.OpenElement(198, "td");
                        table.AddAttribute(199, "class", "zs-wide");
                        table.AddContent(200, order.DisplayPaymentDetails);
                        table.CloseElement();

                        table.CloseElement();
                    }
                    table.CloseElement();

                    table.OpenElement(202, "tfoot");
                    table.OpenElement(203, "tr");
                    table.OpenElement(204, "td");
                    table.AddAttribute(205, "colspan", "5");
                    table.AddContent(206, (string)L["Count"]);
                    table.AddContent(207, " : ");
                    table.AddContent(208, _Orders.Count);
                    table.AddContent(209, " | ");
                    table.AddContent(210, (string)L["Total"]);
                    table.AddContent(211, " : ");
                    // Sums TotalDueWithTax over every result, not just the visible rows: with 120
                    // orders and 50 shown, the total still covers all 120.
                    table.AddContent(212, Currency.Format(_Orders.Sum(line => line.TotalDueWithTax)));
                    table.CloseElement();
                    table.CloseElement();
                    table.CloseElement();
                }));
                content.CloseComponent();

                // Shown while rows remain hidden. With 120 results, clicks raise the count to 100
                // and then 150, and the button disappears once 150 reaches or exceeds 120.
                if (_VisibleCount < _Orders.Count)
                {
                    content.OpenComponent<MudButton>(213);
                    content.AddComponentParameter(214, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _VisibleCount += 50));
                    content.AddAttribute(215, "ChildContent", (RenderFragment)(more => more.AddContent(216, (string)L["ShowMore", 50])));
                    content.CloseComponent();
                }
                content.CloseElement();

                content.OpenElement(218, "div");
                content.AddAttribute(219, "class", "mt-2");
                // Copied to a local so the panel gets the value read at render time.
                SalesOrder selected = _Selected;
                if (selected is not null)
                {
                    // The panel also gets the whole result list and the archived flag. OnChanged
                    // re-runs SearchAsync, which rebuilds the list and clears the selection, so
                    // the panel closes after a change.
                    content.OpenComponent<ZTicketPanel>(220);
                    content.AddComponentParameter(221, "Order", selected);
                    content.AddComponentParameter(222, "Orders", _Orders);
                    content.AddComponentParameter(223, "Archived", true);
                    content.AddComponentParameter(224, "OnChanged", EventCallback.Factory.Create(this, SearchAsync));
                    content.CloseComponent();
                }
                else
                {
                    content.OpenComponent<MudText>(225);
                    content.AddComponentParameter(226, "Typo", Typo.body2);
                    content.AddComponentParameter(227, "Class", "mud-text-secondary");
                    content.AddAttribute(228, "ChildContent", (RenderFragment)(hint => hint.AddContent(229, (string)L["TicketPreviewHint"])));
                    content.CloseComponent();
                }
                content.CloseElement();

                content.CloseElement();
            }

            content.CloseElement();
        }));
        builder.CloseComponent();

        // Classes use the zs- prefix. Criteria switch to two columns from 600 px, and results and
        // panel split at 1000 px. Below 600 px the hour and payment columns marked zs-wide are
        // hidden.
        builder.AddMarkupContent(231, "<style>\r\n    .zs-criteria { display: grid; grid-template-columns: minmax(0, 1fr); grid-column-gap: 16px; }\r\n    .zs-split { display: grid; grid-template-columns: minmax(0, 1fr); grid-column-gap: 12px; }\r\n    .zs-selected, .zs-selected td, .zs-selected .mud-typography { background: var(--month-bar-selected); color: var(--month-bar-selected-text); }\r\n    @media (min-width: 1000px) { .zs-split { grid-template-columns: minmax(0, 1fr) minmax(0, 1fr); } }\r\n    .zs-go { background: var(--month-bar-selected); color: var(--month-bar-selected-text); }\r\n    @media (min-width: 600px) { .zs-criteria { grid-template-columns: repeat(2, minmax(0, 1fr)); } }\r\n    @media (max-width: 599px) { th.zs-wide, td.zs-wide { display: none !important; } }\r\n</style>");
    }

    /// <summary>
    /// Builds a tri-state select row whose first choice, null, means no filter. Each caller passes
    /// its own setter, so one helper serves all four boolean criteria. The fragment captures values
    /// read at render time and is rebuilt on each render, so its Disabled state follows _Loading.
    /// </summary>
    private RenderFragment YesNo(string label, bool? value, Action<bool?> changed) => builder =>
    {
        builder.OpenComponent<CaisseFieldRow>(232);
        builder.AddComponentParameter(233, "Label", label);
        builder.AddAttribute(234, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<MudSelect<bool?>>(235);
            row.AddComponentParameter(236, "Value", value);
            // Forwards the chosen value to the caller's setter. The callback is created on this
            // component, so the change re-renders the dialog.
            row.AddComponentParameter(237, "ValueChanged", EventCallback.Factory.Create<bool?>(this, chosen => changed(chosen)));
            row.AddComponentParameter(238, "Variant", Variant.Outlined);
            row.AddComponentParameter(239, "Margin", Margin.Dense);
            row.AddComponentParameter(240, "Disabled", _Loading);
            row.AddAttribute(241, "ChildContent", (RenderFragment)(items =>
            {
                // Item order sets the list order: All (null), Yes (true), No (false).
                items.OpenComponent<MudSelectItem<bool?>>(242);
                items.AddComponentParameter(243, "Value", null);
                items.AddAttribute(244, "ChildContent", (RenderFragment)(item => item.AddContent(245, (string)L["All"])));
                items.CloseComponent();

                items.OpenComponent<MudSelectItem<bool?>>(247);
                items.AddComponentParameter(248, "Value", (bool?)true);
                items.AddAttribute(249, "ChildContent", (RenderFragment)(item => item.AddContent(250, (string)L["Yes"])));
                items.CloseComponent();

                items.OpenComponent<MudSelectItem<bool?>>(252);
                items.AddComponentParameter(253, "Value", (bool?)false);
                items.AddAttribute(254, "ChildContent", (RenderFragment)(item => item.AddContent(255, (string)L["No"])));
                items.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    };
}
