/*
 * Runs a four-step monthly billing wizard inside a MudBlazor dialog: pick a month, load that
 * month's billable accounts, confirm and create bill groups for the checked ones, then export,
 * print or mail the bills that were created. The single _Step field decides what both the content
 * fragment and the action fragment of BuildRenderTree draw. Each async handler sets _Busy for its
 * whole run and returns at once if it is already set, so a second click cannot start a parallel
 * call. API failures are stored in _ActionError and shown as an alert above whichever step is
 * current. Output runs one bill at a time; bills that fail are reopened as a new selection so the
 * user can retry them, and ShowAsync reports whether any bill was created.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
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

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills;

/// <summary>
/// Wizard de batch facturation mensuelle : choix du mois, recherche des
/// comptes facturables, sélection, appel à l'api de création, puis une
/// action commune (exporter / imprimer / envoyer) sur les lignes créées.
/// </summary>
[Authorize]
public class BulkBillDialog : ComponentBase
{
    /// <summary>
    /// Wizard position. The usual path is Month, then Accounts, then Result, then Output. Output
    /// goes back to Result on cancel or when every bill succeeds, and Accounts goes back to Month
    /// on cancel.
    /// </summary>
    private enum BulkStep
    {
        Month,
        Accounts,
        Result,
        Output
    }

    /// <summary>
    /// Cascaded by the hosting MudDialog; the action buttons use it to cancel the wizard or close
    /// it with a result.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = default!;
    [Inject] private IStringLocalizer<BillsText> BillsL { get; set; } = default!;
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    /// <summary>
    /// Supplies two machine names: ServerMachineName goes into the creation request, while
    /// MachineName is sent with every PDF fetch.
    /// </summary>
    [Inject] private IPosContext PosContext { get; set; } = default!;
    [Inject] private IBackOfficeRole Role { get; set; } = default!;
    [Inject] private IFileDelivery FileDelivery { get; set; } = default!;
    [Inject] private MailApiService MailApi { get; set; } = default!;
    [Inject] private SalesOrderApiService SalesOrderApi { get; set; } = default!;
    [Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = default!;
    [Inject] private BillGroupApiService BillGroupApi { get; set; } = default!;
    [Inject] private IStringLocalizer<MonthlyBillsText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;
    /// <summary>
    /// Starting at Month means the render tree first shows the month picker, with accounts not yet
    /// loaded.
    /// </summary>
    private BulkStep _Step = BulkStep.Month;
    /// <summary>
    /// First day of the current month. The picker items from Months are also first-of-month values,
    /// so this default equals one of them and the select can show it as chosen.
    /// </summary>
    private DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    private BillableAccount[] _Accounts = [];
    /// <summary>
    /// Checked account ids, keyed by CustomerId. LoadAccountsAsync replaces this set with every
    /// loaded id, so a fresh load starts with all accounts checked.
    /// </summary>
    private HashSet<Guid> _Selected = [];
    /// <summary>
    /// Null until CreateAsync succeeds; the Result step renders only when it is set, and the close
    /// button reads its CreatedCount.
    /// </summary>
    private MonthlyBillGroupsResult? _Result;
    /// <summary>
    /// Bills listed on the Output step: either all created bills that have a sales order, or just
    /// the ones that failed the previous run.
    /// </summary>
    private MonthlyBillGroupResult[] _OutputBills = [];
    /// <summary>
    /// Checked output bills, keyed by SalesOrderId; RunOutputAsync keeps only the bills in
    /// _OutputBills whose id is in this set.
    /// </summary>
    private HashSet<Guid> _OutputSelected = [];
    private string _OutputTitle = string.Empty;
    /// <summary>
    /// Last chosen output action. Every switch on it treats any value other than Mail or Print as
    /// export.
    /// </summary>
    private BulkOutputAction _Action;
    /// <summary>
    /// Shared reentrancy flag for LoadAccountsAsync, CreateAsync and RunOutputAsync; while set, the
    /// inputs are disabled and a progress bar is drawn.
    /// </summary>
    private bool _Busy;
    /// <summary>
    /// Set only for the length of an output run, to label the progress bar.
    /// </summary>
    private string? _BusyText;
    /// <summary>
    /// Read once at startup. When blank, the Month step shows an info alert and its save button is
    /// disabled, and CreateAsync returns without doing anything.
    /// </summary>
    private string? _UserLogin;
    private string? _ActionError;
    private string? _Notice;

    /// <summary>
    /// Twelve values, each the first day of a month, starting with the current month and going back
    /// eleven months, newest first. AddMonths carries the change of year.
    /// </summary>
    private IEnumerable<DateTime> Months => Enumerable.Range(0, 12).Select(i =>
        new DateTime(DateTime.Today.Year,
            DateTime.Today.Month, 1).AddMonths(-i));
    /// <summary>
    /// False when the list is empty, so the header checkbox is never ticked over an empty table.
    /// </summary>
    private bool AllChecked =>
        _Accounts.Length > 0 && _Accounts.All(account => _Selected.Contains(account.CustomerId));

    /// <summary>
    /// Keeps the order of _Accounts and ignores ids in _Selected that are not in the loaded list.
    /// </summary>
    private IEnumerable<BillableAccount> CheckedAccounts =>
        _Accounts.Where(account => _Selected.Contains(account.CustomerId));

    /// <summary>
    /// Save-button label on the Output step, following the same three-way mapping as the other
    /// action switches.
    /// </summary>
    private string ActionLabel => _Action switch
    {
        BulkOutputAction.Mail => L["BulkSend"],
        BulkOutputAction.Print => L["BulkPrintAction"],
        _ => L["BulkExport"]
    };
    /// <summary>
    /// Ouvre le wizard. Retourne vrai quand au moins une facture a été
    /// créée : l'appelant rafraîchit alors sa liste.
    /// </summary>
    public static async Task<bool> ShowAsync(IDialogService dialogService, string title)
    {
        // Backdrop clicks and Escape are turned off, so the wizard closes only through its own
        // Cancel or Close buttons.
        var dialog = await dialogService.ShowAsync<BulkBillDialog>(title, new DialogParameters(), new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraExtraLarge,
            FullWidth = true,
            BackdropClick = false,
            CloseOnEscapeKey = false
        });
        // True only when the dialog was closed with Ok(true). A cancel, a null result or Ok(false)
        // all return false.
        var result = await dialog.Result;
        return result is not null && result.Canceled == false
            && result.Data is bool created && created;
    }

    protected override async Task OnInitializedAsync()
    {
        // Fetched once. If this comes back blank, account creation and the PDF calls can't go
        // ahead.
        _UserLogin = await Role.GetUserLoginAsync();
    }

    /// <summary>
    /// Uses the current culture for the month name.
    /// </summary>
    private static string MonthLabel(DateTime month) => month.ToString("MMMM yyyy");

    /// <summary>
    /// Replacing a double space closes the gap left by one empty part. For example, an empty Gender
    /// turns "ab :  X Y" into "ab : X Y", and Trim drops the trailing space left by an empty first
    /// name.
    /// </summary>
    private static string AccountLabel(BillableAccount account) =>
        $"{account.Login} : {account.Gender} {account.LastName} {account.FirstName}"
            .Replace("  ", " ").Trim();

    /// <summary>
    /// Both HashSet operations tolerate repeats: adding an id that is already there, or removing
    /// one that is absent, changes nothing.
    /// </summary>
    private void SelectAccount(Guid id, bool value)
    {
        if (value) _Selected.Add(id); else _Selected.Remove(id);
    }

    /// <summary>
    /// Applies the header checkbox value to every loaded account.
    /// </summary>
    private void SelectAll(bool value)
    {
        foreach (var account in _Accounts)
            SelectAccount(account.CustomerId, value);
    }

    /// <summary>
    /// On success, stores the accounts, checks them all and moves to the Accounts step. On any
    /// failure it stays on Month and shows the error. The finally block clears _Busy even on the
    /// early return.
    /// </summary>
    private async Task LoadAccountsAsync()
    {
        if (_Busy) return;
        _Busy = true;
        _ActionError = null;
        try
        {
            var response = await BillGroupApi.GetBillableAccountsAsync(
                new BillableAccountsRequest { Year = _Month.Year, Month = _Month.Month });
            // A null response, a failed call or missing Data all count as failure; ErrorMessage
            // may itself be null when it is passed to ApiErrorText.
            if (response is not null && response.IsSuccess
                && response.Data is { } accounts)
            {
                _Accounts = accounts;
                // Rebuilt rather than merged, so going back to Month and loading again discards
                // earlier unchecks.
                _Selected = [.. accounts.Select(account => account.CustomerId)];
                _Step = BulkStep.Accounts;
                return;
            }
            _ActionError = L.ApiErrorText(response?.ErrorMessage);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Snapshots the checked accounts before the confirmation prompt, so the count and total shown
    /// are exactly what gets sent.
    /// </summary>
    private async Task CreateAsync()
    {
        var selected = CheckedAccounts.ToArray();
        // Does nothing when busy, when nothing is checked, or when the login is blank; no message
        // is shown for these cases.
        if (_Busy || selected.Length == 0 || string.IsNullOrWhiteSpace(_UserLogin))
            return;
        _Busy = true;
        _ActionError = null;
        try
        {
            // The message box has only an Invoice button and a Cancel button. Anything other than
            // true, including dismissing the box, ends here, and the finally block still clears
            // _Busy.
            bool? confirmed = await DialogService.ShowMessageBoxAsync(
                (string)L["BulkConfirmTitle"],
                (string)L["BulkConfirmMessage", selected.Length,
                    Currency.Format(selected.Sum(account => account.TotalDue))],
                (string)L["Invoice"], null, (string)L["Cancel"]);
            if (confirmed != true)
                return;
            // Sends the selected month, the customer ids in table order, the current login and the
            // server machine name.
            var response = await BillGroupApi.CreateMonthlyBillGroupsAsync(
                new MonthlyBillGroupsRequest
                {
                    Year = _Month.Year,
                    Month = _Month.Month,
                    CustomerIds = [.. selected.Select(account => account.CustomerId)],
                    UserLogin = _UserLogin,
                    PosMachineName = PosContext.ServerMachineName
                });
            if (response is not null && response.IsSuccess
                && response.Data is { } result)
            {
                // The result can hold bills that were not created; the output choice later filters
                // those out.
                _Result = result;
                _Step = BulkStep.Result;
                return;
            }
            _ActionError = L.ApiErrorText(response?.ErrorMessage);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Clears earlier messages and opens the output list with every created bill that has a
    /// SalesOrderId. A null Results is treated as an empty list.
    /// </summary>
    private void ChooseOutput(BulkOutputAction action)
    {
        _Action = action;
        _ActionError = null;
        _Notice = null;
        OpenSelection((_Result?.Results ?? [])
            .Where(bill => bill.Created && bill.SalesOrderId.HasValue).ToArray(),
            SelectionTitle(action));
    }

    /// <summary>
    /// Checks every bill it is given and moves to Output. Both callers pass only bills with a
    /// SalesOrderId, so GetValueOrDefault does not fall back to an empty Guid here.
    /// </summary>
    private void OpenSelection(MonthlyBillGroupResult[] bills, string title)
    {
        _OutputBills = bills;
        _OutputSelected = [.. bills.Select(bill => bill.SalesOrderId.GetValueOrDefault())];
        _OutputTitle = title;
        _Step = BulkStep.Output;
    }

    private string SelectionTitle(BulkOutputAction action) => action switch
    {
        BulkOutputAction.Mail => L["BulkSelectToSend"],
        BulkOutputAction.Print => L["BulkSelectToPrint"],
        _ => L["BulkSelectToExport"]
    };

    /// <summary>
    /// Title shown when the output list is reopened with failed bills only.
    /// </summary>
    private string RetryTitle(BulkOutputAction action) => action switch
    {
        BulkOutputAction.Mail => L["BulkRetryMail"],
        BulkOutputAction.Print => L["BulkRetryPrint"],
        _ => L["BulkRetryPdf"]
    };

    /// <summary>
    /// A missing bill number falls back to "facture", and spaces become underscores. For example,
    /// "F 12" gives "F_12.pdf".
    /// </summary>
    private static string FileName(MonthlyBillGroupResult bill) =>
        (bill.BillNumber ?? "facture").Replace(' ', '_') + ".pdf";

    /// <summary>
    /// Processes the checked bills one after another and collects a reason for each failure. When
    /// everything succeeds it returns to Result with a success notice; otherwise it reopens the
    /// list with only the failed bills.
    /// </summary>
    private async Task RunOutputAsync()
    {
        // Keeps the order of _OutputBills, so bills are processed and failures are reported in
        // list order.
        var selected = _OutputBills
            .Where(bill => _OutputSelected.Contains(bill.SalesOrderId.GetValueOrDefault())).ToArray();
        // Returns silently when busy or when nothing is checked.
        if (_Busy || selected.Length == 0) return;
        _Busy = true;
        _ActionError = null;
        _Notice = null;
        _BusyText = _Action switch
        {
            BulkOutputAction.Mail => L["BulkSending"],
            BulkOutputAction.Print => L["BulkPrinting"],
            _ => L["BulkExporting"]
        };
        var failed = new List<MonthlyBillGroupResult>();
        var reasons = new List<string>();
        try
        {
            foreach (var bill in selected)
            {
                // OutputOneAsync turns every failure, exceptions included, into a message, so one
                // bad bill does not stop the rest of the loop.
                var error = await OutputOneAsync(bill);
                if (error is null) continue;
                failed.Add(bill);
                // Each reason is prefixed with the customer login so the joined error line
                // identifies which bills failed.
                reasons.Add($"{bill.Login} : {error}");
            }
        }
        finally
        {
            // Cleared before the outcome is shown, so the result alert or retry list renders
            // without the progress bar.
            _Busy = false;
            _BusyText = null;
        }
        if (failed.Count == 0)
        {
            // The notice stays set after the step change, so it is shown above the Result step.
            _Notice = L["BulkDone"];
            _Step = BulkStep.Result;
            return;
        }
        // For example, if 5 bills run and 2 fail, the alert shows both reasons joined by " · " and
        // the list reopens with those 2 bills checked.
        _ActionError = string.Join(" · ", reasons);
        OpenSelection([.. failed], RetryTitle(_Action));
    }

    /// <summary>
    /// Returns null on success and an error text otherwise; the caller uses null to tell success
    /// from failure.
    /// </summary>
    private async Task<string?> OutputOneAsync(MonthlyBillGroupResult bill)
    {
        var orderId = bill.SalesOrderId.GetValueOrDefault();
        try
        {
            switch (_Action)
            {
                case BulkOutputAction.Mail:
                    // A blank address is reported as a failure without any API call.
                    if (string.IsNullOrWhiteSpace(bill.Email))
                        return L["BulkEmptyMail"];
                    // The PDF is fetched lazily through the delegate. The file name and the
                    // numeric argument 512 * 1024 (524,288) are passed together, and a TooLarge
                    // outcome gets its own message.
                    var result = await global::Brimera.CarreWebComponents.BackOffice.Mail.MailAttachment.SendAsync(
                        MailApi,
                        () => CustomerAccountApi.GetBillPdfApiAsync(orderId, _UserLogin!, PosContext.MachineName),
                        global::Brimera.CarreWebComponents.BackOffice.Mail.MailAttachment.Recipients(bill.Email),
                        BillsL["MailSubject", bill.BillNumber ?? string.Empty],
                        BillsL["MailBody", bill.BillNumber ?? string.Empty],
                        FileName(bill), 512 * 1024);
                    // A sent mail counts as success; otherwise a TooLarge result gets its own
                    // text, and any other outcome goes through ApiErrorText.
                    return result.Sent
                        ? null
                        : result.TooLarge ? L["BulkTooLarge"] : L.ApiErrorText(result.Error);
                case BulkOutputAction.Print:
                    // Asks the API to print the bill's sales order.
                    var printed = await SalesOrderApi.OutputBillAsync(
                        new BillOutputRequest { SalesOrderId = orderId, PrintBill = true });
                    // A failed call or missing Data is reported through ApiErrorText.
                    if (printed is null || !printed.IsSuccess
                        || printed.Data is not { } output)
                        return L.ApiErrorText(printed?.ErrorMessage);
                    // A successful API call can still carry a PrintError; a non-blank PrintError
                    // is returned as the failure reason.
                    return string.IsNullOrWhiteSpace(output.PrintError) ? null : output.PrintError;
                default:
                    // Export fetches the PDF bytes with the same arguments the mail path uses.
                    var response = await CustomerAccountApi.GetBillPdfApiAsync(
                        orderId, _UserLogin!, PosContext.MachineName);
                    // A null or empty byte array also counts as failure, even when the call itself
                    // reports success.
                    if (response is null || !response.IsSuccess
                        || response.Data is not { Length: > 0 } bytes)
                        return L.ApiErrorText(response?.ErrorMessage);
                    // The PDF is handed to the file delivery service under the same name the mail
                    // attachment uses.
                    await FileDelivery.DeliverAsync(FileName(bill), bytes, "application/pdf");
                    return null;
            }
        }
        catch (Exception all)
        {
            // The exception message becomes the reason, so it appears in the joined error line
            // next to the login.
            return all.Message;
        }
    }

    /// <summary>
    /// Builds the dialog by hand. The sequence numbers are fixed per call site so Blazor can diff
    /// renders, which means they must stay unique and unchanged when the code is edited. The items
    /// inside the month loop reuse 44, which is normal for repeated content. Alerts and the
    /// progress bar are drawn before the step-specific content, on every step.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
        {
            // The error alert is drawn on every step, so a failure stays visible above whatever
            // the user sees next.
            if (_ActionError != null)
            {
                content.OpenComponent<MudAlert>(3);
                content.AddComponentParameter(4, "Severity", Severity.Error);
                content.AddComponentParameter(5, "Dense", true);
                content.AddComponentParameter(6, "Class", "mb-2");
                content.AddComponentParameter(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, _ActionError)));
                content.CloseComponent();
            }
            if (_Notice != null)
            {
                content.OpenComponent<MudAlert>(9);
                content.AddComponentParameter(10, "Severity", Severity.Success);
                content.AddComponentParameter(11, "Dense", true);
                content.AddComponentParameter(12, "Class", "mb-2");
                content.AddComponentParameter(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, _Notice)));
                content.CloseComponent();
            }
            // While busy, a progress bar is drawn, followed by the status text when an output run
            // has set one.
            if (_Busy)
            {
                content.OpenComponent<MudProgressLinear>(15);
                content.AddComponentParameter(16, "Color", Color.Primary);
                content.AddComponentParameter(17, "Indeterminate", true);
                content.AddComponentParameter(18, "Class", "mb-2");
                content.CloseComponent();
                if (_BusyText != null)
                {
                    content.OpenComponent<MudText>(19);
                    content.AddComponentParameter(20, "Typo", Typo.button);
                    content.AddComponentParameter(21, "Class", "mb-2");
                    content.AddComponentParameter(22, "role", "status");
                    content.AddComponentParameter(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, _BusyText)));
                    content.CloseComponent();
                }
            }
            // Each step block returns from the fragment once drawn, so only one step's content is
            // ever shown.
            if (_Step == BulkStep.Month)
            {
                content.OpenComponent<MudText>(25);
                content.AddComponentParameter(26, "Typo", Typo.subtitle1);
                content.AddComponentParameter(27, "Class", "font-weight-bold mb-2");
                content.AddComponentParameter(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, (string)L["BulkChooseMonth"])));
                content.CloseComponent();
                // Shown only while idle, so the alert is not drawn while the dialog is busy.
                if (string.IsNullOrWhiteSpace(_UserLogin) && !_Busy)
                {
                    content.OpenComponent<MudAlert>(30);
                    content.AddComponentParameter(31, "Severity", Severity.Info);
                    content.AddComponentParameter(32, "Dense", true);
                    content.AddComponentParameter(33, "Class", "mb-2");
                    content.AddComponentParameter(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, (string)L["UserRequired"])));
                    content.CloseComponent();
                }
                content.OpenComponent<MudSelect<DateTime>>(36);
                content.AddComponentParameter(37, "Value", _Month);
                // Writes the picked month straight into _Month. Accounts are loaded only when the
                // save button is pressed, not on change.
                content.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, month => { _Month = month; }));
                content.AddComponentParameter(39, "Label", (string)L["Month"]);
                content.AddComponentParameter(40, "Disabled", _Busy);
                content.AddComponentParameter(41, "Variant", Variant.Outlined);
                content.AddComponentParameter(42, "Margin", Margin.Dense);
                content.AddComponentParameter(43, "ChildContent", (RenderFragment)(items =>
                {
                    foreach (var month in Months)
                    {
                        items.OpenComponent<MudSelectItem<DateTime>>(44);
                        items.AddComponentParameter(45, "Value", month);
                        items.AddComponentParameter(46, "ChildContent", (RenderFragment)(label => label.AddContent(47, MonthLabel(month))));
                        items.CloseComponent();
                    }
                }));
                content.CloseComponent();
                return;
            }
            if (_Step == BulkStep.Accounts)
            {
                content.OpenComponent<MudText>(48);
                content.AddComponentParameter(49, "Typo", Typo.subtitle1);
                content.AddComponentParameter(50, "Class", "font-weight-bold mb-2");
                content.AddComponentParameter(51, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(52, (string)L["BulkChooseAccounts"]);
                    text.AddContent(53, " — ");
                    text.AddContent(54, MonthLabel(_Month));
                }));
                content.CloseComponent();
                // With no accounts, an info alert replaces the table. The Invoice button stays
                // disabled because CheckedAccounts is empty.
                if (!_Busy && _Accounts.Length == 0)
                {
                    content.OpenComponent<MudAlert>(55);
                    content.AddComponentParameter(56, "Severity", Severity.Info);
                    content.AddComponentParameter(57, "Dense", true);
                    content.AddComponentParameter(58, "Class", "mb-2");
                    content.AddComponentParameter(59, "role", "status");
                    content.AddComponentParameter(60, "ChildContent", (RenderFragment)(text => text.AddContent(61, (string)L["BulkNoAccount"])));
                    content.CloseComponent();
                    return;
                }
                content.OpenComponent<MudTable<BillableAccount>>(62);
                content.AddComponentParameter(63, "Items", _Accounts);
                content.AddComponentParameter(64, "Dense", true);
                content.AddComponentParameter(65, "Elevation", 0);
                content.AddComponentParameter(66, "Breakpoint", Breakpoint.None);
                content.AddComponentParameter(67, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudTh>(68);
                    header.AddComponentParameter(69, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudCheckBox<bool>>(70);
                        // The header checkbox reflects whether every loaded account is checked.
                        // Its change handler, SelectAll, applies the new value to all of them.
                        cell.AddComponentParameter(71, "Value", AllChecked);
                        cell.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<bool>(this, SelectAll));
                        cell.AddComponentParameter(73, "Disabled", _Busy);
                        cell.AddComponentParameter(74, "Dense", true);
                        cell.AddComponentParameter(75, "aria-label", L["SelectAllAccounts"]);
                        cell.CloseComponent();
                    }));
                    header.CloseComponent();
                    header.OpenComponent<MudTh>(76);
                    header.AddComponentParameter(77, "ChildContent", (RenderFragment)(cell => cell.AddContent(78, (string)L["Account"])));
                    header.CloseComponent();
                    header.OpenComponent<MudTh>(79);
                    header.AddComponentParameter(80, "Class", "text-right");
                    header.AddComponentParameter(81, "ChildContent", (RenderFragment)(cell => cell.AddContent(82, (string)L["TotalIncludingTax"])));
                    header.CloseComponent();
                }));
                // Each row binds its checkbox to _Selected by CustomerId and shows the label,
                // ticket count and formatted total.
                content.AddComponentParameter(83, "RowTemplate", (RenderFragment<BillableAccount>)(context => row =>
                {
                    row.OpenComponent<MudTd>(84);
                    row.AddComponentParameter(85, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudCheckBox<bool>>(86);
                        cell.AddComponentParameter(87, "Value", _Selected.Contains(context.CustomerId));
                        cell.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { SelectAccount(context.CustomerId, value); }));
                        cell.AddComponentParameter(89, "Disabled", _Busy);
                        cell.AddComponentParameter(90, "Dense", true);
                        cell.AddComponentParameter(91, "aria-label", L["SelectAccount", context.Login]);
                        cell.CloseComponent();
                    }));
                    row.CloseComponent();
                    row.OpenComponent<MudTd>(92);
                    row.AddComponentParameter(93, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.AddContent(94, AccountLabel(context));
                        cell.OpenElement(95, "div");
                        cell.AddAttribute(96, "class", "mud-text-secondary text-caption");
                        cell.AddContent(97, (string)L["BulkTicketsToBill", context.TicketCount]);
                        cell.CloseElement();
                    }));
                    row.CloseComponent();
                    row.OpenComponent<MudTd>(98);
                    row.AddComponentParameter(99, "Class", "text-right");
                    row.AddComponentParameter(100, "ChildContent", (RenderFragment)(cell => cell.AddContent(101, Currency.Format(context.TotalDue))));
                    row.CloseComponent();
                }));
                content.CloseComponent();
                content.OpenComponent<MudText>(102);
                content.AddComponentParameter(103, "Typo", Typo.body2);
                content.AddComponentParameter(104, "Class", "font-weight-bold mt-2");
                content.AddComponentParameter(105, "ChildContent", (RenderFragment)(text => text.AddContent(106,
                    (string)L["BulkTotalToBill", Currency.Format(CheckedAccounts.Sum(account => account.TotalDue))])));
                content.CloseComponent();
                return;
            }
            // Guarded on _Result as well as the step. If _Result were null here, no step content
            // would be drawn and only the Close button would appear.
            if (_Step == BulkStep.Result && _Result != null)
            {
                content.OpenComponent<BulkBillResult>(107);
                content.AddComponentParameter(108, "Result", _Result);
                content.AddComponentParameter(109, "Disabled", _Busy);
                content.AddComponentParameter(110, "OnChoose", EventCallback.Factory.Create<BulkOutputAction>(this, ChooseOutput));
                content.CloseComponent();
                return;
            }
            if (_Step == BulkStep.Output)
            {
                // The child list gets the same _OutputSelected set that RunOutputAsync filters by
                // and that the save button counts.
                content.OpenComponent<BulkBillOutputList>(111);
                content.AddComponentParameter(112, "Action", _Action);
                content.AddComponentParameter(113, "Bills", _OutputBills);
                content.AddComponentParameter(114, "Selected", _OutputSelected);
                content.AddComponentParameter(115, "Title", _OutputTitle);
                content.AddComponentParameter(116, "Disabled", _Busy);
                content.CloseComponent();
            }
        }));
        // The buttons follow the same step switch as the content. Result, and any step not handled
        // above, falls through to a single Close button.
        builder.AddComponentParameter(117, "DialogActions", (RenderFragment)(actions =>
        {
            if (_Step == BulkStep.Month)
            {
                actions.OpenComponent<EditDialogActions>(118);
                actions.AddComponentParameter(119, "CanSave", !string.IsNullOrWhiteSpace(_UserLogin));
                actions.AddComponentParameter(120, "Busy", _Busy);
                // Save loads accounts for the picked month; Cancel closes the dialog as canceled,
                // which ShowAsync reports as false.
                actions.AddComponentParameter(121, "OnSave", EventCallback.Factory.Create(this, LoadAccountsAsync));
                actions.AddComponentParameter(122, "OnCancel", EventCallback.Factory.Create(this, () => { MudDialog?.Cancel(); }));
                actions.AddComponentParameter(123, "SaveLabel", (string)L["BulkChoose"]);
                actions.AddComponentParameter(124, "CancelLabel", (string)L["Cancel"]);
                actions.CloseComponent();
                return;
            }
            if (_Step == BulkStep.Accounts)
            {
                actions.OpenComponent<EditDialogActions>(125);
                actions.AddComponentParameter(126, "CanSave", CheckedAccounts.Any());
                actions.AddComponentParameter(127, "Busy", _Busy);
                actions.AddComponentParameter(128, "OnSave", EventCallback.Factory.Create(this, CreateAsync));
                // Back returns to Month without clearing _Accounts; the next load replaces them
                // and checks all of them again.
                actions.AddComponentParameter(129, "OnCancel", EventCallback.Factory.Create(this, () => { _Step = BulkStep.Month; }));
                actions.AddComponentParameter(130, "SaveLabel", (string)L["Invoice"]);
                actions.AddComponentParameter(131, "CancelLabel", (string)L["BulkBack"]);
                actions.CloseComponent();
                return;
            }
            if (_Step == BulkStep.Output)
            {
                actions.OpenComponent<EditDialogActions>(132);
                // Enabled only when the list has bills and at least one id is checked.
                actions.AddComponentParameter(133, "CanSave", _OutputSelected.Count > 0 && _OutputBills.Length != 0);
                actions.AddComponentParameter(134, "Busy", _Busy);
                actions.AddComponentParameter(135, "OnSave", EventCallback.Factory.Create(this, RunOutputAsync));
                // Cancel goes back to the Result step, where another output action can be chosen.
                actions.AddComponentParameter(136, "OnCancel", EventCallback.Factory.Create(this, () => { _Step = BulkStep.Result; }));
                actions.AddComponentParameter(137, "SaveLabel", ActionLabel);
                actions.AddComponentParameter(138, "CancelLabel", (string)L["Cancel"]);
                actions.CloseComponent();
                return;
            }
            actions.OpenComponent<MudButton>(139);
            actions.AddComponentParameter(140, "Color", Color.Primary);
            actions.AddComponentParameter(141, "Variant", Variant.Filled);
            actions.AddComponentParameter(142, "Disabled", _Busy);
            actions.AddComponentParameter(143, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // Closes with Ok(true) only when the API reports at least one created bill.
                // ShowAsync passes that true on so the caller refreshes its list.
                MudDialog?.Close(DialogResult.Ok(_Result != null && _Result.CreatedCount > 0));
            }));
            actions.AddComponentParameter(144, "ChildContent", (RenderFragment)(text => text.AddContent(145, (string)L["BulkClose"])));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
