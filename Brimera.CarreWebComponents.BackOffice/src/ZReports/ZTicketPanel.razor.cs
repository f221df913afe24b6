/*
 * Shows one ticket of a Z list in detail, with its lines, totals, tax breakdown and payments, and
 * hosts the caisse gestures on it through a hand-built render tree. Each parameter pass compares
 * the ticket's Key with ShownKey; when they differ, ShowAsync awaits a per-key cached read from
 * the sales order API. It then sets ShownReading, ShownOrder and ShownKey together and starts
 * reads of the list neighbours. The information edit and the gestures behind the print and
 * correction menus run through RunAsync, which raises Busy to disable the buttons and turns the
 * returned text into a snackbar. After a successful write, RefreshAsync drops the cached read,
 * clears ShownKey and, when list data changed, raises OnChanged before reading again.
 */
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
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
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// The expanded ticket of a Z ticket list: its lines, its totals, its payments and the gestures
/// on it. Every gesture is the caisse's own.
/// </summary>
[Authorize]
public class ZTicketPanel : Microsoft.AspNetCore.Components.ComponentBase
{
    /// <summary>
    /// The ticket of the list row. Its Key decides whether a new read is needed, and it is the
    /// fallback used by Current and the head until the read ticket replaces it.
    /// </summary>
    [Microsoft.AspNetCore.Components.Parameter, Microsoft.AspNetCore.Components.EditorRequired]
    public Brimera.Objects.SalesOrder Order { get; set; }

    /// <summary>
    /// Only switches the label of the information button and drops the accent class from the total
    /// due. The read-only mode of archived months comes from the ticket's ArchiveMonth, not from
    /// this flag.
    /// </summary>
    [Microsoft.AspNetCore.Components.Parameter]
    public bool Archived { get; set; }

    /// <summary>All the sales orders of the list: the page loads the neighbours of the displayed ticket.</summary>
    [Microsoft.AspNetCore.Components.Parameter]
    public System.Collections.Generic.IReadOnlyList<Brimera.Objects.SalesOrder> Orders { get; set; } = System.Array.Empty<Brimera.Objects.SalesOrder>();

    /// <summary>
    /// Raised by RefreshAsync only when a gesture passes zChanged true, so the parent can reload
    /// its list. The information edit and the proof refresh without it.
    /// </summary>
    [Microsoft.AspNetCore.Components.Parameter]
    public Microsoft.AspNetCore.Components.EventCallback OnChanged { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private Microsoft.Extensions.Logging.ILogger<ZTicketPanel> Logger { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private MudBlazor.ISnackbar Snackbar { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.CarreWebComponents.BackOffice.Components.IFileDelivery FileDelivery { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private MudBlazor.IDialogService DialogService { get; set; }
    /// <summary>
    /// Role supplies the acting user's login stamped on gesture requests, and PosContext below
    /// gives the machine name sent as PosMachineName.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.CarreWebComponents.BackOffice.Shell.IBackOfficeRole Role { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.CarreWebComponents.Services.IPosContext PosContext { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.Objects.Services.ApiServices.CustomerAccountApiService CustomerAccountApi { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.Objects.Services.ApiServices.UserApiService UserApi { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.Objects.Services.ApiServices.CustomerApiService CustomerApi { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.Objects.Services.ApiServices.SalesOrderApiService SalesOrderApi { get; set; }
    [Microsoft.AspNetCore.Components.Inject]
    private Microsoft.Extensions.Localization.IStringLocalizer<Brimera.CarreWebComponents.BackOffice.ZReports.Resources.ZReportsText> L { get; set; }
    /// <summary>
    /// Currency formats every amount of the foot and of the payment table.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Skips the read when the ticket's key is the one already displayed, so parent re-renders that
    /// pass the same ticket cost nothing. Clearing ShownKey, as RefreshAsync does, forces the next
    /// pass through ShowAsync.
    /// </summary>
    protected override System.Threading.Tasks.Task OnParametersSetAsync()
        => Key(Order) == ShownKey ? System.Threading.Tasks.Task.CompletedTask : ShowAsync();

    /// <summary>
    /// The identity of a ticket for the read cache and for ShownKey: the receipt number, or the
    /// SalesOrderId as text when the receipt is blank. For example, a ticket with no receipt and id
    /// 42 is keyed "42". The same helper is used for every lookup, so cached reads and the shown
    /// key stay comparable.
    /// </summary>
    private static string Key(Brimera.Objects.SalesOrder order)
        => string.IsNullOrWhiteSpace(order.ReceiptNumber) ? order.SalesOrderId.ToString() : order.ReceiptNumber;

    /// <summary>
    /// The view of the ticket used by the gestures: the read SalesOrder when the last read
    /// succeeded, else the Order parameter. Unlike Shown, it falls back to Order before any read
    /// has completed.
    /// </summary>
    private Brimera.Objects.SalesOrder Current => ShownReading?.Data?.SalesOrder ?? Order;

    /// <summary>The displayed ticket: the one read, or the list's one when the reading failed.</summary>
    private Brimera.Objects.SalesOrder Shown
        => ShownReading is null ? null : ShownReading.Data?.SalesOrder ?? ShownOrder;

    /// <summary>
    /// Displays the ticket currently in Order. It remembers the key it started for, awaits the
    /// read, and swaps the shown state only if Order still has that key when the read returns, so a
    /// slow read never overwrites a ticket the user has moved on to.
    /// </summary>
    private async System.Threading.Tasks.Task ShowAsync()
    {
        string key = Key(Order);
        var reading = Read(Order);
        // The progress bar is raised only when the read is still pending. A cached, completed read
        // continues synchronously at the await, so the bar never flashes.
        loading = !reading.IsCompleted;
        Reading current = await reading;
        // Example: the user opens ticket A and then B before A's read ends. A's call returns here,
        // while B's own ShowAsync, started by the newer parameter pass, does the display.
        if (Key(Order) != key)
        {
            // Back on the ticket already shown: no read is pending for it, so the bar goes.
            if (Key(Order) == ShownKey)
                loading = false;
            return; // The page moved on while the ticket was read.
        }

        // The three shown fields are set together after the await. ShownReading drives the body
        // and the error, ShownOrder is the head's fallback when the read failed, and ShownKey
        // stops the next parameter pass from reading again.
        ShownReading = current;
        ShownOrder = Order;
        ShownKey = key;
        loading = false;

        // The neighbours, in the background: so that moving from one ticket to the next is immediate.
        int index = Orders.ToList().FindIndex(order => Key(order) == key);
        // Prefetch: the position of the displayed ticket in Orders gives its previous and next
        // entries, which are read without being awaited so their tasks sit in the cache. Example:
        // at index 0 of five tickets only index 1 is read. When the ticket is not in the list,
        // FindIndex gives -1 and the index >= 0 test prefetches nothing.
        foreach (int neighbour in new[] { index - 1, index + 1 }.Where(i => index >= 0 && i >= 0 && i < Orders.Count))
            Read(Orders[neighbour]);
    }

    // ----- Reading -----

    private readonly System.Collections.Generic.Dictionary<string, System.Threading.Tasks.Task<Reading>> reads = new();

    /// <summary>
    /// The outcome of one read: Data on success, otherwise Error with a displayable message. A
    /// non-null Error is what the render tree tests to show the alert instead of the lines. The
    /// reads dictionary above maps each Key to its task, so a read in flight is shared by ShowAsync
    /// and the prefetch instead of being issued twice.
    /// </summary>
    private sealed record Reading(Brimera.Objects.SalesOrderObjectData Data, string Error);

    /// <summary>Reads the ticket once: its lines, its payments and its current state.</summary>
    private System.Threading.Tasks.Task<Reading> Read(Brimera.Objects.SalesOrder order)
        => this.reads.TryGetValue(Key(order), out var read) ? read : this.reads[Key(order)] = FetchAsync(order);

    /// <summary>
    /// Fetches the ticket's full object data by receipt number and maps each outcome to a Reading,
    /// so a failed call ends as a Reading rather than an exception. Failed reads remove their own
    /// cache entry. Successful reads and the missing-receipt case stay cached until RefreshAsync
    /// drops them.
    /// </summary>
    private async System.Threading.Tasks.Task<Reading> FetchAsync(Brimera.Objects.SalesOrder order)
    {
        // Without a receipt number no request is made, and the cached reading carries the
        // TicketNoReceipt message.
        if (string.IsNullOrWhiteSpace(order.ReceiptNumber))
            return new Reading(null, this.L["TicketNoReceipt"]);

        try
        {
            var result = await this.SalesOrderApi.GetSalesOrderObjectDataAsync(new Brimera.Objects.SalesOrderObjectDataRequest
            {
                ReceiptNumber = order.ReceiptNumber,
                // The ticket is opened where it was archived.
                ArchiveYear = order.ArchiveYear,
                ArchiveMonth = order.ArchiveMonth
            });

            // Success needs the call to succeed, the data to report Found and a non-null
            // SalesOrder; any other shape falls to the error path below. SetPresentLevels is
            // applied to the details before they are cached, since the level pills are drawn from
            // them.
            if (result?.IsSuccess == true &&
                result.Data is { Found: true, SalesOrder: not null } data)
            {
                // The wire never carries the levels.
                Brimera.Objects.SemanticLevelRules.SetPresentLevels(data.Details);
                return new Reading(data, null);
            }

            // Not read: the next opening goes back to the server.
            this.reads.Remove(Key(order));
            // The message comes from the first source that is available: the data's ErrorMessage,
            // then the call's ErrorMessage, each passed through ApiMessages.ForDisplay. When both
            // give null, the localized LoadFailed text is used.
            return new Reading(null, ApiMessages.ForDisplay(result?.Data?.ErrorMessage) ?? ApiMessages.ForDisplay(result?.ErrorMessage) ?? this.L["LoadFailed"]);
        }
        catch (System.Exception e)
        {
            // An exception becomes a LoadFailed reading too, after being logged with the receipt
            // number. The cache entry is dropped, so reopening the ticket tries the server again.
            this.Logger.LogWarning(e, "Aperçu ticket : lecture du ticket {ReceiptNumber} impossible.", order.ReceiptNumber);
            this.reads.Remove(Key(order));
            return new Reading(null, this.L["LoadFailed"]);
        }
    }

    /// <summary>
    /// Re-reads the displayed ticket after a gesture. The cached read of Order is removed so the
    /// next Read goes to the server, and when zChanged is true the parent is told first. The
    /// parent's reload may pass parameters that show the ticket again; if it already has, ShownKey
    /// is set and nothing more happens. Otherwise ShowAsync runs here, and Read hands back any read
    /// such a parameter pass has left pending for the key.
    /// </summary>
    private async System.Threading.Tasks.Task RefreshAsync(bool zChanged)
    {
        this.reads.Remove(Key(this.Order));
        this.ShownKey = null; // Force the next OnParametersSet (and the parent's) to read again.
        if (zChanged)
            await this.OnChanged.InvokeAsync();
        if (this.ShownKey is null)
            await this.ShowAsync(); // The list did not change: read again.
    }

    /// <summary>
    /// Set only in ShowAsync. It stays null until the first read of this component instance
    /// finishes, which keeps Shown null and the head hidden.
    /// </summary>
    private Reading ShownReading { get; set; }

    /// <summary>
    /// The Order parameter that ShownReading was read for. The head shows it when the read failed,
    /// and IsMonthArchived prefers it over Order.
    /// </summary>
    private Brimera.Objects.SalesOrder ShownOrder { get; set; }

    /// <summary>
    /// Key of the displayed ticket. It is compared with Key(Order) on each parameter pass, and
    /// RefreshAsync sets it to null to force a new read.
    /// </summary>
    private string ShownKey { get; set; }

    /// <summary>
    /// True only while ShowAsync awaits a read that had not completed. It shows the progress bar
    /// and disables every button through CanAct.
    /// </summary>
    private bool loading;

    /// <summary>
    /// Set by RunAsync for the length of a gesture, so the buttons stay disabled while the
    /// gesture's dialogs or server calls are awaited.
    /// </summary>
    private bool Busy { get; set; }

    // ----- Display -----

    /// <summary>The first order status of a served ticket.</summary>
    private const int ServedOrderStatus = 7;

    /// <summary>The colour of the ticket's state, as the caisse (SalesOrderToStatusColorConverter).</summary>
    private static string HeadColor(Brimera.Objects.SalesOrder order)
        => order.CanceledDate.HasValue ? "#FF6347"
            : order.IsLost ? "#C0C0C0"
            : (int)order.Status >= ServedOrderStatus ? "#32CD32" : "#FFA500";

    /// <summary>The level pills carry the colour of their send: the level scale of the caisse kitchen.</summary>
    private static string LevelColor(int sendStatus) => (Brimera.Objects.ESendStatus)sendStatus switch
    {
        Brimera.Objects.ESendStatus.Deleted => "#FFC0CB",
        Brimera.Objects.ESendStatus.Sent => "#FF6347",
        Brimera.Objects.ESendStatus.Prepared => "#FFD700",
        Brimera.Objects.ESendStatus.InPreparation => "#ADFF2F",
        Brimera.Objects.ESendStatus.Served => "#32CD32",
        Brimera.Objects.ESendStatus.Billed => "#008000",
        _ => "transparent"
    };

    /// <summary>
    /// The buttons need a successful read; a failed or pending read, or a running gesture, disables
    /// them. While this holds, Current is the server-read SalesOrder.
    /// </summary>
    private bool CanAct => !this.loading && !this.Busy && this.ShownReading?.Data is not null;

    /// <summary>
    /// A ticket of an archived month is open only for reading: no information edit, no
    /// correction and no proof.
    /// </summary>
    private bool IsMonthArchived => (this.ShownOrder ?? this.Order).ArchiveMonth.HasValue
        || this.Current.ArchiveMonth.HasValue;

    /// <summary>
    /// Matches the number of buttons the render tree emits: print and history always, plus the
    /// information edit and correction outside an archived month, so 2 or 4. IsMonthArchived above
    /// counts an ArchiveMonth on either ShownOrder (Order before any read) or Current.
    /// </summary>
    private int ActionColumns => this.IsMonthArchived ? 2 : 4;

    /// <summary>
    /// One label titles both the button and the dialogs of the information gesture. CanTrace below
    /// rejects lost tickets, tickets of type Compte and customer account transactions; the history
    /// button combines it with CanAct.
    /// </summary>
    private string EditInfoLabel
        => this.L[this.Archived ? "EditInfoArchived" : "EditInfo"];

    /// <summary>The history is offered neither for a lost ticket nor for a customer account ticket.</summary>
    private bool CanTrace => !this.Current.IsLost
        && this.Current.SalesOrderType != "Compte"
        && !this.Current.IsCustomerAccountTransaction;

    // ----- Running a gesture -----

    /// <summary>Runs a gesture while the actions are disabled, and shows its message.</summary>
    private async System.Threading.Tasks.Task<bool> RunAsync(System.Func<System.Threading.Tasks.Task<string>> gesture)
    {
        // Busy is raised before the gesture's first await, so the buttons render disabled while
        // its dialogs are open. The finally block lowers it whatever the outcome.
        this.Busy = true;
        try
        {
            // The gesture's return is its message. Null shows nothing, as for a cancel, a refusal
            // already shown in a box, or a delivered file. Text starting with ⚠ shows as a
            // warning, and any other text as a success.
            string message = await gesture();
            if (message is not null)
                this.Snackbar.Add(message, message.StartsWith('⚠') ? Severity.Warning : Severity.Success);
            // True means the gesture ran to its end, a cancel included; only an exception returns
            // false.
            return true;
        }
        catch (System.Exception e)
        {
            // An exception from a dialog or an API call is logged with the receipt number and
            // shown as the localized Error text carrying its message, instead of escaping to the
            // event handler.
            this.Logger.LogError(e, "Aperçu ticket : geste sur le ticket {ReceiptNumber}.", this.Current.ReceiptNumber);
            this.Snackbar.Add((string)this.L["Error", e.Message], Severity.Error);
            return false;
        }
        finally
        {
            this.Busy = false;
        }
    }

    /// <summary>
    /// ShowMessageBoxAsync gives null when the box is dismissed without a button, which counts as a
    /// refusal here, like Cancel.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> ConfirmAsync(string title, string message)
        => (await this.DialogService.ShowMessageBoxAsync(title, message, this.L["Valid"], cancelText: this.L["Cancel"])) ?? false;

    /// <summary>
    /// Server refusals are shown in a modal box rather than a snackbar. ApiMessages.RefusalText
    /// receives the server message, which may be null, together with the localized Refused text.
    /// </summary>
    private System.Threading.Tasks.Task RefusedAsync(string title, string message)
        => this.DialogService.ShowMessageBoxAsync(title, ApiMessages.RefusalText(message, this.L["Refused"]), "OK");

    // ----- Gestures -----

    /// <summary>
    /// The caisse's information gesture on the ticket.
    /// </summary>
    private async System.Threading.Tasks.Task EditInformationAsync() => await this.RunAsync(async () =>
    {
        // The dialog is prefilled from Current and returns null on cancel, which ends the gesture
        // without a message.
        var order = this.Current;
        var request = await TicketInfoDialog.AskAsync(this.DialogService, this.EditInfoLabel, order);
        if (request is null)
            return null;

        // The request returned by the dialog gets the server machine name before it is sent.
        request.PosMachineName = this.PosContext.ServerMachineName;

        var result = await this.SalesOrderApi.UpdateSalesOrderInformationAsync(request);
        // A call that succeeds but returns no SalesOrder is refused too, with the data's message
        // taking priority over the call's.
        if (result?.IsSuccess != true || result.Data?.SalesOrder is null)
        {
            await RefusedAsync(this.EditInfoLabel, result?.Data?.ErrorMessage ?? result?.ErrorMessage);
            return null;
        }

        // The information only: the list is not read again.
        await this.RefreshAsync(false);
        // RefreshAsync has already re-read the ticket before this text reaches the snackbar in
        // RunAsync.
        return this.L["InfoSaved", order.ReceiptNumber];
    });

    private async System.Threading.Tasks.Task PrintAsync()
    {
        // Builds the print menu from what the ticket allows. The receipt and the free receipt are
        // always offered, the bill outside an archived month or when the read found one, and the
        // proof only outside an archived month. Example: an archived-month ticket with no bill
        // offers only the receipt and the free receipt.
        var choices = new System.Collections.Generic.List<ChoiceDialog.Choice>
        {
            new(this.L["PrintReceipt"], "TICKET", Icon: Icons.Material.Filled.Receipt)
        };
        // In an archived month, the bill is offered only once it exists.
        if (!this.IsMonthArchived || this.ShownReading?.Data?.Bill is not null)
            choices.Add(new ChoiceDialog.Choice(this.L["PrintBill"], "BILL", Icon: Icons.Material.Filled.RequestQuote));
        if (!this.IsMonthArchived)
            choices.Add(new ChoiceDialog.Choice(this.L["PrintProof"], "PROOF", Icon: Icons.Material.Filled.Description));
        choices.Add(new ChoiceDialog.Choice(this.L["PrintFreeReceipt"], "FREE", Icon: Icons.Material.Filled.ReceiptLong));

        // A cancelled choice gives null, which matches no case, so nothing runs. The chosen
        // gesture runs after this menu has closed, inside its own RunAsync.
        string way = (await ChoiceDialog.AskAsync(this.DialogService, this.L["PrintTicket"], choices, 1, this.Current.DisplayNameReceiptNumber))?.Value;
        switch (way)
        {
        case "TICKET":
            await this.DeliverAsync();
            break;
        case "BILL":
            await this.BillAsync();
            break;
        case "PROOF":
            await this.ProofAsync();
            break;
        case "FREE":
            await this.FreeReceiptAsync();
            break;
        }
    }

    /// <summary>
    /// A receipt with no price.
    /// </summary>
    private async System.Threading.Tasks.Task FreeReceiptAsync() => await this.RunAsync(async () =>
    {
        // No RefreshAsync follows the free receipt, unlike the proof, so the panel's reading is
        // left as it was.
        var order = this.Current;
        var title = this.L["PrintFreeReceipt"];

        // The well-formedness controls.
        var refusal = Brimera.Objects.FreeReceiptRules.GetEligibilityRefusal(order);
        // FreeReceiptRules decides from the ticket alone. A non-null refusal text stops the
        // gesture before any dialog and is shown in the refusal box.
        if (refusal is not null)
        {
            await RefusedAsync(title, refusal);
            return null;
        }

        // The dialog receives the read details, or an empty list when there is no reading.
        var request = await ZFreeReceiptDialog.AskAsync(this.DialogService, order, this.ShownReading?.Data?.Details ?? new System.Collections.Generic.List<Brimera.Objects.SalesOrderDetail>());
        if (request is null)
            return null;

        // A null login from Role is sent as an empty string.
        request.UserLogin = await this.Role.GetUserLoginAsync() ?? string.Empty;
        request.PosMachineName = this.PosContext.ServerMachineName;

        var result = await this.SalesOrderApi.FreeReceiptPdfAsync(request);
        // A failed call or missing data is refused with the call's message. A success with null or
        // empty PDF content ends as a warning instead of delivering an empty file.
        if (result?.IsSuccess != true || result.Data is not { } printed)
        {
            await RefusedAsync(title, result?.ErrorMessage);
            return null;
        }

        var content = printed.Content;
        if (content is not { Length: > 0 })
            return "⚠ " + this.L["FreeReceiptPdfMissing"];

        // The file name is the server's DocumentName, or TicketSansPrix_ plus the receipt number,
        // with spaces turned to underscores and .pdf appended; a DocumentName of "Ticket 12" gives
        // Ticket_12.pdf. The gesture then returns null, so no snackbar follows the download.
        string name = string.IsNullOrWhiteSpace(printed.DocumentName)
            ? "TicketSansPrix_" + order.ReceiptNumber
            : printed.DocumentName;
        await FileDelivery.DeliverAsync(name.Replace(' ', '_') + ".pdf", content, "application/pdf");
        return null;
    });

    private async System.Threading.Tasks.Task ProofAsync() => await this.RunAsync(async () =>
    {
        var order = this.Current;
        var title = this.L["PrintProof"];

        // The caisse's well-formedness controls.
        var refusal = Brimera.Objects.SalesOrderProofRules.GetEligibilityRefusal(order, null);
        // The proof check receives the ticket and null as its second argument. A refusal stops the
        // gesture before the dialog opens.
        if (refusal is not null)
        {
            await RefusedAsync(title, refusal);
            return null;
        }

        // The dialog receives the proofs already read for the ticket, or an empty list.
        var request = await ZProofDialog.AskAsync(this.DialogService, order, this.ShownReading?.Data?.Proofs ?? new System.Collections.Generic.List<Brimera.Objects.SalesOrderProof>());
        if (request is null)
            return null;

        request.UserLogin = await this.Role.GetUserLoginAsync() ?? string.Empty;
        request.PosMachineName = this.PosContext.ServerMachineName;

        var result = await this.SalesOrderApi.ProofPdfAsync(request);
        if (result?.IsSuccess != true || result.Data is not { } printed)
        {
            await RefusedAsync(title, result?.ErrorMessage);
            return null;
        }

        // The refresh runs before the PDF check, so the reading is renewed even when the server
        // sent no content. With zChanged false, the list is not asked to reload.
        await this.RefreshAsync(false);

        var content = printed.Content;
        if (content is not { Length: > 0 })
            return "⚠ " + this.L["ProofPdfMissing"];

        // Named as the free receipt is, with Justificatif_ plus the receipt number as the
        // fallback.
        string name = string.IsNullOrWhiteSpace(printed.DocumentName)
            ? "Justificatif_" + order.ReceiptNumber
            : printed.DocumentName;
        await FileDelivery.DeliverAsync(name.Replace(' ', '_') + ".pdf", content, "application/pdf");
        return null;
    });

    /// <summary>
    /// The caisse's bill gesture: issue the bill (and ask the customer when the ticket has
    /// none), then show the document by number.
    /// </summary>
    private async System.Threading.Tasks.Task BillAsync() => await this.RunAsync(async () =>
    {
        // Two phases: a bill is issued first when the reading has none, then the saved bill's
        // document is opened in either case.
        var order = this.Current;
        var title = this.L["PrintBill"];

        if (this.ShownReading?.Data?.Bill is null)
        {
            // The ticket's customer receives the bill; without one, the customer is asked.
            string login = order.CustomerLogin;
            // The customer is asked for only when the ticket has none. A cancelled pick leaves the
            // login blank, which stops the gesture at the next test, as does declining the
            // confirmation.
            if (string.IsNullOrWhiteSpace(login))
                login = await PickCustomerAsync(title) ?? login;
            if (string.IsNullOrWhiteSpace(login) || !await ConfirmAsync(title, this.L["BillConfirm", order.ReceiptNumber, login]))
                return null;

            // CustomerLogin carries the picked login only when the ticket had no customer; a
            // ticket that already has one sends null for it.
            var bill = await this.SalesOrderApi.IssueBillAsync(new Brimera.Objects.IssueBillRequest
            {
                SalesOrderId = order.SalesOrderId,
                CustomerLogin = string.IsNullOrWhiteSpace(order.CustomerLogin) ? login : null,
                UserLogin = await this.Role.GetUserLoginAsync() ?? string.Empty,
                PosMachineName = this.PosContext.ServerMachineName
            });
            // Only BillCreated and CreditNoteCreated count as success. Any other status is
            // refused, with the data's message shown before the call's.
            if (bill?.IsSuccess != true || bill.Data is not { } result ||
                (result.Status != Brimera.Objects.ECreateSalesOrderBillStatus.BillCreated &&
                 result.Status != Brimera.Objects.ECreateSalesOrderBillStatus.CreditNoteCreated))
            {
                await RefusedAsync(title, bill?.Data?.ErrorMessage ?? bill?.ErrorMessage);
                return null;
            }

            // The bill flag changed: the list is read again.
            await this.RefreshAsync(true);
        }

        // The bill is taken from ShownReading, which RefreshAsync has just renewed when one was
        // issued. When the reading still holds no bill, the gesture ends with the BillUnread
        // warning.
        var saved = this.ShownReading?.Data?.Bill;
        if (saved is null)
            return "⚠ " + this.L["BillUnread"];

        // The document of that bill: the number is unique, the day scopes the search.
        var documents = await this.CustomerAccountApi.GetBillDocumentsApiAsync(new Brimera.Objects.BillDocumentFilter
        {
            Begin = saved.CreateDate.Date,
            End = saved.CreateDate.Date.AddDays(1),
            Number = saved.BillNumber
        });
        // The search spans the bill's creation day by number, and the result is filtered again on
        // the exact BillNumber; no match gives the BillUnread warning. Example: a bill created at
        // 14:30 is searched from midnight that day to midnight the day after.
        if (documents.Data?.FirstOrDefault(document => document.BillNumber == saved.BillNumber) is not
            { } document)
            return "⚠ " + this.L["BillUnread"];

        await Bills.BillDocumentDialog.ShowAsync(this.DialogService, document, false);
        return null;
    });

    private async System.Threading.Tasks.Task DeliverAsync() => await this.RunAsync(async () =>
    {
        // The reprint asks in a fixed order: reason, then channel, then the e-mail address for the
        // mail channel. A cancel at any step ends the gesture with no request sent.
        var order = this.Current;

        // The reason of the reprint is asked before anything else.
        var reason = await this.AskReprintReasonAsync();
        if (reason is null)
            return null;

        var ways = await ChoiceDialog.AskAsync(this.DialogService, this.L["PrintTicket"],
            new[]
            {
                new ChoiceDialog.Choice(this.L["DeliverPdf"], "PDF", Icon: Icons.Material.Filled.PictureAsPdf),
                new ChoiceDialog.Choice(this.L["DeliverMail"], "MAIL", Icon: Icons.Material.Filled.Email)
            }, 1,
            this.L["DeliverHow", order.ReceiptNumber]);
        // A cancelled channel choice gives null and stops the gesture. Otherwise way is PDF or
        // MAIL and goes into the request as its Channel.
        if (ways?.Value is not { } way)
            return null;

        var request = new Brimera.Objects.ReceiptDeliverRequest
        {
            SalesOrderId = order.SalesOrderId,
            Channel = way,
            DuplicataReason = reason,
            UserLogin = await this.Role.GetUserLoginAsync() ?? string.Empty,
            PosMachineName = this.PosContext.ServerMachineName,
            // An archived ticket is reprinted from its archive.
            ArchiveYear = order.ArchiveYear,
            ArchiveMonth = order.ArchiveMonth
        };
        // For mail, the address is prefilled from the customer found by the ticket's login; with
        // no login the prompt starts empty. A cancelled prompt returns null and stops before the
        // request is sent.
        if (way == "MAIL")
        {
            // Prefilled with the e-mail of the customer account.
            string prefilled = string.IsNullOrWhiteSpace(order.CustomerLogin)
                ? null
                : (await this.CustomerApi.GetCustomerByLoginApiAsync(order.CustomerLogin)).Data?.GetFirstEmail();
            string email = await TextPromptDialog.AskAsync(this.DialogService,
                this.L["DeliverMail"], this.L["MailAddress"], prefilled ?? string.Empty);
            if (email is null)
                return null;
            request.Email = email;
        }

        var result = await this.SalesOrderApi.DeliverReceiptAsync(request);
        // A failed call or missing data is refused under the print title, with the call's message.
        if (result?.IsSuccess != true || result.Data is null)
        {
            await RefusedAsync(this.L["PrintTicket"], result?.ErrorMessage);
            return null;
        }

        // A mail delivery ends with a success snackbar naming the address. Only the PDF channel
        // uses the returned content.
        if (way == "MAIL")
            return this.L["TicketSent", request.Email];

        var content = result.Data.Content;
        if (content is not { Length: > 0 })
            return "⚠ " + this.L["PdfMissing"];

        // The file is named from DocumentName or Ticket_ plus the receipt number, with spaces
        // turned to underscores and .pdf appended.
        string name = string.IsNullOrWhiteSpace(result.Data.DocumentName)
            ? "Ticket_" + order.ReceiptNumber : result.Data.DocumentName;
        await FileDelivery.DeliverAsync(name.Replace(' ', '_') + ".pdf", content, "application/pdf");
        return null;
    });

    /// <summary>
    /// The cashier picks the reason of the reprint: one of the documented reasons, or a
    /// free text when none fits. Always asked: the trace must say why it was printed again.
    /// </summary>
    private async System.Threading.Tasks.Task<string> AskReprintReasonAsync()
    {
        // Each documented reason becomes a choice whose value is its own text. The extra Other
        // choice has a null value, which marks the free-text case.
        var reasons = new System.Collections.Generic.List<ChoiceDialog.Choice>();
        reasons.AddRange(Brimera.Objects.ReceiptDeliverRules.DuplicataReasons
            .Select(reason => new ChoiceDialog.Choice(reason, reason)));
        reasons.Add(new ChoiceDialog.Choice(this.L["OtherReason"], null));

        var picked = await ChoiceDialog.AskAsync(this.DialogService, this.L["ReprintReason"], reasons);
        // A null pick means the menu was cancelled, and DeliverAsync stops on the null reason.
        if (picked is null)
            return null;

        // A documented reason is returned as it is. For the Other choice the cashier types the
        // reason into an empty prompt, whose cancel returns null and stops the reprint as well.
        return picked.Value ?? await TextPromptDialog.AskAsync(this.DialogService,
            this.L["ReprintReason"], this.L["ReprintReason"], "");
    }

    /// <summary>
    /// The caisse's correction menu: the customer, the owner, the payments and the guest count.
    /// </summary>
    private async System.Threading.Tasks.Task CorrectAsync()
    {
        // The menu itself is not wrapped in RunAsync; the chosen correction runs after the menu
        // closes, inside its own RunAsync. A cancelled menu gives null and nothing runs.
        var choices = await ChoiceDialog.AskAsync(this.DialogService, this.L["Correct"],
            new[]
            {
                new ChoiceDialog.Choice(this.L["CorrectCustomer"], "CUSTOMER", Icon: Icons.Material.Filled.Person),
                new ChoiceDialog.Choice(this.L["ChangeOwner"], "OWNER", Icon: Icons.Material.Filled.SupervisorAccount),
                new ChoiceDialog.Choice(this.L["FixPaymentTitle"], "PAYMENT", Icon: Icons.Material.Filled.Payments),
                new ChoiceDialog.Choice(this.L["ChangeGuestCount"], "GUESTS", Icon: Icons.Material.Filled.Group)
            }, 1, this.Current.DisplayNameReceiptNumber);
        switch (choices?.Value)
        {
        case "CUSTOMER":
            await this.ChangeCustomerAsync();
            break;
        case "OWNER":
            await this.ChangeOwnerAsync();
            break;
        case "PAYMENT":
            await this.FixPaymentsAsync();
            break;
        case "GUESTS":
            await this.ChangeGuestCountAsync();
            break;
        }
    }

    /// <summary>The caisse's fixing of the payment lines.</summary>
    private async System.Threading.Tasks.Task FixPaymentsAsync() => await this.RunAsync(async () =>
    {
        var order = this.Current;
        // The correction dialog does the payment work itself and answers whether anything was
        // saved; false ends the gesture silently.
        if (!await ZPaymentCorrectionDialog.ShowAsync(this.DialogService, order))
            return null;

        // The list is asked to reload (zChanged true) before the ticket is read again.
        await this.RefreshAsync(true);
        return this.L["PaymentFixed", order.ReceiptNumber];
    });

    /// <summary>
    /// The guest count of the ticket: an absent count reads as zero.
    /// </summary>
    private async System.Threading.Tasks.Task ChangeGuestCountAsync() => await this.RunAsync(async () =>
    {
        var order = this.Current;
        var title = this.L["ChangeGuestCount"];

        // The dialog starts from the current count, or 0 when the ticket has none. A cancel gives
        // null.
        int? count = await ZGuestCountDialog.AskAsync(this.DialogService, order.DisplayName, order.GuestCount ?? 0);
        if (count is null)
            return null;

        var result = await this.SalesOrderApi.ChangeGuestCountAsync(new Brimera.Objects.ChangeGuestCountRequest
        {
            SalesOrderId = order.SalesOrderId,
            GuestCount = count.Value,
            UserLogin = await this.Role.GetUserLoginAsync(),
            PosMachineName = this.PosContext.ServerMachineName
        });
        // Only IsSuccess is checked here; unlike the other corrections, a returned SalesOrder is
        // not required.
        if (result?.IsSuccess != true)
        {
            await RefusedAsync(title, result?.ErrorMessage);
            return null;
        }

        await this.RefreshAsync(true);
        // The success text carries the receipt number and the new count.
        return this.L["GuestCountSaved", order.ReceiptNumber, count.Value];
    });

    private async System.Threading.Tasks.Task ChangeCustomerAsync() => await this.RunAsync(async () =>
    {
        var order = this.Current;
        var title = this.L["CorrectCustomer"];

        string login;
        // A ticket that has a customer offers a choice first. RESET sets login to the empty
        // string, the value that selects the removal texts and is sent as the new CustomerLogin,
        // while CLIENT opens the search.
        if (!string.IsNullOrWhiteSpace(order.CustomerLogin))
        {
            // Another customer, or the current one removed.
            var modes = await ChoiceDialog.AskAsync(this.DialogService, title,
                new[]
                {
                    new ChoiceDialog.Choice(this.L["OtherCustomer"], "CLIENT"),
                    new ChoiceDialog.Choice(this.L["RemoveCustomer", order.CustomerLogin], "RESET")
                }, 1, order.ReceiptNumber);
            if (modes is null)
                return null;
            // A cancelled search returns null and stops the gesture. The empty string from RESET
            // is not null, so it goes on.
            login = modes.Value == "RESET" ? string.Empty : await PickCustomerAsync(title);
            if (login is null)
                return null;
        }
        else if ((login = await PickCustomerAsync(title)) is null)
            return null;

        // The confirmation text follows the empty-login test: removal names the current customer,
        // and a change names the receipt and the new login.
        if (!await ConfirmAsync(title, login == string.Empty
            ? this.L["ConfirmRemoveCustomer", order.CustomerLogin]
            : this.L["ConfirmCustomer", order.ReceiptNumber, login]))
            return null;

        // The same empty-or-login value is sent as CustomerLogin.
        var result = await this.SalesOrderApi.ChangeSalesOrderCustomerAsync(new Brimera.Objects.ChangeSalesOrderCustomerRequest
        {
            SalesOrderId = order.SalesOrderId, CustomerLogin = login
        });
        // Success needs a returned SalesOrder. The refusal shows the data's message before the
        // call's.
        if (result?.IsSuccess != true || result.Data?.SalesOrder is null)
        {
            await RefusedAsync(title, result?.Data?.ErrorMessage ?? result?.ErrorMessage);
            return null;
        }

        await this.RefreshAsync(true);
        return login == string.Empty
            ? this.L["CustomerRemoved", order.ReceiptNumber]
            : this.L["CustomerChanged", order.ReceiptNumber, login];
    });

    /// <summary>
    /// Asks for keywords, searches the customer accounts and lets the user choose one. It returns
    /// the chosen login, or null for a cancelled prompt, a cancelled choice or an empty result.
    /// </summary>
    private async System.Threading.Tasks.Task<string> PickCustomerAsync(string title)
    {
        // The customer account is searched by keywords.
        string keywords = await TextPromptDialog.AskAsync(this.DialogService, title,
            this.L["CustomerKeywords"], "");
        if (keywords is null)
            return null;

        var result = await this.CustomerApi.GetCustomerLinesApiAsync(
            new Brimera.Objects.CustomerFilters { Keywords = keywords }, null, 20);
        // A missing list counts as empty. An empty result is reported in a message box naming the
        // keywords, and null is returned.
        var accounts = result.Data?.CustomerLines ?? System.Array.Empty<Brimera.Objects.CustomerLine>();
        if (accounts.Length == 0)
        {
            await this.DialogService.ShowMessageBoxAsync(title, this.L["NoCustomerFound", keywords], "OK");
            return null;
        }

        // Each choice's value is the login. Its label is the login alone when there is no last
        // name, otherwise the login, first name and last name, trimmed at the ends; for example,
        // login c42 with first name A and last name B gives "c42 - A B".
        return (await ChoiceDialog.AskAsync(this.DialogService, title, accounts.Select(customer =>
            new ChoiceDialog.Choice(string.IsNullOrWhiteSpace(customer.LastName)
                ? customer.Login : $"{customer.Login} - {customer.FirstName} {customer.LastName}".Trim(), customer.Login)).ToList()))?.Value;
    }

    private async System.Threading.Tasks.Task ChangeOwnerAsync() => await this.RunAsync(async () =>
    {
        var order = this.Current;
        var title = this.L["ChangeOwner"];

        // Only active users, sorted by login, are offered; a missing user list gives an empty
        // menu.
        var users = ((await this.UserApi.GetAllUsersAsync()).Data ?? new())
            .Where(user => user.IsActive).OrderBy(user => user.Login)
            .Select(user => new ChoiceDialog.Choice(user.Login, user.Login)).ToList();
        // CreateUserLogin is passed to the dialog as well. Picking that same login, or cancelling,
        // ends the gesture without a request.
        var choice = await ChoiceDialog.AskAsync(this.DialogService, title, users, 2,
            this.L["ChooseOwner", order.ReceiptNumber], order.CreateUserLogin);
        if (choice is not { Value: { } login } || login == order.CreateUserLogin)
            return null;

        // Owner = true is sent along with the new login, the acting user's login and the machine
        // name.
        var result = await this.SalesOrderApi.ChangeSalesOrderUserAsync(new Brimera.Objects.ChangeSalesOrderUserRequest
        {
            SalesOrderId = order.SalesOrderId, Owner = true, NewUserLogin = login,
            UserLogin = await this.Role.GetUserLoginAsync() ?? string.Empty, PosMachineName = this.PosContext.ServerMachineName
        });
        // Success needs a returned SalesOrder. The refusal shows only the call's message.
        if (result?.IsSuccess != true || result.Data?.SalesOrder is null)
        {
            await RefusedAsync(title, result?.ErrorMessage);
            return null;
        }

        await this.RefreshAsync(true);
        return this.L["OwnerChanged", order.ReceiptNumber, login];
    });

    /// <summary>
    /// The history dialog opens outside RunAsync, so Busy is not raised. Its button is enabled only
    /// when CanAct and CanTrace both hold.
    /// </summary>
    private System.Threading.Tasks.Task ShowHistoryAsync() => TicketTimelineDialog.ShowAsync(DialogService, this.Current);

    // ----- Layout -----

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position, as Blazor's diff expects. Each
        // conditional block keeps the same numbers whether it renders or not, and loop bodies
        // reuse theirs for every item.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tp");

        // The ticket
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "tp-ticket");
        // The bar sits over the top of the ticket, since tp-progress is absolutely positioned,
        // while the previously shown ticket stays visible beneath it.
        if (this.loading)
        {
            builder.OpenComponent<MudProgressLinear>(4);
            builder.AddComponentParameter(5, nameof(MudProgressLinear.Color), Color.Primary);
            builder.AddComponentParameter(6, nameof(MudProgressLinear.Indeterminate), true);
            builder.AddComponentParameter(7, nameof(MudProgressLinear.Class), "tp-progress");
            builder.CloseComponent();
        }
        // The read-only note follows IsMonthArchived, the same test that removes the information
        // and correction buttons.
        if (this.IsMonthArchived)
        {
            builder.OpenComponent<MudText>(8);
            builder.AddComponentParameter(9, nameof(MudText.Typo), Typo.caption);
            builder.AddComponentParameter(10, nameof(MudText.Class), "px-2 py-1");
            builder.AddComponentParameter(11, nameof(MudText.ChildContent), (RenderFragment)(content =>
                content.AddContent(12, this.L["ArchivedMonthNote"].Value)));
            builder.CloseComponent();
        }

        // The head needs only Shown, so after a failed read it still shows the list's ticket above
        // the error alert. Before the first read ends there is no head at all.
        var shown = this.Shown;
        if (shown is not null)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "tp-head");
            // HeadColor picks by precedence: cancelled first, then lost, then a status of at least
            // ServedOrderStatus (7) for served, and the last colour otherwise. Example: a
            // cancelled ticket with status 9 takes the cancelled colour.
            builder.AddAttribute(15, "style", "background: " + HeadColor(shown) + ";");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "tp-head-main");
            builder.OpenElement(18, "b");
            builder.AddContent(19, shown.DisplayNameReceiptNumber);
            builder.CloseElement();
            builder.OpenElement(20, "div");
            builder.AddContent(21, this.L["TicketClient", shown.CustomerLogin ?? string.Empty].Value);
            builder.AddContent(22, string.IsNullOrEmpty(shown.DisplaySourceOrigin)
                ? string.Empty : this.L["TicketOrigin", shown.DisplaySourceOrigin].Value);
            builder.CloseElement();
            builder.OpenElement(23, "div");
            // The closing user and date fall back to empty strings inside the localized text.
            // ClosedDate is formatted with a fixed day/month/year pattern.
            builder.AddContent(24, this.L["TicketClosedBy", shown.CreateCloseUserLogin ?? string.Empty,
                shown.ClosedDate?.ToString("dd/MM/yyyy HH:mm") ?? string.Empty].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "tp-head-flags");
            // The flags come from the shown ticket's own booleans (proof created, bill printed,
            // cancellation ticket created, negative ticket), and any combination of them may show.
            if (shown.IsProofCreated)
            {
                builder.OpenElement(27, "div");
                builder.AddContent(28, this.L["FlagProof"].Value);
                builder.CloseElement();
            }
            if (shown.IsBillPrinted)
            {
                builder.OpenElement(29, "div");
                builder.AddContent(30, this.L["FlagBill"].Value);
                builder.CloseElement();
            }
            if (shown.IsNegativeSalesOrderCreated)
            {
                builder.OpenElement(31, "div");
                builder.AddContent(32, this.L["FlagCancelled"].Value);
                builder.CloseElement();
            }
            if (shown.IsNegativeSalesOrder)
            {
                builder.OpenElement(33, "div");
                builder.AddContent(34, this.L["FlagNegative"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        // An error replaces the whole body: the lines, foot and payments render only from a
        // successful reading.
        string error = this.ShownReading?.Error;
        if (error is not null)
        {
            builder.OpenComponent<MudAlert>(35);
            builder.AddComponentParameter(36, nameof(MudAlert.Severity), Severity.Warning);
            builder.AddComponentParameter(37, nameof(MudAlert.Dense), true);
            builder.AddComponentParameter(38, nameof(MudAlert.Class), "ma-2");
            builder.AddComponentParameter(39, nameof(MudAlert.ChildContent), (RenderFragment)(content =>
                content.AddContent(40, this.L["Error", error].Value)));
            builder.CloseComponent();
        }
        else if (this.ShownReading?.Data is { SalesOrder: { } order } data)
        {
            // The lines
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "tp-lines");
            // Lines are ordered by Position. A line with a ParentSalesOrderDetailId is a child: it
            // shows no user, time or quantity, and tp-child indents its name. Cancelled lines get
            // the line-through class.
            foreach (var detail in data.Details.OrderBy(detail => detail.Position))
            {
                bool child = detail.ParentSalesOrderDetailId.HasValue;
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", detail.IsCancelled ? "tp-line tp-cancelled" : "tp-line");
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "tp-who");
                if (!child)
                {
                    builder.OpenElement(47, "div");
                    builder.AddContent(48, detail.OrderUserLogin);
                    builder.CloseElement();
                    builder.OpenElement(49, "div");
                    builder.AddContent(50, detail.CreateDate.ToString("HH:mm"));
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.OpenElement(51, "div");
                builder.AddAttribute(52, "class", "tp-qty");
                builder.AddContent(53, child ? null : detail.DisplayQty);
                builder.CloseElement();
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", child ? "tp-name tp-child" : "tp-name");
                builder.AddContent(56, detail.Name);
                builder.CloseElement();
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "tp-num");
                builder.AddContent(59, detail.SubTotalString);
                builder.CloseElement();
                builder.OpenElement(60, "div");
                builder.AddAttribute(61, "class", "tp-level");
                // LevelColor maps the send status to the pill colour, and an unlisted status gives
                // transparent. With a transparent pill, the text takes the palette's primary text
                // colour instead of white.
                builder.AddAttribute(62, "style", "background: " + LevelColor(detail.SendStatus) + "; color: "
                    + (LevelColor(detail.SendStatus) == "transparent" ? "var(--mud-palette-text-primary)" : "#FFFFFF") + ";");
                builder.AddContent(63, detail.ToLevelCellDisplayName);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // The foot: the ticket's information and its totals
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "tp-foot");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "tp-foot-info");
            builder.OpenElement(68, "div");
            builder.AddContent(69, order.ActualPosMachineName);
            builder.AddContent(70, " / ");
            builder.AddContent(71, order.ActualUserLogin);
            builder.CloseElement();
            builder.OpenElement(72, "div");
            // A missing OrderDate leaves the cell empty.
            builder.AddContent(73, order.OrderDate?.ToString("dd/MM/yyyy HH:mm"));
            builder.CloseElement();
            builder.OpenElement(74, "div");
            builder.AddContent(75, this.L["TicketCustomer", order.CustomerLogin ?? string.Empty].Value);
            builder.CloseElement();
            builder.OpenElement(76, "div");
            builder.AddContent(77, order.Information);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "tp-foot-totals");
            builder.OpenElement(80, "div");
            builder.OpenElement(81, "span");
            builder.AddContent(82, this.L["SubTotal"].Value);
            builder.CloseElement();
            builder.OpenElement(83, "span");
            builder.AddContent(84, this.Currency.Format(order.SubTotal));
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(85, "div");
            builder.OpenElement(86, "span");
            builder.AddContent(87, this.L["DiscountOf", order.DiscountNameInfo ?? string.Empty].Value);
            builder.CloseElement();
            builder.OpenElement(88, "span");
            builder.AddContent(89, this.Currency.Format(order.TotalDiscount));
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "tp-ttc");
            builder.OpenElement(92, "span");
            builder.AddContent(93, this.L["TotalTtc"].Value);
            builder.CloseElement();
            builder.OpenElement(94, "span");
            // The accent colour on the total due is dropped when the Archived parameter is set.
            builder.AddAttribute(95, "class", this.Archived ? null : "tp-accent");
            builder.AddContent(96, this.Currency.Format(order.TotalDueWithTax));
            builder.CloseElement();
            builder.CloseElement();
            // One row is drawn per tax rate of the breakdown. The rate is multiplied by 100 and
            // shown with two decimals in the current culture, e.g. 0.2 gives 20.00, or 20,00 under
            // a French culture.
            foreach (var tax in data.TaxBreakdown)
            {
                builder.OpenElement(97, "div");
                builder.AddAttribute(98, "class", "tp-tax");
                builder.OpenElement(99, "span");
                builder.AddContent(100, this.L["TicketVat",
                    (tax.TaxRate * 100d).ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)].Value);
                builder.CloseElement();
                builder.OpenElement(101, "span");
                builder.AddContent(102, this.Currency.Format(tax.TaxAmount));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // The payments
            builder.OpenElement(103, "table");
            // The whole payment table is struck through when the read ticket is cancelled.
            builder.AddAttribute(104, "class", order.IsCancelled ? "tp-pay tp-cancelled" : "tp-pay");
            builder.OpenElement(105, "thead");
            builder.OpenElement(106, "tr");
            builder.OpenElement(107, "th");
            builder.AddContent(108, this.L["PayUser"].Value);
            builder.CloseElement();
            builder.OpenElement(109, "th");
            builder.AddContent(110, this.L["PayType"].Value);
            builder.CloseElement();
            builder.OpenElement(111, "th");
            builder.AddAttribute(112, "class", "tp-num");
            builder.AddContent(113, this.L["PayTotal"].Value);
            builder.CloseElement();
            builder.OpenElement(114, "th");
            builder.AddAttribute(115, "class", "tp-num");
            builder.AddContent(116, this.L["PayTip"].Value);
            builder.CloseElement();
            builder.OpenElement(117, "th");
            builder.AddAttribute(118, "class", "tp-num");
            builder.AddContent(119, this.L["PayExcess"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(120, "tbody");
            foreach (var payment in data.Payments)
            {
                builder.OpenElement(121, "tr");
                builder.OpenElement(122, "td");
                builder.OpenElement(123, "div");
                builder.AddContent(124, payment.CreateUserLogin);
                builder.CloseElement();
                builder.OpenElement(125, "div");
                builder.AddAttribute(126, "class", "tp-small");
                builder.AddContent(127, payment.CreateDate.ToString("dd/MM/yyyy HH:mm"));
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(128, "td");
                // The label comes from the payment type and the operation type. (F) follows it for
                // a hand-validated credit card payment and (AT) for a cash automaton transaction,
                // both as fixed markup.
                builder.AddContent(129, Brimera.Objects.SalesOrderPayment.GetPaymentLabel(payment.Type, payment.OperationType));
                if (payment.IsManualValidationForCreditCard)
                    builder.AddMarkupContent(130, "<span> (F)</span>");
                if (payment.IsCashAutomateTransaction)
                    builder.AddMarkupContent(131, "<span> (AT)</span>");
                builder.CloseElement();
                builder.OpenElement(132, "td");
                builder.AddAttribute(133, "class", "tp-num");
                builder.AddContent(134, this.Currency.Format(payment.TotalValue));
                builder.CloseElement();
                builder.OpenElement(135, "td");
                builder.AddAttribute(136, "class", "tp-num");
                // The tip and excess cells stay empty when the value is null or zero. A tip is
                // shown negated: a tip of 2.50 shows as the formatted -2.50.
                builder.AddContent(137, payment.TipValue is { } tip && tip != 0m ? this.Currency.Format(-tip) : null);
                builder.CloseElement();
                builder.OpenElement(138, "td");
                builder.AddAttribute(139, "class", "tp-num");
                builder.AddContent(140, payment.FinalExcessValue is { } excess && excess != 0m ? this.Currency.Format(excess) : null);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        // The gestures
        builder.OpenElement(141, "div");
        builder.AddAttribute(142, "class", "tp-acts");
        // The column count reaches CSS as --tp-cols, which only the phone layout uses, to put
        // every button on one row.
        builder.AddAttribute(143, "style", "--tp-cols: " + this.ActionColumns.ToString());
        if (!this.IsMonthArchived)
        {
            builder.OpenElement(144, "button");
            builder.AddAttribute(145, "type", "button");
            builder.AddAttribute(146, "class", "tp-act");
            // Every button is disabled through the same CanAct test. The handlers are wrapped with
            // EventCallback.Factory.Create on this component, so the panel re-renders around the
            // awaited gesture.
            builder.AddAttribute(147, "disabled", !this.CanAct);
            builder.AddAttribute(148, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(this.EditInformationAsync)));
            builder.OpenComponent<MudIcon>(149);
            builder.AddComponentParameter(150, nameof(MudIcon.Icon), Icons.Material.Filled.Description);
            builder.CloseComponent();
            builder.OpenElement(151, "span");
            builder.AddContent(152, this.EditInfoLabel);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(153, "button");
        builder.AddAttribute(154, "type", "button");
        builder.AddAttribute(155, "class", "tp-act");
        builder.AddAttribute(156, "disabled", !this.CanAct);
        builder.AddAttribute(157, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(this.PrintAsync)));
        builder.OpenComponent<MudIcon>(158);
        builder.AddComponentParameter(159, nameof(MudIcon.Icon), Icons.Material.Filled.Print);
        builder.CloseComponent();
        builder.OpenElement(160, "span");
        builder.AddContent(161, this.L["PrintTicket"].Value);
        builder.CloseElement();
        builder.CloseElement();
        if (!this.IsMonthArchived)
        {
            builder.OpenElement(162, "button");
            builder.AddAttribute(163, "type", "button");
            builder.AddAttribute(164, "class", "tp-act");
            builder.AddAttribute(165, "disabled", !this.CanAct);
            builder.AddAttribute(166, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(this.CorrectAsync)));
            builder.OpenComponent<MudIcon>(167);
            builder.AddComponentParameter(168, nameof(MudIcon.Icon), Icons.Material.Filled.Edit);
            builder.CloseComponent();
            builder.OpenElement(169, "span");
            builder.AddContent(170, this.L["Correct"].Value);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(171, "button");
        builder.AddAttribute(172, "type", "button");
        builder.AddAttribute(173, "class", "tp-act");
        // The history button also needs CanTrace.
        builder.AddAttribute(174, "disabled", !this.CanAct || !this.CanTrace);
        builder.AddAttribute(175, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(this.ShowHistoryAsync)));
        builder.OpenComponent<MudIcon>(176);
        builder.AddComponentParameter(177, nameof(MudIcon.Icon), Icons.Material.Filled.History);
        builder.CloseComponent();
        builder.OpenElement(178, "span");
        builder.AddContent(179, this.L["HistoryButton"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // The styles are emitted inline with the markup. Below 600 pixels wide the grid becomes a
        // single column, and the actions move above the ticket (order -1) in --tp-cols equal
        // columns.
        builder.AddMarkupContent(180, @"<style>
    .tp { display: grid; grid-template-columns: minmax(0, 1fr) 96px; flex: 1 1 0; min-height: 0; }
    .tp-ticket { position: relative; display: flex; flex-direction: column; min-height: 0; overflow-y: auto; font-size: 13px; }
    .tp-progress { position: absolute; top: 0; left: 0; right: 0; }
    /* L'en-tête à la couleur de l'état du ticket, texte noir, comme la caisse (SalesOrderToStatusColorConverter) */
    .tp-head { display: flex; justify-content: space-between; flex: none; padding: 4px 8px; border-radius: 4px; color: #000000; }
    .tp-head-main b { font-size: 16px; }
    .tp-head-flags { flex: none; margin-left: 8px; font-weight: 700; text-align: right; }
    .tp-lines { flex: none; }
    .tp-line { display: grid; grid-template-columns: 52px 32px minmax(0, 1fr) auto 24px; align-items: center; padding: 2px 4px; border-bottom: 1px solid var(--mud-palette-lines-default); }
    .tp-who { font-size: 10px; line-height: 1.1; }
    .tp-qty { text-align: right; padding-right: 8px; }
    .tp-name { overflow-wrap: anywhere; }
    .tp-child { padding-left: 16px; }
    .tp-num { text-align: right; white-space: nowrap; font-variant-numeric: tabular-nums; }
    .tp-line .tp-num { padding: 0 6px; }
    /* La pastille de suite (D, N1…) à la couleur de son envoi, comme la caisse (SendStatusToColorConverter) */
    .tp-level { width: 20px; height: 20px; border-radius: 50%; font-size: 11px; font-weight: 700; line-height: 20px; text-align: center; }
    .tp-cancelled { text-decoration: line-through; }
    .tp-foot { display: flex; justify-content: space-between; flex: none; margin-top: 8px; padding: 6px 8px; border-radius: 4px; background: var(--mud-palette-action-default-hover); font-size: 11px; }
    .tp-foot-totals { flex: none; min-width: 180px; margin-left: 8px; }
    .tp-foot-totals > div { display: flex; justify-content: space-between; }
    .tp-foot-totals > div > span + span { margin-left: 16px; }
    .tp-ttc { font-size: 15px; font-weight: 700; }
    .tp-accent { color: #0078D4; }
    .tp-pay { flex: none; width: 100%; margin-top: 8px; border-collapse: collapse; }
    .tp-pay th { padding: 4px; border-bottom: 1px solid var(--mud-palette-lines-default); font-weight: 700; text-align: left; }
    .tp-pay th.tp-num { text-align: right; }
    .tp-pay td { padding: 2px 4px; border-bottom: 1px solid var(--mud-palette-lines-default); vertical-align: middle; }
    .tp-small { font-size: 10px; }
    .tp-acts { display: flex; flex-direction: column; padding: 4px 0; overflow-y: auto; }
    .tp-act { display: flex; flex-direction: column; align-items: center; justify-content: center; min-height: 72px; margin: 2px; padding: 2px; border: 0; border-radius: 6px;
              background: transparent; color: var(--mud-palette-text-primary); font: inherit; font-size: 12px; font-weight: 700; line-height: 1.15; text-align: center; text-transform: uppercase; cursor: pointer; }
    .tp-act .mud-icon-root { font-size: 32px; }
    .tp-act:disabled { opacity: .4; cursor: default; }
    /* Sur téléphone, les actions en rangée au-dessus du ticket, toujours à portée ; le ticket défile dessous */
    @media (max-width: 599px) {
        .tp { grid-template-columns: minmax(0, 1fr); grid-template-rows: auto minmax(0, 1fr); }
        /* Au-dessus du ticket, sur une seule ligne (quatre ou cinq actions) */
        .tp-acts { order: -1; display: grid; grid-template-columns: repeat(var(--tp-cols), minmax(0, 1fr)); }
        .tp-act { min-width: 0; min-height: 60px; font-size: 11px; }
    }
</style>");
    }

}
