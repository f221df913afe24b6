/*
 * Lets the user find and reopen a pending sales order, either from a list with a name keypad or
 * from a room plan of tables, and report the choice to the parent. OnInitialized subscribes to the
 * view model, decides which view modes are offered, and hands the shared inactivity service a
 * 30-second timeout of its own. Dispose restores that service and detaches from the view model. A
 * pick goes through OpenTable, OpenByName/PickByName or Choose, each of which hands the order to
 * OnPick when the parent supplied one, and otherwise selects it on the view model or starts a new
 * order. When several orders match, _Candidates fills and a choice dialog is shown;
 * BuildRenderTree draws either the tablet layout or the header/body/keypad layout, plus the
 * overlays and an embedded stylesheet.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Components.Inactivity;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// Selection et recuperation des commandes en attente — portage de
/// <c>Views/PendingSalesOrdersView.xaml</c> + <c>PendingSalesOrdersViewModel</c>.
///
/// Bascule liste / plan de salle (grille ou plan dessine), montage selon l'orientation par media query CSS,
/// affichage tablette en tuiles avec pave repliable, et fermeture sur inactivite.
/// </summary>
public class PadPendingModal : ComponentBase, IDisposable
{
    [Inject] private ILogger<PadPendingModal> Logger { get; set; } = null!;
    /// <summary>
    /// Shared inactivity service. The modal replaces its configuration, navigate action and warning
    /// factory for its own lifetime, so every value changed in StartIdleWatch has a matching
    /// restore in StopIdleWatch.
    /// </summary>
    [Inject] private IInactivityTimeoutService Idle { get; set; } = null!;

    /// <summary>Hote des dialogues du pave.</summary>
    [Inject] private PadDialogHost Host { get; set; } = null!;

    /// <summary>
    /// Timings given to the service as InactivityDurationSeconds and WarningCountdownSeconds. The
    /// idle clock restarts through ResetIdle on each pointer or key press inside the modal.
    /// </summary>
    private const int IdleTimeoutSeconds = 30;
    private const int IdleCountdownSeconds = 10;
    private const string IdleWarningMessage = "Aucune activite. La selection de commande va se fermer.";
    /// <summary>
    /// MAUI Preferences key for the tablet keypad fold state. It is read once in OnInitialized, and
    /// only for the tablet layout; it falls back to unfolded (false) when the key is absent.
    /// </summary>
    private const string PadKeypadFoldPreference = "pad.pending.keypad.folded";

    /// <summary>Configuration d'inactivite en place avant la modale, restituee a l'arret.</summary>
    private InactivityTimeoutConfiguration? _SavedIdleConfig;

    /// <summary>Aiguillage du service d'inactivite en place avant la modale, rendu a l'arret.</summary>
    private Func<string, Task>? _SavedIdleNavigate;

    /// <summary>
    /// Modale de la confirmation d'inactivite, rendue a l'arret.
    /// </summary>
    private Func<int, Task<SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult>>? _SavedIdleWarning;

    /// <summary>Le service tournait avant notre modale : on le remettra en route a l'arret.</summary>
    private bool _WasIdleActive;

    /// <summary>Confirmation d'inactivite affichee.</summary>
    private bool _IsIdleWarningVisible;

    /// <summary>Reponse en attente pendant la confirmation — bouton appuye, ou delai expire.</summary>
    private TaskCompletionSource<bool>? _IdleAnswer;

    /// <summary>Notification du ViewModel : demande un rendu.</summary>
    /// <param name="sender">Vm.</param>
    /// <param name="e">Arguments.</param>
    private void OnChanged(object? sender, PropertyChangedEventArgs e) => QueueRender();

    /// <summary>
    /// The view model's appearing and disappearing hooks are called by this component, in
    /// OnInitialized and Dispose.
    /// </summary>
    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm { get; set; } = null!;
    /// <summary>
    /// Raised by the back buttons of both layouts and by CloseOnIdleAsync when the inactivity
    /// countdown runs out.
    /// </summary>
    [Parameter, EditorRequired] public EventCallback OnBack { get; set; }

    /// <summary>Ecran au repos : l'inactivite rafraichit la liste au lieu de fermer la modale.</summary>
    [Parameter] public bool IsResting { get; set; }

    /// <summary>Affichage tablette : barre d'onglets, tuiles et pave repliable.</summary>
    [Parameter] public bool TabletStyle { get; set; }

    /// <summary>Filtre « mes commandes » applique a l'ouverture en affichage tablette.</summary>
    [Parameter] public bool OnlyMine { get; set; }

    /// <summary>Texte de recherche des tuiles.</summary>
    private string _Search = string.Empty;

    /// <summary>Commande choisie : remplace l'ouverture directe quand il est renseigne.</summary>
    [Parameter] public EventCallback<SalesOrder> OnPick { get; set; }

    /// <summary>
    /// Modes proposes, resolus a l'ouverture : un seul mode permis donne un nom, pas un onglet.
    /// </summary>
    private EPadPendingViewModes _Modes = EPadPendingViewModes.List | EPadPendingViewModes.Grid | EPadPendingViewModes.Map;

    /// <summary>
    /// These flags test the resolved _Modes. Until ResolveViewModes runs, they report the default
    /// of all three modes.
    /// </summary>
    private bool AllowsList => _Modes.Allows(EPadPendingViewModes.List);
    private bool AllowsGrid => _Modes.Allows(EPadPendingViewModes.Grid);
    private bool AllowsMap => _Modes.Allows(EPadPendingViewModes.Map);

    /// <summary>Le plan (grille OU carte) est propose : c'est lui que la commutation accueille.</summary>
    private bool AllowsPlan => AllowsGrid || AllowsMap;

    /// <summary>Affichage du plan de salle (grille ou carte).</summary>
    private bool _IsMapVisible;

    /// <summary>Plan dessine, sinon grille.</summary>
    private bool _IsDrawnMap;

    /// <summary>Trace de demarrage a chaque rendu.</summary>
    /// <param name="firstRender">premier rendu du composant.</param>
    protected override void OnAfterRender(bool firstRender) =>
        StartupTrace.Mark($"Commandes : rendu de la modale ({Vm.FilteredItems.Count} commandes affichees)");

    /// <summary>
    /// The handler is attached before OnAppearing, so notifications raised while the view model
    /// loads already queue a render. The tablet "only mine" filter is set before the modes are
    /// resolved, and the idle watch starts last, once the screen state is known.
    /// </summary>
    protected override void OnInitialized()
    {
        // Startup timing mark only; it has no effect on behaviour.
        StartupTrace.Mark("Commandes : modale OnInitialized");
        // Detached in Dispose. Without that, the view model would keep a reference to this
        // component and keep queuing renders for it.
        Vm.PropertyChanged += OnChanged;
        Vm.OnAppearing();
        if (TabletStyle)
        {
            Vm.Me = OnlyMine;
            // Fold state only; the keypad itself reports later changes through OnFoldChanged.
            _PadFolded = Microsoft.Maui.Storage.Preferences.Default.Get(PadKeypadFoldPreference, false);
        }
        ResolveViewModes();
        StartIdleWatch();
    }

    /// <summary>
    /// StopIdleWatch runs first, so a pending idle warning is answered and the service is given
    /// back before the view model is detached and told it is disappearing.
    /// </summary>
    public void Dispose()
    {
        StopIdleWatch();
        Vm.PropertyChanged -= OnChanged;
        // Clears the name that OpenTable or OpenByName may have copied into Value, so it does not
        // carry over into the view model's next use.
        Vm.Value = string.Empty;
        Vm.OnDisappearing();
    }

    /// <summary>
    /// Mode resolu pour cet ecran. Sans salle a afficher, le plan est vide : seule la liste est proposee.
    /// </summary>
    private void ResolveViewModes()
    {
        // The configured modes are used only when at least one room exists. Example: with zero
        // locations, _Modes becomes List alone, AllowsPlan is false, and the header shows the
        // single label "LISTE".
        EPadPendingViewModes modes = _PadConfig.GetCurrentPadAppearanceConfig().PendingViewModes;
        _Modes = PadPendingRooms.Locations(Vm).Count > 0 ? modes : EPadPendingViewModes.List;
        // && binds tighter than ||. The drawn map is used when the grid is not allowed, or when
        // the map is allowed and the setting asks for the drawing first. Examples: Grid only gives
        // the grid; Map only gives the drawing; Grid+Map with the setting off gives the grid.
        _IsDrawnMap = !AllowsGrid || AllowsMap && PosSaleSettings.ShowDrawingMapFirst(Vm.ViewModelService);
        // The plan opens first when the list is not allowed at all, or when a plan is allowed and
        // the setting asks for the map first. Example: List alone leaves the list showing, since
        // _IsMapVisible starts false and is only ever set to true here.
        if (!AllowsList || AllowsPlan && PosSaleSettings.IsMapFirst(Vm.ViewModelService))
        {
            _IsMapVisible = true;
        }
    }

    /// <summary>
    /// Rendu requis : un rebond par trame au plus, quel que soit le nombre de notifications.
    /// </summary>
    private int _RenderRequested = 0;
    /// <summary>
    /// Coalesces bursts of PropertyChanged into one render. Example: five notifications in the same
    /// turn queue one StateHasChanged, because only the first call finds the flag at 0.
    /// </summary>
    private void QueueRender()
    {
        // Exchange returns the previous value. If it is already 1, a render is queued and will
        // pick up this change too.
        if (Interlocked.Exchange(ref _RenderRequested, 1) == 1) return;
        _ = InvokeAsync(async () =>
        {
            // Yielding lets the notifications still arriving in this turn fold into the render
            // already queued.
            await Task.Yield();
            // The flag is cleared before rendering, so a notification raised during or after
            // StateHasChanged queues a fresh render instead of being lost.
            Interlocked.Exchange(ref _RenderRequested, 0);
            StateHasChanged();
        });
    }

    /// <summary>Nom affiche dans le titre de la fenetre de choix.</summary>
    private string _CandidateName = string.Empty;

    /// <summary>Configuration d'affichage du pave.</summary>
    [Inject] private Brimera.Objects.PadConfigBlobService _PadConfig { get; set; } = null!;

    /// <summary>Bascule liste / plan.</summary>
    private void Show(bool isMap)
    {
        // Each switch between list and plan reloads the orders through RefreshSalesOrderCommand.
        _IsMapVisible = isMap;
        Vm.RefreshSalesOrderCommand.Execute(null);
    }

    /// <summary>Salles a afficher.</summary>
    private IReadOnlyList<SalesLocation> Rooms => PadPendingRooms.Locations(Vm);

    /// <summary>Salle affichee : celle choisie, sinon celle par defaut.</summary>
    private SalesLocation? Room => Rooms.FirstOrDefault(room => room.SalesLocationId == _RoomId) ?? PadPendingRooms.DefaultLocation(Vm);

    /// <summary>
    /// Set only by the room tab buttons; null until the first tap.
    /// </summary>
    private Guid? _RoomId;

    /// <summary>Tables de la salle affichee.</summary>
    private IReadOnlyList<SalesLocationItem> Tables => Room is null ? Array.Empty<SalesLocationItem>() : PadPendingRooms.Items(Vm, Room.SalesLocationId);

    /// <summary>Facteur de zoom : 100 % a 400 %, pas de 50.</summary>
    private int _Zoom = 100;
    private const int MinZoom = 100, MaxZoom = 400, ZoomStep = 50;

    /// <summary>
    /// Example: at 100, Zoom(-1) gives 50, which is clamped back to 100; at 400, Zoom(1) gives 450,
    /// clamped to 400. The reachable values are 100, 150 and so on up to 400.
    /// </summary>
    private void Zoom(int direction) => _Zoom = Math.Clamp(_Zoom + direction * ZoomStep, MinZoom, MaxZoom);

    /// <summary>Facteur de zoom propage en variables CSS.</summary>
    private string ZoomStyle => $"--pz:{_Zoom}%;--pgz:{(_Zoom / 100d).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)}";

    /// <summary>
    /// Zoom relu depuis le champ cache, ramene dans la fourchette du zoom.
    /// </summary>
    private void SyncZoom(ChangeEventArgs args)
    {
        // Text that is not an integer is ignored and _Zoom keeps its value. Example: "437" becomes
        // 400, "80" becomes 100.
        if (int.TryParse(args.Value?.ToString(), System.Globalization.NumberStyles.Integer,
                         System.Globalization.CultureInfo.InvariantCulture, out var value))
        {
            _Zoom = Math.Clamp(value, MinZoom, MaxZoom);
        }
    }

    /// <summary>
    /// Un clic sur une table : plusieurs commandes, fenetre de choix ; une seule, elle s'ouvre ; aucune, une
    /// nouvelle commande est creee sur la table.
    /// </summary>
    private async Task OpenTable(SalesLocationItem table)
    {
        // The order lookup for a table is delegated to PadPendingRooms. Only the count of the
        // result decides the branch taken below.
        IReadOnlyList<SalesOrder> orders = PadPendingRooms.OrdersOn(Vm, table);
        if (orders.Count > 1)
        {
            // The table name becomes the dialog title, e.g. "COMMANDE T4".
            _CandidateName = table.Name;
            _Candidates = orders.ToList();
            return;
        }
        if (OnPick.HasDelegate)
        {
            if (orders.Count == 1) await OnPick.InvokeAsync(orders[0]);
            else await Vm.ViewModelService.ShowMessageBoxOverlayAsync(
                     MessageBoxType.Info, "INFORMATION", "Aucune commande ouverte sur " + table.Name + ".", null, "OK", null, null, 0, true);
            return;
        }
        if (orders.Count == 1)
        {
            // Value takes the table name, just as OpenByName sets it to the typed name before
            // selecting.
            Vm.Value = table.Name;
            Vm.SelectedSalesOrder = orders[0];
            return;
        }
        Vm.Value = table.Name;
        // PickedTable is only meant to be seen while NewCommand runs. The finally block clears it
        // even when the command throws.
        Vm.PickedTable = table;
        try { await Vm.NewCommand.ExecuteAsync(null); }
        finally { Vm.PickedTable = null; }
    }

    /// <summary>
    /// Entry point of the keypad's OnValidate in both layouts; it uses the name currently held in
    /// Vm.Value.
    /// </summary>
    private Task Validate() => OpenByName(Vm.Value);

    /// <summary>Ouvre la commande du nom saisi ; plusieurs : fenetre de choix ; aucune : nouvelle commande.</summary>
    private async Task OpenByName(string name)
    {
        if (OnPick.HasDelegate)
        {
            await PickByName(name);
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            await Vm.OkCommand.ExecuteAsync(null);
            return;
        }
        Vm.Value = name;
        // Exact, case-sensitive comparison: "A12" does not match "a12". A null Items gives an
        // empty list, which leads to a new order.
        var exact = Vm.Items?.Where(order => order.Name == name).ToList() ?? new List<SalesOrder>();
        if (exact.Count == 1)
        {
            Vm.SelectedSalesOrder = exact[0];
        }
        else
        if (exact.Count > 1)
        {
            _CandidateName = name;
            _Candidates = exact;
        }
        else
        {
            await Vm.NewCommand.ExecuteAsync(null);
        }
    }

    /// <summary>
    /// Choix rendu a l'appelant : la commande est seulement designee. Sans nom, la seule commande affichee est
    /// retenue ; un nom sans commande est signale par un message.
    /// </summary>
    /// <param name="name">Nom de commande.</param>
    private async Task PickByName(string name)
    {
        // With a name, every displayed order with that exact name is kept.
        List<SalesOrder> exact = !string.IsNullOrEmpty(name)
            ? Vm.FilteredItems.Select(item => item.SalesOrder).Where(order => order.Name == name).ToList()
            : Vm.FilteredItems.Take(2).Select(item => item.SalesOrder).ToList();

        if (exact.Count == 1)
        {
            await OnPick.InvokeAsync(exact[0]);
            return;
        }
        // Several displayed orders and no name give no dialog and no message; the call simply
        // returns.
        if (exact.Count > 1 && !string.IsNullOrEmpty(name))
        {
            _CandidateName = name;
            _Candidates = exact;
            return;
        }
        // An empty name with nothing displayed also falls through silently.
        if (exact.Count == 0 && !string.IsNullOrEmpty(name))
        {
            // Reached only when no displayed order has this name. known then reads all orders, so a
            // name hidden by the filter is told apart from a name with no order at all.
            var known = Vm.Items?.Any(order => order.Name == name) == true;
            // Example: a name present in Items but filtered out gives "ne peut pas être choisie
            // ici"; a name found nowhere gives "Aucune commande ouverte sur …".
            var message = known ? "La commande " + name + " ne peut pas être choisie ici."
                                : "Aucune commande ouverte sur " + name + ".";
            await Vm.ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info, "INFORMATION", message, null, "OK", null, null, 0, true);
        }
    }

    /// <summary>Options de la fenetre de choix.</summary>
    private IReadOnlyList<ChoiceOption> Options
    {
        // Read only while BuildRenderTree shows the dialog, which happens only when _Candidates
        // has at least one order, so the null-forgiving access relies on that condition.
        get
        {
            var options = new List<ChoiceOption>();
            // Each option carries its SalesOrder as Value, and Choose reads it back from there.
            // The second line shows the creator's login, the editing machine and the formatted
            // total due.
            options.AddRange(_Candidates!.Select(order => new ChoiceOption(
                 PadSalesTypeLabel.OrderName(order.DisplayName),
                 $"{order.CreateUserLogin} · {order.EditPosMachineName} · {SystemConfig.FormatAmount(order.TotalDue)}",
                 null,
                 order)));
            return options.AsReadOnly();
        }
    }

    /// <summary>Commande retenue depuis la fenetre de choix.</summary>
    /// <param name="selection">Selection unique.</param>
    private void Choose(IReadOnlyList<ChoiceOption> selection)
    {
        _Candidates = null;
        if (selection.FirstOrDefault()?.Value is not SalesOrder order) return;
        // The OnPick task is started but not awaited, so Choose returns at once.
        if (OnPick.HasDelegate) _ = OnPick.InvokeAsync(order);
        else Vm.SelectedSalesOrder = order;
    }

    /// <summary>Commandes candidates de la fenetre de choix.</summary>
    private List<SalesOrder>? _Candidates;

    /// <summary>Pave replie (affichage tablette).</summary>
    private bool _PadFolded;

    /// <summary>
    /// Tile detail toggle of the tablet layout, shared by TabPendingBar, which changes it through
    /// DetailChanged, and TabPendingTiles, which displays it.
    /// </summary>
    private bool _Detail = false;

    /// <summary>
    /// Barre de recherche ouverte (affichage tablette).
    /// </summary>
    private bool _SearchOpen = false;

    /// <summary>
    /// Menu Options de l'en-tete ouvert.
    /// </summary>
    private bool _IsOptionsOpen;

    /// <summary>
    /// Ferme le menu Options et execute la commande choisie.
    /// </summary>
    private void Run(ICommand command)
    {
        _IsOptionsOpen = false;
        command.Execute(null);
    }

    /// <summary>
    /// Memorise la configuration d'inactivite en place et amorce le delai propre a la modale.</summary>
    private void StartIdleWatch()
    {
        // The saved configuration is read from the inactivity settings rather than from the
        // service, and it is what StopIdleWatch puts back.
        _SavedIdleConfig = SelvoLio.BusinessService.Settings.InactivitySettingsExtensions.GetInactivityConfiguration();
        _SavedIdleNavigate = Idle.NavigateAction;
        _SavedIdleWarning = Idle.WarningOverlayFactory;
        _WasIdleActive = Idle.IsActive;

        Idle.Stop();
        Idle.UpdateConfiguration(new InactivityTimeoutConfiguration
        {
            IsEnabled = true,
            InactivityDurationSeconds = IdleTimeoutSeconds,
            WarningCountdownSeconds = IdleCountdownSeconds,
            WarningMessage = IdleWarningMessage,
            TargetRoute = _SavedIdleConfig.TargetRoute,
        });
        // The route argument is ignored. The modal closes through CloseOnIdleAsync, run on the
        // renderer's context through InvokeAsync.
        Idle.NavigateAction = _ => InvokeAsync(CloseOnIdleAsync);
        Idle.WarningOverlayFactory = ShowIdleWarningAsync;
        Idle.Start();
    }

    /// <summary>Restitue au service d'inactivite sa configuration, son aiguillage et sa modale d'avant l'ouverture.</summary>
    private void StopIdleWatch()
    {
        // Completes a pending warning with "still here", so an awaiting ShowIdleWarningAsync
        // resumes instead of waiting forever.
        _IdleAnswer?.TrySetResult(true);
        Idle.Stop();
        Idle.NavigateAction = _SavedIdleNavigate;
        Idle.WarningOverlayFactory = _SavedIdleWarning;
        if (_SavedIdleConfig is not null) Idle.UpdateConfiguration(_SavedIdleConfig);
        // The service is started again only if it was running when the modal opened.
        if (_WasIdleActive) Idle.Start();
    }

    /// <summary>Reamorce le delai (activite sur la modale).</summary>
    private void ResetIdle() => Idle.ResetTimer();

    /// <summary>
    /// Affiche la confirmation et attend sa reponse. Sans effet si l'hote des dialogues est occupe ; au repos,
    /// rafraichit la liste au lieu de fermer.
    /// </summary>
    /// <param name="countdownSeconds">Duree du compte a rebours.</param>
    private async Task<SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult> ShowIdleWarningAsync(int countdownSeconds)
    {
        // Returning Cancelled here leaves the dialog that occupies the host untouched.
        if (!Host.CanTake || Host.Keyboard is not null) return SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult.Cancelled;

        if (IsResting)
        {
            // The refresh is skipped while the view model is busy or an OK or New command is still
            // running, so a reload does not start under them.
            if (!Vm.IsBusy && !Vm.OkCommand.IsRunning && !Vm.NewCommand.IsRunning)
            await InvokeAsync(() => Vm.RefreshSalesOrderCommand.Execute(null));

            return SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult.Cancelled;
        }

        _IdleCountdownSeconds = countdownSeconds;
        // A new completion source for each warning. OnIdleAnswered, TryAnswerIdleWarning and
        // StopIdleWatch each complete it with TrySetResult, so only the first answer counts.
        _IdleAnswer = new TaskCompletionSource<bool>();
        // The visibility flag and the render go through InvokeAsync, so they run on the renderer's
        // synchronization context whatever thread the service uses.
        await InvokeAsync(() =>
        {
            _IsIdleWarningVisible = true;
            StateHasChanged();
        });
        Logger.LogInformation("[Overlay] {View} (blazor) : avertissement affiché, fermeture dans {Seconds} s",
            nameof(PadInactivityCountdown), countdownSeconds);

        var stillHere = await _IdleAnswer.Task;
        await InvokeAsync(() =>
        {
            _IsIdleWarningVisible = false;
            // A "still here" answer also reloads the orders before the overlay disappears.
            if (stillHere) Vm.RefreshSalesOrderCommand.Execute(null);
            StateHasChanged();
        });
        return stillHere ? SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult.Cancelled : SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult.Timeout;
    }

    /// <summary>Secondes affichees a l'ouverture du compte a rebours.</summary>
    private int _IdleCountdownSeconds = IdleCountdownSeconds;

    /// <summary>Reponse de l'utilisateur (bouton appuye = il est la) ou expiration (fermeture par inactivite).</summary>
    private void OnIdleAnswered(bool stillHere) => _IdleAnswer?.TrySetResult(stillHere);

    /// <summary>
    /// Touche physique : repond a la confirmation d'inactivite si elle est affichee.
    /// </summary>
    public bool TryAnswerIdleWarning()
    {
        if (!_IsIdleWarningVisible) return false;
        OnIdleAnswered(true);
        return true;
    }

    /// <summary>
    /// Delai d'inactivite termine : la modale ferme comme un appui sur Retour.
    /// </summary>
    private async Task CloseOnIdleAsync()
    {
        _IsOptionsOpen = false;
        _Candidates = null;
        await OnBack.InvokeAsync();
    }

    /// <summary>
    /// Sequence numbers are fixed literals, one per source position, as Blazor's diff requires;
    /// gaps between them are allowed. Inside the room loop, the same numbers 82 to 86 repeat for
    /// each button.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Null concatenates as an empty string. Example: the plan gives "pend pend-plan ", and the
        // tablet list gives "pend  pend-tab".
        builder.AddAttribute(1, "class", "pend " + (_IsMapVisible ? "pend-plan" : null) + " " + (TabletStyle && !_IsMapVisible ? "pend-tab" : null));
        // Any press or key anywhere in the modal restarts the idle countdown.
        builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, ResetIdle));
        builder.AddAttribute(3, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, ResetIdle));
        // The tablet layout is used only outside the plan. OnPlan switches to the standard layout,
        // whose LISTE button, shown when both modes exist, brings the tablet view back.
        if (TabletStyle && !_IsMapVisible)
        {
            builder.OpenComponent<TabPendingBar>(4);
            builder.AddComponentParameter(5, "Count", Vm.FilteredCount);
            builder.AddComponentParameter(6, "Detail", _Detail);
            builder.AddComponentParameter(7, "DetailChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { _Detail = value; }));
            builder.AddComponentParameter(8, "ByName", Vm.IsOrderedByName);
            builder.AddComponentParameter(9, "ByNameChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { Vm.IsOrderedByName = value; }));
            builder.AddComponentParameter(10, "SearchOpen", _SearchOpen);
            // OnSearch toggles the search bar; closing it clears the search text.
            builder.AddComponentParameter(11, "OnSearch", EventCallback.Factory.Create(this, () =>
            {
                _SearchOpen = !_SearchOpen;
                if (!_SearchOpen) _Search = string.Empty;
            }));
            builder.AddComponentParameter(12, "ShowNew", Vm.IsNewEnabled);
            builder.AddComponentParameter(13, "OnNew", EventCallback.Factory.Create(this, () => { Run(Vm.NewCommand); }));
            builder.AddComponentParameter(14, "ShowPlan", AllowsPlan);
            builder.AddComponentParameter(15, "OnPlan", EventCallback.Factory.Create(this, () => { Show(true); }));
            builder.AddComponentParameter(16, "OnBack", EventCallback.Factory.Create(this, OnBack));
            builder.CloseComponent();
            if (_SearchOpen)
            {
                builder.OpenElement(17, "input");
                builder.AddAttribute(18, "class", "pend-tab-search");
                builder.AddAttribute(19, "type", "search");
                builder.AddAttribute(20, "placeholder", "Rechercher une commande");
                // Hand-written two-way binding: the value is formatted for the DOM, oninput writes
                // it back into _Search, and SetUpdatesAttributeName tells the renderer that the
                // DOM changes "value" on its own.
                builder.AddAttribute(21, "value", BindConverter.FormatValue(_Search));
                builder.AddAttribute(22, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => { _Search = value; }, _Search));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
            }
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "pend-tab-body");
            builder.OpenComponent<TabPendingTiles>(25);
            builder.AddComponentParameter(26, "Vm", Vm);
            builder.AddComponentParameter(27, "Detail", _Detail);
            builder.AddComponentParameter(28, "Search", _Search);
            // Tile picks go straight to the parent's OnPick, without the name matching done by
            // PickByName.
            builder.AddComponentParameter(29, "OnPick", EventCallback.Factory.Create<SalesOrder>(this, OnPick));
            builder.CloseComponent();
            builder.OpenElement(31, "div");
            // The folded class shrinks the side column to its content, as the embedded CSS sets
            // its width to auto.
            builder.AddAttribute(32, "class", "pend-tab-side" + (_PadFolded ? " pend-tab-side-folded" : string.Empty));
            builder.OpenComponent<PadPendingKeypad>(33);
            builder.AddComponentParameter(34, "Vm", Vm);
            builder.AddComponentParameter(35, "OnValidate", EventCallback.Factory.Create(this, Validate));
            builder.AddComponentParameter(36, "Columns", 3);
            builder.AddComponentParameter(37, "Collapsible", true);
            // The fold state changes only in memory here.
            builder.AddComponentParameter(38, "OnFoldChanged", EventCallback.Factory.Create<bool>(this, (bool folded) => { _PadFolded = folded; }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(39, "header");
            builder.AddAttribute(40, "class", "pend-bar");
            builder.OpenComponent<PadHeaderButton>(41);
            builder.AddComponentParameter(42, "Class", "pend-back");
            builder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create(this, OnBack));
            builder.AddComponentParameter(44, "Label", PadHeaderButton.BackLabel);
            builder.CloseComponent();
            // Two clickable tabs appear only when both the list and a plan are allowed. Otherwise
            // a plain label names the mode shown.
            if (AllowsList && AllowsPlan)
            {
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "pend-mode");
                builder.OpenElement(47, "button");
                // Blazor omits an attribute whose value is null, so only the active button gets
                // class "on".
                builder.AddAttribute(48, "class", _IsMapVisible ? null : "on");
                builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Show(false); }));
                builder.AddContent(50, "LISTE");
                builder.CloseElement();
                builder.OpenElement(52, "button");
                builder.AddAttribute(53, "class", _IsMapVisible ? "on" : null);
                builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Show(true); }));
                builder.AddContent(55, "PLAN DE SALLE");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "pend-mode pend-single");
                builder.OpenElement(58, "span");
                builder.AddAttribute(59, "class", "pend-only");
                builder.AddContent(60, _IsMapVisible ? "PLAN DE SALLE" : "LISTE");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenComponent<PadHeaderButton>(61);
            builder.AddComponentParameter(62, "Class", "pend-act");
            builder.AddComponentParameter(63, "OnClick", EventCallback.Factory.Create(this, () => { _IsOptionsOpen = true; }));
            builder.AddComponentParameter(64, "Path", PadHeaderButton.OptionsPath);
            builder.AddComponentParameter(65, "AriaLabel", "Options");
            builder.AddComponentParameter(66, "Label", PadHeaderButton.OptionsLabel);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "pend-body");
            // The style carries the zoom CSS variables. data-pinch is an empty attribute on the
            // plan and is left out in list view because its value is null.
            builder.AddAttribute(69, "style", ZoomStyle);
            builder.AddAttribute(70, "data-zoom", _Zoom);
            builder.AddAttribute(71, "data-pinch", _IsMapVisible ? "" : null);
            if (!_IsMapVisible)
            {
                // The filters belong to the list only.
                builder.OpenComponent<PadPendingFilters>(72);
                builder.AddComponentParameter(73, "Vm", Vm);
                builder.CloseComponent();
            }
            // Offline mode replaces both the plan and the list; its reload button runs the same
            // refresh command.
            if (Vm.IsOfflineMode)
            {
                builder.OpenElement(74, "div");
                builder.AddAttribute(75, "class", "pend-offline");
                builder.AddMarkupContent(76, "<p>Mode hors ligne</p>");
                builder.OpenElement(77, "button");
                builder.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Vm.RefreshSalesOrderCommand.Execute(null); }));
                builder.AddContent(79, "Recharger");
                builder.CloseElement();
                builder.CloseElement();
            }
            else if (_IsMapVisible)
            {
                // Room tabs appear only when there are at least two rooms; with a single room,
                // Room resolves without any tab.
                if (Rooms.Count > 1)
                {
                    builder.OpenElement(80, "div");
                    builder.AddAttribute(81, "class", "pend-rooms");
                    // In C#, each foreach iteration has its own variable, so each button's lambda
                    // sets its own room id.
                    foreach (SalesLocation room in Rooms)
                    {
                        builder.OpenElement(82, "button");
                        builder.AddAttribute(83, "type", "button");
                        // Highlighting compares with the resolved Room, so the default room is
                        // marked before any tap.
                        builder.AddAttribute(84, "class", room.SalesLocationId == Room?.SalesLocationId ? "on" : null);
                        builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _RoomId = room.SalesLocationId; }));
                        builder.AddContent(86, room.Name);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                // The drawn plan and the grid both report table taps to OpenTable.
                if (_IsDrawnMap)
                {
                    builder.OpenComponent<PadPendingMap>(87);
                    builder.AddComponentParameter(88, "Vm", Vm);
                    builder.AddComponentParameter(89, "Room", Room);
                    builder.AddComponentParameter(90, "OnPick", EventCallback.Factory.Create<SalesLocationItem>(this, OpenTable));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<PadPendingGrid>(91);
                    builder.AddComponentParameter(92, "Vm", Vm);
                    builder.AddComponentParameter(93, "Room", Room);
                    builder.AddComponentParameter(94, "OnPick", EventCallback.Factory.Create<SalesLocationItem>(this, OpenTable));
                    builder.CloseComponent();
                }
                builder.OpenElement(95, "div");
                builder.AddAttribute(96, "class", "pend-plan-bar");
                // The grid/plan switch appears only when both renderings are allowed.
                if (AllowsGrid && AllowsMap)
                {
                    builder.OpenElement(97, "div");
                    builder.AddAttribute(98, "class", "pend-render");
                    builder.OpenElement(99, "button");
                    builder.AddAttribute(100, "type", "button");
                    builder.AddAttribute(101, "class", _IsDrawnMap ? null : "on");
                    builder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _IsDrawnMap = false; }));
                    builder.AddContent(103, "GRILLE");
                    builder.CloseElement();
                    builder.OpenElement(105, "button");
                    builder.AddAttribute(106, "type", "button");
                    builder.AddAttribute(107, "class", _IsDrawnMap ? "on" : null);
                    builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _IsDrawnMap = true; }));
                    builder.AddContent(109, "PLAN");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.OpenElement(110, "div");
                builder.AddAttribute(111, "class", "pend-zoom");
                builder.OpenElement(112, "button");
                builder.AddAttribute(113, "type", "button");
                // Blazor drops a false boolean attribute, so "−" is disabled only at 100 and "+"
                // only at 400.
                builder.AddAttribute(114, "disabled", _Zoom <= MinZoom);
                builder.AddAttribute(115, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Zoom(-1); }));
                builder.AddAttribute(116, "aria-label", "Réduire");
                builder.AddMarkupContent(117, "−");
                builder.CloseElement();
                builder.OpenElement(119, "span");
                builder.AddContent(120, _Zoom);
                builder.AddContent(121, " %");
                builder.CloseElement();
                builder.OpenElement(123, "button");
                builder.AddAttribute(124, "type", "button");
                builder.AddAttribute(125, "disabled", _Zoom >= MaxZoom);
                builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Zoom(1); }));
                builder.AddAttribute(127, "aria-label", "Agrandir");
                builder.AddContent(128, "+");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                // This input is not displayed. It only exists to deliver zoom values to SyncZoom
                // through its change event.
                builder.OpenElement(129, "input");
                builder.AddAttribute(130, "type", "hidden");
                builder.AddAttribute(131, "data-zoom-sync");
                builder.AddAttribute(132, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SyncZoom));
                builder.CloseElement();
            }
            else
            {
                // List picks go to the parent's OnPick directly.
                builder.OpenComponent<PadPendingList>(133);
                builder.AddComponentParameter(134, "Vm", Vm);
                builder.AddComponentParameter(135, "OnPick", EventCallback.Factory.Create<SalesOrder>(this, OnPick));
                builder.CloseComponent();
            }
            builder.CloseElement();
            // The keypad is rendered only in list mode; the pend-plan CSS rule collapses the third
            // grid row when it is absent.
            if (!_IsMapVisible)
            {
                builder.OpenComponent<PadPendingKeypad>(136);
                builder.AddComponentParameter(137, "Vm", Vm);
                builder.AddComponentParameter(138, "OnValidate", EventCallback.Factory.Create(this, Validate));
                builder.CloseComponent();
            }
        }
        // The options sheet overlays either layout. Both of its actions go through Run, which
        // closes the sheet first.
        if (_IsOptionsOpen)
        {
            builder.OpenComponent<PadMenuSheet>(139);
            builder.AddComponentParameter(140, "Title", "Options");
            builder.AddComponentParameter(141, "OnClose", EventCallback.Factory.Create(this, () => { _IsOptionsOpen = false; }));
            builder.AddAttribute(142, "ChildContent", (RenderFragment)(sheet =>
            {
                if (Vm.IsNewEnabled)
                {
                    sheet.OpenElement(143, "button");
                    sheet.AddAttribute(144, "type", "button");
                    sheet.AddAttribute(145, "class", "lmn-action");
                    sheet.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Run(Vm.NewCommand); }));
                    sheet.AddContent(147, "Nouvelle commande");
                    sheet.CloseElement();
                }
                sheet.OpenElement(148, "button");
                sheet.AddAttribute(149, "type", "button");
                sheet.AddAttribute(150, "class", "lmn-action");
                sheet.AddAttribute(151, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Run(Vm.RefreshSalesOrderCommand); }));
                sheet.AddMarkupContent(152, "Rafraîchir");
                sheet.CloseElement();
            }));
            builder.CloseComponent();
        }
        // Shown while candidates remain. Cancel only clears them; a submit goes through Choose.
        if (_Candidates is { Count: > 0 })
        {
            builder.OpenComponent<TouchChoiceDialog>(153);
            builder.AddComponentParameter(154, "Visible", true);
            builder.AddComponentParameter(155, "Title", "COMMANDE " + _CandidateName);
            builder.AddComponentParameter(156, "Message", "Plusieurs commandes portent ce nom");
            builder.AddComponentParameter(157, "Options", Options);
            builder.AddComponentParameter(158, "ColumnCount", 1);
            builder.AddComponentParameter(159, "Centered", true);
            builder.AddComponentParameter(160, "ConfirmOnSelect", true);
            builder.AddComponentParameter(161, "OnSubmit", EventCallback.Factory.Create<IReadOnlyList<ChoiceOption>>(this, Choose));
            builder.AddComponentParameter(162, "OnCancel", EventCallback.Factory.Create(this, () => { _Candidates = null; }));
            builder.CloseComponent();
        }
        // OnDone reports true when the user answers and false when the countdown expires.
        // AccentColor is null when the view model has no palette.
        if (_IsIdleWarningVisible)
        {
            builder.OpenComponent<PadInactivityCountdown>(163);
            builder.AddComponentParameter(164, "Seconds", _IdleCountdownSeconds);
            builder.AddComponentParameter(165, "Message", IdleWarningMessage);
            builder.AddComponentParameter(166, "AccentColor", Vm.ColorPalette?.Primary);
            builder.AddComponentParameter(167, "OnDone", EventCallback.Factory.Create<bool>(this, OnIdleAnswered));
            builder.CloseComponent();
        }
        // A busy overlay drawn over the body while the view model is busy.
        if (Vm.IsBusy)
        {
            builder.AddMarkupContent(168, "<div class=\"pend-busy\"><span></span></div>");
        }
        builder.CloseElement();

        // The stylesheet is emitted on every render as a sibling of the root element. Its media
        // queries switch the layout between portrait and landscape, and .pend-plan removes the
        // keypad row while the plan is shown.
        builder.AddMarkupContent(170, @"<style>
/* ══════════════════════════════════════════════════════════════════════════
   SELECTION DE COMMANDE — portage de PendingSalesOrdersView.xaml.
   Modale plein ecran de la page de vente : en-tete | filtres + liste | pave.
   Le basculement portrait / paysage que le code-behind XAML faisait a la main
   (ContentGrid remonte en 2 lignes ou 2 colonnes sur SizeChanged) est ici une
   media query — meme resultat, sans C#.

   COULEURS : le XAML liait chaque couleur a ColorPalette, configurable par
   site. Ici une variable par role, posee sur .pend par le composant, et la
   valeur de repli qui suit chaque var() est celle d'avant — palette absente,
   rendu inchange. Gray est ecrit en dur dans le XAML aussi : pas de variable.
   ══════════════════════════════════════════════════════════════════════════ */

.pend {
    position: absolute;
    top: 0;
    left: 0;
    display: grid;
    grid-template-rows: 56px 1fr 232px;
    width: 100%;
    height: 100%;
    background: var(--p-background, #f2f2f7);
}

/* ── En-tete ── */
.pend-bar {
    display: flex;
    align-items: center;
    padding: 0 10px;
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #fff);
}

.pend-back, .pend-act {
    flex: 0 0 auto;
    width: 44px;
    height: 44px;
    border: 0;
    background: none;
    color: var(--p-on-primary, #fff);
    cursor: pointer;
}

/* ── Tab : écran EN ATTENTE de CarréPOS ── */
.pend.pend-tab {
    display: flex;
    flex-direction: column;
    background: var(--pend-tab-bg, #1c1c1c);
}

.pend-tab-search {
    margin: 4px 8px;
    padding: 8px 10px;
    border: 1px solid #555;
    border-radius: var(--pad-radius, 12px);
    background: #2a2a2a;
    color: #fff;
    font: inherit;
}

/* Colonne du pavé : 3 colonnes (Columns=3) dans 264 px, ou réduite à son bouton quand il est replié. Le pavé est calé en bas (zone du pouce),
   sur le fond de la grille : align-content end garde sa rangée à la hauteur du contenu au lieu de l'étirer. */
.pend-tab-body {
    display: grid;
    flex: 1 1 0;
    grid-template-columns: minmax(0, 1fr) auto;
    grid-template-rows: minmax(0, 1fr);
    min-height: 0;
}

.pend-tab-side {
    display: grid;
    align-content: end;
    width: 264px;
    min-height: 0;
    background: var(--pend-tab-bg, #1c1c1c);
}

.pend-tab-side.pend-tab-side-folded {
    width: auto;
}

/* Portrait : le pavé passe sous la grille, pleine largeur ; les tuiles prennent toute la hauteur restante au lieu de laisser deux colonnes à moitié vides. */
@media (orientation: portrait) {
    .pend-tab-body { grid-template-columns: minmax(0, 1fr); grid-template-rows: minmax(0, 1fr) auto; }
    .pend-tab-side, .pend-tab-side.pend-tab-side-folded { width: auto; }
}

/* ── Filtres ── */
.pend-filters {
    display: flex;
    align-items: center;
    justify-content: space-between;
    flex-wrap: wrap;
    margin: 6px 8px 5px;
    padding: 9px 10px;
    border: 1px solid var(--p-divider, #e5e5ea);
    border-radius: 10px;
    background: var(--p-surface, #fff);
}

/*  Selecteur de mode, dans l'en-tete : il prend la place libre entre le retour et les actions.
    Couleurs inversees par rapport au reste — sur le bandeau, l'actif est le plein clair.

    align-self: stretch prend le pas sur le align-items: center de la barre : le selecteur monte
    a la hauteur des boutons de 44 px qui l'encadrent, et il ne reste du bandeau que les 4 px de
    marge au-dessus et au-dessous. Les deux boutons, enfants d'une boite flex sans align-items,
    s'etirent d'eux-memes sur cette hauteur — d'ou leur padding vertical remis a zero.  */
.pend-mode {
    display: flex;
    flex: 1;
    align-self: stretch;
    min-width: 0;
    margin: 4px 6px;
    padding: 2px;
    border-radius: 10px;
    background: rgba(255, 255, 255, .16);
}

.pend-mode button {
    flex: 1;
    min-width: 0;
    overflow: hidden;
    padding: 0 4px;
    border: 0;
    border-radius: 8px;
    background: none;
    color: var(--p-on-primary, #fff);
    font-family: inherit;
    font-size: 12px;
    font-weight: bold;
    text-overflow: ellipsis;
    white-space: nowrap;
    cursor: pointer;
}

.pend-mode button.on {
    background: var(--p-on-primary, #fff);
    color: var(--p-primary, #1a1a2e);
}

/*  Mode unique : le nom prend la place des onglets, sans le fond du groupe — il n'y a plus rien a
    choisir, et un cadre le ferait lire comme un bouton mort.

    Une classe posee sur le conteneur, et non :has() : Chromium 80 sur A920Pro ne le connait pas,
    et il echouerait en silence — le fond resterait, sans erreur nulle part.  */
.pend-mode.pend-single {
    background: none;
}

.pend-only {
    align-self: center;
    overflow: hidden;
    color: var(--p-on-primary, #fff);
    font-size: 12px;
    font-weight: bold;
    text-overflow: ellipsis;
    white-space: nowrap;
}

.pend-check {
    display: flex;
    align-items: center;
    color: var(--p-on-surface, #1c1c1e);
    font-size: 14px;
}

.pend-check input { width: 22px; height: 22px; margin: 0 6px 0 0; }

/* À droite, y compris quand la barre passe sur deux lignes (téléphone) : il ne retombe plus sous « Tri par nom ». */
.pend-count {
    margin-left: auto;
    color: var(--p-on-surface, #1c1c1e);
    font-size: 13px;
}

/* ── Corps ──
   min-width: 0 n'est pas plus decoratif ici que min-height. Sans lui, cette boite est un element
   de grille dont la taille minimale automatique vaut la largeur min-content de son contenu : la
   bande des salles (nowrap, quatre onglets) depassait 405 px, elargissait la colonne de .pend, et
   L'EN-TETE s'allongeait avec elle jusqu'a sortir de l'ecran. L'overflow-x: auto de .pend-rooms
   ne pouvait rien y faire — il ne s'applique qu'une fois la largeur du cadre fixee. */
.pend-body {
    display: flex;
    flex-direction: column;
    min-width: 0;
    min-height: 0;
    padding: 0 8px;
}

/* ── Hors ligne ── */
.pend-offline {
    flex: 1;
    display: flex;
    flex-direction: column;
    align-items: center;
    justify-content: center;
}

.pend-offline p {
    color: var(--p-on-background, #1c1c1e);
    font-size: 22px;
}

.pend-offline button {
    width: 180px;
    height: 48px;
    border: 0;
    border-radius: 24px;
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #fff);
    font-size: 15px;
    cursor: pointer;
}

/* ── Attente ──
   Sous l'en-tete, comme l'ActivityIndicator du XAML qui etait en Grid.Row=1 : un
   chargement long ne doit pas prendre le bouton Retour en otage. */
.pend-busy {
    position: absolute;
    top: 56px;
    left: 0;
    display: flex;
    align-items: center;
    justify-content: center;
    width: 100%;
    height: calc(100% - 80px);
    background: rgba(255, 255, 255, .4);
}

.pend-busy span {
    width: 80px;
    height: 80px;
    border: 5px solid var(--p-divider, #e5e5ea);
    border-top-color: var(--p-primary, #1a1a2e);
    border-radius: 50%;
    animation: pend-spin 1s linear infinite;
}

@keyframes pend-spin { to { transform: rotate(360deg); } }

/* Paysage : liste a gauche, pave a droite — le montage que le code-behind faisait sur
   SizeChanged. Le A920Pro est en portrait, cette branche vaut pour les tablettes. */
@media (orientation: landscape) {
    .pend {
        grid-template-rows: 80px 1fr;
        grid-template-columns: 1fr 380px;
    }

    /* L'en-tete traverse les deux colonnes : auto-placee, elle ne tenait que la premiere,
       alors qu'elle est pleine largeur en XAML (Grid.Row=0 du Grid racine). */
    .pend-bar { grid-row: 1; grid-column: 1 / -1; }

    .pend-body { grid-row: 2; grid-column: 1; }
    .pend-pad  { grid-row: 2; grid-column: 2; }
}

/* Tablette : onglets LISTE / PLAN à la hauteur de l'en-tête normal (56 px au lieu de 80), la liste gagne la place libérée. */
@media (min-width: 900px) and (orientation: landscape) {
    .pend { grid-template-rows: 56px 1fr; }
}

/*  Le pave numerique ne se rend pas sur le plan : sa rangee de 268 px doit donc disparaitre, sans
    quoi elle laisse un vide au bas de l'ecran et ecrase le plan dans le tiers haut. Selecteur en
    deux classes pour passer devant .pend de pad.css sans dependre de l'ordre des feuilles.  */
.pend.pend-plan {
    grid-template-rows: 56px 1fr auto;
}

/*  Onglets des salles. 44 px de haut : c'est la cible tactile du reste de l'hote, et ces
    onglets se touchent autant que les tables qu'ils montrent.  */
.pend-rooms {
    flex: 0 0 auto;
    overflow-x: auto;
    padding: 6px 0;
    white-space: nowrap;
}

.pend-rooms button {
    height: 44px;
    margin-right: 4px;
    padding: 0 18px;
    border: 0;
    border-radius: 8px;
    background: var(--p-surface, #fff);
    color: var(--p-on-surface, #1c1c1e);
    font-family: inherit;
    font-size: 13px;
    font-weight: bold;
    cursor: pointer;
    touch-action: manipulation;
}

.pend-rooms button.on {
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #fff);
}

/*  Barre de pilotage du plan. Trois colonnes nommees plutot qu'un space-between : le bouton de
    rendu disparait quand un seul rendu est permis, et l'espacement automatique faisait alors
    glisser le zoom a sa place, donc hors du centre. Chaque element tient sa colonne, la bande
    reste equilibree quel que soit ce qui s'y affiche.  */
.pend-plan-bar {
    display: grid;
    flex: 0 0 auto;
    grid-template-columns: 1fr auto 1fr;
    align-items: center;
    padding: 6px 0 8px;
}

.pend-plan-bar > .pend-render { grid-column: 1; justify-self: start; margin-right: 12px; }
.pend-plan-bar > .pend-zoom { grid-column: 2; }

/*  Le choix du rendu : la forme du commutateur LISTE / PLAN DE SALLE (pend-mode), deux boutons cote a cote dont l'actif est
    plein, sur le fond clair de la barre. Encadre : il ne designe pas une salle, il ne doit pas se lire comme un onglet de plus.  */
.pend-render {
    display: flex;
    height: 40px;
    padding: 2px;
    box-sizing: border-box;
    border: 1px solid var(--p-divider, #e5e5ea);
    border-radius: 10px;
    background: var(--p-surface, #fff);
}

.pend-render button {
    min-width: 64px;
    padding: 0 12px;
    border: 0;
    border-radius: 8px;
    background: none;
    color: var(--p-on-surface, #1c1c1e);
    font-family: inherit;
    font-size: 12px;
    font-weight: bold;
    cursor: pointer;
    touch-action: manipulation;
}

.pend-render button.on {
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #fff);
}

.pend-zoom {
    display: flex;
    align-items: center;
}

.pend-zoom button {
    width: 44px;
    height: 40px;
    border: 1px solid var(--p-divider, #e5e5ea);
    border-radius: 8px;
    background: var(--p-surface, #fff);
    color: var(--p-on-surface, #1c1c1e);
    font-family: inherit;
    font-size: 20px;
    font-weight: bold;
    line-height: 1;
    cursor: pointer;
    touch-action: manipulation;
}

.pend-zoom button[disabled] {
    opacity: .35;
    cursor: default;
}

.pend-zoom span {
    min-width: 56px;
    color: var(--p-on-background, #1c1c1e);
    font-size: 12px;
    font-weight: bold;
    text-align: center;
}
</style>");
    }
}
