/*
 * Blazor page that lists the gestures declared by the server, grouped by category, and lets the
 * user either open the assistant page for a gesture or fill in a direct form for it.
 * OnInitializedAsync reads the session, sets the currency from the merchant, subscribes to caisse
 * presence and then loads the catalogue. Form values collect in _Inputs through typing, the
 * debounced product search and Choose, or through machine targeting, which writes one joined
 * value. Prepare sends these values to the server and keeps the returned proposal in _Action,
 * which BuildProposal renders and Apply confirms by its id. The _Unreachable and _Offline flags
 * feed Disarmed, which disables the gesture buttons, and _Busy keeps Prepare and Apply from
 * overlapping; Dispose detaches the presence handler and cancels any pending token.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents.Agent.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.CarreWebComponents.Agent.Pages;

/// <summary>
/// "Actions" screen. The gestures come from the SERVER's catalogue, grouped by category.
/// Each gesture launches the assistant on the main page, or opens a direct form whose
/// modification is prepared by the server and sent to the caisse only once the user has
/// confirmed the summary.
/// </summary>
[Authorize]
[Route("/actions")]
public class Actions : ComponentBase, IDisposable
{
    [Inject] private NavigationManager NavManager { get; set; } = null!;
    /// <summary>
    /// Scoped currency holder: its Code is set from the merchant during initialisation, and its
    /// Format renders every price shown on this page.
    /// </summary>
    [Inject] private EstablishmentCurrency StoreCurrency { get; set; } = null!;
    [Inject] private IMerchantIdentity Merchant { get; set; } = null!;
    [Inject] private IPosPresence Presence { get; set; } = null!;
    [Inject] private IPosActionsClient Writes { get; set; } = null!;
    [Inject] private IPosSession Session { get; set; } = null!;

    /// <summary>
    /// This string does several jobs: it is the parameter name matched in Label and BuildParameter,
    /// and the _Inputs key that SyncTargets fills with the targeted machine names.
    /// </summary>
    private const string MachinesParameter = "caisses";
    /// <summary>
    /// Shown when the machine read, the product search or a preparation throws, instead of a
    /// message from the server.
    /// </summary>
    private const string UnreachableMessage = "Le serveur de l'agent ne répond pas : réessayez dans un instant.";

    /// <summary>The gestures declared by the server, shown grouped by category.</summary>
    private IReadOnlyList<ActionDeclaration> _Catalog = [];
    /// <summary>
    /// Stays null when the session read fails; every call that needs a caisse is then skipped, and
    /// the page shows only the "no caisse" notice.
    /// </summary>
    private PosContext? _Pos;
    /// <summary>
    /// Tool name of the gesture whose direct form is open, so at most one form is open at a time.
    /// </summary>
    private string? _Open;
    /// <summary>
    /// Latest proposal from Prepare; BuildCard shows it only in the card whose Tool equals its
    /// Type, and Apply confirms it by Id.
    /// </summary>
    private ProposedAction? _Action;
    /// <summary>Field values, named after the caisse's own (produit_id, produit_modele_id, ...).</summary>
    private readonly Dictionary<string, string> _Inputs = new();
    /// <summary>The product chosen for each product parameter, from the search results.</summary>
    private readonly Dictionary<string, FoundProduct> _Selection = new();
    /// <summary>
    /// Search results are shared by every product parameter of the open form, not kept per
    /// parameter.
    /// </summary>
    private List<FoundProduct> _Products = [];
    /// <summary>
    /// One search text for the whole page; every product field shows and edits this same value.
    /// </summary>
    private string _Search = "";
    /// <summary>
    /// Message under the open form: a server refusal, a failed read, or the unreachable message.
    /// </summary>
    private string? _Refusal;
    /// <summary>
    /// Apply's outcome message, rendered below the catalogue rather than inside a card.
    /// </summary>
    private string? _Result;
    private bool _Succeeded;
    /// <summary>
    /// Set for the length of Prepare or Apply; both return at once while it is set, and it disables
    /// their buttons.
    /// </summary>
    private bool _Busy;
    private bool _Offline;
    /// <summary>
    /// Handle returned by Presence.Watch, released in Dispose.
    /// </summary>
    private IDisposable? _Watch;
    /// <summary>
    /// Token source of the latest preparation, replaced by each Prepare call and cancelled in
    /// Dispose.
    /// </summary>
    private CancellationTokenSource? _Cancellation;
    /// <summary>
    /// Set by any server call that throws, through Safe or the local catch blocks; only LoadAsync
    /// clears it.
    /// </summary>
    private bool _Unreachable;

    /// <summary>
    /// Every gesture is disarmed while the caisse is offline or the server unreachable.
    /// </summary>
    private bool Disarmed => _Offline || _Unreachable;

    /// <summary>
    /// The steps run in dependency order: the session supplies _Pos, and the merchant read and the
    /// presence watch both need it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Without the session the caisse, the merchant and the currency stay unknown ;
        // the screen still loads so the failure reads as "not started from CarréPOS"
        // rather than a blank page.
        _Pos = await Safe(() => Session.ReadAsync(), null);

        if (_Pos != null)
        {
            var merchant = await Safe(() => Merchant.ReadAsync(_Pos), null);
            // A failed merchant read gives null, so the currency code is set to null too.
            StoreCurrency.Code = merchant?.CurrencyCode;
        }

        // Presence armed BEFORE the declarations are loaded : a caisse that goes
        // offline disarms the gestures at once.
        if (_Pos != null)
        {
            // The handler is attached before Watch starts, so a notification raised once watching
            // begins already finds it.
            Presence.Changed += OnPresenceChanged;
            _Watch = Presence.Watch(_Pos);
        }

        // The catalogue is loaded even without a caisse, although it is only rendered when _Pos is
        // set.
        await LoadAsync();
    }

    /// <summary>
    /// Runs a server call. An unreachable server turns into a disarmed screen with a
    /// retry button, not into an unhandled exception.
    /// </summary>
    private async Task<T?> Safe<T>(Func<Task<T>> call, T? fallback)
    {
        // Every exception is caught here, including cancellation, and it sets _Unreachable; a
        // successful call does not clear the flag.
        try
        {
            return await call();
        }
        catch (Exception)
        {
            _Unreachable = true;
            return fallback;
        }
    }

    private async Task LoadAsync()
    {
        // Cleared first so a retry starts armed; Safe sets it again if either call below throws.
        _Unreachable = false;
        // The fallback is the current catalogue, so a failed retry keeps the gestures loaded
        // earlier on screen.
        _Catalog = await Safe(() => Writes.CatalogAsync(), _Catalog);

        if (_Pos is { } pos)
        {
            // An unreachable presence check falls back to Online, so _Offline is not set; the
            // gestures stay disarmed through _Unreachable instead.
            var status = await Safe(() => Presence.CheckAsync(pos), PosStatus.Online);
            _Offline = status == PosStatus.Offline;
        }
    }

    /// <summary>
    /// Handler of the retry button: it re-reads the catalogue and the presence, but not the session
    /// or the merchant.
    /// </summary>
    private Task RetryAsync() => LoadAsync();

    /// <summary>
    /// Presence events may be raised outside the renderer's context, which is why the re-render is
    /// dispatched through InvokeAsync.
    /// </summary>
    private void OnPresenceChanged(string posId, PosStatus status)
    {
        // Events for other caisses are ignored; caisse ids are compared without regard to case.
        if (_Pos is null || !string.Equals(posId, _Pos.PosId, StringComparison.OrdinalIgnoreCase))
            return;
        _Offline = status == PosStatus.Offline;
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Launches the assistant on the main page for this gesture (by its tool name),
    /// in voice mode when asked.
    /// </summary>
    private void Launch(ActionDeclaration action, bool voice)
    {
        // The tool name is URL-escaped, so a tool "modifier prix" in voice mode gives
        // "/agent?geste=modifier%20prix&voix=1"; the navigation neither forces a reload nor
        // replaces the history entry.
        NavManager.NavigateTo("/agent?geste=" + Uri.EscapeDataString(action.Tool) + (voice ? "&voix=1" : ""), false, false);
    }

    /// <summary>
    /// Case-sensitive substring test, so both produit_id and produit_modele_id get the product
    /// search box.
    /// </summary>
    private static bool IsProduct(ActionParameter parameter) => parameter.Name.Contains("produit");

    /// <summary>Parameter label.</summary>
    private static string Label(ActionParameter parameter)
    {
        // Unknown names fall back to the name with underscores turned into spaces; for example,
        // "prix_achat" becomes "prix achat".
        return parameter.Name switch
        {
            "produit_id" => "Produit",
            "produit_modele_id" => "Produit modèle (même catégorie)",
            "champ" => "Champ à modifier",
            "valeur" => "Nouvelle valeur",
            "nom" => "Nom du nouveau produit",
            "prix" => "Prix de vente TTC",
            "texte" => "Message à afficher",
            MachinesParameter => "Caisses visées (noms séparés par des virgules, ou « Toutes les caisses »)",
            "affichage" => "Affichage (« maintenant », ou AAAA-MM-JJ HH:MM)",
            "validite" => "Valable",
            _ => parameter.Name.Replace('_', ' '),
        };
    }

    /// <summary>
    /// Returns "" for a parameter never typed into.
    /// </summary>
    private string Value(string name) => _Inputs.TryGetValue(name, out var value) ? value : "";

    /// <summary>
    /// The value SUBMITTED for a parameter : what was typed or selected, or — for a
    /// declared list — its first entry, which the select shows by default.
    /// </summary>
    private string Value(ActionParameter parameter)
    {
        var typed = Value(parameter.Name);
        // A non-empty typed value wins; otherwise, for Options ["prix", "nom"], the result is
        // "prix", and with no Options it is "".
        return typed.Length > 0 ? typed : parameter.Options?[0] ?? "";
    }

    /// <summary>
    /// A null event value is stored as "", which Value(parameter) then treats as untyped.
    /// </summary>
    private void Input(string name, ChangeEventArgs e) => _Inputs[name] = e.Value?.ToString() ?? "";

    /// <summary>
    /// Machines read for the currently open machine gesture; Toggle empties the list on every open
    /// or close.
    /// </summary>
    private List<FoundMachine> _Machines = [];
    /// <summary>
    /// Set when the machine read fails, so the "no machine" notice is not shown on top of the
    /// error.
    /// </summary>
    private string? _MachinesError;
    /// <summary>
    /// Targeted machines, by NAME. A set rather than a select -- several can be targeted.
    /// </summary>
    private readonly HashSet<string> _Targets = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Since targets only come from _Machines names, equal counts mean every machine is targeted;
    /// with 3 machines and 3 targets it is true, and it is always false when no machine was read.
    /// </summary>
    private bool AllTargeted => _Machines.Count > 0 && _Targets.Count == _Machines.Count;

    /// <summary>
    /// Opens or closes a gesture's direct form ; for a machine gesture, reads the
    /// caisse's machines.
    /// </summary>
    private async Task Toggle(ActionDeclaration action)
    {
        // Clicking the open gesture closes it, and clicking another one switches to it; either way
        // the transient state below is reset.
        _Open = _Open == action.Tool ? null : action.Tool;
        _Refusal = null;
        _Result = null;
        _Products = [];
        _Machines = [];
        _MachinesError = null;
        _Targets.Clear();
        // Only the machine targeting is dropped; other typed values and chosen products stay in
        // _Inputs and _Selection across toggles.
        _Inputs.Remove(MachinesParameter);
        // Machines are read only when a form for a Machine gesture is being opened and a caisse is
        // known.
        if (_Open != null && action.Entity == ActionEntity.Machine && _Pos is { } pos)
        {
            try
            {
                var read = await Writes.ReadMachinesAsync(pos);
                // A read without Data is a refusal; its description, built with a context label,
                // goes both to the form and to _MachinesError.
                if (read.Data is { } machines) _Machines = machines;
                else _Refusal = _MachinesError = read.Describe("caisse CarréPOS, machines");
            }
            catch (Exception)
            {
                // Unlike a refusal, a thrown exception marks the server unreachable, which disarms
                // every gesture.
                _Unreachable = true;
                _Refusal = _MachinesError = UnreachableMessage;
            }
        }
    }

    private void Target(string name)
    {
        // Remove returns false when the name is absent, so a single click toggles the machine in
        // or out.
        if (!_Targets.Remove(name)) _Targets.Add(name);
        SyncTargets();
    }

    private void TargetAll()
    {
        // When all are already targeted this clears them; when only some are, it completes the
        // set.
        if (AllTargeted) _Targets.Clear();
        else foreach (var machine in _Machines) _Targets.Add(machine.Name);
        SyncTargets();
    }

    private void SyncTargets()
    {
        // With machines A, B, C and clicks on B then A, the value is "A, B" in machine order; all
        // three give "Toutes les caisses", and none gives "".
        _Inputs[MachinesParameter] = AllTargeted
            ? "Toutes les caisses"
            : string.Join(", ", _Machines
                .Where(m => _Targets.Contains(m.Name))
                .Select(m => m.Name));
    }

    private void Close()
    {
        // Only the form and the refusal are closed; typed values, selections, _Action and _Result
        // are kept.
        _Open = null;
        _Refusal = null;
    }

    /// <summary>
    /// Pause before searching the catalogue, so that not every keystroke sends a request
    /// to the caisse.
    /// </summary>
    private const int SearchDelayMs = 250;

    private CancellationTokenSource? _SearchCancellation;

    /// <summary>
    /// Bound to oninput, so each keystroke starts a new search and cancels the one before it.
    /// </summary>
    private async Task OnSearch(ChangeEventArgs e)
    {
        _Search = e.Value?.ToString() ?? "";

        // Cancels the pending search : only the latest term counts.
        _SearchCancellation?.Cancel();
        // The pending call keeps its own reference to its token source, which is how it sees the
        // cancellation after this disposal.
        _SearchCancellation?.Dispose();
        _SearchCancellation = null;

        // No request is made below two characters after trimming; " a " trims to "a" and only
        // clears the results.
        if (_Pos is not { } pos || _Search.Trim().Length < 2)
        {
            _Products = [];
            return;
        }

        var cancellation = new CancellationTokenSource();
        _SearchCancellation = cancellation;
        // The term is captured so that the request uses the text typed when this keystroke
        // arrived.
        var term = _Search;
        try
        {
            // A newer keystroke within 250 ms cancels this delay; the OperationCanceledException
            // is swallowed by the filtered catch below.
            await Task.Delay(SearchDelayMs, cancellation.Token);
            var read = await Writes.SearchProductsAsync(pos, term, cancellation.Token);
            // Results that arrive after a newer search has cancelled this one are dropped.
            if (cancellation.IsCancellationRequested) return;
            if (read.Data is { } products)
            {
                _Products = products;
                _Refusal = null;
            }
            else
            {
                _Products = [];
                _Refusal = read.Describe("caisse CarréPOS, recherche produit");
            }
            StateHasChanged();
        }
        catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
        {
        }
        catch (Exception)
        {
            _Products = [];
            _Unreachable = true;
            _Refusal = UnreachableMessage;
            StateHasChanged();
        }
    }

    private void Choose(string parameter, FoundProduct product)
    {
        // The product is kept for display, and its Id becomes the submitted value.
        _Selection[parameter] = product;
        _Inputs[parameter] = product.Id;
        // Clearing the shared results and text closes the result list in every product field.
        _Products = [];
        _Search = "";
    }

    /// <summary>
    /// Asks the server to prepare the modification. A preparation still pending is
    /// cancelled : only the last one can be confirmed.
    /// </summary>
    private async Task Prepare(ActionDeclaration declaration)
    {
        // Ignored without a caisse or while another Prepare or Apply is running.
        if (_Pos is not { } pos || _Busy) return;
        _Busy = true;
        _Refusal = null;
        _Result = null;
        CancellationTokenSource? cancellation = null;
        try
        {
            // Every declared parameter is sent, through Value's fallback; produit_id chosen as
            // "42" plus an untouched champ with options ["prix", "nom"] give {produit_id: "42",
            // champ: "prix"}.
            var values = declaration.Parameters.ToDictionary(p => p.Name, p => Value(p));
            _Cancellation?.Cancel();
            _Cancellation?.Dispose();
            _Cancellation = cancellation = new CancellationTokenSource();

            var (proposed, refusal, _) = await Writes.PrepareAsync(declaration.Tool, values, pos, cancellation.Token);
            // Replaced even when null, so a refused preparation also removes the previous
            // proposal.
            _Action = proposed;
            if (proposed is null) _Refusal = refusal;
        }
        catch (OperationCanceledException) when (cancellation?.IsCancellationRequested == true)
        {
        }
        catch (Exception)
        {
            _Unreachable = true;
            _Refusal = UnreachableMessage;
        }
        finally
        {
            // Reset on every path, including cancellation and failure, so the buttons come back.
            _Busy = false;
        }
    }

    /// <summary>The confirmation request, isolated : no field is read from the page.</summary>
    private async Task Apply()
    {
        // Needs a proposal, a caisse, and no call already running.
        if (_Action is null || _Pos is not { } pos || _Busy) return;
        _Busy = true;
        try
        {
            // Only the proposal Id and the caisse are sent; a thrown exception yields the failed
            // result below and sets _Unreachable.
            var (succeeded, message) = await Safe(
                () => Writes.ConfirmAsync(_Action.Id, pos),
                new ActionResult(false, "Le serveur de l'agent ne répond pas : l'action n'a pas été appliquée. Réessayez."));
            _Succeeded = succeeded;
            _Result = message;
            // On failure the proposal and the form are kept, so Valider can be pressed again with
            // the same Id.
            if (succeeded)
            {
                _Action = null;
                _Inputs.Clear();
                _Selection.Clear();
                _Open = null;
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    public void Dispose()
    {
        // Detaching the handler is harmless even when initialisation never attached it.
        Presence.Changed -= OnPresenceChanged;
        _Watch?.Dispose();
        _SearchCancellation?.Cancel();
        _SearchCancellation?.Dispose();
        _Cancellation?.Cancel();
        _Cancellation?.Dispose();
    }

    /// <summary>
    /// The page title and the AppContent layout each get their own sequence numbers; the page body
    /// is built in BuildPage.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Actions - CarréPOS")));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();
    }

    private void BuildPage(RenderTreeBuilder page)
    {
        page.OpenComponent<AgentHeader>(0);
        page.AddComponentParameter(1, "Title", "ACTIONS");
        page.AddAttribute(2, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(0);
            left.AddComponentParameter(1, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
            left.AddComponentParameter(2, "Label", "RETOUR");
            // The back button returns to /agent with no gesture in the query.
            left.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => NavManager.NavigateTo("/agent", false, false)));
            left.CloseComponent();
        }));
        page.CloseComponent();

        page.OpenElement(10, "div");
        page.AddAttribute(11, "class", "agent-page agent-scroll");
        page.OpenElement(12, "div");
        page.AddAttribute(13, "class", "tdb");

        page.OpenElement(14, "div");
        page.AddAttribute(15, "class", "tdb-head");
        page.AddMarkupContent(16, "<h1>Actions sur la caisse</h1>");
        if (_Pos != null)
        {
            page.OpenElement(17, "span");
            page.AddAttribute(18, "class", "tdb-caisse");
            page.AddContent(19, "Caisse ");
            page.AddContent(20, _Pos.PosId);
            page.CloseElement();
        }
        page.CloseElement();

        // The unreachable banner and its retry button are shown whether or not a caisse is known.
        if (_Unreachable)
        {
            page.OpenElement(21, "div");
            page.AddAttribute(22, "class", "validation-resultat echec");
            page.AddAttribute(23, "role", "alert");
            page.AddContent(24, "Assistant injoignable pour le moment : les gestes sont désactivés. ");
            page.OpenElement(25, "button");
            page.AddAttribute(26, "type", "button");
            page.AddAttribute(27, "class", "model-select");
            page.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
            page.AddContent(29, "Réessayer");
            page.CloseElement();
            page.CloseElement();
        }

        // Without a caisse only this notice renders; the catalogue and any result are hidden.
        if (_Pos == null)
        {
            page.AddMarkupContent(30, "<p class=\"action-horsligne\">Aucune caisse n'est rattachée à cette session — ouvrez l'application depuis CarréPOS (lien magique).</p>");
        }
        else
        {
            page.AddMarkupContent(31, "<p class=\"tdb-note actions-intro\">Chaque geste est un assistant : il vous demande ce qu'il lui faut, une question à la fois, au clavier ou à la voix, puis prépare la modification. <strong>Rien n'est envoyé à la caisse tant que vous n'avez pas validé le récapitulatif</strong>.</p>");
            if (_Offline)
            {
                page.OpenElement(32, "p");
                page.AddAttribute(33, "class", "action-horsligne");
                page.AddContent(34, "La caisse est hors ligne : aucune action n'est possible tant qu'elle ne répond pas. Les questions sur la documentation restent possibles.");
                page.CloseElement();
            }

            // GroupBy keeps categories and gestures in the order they first appear in the server's
            // catalogue.
            foreach (var category in _Catalog.GroupBy(a => a.Category))
            {
                page.OpenElement(35, "div");
                page.AddAttribute(36, "class", "actions-categorie");
                page.AddAttribute(37, "id", ActionCatalog.CategoryAnchor(category.Key));
                page.AddContent(38, category.Key);
                page.CloseElement();

                page.OpenElement(39, "div");
                page.AddAttribute(40, "class", "actions-grille");
                foreach (var action in category)
                {
                    // Each region gets its own sequence numbers, so BuildCard can count from 0
                    // without clashing with this method's numbers.
                    page.OpenRegion(41);
                    BuildCard(page, action);
                    page.CloseRegion();
                }
                page.CloseElement();
            }

            if (_Result is { } result)
            {
                page.OpenElement(42, "div");
                page.AddAttribute(43, "class", "validation-resultat " + (_Succeeded ? "ok" : "echec"));
                page.AddContent(44, result);
                page.CloseElement();
            }
        }

        page.CloseElement();
        page.CloseElement();
    }

    private void BuildCard(RenderTreeBuilder card, ActionDeclaration action)
    {
        var open = _Open == action.Tool;
        card.OpenElement(0, "div");
        // Yields "action-carte ouverte" when open, and "action-carte " with a trailing space when
        // closed.
        card.AddAttribute(1, "class", "action-carte " + (open ? "ouverte" : null));

        card.OpenElement(2, "button");
        card.AddAttribute(3, "type", "button");
        card.AddAttribute(4, "class", "action-titre");
        // Both assistant buttons follow Disarmed, while the direct-form toggle below does not; a
        // form can still open while disarmed, but its Préparer button is disabled.
        card.AddAttribute(5, "disabled", Disarmed);
        card.AddAttribute(6, "title", action.Help);
        card.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Launch(action, false)));
        card.AddContent(8, AppIcons.Sparkles(13));
        card.AddContent(9, " ");
        card.OpenElement(10, "span");
        card.AddContent(11, action.Title);
        card.CloseElement();
        card.CloseElement();

        card.OpenElement(12, "button");
        card.AddAttribute(13, "type", "button");
        card.AddAttribute(14, "class", "action-icone");
        card.AddAttribute(15, "disabled", Disarmed);
        card.AddAttribute(16, "title", "Lancer l'assistant en mode vocal : il pose ses questions à voix haute");
        card.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Launch(action, true)));
        card.AddContent(18, AppIcons.Mic(13));
        card.CloseElement();

        card.OpenElement(19, "button");
        card.AddAttribute(20, "type", "button");
        card.AddAttribute(21, "class", "action-icone action-direct " + (open ? "ouvert" : null));
        card.AddAttribute(22, "title", "Saisie directe, sans l'assistant");
        card.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Toggle(action)));
        card.AddContent(24, open ? "▾" : "▸");
        card.CloseElement();

        if (open)
        {
            // Help also serves as the title button's tooltip, and is repeated here only when it is
            // not empty.
            if (action.Help.Length > 0)
            {
                card.OpenElement(25, "p");
                card.AddAttribute(26, "class", "action-aide");
                card.AddContent(27, action.Help);
                card.CloseElement();
            }

            card.OpenElement(28, "div");
            card.AddAttribute(29, "class", "action-formulaire");
            foreach (var parameter in action.Parameters)
            {
                card.OpenRegion(30);
                BuildParameter(card, parameter);
                card.CloseRegion();
            }

            card.OpenElement(31, "div");
            card.AddAttribute(32, "class", "action-boutons");
            card.OpenElement(33, "button");
            card.AddAttribute(34, "type", "button");
            card.AddAttribute(35, "class", "btn-ia");
            card.AddAttribute(36, "disabled", _Busy || Disarmed);
            card.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Prepare(action)));
            card.AddContent(38, "Préparer");
            card.CloseElement();
            card.OpenElement(39, "button");
            card.AddAttribute(40, "type", "button");
            card.AddAttribute(41, "class", "btn-classic");
            card.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            card.AddContent(43, "Fermer");
            card.CloseElement();
            card.CloseElement();

            // Only the open card renders this block, so the refusal appears under whichever form
            // is open.
            if (_Refusal is { } refusal)
            {
                card.OpenElement(44, "p");
                card.AddAttribute(45, "class", "action-aide");
                card.AddContent(46, refusal);
                card.CloseElement();
            }

            // The Type check keeps a proposal from appearing under another gesture's form.
            if (_Action is { } proposed && proposed.Type == action.Tool)
            {
                card.OpenRegion(47);
                BuildProposal(card, proposed);
                card.CloseRegion();
            }
            card.CloseElement();
        }

        card.CloseElement();
    }

    private void BuildParameter(RenderTreeBuilder field, ActionParameter parameter)
    {
        field.OpenElement(0, "label");
        field.OpenElement(1, "span");
        field.AddContent(2, Label(parameter));
        field.CloseElement();

        // The product test comes first, so a "produit" parameter gets a search box even when it
        // declares options.
        if (IsProduct(parameter))
        {
            field.OpenElement(3, "input");
            field.AddAttribute(4, "value", _Search);
            field.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearch));
            field.AddAttribute(6, "placeholder", "Chercher un produit par son nom…");
            field.CloseElement();

            // Shows the chosen product's name and price, with "(inactif)" for an inactive product.
            if (_Selection.TryGetValue(parameter.Name, out var chosen))
            {
                field.OpenElement(7, "span");
                field.AddAttribute(8, "class", "action-choisi");
                field.AddContent(9, chosen.Name);
                field.AddContent(10, " — ");
                field.AddContent(11, StoreCurrency.Format(chosen.Price));
                field.AddContent(12, " ");
                field.AddContent(13, chosen.Active ? "" : "(inactif)");
                field.CloseElement();
            }

            if (_Products.Count > 0)
            {
                field.OpenElement(14, "div");
                field.AddAttribute(15, "class", "action-resultats");
                foreach (var product in _Products)
                {
                    field.OpenElement(16, "button");
                    field.AddAttribute(17, "type", "button");
                    // Each button's lambda captures its own parameter name and product, since the
                    // foreach variable is fresh on every pass.
                    field.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Choose(parameter.Name, product)));
                    field.AddContent(19, product.Name);
                    field.AddContent(20, " ");
                    field.OpenElement(21, "span");
                    field.AddContent(22, StoreCurrency.Format(product.Price));
                    field.AddContent(23, string.IsNullOrEmpty(product.Category) ? "" : " · " + product.Category);
                    // The "0.###" format shows at most three decimals and drops trailing zeros, so
                    // 3 reads "3" and 2.5 reads "2.5" with the current culture's separator.
                    field.AddContent(24, product.Stock is { } stock ? " · stock " + stock.ToString("0.###") : "");
                    field.AddContent(25, product.Active ? "" : " · inactif");
                    field.CloseElement();
                    field.CloseElement();
                }
                field.CloseElement();
            }
        }
        else if (parameter.Name == MachinesParameter)
        {
            field.OpenElement(26, "div");
            field.AddAttribute(27, "class", "action-resultats");
            field.OpenElement(28, "button");
            field.AddAttribute(29, "type", "button");
            // A null class drops the attribute, so only targeted buttons carry "coche".
            field.AddAttribute(30, "class", AllTargeted ? "coche" : null);
            field.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TargetAll));
            field.AddContent(32, "Toutes les caisses");
            field.CloseElement();

            foreach (var machine in _Machines)
            {
                field.OpenElement(33, "button");
                field.AddAttribute(34, "type", "button");
                field.AddAttribute(35, "class", _Targets.Contains(machine.Name) ? "coche" : null);
                field.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Target(machine.Name)));
                field.AddContent(37, machine.Name);
                field.AddContent(38, " ");
                field.OpenElement(39, "span");
                field.AddContent(40, machine.DeviceType);
                field.AddContent(41, machine.Area.Length > 0 ? " · " + machine.Area : "");
                field.CloseElement();
                field.CloseElement();
            }

            // The notice appears only when the read succeeded and returned no machine.
            if (_Machines.Count == 0 && _MachinesError == null)
            {
                field.AddMarkupContent(42, "<span class=\"action-aide\">Aucune caisse active de type PC : rien ne peut afficher de message.</span>");
            }
            field.CloseElement();
        }
        else if (parameter.Options is { } options)
        {
            field.OpenElement(43, "select");
            // The select shows Value(parameter), so its default first option is exactly what
            // Prepare will submit.
            field.AddAttribute(44, "value", Value(parameter));
            field.AddAttribute(45, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Input(parameter.Name, e)));
            foreach (var option in options)
            {
                field.OpenElement(46, "option");
                field.AddAttribute(47, "value", option);
                field.AddContent(48, option);
                field.CloseElement();
            }
            field.CloseElement();
        }
        else
        {
            field.OpenElement(49, "input");
            // Only a declared "number" type gets a numeric input; the step attribute is set on
            // both kinds.
            field.AddAttribute(50, "type", parameter.Type == "number" ? "number" : "text");
            field.AddAttribute(51, "step", "0.01");
            // Shows the raw stored value, or "" when nothing was typed.
            field.AddAttribute(52, "value", Value(parameter.Name));
            field.AddAttribute(53, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Input(parameter.Name, e)));
            field.CloseElement();
        }

        field.CloseElement();
    }

    private void BuildProposal(RenderTreeBuilder summary, ProposedAction proposed)
    {
        summary.OpenElement(0, "div");
        summary.AddAttribute(1, "class", "validation");

        summary.OpenElement(2, "div");
        summary.AddAttribute(3, "class", "validation-titre");
        summary.AddContent(4, proposed.Title);
        summary.AddContent(5, " — à valider");
        summary.CloseElement();

        summary.OpenElement(6, "p");
        summary.AddAttribute(7, "class", "validation-recap");
        summary.AddContent(8, proposed.Summary);
        summary.CloseElement();

        // The before → after line appears only when the proposal has a non-empty Before.
        if (proposed.Before.Length > 0)
        {
            summary.OpenElement(9, "p");
            summary.AddAttribute(10, "class", "validation-diff");
            summary.OpenElement(11, "span");
            summary.AddAttribute(12, "class", "avant");
            summary.AddContent(13, proposed.Before);
            summary.CloseElement();
            summary.AddContent(14, " → ");
            summary.OpenElement(15, "span");
            summary.AddAttribute(16, "class", "apres");
            summary.AddContent(17, proposed.After);
            summary.CloseElement();
            summary.CloseElement();
        }

        summary.OpenElement(18, "div");
        summary.AddAttribute(19, "class", "validation-boutons");
        summary.OpenElement(20, "button");
        summary.AddAttribute(21, "type", "button");
        summary.AddAttribute(22, "class", "btn-ia");
        // Applying is blocked while busy or disarmed, whereas Annuler below is blocked only while
        // busy.
        summary.AddAttribute(23, "disabled", _Busy || Disarmed);
        summary.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Apply));
        summary.AddContent(25, "Valider et appliquer");
        summary.CloseElement();
        summary.OpenElement(26, "button");
        summary.AddAttribute(27, "type", "button");
        summary.AddAttribute(28, "class", "btn-classic");
        summary.AddAttribute(29, "disabled", _Busy);
        // Cancelling only drops the local proposal; nothing is sent to the server.
        summary.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Action = null));
        summary.AddContent(31, "Annuler");
        summary.CloseElement();
        summary.CloseElement();

        summary.CloseElement();
    }
}
