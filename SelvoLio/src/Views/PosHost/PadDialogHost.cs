/*
 * Keeps the open/closed state of every overlay a point-of-sale page can show and decides whether a
 * new one may open. Each TryShow method checks a gate built on IsBaseLayerFree, reachability or
 * the attached kiosk, stores the view model or request, restarts OpenWatch and raises Changed so a
 * listener can re-render. Each Close method clears its slot and raises Changed. Messages and
 * choices opened while another message or choice is up are queued and shown one at a time as each
 * closes, and a message can close itself after a countdown. TryHandleBack sends the back action to
 * the topmost open overlay in a fixed priority order.
 */
using System.Diagnostics;
using System.Text.Json;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;

namespace SelvoLio.Views.PosHost;
public sealed class PadDialogHost
{
    /// <summary>
    /// Set by TryShowCustomerSearch and cleared by TryShowCustomerCard, so only a search hands a
    /// selection back when the drawer closes.
    /// </summary>
    private Action<CustomerSelection>? _CustomerCallback;

    /// <summary>
    /// Set only by TryShowCustomerCard, invoked through RunCustomerOperationAsync and cleared by
    /// CloseCustomerSearch; while null that method returns a completed task.
    /// </summary>
    private Func<CustomerLine, string, Task>? _CustomerOperation;

    private Func<SalesOrder, Task>? _CustomerTicket;

    /// <summary>
    /// The message, choice and keyboard callbacks are each stored when their dialog opens; the
    /// matching Close method takes and clears the callback before invoking it, so each result is
    /// delivered at most once.
    /// </summary>
    private Action<bool?>? _MessageCallback;

    private Action<bool?, ChoiceItem?>? _ChoiceCallback;

    private Action<bool?, string?>? _KeyboardCallback;

    /// <summary>
    /// Deferred openings of messages and choices; ShowNextDialog runs one of them each time a
    /// message or choice closes.
    /// </summary>
    private readonly Queue<Action> _PendingDialogs = new();

    /// <summary>
    /// Source of the running auto-close countdown; CloseMessage cancels it so the loop of a message
    /// that is already closed stops.
    /// </summary>
    private CancellationTokenSource? _MessageCountdown;

    public static bool BlazorUnverifiedDialogs => SystemConfig.IsDevMode;
    public bool IsMounted { get; set; }
    public bool IsOnScreen { get; set; }
    /// <summary>
    /// With a kiosk attached this is false, so every gate built on it refuses; only the kiosk paths
    /// (TryShowDialog, TryShowKeyboard, TryShowToast) can still open something.
    /// </summary>
    private bool IsReachable => IsOnScreen && !IsKioskAttached && !DialogService.IsNativeOverlayVisible;

    public bool IsKioskAttached { get; private set; }
    /// <summary>
    /// Attaching makes IsReachable false, which blocks every CanTake-based opening until the kiosk
    /// is detached.
    /// </summary>
    public void AttachKiosk(bool isAttached) => IsKioskAttached = isAttached;

    /// <summary>
    /// KIOSK peut prendre la visière véritable : visière totalement libre, aussi pour le
    /// clavier d'HUB (<see cref="TryShowKeyboard"/> l'autorise à l'attachement).
    /// </summary>
    private bool CanKioskTake => IsKioskAttached
        && !DialogService.IsNativeOverlayVisible
        && Message is null && Choice is null && Keyboard is null;

    /// <summary>
    /// Polls every 100 ms until CanKioskTake holds or the timeout passes, and returns without
    /// telling which. A caller must check the state again afterwards. Example: a 1 s timeout gives
    /// about ten polls at most. With no kiosk attached it returns at once.
    /// </summary>
    public async Task WaitUntilKioskCanTakeAsync(TimeSpan timeout)
    {
        if (!IsKioskAttached) return;
        DateTime deadline = DateTime.UtcNow + timeout;
        while (!CanKioskTake && DateTime.UtcNow < deadline)
        {
            await Task.Delay(100);
        }
    }

    /// <summary>
    /// Toast de la borne : sans abonné, ou sans borne attachée ni hôte atteignable,
    /// refus, l'appelant le traite lui-même.
    /// </summary>
    public event Action<string>? ToastRequested;
    /// <summary>
    /// Refuses when nothing subscribes to ToastRequested, or when no kiosk is attached and the host
    /// is not reachable. With a kiosk attached the toast is raised even while the page is off
    /// screen.
    /// </summary>
    public bool TryShowToast(string message)
    {
        if (ToastRequested == null || (!IsKioskAttached && !IsReachable)) return false;
        ToastRequested(message);
        return true;
    }

    public event Action? Changed;

    public ColorPalette? Palette { get; private set; }

    /// <summary>
    /// A null palette keeps the previous one, so an overlay whose view model carries no palette
    /// reuses the last palette applied.
    /// </summary>
    public void UsePalette(ColorPalette? palette)
    {
        if (palette != null) Palette = palette;
    }

    public MessageRequest? Message { get; private set; }

    public ChoiceRequest? Choice { get; private set; }

    public bool CustomerSearchVisible { get; private set; }

    public CarreTabLoginOverlayViewModel? Connection { get; private set; }

    /// <summary>
    /// Connection is not part of IsBaseLayerFree, so messages, choices, the keyboard, modifiers,
    /// adjectives and partial payments can still open over it. While it is open, every
    /// CanTake-based gate refuses until CloseConnection.
    /// </summary>
    public bool TryShowConnection(CarreTabLoginOverlayViewModel viewModel)
    {
        if (!CanTake || Connection != null)
        {
            return false;
        }

        Connection = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseConnection()
    {
        Connection = null;
        Changed?.Invoke();
    }

    public HostedDialog? Hosted { get; private set; }

    /// <summary>
    /// Back wraps the caller's handler around the view model built at opening, so TryHandleBack can
    /// call it without knowing the view model type.
    /// </summary>
    public sealed record HostedDialog(Type Component, IDictionary<string, object?> Parameters, Action Back);

    /// <summary>
    /// With overPreview the dialog may open only while a MultiText is showing and nothing is hosted
    /// yet; otherwise the usual CanTake applies. create runs only after the gate passes.
    /// </summary>
    public bool TryShowHosted<TVm>(Type component, Func<TVm> create, Action<TVm> back, bool overPreview = false) where TVm : class
    {
        if (overPreview ? !CanTakeOverPreview : !CanTake)
        {
            return false;
        }

        TVm viewModel = create();
        // The view model is passed under the key Vm, so the rendering side has to read that key.
        Hosted = new HostedDialog(component, new Dictionary<string, object?> { ["Vm"] = viewModel }, () => back(viewModel));
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    /// <summary>
    /// Dépôt de conditionnements déclenché d'une autre modale aérienne :
    /// accepté pendant un multi-texte (il y revient en fermant).
    /// </summary>
    private bool CanTakeOverPreview => IsMounted && IsReachable && Hosted is null && MultiText is not null;

    /// <summary>
    /// Closes only when the hosted dialog is of the given component type, so a caller cannot close
    /// a different hosted dialog that opened in the meantime.
    /// </summary>
    public bool CloseHostedOf(Type component)
    {
        if (Hosted?.Component != component)
        {
            return false;
        }

        CloseHosted();
        return true;
    }

    public void CloseHosted()
    {
        Hosted = null;
        Changed?.Invoke();
    }

    /// <summary>
    /// Public setter: while true, CloseCustomerSearch ignores every exit that carries no login, so
    /// only a result can close the drawer.
    /// </summary>
    public bool CustomerSearchSaving { get; set; }

    public string? CustomerForLabel { get; private set; }

    /// <summary>
    /// Accès caisse au catalogue et aux clients, exposé par l'hôte
    /// (<c>PadCustomerModal.OpenManage</c>).
    /// </summary>
    public Func<Task>? CustomerManage { get; private set; }

    /// <summary>
    /// The callback gets null when the drawer closes without a selection. CanTake requires the
    /// drawer to be closed, and closing clears every card mode, so a search always starts without a
    /// customer card. The access, manage, fidelity and discount flags are left as the last customer
    /// card set them.
    /// </summary>
    public bool TryShowCustomerSearch(Action<CustomerSelection?> callback, string? forLabel = null, Func<Task>? manage = null)
    {
        if (!CanTake)
        {
            return false;
        }

        CustomerSearchVisible = true;
        CustomerSearchSaving = false;
        CustomerForLabel = forLabel;
        CustomerManage = manage;
        _CustomerCallback = callback;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    /// <summary>
    /// Fiche client affichée dans le tiroir commun ; null hors carte client.
    /// </summary>
    public CustomerLine? CustomerCardLine { get; private set; }

    public bool CustomerCardEditing { get; private set; }

    /// <summary>
    /// Only a change of this counter matters; RefreshCustomerAccount bumps it together with
    /// Changed, and the drawer stays open.
    /// </summary>
    public int CustomerAccountVersion { get; private set; }

    /// <summary>
    /// Recharge le compte tardif enregistré dans le tiroir, restitué par l'historique et repris par le paiement.
    /// </summary>
    public void RefreshCustomerAccount()
    {
        // Overflow is not guarded; the counter only needs to differ from the last value a listener
        // saw.
        CustomerAccountVersion++;
        Changed?.Invoke();
    }

    public int CustomerCardVersion { get; private set; }

    /// <summary>
    /// Recharge le client résolu et le paiement compte/crédit sans fermer le tiroir.
    /// </summary>
    public void RefreshCustomerCard()
    {
        CustomerCardVersion++;
        Changed?.Invoke();
    }

    /// <summary>
    /// Action de l'opérateur sur la fiche en cours, paiement ou ouverture d'un compte tardif.
    /// </summary>
    public Task RunCustomerOperationAsync(CustomerLine line, string kind)
        => _CustomerOperation?.Invoke(line, kind) ?? Task.CompletedTask;

    /// <summary>
    /// Ouvre un ticket historique depuis la fiche sans perdre le contexte client.
    /// </summary>
    public Task OpenCustomerTicketAsync(SalesOrder order)
        => _CustomerTicket?.Invoke(order) ?? Task.CompletedTask;

    /// <summary>
    /// Historique des tickets d'un client, côté bureau : mode Tickets du même
    /// tiroir.
    /// </summary>
    public CustomerLine? CustomerTicketsLine { get; private set; }

    /// <summary>
    /// Checks no gate and clears no other mode: it switches the open drawer into ticket history,
    /// and CloseCustomerTickets or CloseCustomerSearch leaves it.
    /// </summary>
    public void ShowCustomerTickets(CustomerLine line)
    {
        CustomerTicketsLine = line;
        Changed?.Invoke();
    }

    public void CloseCustomerTickets()
    {
        CustomerTicketsLine = null;
        Changed?.Invoke();
    }

    /// <summary>
    /// Mode Fidélité du tiroir carte client sur le bureau : points du client
    /// ajustés depuis la caisse.
    /// </summary>
    public CustomerLine? CustomerFidelityLine { get; private set; }

    /// <summary>
    /// Accès fidélité et remises, fixés à l'ouverture de la carte client.
    /// </summary>
    public bool CustomerFidelityAllowed { get; private set; }

    public bool CustomerDiscountAllowed { get; private set; }

    public void ShowCustomerFidelity(CustomerLine line)
    {
        CustomerFidelityLine = line;
        Changed?.Invoke();
    }

    public void CloseCustomerFidelity()
    {
        CustomerFidelityLine = null;
        Changed?.Invoke();
    }

    /// <summary>
    /// Ouvre la carte client : le tiroir commun
    /// (<see cref="CustomerSearchVisible"/>) affiche alors la fiche du client
    /// en lecture, ou en édition (par <see cref="CustomerCardEditing"/>).
    /// </summary>
    public bool TryShowCustomerCard(CustomerLine line, bool startEditing = false, bool allowed = true, bool canManage = true, Func<CustomerLine, string, Task>? operation = null, Func<SalesOrder, Task>? ticket = null, bool fidelity = false, bool discount = false)
    {
        // Uses the same drawer as the search, so it needs the same CanTake gate and fails while
        // another overlay is up.
        if (!CanTake)
        {
            return false;
        }
        // The fidelity, discount, access and manage flags are set only here; CloseCustomerSearch
        // leaves them as they are.
        CustomerFidelityAllowed = fidelity;
        CustomerDiscountAllowed = discount;

        CustomerCardLine = line;
        CustomerCardEditing = startEditing;
        // Même tiroir que la recherche : accès désactivé = lecture seule.
        CustomerAccessAllowed = allowed;
        CustomerCanManage = canManage;
        _CustomerOperation = operation;
        _CustomerTicket = ticket;
        CustomerSearchVisible = true;
        CustomerSearchSaving = false;
        // A card has no selection to return, so clearing the callback makes closing the card
        // notify nobody.
        _CustomerCallback = null;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    /// <summary>
    /// Historique des opérations enregistrées du client, plus large que le compte actif.
    /// </summary>
    public CustomerLine? CustomerAccountLine { get; private set; }

    public void ShowCustomerAccount(CustomerLine line)
    {
        CustomerAccountLine = line;
        Changed?.Invoke();
    }

    public void CloseCustomerAccount()
    {
        CustomerAccountLine = null;
        Changed?.Invoke();
    }

    public void CloseCustomerSearch(string? login, Customer? createdCustomer = null)
    {
        // Saisie « profil intermittent » en cours : la (re)saisie ne peut pas
        // s'interrompre ; les voies de sortie (fermer, backdrop, Back) restent
        // neutres. Seul un résultat (client choisi ou créé) ferme.
        if (CustomerSearchSaving && login == null)
        {
            return;
        }

        // Every drawer mode and its handlers are reset before anything is reported, so the next
        // opening starts empty.
        CustomerCardLine = null;
        CustomerAccountLine = null;
        CustomerTicketsLine = null;
        CustomerFidelityLine = null;
        _CustomerOperation = null;
        _CustomerTicket = null;
        CustomerCardEditing = false;
        CustomerForLabel = null;
        CustomerManage = null;
        CustomerSearchVisible = false;
        CustomerSearchSaving = false;
        // The callback is taken and cleared before Changed and before it runs, so it can reopen
        // the drawer without being overwritten or called twice.
        Action<CustomerSelection?>? callback = _CustomerCallback;
        _CustomerCallback = null;
        Changed?.Invoke();
        // A null login reports null (cancelled). Otherwise the selection carries the login and, if
        // one was created, the new customer.
        callback?.Invoke(login == null ? null : new CustomerSelection(login, createdCustomer));
    }

    /// <summary>
    /// Sélection client d'une saisie modale : le code saisi et, le cas
    /// échéant, le client créé sur place (« profil client intermittent ») pour
    /// que l'appelant l'applique sans nouvelle recherche.
    /// </summary>
    public sealed record CustomerSelection(string Login, Customer? CreatedCustomer = null);

    /// <summary>
    /// Commentaire ligne/commande, posé par l'appelant à chaque ouverture.
    /// </summary>
    public PosCommentOverlayViewModel? Comment { get; private set; }

    public KeyboardRequest? Keyboard { get; private set; }

    public SalesOrderGuestInputOverlayViewModel? Guest { get; private set; }

    /// <summary>
    /// Sélection d'un autre vendeur.
    /// </summary>
    public UserSelectOverlayViewModel? UserSelect { get; private set; }

    /// <summary>
    /// UserSelect is not part of IsBaseLayerFree, so its own null check is what prevents a second
    /// selector; an open selector does not block other CanTake openings.
    /// </summary>
    public bool TryShowUserSelect(UserSelectOverlayViewModel viewModel)
    {
        if (!CanTake || UserSelect != null)
        {
            return false;
        }

        UserSelect = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseUserSelect()
    {
        UserSelect = null;
        Changed?.Invoke();
    }

    /// <summary>
    /// Tries the overlays top-down: keyboard, message, choice, customer drawer, connection, a
    /// comment over a hosted dialog, then the hosted dialog, and so on down to the payment. Only
    /// the first match is acted on. It returns true whenever an overlay was found, even when
    /// nothing changed: the connection swallows Back, and self-handling children are left alone. It
    /// returns false only when nothing is open.
    /// </summary>
    public bool TryHandleBack()
    {
        if (Keyboard != null)
        {
            CloseKeyboard(false, null);
        }
        else if (Message != null)
        {
            CloseMessage(false);
        }
        else if (Choice != null)
        {
            CloseChoice(false, null);
        }
        else if (CustomerSearchVisible)
        {
            CloseCustomerSearch(null);
        }
        else if (Connection is { } connection)
        {
            // Premier provisionnement : la saisie manuelle se replie, la connexion reste obligatoire.
            if (connection.IsInitialSetup && connection.IsManualConnectionExpanded)
            {
                connection.ToggleManualConnectionCommand.Execute(null);
            }
        }
        else if (Hosted is not null && Comment is { } topComment)
        {
            // Le commentaire posé par-dessus la modale hébergée se ferme en premier.
            topComment.CloseCommand.Execute(null);
        }
        else if (Hosted is { } hosted)
        {
            // Runs the caller's back handler with the view model captured at opening; closing is
            // left to that handler.
            hosted.Back();
        }
        else if (MoneyBack is { } moneyBack)
        {
            // Back = Annuler.
            moneyBack.CancelCommand.Execute(null);
        }
        else if (Modifier != null || Adjective != null || Set != null || CardTransaction != null || CardPayment != null || CashAutomate != null)
        {
            // Enfants autonomes : le Back est traité dedans.
            return true;
        }
        else if (Comment is { } comment)
        {
            comment.CloseCommand.Execute(null);
        }
        else if (Guest is { } guest)
        {
            guest.CancelCommand.Execute(null);
        }
        else if (OrderName is { } orderName)
        {
            orderName.CancelCommand.Execute(null);
        }
        else if (UserSelect is { } userSelect)
        {
            userSelect.CancelCommand.Execute(null);
        }
        else if (PartialPayment is { } partialPayment)
        {
            partialPayment.CancelCommand.Execute(null);
        }
        else if (Calculator is { } calculator)
        {
            // Back = Annuler.
            calculator.CancelCommand.Execute(null);
        }
        else if (BarCode is { } barCode)
        {
            // Back = Annuler.
            barCode.CancelCommand.Execute(null);
        }
        else if (BoLogin is { } boLogin)
        {
            boLogin.CancelCommand.Execute(null);
        }
        else if (MultiText is { } multiText)
        {
            // Back = Annuler, comme « Fermer ».
            multiText.CancelCommand.Execute(null);
        }
        else if (TimeInput is { } timeInput)
        {
            timeInput.CancelCommand.Execute(null);
        }
        else if (InactivityWarning is { } inactivity)
        {
            // Back sur l'avertissement = « Je suis là ».
            inactivity.Respond(true);
        }
        else if (OtherPayment is { } otherPayment)
        {
            otherPayment.CancelCommand.Execute(null);
        }
        else if (PaymentSplit is { } paymentSplit)
        {
            paymentSplit.CloseCommand.Execute(null);
        }
        else if (OrderSplit is { } orderSplit)
        {
            orderSplit.CancelCommand.Execute(null);
        }
        else if (Payment is { } payment)
        {
            payment.CloseCommand.Execute(null);
        }
        else
        {
            // Nothing is open: the caller keeps its own default Back behaviour.
            return false;
        }

        return true;
    }

    public SalesOrderNameInputOverlayViewModel? OrderName { get; private set; }

    public PosDetailModifierOverlayViewModel? Modifier { get; private set; }

    public PosSetSessionViewModel? Set { get; private set; }

    public PosDetailAdjectiveOverlayViewModel? Adjective { get; private set; }

    public SalesOrderPaymentMoneyBackOverlayViewModel? MoneyBack { get; private set; }
    public PosPaymentOverlayViewModel? Payment { get; private set; }

    public ChoiceOverlayViewModel? OtherPayment { get; private set; }

    public CalculatorOverlayViewModel? Calculator { get; private set; }

    public CreditCartTransactionFormDialogModel? CardTransaction { get; private set; }

    public CreditCardTransactionOverlayViewModel? CardPayment { get; private set; }

    public CashAutomateOverlayViewModel? CashAutomate { get; private set; }

    public BarCodeInputOverlayViewModel? BarCode { get; private set; }

    public CarreBOLoginDialogModel? BoLogin { get; private set; }

    public MultiTextItemsDialogModel? MultiText { get; private set; }

    public TimeInputOverlayViewModel? TimeInput { get; private set; }

    /// <summary>
    /// Délai d'inactivité : (secondes restantes, message, réponse). Null au repos.
    /// </summary>
    public (int Seconds, string Message, Action<bool> Respond)? InactivityWarning { get; private set; }

    public PosPartialPaymentOverlayViewModel? PartialPayment { get; private set; }

    public PosOrderSplitOverlayViewModel? OrderSplit { get; private set; }

    /// <summary>
    /// Une scission à la fois, cohérent avec <see cref="CanTake"/>.
    /// </summary>
    public bool CanTakeOrderSplit => CanTake && OrderSplit is null;

    public PosPaymentSplitOverlayViewModel? PaymentSplit { get; private set; }

    /// <summary>
    /// Une scission du paiement ne s'ouvre pas par-dessus une autre scission
    /// du paiement ou de l'addition.
    /// </summary>
    public bool CanTakePaymentSplit => CanTake && PaymentSplit is null && OrderSplit is null;

    /// <summary>
    /// Does not go through CanTake, so a partial payment can open over base-layer overlays and over
    /// the connection, but never twice.
    /// </summary>
    public bool CanTakePartialPayment
        => IsMounted && IsReachable && PartialPayment is null;

    /// <summary>
    /// The connection blocks every CanTake gate, yet it sits outside IsBaseLayerFree, so messages
    /// and choices can still appear over it.
    /// </summary>
    public bool CanTake => IsBaseLayerFree && Connection is null;

    /// <summary>
    /// La modale passe seule pour le mode de commandes.
    /// </summary>
    public bool IsSaleAlone => CanTake
        && Keyboard is null && Modifier is null && Adjective is null && Set is null && UserSelect is null
        && Payment is null && PartialPayment is null && PaymentSplit is null && OrderSplit is null;

    /// <summary>
    /// Modifier, Adjective, Set, Payment, PartialPayment, both splits, UserSelect, Keyboard and
    /// Connection are left out on purpose to the extent that other gates stack over them; each of
    /// those has its own gate.
    /// </summary>
    private bool IsBaseLayerFree => IsMounted && IsReachable && Message is null && Choice is null && !CustomerSearchVisible
        && Hosted is null && Comment is null && Guest is null && OrderName is null && MoneyBack is null && OtherPayment is null
        && Calculator is null && CardTransaction is null && CardPayment is null && CashAutomate is null
        && BarCode is null && BoLogin is null && MultiText is null && TimeInput is null && InactivityWarning is null;

    /// <summary>Raisons du refus d'ouverture. Diagnostic, aucun effet de bord.</summary>
    public string CannotTakeReasons() =>
            $"IsMounted={IsMounted} IsOnScreen={IsOnScreen} KioskAttached={IsKioskAttached} NativeOverlay={DialogService.IsNativeOverlayVisible} " +
            $"Message={Message is not null} Choice={Choice is not null} Connection={Connection is not null} Hosted={Hosted is not null} Keyboard={Keyboard is not null} " +
            $"MultiText={MultiText is not null} BoLogin={BoLogin is not null} CustomerSearch={CustomerSearchVisible}";

    /// <summary>
    /// A set cannot open over a modifier, but a modifier (CanTakeModifier) can open over a set.
    /// </summary>
    public bool CanTakeSet => CanTake && Set is null && Modifier is null;

    /// <summary>
    /// Needs only mount, reachability and no other modifier, so a modifier opens over any
    /// base-layer overlay.
    /// </summary>
    public bool CanTakeModifier => IsMounted && IsReachable && Modifier is null;

    public bool CanTakeAdjective => IsMounted && IsReachable && Adjective is null;

    /// <summary>
    /// A payment waits until set, modifier and adjective editing are closed; a partial payment or
    /// split does not block it.
    /// </summary>
    public bool CanTakePayment => CanTake && Payment is null && Set is null && Modifier is null && Adjective is null;

    /// <summary>
    /// Restarted on each successful opening, including a queued dialog when it really shows;
    /// closing never resets it.
    /// </summary>
    public Stopwatch? OpenWatch { get; private set; }

    /// <summary>
    /// Seconds left before the current message closes itself; 0 when no countdown runs.
    /// </summary>
    public int MessageSecondsLeft { get; private set; }

    /// <summary>
    /// Queueing is allowed only when a message or choice is already up, because only their closing
    /// drains the queue. Example: a customer drawer with no message makes TryShowMessage return
    /// false instead of queueing.
    /// </summary>
    private bool CanQueueDialog => (Message is not null || Choice is not null) && ((IsMounted && IsReachable) || (IsKioskAttached && !DialogService.IsNativeOverlayVisible));

    /// <summary>
    /// Returns true both when shown now and when queued, so the callback can fire much later; the
    /// countdown starts only when the message actually shows.
    /// </summary>
    public bool TryShowMessage(MessageRequest request, Action<bool?> callback)
    {
        return TryShowDialog(() =>
        {
            Message = request;
            _MessageCallback = callback;
            StartMessageCountdown(request);
        });
    }

    public bool TryShowChoice(ChoiceRequest request, Action<bool?, ChoiceItem?> callback)
    {
        return TryShowDialog(() =>
        {
            Choice = request;
            _ChoiceCallback = callback;
        });
    }

    /// <summary>
    /// show runs now when the base layer is free or the kiosk can take the screen, otherwise later
    /// from the queue. Either way it restarts OpenWatch and raises Changed.
    /// </summary>
    private bool TryShowDialog(Action show)
    {
        if (IsBaseLayerFree || CanKioskTake)
        {
            show();
            OpenWatch = Stopwatch.StartNew();
            Changed?.Invoke();
            return true;
        }

        if (CanQueueDialog)
        {
            _PendingDialogs.Enqueue(() =>
            {
                show();
                OpenWatch = Stopwatch.StartNew();
                Changed?.Invoke();
            });
            return true;
        }

        // Nothing is open to drain a queue, and the base layer is taken or unreachable: the caller
        // must handle the refusal.
        return false;
    }

    /// <summary>
    /// Runs after the closed dialog's callback, so a dialog that the callback opened directly shows
    /// first and the queue waits for it to close.
    /// </summary>
    private void ShowNextDialog()
    {
        // Only one entry runs per close; IsBaseLayerFree and reachability are not checked again
        // before it shows.
        if (Message is null && Choice is null && _PendingDialogs.TryDequeue(out Action? next))
        {
            next();
        }
    }

    private void StartMessageCountdown(MessageRequest request)
    {
        // AutoSeconds of 0 or less means the message stays until closed by hand.
        if (request.AutoSeconds <= 0)
        {
            return;
        }

        CancellationTokenSource countdown = new();
        _MessageCountdown = countdown;
        MessageSecondsLeft = request.AutoSeconds;
        // Example: AutoSeconds 3 counts 3, 2, 1, 0 at one-second steps, raising Changed each time,
        // then closes with AutoResult after about three seconds.
        FireAndForget.OnMainThread(async () =>
        {
            try
            {
                while (MessageSecondsLeft > 0)
                {
                    // Keeps the captured context, so the decrement and Changed run where the loop
                    // started; a cancel from CloseMessage throws here.
                    await Task.Delay(TimeSpan.FromSeconds(1), countdown.Token).ConfigureAwait(true);
                    MessageSecondsLeft--;
                    Changed?.Invoke();
                }
            }
            catch (TaskCanceledException)
            {
                // Cancelled by CloseMessage: the message is already closed and must not be closed
                // again.
                return;
            }

            // Closes only if this request is still the one shown, so a newer message is never
            // closed by an old countdown.
            CloseMessage(request, request.AutoResult);
        });
    }

    /// <summary>
    /// Le commentaire se pose aussi par-dessus <see cref="PadExtrasModal"/>.
    /// </summary>
    private bool CanTakeComment
    {
        get
        {
            if (CanTake)
            {
                return true;
            }

            // Besides the normal gate, a single comment may open over a hosted PadExtrasModal;
            // TryHandleBack then closes the comment before the hosted dialog.
            return Hosted?.Component == typeof(PadExtrasModal) && IsMounted && IsReachable && Comment is null;
        }
    }

    public bool TryShowComment(PosCommentOverlayViewModel viewModel)
    {
        if (!CanTakeComment)
        {
            return false;
        }

        Comment = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseComment()
    {
        Comment = null;
        Changed?.Invoke();
    }

    public bool TryShowGuest(SalesOrderGuestInputOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        Guest = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseGuest()
    {
        Guest = null;
        Changed?.Invoke();
    }

    public bool TryShowOrderName(SalesOrderNameInputOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        OrderName = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseOrderName()
    {
        OrderName = null;
        Changed?.Invoke();
    }

    public bool TryShowMoneyBack(SalesOrderPaymentMoneyBackOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        MoneyBack = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseMoneyBack()
    {
        MoneyBack = null;
        Changed?.Invoke();
    }

    public bool TryShowKeyboard(KeyboardRequest request, Action<bool?, string?> callback)
    {
        // Borne attachée et visière libre : le clavier de disposition de base est aussi accepté.
        bool kiosk = CanKioskTake && request.Layout == default(EVirtualKeyboardLayout);
        // Outside the kiosk path the keyboard needs only mount, reachability and no open keyboard,
        // so it opens over any other overlay. The kiosk path accepts only the layout equal to the
        // enum's default value, and CanKioskTake already requires that no keyboard is open.
        if (!kiosk && (!IsMounted || !IsReachable || Keyboard is not null))
        {
            return false;
        }

        Keyboard = request;
        _KeyboardCallback = callback;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseKeyboard(bool? result, string? value)
    {
        // The callback is taken before clearing, so a callback that opens another keyboard is not
        // wiped out.
        Action<bool?, string?>? callback = _KeyboardCallback;
        Keyboard = null;
        _KeyboardCallback = null;
        Changed?.Invoke();
        callback?.Invoke(result, value);
    }

    public bool TryShowModifier(PosDetailModifierOverlayViewModel viewModel)
    {
        if (!CanTakeModifier)
        {
            return false;
        }

        // The palette is applied before the view model is stored, so the first render after
        // Changed already uses it.
        UsePalette(viewModel.PosAppearanceConfig?.General?.Palette);
        Modifier = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public bool TryShowOtherPayment(ChoiceOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        OtherPayment = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseOtherPayment()
    {
        OtherPayment = null;
        Changed?.Invoke();
    }

    public bool TryShowCalculator(CalculatorOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        Calculator = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseCalculator()
    {
        Calculator = null;
        Changed?.Invoke();
    }

    public bool TryShowCardTransaction(CreditCartTransactionFormDialogModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        CardTransaction = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public bool TryShowCardPayment(CreditCardTransactionOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        CardPayment = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseCardPayment()
    {
        CardPayment = null;
        Changed?.Invoke();
    }

    public bool TryShowCashAutomate(CashAutomateOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        CashAutomate = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseCashAutomate()
    {
        CashAutomate = null;
        Changed?.Invoke();
    }

    public bool TryShowBarCode(BarCodeInputOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        BarCode = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseBarCode()
    {
        BarCode = null;
        Changed?.Invoke();
    }

    public bool TryShowBoLogin(CarreBOLoginDialogModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        BoLogin = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public bool TryShowTimeInput(TimeInputOverlayViewModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        TimeInput = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseTimeInput()
    {
        TimeInput = null;
        Changed?.Invoke();
    }

    /// <summary>
    /// Unlike the other openings, this waits for the answer and returns it as a dialog result.
    /// </summary>
    public async Task<InactivityTimeoutDialogResult> ShowInactivityWarningAsync(IInactivityTimeoutService idle, int seconds)
    {
        // The host cannot show it, so the native layer shows the warning and its result is
        // returned unchanged.
        if (!CanTake)
        {
            // Pas d'espace dans l'hôte : le calque natif accueille le même avertissement.
            return await idle.ShowNativeWarningAsync(false).ConfigureAwait(true);
        }

        // Continuations run asynchronously, so Respond, for instance from TryHandleBack, returns
        // before the warning is cleared here.
        TaskCompletionSource<bool> answer = new(TaskCreationOptions.RunContinuationsAsynchronously);
        // TrySetResult ignores any answer after the first. This method starts no timer: the
        // warning stays until someone calls Respond.
        InactivityWarning = (seconds, idle.WarningMessage, stillHere => answer.TrySetResult(stillHere));
        Changed?.Invoke();
        bool stillHere = await answer.Task.ConfigureAwait(true);
        InactivityWarning = null;
        Changed?.Invoke();
        // An answer of true (still here) gives Cancelled; false gives Timeout.
        return stillHere ? InactivityTimeoutDialogResult.Cancelled : InactivityTimeoutDialogResult.Timeout;
    }

    public bool TryShowMultiText(MultiTextItemsDialogModel viewModel)
    {
        if (!CanTake)
        {
            return false;
        }

        MultiText = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    /// <summary>
    /// Returns false when no multi-text is open, so a caller can tell whether it closed anything.
    /// </summary>
    public bool CloseMultiText()
    {
        if (MultiText is null)
        {
            return false;
        }

        MultiText = null;
        Changed?.Invoke();
        return true;
    }

    public bool CloseBoLogin()
    {
        if (BoLogin is null)
        {
            return false;
        }

        BoLogin = null;
        Changed?.Invoke();
        return true;
    }

    public bool CloseCardTransaction()
    {
        // Read into a local first so OnDisappearing reaches the same view model after the slot is
        // cleared and Changed is raised.
        CreditCartTransactionFormDialogModel? cardTransaction = CardTransaction;
        if (cardTransaction is null)
        {
            return false;
        }

        CardTransaction = null;
        Changed?.Invoke();
        cardTransaction.OnDisappearing();
        return true;
    }

    public bool TryShowPartialPayment(PosPartialPaymentOverlayViewModel viewModel)
    {
        // Like the other split and payment openings, the palette is applied only after the gate
        // passes, so a refused opening leaves the palette unchanged.
        if (!CanTakePartialPayment)
        {
            return false;
        }

        UsePalette(viewModel.ColorPalette);
        PartialPayment = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void ClosePartialPayment()
    {
        PartialPayment = null;
        Changed?.Invoke();
    }

    public bool TryShowOrderSplit(PosOrderSplitOverlayViewModel viewModel)
    {
        if (!CanTakeOrderSplit)
        {
            return false;
        }
        UsePalette(viewModel.PosAppearanceConfig?.General?.Palette);
        OrderSplit = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseOrderSplit()
    {
        OrderSplit = null;
        Changed?.Invoke();
    }

    public bool TryShowPaymentSplit(PosPaymentSplitOverlayViewModel viewModel)
    {
        if (!CanTakePaymentSplit)
        {
            return false;
        }
        UsePalette(viewModel.PosAppearanceConfig?.General?.Palette);
        PaymentSplit = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void ClosePaymentSplit()
    {
        PaymentSplit = null;
        Changed?.Invoke();
    }

    public void CloseModifier()
    {
        Modifier = null;
        Changed?.Invoke();
    }

    public bool TryShowAdjective(PosDetailAdjectiveOverlayViewModel viewModel)
    {
        if (!CanTakeAdjective)
        {
            return false;
        }

        UsePalette(viewModel.PosAppearanceConfig?.General?.Palette);
        Adjective = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseAdjective()
    {
        Adjective = null;
        Changed?.Invoke();
    }

    public bool TryShowSet(PosSetSessionViewModel viewModel)
    {
        if (!CanTakeSet)
        {
            return false;
        }

        UsePalette(viewModel.PosAppearanceConfig?.General?.Palette);
        Set = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void CloseSet()
    {
        Set = null;
        Changed?.Invoke();
    }

    public bool TryShowPayment(PosPaymentOverlayViewModel viewModel)
    {
        if (!CanTakePayment)
        {
            return false;
        }

        UsePalette(viewModel.ColorPalette);
        Payment = viewModel;
        OpenWatch = Stopwatch.StartNew();
        Changed?.Invoke();
        return true;
    }

    public void ClosePayment()
    {
        Payment = null;
        Changed?.Invoke();
    }

    /// <summary>
    /// Order matters: take the callback, clear the state, stop the countdown, notify, run the
    /// callback, then show the next queued dialog. Clearing first lets the callback open a new
    /// dialog directly.
    /// </summary>
    public void CloseMessage(bool? result)
    {
        Action<bool?>? callback = _MessageCallback;
        Message = null;
        _MessageCallback = null;
        // Cancelling makes the countdown loop leave through its TaskCanceledException branch
        // without closing anything.
        _MessageCountdown?.Cancel();
        _MessageCountdown = null;
        MessageSecondsLeft = 0;
        Changed?.Invoke();
        callback?.Invoke(result);
        // Runs after the callback, so a queued dialog shows only if the callback opened no message
        // or choice itself.
        ShowNextDialog();
    }

    /// <summary>
    /// Ferme le message seulement s'il est encore celui de la requête : un compte
    /// à rebours ne ferme pas un message ouvert plus tard.
    /// </summary>
    public void CloseMessage(MessageRequest request, bool? result)
    {
        // Reference equality, not record equality: two requests with equal values but different
        // instances do not match.
        if (ReferenceEquals(Message, request))
        {
            CloseMessage(result);
        }
    }

    public void CloseChoice(bool? result, ChoiceItem? item)
    {
        Action<bool?, ChoiceItem?>? callback = _ChoiceCallback;
        Choice = null;
        _ChoiceCallback = null;
        Changed?.Invoke();
        callback?.Invoke(result, item);
        ShowNextDialog();
    }

    /// <summary>
    /// Ferme le choix seulement s'il est encore celui de la requête.
    /// </summary>
    public void CloseChoice(ChoiceRequest request, bool? result, ChoiceItem? item)
    {
        // Same reference check as for messages, so a late closing of an old choice leaves a newer
        // one open.
        if (ReferenceEquals(Choice, request))
        {
            CloseChoice(result, item);
        }
    }

    /// <summary>Action client possible hors vente en cours (puce : oui ; hub : non).</summary>
    public bool CustomerAccessAllowed { get; private set; } = true;

    /// <summary>
    /// Gestion amont du client (changement, création).
    /// </summary>
    public bool CustomerCanManage { get; private set; } = true;

    /// <summary>
    /// AutoSeconds 0 (the default) disables the countdown; when it does run, AutoResult is the
    /// result passed to the callback.
    /// </summary>
    public sealed record MessageRequest(string Title, string Message, string? Detail, string ConfirmText, string CancelText, bool ShowCancel, string? AccentColor, int AutoSeconds = 0, bool AutoResult = true);

    /// <summary>
    /// Layout defaults to Azerty; TryShowKeyboard compares it with the enum's default value to
    /// decide whether a kiosk may take the keyboard.
    /// </summary>
    public sealed record KeyboardRequest(string Title, string? Message, string InitialValue, bool IsPassword, bool AllowNewLine, string? AccentColor, EVirtualKeyboardLayout Layout = EVirtualKeyboardLayout.Azerty);

    /// <summary>
    /// Closing hands the callback the chosen item from Items, or null when cancelled.
    /// </summary>
    public sealed record ChoiceRequest(string Title, string? Message, int ColumnCount, IReadOnlyList<ChoiceItem> Items, string? AccentColor);
}
