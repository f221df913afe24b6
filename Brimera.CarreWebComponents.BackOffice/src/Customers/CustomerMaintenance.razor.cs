/*
 * Blazor component at /customers that searches customers and either opens a customer's detail
 * dialog (back-office) or hands the chosen login back to a parent through OnPick (picker mode,
 * optionally in the register layout). Typed text is debounced in OnTyped. ReloadAsync then clears
 * the list, and LoadPageAsync appends pages of PageSize lines sorted by login, rebuilding Filters
 * from the current text and toggles on each request. The flags _Searching and _ReloadPending and
 * the _Generation counter stop overlapping reloads and page loads from mixing their results.
 * Licence, role and server-feature checks read during initialisation decide which columns, totals
 * and menu actions render. The render tree is built by hand with fixed sequence numbers, and a JS
 * module imported after the first render handles blurring and scrolling.
 */
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.TechnicalServices;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Only authenticated users reach the /customers route. The class also implements IAsyncDisposable
/// so that DisposeAsync can stop the typing debounce and release the imported JS module when the
/// component leaves the page.
/// </summary>
[Authorize]
[Route("/customers")]
public class CustomerSearch : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Number of lines requested per page by LoadPageAsync. _Lines.Count is passed as the offset,
    /// so the second page starts at 50, the third at 100, and so on.
    /// </summary>
    private const int PageSize = 50;
    /// <summary>
    /// Quiet time after the last keystroke before OnTyped searches. Each keystroke restarts this
    /// delay, so typing three letters quickly produces a single search.
    /// </summary>
    private static readonly TimeSpan S_TypingPause = TimeSpan.FromMilliseconds(350);

    /// <summary>
    /// Shared ascending-by-login sort. It is sent with every page request and with the bulk request
    /// in ApplyLimitAsync, so offsets line up between successive pages.
    /// </summary>
    private static readonly CustomerOrderby S_ByLogin = new() { Login = "ASC" };

    /// <summary>
    /// JS module imported in OnAfterRenderAsync on the first render. It stays null until then, so
    /// every JS call checks it first and is simply skipped before the import completes.
    /// </summary>
    private IJSObjectReference? _Module;
    /// <summary>
    /// Lines loaded so far for the current search, in server order. A row's position here is the
    /// index used by _Selected and _RowRefs. ReloadAsync empties it and LoadPageAsync appends to
    /// it.
    /// </summary>
    private readonly List<CustomerLine> _Lines = new();
    /// <summary>
    /// Rendered row elements keyed by row index, captured during rendering and used by MoveAsync to
    /// scroll the selected row into view. It is cleared with _Lines so that stale indexes never
    /// point at old rows.
    /// </summary>
    private readonly Dictionary<int, ElementReference> _RowRefs = new();
    /// <summary>
    /// Debounce token for the current keystroke. OnTyped replaces it on every change, and several
    /// actions cancel it so that a pending delayed search does not fire after them.
    /// </summary>
    private CancellationTokenSource? _Typing;
    /// <summary>
    /// Live text of the search field, untrimmed. Most comparisons trim it first.
    /// </summary>
    private string _Keywords = string.Empty;
    /// <summary>
    /// Trimmed text that the current list was loaded for. It is null until the first reload.
    /// OnTyped and OnKeyUp compare the live text with it to avoid reloading an unchanged search.
    /// </summary>
    private string? _Searched;
    /// <summary>
    /// Index of the highlighted row in _Lines, or -1 when none is highlighted. The footer displays
    /// it plus one, so -1 shows as 0.
    /// </summary>
    private int _Selected = -1;
    /// <summary>
    /// Total matching count reported by the server for the current filter. While _Lines.Count is
    /// below it, the "load more" button is shown and MoveAsync may fetch the next page.
    /// </summary>
    private int _Total;
    private bool _ShowInactive;
    private bool _OnlyDebit;
    /// <summary>
    /// Server totals for the whole filter, not only the loaded lines. They are refreshed from each
    /// successful page and shown in the footer when the licence allows it.
    /// </summary>
    private decimal _TotalBalance;
    private decimal _TotalToInvoice;
    /// <summary>
    /// Admin flag read once in OnInitializedAsync. It gates the export, company completion and
    /// inactive/debit toggles in the options menu. It stays false in picker mode.
    /// </summary>
    private bool _IsAdmin;
    /// <summary>
    /// True when the role service reports the "Manager" level. Together with the licence and the
    /// server feature, it gates the set and remove limit menu items.
    /// </summary>
    private bool _CanSetLimit;
    // Nets & soldes : le bouton de facturation groupée ne sert qu'à ceux qu'on facture au mois.
    private bool _CustomerAccountLicence;
    /// <summary>
    /// Default authorized outstanding, applied to lines that have no limit of their own. It can
    /// remain null if the configuration does not provide it.
    /// </summary>
    private decimal? _DefaultLimit;
    /// <summary>
    /// Marks that _DefaultLimit has been read. It is set only when the configuration state was
    /// returned, so a failed read is retried on the next page.
    /// </summary>
    private bool _DefaultLimitRead;
    private bool _Loading;   // chargement d'une page, affiché sous la liste ou dans la boîte de sélection
    /// <summary>
    /// True while ReloadAsync is running its loop. Any further reload requests made during that
    /// time only set _ReloadPending, and LoadMoreAsync and MoveAsync refuse to fetch pages
    /// meanwhile.
    /// </summary>
    private bool _Searching;
    /// <summary>
    /// Set when a reload is requested during another one. ReloadAsync loops again with the
    /// then-current text instead of starting a second concurrent search.
    /// </summary>
    private bool _ReloadPending;
    // Incremented on each reload pass, so a page requested for an older list is not appended.
    private int _Generation;
    /// <summary>
    /// Message shown above the list. A successful page clears it. A failed page or a failed exact
    /// pick sets it.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Visibility of the login entry dialog used for creation. It is also a precondition of
    /// CreateAsync, so a submit arriving after the dialog closed is ignored.
    /// </summary>
    private bool _CreateVisible;
    private bool _CompanyVisible;
    /// <summary>
    /// True between the two SetCreatingAsync calls around a save. It disables buttons and blocks
    /// opening, picking and another create.
    /// </summary>
    private bool _Creating;
    /// <summary>
    /// Set first thing in DisposeAsync. Awaited calls check it after they resume, so results that
    /// arrive late are not applied to a component that has gone.
    /// </summary>
    private bool _Disposed;
    private string? _CreateError;
    /// <summary>
    /// Line whose summary card is displayed. It is set by OpenCardAsync and cleared by the card's
    /// close callback.
    /// </summary>
    private CustomerLine? _CardLine;
    /// <summary>
    /// Text for which Enter requested an exact pick in picker mode. ReloadAsync consumes it once
    /// the list loaded for that same text.
    /// </summary>
    private string? _ExactQuery;
    /// <summary>
    /// Row that was highlighted when Enter was pressed, provided the list already matched the typed
    /// text. PickExactAsync opens it when the exact lookup finds nobody.
    /// </summary>
    private CustomerLine? _ExactFallback;

    /// <summary>Réglages du lecteur de codes-barres, pour reconnaître un numéro de compte dans la saisie.</summary>
    [Parameter] public BarCodeReaderOptions BarcodeOptions { get; set; } = new();

    /// <summary>Mode sélection : la ligne choisie rend son login au lieu d'ouvrir la fiche. Sans rappel, la fiche s'ouvre.</summary>
    [Parameter] public EventCallback<string> OnPick { get; set; }

    /// <summary>Retour : ferme le panneau.</summary>
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>Client créé ici, signalé après son enregistrement.</summary>
    [Parameter] public EventCallback<Customer> OnCreated { get; set; }

    /// <summary>Signale le début et la fin d'un enregistrement de client.</summary>
    [Parameter] public EventCallback<bool> SavingChanged { get; set; }

    /// <summary>Disposition de la caisse : en-tête avec retour, titre et boutons, lignes à trois colonnes avec un bouton de choix.</summary>
    [Parameter] public bool Register { get; set; }

    /// <summary>La commande visée, affichée sous le titre.</summary>
    [Parameter] public string? ForLabel { get; set; }

    /// <summary>Bouton « Gestion » de l'en-tête de caisse.</summary>
    [Parameter] public EventCallback OnManage { get; set; }

    /// <summary>Retire le focus du champ de saisie avant qu'une fenêtre ne s'ouvre par-dessus.</summary>
    private async Task HideKeyboardAsync()
    {
        // Before the first render has imported the module there is nothing to call, so the blur is
        // skipped.
        if (_Module != null)
        {
            await _Module.InvokeVoidAsync("blurActive");
        }
    }

    /// <summary>Ouvre la saisie du login d'un nouveau client (<see cref="CreateAsync"/>).</summary>
    private async Task StartCreateAsync()
    {
        // A save is in progress, so the create dialog is not reopened and its state is left
        // untouched.
        if (_Creating)
        {
            return;
        }

        // Cancels a pending debounced search so it does not reload the list underneath the dialog
        // being opened.
        _Typing?.Cancel();
        await HideKeyboardAsync();
        _CreateError = null;
        _CreateVisible = true;
    }

    /// <summary>Facturation groupée ; la liste est relue si elle a eu lieu.</summary>
    private async Task BillMonthAsync()
    {
        // The dialog result tells whether billing took place. The list is reloaded only then,
        // because balances and amounts due may have changed.
        if (await BulkBillDialog.ShowAsync(DialogService, L["BulkBill"]))
        {
            await ReloadAsync();
        }
    }

    /// <summary>« Compte pro » : la fiche d'une société (<see cref="CompanyCustomerDialog"/>).</summary>
    private async Task OpenCompanyAsync()
    {
        await HideKeyboardAsync();
        _CompanyVisible = true;
    }

    /// <summary>Fiche résumée d'un client, ouverte par le bouton de sa ligne en mode sélection.</summary>
    private async Task OpenCardAsync(CustomerLine line)
    {
        // Setting _CardLine makes BuildRenderTree render a CustomerCard for this line on the next
        // render.
        await HideKeyboardAsync();
        _CardLine = line;
    }

    /// <summary>Crée le client au login saisi dans la fenêtre de création.</summary>
    private async Task CreateAsync(string login)
    {
        // Ignores repeated submits while a save is running, and submits from a dialog that has
        // already been closed.
        if (_Creating || !_CreateVisible)
        {
            return;
        }

        // The login is trimmed before use, so a value made only of spaces counts as empty and
        // shows the required-login message without calling the server.
        login = login.Trim();
        if (login.Length == 0)
        {
            _CreateError = L["LoginRequired"];
            return;
        }

        // Marks the save as started and notifies the parent. The finally block below guarantees
        // the matching false call, even if creation throws.
        await SetCreatingAsync(true);
        try
        {
            ApiResult<Customer> result = await Creation.CreateAsync(login, BarcodeOptions);
            // The component was disposed while the request was running. Updating fields or
            // invoking callbacks would act on a component that is no longer displayed.
            if (_Disposed)
            {
                // Le composant est fermé : le résultat n'est que journalisé.
                Logger.LogWarning("Résultat de création du client {CustomerId} reçu après fermeture : succès {IsSuccess}, erreur {Error}", result.Data?.CustomerId, result.IsSuccess, result.ErrorMessage);
                return;
            }

            // Success needs three things: a successful result, returned data, and a non-blank
            // login, because the login is what gets placed in the search or passed to OnPick.
            // Anything else keeps the dialog open with an error message.
            if (result?.IsSuccess == true && result.Data is { } customer && !string.IsNullOrWhiteSpace(customer.Login))
            {
                await CustomerCreatedAsync(customer);
            }
            else
            {
                // ForDisplay may give null for the server message, in which case the generic
                // localized failure text is shown instead.
                _CreateError = ApiMessages.ForDisplay(result.ErrorMessage) ?? L["CreateFailed"];
            }
        }
        finally
        {
            // Always runs, so the buttons are unlocked and SavingChanged(false) is sent even after
            // a failure or an exception.
            await SetCreatingAsync(false);
        }
    }

    /// <summary>Verrouille les boutons pendant un enregistrement et le signale à l'appelant.</summary>
    private async Task SetCreatingAsync(bool creating)
    {
        // The local flag is changed before the parent is notified, so a render triggered by the
        // callback already sees the new state.
        _Creating = creating;
        await SavingChanged.InvokeAsync(creating);
    }

    /// <summary>Le client créé remplit la recherche, puis est rendu à l'appelant ; à défaut, la liste est relue.</summary>
    private async Task CustomerCreatedAsync(Customer customer)
    {
        // Closes both the login dialog and the company dialog, because this method is the success
        // callback for both of them.
        _CreateVisible = _CompanyVisible = false;
        // Puts the new login in the search field. This is what the reload in the last branch
        // searches for.
        _Keywords = customer.Login;
        // Cancels any pending debounced search so it cannot replace the search for the new login.
        _Typing?.Cancel();

        // The callbacks are tried in priority order: OnCreated first, then OnPick with the login,
        // and only when neither is bound is the list reloaded to show the new customer.
        if (OnCreated.HasDelegate)
        {
            await OnCreated.InvokeAsync(customer);
        }
        else if (OnPick.HasDelegate)
        {
            await OnPick.InvokeAsync(customer.Login);
        }
        else
        {
            await ReloadAsync();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // The access permission is registered before any data is read.
        Services.ObservePermission(UserPermission.OpenCustomerMaintenance, true, "CustomerSearch.Access");

        // Picker mode takes a short path. Roles are not read, so _IsAdmin and _CanSetLimit stay
        // false. The licence is read only for the register layout, which shows balances and
        // options.
        if (OnPick.HasDelegate)
        {
            if (Register)
            {
                await ReadLicenceAsync();
            }

            await ReloadAsync();
            return;
        }

        // IBackOfficeRole is fetched as an optional service. When it is not registered, the
        // pattern match fails and the flag stays false without calling it.
        _IsAdmin = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role && await role.IsAdminAsync();
        // A second lookup of the same optional service checks the "Manager" level used by the
        // limit menu items.
        _CanSetLimit = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole holder && await holder.ReachesAsync("Manager");

        // The licence must be read before the first reload, because FillLimitsAsync and the
        // rendering depend on _CustomerAccountLicence.
        await ReadLicenceAsync();

        await ReloadAsync();
    }

    /// <summary>Licence du poste serveur : le compte client (soldes, options, facturation groupée) n'est affiché que si elle le débloque.</summary>
    private async Task ReadLicenceAsync()
    {
        // Fetches all POS machines and looks for the server machine among them.
        ApiResult<PosMachine[]?> machines = await PosMachineApi.GetPosMachinesApiAsync();
        // Names are compared without regard to case. If the list is missing or has no match,
        // machine is null.
        PosMachine? machine = machines.Data?.FirstOrDefault(m => string.Equals(m.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase));

        // No matching machine means no customer-account features. A null licence key is passed to
        // LicenceReader as an empty string.
        _CustomerAccountLicence = machine != null && new LicenceReader(machine.LicenceKey ?? string.Empty).IsCustomerAccountSystemDeblocked;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
        {
            return;
        }

        // Imported once on the first render, because JS interop is not available before a render
        // has happened. Later renders keep the same module.
        _Module = await JS.InvokeAsync<IJSObjectReference>("import", "./_content/Brimera.CarreWebComponents.BackOffice/listNav.js");
    }

    /// <summary>Ligne grisée pour un client inactif, surlignée si elle est sélectionnée.</summary>
    private string RowClass(int index, CustomerLine line)
    {
        // Example: index 3 is selected and the status is 6, giving "cm-inactive cm-selected". A
        // status of 2 on an unselected row gives a single space. Status values above 4 are greyed.
        return ((int)line.Status > 4 ? "cm-inactive" : "") + " " + (index == _Selected ? "cm-selected" : "");
    }

    private static string CustomerIdentity(CustomerLine line)
    {
        // Gender, last name and first name are joined with spaces. When all three are empty, the
        // trimmed result is empty and the login is shown instead.
        string identity = $"{line.Gender} {line.LastName} {line.FirstName}".Trim();
        return identity.Length > 0 ? identity : line.Login;
    }

    private string OptionText(CustomerLine line)
    {
        // Options are shown only with the licence, rewards always. Example: without the licence
        // and with rewards "5", ("" + "  " + "5").Trim() gives "5".
        return ((_CustomerAccountLicence ? line.DisplayedOptions : string.Empty) + "  " + line.Rewards).Trim();
    }

    /// <summary>Filtres envoyés à <c>GetCustomerLines</c> ; le numéro de compte lu en entier, le reste par mots-clés multi-champs.</summary>
    private CustomerFilters Filters
    {
        get
        {
            // Recomputed on every access from the live text and toggles, so each page request and
            // the bulk limit request use the state at the time of the call.
            string text = _Keywords.Trim();
            // When the text reads as an account number under BarcodeOptions, only that number is
            // sent. The inactive and debit toggles are then not applied.
            bool isBarcode = IsBarcode(text, out string accountNumber);

            // For keywords, blank text is sent as null. MaxStatus 4 hides statuses above 4 unless
            // inactive customers are shown. The debit filter is sent as true or null, never false.
            return isBarcode
                ? new CustomerFilters { AccountNumber = accountNumber }
                : new CustomerFilters { Keywords = string.IsNullOrWhiteSpace(_Keywords) ? null : _Keywords.Trim(), KeywordsContains = true, MaxStatus = _ShowInactive ? null : 4, IsOnlyDebit = _OnlyDebit ? true : null };
        }
    }

    private bool IsBarcode(string text, out string accountNumber)
    {
        // Recognition of an account number is delegated to CustomerCreation with the reader
        // settings given as a parameter.
        return CustomerCreation.TryGetAccountNumber(text, BarcodeOptions, out accountNumber);
    }

    private async Task SearchAsync()
    {
        // ReloadAsync sets _Searched, so the check below tests the text that was actually loaded.
        await ReloadAsync();
        // A recognised account number with exactly one matching line opens that customer directly.
        // In picker mode this means picking it.
        if (IsBarcode(_Searched ?? string.Empty, out _) && _Lines.Count == 1)
        {
            // Numéro de compte unique : le client s'ouvre d'emblée.
            await OpenAsync(_Lines[0]);
        }
    }

    /// <summary>Nouvelle recherche : on revient à la 1ʳᵉ page.</summary>
    private async Task ReloadAsync()
    {
        // Only one reload runs at a time. A request made during it is folded into the loop below
        // rather than run concurrently.
        if (_Searching)
        {
            // Une recherche est en cours : elle sera rejouée dès sa fin.
            _ReloadPending = true;
            return;
        }

        // Each pass resets the list and selection and bumps _Generation, so any page still in
        // flight for the previous text is discarded on arrival. Example: typing "d" starts a pass,
        // and typing "du" during it sets _ReloadPending. When the first pass ends, the loop runs
        // again with "du". Disposal ends the loop.
        do
        {
            _ReloadPending = false;
            _Searching = true;
            _Searched = _Keywords.Trim();
            _Lines.Clear();
            _RowRefs.Clear();
            _Selected = -1;
            _Generation++;

            try
            {
                // Loads only the first page. Further pages come from "load more" or the arrow
                // keys.
                await LoadPageAsync();

                // Entrée en mode sélection : une fois la liste relue, le client exact est cherché.
                if (!_ReloadPending && _ExactQuery == _Searched && _ExactQuery is { Length: > 0 } exact)
                {
                    _ExactQuery = null;
                    await PickExactAsync(exact);
                }
            }
            finally
            {
                // Reset in finally so a failed load does not leave later reloads permanently
                // deferred.
                _Searching = false;
            }
        }
        while (_ReloadPending && !_Disposed);
    }

    /// <summary>Cherche le client exact (numéro de compte, email ou login) et le rend à l'appelant ; à défaut, ouvre la ligne sélectionnée avant l'Entrée.</summary>
    private async Task PickExactAsync(string query)
    {
        // Does nothing while a create or company dialog is open or a save is running, so Enter
        // cannot pick a customer behind those dialogs.
        if (_Creating || _CreateVisible || _CompanyVisible)
        {
            return;
        }

        // Query routing: a recognised account number or a string of ASCII digits is looked up as
        // an account number, text containing '@' by email, anything else by login. For an account
        // number, the extracted number is used when non-empty, otherwise the raw query.
        ApiResult<Customer?> result = IsBarcode(query, out string login) || query.All(char.IsAsciiDigit)
            ? await CustomerApi.GetCustomerByAccountNumberApiAsync(login.Length > 0 ? login : query)
            : query.Contains('@')
                ? await CustomerApi.GetCustomerByEmailApiAsync(query)
                : await CustomerApi.GetCustomerByLoginApiAsync(query);

        // Introuvable par numéro ou par email : essai par login.
        if (result.Data == null && (query.All(char.IsAsciiDigit) || query.Contains('@')))
        {
            // A second request, by login, for all-digit or '@' queries that found nobody. A
            // recognised account number that is neither all digits nor contains '@' gets no retry.
            result = await CustomerApi.GetCustomerByLoginApiAsync(query);
        }

        // The lookups awaited above may have been overtaken. If the text changed, a dialog opened,
        // a save began or the component was disposed, the result is dropped.
        if (_Disposed || _Keywords.Trim() != query || _Creating || _CreateVisible || _CompanyVisible)
        {
            return;
        }

        // A found customer is returned to the caller by login, and the fallback row is not used.
        if (result?.IsSuccess == true && result.Data is { } customer && !string.IsNullOrWhiteSpace(customer.Login))
        {
            await OnPick.InvokeAsync(customer.Login);
            return;
        }

        // A failed lookup is only logged at debug level. The user-facing handling follows below.
        if (!result.IsSuccess)
        {
            Logger.LogDebug("Sélection client exacte sans résultat : {Error}", result?.ErrorMessage);
        }

        // Introuvable : la ligne sélectionnée avant l'Entrée prend le relais.
        if (_ExactFallback != null)
        {
            // The fallback row belongs to the same query, because OnKeyUp captured it only when
            // _Searched matched the typed text.
            await OpenAsync(_ExactFallback);
        }
        else if (_Lines.Count == 0)
        {
            // With no fallback and an empty list, an error is shown. With a non-empty list and no
            // fallback, the list simply stays as it is.
            _Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? L["CustomerReadFailed"];
        }

        // Cleared in every path that gets this far, so a stale fallback cannot be reused by a
        // later Enter.
        _ExactFallback = null;
    }

    private async Task LoadPageAsync()
    {
        // Rendered immediately so the progress indicator appears while the request runs.
        _Loading = true;
        StateHasChanged();
        // Generation and offset are captured before the await. They identify which list and which
        // position this page was requested for.
        int generation = _Generation;
        int offset = _Lines.Count;
        ApiResult<CustomerLineResult?> result = await CustomerApi.GetCustomerLinesApiAsync(Filters, S_ByLogin, PageSize, offset);

        // Limits are filled into the returned line objects before any check, so lines that are
        // later dropped may still have been completed.
        if (result?.IsSuccess == true && result.Data?.CustomerLines is { } lines)
        {
            await FillLimitsAsync(lines);
        }

        // Cleared before the checks below, so a dropped or failed page does not leave the
        // indicator on.
        _Loading = false;
        if (_Disposed)
        {
            return;
        }

        // A page asked for an older list, or for an offset already filled, is dropped.
        if (generation != _Generation || offset != _Lines.Count)
        {
            // Example: two "load more" requests both ask for offset 50. The first appends, making
            // 100 lines, and the second sees 50 != 100 and is dropped. A reload in between changes
            // _Generation and drops both.
            return;
        }

        if (result?.IsSuccess == true && result.Data != null)
        {
            _Error = null;
            // A missing line array counts as an empty page. The count and totals are still
            // updated.
            _Lines.AddRange(result.Data.CustomerLines ?? []);
            _Total = result.Data.TotalCount;

            (decimal totalBalance, decimal totalToInvoice) = (result.Data.TotalAccountBalance, result.Data.TotalSessionTotalDue);
            _TotalBalance = totalBalance;
            _TotalToInvoice = totalToInvoice;

            // The first row becomes selected when the first non-empty page arrives. Later pages
            // keep the existing selection.
            if (_Selected < 0 && _Lines.Count > 0)
            {
                _Selected = 0;
            }
        }
        else
        {
            // On failure, the lines already loaded stay visible with the error above them.
            _Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? L["CustomerReadFailed"];
        }
    }

    /// <summary>Bouton « Charger plus » : page suivante, sauf pendant une recherche.</summary>
    private Task LoadMoreAsync() => _Searching ? Task.CompletedTask : LoadPageAsync();

    /// <summary>Complète les lignes du plafond d'encours autorisé : celui propre au client, sinon celui par défaut.</summary>
    private async Task FillLimitsAsync(CustomerLine[] lines)
    {
        // Sans licence de compte client, en mode sélection ou sans la fonction côté serveur : rien à lire.
        if (!_CustomerAccountLicence || OnPick.HasDelegate || lines.Length == 0 || !Features.Supports("customer-outstanding"))
        {
            // Nothing is read without the licence, in picker mode, for an empty page, or when the
            // server does not support "customer-outstanding". Lines then keep whatever limit they
            // came with.
            return;
        }

        // Fetches the outstandings list once per page. A missing result leaves the lines
        // unchanged.
        ApiResult<CustomerOutstanding[]?> outstandings = await AccountApi.GetCustomerOutstandingsApiAsync();

        if (outstandings.Data == null)
        {
            return;
        }

        // The configuration request is skipped after the first successful read. A failed read
        // leaves the flag false, so it is tried again next page.
        if (!_DefaultLimitRead)
        {
            // Plafond par défaut, lu une seule fois.
            ApiResult<SystemConfigurationState?> param = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.CustomerAccountSystem.Code);

            if (param.Data is { } state)
            {
                // A missing default value is stored as null, and lines without their own limit
                // then show no limit row.
                _DefaultLimit = new CustomerAccountSystemConfigurationStateManager(state).CustomerAccountSystemOptions.DefaultAuthorizedOutstanding;
                _DefaultLimitRead = true;
            }
        }

        // Plafond propre à chaque client qui en a un.
        var own = outstandings.Data
            .Where(o => o.OwnLimit.HasValue)
            .ToDictionary(o => o.CustomerId, o => o.OwnLimit);

        // Own limits are held in a dictionary keyed by customer id. A repeated id in the
        // outstandings would make ToDictionary throw before this loop runs.
        foreach (CustomerLine line in lines)
        {
            // A customer's own limit wins, otherwise the default applies. Example: own limit 500
            // gives 500. No own entry with default 200 gives 200. No entry and no default gives
            // null.
            line.AuthorizedOutstanding = own.TryGetValue(line.CustomerId, out decimal? limit)
                ? limit
                : _DefaultLimit;
        }
    }

    /// <summary>Pose un plafond d'encours autorisé sur les clients de la recherche courante, au plus <see cref="MaxBulkLimitAccounts"/>.</summary>
    private async Task SetLimitAsync()
    {
        await HideKeyboardAsync();
        // The prompt's result is applied only when it is a decimal. Any other result, such as
        // cancelling, changes nothing.
        if (await NumberPromptDialog.AskAsync(DialogService, L["LimitPrompt"], true) is decimal limit)
        {
            await ApplyLimitAsync(limit);
        }
    }

    /// <summary>Retire le plafond des clients de la recherche courante.</summary>
    private async Task RemoveLimitAsync()
    {
        await HideKeyboardAsync();
        // Null is the value ApplyLimitAsync sends to remove the limit, and it selects the removal
        // confirmation text.
        await ApplyLimitAsync(null);
    }

    /// <summary>Nombre maximal de clients modifiés en une fois.</summary>
    private const int MaxBulkLimitAccounts = 2000;

    /// <summary>
    /// Flow: fetch up to MaxBulkLimitAccounts matching customers, refuse if there are more, confirm
    /// with the count, send all their ids in one request, then reload the list.
    /// </summary>
    private async Task ApplyLimitAsync(decimal? value)
    {
        // Tous les clients du filtre courant, pas seulement les lignes déjà chargées.
        ApiResult<CustomerLineResult?> page = await CustomerApi.GetCustomerLinesApiAsync(Filters, S_ByLogin, MaxBulkLimitAccounts, 0);
        // A read failure is reported and nothing is changed.
        if (!page.IsSuccess)
        {
            await DialogService.ShowMessageBoxAsync(L["Confirm"], L["LimitFailed", ApiMessages.ForDisplay(page.ErrorMessage) ?? string.Empty]);
            return;
        }

        CustomerLine[]? lines = page.Data?.CustomerLines;
        // No matching customers means nothing to confirm or send, and no message is shown.
        if (lines == null || lines.Length == 0)
        {
            return;
        }

        // Example: a filter matching 2500 customers shows a message with 2500 and 2000 and changes
        // none. Exactly 2000 is accepted.
        if (page.Data!.TotalCount > MaxBulkLimitAccounts)
        {
            await DialogService.ShowMessageBoxAsync(L["Confirm"], L["LimitTooMany", page.Data.TotalCount, MaxBulkLimitAccounts]);
            return;
        }

        // The confirmation states the formatted amount and the number of customers, or only the
        // number when the limit is being removed.
        string message = value != null ? L["LimitConfirm", Currency.Format(value.Value), lines.Length] : L["LimitRemoveConfirm", lines.Length];

        // A dismissed box returns null, which GetValueOrDefault turns into false, so only an
        // explicit confirmation continues.
        if (!(await DialogService.ShowMessageBoxAsync(L["Confirm"], message, yesText: L["Ok"], cancelText: L["Cancel"])).GetValueOrDefault())
        {
            return;
        }

        // Ids come from the bulk result, not from the loaded page, so customers not yet displayed
        // are included.
        Guid[] customerIds = lines.Select(l => l.CustomerId).ToArray();
        ApiResult<string?> result = await AccountApi.SetAuthorizedOutstandingApiAsync(new SetAuthorizedOutstandingRequest { CustomerIds = customerIds, Value = value });

        if (!result.IsSuccess)
        {
            await DialogService.ShowMessageBoxAsync(L["Confirm"], L["LimitFailed", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty]);
            return;
        }

        // The list is reloaded so that the new limits and balances appear.
        await ReloadAsync();
    }

    private async Task OnTyped(string value)
    {
        // A null value from the input is stored as empty text.
        _Keywords = value ?? string.Empty;
        // The previous delay is cancelled, which makes its own OnTyped call return, and its token
        // is disposed before a new one is created.
        _Typing?.Cancel();
        _Typing?.Dispose();
        _Typing = new CancellationTokenSource();

        try
        {
            // Waits for the typing pause. Another keystroke cancels this wait, and the exception
            // raised by the cancellation ends this call without searching.
            await Task.Delay(S_TypingPause, _Typing.Token);
        }
        catch (TaskCanceledException)
        {
            return;
        }

        // Example: adding a trailing space to "dupo" trims to the text already searched, so no
        // reload happens.
        if (_Keywords.Trim() != _Searched)
        {
            await SearchAsync();
        }
    }

    /// <summary>Les flèches déplacent la sélection. Entrée : en mode sélection, cherche le client exact ; sinon relance la recherche si le texte a changé.</summary>
    private async Task OnKeyUp(KeyboardEventArgs args)
    {
        // The Enter cases are tested in order and the first matching guard wins. In picker mode
        // with text, Enter always performs an exact pick. Outside it, Enter searches only when the
        // trimmed text changed. Otherwise Enter opens the highlighted row in picker mode when the
        // text is empty.
        switch (args.Key)
        {
            case "ArrowDown":
                await MoveAsync(1);
                break;

            case "ArrowUp":
                await MoveAsync(-1);
                break;

            case "Enter" when OnPick.HasDelegate && _Keywords.Trim().Length > 0:
                // Cancels the debounce so its delayed search does not start another reload after
                // this one.
                _Typing?.Cancel();
                _ExactQuery = _Keywords.Trim();
                // The highlighted row is kept as a fallback only when the list already shows
                // results for this exact text. Otherwise it belongs to an older search and is not
                // used.
                _ExactFallback = _ExactQuery == _Searched && _Selected >= 0 && _Selected < _Lines.Count ? _Lines[_Selected] : null;
                // The reload runs the exact pick at its end, see ReloadAsync.
                await ReloadAsync();
                break;

            case "Enter" when _Keywords.Trim() != _Searched:
                // Enter searches at once instead of waiting for the typing pause.
                _Typing?.Cancel();
                await SearchAsync();
                break;

            // Mode sélection sans texte saisi : Entrée choisit la ligne sélectionnée.
            case "Enter" when OnPick.HasDelegate && _Selected >= 0 && _Selected < _Lines.Count:
                await OpenAsync(_Lines[_Selected]);
                break;
        }
    }

    /// <summary>
    /// Only moves the highlight. Opening a customer needs a double-click, the row button or Enter.
    /// </summary>
    private void Select(int index) => _Selected = index;

    /// <summary>Déplace la sélection ; vers une ligne encore non chargée, réclame la page suivante.</summary>
    private async Task MoveAsync(int step)
    {
        // The target can go one row past the loaded lines. In that case the next page is loaded
        // first, if the server has more and no search or page load is running.
        int target = _Selected + step;
        // Example: 50 lines loaded, 120 in total, highlight on row 49. ArrowDown targets row 50,
        // the page for offsets 50 to 99 is loaded, and then row 50 is highlighted.
        if (target >= _Lines.Count && _Lines.Count < _Total && !_Searching && !_Loading)
        {
            await LoadPageAsync();
        }

        // Targets outside the loaded lines are ignored. This covers ArrowUp on row 0 and ArrowDown
        // past the last line when nothing more could be loaded.
        if (target < 0 || target >= _Lines.Count)
        {
            return;
        }

        _Selected = target;
        // Requests a render so the new highlight shows before the scroll call.
        StateHasChanged();

        // Scrolls only when the module is loaded and the target row's element has already been
        // captured in _RowRefs.
        if (_Module != null && _RowRefs.TryGetValue(target, out ElementReference element))
        {
            await _Module.InvokeVoidAsync("scrollIntoView", element);
        }
    }

    /// <summary>Exporte les comptes clients en CSV, au séparateur choisi.</summary>
    private async Task ExportCsvAsync()
    {
        await HideKeyboardAsync();

        // A null separator means the choice was cancelled and nothing is exported.
        string? separator = await CsvSeparatorDialog.AskAsync(DialogService);
        if (separator == null)
        {
            return;
        }

        // The export fetches account lines from a separate endpoint with no argument,
        // independently of the current search filter.
        ApiResult<CustomerAccountLine[]?> result = await AccountApi.GetAccountLinesApiAsync();
        if (result?.IsSuccess != true || result.Data is not { } lines)
        {
            await DialogService.ShowMessageBoxAsync(L["Confirm"], L["Error", ApiMessages.ForDisplay(result?.ErrorMessage) ?? string.Empty]);
            return;
        }

        // The file name is built from the current local time, and the content is delivered as
        // text/csv.
        await FileDelivery.DeliverAsync(CustomerCsv.FileName(DateTime.Now), CustomerCsv.Build(lines, separator), "text/csv");
    }

    /// <summary>« Compléter des comptes pro » ; la liste est relue si des comptes ont changé.</summary>
    private async Task CompleteCompaniesAsync()
    {
        await HideKeyboardAsync();

        // The dialog result tells whether accounts were changed. Only then is the list reloaded.
        if (await CompleteCompaniesDialog.ShowAsync(DialogService, L["CompleteCompanies"]))
        {
            await ReloadAsync();
        }
    }

    /// <summary>« Inactifs » : affiche ou masque les clients inactifs.</summary>
    private Task ToggleInactiveAsync()
    {
        // The flag changes Filters through MaxStatus, so the reload starts again from the first
        // page.
        _ShowInactive = !_ShowInactive;
        return ReloadAsync();
    }

    /// <summary>« Solde dû » : ne montre que les comptes à solde débiteur, ou tous.</summary>
    private Task ToggleOnlyDebitAsync()
    {
        // Toggles the IsOnlyDebit filter sent with the next request and reloads from the first
        // page.
        _OnlyDebit = !_OnlyDebit;
        return ReloadAsync();
    }

    /// <summary>Ouvre un client : rendu à l'appelant en mode sélection, sinon sa fiche détaillée.</summary>
    private async Task OpenAsync(CustomerLine line)
    {
        // No customer is opened or picked while a save is running.
        if (_Creating)
        {
            return;
        }

        // In picker mode, opening means returning the login. No dialog is shown and the selection
        // is not changed.
        if (OnPick.HasDelegate)
        {
            await OnPick.InvokeAsync(line.Login);
            return;
        }

        // Highlights the opened row. The result is -1 if the line is no longer in _Lines.
        _Selected = _Lines.IndexOf(line);
        // ReloadAsync is passed to the detail dialog as its refresh action, and the licence flag
        // decides what the dialog shows.
        await CustomerDetailDialog.ShowAsync(DialogService, line, L["CustomerCard"], ReloadAsync, _CustomerAccountLicence);
    }

    /// <summary>Délie le client : l'appelant reçoit un login vide.</summary>
    private Task UnlinkAsync() => OnPick.InvokeAsync(string.Empty);

    public async ValueTask DisposeAsync()
    {
        // Set before any await, so operations still in flight see it as soon as they resume.
        _Disposed = true;
        // Stops a pending debounced search from running after disposal.
        _Typing?.Cancel();
        _Typing?.Dispose();

        if (_Module != null)
        {
            // The module can only be released while the JS connection exists. A disconnection
            // exception during disposal is ignored.
            try { await _Module.DisposeAsync(); }
            catch (JSDisconnectedException) { }
        }
    }

    /// <summary>
    /// Injected by the framework before OnInitializedAsync runs. Services also serves as a provider
    /// for the optional IBackOfficeRole lookups.
    /// </summary>
    [Inject] private ILogger<CustomerSearch> Logger { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;
    [Inject] private IServiceProvider Services { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private IPosContext PosContext { get; set; } = default!;
    [Inject] private PosMachineApiService PosMachineApi { get; set; } = default!;
    [Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = default!;
    [Inject] private IFileDelivery FileDelivery { get; set; } = default!;
    [Inject] private CustomerAccountApiService AccountApi { get; set; } = default!;
    [Inject] private CustomerCreation Creation { get; set; } = default!;
    [Inject] private IPosFeatures Features { get; set; } = default!;
    [Inject] private CustomerApiService CustomerApi { get; set; } = default!;
    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Icon markup for the checked and unchecked states of the option menu toggles.
    /// BuildOptionsMenu chooses between them from _ShowInactive and _OnlyDebit.
    /// </summary>
    private const string CheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-9 14l-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
    private const string UncheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";

    /// <summary>
    /// Sequence numbers are hard-coded per source position and must stay unique and stable across
    /// this method and its helpers. Blazor's diff relies on them, and reusing a number in another
    /// branch would mismatch elements between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        // The page title is set from the same localized title as the header.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["Title"])));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        // The picker and register classes drive the CSS at the end. The back-office layout alone
        // gets the status bar.
        builder.AddComponentParameter(5, "Class", OnPick.HasDelegate ? Register ? "cm-page cm-picker cm-register" : "cm-page cm-picker" : "cm-page");
        builder.AddComponentParameter(6, "HasStatusBar", !OnPick.HasDelegate);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();

        // The login dialog is always in the tree and shown through its Visible parameter. It
        // starts with the current search text as its initial value.
        builder.OpenComponent<VirtualKeyboardDialog>(455);
        builder.AddComponentParameter(456, "Visible", _CreateVisible);
        builder.AddComponentParameter(457, "Title", (string)L["NewCustomer"]);
        builder.AddComponentParameter(458, "Placeholder", (string)L["NewCustomerLogin"]);
        builder.AddComponentParameter(459, "Message", _CreateError);
        builder.AddComponentParameter(460, "InitialValue", _Keywords);
        builder.AddComponentParameter(461, "MaxLength", 40);
        builder.AddComponentParameter(462, "SubmitDisabled", _Creating);
        builder.AddComponentParameter(463, "ConfirmText", (string)L["Save"]);
        builder.AddComponentParameter(464, "CancelText", (string)L["Cancel"]);
        builder.AddComponentParameter(465, "OnSubmit", EventCallback.Factory.Create<string>(this, CreateAsync));
        // Cancel is ignored while a save runs, so the dialog stays open until creation finishes.
        builder.AddComponentParameter(466, "OnCancel", EventCallback.Factory.Create(this, () =>
        {
            if (!_Creating)
            {
                _CreateVisible = false;
            }
        }));
        builder.CloseComponent();

        // The company dialog exists only while visible, so each opening starts with a new
        // instance.
        if (_CompanyVisible)
        {
            builder.OpenComponent<CompanyCustomerDialog>(467);
            // A company created here follows the same path as a login-created customer, and its
            // save state is routed through SetCreatingAsync.
            builder.AddComponentParameter(468, "OnCreated", EventCallback.Factory.Create<Customer>(this, CustomerCreatedAsync));
            builder.AddComponentParameter(469, "OnCancel", EventCallback.Factory.Create(this, () => { _CompanyVisible = false; }));
            builder.AddComponentParameter(470, "SavingChanged", EventCallback.Factory.Create<bool>(this, SetCreatingAsync));
            builder.CloseComponent();
        }

        // The summary card exists only while a line is set. Its close callback clears the line,
        // which removes it.
        if (_CardLine is { } card)
        {
            builder.OpenComponent<CustomerCard>(471);
            builder.AddComponentParameter(472, "Line", card);
            builder.AddComponentParameter(473, "OnClose", EventCallback.Factory.Create(this, () => { _CardLine = null; }));
            builder.CloseComponent();
        }

        // The style block is emitted as part of the component's markup on every render.
        builder.AddMarkupContent(474, Styles);
    }

    /// <summary>En-tête selon le mode (caisse, sélection ou back-office), puis le champ de recherche et la liste.</summary>
    private void BuildContent(RenderTreeBuilder builder)
    {
        // Three headers: the register layout (picker plus Register), the plain picker, and the
        // back-office page header. Buttons in the first two are disabled while a save runs.
        if (OnPick.HasDelegate && Register)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "cm-reg-head");

            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "type", "button");
            builder.AddAttribute(12, "class", "cm-reg-back");
            builder.AddAttribute(13, "disabled", _Creating);
            // The parent's close callback is wrapped as a click handler for the button.
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddMarkupContent(15, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"></path></svg>");
            builder.OpenElement(16, "span");
            // The back label is upper-cased with invariant culture, so the result does not depend
            // on the current culture.
            builder.AddContent(17, L["Back"].ToString().ToUpperInvariant());
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "cm-reg-title");
            builder.OpenElement(21, "strong");
            builder.AddContent(22, L["ChooseCustomer"]);
            builder.CloseElement();
            // The order label line appears only when a non-blank ForLabel is given.
            if (!string.IsNullOrWhiteSpace(ForLabel))
            {
                builder.OpenElement(23, "span");
                builder.AddContent(24, L["ForOrder", ForLabel]);
                builder.CloseElement();
            }
            builder.CloseElement();

            // The management button is rendered only when the parent binds OnManage.
            if (OnManage.HasDelegate)
            {
                builder.OpenElement(25, "button");
                builder.AddAttribute(26, "type", "button");
                builder.AddAttribute(27, "disabled", _Creating);
                builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnManage));
                builder.OpenElement(29, "span");
                builder.AddContent(30, L["Management"]);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(31, "button");
            builder.AddAttribute(32, "type", "button");
            builder.AddAttribute(33, "disabled", _Creating);
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenCompanyAsync));
            builder.OpenElement(35, "span");
            builder.AddContent(36, L["CompanyShort"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(38, "button");
            builder.AddAttribute(39, "type", "button");
            builder.AddAttribute(40, "class", "cm-reg-new");
            builder.AddAttribute(41, "disabled", _Creating);
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartCreateAsync));
            builder.OpenElement(43, "span");
            builder.AddContent(44, L["NewShort"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
        else if (OnPick.HasDelegate)
        {
            // The picker header offers new customer, company customer, inactive toggle, unlink and
            // close.
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "cm-picker-head");

            builder.OpenElement(47, "button");
            builder.AddAttribute(48, "type", "button");
            builder.AddAttribute(49, "disabled", _Creating);
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartCreateAsync));
            builder.AddMarkupContent(51, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M15 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm-9-2V7H4v3H1v2h3v3h2v-3h3v-2H6zm9 4c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"></path></svg>");
            builder.OpenElement(52, "span");
            builder.AddContent(53, L["NewCustomer"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(55, "button");
            builder.AddAttribute(56, "type", "button");
            builder.AddAttribute(57, "disabled", _Creating);
            builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenCompanyAsync));
            builder.AddMarkupContent(59, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M12 7V3H2v18h20V7H12zM6 19H4v-2h2v2zm0-4H4v-2h2v2zm0-4H4V9h2v2zm0-4H4V5h2v2zm4 12H8v-2h2v2zm0-4H8v-2h2v2zm0-4H8V9h2v2zm0-4H8V5h2v2zm10 12h-8v-2h2v-2h-2v-2h2v-2h-2V9h8v10zm-2-8h-2v2h2v-2zm0 4h-2v2h2v-2z\"></path></svg>");
            builder.OpenElement(60, "span");
            builder.AddContent(61, L["CompanyCustomer"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(63, "button");
            builder.AddAttribute(64, "type", "button");
            builder.AddAttribute(65, "disabled", _Creating);
            builder.AddAttribute(66, "aria-label", L["ShowInactive"]);
            builder.AddAttribute(67, "title", L["ShowInactive"]);
            // aria-pressed reflects the inactive toggle, and the CSS highlights the button when it
            // is "true".
            builder.AddAttribute(68, "aria-pressed", _ShowInactive ? "true" : "false");
            builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleInactiveAsync));
            builder.AddMarkupContent(70, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M12 4.5C7 4.5 2.73 7.61 1 12c1.73 4.39 6 7.5 11 7.5s9.27-3.11 11-7.5c-1.73-4.39-6-7.5-11-7.5zM12 17c-2.76 0-5-2.24-5-5s2.24-5 5-5 5 2.24 5 5-2.24 5-5 5zm0-8c-1.66 0-3 1.34-3 3s1.34 3 3 3 3-1.34 3-3-1.34-3-3-3z\"></path></svg>");
            builder.OpenElement(71, "span");
            builder.AddContent(72, L["InactiveShort"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(74, "button");
            builder.AddAttribute(75, "type", "button");
            builder.AddAttribute(76, "disabled", _Creating);
            // Unlink passes an empty login to OnPick.
            builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UnlinkAsync));
            builder.AddMarkupContent(78, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M17 7h-4v1.9h4c1.71 0 3.1 1.39 3.1 3.1 0 1.43-.98 2.63-2.31 2.98l1.46 1.46C20.88 15.61 22 13.95 22 12c0-2.76-2.24-5-5-5zm-1 4h-3.19l1.91 1.91c.04-.3.08-.6.08-.91h1.2zM2 4.27l3.11 3.11C3.29 8.12 2 9.91 2 12c0 2.76 2.24 5 5 5h4v-1.9H7c-1.71 0-3.1-1.39-3.1-3.1 0-1.59 1.21-2.9 2.76-3.07L8.73 11H8v2h2.73L13 15.27V17h1.73l4.01 4L20 19.74 3.27 3 2 4.27z\"></path></svg>");
            builder.OpenElement(79, "span");
            builder.AddContent(80, L["Unlink"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(82, "button");
            builder.AddAttribute(83, "type", "button");
            builder.AddAttribute(84, "disabled", _Creating);
            builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddMarkupContent(86, "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"></path></svg>");
            builder.OpenElement(87, "span");
            builder.AddContent(88, L["Close"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
        else
        {
            // The back-office header splits into left and right sections, built by the two methods
            // below.
            builder.OpenComponent<PageHeader>(89);
            builder.AddComponentParameter(90, "Title", (string)L["Title"]);
            builder.AddAttribute(91, "LeftSection", (RenderFragment)BuildLeftSection);
            builder.AddAttribute(96, "RightSection", (RenderFragment)BuildRightSection);
            builder.CloseComponent();
        }

        // The search input wraps the list. Its value changes go to the debounced OnTyped and its
        // key-up events to OnKeyUp.
        builder.OpenComponent<KeyboardInput>(155);
        builder.AddComponentParameter(156, "Class", "cm-body");
        builder.AddComponentParameter(157, "ExpandedClass", "cm-keyboard-open");
        builder.AddComponentParameter(158, "KeyboardClass", "cm-keyboard");
        builder.AddComponentParameter(159, "Value", _Keywords);
        builder.AddComponentParameter(160, "ValueChanged", EventCallback.Factory.Create<string>(this, OnTyped));
        builder.AddComponentParameter(161, "Label", (string)L["Search"]);
        // The keyboard toggle is hidden in the register layout.
        builder.AddComponentParameter(162, "ShowToggle", !Register);
        builder.AddComponentParameter(163, "Layout", EVirtualKeyboardLayout.AlphaNumeric);
        builder.AddComponentParameter(164, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyUp));
        builder.AddAttribute(165, "ChildContent", (RenderFragment)BuildList);
        builder.CloseComponent();
    }

    private void BuildLeftSection(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeaderButton>(92);
        builder.AddComponentParameter(93, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
        builder.AddComponentParameter(94, "Label", (string)L["Back"]);
        // Back navigation is delegated to BackOfficeNavigation with the injected orchestrator.
        builder.AddComponentParameter(95, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
        builder.CloseComponent();
    }

    private void BuildRightSection(RenderTreeBuilder builder)
    {
        // The bulk billing button needs the licence and is placed inside a PosFeature with the
        // "monthly-bills" code.
        if (_CustomerAccountLicence)
        {
            builder.OpenComponent<PosFeature>(97);
            builder.AddComponentParameter(98, "Code", "monthly-bills");
            builder.AddAttribute(99, "ChildContent", (RenderFragment)(feature =>
            {
                feature.OpenComponent<HeaderButton>(100);
                feature.AddComponentParameter(101, "Icon", "<path d=\"M0,0h24v24H0V0z\" fill=\"none\"/><g><path d=\"M19.5,3.5L18,2l-1.5,1.5L15,2l-1.5,1.5L12,2l-1.5,1.5L9,2L7.5,3.5L6,2v14H3v3c0,1.66,1.34,3,3,3h12c1.66,0,3-1.34,3-3V2 L19.5,3.5z M19,19c0,0.55-0.45,1-1,1s-1-0.45-1-1v-3H8V5h11V19z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"7\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"7\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"10\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"10\"/></g>");
                feature.AddComponentParameter(102, "Label", (string)L["BulkBill"]);
                feature.AddComponentParameter(103, "OnClick", EventCallback.Factory.Create(this, BillMonthAsync));
                feature.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The new customer button is shown to every back-office user, whatever the role.
        builder.OpenComponent<HeaderButton>(104);
        builder.AddComponentParameter(105, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm-9-2V7H4v3H1v2h3v3h2v-3h3v-2H6zm9 4c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
        builder.AddComponentParameter(106, "Label", (string)L["NewCustomer"]);
        builder.AddComponentParameter(107, "OnClick", EventCallback.Factory.Create(this, StartCreateAsync));
        builder.CloseComponent();

        // The options menu content is built by BuildOptionsMenu.
        builder.OpenComponent<HeaderMenu>(109);
        builder.AddComponentParameter(110, "Label", (string)L["Options"]);
        builder.AddAttribute(111, "ChildContent", (RenderFragment)BuildOptionsMenu);
        builder.CloseComponent();
    }

    private void BuildOptionsMenu(RenderTreeBuilder menu)
    {
        // The company customer item is the only one not gated by role or licence.
        menu.OpenComponent<HeaderMenuItem>(112);
        menu.AddComponentParameter(113, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 7V3H2v18h20V7H12zM6 19H4v-2h2v2zm0-4H4v-2h2v2zm0-4H4V9h2v2zm0-4H4V5h2v2zm4 12H8v-2h2v2zm0-4H8v-2h2v2zm0-4H8V9h2v2zm0-4H8V5h2v2zm10 12h-8v-2h2v-2h-2v-2h2v-2h-2V9h8v10zm-2-8h-2v2h2v-2zm0 4h-2v2h2v-2z\"/>");
        menu.AddComponentParameter(114, "Label", (string)L["AddCompanyCustomer"]);
        menu.AddComponentParameter(115, "OnClick", EventCallback.Factory.Create(this, OpenCompanyAsync));
        menu.CloseComponent();

        // Admin-only items: customer export, company completion and the inactive toggle, plus the
        // debit toggle when the licence is present.
        if (_IsAdmin)
        {
            menu.OpenComponent<HeaderMenuItem>(116);
            menu.AddComponentParameter(117, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"/>");
            menu.AddComponentParameter(118, "Label", (string)L["ExportCustomersOption"]);
            menu.AddComponentParameter(119, "OnClick", EventCallback.Factory.Create(this, ExportCsvAsync));
            menu.CloseComponent();

            menu.OpenComponent<HeaderMenuItem>(121);
            menu.AddComponentParameter(122, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><polygon points=\"16.6,10.88 15.18,9.46 10.94,13.71 8.82,11.58 7.4,13 10.94,16.54\"/><path d=\"M19,4H5C3.89,4,3,4.9,3,6v12c0,1.1,0.89,2,2,2h14c1.1,0,2-0.9,2-2V6C21,4.9,20.11,4,19,4z M19,18H5V8h14V18z\"/></g></g>");
            menu.AddComponentParameter(123, "Label", (string)L["CompleteCompanies"]);
            menu.AddComponentParameter(124, "OnClick", EventCallback.Factory.Create(this, CompleteCompaniesAsync));
            menu.CloseComponent();

            menu.OpenComponent<HeaderMenuItem>(126);
            // The icon shows the current state of the toggle, and clicking it reloads the list
            // through ToggleInactiveAsync.
            menu.AddComponentParameter(127, "Icon", _ShowInactive ? CheckedIcon : UncheckedIcon);
            menu.AddComponentParameter(128, "Label", (string)L["ShowInactive"]);
            menu.AddComponentParameter(129, "OnClick", EventCallback.Factory.Create(this, ToggleInactiveAsync));
            menu.CloseComponent();

            if (_CustomerAccountLicence)
            {
                menu.OpenComponent<HeaderMenuItem>(130);
                menu.AddComponentParameter(131, "Icon", _OnlyDebit ? CheckedIcon : UncheckedIcon);
                menu.AddComponentParameter(132, "Label", (string)L["OnlyDebit"]);
                menu.AddComponentParameter(133, "OnClick", EventCallback.Factory.Create(this, ToggleOnlyDebitAsync));
                menu.CloseComponent();
            }
        }

        // With the licence: accounts-to-date (inside a PosFeature with its code) and analysis.
        // Both navigate to relative routes.
        if (_CustomerAccountLicence)
        {
            menu.OpenComponent<PosFeature>(134);
            menu.AddComponentParameter(135, "Code", "customer-accounts-to-date");
            menu.AddAttribute(136, "ChildContent", (RenderFragment)(feature =>
            {
                feature.OpenComponent<HeaderMenuItem>(137);
                feature.AddComponentParameter(138, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><rect height=\"7\" width=\"3\" x=\"4\" y=\"10\"/><rect height=\"7\" width=\"3\" x=\"10.5\" y=\"10\"/><rect height=\"3\" width=\"20\" x=\"2\" y=\"19\"/><rect height=\"7\" width=\"3\" x=\"17\" y=\"10\"/><polygon points=\"12,1 2,6 2,8 22,8 22,6\"/></g></g>");
                feature.AddComponentParameter(139, "Label", (string)L["AccountsToDateOption"]);
                feature.AddComponentParameter(140, "OnClick", EventCallback.Factory.Create(this, () => { NavigationManager.NavigateTo("customers/accounts-to-date"); }));
                feature.CloseComponent();
            }));
            menu.CloseComponent();

            menu.OpenComponent<HeaderMenuItem>(142);
            menu.AddComponentParameter(143, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 3H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zM9 17H7v-5h2v5zm4 0h-2v-3h2v3zm0-5h-2v-2h2v2zm4 5h-2V7h2v10z\"/>");
            menu.AddComponentParameter(144, "Label", (string)L["AnalysisOption"]);
            menu.AddComponentParameter(145, "OnClick", EventCallback.Factory.Create(this, () => { NavigationManager.NavigateTo("customers/analysis"); }));
            menu.CloseComponent();
        }

        // The limit items need the licence, the manager level and the same server feature that
        // FillLimitsAsync checks, so they appear only where limits are also displayed.
        if (_CustomerAccountLicence && _CanSetLimit && Features.Supports("customer-outstanding"))
        {
            menu.OpenComponent<HeaderMenuItem>(146);
            menu.AddComponentParameter(147, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 8h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm-6 9c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2zm3.1-9H8.9V6c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2z\"/>");
            menu.AddComponentParameter(148, "Label", (string)L["SetLimit"]);
            menu.AddComponentParameter(149, "OnClick", EventCallback.Factory.Create(this, SetLimitAsync));
            menu.CloseComponent();

            menu.OpenComponent<HeaderMenuItem>(151);
            menu.AddComponentParameter(152, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 17c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm6-9h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6h1.9c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm0 12H6V10h12v10z\"/>");
            menu.AddComponentParameter(153, "Label", (string)L["RemoveLimit"]);
            menu.AddComponentParameter(154, "OnClick", EventCallback.Factory.Create(this, RemoveLimitAsync));
            menu.CloseComponent();
        }
    }

    /// <summary>La liste (lignes de caisse, de sélection ou tableau), l'état de chargement et le bandeau des totaux.</summary>
    private void BuildList(RenderTreeBuilder builder)
    {
        // The list container holds an optional error, the rows for the current layout, then one
        // status element: loading, load more or empty.
        builder.OpenElement(166, "div");
        builder.AddAttribute(167, "class", "cm-list");

        if (_Error != null)
        {
            // Picker layouts show a plain alert paragraph, while the back-office layout uses a
            // MudAlert. Both contain the same localized error.
            if (OnPick.HasDelegate)
            {
                builder.OpenElement(168, "p");
                builder.AddAttribute(169, "class", "cm-pick-msg cm-debit");
                builder.AddAttribute(170, "role", "alert");
                builder.AddContent(171, L["Error", _Error]);
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<MudAlert>(172);
                builder.AddComponentParameter(173, "Severity", Severity.Warning);
                builder.AddComponentParameter(174, "Dense", true);
                builder.AddComponentParameter(175, "Class", "ma-2");
                builder.AddAttribute(176, "ChildContent", (RenderFragment)(alert => alert.AddContent(177, L["Error", _Error])));
                builder.CloseComponent();
            }
        }

        // The row layout is chosen by the same mode tests as the header.
        if (OnPick.HasDelegate && Register)
        {
            BuildRegisterRows(builder);
        }
        else if (OnPick.HasDelegate)
        {
            BuildPickerRows(builder);
        }
        else
        {
            builder.OpenComponent<MudSimpleTable>(294);
            builder.AddComponentParameter(295, "Dense", true);
            builder.AddComponentParameter(296, "Elevation", 0);
            builder.AddComponentParameter(297, "Bordered", true);
            builder.AddComponentParameter(298, "FixedHeader", true);
            builder.AddComponentParameter(299, "Class", "cm-table");
            builder.AddAttribute(300, "ChildContent", (RenderFragment)BuildTable);
            builder.CloseComponent();
        }

        // Loading takes precedence. While a page is pending, neither the load-more button nor the
        // empty message is shown.
        if (_Loading)
        {
            if (OnPick.HasDelegate)
            {
                builder.AddMarkupContent(411, "<p class=\"cm-pick-msg\" role=\"status\">…</p>");
            }
            else
            {
                builder.OpenComponent<MudProgressLinear>(412);
                builder.AddComponentParameter(413, "Color", Color.Primary);
                builder.AddComponentParameter(414, "Indeterminate", true);
                builder.CloseComponent();
            }
        }
        else if (_Lines.Count < _Total)
        {
            if (OnPick.HasDelegate)
            {
                builder.OpenElement(415, "button");
                builder.AddAttribute(416, "type", "button");
                builder.AddAttribute(417, "class", "cm-pick-more");
                builder.AddAttribute(418, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadMoreAsync));
                builder.AddContent(419, L["LoadMore"]);
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<MudButton>(420);
                builder.AddComponentParameter(421, "FullWidth", true);
                builder.AddComponentParameter(422, "Variant", Variant.Text);
                builder.AddComponentParameter(423, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadMoreAsync));
                builder.AddAttribute(424, "ChildContent", (RenderFragment)(button => button.AddContent(425, L["LoadMore"])));
                builder.CloseComponent();
            }
        }
        else if (_Lines.Count == 0 && _Error == null)
        {
            if (OnPick.HasDelegate)
            {
                builder.OpenElement(426, "p");
                builder.AddAttribute(427, "class", "cm-pick-msg");
                builder.AddContent(428, L["NoCustomer"]);
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<MudText>(429);
                builder.AddComponentParameter(430, "Typo", Typo.body2);
                builder.AddComponentParameter(431, "Class", "pa-2");
                builder.AddAttribute(432, "ChildContent", (RenderFragment)(text => text.AddContent(433, L["NoCustomer"])));
                builder.CloseComponent();
            }
        }

        builder.CloseElement();

        // The footer sits outside the scrolling list and shows the total count and the highlighted
        // position. Example: 120 customers with row 4 highlighted passes 120 and 5. With nothing
        // highlighted, the position is 0.
        builder.OpenElement(435, "div");
        builder.AddAttribute(436, "class", "cm-footer");
        builder.OpenElement(437, "span");
        builder.AddContent(438, L["TotalLine", _Total, _Selected + 1]);
        builder.CloseElement();

        // Totals are shown with the licence only. A negative balance total uses the error colour.
        if (_CustomerAccountLicence)
        {
            builder.OpenElement(439, "span");
            builder.AddAttribute(440, "class", "cm-totals");
            builder.AddContent(441, L["TotalBalance"]);
            builder.AddContent(442, " ");
            builder.OpenElement(443, "span");
            builder.AddAttribute(444, "class", _TotalBalance < 0 ? "mud-error-text" : "");
            builder.AddContent(445, Currency.Format(_TotalBalance));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(447, "span");
            builder.AddAttribute(448, "class", "cm-totals");
            builder.AddContent(449, L["TotalToInvoice"]);
            builder.AddContent(450, " ");
            builder.OpenElement(451, "span");
            // AccountSign supplies both the class and the displayed amount due for the to-invoice
            // total.
            builder.AddAttribute(452, "class", AccountSign.ToBillClass(_TotalToInvoice));
            builder.AddContent(453, Currency.Format(AccountSign.Due(_TotalToInvoice)));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>Caisse : en-têtes de colonnes, puis une ligne par client avec son bouton « Choisir ».</summary>
    private void BuildRegisterRows(RenderTreeBuilder builder)
    {
        // The column header row is hidden from assistive technology. Its empty fourth span lines
        // up with the choose button column.
        builder.OpenElement(178, "div");
        builder.AddAttribute(179, "class", "cm-reg-cols");
        builder.AddAttribute(180, "aria-hidden", "true");
        builder.OpenElement(181, "span");
        builder.AddContent(182, L["Identifiers"]);
        builder.CloseElement();
        builder.OpenElement(183, "span");
        builder.AddContent(184, L["Contact"]);
        builder.CloseElement();
        builder.OpenElement(185, "span");
        builder.AddContent(186, L["AccountInfo"]);
        builder.CloseElement();
        builder.AddMarkupContent(187, "<span></span>");
        builder.CloseElement();

        for (int i = 0; i < _Lines.Count; i++)
        {
            // The loop variable is copied because the lambdas below capture it. The copy keeps
            // each row's index for its own handlers and for its element capture.
            int index = i;
            CustomerLine line = _Lines[index];

            builder.OpenElement(188, "div");
            // Classes are concatenated, so unselected or active rows leave empty slots and extra
            // spaces in the class string. Status values above 4 get the grey style.
            builder.AddAttribute(189, "class", "cm-reg-row " + (index == _Selected ? "cm-reg-selected" : null) + " " + ((int)line.Status > 4 ? "cm-reg-off" : null));
            // A single click only highlights the row, a double-click opens it, and in picker mode
            // opening picks it.
            builder.AddAttribute(190, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(index)));
            builder.AddAttribute(191, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(line)));
            // Captures the row element under its index so MoveAsync can scroll it into view.
            builder.AddElementReferenceCapture(192, element => _RowRefs[index] = element);

            builder.OpenElement(193, "div");
            builder.AddAttribute(194, "class", "cm-reg-id");
            builder.OpenElement(195, "div");
            builder.AddAttribute(196, "class", "cm-reg-pair");
            builder.OpenElement(197, "span");
            builder.AddContent(198, line.AccountNumber);
            builder.CloseElement();
            builder.OpenElement(199, "span");
            // The society tag is shown only for company customers. Other rows get an empty span
            // that keeps the pair layout.
            builder.AddContent(200, line.IsSociety ? (string)L["SocietyTag"] : "");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(202, "div");
            builder.AddAttribute(203, "class", "cm-reg-name");
            builder.AddContent(204, CustomerIdentity(line));
            builder.CloseElement();
            builder.OpenElement(206, "div");
            builder.AddAttribute(207, "class", "cm-reg-small");
            builder.AddContent(208, line.PrimaryAddressLine1);
            builder.CloseElement();
            builder.OpenElement(210, "div");
            builder.AddAttribute(211, "class", "cm-reg-small");
            builder.AddContent(212, (line.PrimaryAddressPostalCode + " " + line.PrimaryAddressCity).Trim());
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(214, "div");
            builder.AddAttribute(215, "class", "cm-reg-contact");
            builder.OpenElement(216, "div");
            builder.AddContent(217, line.Login);
            builder.CloseElement();
            builder.OpenElement(219, "div");
            builder.AddAttribute(220, "class", "cm-reg-small");
            builder.AddContent(221, line.AllPhones);
            builder.CloseElement();
            builder.OpenElement(223, "div");
            builder.AddAttribute(224, "class", "cm-reg-small cm-reg-wrap");
            builder.AddContent(225, line.AllEmails);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(227, "div");
            builder.AddAttribute(228, "class", "cm-reg-info");
            builder.OpenElement(229, "div");
            builder.AddAttribute(230, "class", "cm-reg-pair");
            builder.OpenElement(231, "span");
            builder.AddContent(232, L["Visit"]);
            builder.CloseElement();
            builder.OpenElement(233, "span");
            // The visit column shows ModifiedDate as day/month/year.
            builder.AddContent(234, line.ModifiedDate.ToString("dd/MM/yyyy"));
            builder.CloseElement();
            builder.CloseElement();

            // Option and balance need the licence. A negative balance gets the debit colour.
            if (_CustomerAccountLicence)
            {
                builder.OpenElement(235, "div");
                builder.AddAttribute(236, "class", "cm-reg-pair");
                builder.OpenElement(237, "span");
                builder.AddContent(238, L["Option"]);
                builder.CloseElement();
                builder.OpenElement(239, "span");
                builder.AddContent(240, OptionText(line));
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(242, "div");
                builder.AddAttribute(243, "class", "cm-reg-pair");
                builder.OpenElement(244, "span");
                builder.AddContent(245, L["Balance"]);
                builder.CloseElement();
                builder.OpenElement(246, "span");
                builder.AddAttribute(247, "class", line.AccountBalance < 0 ? "cm-debit" : null);
                builder.AddContent(248, Currency.Format(line.AccountBalance));
                builder.CloseElement();
                builder.CloseElement();
            }

            // The to-invoice line needs both the licence and IsDiffPayment. A null amount due
            // renders an empty value.
            if (_CustomerAccountLicence && line.IsDiffPayment)
            {
                builder.OpenElement(249, "div");
                builder.AddAttribute(250, "class", "cm-reg-pair");
                builder.OpenElement(251, "span");
                builder.AddContent(252, L["ToInvoiceCaps"]);
                builder.CloseElement();
                builder.OpenElement(253, "span");
                builder.AddAttribute(254, "class", AccountSign.ToBillClass(line.SessionTotalDue));
                builder.AddContent(255, line.SessionTotalDue is decimal due ? Currency.Format(AccountSign.Due(due)) : null);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(257, "button");
            builder.AddAttribute(258, "type", "button");
            builder.AddAttribute(259, "class", "cm-reg-choose");
            builder.AddAttribute(260, "disabled", _Creating);
            // The choose button opens the line directly.
            builder.AddAttribute(261, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(line)));
            // Stops the click from reaching the row, so choosing does not also run the row's
            // select handler.
            builder.AddEventStopPropagationAttribute(262, "onclick", true);
            builder.AddContent(263, L["Choose"]);
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    /// <summary>Mode sélection : une ligne-bouton par client, avec un bouton de fiche résumée.</summary>
    private void BuildPickerRows(RenderTreeBuilder builder)
    {
        // Each picker row is a button, so one tap picks the customer. A separate card button opens
        // the summary without picking.
        for (int i = 0; i < _Lines.Count; i++)
        {
            int index = i;
            CustomerLine line = _Lines[index];

            builder.OpenElement(264, "div");
            builder.AddAttribute(265, "class", "cm-pick-entry");

            builder.OpenElement(266, "button");
            builder.AddAttribute(267, "type", "button");
            builder.AddAttribute(268, "disabled", _Creating);
            // The highlighted row gets the picked style, keeping arrow-key navigation visible.
            builder.AddAttribute(269, "class", "cm-pick-row " + (index == _Selected ? "cm-picked" : null));
            builder.AddAttribute(270, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(line)));
            // The capture is on the row button itself, which is what MoveAsync scrolls to.
            builder.AddElementReferenceCapture(271, element => _RowRefs[index] = element);

            builder.OpenElement(272, "strong");
            builder.AddAttribute(273, "class", "cm-pick-heading");
            builder.OpenElement(274, "span");
            builder.AddContent(275, line.Login);
            builder.CloseElement();
            // The balance is shown only when non-zero. Negative balances get the debit colour.
            if (line.AccountBalance != 0)
            {
                builder.OpenElement(276, "span");
                builder.AddAttribute(277, "class", "cm-balance " + (line.AccountBalance < 0 ? "cm-debit" : null));
                builder.AddContent(278, L["Balance"]);
                builder.AddContent(279, " ");
                builder.AddContent(280, Currency.Format(line.AccountBalance));
                builder.CloseElement();
            }
            builder.CloseElement();

            // The identity line is skipped when it falls back to the login, to avoid showing the
            // login twice.
            if (CustomerIdentity(line) != line.Login)
            {
                builder.OpenElement(281, "span");
                builder.AddContent(282, CustomerIdentity(line));
                builder.CloseElement();
            }

            // Phones are shown only when not blank.
            if (!string.IsNullOrWhiteSpace(line.AllPhones))
            {
                builder.OpenElement(283, "span");
                builder.AddContent(284, line.AllPhones);
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(286, "button");
            builder.AddAttribute(287, "type", "button");
            builder.AddAttribute(288, "class", "cm-card-button");
            builder.AddAttribute(289, "disabled", _Creating);
            builder.AddAttribute(290, "aria-label", L["CustomerCard"]);
            builder.AddAttribute(291, "title", L["CustomerCard"]);
            // Opens the summary card instead of picking the customer.
            builder.AddAttribute(292, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenCardAsync(line)));
            builder.AddMarkupContent(293, "<svg viewBox=\"0 0 24 24\" width=\"22\" height=\"22\" aria-hidden=\"true\"><path fill=\"currentColor\" d=\"M12 2a10 10 0 1 0 0 20 10 10 0 0 0 0-20zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"></path></svg>");
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    /// <summary>Back-office : le tableau des clients (loupe, identifiants, contact, compte, commentaire).</summary>
    private void BuildTable(RenderTreeBuilder table)
    {
        // The five header cells match the five cells of each row. The CSS hides some of them by
        // position on narrow screens.
        table.OpenElement(301, "thead");
        table.OpenElement(302, "tr");
        table.AddMarkupContent(303, "<th style=\"width: 80px;\"></th>");
        table.OpenElement(304, "th");
        table.AddContent(305, L["Identifiers"]);
        table.CloseElement();
        table.OpenElement(307, "th");
        table.AddAttribute(308, "style", "width: 180px;");
        table.AddContent(309, L["Contact"]);
        table.CloseElement();
        table.OpenElement(311, "th");
        table.AddAttribute(312, "style", "width: 300px;");
        table.AddContent(313, L["AccountInfo"]);
        table.CloseElement();
        table.OpenElement(315, "th");
        table.AddContent(316, L["Comment"]);
        table.CloseElement();
        table.CloseElement();
        table.CloseElement();

        table.OpenElement(318, "tbody");
        for (int i = 0; i < _Lines.Count; i++)
        {
            // Copied so each row's handlers and element capture keep their own index, as in the
            // register rows.
            int index = i;
            CustomerLine line = _Lines[index];

            table.OpenElement(319, "tr");
            table.AddAttribute(320, "class", RowClass(index, line));
            table.AddAttribute(321, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(index)));
            // Clicking highlights the row and double-clicking opens the detail dialog.
            table.AddAttribute(322, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(line)));

            table.OpenElement(323, "td");
            table.AddAttribute(324, "class", "cm-loupe");
            table.OpenElement(325, "div");
            // The capture sits on the wrapper div inside the first cell, which is the element
            // MoveAsync scrolls into view.
            table.AddElementReferenceCapture(326, element => _RowRefs[index] = element);
            table.OpenComponent<MudIconButton>(327);
            table.AddComponentParameter(328, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
            // The search icon uses the primary colour on the highlighted row.
            table.AddComponentParameter(329, "Color", index == _Selected ? Color.Primary : Color.Default);
            table.AddComponentParameter(330, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(line)));
            table.AddComponentParameter(331, "aria-label", (string)L["CustomerCard"]);
            table.CloseComponent();
            table.CloseElement();
            table.CloseElement();

            table.OpenElement(333, "td");
            table.OpenElement(334, "div");
            table.AddAttribute(335, "class", "cm-pair cm-num");
            table.OpenElement(336, "span");
            table.AddContent(337, line.AccountNumber);
            table.CloseElement();
            table.OpenElement(338, "span");
            table.AddContent(339, line.IsSociety ? (string)L["SocietyTag"] : "");
            table.CloseElement();
            table.CloseElement();
            table.OpenElement(341, "div");
            table.AddAttribute(342, "class", "cm-pair cm-name");
            table.OpenElement(343, "span");
            table.AddAttribute(344, "class", "font-weight-bold");
            table.AddContent(345, CustomerIdentity(line));
            table.CloseElement();
            table.OpenElement(346, "span");
            // Status values of 5 and above get the inactive tag, the same rows that RowClass greys
            // out.
            table.AddContent(347, (int)line.Status >= 5 ? (string)L["InactiveTag"] : "");
            table.CloseElement();
            table.CloseElement();
            table.OpenElement(349, "div");
            table.AddAttribute(350, "class", "cm-small");
            table.AddContent(351, line.PrimaryAddressLine1);
            table.CloseElement();
            table.OpenElement(353, "div");
            table.AddAttribute(354, "class", "cm-pair cm-small cm-city");
            table.OpenElement(355, "span");
            table.AddContent(356, (line.PrimaryAddressPostalCode + " " + line.PrimaryAddressCity).Trim());
            table.CloseElement();
            table.OpenElement(357, "span");
            // The advertising option appears after "D : " only when it has a value.
            table.AddContent(358, line.AdvertisingOption.HasValue ? "D : " + line.DisplayAdvertisingOption : "");
            table.CloseElement();
            table.CloseElement();
            table.CloseElement();

            table.OpenElement(360, "td");
            table.OpenElement(361, "div");
            table.AddContent(362, line.Login);
            table.CloseElement();
            table.OpenElement(364, "div");
            table.AddAttribute(365, "class", "cm-small");
            table.AddContent(366, line.AllPhones);
            table.CloseElement();
            table.OpenElement(368, "div");
            table.AddAttribute(369, "class", "cm-small cm-wrap");
            table.AddContent(370, line.AllEmails);
            table.CloseElement();
            table.CloseElement();

            table.OpenElement(372, "td");
            table.OpenElement(373, "div");
            table.AddAttribute(374, "class", "cm-info");
            table.OpenElement(375, "span");
            table.AddContent(376, L["LastVisit"]);
            table.CloseElement();
            table.OpenElement(377, "span");
            // A missing last visit date renders as empty.
            table.AddContent(378, line.LastVisitDate?.ToString("dd/MM/yyyy"));
            table.CloseElement();
            table.CloseElement();
            table.OpenElement(380, "div");
            table.AddAttribute(381, "class", "cm-info");
            table.OpenElement(382, "span");
            // Without the licence, the option label is blank while OptionText still shows rewards.
            table.AddContent(383, _CustomerAccountLicence ? (string)L["Option"] : "");
            table.CloseElement();
            table.OpenElement(384, "span");
            table.AddContent(385, OptionText(line));
            table.CloseElement();
            table.CloseElement();

            if (_CustomerAccountLicence)
            {
                table.OpenElement(386, "div");
                table.AddAttribute(387, "class", "cm-info cm-balance-row");
                table.OpenElement(388, "span");
                table.AddContent(389, L["Balance"]);
                table.CloseElement();
                table.OpenElement(390, "span");
                table.AddAttribute(391, "class", line.AccountBalance < 0 ? "mud-error-text" : "");
                table.AddContent(392, Currency.Format(line.AccountBalance));
                table.CloseElement();
                table.CloseElement();
            }

            // In the table, the to-invoice row depends only on IsDiffPayment. A null amount due
            // shows an empty value.
            if (line.IsDiffPayment)
            {
                table.OpenElement(393, "div");
                table.AddAttribute(394, "class", "cm-info cm-balance-row");
                table.OpenElement(395, "span");
                table.AddContent(396, L["ToInvoiceCaps"]);
                table.CloseElement();
                table.OpenElement(397, "span");
                table.AddAttribute(398, "class", AccountSign.ToBillClass(line.SessionTotalDue));
                table.AddContent(399, line.SessionTotalDue is decimal due ? Currency.Format(AccountSign.Due(due)) : null);
                table.CloseElement();
                table.CloseElement();
            }

            // The limit row appears when FillLimitsAsync (or the server) gave a value. It is
            // absent when no own or default limit applies.
            if (line.AuthorizedOutstanding is decimal limit)
            {
                table.OpenElement(400, "div");
                table.AddAttribute(401, "class", "cm-info cm-balance-row");
                table.OpenElement(402, "span");
                table.AddContent(403, L["Limit"]);
                table.CloseElement();
                table.OpenElement(404, "span");
                table.AddContent(405, Currency.Format(limit));
                table.CloseElement();
                table.CloseElement();
            }

            table.CloseElement();

            table.OpenElement(407, "td");
            // The comment block is rendered only for non-blank SystemInfo, which leaves an empty
            // cell that the narrow layout hides through td:empty.
            if (!string.IsNullOrWhiteSpace(line.SystemInfo))
            {
                table.OpenElement(408, "div");
                table.AddAttribute(409, "class", "cm-comment");
                table.AddContent(410, line.SystemInfo);
                table.CloseElement();
            }
            table.CloseElement();

            table.CloseElement();
        }
        table.CloseElement();
    }

    /// <summary>
    /// Layout rules for all modes. cm-body is a one-column grid: the list, a 44 px footer and a 38
    /// px input field, plus a fourth row for the keyboard when it is expanded. Between 720 and 959
    /// px the comment column is hidden. Below 720 px each table row becomes a stacked grid block.
    /// Short landscape screens keep only identity and the search icon. Register and picker rows use
    /// fixed heights and flex layouts with margins between items.
    /// </summary>
    private const string Styles = """
<style>
    /* Une seule colonne : la liste prend toute la largeur (le défilement tactile suffit ; les flèches ▲▼ sont retirées, décision de Nadia du 03/10 ;
       MoveAsync reste pour les touches fléchées du clavier). Le bandeau du bas fait 44 px : le texte respire et la barre de défilement horizontale ne le touche pas. */
    .cm-body { display: grid; grid-template-columns: minmax(0, 1fr); grid-template-rows: minmax(0, 1fr) 44px 38px; padding: 0 4px; flex: 1; min-height: 0; min-width: 0; }
    .cm-keyboard-open { grid-template-rows: minmax(0, 1fr) 44px 38px auto; }
    .cm-picker > div:first-child { height: 44px !important; }
    .cm-picker > div:first-child button { min-height: 44px; }
    .cm-body > .ki-field { grid-column: 1; grid-row: 3; }
    .cm-list { grid-column: 1; grid-row: 1; overflow-y: auto; min-height: 0; min-width: 0; }
    .cm-table .mud-table-container { overflow: visible; }
    .cm-footer { grid-column: 1; grid-row: 2; display: flex; align-items: center; padding: 0 8px 6px; font-weight: 700; flex-wrap: wrap; }
    .cm-footer > * { white-space: nowrap; margin-right: 24px; }
    .cm-totals { font-weight: 400; }
    .cm-totals > span { font-weight: 700; }
    .cm-keyboard { grid-column: 1; grid-row: 4; align-self: end; margin-top: 0; }
    .cm-table td { vertical-align: top; height: 64px; box-sizing: border-box; padding: 4px 8px; font-size: 13px; line-height: 14px; }
    .cm-table th { font-weight: 700; height: 44px; }
    .cm-table tr { cursor: pointer; }
    .cm-loupe { text-align: center; vertical-align: middle !important; }
    .cm-small { font-size: 11px; }
    .cm-wrap { white-space: normal; word-break: break-all; }
    .cm-pair, .cm-info { display: flex; justify-content: space-between; }
    .cm-pair > span + span { margin-left: 6px; }
    .cm-info > span:first-child { width: 140px; flex: none; }
    .cm-comment { background: GreenYellow; color: black; padding: 2px 4px; white-space: normal; max-height: 32px; overflow: hidden; }
    .cm-inactive td { background: Silver; }
    .cm-selected td { background: var(--mud-palette-action-default-hover); }
    .cm-keyboard-open .cm-table td > div { white-space: nowrap; overflow: hidden; text-overflow: ellipsis; }
    .cm-keyboard-open .cm-pair > span { min-width: 0; overflow: hidden; text-overflow: ellipsis; }

    /* MudBlazor pose « .mud-simple-table table thead { display: table-header-group } » : le préfixe ci-dessous, plus précis, est
       nécessaire pour que ces règles l'emportent. */

    /* De 720 à 959 px (PAX, tablette portrait) : le tableau, sans la colonne Commentaire, aux colonnes resserrées. */
    @media (min-width: 720px) and (max-width: 959px) {
        .cm-table.mud-simple-table table th:nth-child(5), .cm-table.mud-simple-table table td:nth-child(5) { display: none; }
        .cm-table.mud-simple-table table th:nth-child(3) { width: 150px; }
        .cm-table.mud-simple-table table th:nth-child(4) { width: 200px; }
        .cm-info > span:first-child { width: auto; margin-right: 8px; white-space: nowrap; }
    }

    /* Téléphone et petite tablette, sous 720 px (la Blackview en portrait tombe autour de 600 px CSS) : une fiche par client, le tableau devient une pile de blocs (nom, contact, solde ; code et ville dessous). */
    @media (max-width: 719px) {
        .cm-table.mud-simple-table table, .cm-table.mud-simple-table table tbody { display: block; width: 100%; }
        .cm-table.mud-simple-table table thead { display: none; }
        .cm-table.mud-simple-table table tbody tr { display: grid; grid-template-columns: 44px minmax(0, 1fr); padding: 4px 0; border-bottom: 1px solid var(--mud-palette-lines-default); }
        .cm-table.mud-simple-table table tbody td { display: block; grid-column: 2; height: auto; padding: 0 4px; border: 0; min-width: 0; }
        .cm-table.mud-simple-table table tbody td:empty { display: none; }
        .cm-table.mud-simple-table table tbody td.cm-loupe { grid-column: 1; grid-row: 1 / span 4; }
        .cm-table.mud-simple-table table .cm-loupe button { width: 44px; height: 44px; padding: 0; }
        .cm-table.mud-simple-table table tbody td:nth-child(2) { display: flex; flex-direction: column; }
        .cm-name { order: 1; font-size: 15px; line-height: 20px; }
        .cm-num { order: 2; }
        .cm-city { order: 3; }
        .cm-table.mud-simple-table table td:nth-child(2) > .cm-small:not(.cm-city) { display: none; }
        .cm-table.mud-simple-table table td:nth-child(3) > div:first-child { display: none; }
        .cm-table.mud-simple-table table td:nth-child(4) > .cm-info:not(.cm-balance-row) { display: none; }
        .cm-info > span:first-child { width: auto; }
        .cm-pair, .cm-info { white-space: nowrap; overflow: hidden; }
        .cm-pair > span, .cm-info > span { overflow: hidden; text-overflow: ellipsis; }
    }

    /* Téléphone en paysage (largeur de 600 px et plus mais peu de hauteur) : le tableau compact, identité et loupe seulement. */
    @media (min-width: 720px) and (max-height: 480px) {
        .cm-table.mud-simple-table table { table-layout: fixed; width: 100%; }
        .cm-table.mud-simple-table table thead, .cm-table.mud-simple-table table td:nth-child(n+3), .cm-table.mud-simple-table table td:nth-child(2) > .cm-small { display: none; }
        .cm-table.mud-simple-table table td { height: 44px; padding: 0 4px; }
        .cm-table.mud-simple-table table td:first-child { width: 44px; }
        .cm-table.mud-simple-table table .cm-loupe button { width: 44px; height: 44px; padding: 0; }
        .cm-pair { height: 21px; line-height: 21px; white-space: nowrap; overflow: hidden; }
        .cm-pair > span { overflow: hidden; text-overflow: ellipsis; }
    }

    /* Disposition de la caisse : en-tête RETOUR / titre / GESTION / CLIENT PRO / NOUVEAU, trois colonnes comme SearchCustomerView, CHOISIR par ligne. Pas de gap flexbox (Chromium 80). */
    .cm-page.cm-register > div:first-child { height: 56px !important; }
    .cm-reg-head { display: flex; align-items: stretch; flex-shrink: 0; padding: 4px 6px; box-sizing: border-box; border-bottom: 1px solid var(--mud-palette-lines-default, #ddd); background: var(--mud-palette-background-gray, #f5f5f5); }
    .cm-reg-head > button { flex: 0 0 auto; min-width: 104px; min-height: 48px; margin-left: 6px; padding: 0 14px; font: inherit; font-weight: 700; border: 1px solid var(--mud-palette-lines-default, #bbb); border-radius: 8px; background: var(--mud-palette-surface, #fff); color: var(--mud-palette-text-primary, #111); cursor: pointer; touch-action: manipulation; }
    .cm-reg-head > button:disabled { opacity: .5; }
    .cm-reg-head > button:active, .cm-reg-head > button.p-press { background: var(--mud-palette-action-default-hover, rgba(0, 0, 0, .14)); }
    .cm-reg-head > .cm-reg-back { margin-left: 0; display: flex; align-items: center; justify-content: center; }
    .cm-reg-back svg { width: 22px; height: 22px; margin-right: 6px; fill: currentColor; }
    .cm-reg-head > .cm-reg-new { border-color: transparent; background: var(--mud-palette-primary, #2e7caf); color: var(--mud-palette-primary-text, #fff); }
    .cm-reg-title { flex: 1 1 0; min-width: 0; display: flex; flex-direction: column; justify-content: center; text-align: center; overflow: hidden; }
    .cm-reg-title strong { font-size: 18px; line-height: 22px; }
    .cm-reg-title span { font-size: 12px; line-height: 14px; opacity: .8; white-space: nowrap; overflow: hidden; text-overflow: ellipsis; }
    .cm-reg-cols { display: flex; position: sticky; top: 0; z-index: 1; padding: 6px 8px; box-sizing: border-box; font-weight: 700; background: var(--mud-palette-background-gray, #f0f0f0); border-bottom: 1px solid var(--mud-palette-lines-default, #ddd); }
    .cm-reg-cols > span:nth-child(1) { flex: 34 1 0; }
    .cm-reg-cols > span:nth-child(2) { flex: 28 1 0; }
    .cm-reg-cols > span:nth-child(3) { flex: 28 1 0; }
    .cm-reg-cols > span:nth-child(4) { flex: 0 0 112px; }
    .cm-reg-row { display: flex; align-items: stretch; min-height: 76px; padding: 4px 8px; box-sizing: border-box; border-bottom: 1px solid var(--mud-palette-lines-default, #ddd); background: var(--mud-palette-surface, #fff); cursor: pointer; font-size: 13px; line-height: 16px; }
    .cm-reg-row.cm-reg-selected { background: var(--mud-palette-action-default-hover, rgba(0, 0, 0, .08)); }
    .cm-reg-row.cm-reg-off { background: Silver; color: #222; }
    .cm-reg-id { flex: 34 1 0; min-width: 0; }
    .cm-reg-contact { flex: 28 1 0; min-width: 0; margin-left: 8px; }
    .cm-reg-info { flex: 28 1 0; min-width: 0; margin-left: 8px; }
    .cm-reg-id > div, .cm-reg-contact > div, .cm-reg-info > div { overflow: hidden; text-overflow: ellipsis; white-space: nowrap; }
    .cm-reg-name { font-weight: 700; }
    .cm-reg-small { font-size: 11px; line-height: 14px; }
    .cm-reg-wrap { white-space: normal !important; word-break: break-all; }
    .cm-reg-pair { display: flex; justify-content: space-between; }
    .cm-reg-pair > span + span { margin-left: 6px; }
    .cm-reg-choose { flex: 0 0 104px; align-self: center; margin-left: 8px; min-height: 48px; padding: 0 8px; font: inherit; font-weight: 700; border: 0; border-radius: 8px; background: var(--mud-palette-primary, #2e7caf); color: var(--mud-palette-primary-text, #fff); cursor: pointer; touch-action: manipulation; }
    .cm-reg-choose:disabled { opacity: .5; }

    .cm-picker { height: 100% !important; max-height: 100% !important; }
    .cm-picker .cm-body { grid-template-columns: minmax(0, 1fr); }
    .cm-picker .ki-field, .cm-picker .cm-footer, .cm-picker .cm-keyboard { grid-column: 1; }
    .cm-picker-head { display: flex; align-items: stretch; flex-shrink: 0; padding: 4px 2px; border-bottom: 1px solid var(--mud-palette-lines-default, #ddd); background: var(--mud-palette-background-gray, #f5f5f5); }
    .cm-picker-head > button { flex: 1 1 0; min-width: 0; height: 48px; margin: 0 2px; padding: 2px; font: inherit; font-size: 12px; line-height: 14px; border: 1px solid var(--mud-palette-lines-default, #bbb); border-radius: 8px; background: var(--mud-palette-surface, #fff); color: var(--mud-palette-text-primary, #1e1e2e); cursor: pointer; touch-action: manipulation; }
    .cm-picker-head > button:disabled { opacity: .5; }
    /*  Appui : `:active` ne s'applique pas sur Chromium 80 (voir pad.html), la classe p-press posée par son shim tactile le remplace.  */
    .cm-picker-head > button:active, .cm-picker-head > button.p-press { background: var(--mud-palette-action-default-hover, rgba(0, 0, 0, .14)); }
    .cm-picker-head > button[aria-pressed="true"] { border-color: var(--mud-palette-primary, #2e7caf); background: var(--mud-palette-primary, #2e7caf); color: var(--mud-palette-primary-text, #fff); }
    .cm-picker-head svg { display: block; width: 22px; height: 22px; margin: 0 auto; fill: currentColor; }
    .cm-picker-head span { display: block; overflow: hidden; text-overflow: ellipsis; white-space: nowrap; }
    .cm-pick-row { display: flex; flex-direction: column; justify-content: center; width: 100%; height: 56px; padding: 2px 8px; border: 0; border-bottom: 1px solid var(--mud-palette-lines-default, #ddd); background: var(--mud-palette-surface, #fff); color: var(--mud-palette-text-primary, #1e1e2e); font: inherit; font-size: var(--mud-typography-body2-size, 14px); line-height: 16px; text-align: left; cursor: pointer; touch-action: manipulation; }
    .cm-pick-row > * { overflow: hidden; text-overflow: ellipsis; white-space: nowrap; }
    /*  Chromium 80 (terminaux) ne sait pas faire d'un bouton un conteneur flex : les lignes y restent en ligne, et le trait
        de suspension ne s'applique qu'à un bloc. L'en-tête en gras garde son display:flex, il n'est pas un bouton.  */
    .cm-pick-row > span { display: block; }
    .cm-pick-row.cm-picked { background: var(--mud-palette-action-default-hover, rgba(0, 0, 0, .08)); }
    .cm-pick-entry { display: flex; height: 56px; }
    .cm-pick-entry .cm-pick-row { flex: 1; min-width: 0; }
    .cm-pick-heading { display: flex; justify-content: space-between; }
    .cm-pick-heading > span:first-child { overflow: hidden; text-overflow: ellipsis; }
    .cm-balance { flex-shrink: 0; margin-left: 4px; font-size: 12px; }
    .cm-debit { color: var(--mud-palette-error, #c62828); }
    .cm-card-button { flex: 0 0 36px; padding: 0; border: 0; border-bottom: 1px solid var(--mud-palette-lines-default, #ddd); background: var(--mud-palette-surface, #fff); color: var(--mud-palette-text-secondary, #555); cursor: pointer; touch-action: manipulation; }
    .cm-pick-msg { margin: 0; padding: 8px; }
    .cm-pick-more { width: 100%; height: 44px; border: 0; background: none; color: inherit; font: inherit; cursor: pointer; touch-action: manipulation; }
</style>
""";
}
