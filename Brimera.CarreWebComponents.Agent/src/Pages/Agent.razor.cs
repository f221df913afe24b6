/*
 * Runs the assistant page. It keeps the conversation in memory and sends it, with the chosen
 * provider, model and open gesture, to the assistant client. It then renders answers, charts,
 * documentation hits, choice buttons and any proposed change awaiting validation.
 * OnInitializedAsync reads the session's point of sale and the server setup before the first
 * render; the first render then reads browser preferences over JS interop, settles the provider
 * and model, and may ask a deep-linked question or open a gesture. Recognizer, synthesizer and
 * voice-session events are moved back onto the renderer and chain listening, asking and reading
 * aloud into a spoken loop. Handlers set pending flags for scrolling and speech, and the next
 * OnAfterRenderAsync consumes them, because both need the rendered DOM.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents.Agent.Components;
using Brimera.CarreWebComponents.Agent.Services;
using static Brimera.ZalneRex.Agent.Contracts.AgentText;

namespace Brimera.CarreWebComponents.Agent.Pages;

/// <summary>L'assistant de la caisse. Une question reçoit une réponse de l'IA
/// choisie (offre incluse ou clé API de l'établissement). Sans IA, la question
/// est cherchée dans le manuel. La réponse se lit à voix haute à la demande, et
/// le mode vocal permet un échange parlé. Un geste guidé propose une
/// modification que l'utilisateur valide avant qu'elle ne soit appliquée à la
/// caisse. Caisse hors ligne, les actions sont refusées, mais les questions sur
/// la documentation restent possibles.</summary>
[Authorize]
[Route("/agent")]
public partial class Agent : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Filled by the framework before OnInitializedAsync runs, so these are only non-null from that
    /// point on; the default! merely satisfies nullable analysis.
    /// </summary>
    [Inject] private IJSRuntime JS { get; set; } = default!;
    [Inject] private NavigationManager NavManager { get; set; } = default!;
    [Inject] private MarkdownRenderer Renderer { get; set; } = default!;
    [Inject] private IPosFollowUps Follows { get; set; } = default!;
    [Inject] private IChoiceStats Stats { get; set; } = default!;
    [Inject] private ISpeechTranscriber Transcriber { get; set; } = default!;
    [Inject] private ILlmKeyStore KeyStore { get; set; } = default!;
    [Inject] private EstablishmentCurrency StoreCurrency { get; set; } = default!;
    [Inject] private IMerchantIdentity Merchant { get; set; } = default!;
    [Inject] private IPosPresence Presence { get; set; } = default!;
    [Inject] private IPosActionsClient Actions { get; set; } = default!;
    [Inject] private IAgentClient Assistant { get; set; } = default!;
    [Inject] private ISpeechSynthesizer Synth { get; set; } = default!;
    [Inject] private ISpeechRecognizer Recognizer { get; set; } = default!;
    [Inject] private IVoiceSession Voice { get; set; } = default!;
    [Inject] private IAgentHost Host { get; set; } = default!;
    [Inject] private IPosSession Session { get; set; } = default!;

    /// <summary>
    /// Read only on the first render, and only while the conversation is empty: it is copied into
    /// _Term and asked at once, taking priority over RequestedGesture.
    /// </summary>
    [SupplyParameterFromQuery(Name = "q")]
    private string? Question { get; set; }

    /// Geste ouvert dès l'arrivée (lien profond, bouton « ACTIONS ») :
    /// /agent?geste=cloture ou /agent?geste=avoir.
    [SupplyParameterFromQuery(Name = "geste")]
    private string? RequestedGesture { get; set; }

    /// « 1 » : le geste s'ouvre en appel vocal.
    [SupplyParameterFromQuery(Name = "voix")]
    private string? RequestedVoice { get; set; }

    /// <summary>
    /// The whole list is sent to AskAsync as the conversation history. Positions in it serve as DOM
    /// ids (agent-answer-N) and as the values of _CachedIndex, _SaveIndex and _SpeakingIndex, so
    /// removing turns shifts what those indices point to.
    /// </summary>
    private readonly List<ChatTurn> _Turns = [];
    /// <summary>
    /// Text of the composer, bound both ways to the textarea. Dictation overwrites it, and RunAsk,
    /// AnswerValidationAsync and gesture opening clear it once it has been consumed.
    /// </summary>
    private string _Term = "";
    /// <summary>
    /// Index of the answer turn served from cache, or -1. Only that turn shows the cached-date
    /// notice and the link that re-asks.
    /// </summary>
    private int _CachedIndex = -1;
    private DateTime? _CachedAt;
    /// <summary>
    /// Kept after _Term is cleared, so RunAskFresh can repeat the question and the call overlay can
    /// show what is being answered.
    /// </summary>
    private string _LastQuestion = "";

    private bool _VoiceMode;
    /// <summary>
    /// True only while AskAsync is pending. It makes RunAsk return at once, disables the textarea
    /// and send button, and hides the home chips and choice buttons.
    /// </summary>
    private bool _Busy;
    /// <summary>
    /// Set by Safe or by a failed transcription, and cleared only at the start of
    /// LoadServerStateAsync. While it is set, typing is disabled and the retry banner is shown.
    /// </summary>
    private bool _Unreachable;
    private bool _Listening;
    private bool _Transcribing;
    private string? _VoiceMessage;
    private string? _ImageMessage;
    /// <summary>
    /// Created lazily and shared by the image picker's init and pick calls, so JS holds a single
    /// reference to this component; it is disposed last in DisposeAsync.
    /// </summary>
    private DotNetObjectReference<Agent>? _SelfRef;
    /// <summary>
    /// Consecutive voice failures. SetVoiceModeAsync resets it, and so does dictation that yields
    /// text. It drives both the retry delay and the one-time spoken announcement.
    /// </summary>
    private int _Failures;
    /// <summary>
    /// Compared with ==, so the spoken warning fires when the counter reaches exactly 3 and stays
    /// silent on later failures until the counter is reset.
    /// </summary>
    private const int AnnounceAfter = 3; // annoncé une fois, à vive voix
    /// <summary>
    /// Lets the user leave the full-screen call overlay without ending voice mode; turning voice
    /// mode on always shows the overlay again.
    /// </summary>
    private bool _CallHidden;
    // Lecture à voix haute à la demande ; _SpeakingIndex désigne le tour lu
    // pour l'affichage uniquement : la lecture s'arrête quand l'utilisateur
    // reclique, parle, ou change de page — pas parce qu'un timer a expiré.
    // La lecture automatique des réponses est une préférence enregistrée.
    private bool _AutoRead;
    /// <summary>
    /// Set when an answer turn is added and consumed after the next render, since SpeakIndex reads
    /// the answer's rendered text from the DOM, which exists only once it has been drawn.
    /// </summary>
    private bool _SpeakPending;
    /// <summary>
    /// Consumed after render for the same reason: diagrams are rendered and the view scrolled only
    /// once the new turn is in the DOM.
    /// </summary>
    private bool _ScrollPending;
    /// <summary>
    /// Index of the answer turn being read aloud, or -1. A value of 0 or more also signals barge-in
    /// to OnDictation and selects the "speaking" phase of the call.
    /// </summary>
    private int _SpeakingIndex = -1;
    /// <summary>
    /// Becomes true on the first render, the earliest point where JS interop is allowed. It gates
    /// PrimeSpeechAsync and the JS calls in DisposeAsync.
    /// </summary>
    private bool _Interactive;
    /// <summary>
    /// Index into S_TextSizes. The modulo in CycleTextSize keeps it within 0..2, and an unknown
    /// stored preference maps to 0.
    /// </summary>
    private int _TextSize;
    /// <summary>
    /// Value is what is stored in preferences and passed to JS, Mark is the button text, and Label
    /// goes into the button's tooltip.
    /// </summary>
    private static readonly (string Value, string Mark, string Label)[] S_TextSizes = [
        ("normal", "A", "normale"),
        ("grand", "A+", "grande"),
        ("tresgrand", "A++", "très grande")];

    // Source du proxy IA : la clé vit dans le magasin chiffré de la
    // caisse, le fournisseur et le modèle se retiennent dans le navigateur.
    private string _Provider = LlmProviders.All[0].Id;
    /// <summary>
    /// These start as the first provider and its first model, and are replaced on the first render
    /// from stored preferences through OpeningProvider.
    /// </summary>
    private string _Model = LlmProviders.All[0].Models[0].Id;
    /// <summary>
    /// Server-side assistant setup: included offer, quota, providers holding a key, documentation.
    /// It is reloaded after key changes, after each question on the included offer, and on retry.
    /// </summary>
    private AgentSetup _Setup = AgentSetup.None;
    /// <summary>
    /// Gesture declarations from the actions client. They are searched by title, by suggestion text
    /// and by type to open, redirect or continue guided gestures.
    /// </summary>
    private IReadOnlyList<ActionDeclaration> _Catalog = [];
    /// <summary>
    /// Key text typed per provider and not yet saved. OpenKeyPanel empties it, and a successful
    /// save removes that provider's entry.
    /// </summary>
    private readonly Dictionary<string, string> _Drafts = [];
    private bool _ShowKeyPanel;
    private bool _KeyBusy;
    private string? _KeyMessage;
    /// <summary>
    /// Displayed in a disabled input in the key panel's included-offer row, in place of a key.
    /// </summary>
    private const string IncludedKeyLabel = "Clé de l'offre";

    /// <summary>
    /// Looks up a model id across every provider's model list and returns "provider label · model
    /// label" for the first match. An id not found, for instance one reported by the server that is
    /// absent from the lists, is shown unchanged.
    /// </summary>
    private static string ModelLabel(string modelId)
    {
        foreach (var provider in LlmProviders.All)
        {
            foreach (var (id, label) in provider.Models)
            {
                if (id == modelId) return $"{provider.Label} · {label}";
            }
        }
        return modelId;
    }

    /// <summary>
    /// A non-empty included model id is shown through ModelLabel; an empty one falls back to the
    /// generic "Offre incluse".
    /// </summary>
    private string IncludedModelName => _Setup.IncludedModel.Length > 0
        ? ModelLabel(_Setup.IncludedModel)
        : "Offre incluse";

    /// <summary>
    /// An id that Find does not resolve falls back to the first provider, so provider-specific
    /// labels in messages always have a value.
    /// </summary>
    private LlmProviders.Provider CurrentProvider => LlmProviders.Find(_Provider) ?? LlmProviders.All[0];

    /// <summary>
    /// Checks only the selected provider, so a key stored for another provider does not count here.
    /// </summary>
    private bool HasKey => _Setup.KeyedProviders.Contains(_Provider);

    /// <summary>
    /// Dictation is transcribed by a provider whose key the establishment stored; Claude does not
    /// transcribe speech, so only OpenAI, Mistral or Gemini count.
    /// </summary>
    private bool CanTranscribe => _Setup.KeyedProviders.Any(p => p is "openai" or "mistral" or "gemini");

    /// <summary>
    /// Requires both the "incluse" selection and an enabled offer, so a stale "incluse" preference
    /// with the offer switched off counts as no LLM.
    /// </summary>
    private bool UsesIncluded => _Provider == "incluse" && _Setup.IncludedEnabled;

    /// <summary>
    /// With this false, answers come from the manual search alone; gestures refuse to open, and the
    /// key button and status line ask for a key.
    /// </summary>
    private bool HasAnyLlm => UsesIncluded || HasKey;

    private LlmQuota Quota => _Setup.Quota;

    /// <summary>
    /// True when an LLM or the documentation is available; the home chips are shown only in that
    /// case.
    /// </summary>
    private bool _Configured => HasAnyLlm || _Setup.HasDocs;

    /// <summary>
    /// Read once at startup through Safe with a null fallback, so an unreachable session is treated
    /// like having no point of sale.
    /// </summary>
    private PosContext? _Pos; // null sans caisse rattachée : FAQ seule
    /// <summary>
    /// Subscription returned by Presence.Watch for this point of sale, disposed in DisposeAsync.
    /// </summary>
    private IDisposable? _Watch;
    private readonly Random _Random = new();
    /// <summary>
    /// Example questions shown as chips, replaced by RenewSuggestions.
    /// </summary>
    private List<string> _Suggestions = [];
    private IReadOnlyList<FollowUp> _FollowUps = [];
    /// <summary>
    /// -1 means the save panel is closed; otherwise it is the user turn being saved.
    /// </summary>
    private int _SaveIndex = -1;      // tour de question en cours d'enregistrement
    private string _SaveTitle = "";
    private string _SaveQuestion = "";
    // Figer la période : la question reçoit des dates absolues (FollowUp.Freeze).
    private string? _SaveFrozen;
    private bool _SaveFreeze;
    private bool _SaveBusy;
    private string? _SaveMessage;
    /// <summary>
    /// Replaced for each question. DisposeAsync cancels it and sets it to null, which also tells
    /// RunAsk's cancellation handler to stay silent.
    /// </summary>
    private CancellationTokenSource? _Cancellation; // lecture en cours : stoppée à Arrêter/Effacer/Stop/sortie
    // Le geste guidé en cours, s'il y en a un.
    private ActionDeclaration? _Gesture;
    // La dernière proposition de modification en attente de validation :
    // rien n'est envoyé à la caisse tant que l'utilisateur n'a pas cliqué.
    private ProposedAction? _Action;
    private bool _ActionRunning;
    private string? _ActionMessage;
    private bool _ActionSucceeded;
    // Identité du magasin affichée en tête de page.
    private MerchantCard? _Merchant;

    /// <summary>
    /// Wraps a service call so that any exception, cancellation included, returns the given
    /// fallback and sets _Unreachable. Callers pass the current value as the fallback, so a failure
    /// keeps the last good state rather than blanking it.
    /// </summary>
    private async Task<T> Safe<T>(Func<Task<T>> call, T fallback)
    {
        try
        {
            return await call();
        }
        catch (Exception)
        {
            _Unreachable = true; // services injoignables
            return fallback;
        }
    }

    /// <summary>
    /// Clears _Unreachable first, then reloads catalog and setup, and for a point of sale also
    /// follows-ups and, on request, the merchant. Any failing call sets the flag again, so
    /// afterwards it reflects this pass only.
    /// </summary>
    private async Task LoadServerStateAsync(bool readMerchant)
    {
        _Unreachable = false;
        // Local copy captured by the lambdas, so every call in this pass uses the same point of
        // sale.
        var posStick = _Pos;
        _Catalog = await Safe(() => Actions.CatalogAsync(), _Catalog);
        _Setup = await Safe(() => Assistant.ReadSetupAsync(posStick), _Setup);
        // Without a point of sale, follow-ups and merchant are skipped and the store currency is
        // left as it was.
        if (posStick is null) return;
        _FollowUps = await Safe(() => Follows.ListAsync(posStick), _FollowUps);
        if (readMerchant)
        {
            _Merchant = await Safe(() => Merchant.ReadAsync(posStick), _Merchant);
        }
        // Runs even when readMerchant is false, clearing the currency code if no merchant has been
        // loaded yet; the first render sets it again after reading the merchant.
        StoreCurrency.Code = _Merchant?.CurrencyCode;
    }

    /// Rebranchement après une panne : revalide le catalogue, les suggestions
    /// et l'IA, et débloque la saisie si les services locaux répondent.
    private async Task RetryServerAsync()
    {
        // Also re-reads the merchant, because the first-render read is skipped while the services
        // are unreachable.
        await LoadServerStateAsync(readMerchant: true);
        if (!_Unreachable) await RenewSuggestions();
    }

    /// Des exemples tirés au sort : questions sur le manuel et, avec une caisse
    /// rattachée, questions sur ses chiffres, en remontant les plus choisies
    /// (Stats). Certaines ne sont proposées qu'à une certaine heure ou un
    /// certain jour. Les questions enregistrées réduisent le nombre d'exemples.
    private async Task RenewSuggestions()
    {
        // Slots shrink as saved follow-ups grow: 0 saved gives 4, 1 gives 3, and 2 or more give 2,
        // because Max keeps at least two. With a point of sale, half the slots go to figure
        // questions (4 gives 2, 3 gives 1), and documentation questions fill the rest.
        var now = DateTime.Now;
        var slots = Math.Max(2, 4 - Math.Min(_FollowUps.Count, 3));
        var own = _Pos is null
            ? new List<string>()
            : await ChooseAsync(S_PosSuggestions, now, slots / 2);
        // Counting own.Count rather than slots/2 lets documentation questions take over any slots
        // the figure pool could not fill.
        var docs = await ChooseAsync(S_DocSuggestions, now, slots - own.Count);
        _Suggestions = [.. own, .. docs];
    }

    /// <summary>
    /// When is an optional filter on the current time; null means the idea is always offered.
    /// </summary>
    private readonly record struct Idea(string Text, Func<DateTime, bool>? When = null);

    /// <summary>
    /// Offered only with a point of sale. The time filters drop some entries at certain hours or
    /// days before ranking.
    /// </summary>
    private static readonly Idea[] S_PosSuggestions =
    [
        new("Combien j'ai encaissé aujourd'hui ?", now => now.Hour >= 11),
        new("Montre-moi le Z d'hier", now => now.Hour < 14),
        new("Quels sont mes produits les plus vendus cette semaine ?"),
        new("Quel est mon panier moyen ce mois-ci ?", now => now.Day >= 5),
        new("Comment se répartissent mes règlements aujourd'hui ?", now => now.Hour >= 14),
        new("Quelles sont mes heures les plus chargées cette semaine ?", now => now.Hour >= 16),
        new("Compare mon chiffre d'affaires à celui de la semaine dernière",
            now => now.DayOfWeek is DayOfWeek.Monday or DayOfWeek.Tuesday),
        new("Quelles catégories de produits marchent le mieux en ce moment ?"),
    ];

    private static readonly Idea[] S_DocSuggestions =
    [
        new("Comment faire un avoir ?"),
        new("Comment clôturer ma caisse ?", now => now.Hour >= 17),
        new("L'imprimante ne répond plus, que faire ?"),
        new("Comment mettre en place la fidélité par points ?"),
        new("Comment créer une carte cadeau ?"),
        new("Comment ajouter un produit au catalogue ?"),
        new("Comment exporter ma comptabilité ?"),
        new("Comment gérer les stocks et les fournisseurs ?"),
        new("Comment envoyer les commandes en cuisine ?"),
        new("Comment encaisser en plusieurs moyens de paiement ?"),
        new("Comment retrouver un ticket déjà encaissé ?"),
        new("Que dit la norme NF525 sur les corrections de ticket ?"),
    ];

    /// <summary>
    /// Filters by time, ranks by past choices when there is a point of sale, then picks. The first
    /// count-1 entries are kept and the last slot is drawn from the remainder: with 8 usable and
    /// count 3, indices 0 and 1 are kept and the third is usable[2 + Next(6)], one of indices 2 to
    /// 7.
    /// </summary>
    private async Task<List<string>> ChooseAsync(Idea[] pool, DateTime now, int count)
    {
        if (count <= 0) return [];
        // Ideas without a When filter always pass.
        var usable = pool.Where(i => i.When?.Invoke(now) ?? true).Select(i => i.Text).ToList();
        // Les plus choisies remontent en tête.
        if (_Pos is not null)
            usable = [.. await Safe(() => Stats.OrderAsync(_Pos, usable), usable)];
        // With too few candidates to choose from, all are returned in ranked order.
        if (usable.Count <= count) return usable;
        // A single slot is drawn from the upper half of the ranking: with 5 usable, Next(3) picks
        // index 0, 1 or 2.
        if (count == 1) return [usable[_Random.Next((usable.Count + 1) / 2)]];
        // Les plus consultées remontent, le reste arrive par roulement.
        var chosen = usable.Take(count - 1).ToList();
        chosen.Add(usable[count - 1 + _Random.Next(usable.Count - count + 1)]);
        return chosen;
    }

    /// <summary>
    /// Prefills the save panel from a user turn. The freeze checkbox starts unchecked, so by
    /// default the question follows the calendar.
    /// </summary>
    private void OpenSave(int index)
    {
        var q = _Turns[index].Text.Trim();
        _SaveIndex = index;
        _SaveQuestion = q;
        _SaveFrozen = FollowUp.Freeze(q, DateTime.Now);
        _SaveFreeze = false;
        _SaveMessage = null;
        // A short question keeps its text minus a trailing "?" and spaces, so "Mon Z d'hier ?"
        // becomes "Mon Z d'hier". Longer ones are cut to 28 characters and end with "…".
        _SaveTitle = q.Length <= 28 ? q.TrimEnd('?', ' ') : q[..28].TrimEnd() + "…";
    }

    private void ToggleFreeze(ChangeEventArgs e)
    {
        // Only a boxed true checks the box; any other value, null included, unchecks it.
        _SaveFreeze = e.Value is true && (bool)e.Value;
        // Checking swaps in the frozen text, which overwrites any edit made in the question field.
        // Unchecking restores the turn's original text.
        _SaveQuestion = _SaveFreeze ? _SaveFrozen ?? _Turns[_SaveIndex].Text.Trim()
            : _Turns[_SaveIndex].Text.Trim();
    }

    /// Enregistre la question sous un nom, côté serveur de la caisse.
    private async Task ConfirmSave()
    {
        // Also blocks an empty title, in line with the disabled Enregistrer button.
        if (_Pos is null || _SaveTitle.Trim().Length == 0) return;
        _SaveBusy = true;
        _SaveMessage = null;
        // SaveAsync returns a message on refusal and null on success, and Safe supplies a message
        // when the server fails, so null here means the question was saved.
        _SaveMessage = await Safe(
            () => Follows.SaveAsync(_Pos, _SaveTitle, _SaveQuestion),
            "Le serveur de l'agent ne répond pas : réessayez dans un instant.");
        _SaveBusy = false;
        // On failure the panel stays open with the message, keeping what was typed.
        if (_SaveMessage is not null) return;
        _FollowUps = await Safe(() => Follows.ListAsync(_Pos), _FollowUps);
        _SaveIndex = -1;
    }

    /// Une suggestion peut ouvrir un geste guidé. Pendant un geste, un autre
    /// geste prend la suite, tandis que « Ne rien faire » ou « Terminer »
    /// ferme sans rien toucher.
    private async Task AskSuggestion(string suggestion)
    {
        // Records the choice so that Stats ranks it higher in later suggestions and choice lists.
        if (_Pos is not null) Stats.Note(_Pos, suggestion);
        // Outside a gesture, a suggestion matching a catalog offer opens that gesture locally,
        // without asking the AI.
        if (_Gesture is null && ActionCatalog.Offered(_Catalog, suggestion) is { } gesture)
        {
            _Turns.Add(new ChatTurn(true, suggestion));
            _Choices = null;
            await StartGesture(gesture, _VoiceMode);
            return;
        }
        // Inside a gesture, a suggestion that redirects to another gesture switches to it and
        // sends the returned term to the AI under the new gesture.
        if (_Gesture is not null && ActionCatalog.RedirectFor(_Catalog, suggestion) is (var other, var term))
        {
            _Turns.Add(new ChatTurn(true, suggestion));
            _Gesture = other;
            _Choices = null;
            _Turns.Add(new ChatTurn(false, other.Opening));
            _Term = term;
            await RunAsk();
        }
        else if (_Gesture is not null && (suggestion == "Ne rien faire" || suggestion == "Terminer"))
        {
            _Turns.Add(new ChatTurn(true, suggestion));
            QuitGesture();
            _Turns.Add(new ChatTurn(false,
                suggestion == "Terminer" ? "Assistant refermé." : "D'accord, rien n'est modifié."));
            _SpeakPending = _AutoRead || _VoiceMode;
            _ScrollPending = true;
        }
        else if (_Gesture is { } gestureAgain && suggestion == gestureAgain.Again)
        {
            _Turns.Add(new ChatTurn(true, suggestion));
            _Turns.Add(new ChatTurn(false, gestureAgain.Opening));
            _Choices = null;
            _SpeakPending = _AutoRead || _VoiceMode;
            _ScrollPending = true;
        }
        else
        {
            // Anything else is asked as a normal question.
            _Term = suggestion;
            await RunAsk();
        }
    }

    /// Ouvre un geste guidé : il faut une caisse rattachée, en ligne, et une IA.
    private async Task StartGesture(ActionDeclaration gesture, bool voice)
    {
        // Checks run in order (point of sale, then LLM, then presence), so the message shown names
        // the first missing requirement.
        if (_Pos is null)
        {
            _ActionMessage = "Ce geste demande une caisse rattachée à cette session.";
            _ActionSucceeded = false;
            return;
        }
        if (!HasAnyLlm)
        {
            _ActionMessage = $"Les gestes guidés ont besoin d'une IA : renseignez la clé API {CurrentProvider.Label} de l'établissement, ou utilisez la saisie directe de la page Actions.";
            _ActionSucceeded = false;
            return;
        }
        // An unreachable presence service falls back to Down and is treated as offline.
        if (await Safe(() => Presence.CheckAsync(_Pos), PosStatus.Down) == PosStatus.Down)
        {
            _ActionMessage = "La caisse est hors ligne : aucune action n'est possible tant qu'elle ne répond pas. Les questions sur la documentation restent possibles.";
            _ActionSucceeded = false;
            return;
        }
        _Gesture = gesture;
        _Action = null;
        _ActionMessage = null;
        _Turns.Add(new ChatTurn(false, gesture.Opening));
        _ScrollPending = true;
        // Voice mode starts only when the browser supports recognition, and the opening text is
        // then read aloud.
        if (voice && await Recognizer.IsSupportedAsync())
        {
            await SetVoiceModeAsync(true);
            _SpeakPending = true;
        }
    }

    /// <summary>
    /// Compared with the Flatten form of the answer, so entries are written in that form. "stop"
    /// also appears among the goodbyes, so it ends a call before it can refuse a proposal.
    /// </summary>
    private static readonly string[] S_Yes = ["oui", "ok", "okay", "d accord", "daccord", "valide", "valider", "je valide", "applique", "appliquer", "confirme", "confirmer", "c est bon", "vas y", "go"];
    private static readonly string[] S_No = ["non", "annule", "annuler", "j annule", "stop", "laisse tomber", "pas maintenant", "abandonne"];
    /// <summary>
    /// Matched as a whole phrase by IsGoodbye, not as a prefix.
    /// </summary>
    private static readonly string[] S_Goodbyes = ["au revoir", "aurevoir", "termine", "terminer", "c est termine", "arrete", "arreter", "arrete l assistant", "arrete toi", "stop", "raccroche", "raccrocher", "quitte", "quitter", "merci au revoir"];

    /// Ferme le geste en cours sans rien modifier.
    private void QuitGesture()
    {
        // Clears the gesture, its choices and any pending proposal; nothing is sent to the point
        // of sale.
        _Gesture = null;
        _Choices = null;
        _Action = null;
    }

    /// <summary>
    /// Lists of zero or one items and sessions without a point of sale skip the ranking call. On
    /// failure the original order is kept.
    /// </summary>
    private async Task<IReadOnlyList<string>> OrderChoicesAsync(IReadOnlyList<string> choices)
        => _Pos is null || choices is null || choices.Count <= 1 ? choices
            : await Safe(() => Stats.OrderAsync(_Pos, choices), choices);

    /// <summary>
    /// Earlier unsaved drafts are discarded each time the panel opens.
    /// </summary>
    private void OpenKeyPanel()
    {
        _Drafts.Clear();
        _KeyMessage = null;
        _ShowKeyPanel = true;
    }

    /// <summary>
    /// Returns "" for a provider with no draft, which SaveKey treats as missing.
    /// </summary>
    private string Draft(string provider) => _Drafts.TryGetValue(provider, out var draft) ? draft : "";

    /// <summary>
    /// Guards against a missing point of sale and concurrent saves, then rejects an empty draft
    /// before checking presence, so an offline point of sale still gets the empty-key message
    /// first.
    /// </summary>
    private async Task SaveKey(string provider)
    {
        if (_Pos is null || _KeyBusy) return;
        if (string.IsNullOrWhiteSpace(Draft(provider)))
        {
            _KeyMessage = "Saisissez la clé avant d'enregistrer.";
            return;
        }
        if (await Safe(() => Presence.CheckAsync(_Pos), PosStatus.Down) == PosStatus.Down)
        {
            _KeyMessage = "La caisse est hors ligne : aucune action n'est possible tant qu'elle ne répond pas. Les questions sur la documentation restent possibles.";
            return;
        }
        _KeyBusy = true;
        try
        {
            // A failed call counts as not saved. The draft is kept so the user can try again.
            var saved = await Safe(() => KeyStore.SaveAsync(_Pos, provider, Draft(provider)), false);
            _KeyMessage = saved ? null : "La caisse n'a pas enregistré la clé — réessayez quand elle répond.";
            if (saved) _Drafts.Remove(provider);
            // Setup is re-read whether or not the save succeeded, so HasKey and the status dots
            // match what the server now holds.
            _Setup = await Safe(() => Assistant.ReadSetupAsync(_Pos), _Setup);
        }
        finally
        {
            _KeyBusy = false;
        }
    }

    /// <summary>
    /// Same sequence as SaveKey without the draft check. Setup is re-read afterwards so the
    /// Supprimer button and status dot update.
    /// </summary>
    private async Task DeleteKey(string provider)
    {
        if (_Pos is null || _KeyBusy) return;
        if (await Safe(() => Presence.CheckAsync(_Pos), PosStatus.Down) == PosStatus.Down)
        {
            _KeyMessage = "La caisse est hors ligne : aucune action n'est possible tant qu'elle ne répond pas. Les questions sur la documentation restent possibles.";
            return;
        }
        _KeyBusy = true;
        try
        {
            var removed = await Safe(() => KeyStore.DeleteAsync(_Pos, provider), false);
            _KeyMessage = removed ? null : "La caisse n'a pas supprimé la clé — réessayez quand elle répond.";
            _Setup = await Safe(() => Assistant.ReadSetupAsync(_Pos), _Setup);
        }
        finally
        {
            _KeyBusy = false;
        }
    }

    private void CancelKey() => _ShowKeyPanel = false;

    /// <summary>
    /// Subscriptions made here are removed in DisposeAsync. Each handler forwards to the renderer
    /// through InvokeAsync.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        Recognizer.Recognized += OnRecognized;
        Recognizer.Ended += OnListeningEnded;
        Recognizer.Failed += OnListeningFailed;
        Recognizer.Recorded += OnRecorded;
        Recognizer.Resumed += OnResumed;
        Synth.Ended += OnSpoken;
        Voice.Interrupted += OnInterrupted;
        // A failed session read leaves _Pos null, so the page behaves as documentation-only.
        _Pos = await Safe(() => Session.ReadAsync(), null);
        // The merchant is not read here; the first render reads it once interop is available.
        await LoadServerStateAsync(readMerchant: false);
        // Surveillance de la présence de la caisse rattachée.
        if (_Pos is not null) _Watch = Presence.Watch(_Pos);
        await RenewSuggestions();
    }

    /// <summary>
    /// Resolves the stored provider preference against the current setup. "incluse" stays only
    /// while the offer is enabled; a listed id is kept; otherwise the first provider with a key
    /// wins, then the included offer, then the first provider.
    /// </summary>
    private string OpeningProvider(string? stored)
    {
        // « incluse » n'est un choix que si l'offre est active : sinon le
        // premier fournisseur doté d'une clé.
        if (stored == "incluse")
        {
            return _Setup.IncludedEnabled ? "incluse" : LlmProviders.All[0].Id;
        }
        // Only ids returned by Find are kept; a null or unknown preference falls through to the
        // key-based choice.
        var chosen = LlmProviders.Find(stored);
        if (chosen is not null) return chosen.Id;
        var firstKeyed = LlmProviders.All
            .FirstOrDefault(p => _Setup.KeyedProviders.Contains(p.Id));
        return firstKeyed?.Id
            ?? (_Setup.IncludedEnabled ? "incluse" : LlmProviders.All[0].Id);
    }

    /// <summary>
    /// The provider is saved to preferences even when "incluse" is selected; in that case the model
    /// preference is left untouched.
    /// </summary>
    private async Task OnProviderChange(ChangeEventArgs e)
    {
        _Provider = e.Value?.ToString() ?? _Provider;
        await JS.InvokeVoidAsync("agentPrefs.set", "iaFournisseur", _Provider);
        // The included offer has a fixed model, so model selection and the key panel are skipped.
        if (UsesIncluded) return;
        _Model = CurrentProvider.Models[0].Id;
        await JS.InvokeVoidAsync("agentPrefs.set", "iaModele", _Model);
        // Opens the key panel only when the newly selected provider has no key and no other source
        // applies.
        _ShowKeyPanel = !HasAnyLlm;
    }

    private async Task OnModelChange(ChangeEventArgs e)
    {
        _Model = e.Value?.ToString() ?? _Model;
        await JS.InvokeVoidAsync("agentPrefs.set", "iaModele", _Model);
    }

    private string? _ImageData;
    private string? _ImageMime;

    private async Task PickImage() => await ChooseImage(camera: false);
    private async Task TakePhoto() => await ChooseImage(camera: true);

    /// <summary>
    /// JS answers through OnImageReady on the shared reference.
    /// </summary>
    private async Task ChooseImage(bool camera)
    {
        _SelfRef ??= DotNetObjectReference.Create(this);
        await JS.InvokeVoidAsync("agentImage.pick", _SelfRef, camera);
    }

    /// <summary>
    /// Called from JS outside any Blazor event, so StateHasChanged is needed for the preview to
    /// appear.
    /// </summary>
    [JSInvokable]
    public void OnImageReady(string data, string mime)
    {
        _ImageMessage = null;
        _ImageData = data;
        _ImageMime = mime;
        StateHasChanged();
    }

    /// Fait correspondre ce qui est dit ou tapé au bouton proposé, pour
    /// qu'une réponse vocale serve aussi quand le choix était affiché.
    private IReadOnlyList<string>? _Choices;

    /// <summary>
    /// Maps a typed or spoken answer onto one of the offered buttons. It tries an exact flattened
    /// match first, then any choice whose text, or whose gesture title, appears inside what was
    /// said. With choices "Oui" and "Non", saying "oui je veux" selects "Oui".
    /// </summary>
    private string MatchChoice(string answer)
    {
        if (_Choices is not { Count: > 0 }) return answer;
        var said = Flatten(answer);
        var exact = _Choices.FirstOrDefault(o => Flatten(o) == said);
        if (exact is not null) return exact;
        var heard = _Choices
            .Where(o => said.Contains(Flatten(o), StringComparison.Ordinal)
                || ActionCatalog.Offered(_Catalog, o) is { } a
                    && said.Contains(Flatten(a.Title), StringComparison.Ordinal))
            .ToList();
        // When zero or several choices match, the raw answer is kept rather than guessed.
        return heard.Count == 1 ? heard[0] : answer;
    }

    /// <summary>
    /// Priming happens here because the submit click is the user gesture that allows speech to be
    /// unlocked later.
    /// </summary>
    private async Task OnSubmit()
    {
        await PrimeSpeechAsync();
        await RunAsk();
    }

    private Task RunAsk() => RunAsk(fresh: false);

    /// <summary>
    /// Removes the cached answer and its question, because RunAsk(fresh) adds the question again
    /// from _LastQuestion.
    /// </summary>
    private async Task RunAskFresh()
    {
        if (_Turns.Count >= 2 && !_Turns[^1].FromUser)
        {
            _Turns.RemoveAt(_Turns.Count - 1); // réponse mémorisée : la question est reposée
            _Turns.RemoveAt(_Turns.Count - 1);
        }
        await RunAsk(fresh: true);
    }

    // Gère la saisie libre dans un geste, les « Annuler/Oui » d'une
    // proposition, et un protocole en toutes lettres comme ordre à lancer.
    private async Task RunAsk(bool fresh)
    {
        // With fresh set, _LastQuestion is used and the composer text is ignored, but MatchChoice
        // still runs.
        var raw = MatchChoice(_Term.Trim());
        var question = fresh ? _LastQuestion : Normalize(raw);
        // Returns silently with nothing to ask, while busy, or without a point of sale; an image
        // alone with empty text still counts as something to ask.
        if ((question.Length == 0 && _ImageData is null) || _Busy || _Pos is null) return;
        var said = Flatten(question);
        // Un protocole dit en début de conversation l'ouvre, au lieu
        // d'être renvoyé au modèle comme une question.
        if (_Turns.Count == 0 && _Gesture is null && said.Length >= 5
            && _Catalog.FirstOrDefault(a => Flatten(a.Title).StartsWith(said, StringComparison.Ordinal)) is { } gestureOrder)
        {
            _Term = "";
            await StartGesture(gestureOrder, _VoiceMode);
            return;
        }
        // Un oui ou un non à une proposition se traite sans appeler l'IA.
        if (_Action is not null && !fresh && await AnswerValidationAsync(question)) return;
        // The new question interrupts any reading aloud and cancels any previous request before a
        // fresh token is created.
        await StopSpeech();
        _Cancellation?.Cancel();
        _Cancellation?.Dispose();
        _Cancellation = new CancellationTokenSource();
        // Remembered so the cancellation handler can tell its own cancellation from one caused by
        // disposal, which sets _Cancellation to null.
        var mine = _Cancellation;
        var cancellation = _Cancellation.Token;
        _Busy = true;
        try
        {
            _LastQuestion = question;
            _Term = "";
            _Turns.Add(new ChatTurn(true, question, _ImageData, _ImageMime));
            _Choices = null;
            _ImageData = null;
            _ImageMime = null;
            _ScrollPending = true;
            // Renders the question and the busy indicator before the possibly long AI call.
            StateHasChanged();

            // The full turn list, including the question just added, is the history sent, together
            // with voice mode, fresh flag, provider, model and the open gesture's tool.
            var answer = await Assistant.AskAsync(_Turns, _Pos, new AskOptions(_VoiceMode, fresh, _Provider, _Model, _Gesture?.Tool), cancellation);
            _Turns.Add(new ChatTurn(false, answer.Text.Length > 0 ? answer.Text
                : "L'IA n'a rien répondu. Réessayez, ou changez de modèle.",
                null, null, Model: answer.Model, Docs: answer.Docs));
            _CachedAt = answer.CachedAt;
            // The cached notice attaches to the answer just added, the last turn.
            _CachedIndex = answer.CachedAt is null ? -1 : _Turns.Count - 1;
            _SpeakPending = _AutoRead || _VoiceMode;
            _Action = answer.Action;
            _ActionMessage = null;
            // The gesture is taken from the answer, so the AI can open, keep or close a gesture;
            // an unknown or missing name closes it.
            _Gesture = ActionCatalog.Find(_Catalog, answer.Gesture);
            // Choices are ranked by past selections before they are shown.
            _Choices = await OrderChoicesAsync(answer.Choices);
            // Le quota de l'offre incluse se relit après chaque question.
            if (UsesIncluded)
            {
                _Setup = await Safe(() => Assistant.ReadSetupAsync(_Pos), _Setup);
            }
            _ScrollPending = true;
        }
        catch (OperationCanceledException)
        {
            // Une annulation remplacée par une nouvelle question ne dit rien ;
            // sinon le délai est dépassé et la conversation le signale.
            if (_Cancellation == mine)
            {
                _Turns.Add(new ChatTurn(false,
                    "Aucune réponse dans le délai imparti : la caisse ou le fournisseur d'IA a mis trop de temps. Réessayez."));
                _SpeakPending = _AutoRead || _VoiceMode;
                _ScrollPending = true;
            }
        }
        catch (Exception e)
        {
            // The exception message is shown in the conversation and, in voice mode, read aloud.
            _Turns.Add(new ChatTurn(false, $"L'IA n'a pas répondu : {e.Message} Réessayez, ou changez de modèle ou de fournisseur."));
            _SpeakPending = _AutoRead || _VoiceMode;
            _ScrollPending = true;
        }
        finally
        {
            _Busy = false;
            // Runs after any outcome, with the gesture state that results from the answer.
            Conversations.DropStaleImages(_Turns, _Gesture is not null);
        }
    }

    /// « oui » applique, « non » ferme la proposition, sans appel à l'IA.
    private async Task<bool> AnswerValidationAsync(string answer)
    {
        // Trailing "." and "!" are removed, so "Oui !" matches "oui". A known word followed by a
        // space also matches, so "oui merci" is a yes, while "ouistiti" is neither.
        var said = Flatten(answer).Trim().TrimEnd('.', '!');
        var yes = S_Yes.Any(w => said == w || said.StartsWith(w + " "));
        // No is only checked when yes failed, so an answer matching both lists counts as yes.
        var no = !yes && S_No.Any(w => said == w || said.StartsWith(w + " "));
        if (!yes && !no) return false;
        _Term = "";
        _Turns.Add(new ChatTurn(true, answer));
        if (yes)
        {
            await ApplyAction();
        }
        else
        {
            _Action = null;
            _Turns.Add(new ChatTurn(false, "Modification annulée : rien n'a été envoyé à la caisse."));
        }
        _SpeakPending = _AutoRead || _VoiceMode;
        _ScrollPending = true;
        return true;
    }

    /// <summary>
    /// Guards against a missing proposal, a missing point of sale and a second click while running.
    /// Presence is checked with a 5-second limit before anything is sent.
    /// </summary>
    private async Task ApplyAction()
    {
        if (_Action is not { } action || _Pos is null || _ActionRunning) return;
        if (await Safe(() => Presence.CheckAsync(_Pos, TimeSpan.FromSeconds(5)), PosStatus.Down) == PosStatus.Down)
        {
            _ActionSucceeded = false;
            _ActionMessage = "La caisse est hors ligne : aucune action n'est possible tant qu'elle ne répond pas. Les questions sur la documentation restent possibles.";
            return;
        }
        _ActionRunning = true;
        try
        {
            // A server failure becomes a failed ActionResult carrying its own message, so the
            // conversation always receives a result turn.
            var (ok, message) = await Safe(
                () => Actions.ConfirmAsync(action.Id, _Pos),
                new ActionResult(false, "Le serveur de l'agent ne répond pas : l'action n'a pas été appliquée. Réessayez."));
            _Turns.Add(new ChatTurn(false, message));
            _SpeakPending = _AutoRead || _VoiceMode;
            if (ok)
            {
                // Un geste en plusieurs temps propose la suite ; sinon il se ferme.
                var next = ActionCatalog.Find(_Catalog, action.Type)?.Next ?? [];
                // On success the proposal is cleared, and the gesture's declared next steps become
                // choices or, if there are none, the gesture closes. On failure the proposal stays
                // so the user can validate again.
                _Action = null;
                if (next.Length > 0)
                    _Choices = await OrderChoicesAsync(next);
                else _Gesture = null;
            }
        }
        finally
        {
            _ActionRunning = false;
            _ScrollPending = true;
        }
    }

    /// <summary>
    /// Resets the conversation and all gesture and cache state but leaves voice mode, provider and
    /// the request in flight untouched; an answer arriving afterwards is appended to the new
    /// conversation.
    /// </summary>
    private async Task Clear()
    {
        _Turns.Clear();
        _Gesture = null;
        _Choices = null;
        _Action = null;
        _ActionMessage = null;
        _CachedAt = null;
        _CachedIndex = -1;
        _Term = "";
        await StopSpeech();
    }

    /// <summary>
    /// A disconnected circuit or a cancelled call leaves listening off instead of failing the
    /// caller.
    /// </summary>
    private async Task StartListening()
    {
        try
        {
            _Listening = await Recognizer.StartAsync("fr-FR");
        }
        catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
        {
            _Listening = false;
        }
    }

    private async Task RetryListeningAsync()
    {
        // The delay doubles with each failure and is capped: 0 failures wait 1 s, 1 wait 2 s, 2
        // wait 4 s, 3 wait 8 s, and 4 or more wait 15 s, because 1 << 4 = 16 is cut to 15.
        await Task.Delay(TimeSpan.FromSeconds(Math.Min(15, 1 << Math.Min(_Failures, 4))));
        // Rechecked after the wait, because the user may have left voice mode or listening may
        // have resumed in the meantime.
        if (_VoiceMode && !_Listening) await StartListening();
    }

    // InvokeAsync remet ces rappels sur le thread de rendu Blazor.
    private void OnRecognized(string text) => InvokeAsync(() => OnDictation(text));
    private void OnListeningEnded() => InvokeAsync(OnDictationEnd);
    private void OnListeningFailed(string code) => InvokeAsync(() => OnDictationError(code));
    private void OnRecorded(byte[] audio, string mime) => InvokeAsync(() => OnDictationAudio(audio, mime));
    private void OnResumed() => InvokeAsync(OnConnectionResumed);
    private void OnSpoken() => InvokeAsync(OnSpeechEnd);

    /// <summary>
    /// The system took the audio away: voice mode is fully shut down and the user must restart it.
    /// </summary>
    private void OnInterrupted() => InvokeAsync(async () =>
    {
        if (!_VoiceMode) return;
        await StopSpeech();
        await SetVoiceModeAsync(false);
        await Recognizer.StopAsync();
        _VoiceMessage = "L'audio a été repris par le système (appel ?) : relancez le mode vocal quand vous êtes prêt.";
        StateHasChanged();
    });

    /// <summary>
    /// Interim or final recognized text replaces the composer content. Any text heard while an
    /// answer is being read stops the reading, which is the barge-in path.
    /// </summary>
    private async Task OnDictation(string text)
    {
        _Term = Normalize(text);
        if (_SpeakingIndex >= 0 && _Term.Length > 0)
        {
            _SpeakingIndex = -1; // l'utilisateur coupe la parole
            await Synth.StopAsync();
        }
        StateHasChanged();
    }

    /// <summary>
    /// Decides what a finished utterance means in voice mode: silence restarts listening, a goodbye
    /// hangs up, and anything else is asked. Outside voice mode it only clears the listening flag.
    /// </summary>
    public async Task OnDictationEnd()
    {
        _Listening = false;
        if (_VoiceMode)
        {
            if (string.IsNullOrWhiteSpace(_Term))
            {
                await StartListening(); // rien entendu : l'écoute reprend
            }
            else if (IsGoodbye(_Term))
            {
                await HangUpAsync();
            }
            else
            {
                // Du texte : l'appel continue, les ratés passés sont oubliés.
                _Failures = 0;
                await RunAsk();
            }
        }
        StateHasChanged();
    }

    /// <summary>
    /// Punctuation at both ends is removed and the whole flattened phrase must equal an entry, so
    /// "au revoir !" matches but "au revoir et merci" does not.
    /// </summary>
    private static bool IsGoodbye(string said)
    {
        var phrase = Flatten(said).Trim(' ', '.', '!', '?');
        return S_Goodbyes.Contains(phrase);
    }

    /// <summary>
    /// Voice mode is switched off before the farewell is spoken, so the end of that speech does not
    /// restart listening through OnSpeechEnd.
    /// </summary>
    private async Task HangUpAsync()
    {
        await SetVoiceModeAsync(false);
        await Recognizer.StopAsync();
        await Synth.SayAsync("Au revoir.");
        _Term = "";
    }

    /// <summary>
    /// Recorded audio is sent for server transcription. Without a point of sale or a provider able
    /// to transcribe, voice mode stops with an explanation.
    /// </summary>
    public async Task OnDictationAudio(byte[] audio, string mime)
    {
        _Listening = false;
        if (_Pos is null || !CanTranscribe)
        {
            await SetVoiceModeAsync(false);
            _VoiceMessage = "La dictée a besoin d'une clé API OpenAI, Mistral ou Gemini pour l'établissement : Claude ne transcrit pas la parole.";
            StateHasChanged();
            return;
        }
        _Transcribing = true;
        StateHasChanged();
        string text;
        string? message;
        try
        {
            (text, message) = await Transcriber.TranscribeAsync(_Pos, _Provider, audio, mime);
        }
        catch (Exception)
        {
            _Unreachable = true;
            (text, message) = ("", "La dictée n'a pas abouti : le serveur de l'agent ne répond pas.");
        }
        _Transcribing = false;
        // A transcription failure counts as a voice failure: it announces once at the threshold
        // and retries after the backoff delay instead of ending the call.
        if (message is not null)
        {
            _VoiceMessage = message;
            if (++_Failures == AnnounceAfter)
                await Synth.SayAsync("Je n'arrive pas à transcrire ce que vous dites. Je continue d'essayer.");
            StateHasChanged();
            await RetryListeningAsync();
            return;
        }
        // Transcribed text then follows the same path as browser-recognized text.
        _Term = text;
        await OnDictationEnd();
    }

    /// <summary>
    /// These codes mean permission refused, no microphone or no support, which retrying cannot fix.
    /// </summary>
    private static bool IsFatal(string code) => code is
        "not-allowed" or "service-not-allowed" or "audio-capture" or "non-supporte";

    /// <summary>
    /// In voice mode, non-fatal errors keep the call alive with counted, delayed retries. Fatal
    /// errors, and any error outside voice mode, turn voice mode off and show the matching message.
    /// </summary>
    public async Task OnDictationError(string code)
    {
        _Listening = false;
        // Réseau instable, écoute qui n'aboutit pas : l'appel ne se
        // coupe pas, il réécoute.
        if (_VoiceMode && !IsFatal(code))
        {
            ++_Failures;
            if (_Failures == AnnounceAfter)
                await Synth.SayAsync(code == "network"
                    ? "Je n'arrive plus à joindre le réseau. Je continue d'essayer."
                    : "Je n'arrive pas à vous entendre. Je continue d'essayer.");
            _Term = "";
            StateHasChanged();
            await RetryListeningAsync();
            return;
        }
        await SetVoiceModeAsync(false);
        // The "no-speech" and "network" texts appear only outside voice mode, because in voice
        // mode those codes take the retry path. "aborted" clears the message.
        _VoiceMessage = code switch
        {
            "not-allowed" or "service-not-allowed" => "Le micro est refusé. Sur iPhone ou iPad : Réglages → Safari → Microphone, ou l'icône « aA » de la barre d'adresse → Réglages du site — Safari ne redemande jamais après un premier refus. Dans un autre navigateur, l'icône du cadenas de la barre d'adresse ; sur la caisse, accordez le micro à l'application. Puis réessayez.",
            "audio-capture" => "Aucun micro détecté — vérifiez qu'un micro est branché et sélectionné dans Windows.",
            "no-speech" => "Je n'ai rien entendu. Réessayez en parlant juste après avoir cliqué.",
            "network" => "La reconnaissance vocale du navigateur n'a pas pu joindre son service (connexion Internet).",
            "non-supporte" => "Ni reconnaissance vocale ni micro accessibles ici. Dans un navigateur, utilisez Edge ou Chrome ; la page doit être servie en HTTPS.",
            "demarrage" => "Le micro n'a pas pu démarrer. Réessayez dans un instant.",
            "aborted" => null,
            _ => $"Le micro s'est arrêté ({code})."
        };
        StateHasChanged();
    }

    // Reprise après une coupure brève de la connexion : si l'appel était
    // en cours, l'assistant le dit et reprend l'écoute, sauf pendant une
    // recherche, une transcription ou une lecture en attente.
    public async Task OnConnectionResumed()
    {
        // Listening and speaking state are reset because the browser side was interrupted.
        // Listening is not restarted while a question, transcription or pending reading is in
        // progress; those paths start it themselves.
        if (!_VoiceMode) return;
        _Listening = false;
        _SpeakingIndex = -1;
        if (!_Busy && !_Transcribing && !_SpeakPending)
        {
            await Synth.SayAsync("Je vous réécoute.");
            await StartListening();
        }
        StateHasChanged();
    }

    /// <summary>
    /// Support is checked before anything else, so an unsupported browser only gets a message and
    /// voice mode never turns on.
    /// </summary>
    private async Task ToggleVoiceMode()
    {
        _VoiceMessage = null;
        if (!await Recognizer.IsSupportedAsync())
        {
            _VoiceMessage = "Ni reconnaissance vocale ni micro accessibles ici. Dans un navigateur, utilisez Edge ou Chrome ; la page doit être servie en HTTPS.";
            return;
        }
        if (_VoiceMode)
        {
            await SetVoiceModeAsync(false);
            await Recognizer.StopAsync();
            await StopSpeech(); // s'il parle encore : silence immédiat
            return;
        }
        // This click is the user gesture that allows later speech.
        await PrimeSpeechAsync(); // geste utilisateur : débloque le haut-parleur (iOS)
        await SetVoiceModeAsync(true);
        _Term = "";
        await StartListening();
    }

    /// Allume ou éteint le mode vocal ; l'écran, lui, reste allumé depuis le
    /// chargement de la page.
    private async Task SetVoiceModeAsync(bool on)
    {
        // Every switch resets the failure counter. Turning on always shows the call overlay again.
        _VoiceMode = on;
        _Failures = 0;
        if (on) _CallHidden = false;
        if (on) await Voice.StartAsync();
        else await Voice.StopAsync();
    }

    /// <summary>
    /// The checks run in priority order: transcribing, then busy, then speaking, then listening.
    /// "Un instant…" covers the gaps between them.
    /// </summary>
    private string CallState => _Transcribing ? "Je vous ai entendu…"
        : _Busy ? "Je cherche…"
        : _SpeakingIndex >= 0 ? "Je réponds"
        : _Listening ? "Je vous écoute"
        : "Un instant…";

    /// <summary>
    /// Becomes a CSS class on the call orb; an empty phase leaves only "call-orb".
    /// </summary>
    private string CallPhase => _SpeakingIndex >= 0 ? "parle"
        : _Busy || _Transcribing ? "cherche"
        : _Listening ? "ecoute" : "";

    /// <summary>
    /// The first render does all the interop-dependent startup; every render then scrolls or speaks
    /// when the pending flags ask for it.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Set before the first interop call, so disposal releases the wake lock even if a
            // later startup step fails.
            _Interactive = true;
            // Le verrou d'écran se libère dans DisposeAsync.
            await JS.InvokeVoidAsync("agentWakeLock.hold");
            await JS.InvokeVoidAsync("agentChatInput.init", "agent-input");
            _SelfRef ??= DotNetObjectReference.Create(this);
            await JS.InvokeVoidAsync("agentImage.init", "agent-input", _SelfRef);
            // Only the stored value "oui" enables auto-read; anything else, including nothing
            // stored, leaves it off.
            _AutoRead = await JS.InvokeAsync<string?>("agentPrefs.get", "lectureVocale") == "oui";
            var textSize = await JS.InvokeAsync<string?>("agentPrefs.get", "taillePolice");
            // FindIndex returns -1 for a missing or unknown value, which Max turns into 0, the
            // normal size.
            _TextSize = Math.Max(0, Array.FindIndex(S_TextSizes, t => t.Value == textSize));
            if (_Pos is not null && !_Unreachable)
                _Merchant = await Safe(() => Merchant.ReadAsync(_Pos), _Merchant);
            StoreCurrency.Code = _Merchant?.CurrencyCode;
            // Le navigateur ne garde plus les clés : les anciennes sont effacées.
            foreach (var provider in LlmProviders.All)
                await JS.InvokeVoidAsync("agentPrefs.remove", $"iaCle.{provider.Id}");
            await JS.InvokeVoidAsync("agentPrefs.remove", "iaSource"); // ancienne préférence
            // Runs after OnInitializedAsync has loaded _Setup, which OpeningProvider needs to tell
            // whether the included offer and keys exist.
            _Provider = OpeningProvider(
                await JS.InvokeAsync<string?>("agentPrefs.get", "iaFournisseur"));
            var model = await JS.InvokeAsync<string?>("agentPrefs.get", "iaModele");
            // A stored model that does not belong to the chosen provider is replaced by that
            // provider's first model.
            _Model = CurrentProvider.Models.FirstOrDefault(m => m.Id == model).Id
                ?? CurrentProvider.Models[0].Id;
            StateHasChanged();
            // A deep-linked question wins over a requested gesture, and neither applies once the
            // conversation has turns.
            if (!string.IsNullOrWhiteSpace(Question) && _Turns.Count == 0)
            {
                _Term = Question;
                await RunAsk();
                StateHasChanged();
            }
            else if (ActionCatalog.Find(_Catalog, RequestedGesture) is { } opened
                    && _Turns.Count == 0)
            {
                // Geste ouvert d'emblée : consigne d'accueil, et en appel si
                // le lien l'a demandé (« 1 »).
                await StartGesture(opened, voice: RequestedVoice == "1");
                StateHasChanged();
            }
        }
        try
        {
            // Diagrams are drawn before the scroll, so the scroll reaches the bottom of the final
            // layout.
            if (_ScrollPending)
            {
                  await JS.InvokeVoidAsync("agentRenderMermaid");
                await JS.InvokeVoidAsync("agentScroll.bottom", true);
                _ScrollPending = false;
            }
            // Reads the last turn; SpeakIndex ignores it when it is a user turn.
            if (_SpeakPending)
            {
                await SpeakIndex(_Turns.Count - 1);
                _SpeakPending = false;
                StateHasChanged();
            }
        }
        catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
        {
            // Page quittée pendant le rendu : le circuit se clôt.
        }
    }

    /// <summary>
    /// Turning auto-read on is itself a click, so speech is primed here; turning it off stops any
    /// ongoing reading.
    /// </summary>
    private async Task OnAutoReadChanged(ChangeEventArgs e)
    {
        _AutoRead = e.Value is true && (bool)e.Value;
        await JS.InvokeVoidAsync("agentPrefs.set", "lectureVocale", _AutoRead ? "oui" : "non");
        if (_AutoRead) await PrimeSpeechAsync();
        else await StopSpeech();
    }

    /// La synthèse vocale du navigateur est déverrouillée pendant un geste
    /// de l'utilisateur — le seul moment autorisé par iOS (il ne le serait
    /// pas à l'arrivée du résultat, après l'appel au serveur).
    private async Task PrimeSpeechAsync()
    {
        if (_Interactive) await Synth.PrimeAsync();
    }

    private string TextSizeMark => S_TextSizes[_TextSize].Mark;

    private string TextSizeTitle => $"Taille du texte : {S_TextSizes[_TextSize].Label} — cliquez pour changer";

    /// <summary>
    /// Cycles through 0, 1, 2 and back to 0. The new size is applied through JS only and is not
    /// saved here.
    /// </summary>
    private async Task CycleTextSize()
    {
        _TextSize = (_TextSize + 1) % S_TextSizes.Length;
        await JS.InvokeVoidAsync("agentTextSize", S_TextSizes[_TextSize].Value);
    }

    /// <summary>
    /// Clicking the turn being read stops it and then runs the end-of-speech path, so a voice call
    /// resumes listening.
    /// </summary>
    private async Task ToggleSpeech(int index)
    {
        if (_SpeakingIndex == index)
        {
            await StopSpeech();
            await OnSpeechEnd();
        }
        else
        {
            await SpeakIndex(index);
        }
    }

    /// <summary>
    /// Out-of-range indices and user turns are ignored. The text comes from the rendered answer
    /// element, so charts and markdown are read as displayed.
    /// </summary>
    private async Task SpeakIndex(int index)
    {
        if (index < 0 || index >= _Turns.Count || _Turns[index].FromUser) return;
        // Le navigateur lit le texte rendu de la réponse.
        var text = await JS.InvokeAsync<string>("agentSpeech.textOf", $"#agent-answer-{index}");
        // Empty text or a refused utterance counts as nothing read.
        var ok = text.Length > 0 && await Synth.SpeakAsync(text);
        _SpeakingIndex = ok ? index : -1;
        // With barge-in support, listening starts during the reading, so the user can interrupt by
        // speaking.
        if (ok && _VoiceMode && Recognizer.SupportsBargeIn && !_Listening) await StartListening();
        if (!ok) await OnSpeechEnd(); // rien n'a pu être lu : l'appel reprend
    }

    /// <summary>
    /// The synthesizer is only called when a reading is tracked, but the index is reset in every
    /// case.
    /// </summary>
    private async Task StopSpeech()
    {
        if (_SpeakingIndex >= 0) await Synth.StopAsync();
        _SpeakingIndex = -1;
    }

    /// Fin de lecture naturelle ou déclenchée côté navigateur : en mode
    /// vocal, l'écoute reprend après la dernière phrase lue.
    public async Task OnSpeechEnd()
    {
        // Listening resumes only in voice mode and when nothing else is running; a question in
        // progress will trigger its own reading afterwards.
        _SpeakingIndex = -1;
        if (_VoiceMode && !_Listening && !_Busy)
        {
            _Term = ""; // champ vierge remis à la prochaine dictée
            await StartListening();
        }
        StateHasChanged();
    }

    /// <summary>
    /// Unsubscribes first, so the injected services no longer call into this component. Then any
    /// request is cancelled and browser audio and the wake lock are released.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        Recognizer.Recognized -= OnRecognized;
        Recognizer.Ended -= OnListeningEnded;
        Recognizer.Failed -= OnListeningFailed;
        Recognizer.Recorded -= OnRecorded;
        Recognizer.Resumed -= OnResumed;
        Synth.Ended -= OnSpoken;
        Voice.Interrupted -= OnInterrupted;
        _Watch?.Dispose();
        _Cancellation?.Cancel();
        _Cancellation?.Dispose();
        _Cancellation = null;
        // Interop calls are made only after the page has become interactive; disconnection and
        // cancellation errors during teardown are swallowed.
        if (_Interactive)
        {
            try
            {
                await Synth.StopAsync();
                await Recognizer.StopAsync();
                await JS.InvokeVoidAsync("agentWakeLock.release");
            }
            catch (JSDisconnectedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            catch (TaskCanceledException)
            {
            }
        }
        _SelfRef?.Dispose();
    }

    /// <summary>
    /// The call overlay is emitted before the page content whenever voice mode is on and the user
    /// has not hidden it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(2, "Agent - CarréPOS")));
        builder.CloseComponent();
        if (_VoiceMode && !_CallHidden) BuildCall(builder);
        builder.OpenComponent<AppContent>(34);
        builder.AddAttribute(35, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers are fixed per source position, as render-tree diffing requires; a new
    /// element needs its own unused number.
    /// </summary>
    private void BuildCall(RenderTreeBuilder b)
    {
        b.OpenElement(3, "div");
        b.AddAttribute(4, "class", "call");
        b.OpenElement(5, "div");
        b.AddAttribute(6, "class", "call-orb " + CallPhase);
        b.AddMarkupContent(7, "<span></span>");
        b.CloseElement();
        b.AddMarkupContent(9, "<p class=\"call-who\">Assistant CarréPOS</p>");
        b.OpenElement(10, "p");
        b.AddAttribute(11, "class", "call-state");
        b.AddContent(12, CallState);
        b.CloseElement();
        // Shows what is being typed or dictated; once _Term is cleared, it shows the last question
        // while busy or speaking.
        var heard = _Term.Length > 0 ? _Term : _Busy || _SpeakingIndex >= 0 ? _LastQuestion : null;
        if (!string.IsNullOrEmpty(heard))
        {
            b.OpenElement(13, "p");
            b.AddAttribute(14, "class", "call-heard");
            b.AddMarkupContent(15, "« ");
            b.AddContent(16, heard);
            b.AddMarkupContent(17, " »");
            b.CloseElement();
        }
        if (_VoiceMessage is { } trouble)
        {
            b.OpenElement(18, "p");
            b.AddAttribute(19, "class", "call-trouble");
            b.AddContent(20, trouble);
            b.CloseElement();
        }
        b.OpenElement(21, "button");
        b.AddAttribute(22, "type", "button");
        b.AddAttribute(23, "class", "call-hangup");
        // The same hang-up path as saying goodbye.
        b.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HangUpAsync));
        b.AddAttribute(25, "title", "Raccrocher");
        b.AddContent(26, AppIcons.PhoneOff(30));
        b.CloseElement();
        b.AddMarkupContent(28, "<p class=\"call-hint\">Dites « au revoir » pour raccrocher sans toucher l'écran.</p>");
        b.OpenElement(29, "button");
        b.AddAttribute(30, "type", "button");
        b.AddAttribute(31, "class", "call-show");
        b.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _CallHidden = true));
        b.AddContent(33, "Voir la conversation");
        b.CloseElement();
        b.CloseElement();
    }

    /// <summary>
    /// Home greeting and chips show only on an empty conversation; the save panel, conversation and
    /// composer follow in that order.
    /// </summary>
    private void BuildPage(RenderTreeBuilder b)
    {
        b.OpenComponent<AgentHeader>(36);
        b.AddComponentParameter(37, "Title", "AGENT");
        // Clicking the title clears the conversation. The "+" mark and hint appear only when there
        // is something to clear and nothing is running.
        b.AddComponentParameter(38, "OnTitleClick", EventCallback.Factory.Create(this, Clear));
        b.AddComponentParameter(39, "TitleMark", _Turns.Count > 0 && !_Busy ? "+" : null);
        b.AddComponentParameter(40, "TitleHint", _Turns.Count > 0 && !_Busy ? "Nouvelle conversation" : null);
        b.AddAttribute(41, "LeftSection", (RenderFragment)BuildHeaderLeft);
        b.AddAttribute(46, "RightSection", (RenderFragment)BuildHeaderRight);
        b.CloseComponent();
        if (_VoiceMode && _CallHidden)
        {
            b.OpenElement(66, "button");
            b.AddAttribute(67, "type", "button");
            b.AddAttribute(68, "class", "call-back");
            b.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _CallHidden = false));
            b.AddMarkupContent(70, "<span class=\"call-back-dot\"></span>Conversation en cours — ");
            b.AddContent(71, CallState);
            b.CloseElement();
        }
        if (_Merchant is { } merchant)
        {
            b.OpenElement(72, "p");
            b.AddAttribute(73, "class", "merchant-strip");
            b.AddAttribute(74, "title", "Identité déclarée par la caisse (en-tête des tickets)");
            b.OpenElement(75, "strong");
            b.AddContent(76, merchant.Name);
            b.CloseElement();
            b.AddContent(77, merchant.OneLineAddress.Length > 0 ? " — " + merchant.OneLineAddress : "");
            b.CloseElement();
        }
        b.OpenElement(78, "div");
        b.AddAttribute(79, "class", "agent-page agent-scroll agent-center");
        b.OpenElement(80, "div");
        b.AddAttribute(81, "class", "home-search " + (_Turns.Count > 0 ? "chatting" : null));
        if (_Turns.Count == 0)
        {
            b.AddMarkupContent(82, "<h1 class=\"home-greeting\">Bonjour<br>Que puis-je faire pour vous ?</h1>");
        }
        if (_Turns.Count == 0 && !_Busy && _Configured) BuildHomeChips(b);
        if (_SaveIndex >= 0) BuildSavePanel(b);
        BuildConversation(b);
        BuildComposer(b);
        b.CloseElement();
        b.CloseElement();
    }

    private void BuildHeaderLeft(RenderTreeBuilder b)
    {
        b.OpenComponent<HeaderButton>(42);
        b.AddComponentParameter(43, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
        b.AddComponentParameter(44, "Label", "RETOUR");
        // Returns to the route the host declares as home.
        b.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create(this, () => NavManager.NavigateTo(Host.HomeRoute)));
        b.CloseComponent();
    }

    private void BuildHeaderRight(RenderTreeBuilder b)
    {
        b.OpenComponent<HeaderButton>(47);
        b.AddComponentParameter(48, "Icon", "<path d=\"M11 21h-1l1-7H7.5c-.58 0-.57-.32-.38-.66.19-.34.05-.08.07-.12C8.48 10.94 10.42 7.54 13 3h1l-1 7h3.5c.49 0 .56.33.47.51l-.07.15C12.96 17.55 11 21 11 21z\"/>");
        b.AddComponentParameter(49, "Label", "ACTIONS");
        b.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create(this, () => NavManager.NavigateTo("/actions")));
        // Actions, follow-ups and journal are disabled without a point of sale; dashboard,
        // follow-ups and journal appear only when the host offers their route.
        b.AddComponentParameter(51, "Disabled", _Pos is null);
        b.CloseComponent();
        if (Host.Offers("/dashboard"))
        {
            b.OpenComponent<HeaderButton>(52);
            b.AddComponentParameter(53, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 13h8V3H3v10zm0 8h8v-6H3v6zm10 0h8V11h-8v10zm0-18v6h8V3h-8z\"/>");
            b.AddComponentParameter(54, "Label", "TABLEAU");
            b.AddComponentParameter(55, "OnClick", EventCallback.Factory.Create(this, () => NavManager.NavigateTo("/dashboard")));
            b.CloseComponent();
        }
        if (Host.Offers("/suivis"))
        {
            b.OpenComponent<HeaderButton>(56);
            b.AddComponentParameter(57, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 17.27 18.18 21l-1.64-7.03L22 9.24l-7.19-.61L12 2 9.19 8.63 2 9.24l5.46 4.73L5.82 21z\"/>");
            b.AddComponentParameter(58, "Label", "SUIVIS");
            b.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create(this, () => NavManager.NavigateTo("/suivis")));
            b.AddComponentParameter(60, "Disabled", _Pos is null);
            b.CloseComponent();
        }
        if (Host.Offers("/journal"))
        {
            b.OpenComponent<HeaderButton>(61);
            b.AddComponentParameter(62, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M13 3c-4.97 0-9 4.03-9 9H1l3.89 3.89.07.14L9 12H6c0-3.87 3.13-7 7-7s7 3.13 7 7-3.13 7-7 7c-1.93 0-3.68-.79-4.94-2.06l-1.42 1.42C8.27 19.99 10.51 21 13 21c4.97 0 9-4.03 9-9s-4.03-9-9-9zm-1 5v5l4.28 2.54.72-1.21-3.5-2.08V8H12z\"/>");
            b.AddComponentParameter(63, "Label", "JOURNAL");
            b.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create(this, () => NavManager.NavigateTo("/journal")));
            b.AddComponentParameter(65, "Disabled", _Pos is null);
            b.CloseComponent();
        }
    }

    /// <summary>
    /// Gesture categories appear only with an LLM, once per distinct category; then up to three
    /// saved follow-ups, the current suggestions, and a button that draws new ones.
    /// </summary>
    private void BuildHomeChips(RenderTreeBuilder b)
    {
        b.OpenElement(83, "div");
        b.AddAttribute(84, "class", "home-chips");
        if (HasAnyLlm)
        {
            foreach (var category in _Catalog.Select(a => a.Category).Distinct())
            {
                b.OpenElement(85, "button");
                b.AddAttribute(86, "type", "button");
                b.AddAttribute(87, "class", "chip chip-action");
                // A category chip still shows without a point of sale but cannot be clicked.
                b.AddAttribute(88, "disabled", _Pos is null);
                b.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => NavManager.NavigateTo("/actions#" + ActionCatalog.CategoryAnchor(category))));
                b.AddAttribute(90, "title", "Les actions de la rubrique " + category);
                b.AddContent(91, AppIcons.Sparkles(12));
                b.AddContent(92, " ");
                b.AddContent(93, category);
                b.CloseElement();
            }
        }
        foreach (var follow in _FollowUps.Take(3))
        {
            b.OpenElement(94, "button");
            b.AddAttribute(95, "type", "button");
            b.AddAttribute(96, "class", "chip chip-suivi");
            b.AddAttribute(97, "title", follow.Question);
            // A saved follow-up is replayed through AskSuggestion, so it can also open a gesture
            // or be recorded in Stats.
            b.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AskSuggestion(follow.Question)));
            b.AddMarkupContent(99, "★ ");
            b.AddContent(100, follow.Title);
            b.CloseElement();
        }
        foreach (var suggestion in _Suggestions)
        {
            b.OpenElement(101, "button");
            b.AddAttribute(102, "type", "button");
            b.AddAttribute(103, "class", "chip");
            b.AddAttribute(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AskSuggestion(suggestion)));
            b.AddContent(105, suggestion);
            b.CloseElement();
        }
        b.OpenElement(106, "button");
        b.AddAttribute(107, "type", "button");
        b.AddAttribute(108, "class", "chip chip-autres");
        b.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RenewSuggestions));
        b.AddAttribute(110, "title", "Proposer d'autres exemples de questions");
        b.AddMarkupContent(111, "↻ Autres idées");
        b.CloseElement();
        b.CloseElement();
    }

    /// <summary>
    /// Lets the user edit both name and question before saving; Enregistrer stays disabled while
    /// saving or with a blank name.
    /// </summary>
    private void BuildSavePanel(RenderTreeBuilder b)
    {
        b.OpenElement(112, "div");
        b.AddAttribute(113, "class", "key-panel");
        b.AddMarkupContent(114, "<p>Cette question sera gardée dans votre caisse et reposée d'un clic depuis l'accueil.</p>");
        b.OpenElement(115, "div");
        b.AddAttribute(116, "class", "key-row");
        b.AddMarkupContent(117, "<span class=\"key-name\">Nom</span>");
        b.OpenElement(118, "input");
        b.AddAttribute(119, "placeholder", "Mon chiffre du mois");
        b.AddAttribute(120, "value", _SaveTitle);
        b.AddAttribute(121, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this,
            e => _SaveTitle = e.Value?.ToString() ?? string.Empty));
        b.CloseElement();
        b.CloseElement();
        b.OpenElement(123, "div");
        b.AddAttribute(124, "class", "key-row");
        b.AddMarkupContent(125, "<span class=\"key-name\">Question</span>");
        b.OpenElement(126, "input");
        b.AddAttribute(127, "value", _SaveQuestion);
        b.AddAttribute(128, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this,
            e => _SaveQuestion = e.Value?.ToString() ?? string.Empty));
        b.CloseElement();
        b.CloseElement();
        // Shown only when FollowUp.Freeze produced a frozen form for this question.
        if (_SaveFrozen is not null)
        {
            b.OpenElement(129, "p");
            b.OpenElement(130, "label");
            b.OpenElement(131, "input");
            b.AddAttribute(132, "type", "checkbox");
            b.AddAttribute(133, "checked", _SaveFreeze);
            b.AddAttribute(134, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleFreeze));
            b.AddAttribute(135, "style", "width:auto;margin:0 0.4rem 0 0");
            b.CloseElement();
            b.AddMarkupContent(136, "Figer la période");
            b.CloseElement();
            b.AddMarkupContent(137, " — décochée, la question suit le calendrier et rendra toujours la période en cours.");
            b.CloseElement();
        }
        if (_SaveMessage is not null)
        {
            b.OpenElement(138, "p");
            b.AddAttribute(139, "class", "key-message");
            b.AddContent(140, _SaveMessage);
            b.CloseElement();
        }
        b.OpenElement(141, "div");
        b.OpenElement(142, "button");
        b.AddAttribute(143, "class", "btn-ia");
        b.AddAttribute(144, "disabled", _SaveBusy || _SaveTitle.Trim().Length == 0);
        b.AddAttribute(145, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmSave));
        b.AddContent(146, "Enregistrer");
        b.CloseElement();
        b.OpenElement(148, "button");
        b.AddAttribute(149, "class", "btn-ia");
        b.AddAttribute(150, "disabled", _SaveBusy);
        b.AddAttribute(151, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _SaveIndex = -1));
        b.AddContent(152, "Annuler");
        b.CloseElement();
        b.CloseElement();
        b.CloseElement();
    }

    /// <summary>
    /// Draws the gesture band, every turn with its tools, the busy indicator, the choice buttons,
    /// the pending proposal and the action result, in that order.
    /// </summary>
    private void BuildConversation(RenderTreeBuilder b)
    {
        b.OpenElement(153, "div");
        b.AddAttribute(154, "class", "chat-flow");
        // Quitter stays disabled while a question is running.
        if (_Gesture is { } gesture)
        {
            b.OpenElement(155, "div");
            b.AddAttribute(156, "class", "geste-bande");
            b.OpenElement(157, "span");
            b.AddAttribute(158, "class", "geste-titre");
            b.AddContent(159, AppIcons.Sparkles(13));
            b.AddContent(160, " ");
            b.AddContent(161, gesture.Title);
            b.CloseElement();
            b.OpenElement(163, "span");
            b.AddAttribute(164, "class", "geste-aide");
            b.AddContent(165, gesture.Help);
            b.CloseElement();
            b.OpenElement(167, "button");
            b.AddAttribute(168, "type", "button");
            b.AddAttribute(169, "class", "geste-quitter");
            b.AddAttribute(170, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, QuitGesture));
            b.AddAttribute(171, "disabled", _Busy);
            b.AddContent(172, "Quitter");
            b.CloseElement();
            b.CloseElement();
        }
        foreach (var (turn, index) in _Turns.Select((t, i) => (t, i)))
        {
            b.OpenElement(173, "div");
            b.AddAttribute(174, "class", turn.FromUser ? "chat-user" : "chat-assistant");
            if (turn.FromUser)
            {
                // An image turn keeps its data until dropped; a turn with a MIME type but no data
                // shows the note that the photo was removed.
                if (turn.ImageData is not null)
                {
                    b.OpenElement(175, "img");
                    b.AddAttribute(176, "class", "chat-image");
                    b.AddAttribute(177, "src", $"data:{turn.ImageMime};base64,{turn.ImageData}");
                    b.AddAttribute(178, "alt", "Image jointe");
                    b.CloseElement();
                }
                else if (turn.ImageMime is not null)
                {
                    b.AddMarkupContent(179, "<span class=\"chat-image-gone\">Photo jointe, retirée de la conversation</span>");
                }
                b.AddContent(180, turn.Text);
            }
            else
            {
                b.OpenElement(181, "div");
                b.AddAttribute(182, "class", "markdown");
                // This id is what SpeakIndex queries to read the answer aloud.
                b.AddAttribute(183, "id", $"agent-answer-{index}");
                // An answer is split into markdown parts and chart parts, each rendered in its own
                // way.
                foreach (var part in AnswerCharts.Parts(turn))
                {
                    if (part.Chart is { } chart)
                    {
                        b.OpenComponent<BarChart>(184);
                        b.AddComponentParameter(185, "Title", chart.Title);
                        b.AddComponentParameter(186, "Points", chart.Points);
                        b.AddComponentParameter(187, "Unit", chart.Unit);
                        b.AddComponentParameter(188, "Horizontal", chart.Horizontal);
                        b.CloseComponent();
                    }
                    else
                    {
                        b.AddContent(189, (MarkupString)Renderer.ToHtml(part.Markdown, ""));
                    }
                }
                b.CloseElement();
                b.OpenElement(191, "div");
                b.AddAttribute(192, "class", "chat-tools");
                var speaking = _SpeakingIndex == index;
                b.OpenElement(193, "button");
                b.AddAttribute(194, "type", "button");
                b.AddAttribute(195, "class", "listen-btn " + (speaking ? "speaking" : null));
                b.AddAttribute(196, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleSpeech(index)));
                b.AddAttribute(197, "title", speaking ? "Arrêter la lecture" : "Écouter la réponse");
                b.AddContent(198, speaking ? AppIcons.Stop(14) : AppIcons.Volume(14));
                b.AddContent(199, " ");
                b.OpenElement(200, "span");
                b.AddContent(201, speaking ? "Arrêter" : "Écouter");
                b.CloseElement();
                b.CloseElement();
                // Saving is offered only when the answer directly follows a user question, and it
                // saves that question.
                if (_Pos is not null && index > 0 && _Turns[index - 1].FromUser)
                {
                    b.OpenElement(202, "button");
                    b.AddAttribute(203, "type", "button");
                    b.AddAttribute(204, "class", "listen-btn");
                    b.AddAttribute(205, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenSave(index - 1)));
                    b.AddAttribute(206, "title", "Garder cette question sous la main");
                    b.AddMarkupContent(207, "★ ");
                    b.AddMarkupContent(208, "<span>Enregistrer</span>");
                    b.CloseElement();
                }
                // Only the turn at _CachedIndex carries the notice, and only while a cache date is
                // known.
                if (index == _CachedIndex && _CachedAt is { } cachedAt)
                {
                    b.OpenElement(209, "span");
                    b.AddAttribute(210, "class", "answer-cached");
                    b.AddMarkupContent(211, "Réponse mémorisée le ");
                    b.AddContent(212, cachedAt.ToString("dd/MM/yyyy"));
                    b.AddMarkupContent(213, " — ");
                    b.OpenElement(214, "a");
                    b.AddAttribute(215, "href", "");
                    b.AddAttribute(216, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RunAskFresh));
                    // Stops the empty href from navigating, so only RunAskFresh runs.
                    b.AddEventPreventDefaultAttribute(217, "onclick", true);
                    b.AddMarkupContent(218, "réponse fraîche");
                    b.CloseElement();
                    b.CloseElement();
                }
                b.CloseElement();
            }
            b.CloseElement();
            // Documentation hits are highlighted with the preceding question as the search term.
            if (turn.Docs is { Count: > 0 } docs && index > 0)
            {
                b.OpenComponent<DocResults>(219);
                b.AddComponentParameter(220, "Hits", docs);
                b.AddComponentParameter(221, "Term", _Turns[index - 1].Text);
                b.CloseComponent();
            }
            if (turn.Model is { } answeredBy)
            {
                b.OpenElement(222, "div");
                b.AddAttribute(223, "class", "answer-model");
                b.AddAttribute(224, "title", "Modèle qui a répondu");
                b.AddContent(225, ModelLabel(answeredBy));
                b.CloseElement();
            }
        }
        // The busy text names the gesture being prepared, otherwise the kind of search; the model
        // line shows only when an LLM answers.
        if (_Busy)
        {
            b.OpenElement(226, "div");
            b.AddAttribute(227, "class", "chat-assistant chat-busy");
            b.AddContent(228, AppIcons.Sparkles(13));
            b.AddContent(229, " L'assistant ");
            b.AddContent(230, _Gesture is not null ? "prépare : " + _Gesture.Title.ToLowerInvariant()
                : HasAnyLlm ? "interroge votre caisse et la documentation" : "cherche dans le manuel");
            b.AddMarkupContent(231, "…");
            b.CloseElement();
            if (HasAnyLlm)
            {
                b.OpenElement(232, "div");
                b.AddAttribute(233, "class", "answer-model");
                b.AddContent(234, UsesIncluded ? IncludedModelName : ModelLabel(_Model));
                b.CloseElement();
            }
        }
        // Choices are hidden while busy, so an option cannot be picked during a request.
        if (_Choices is { Count: > 0 } && !_Busy)
        {
            b.OpenElement(235, "div");
            b.AddAttribute(236, "class", "home-chips choix-chips");
            foreach (var option in _Choices)
            {
                b.OpenElement(237, "button");
                b.AddAttribute(238, "type", "button");
                b.AddAttribute(239, "class", "chip");
                b.AddAttribute(240, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AskSuggestion(option)));
                b.AddContent(241, option);
                b.CloseElement();
            }
            b.CloseElement();
        }
        // The before → after line appears only when the proposal gives a previous value. Both
        // buttons are disabled while the change is being applied.
        if (_Action is { } action)
        {
            b.OpenElement(242, "div");
            b.AddAttribute(243, "class", "validation");
            b.OpenElement(244, "div");
            b.AddAttribute(245, "class", "validation-titre");
            b.AddContent(246, action.Title);
            b.AddMarkupContent(247, " — à valider");
            b.CloseElement();
            b.OpenElement(249, "p");
            b.AddAttribute(250, "class", "validation-recap");
            b.AddContent(251, action.Summary);
            b.CloseElement();
            if (action.Before.Length > 0)
            {
                b.OpenElement(252, "p");
                b.AddAttribute(253, "class", "validation-diff");
                b.OpenElement(254, "span");
                b.AddAttribute(255, "class", "avant");
                b.AddContent(256, action.Before);
                b.CloseElement();
                b.AddMarkupContent(257, " → ");
                b.OpenElement(258, "span");
                b.AddAttribute(259, "class", "apres");
                b.AddContent(260, action.After);
                b.CloseElement();
                b.CloseElement();
            }
            b.OpenElement(261, "div");
            b.AddAttribute(262, "class", "validation-boutons");
            b.OpenElement(263, "button");
            b.AddAttribute(264, "type", "button");
            b.AddAttribute(265, "class", "btn-ia");
            b.AddAttribute(266, "disabled", _ActionRunning);
            b.AddAttribute(267, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplyAction));
            b.AddContent(268, "Valider et appliquer");
            b.CloseElement();
            b.OpenElement(270, "button");
            b.AddAttribute(271, "type", "button");
            b.AddAttribute(272, "class", "btn-classic");
            b.AddAttribute(273, "disabled", _ActionRunning);
            // Dismissing here drops the proposal without adding a turn, unlike a spoken "non".
            b.AddAttribute(274, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Action = null));
            b.AddContent(275, "Annuler");
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();
        }
        if (_ActionMessage is { } actionMessage)
        {
            b.OpenElement(276, "div");
            b.AddAttribute(277, "class", "validation-resultat " + (_ActionSucceeded ? "ok" : "echec"));
            b.AddContent(278, actionMessage);
            b.CloseElement();
        }
        b.CloseElement();
    }

    /// <summary>
    /// Builds the input card, the provider and model pickers, the key, size and auto-read controls,
    /// the messages and the status line.
    /// </summary>
    private void BuildComposer(RenderTreeBuilder b)
    {
        b.OpenElement(280, "div");
        b.AddAttribute(281, "class", "composer");
        // While unreachable, the banner's Réessayer button runs a full reload of server state.
        if (_Unreachable)
        {
            b.OpenElement(282, "div");
            b.AddAttribute(283, "class", "validation-resultat echec");
            b.AddAttribute(284, "role", "alert");
            b.AddMarkupContent(285, "Assistant injoignable pour le moment : la saisie est désactivée. ");
            b.OpenElement(286, "button");
            b.AddAttribute(287, "type", "button");
            b.AddAttribute(288, "class", "model-select");
            b.AddAttribute(289, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RetryServerAsync));
            b.AddMarkupContent(290, "Réessayer");
            b.CloseElement();
            b.CloseElement();
        }
        b.OpenElement(291, "form");
        b.AddAttribute(292, "class", "chat-card");
        b.AddAttribute(293, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, OnSubmit));
        if (_ImageData is not null)
        {
            b.OpenElement(294, "div");
            b.AddAttribute(295, "class", "image-preview");
            b.OpenElement(296, "img");
            b.AddAttribute(297, "src", $"data:{_ImageMime};base64,{_ImageData}");
            b.AddAttribute(298, "alt", "Image jointe");
            b.CloseElement();
            b.OpenElement(300, "button");
            b.AddAttribute(301, "type", "button");
            b.AddAttribute(302, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                _ImageData = null;
                _ImageMime = null;
            }));
            b.AddAttribute(303, "title", "Retirer l'image");
            b.AddMarkupContent(304, "✕");
            b.CloseElement();
            b.CloseElement();
        }
        b.OpenElement(305, "div");
        b.AddAttribute(306, "class", "chat-card-main");
        b.OpenElement(307, "textarea");
        b.AddAttribute(308, "id", "agent-input");
        b.AddAttribute(309, "rows", "1");
        b.AddAttribute(310, "enterkeyhint", "send");
        b.AddAttribute(311, "placeholder", _Listening ? "Je vous écoute…" : _Transcribing ? "Je transcris…" : "Message CarréPOS Agent…");
        b.AddAttribute(312, "autofocus");
        // Typing needs a point of sale, reachable services and no request running.
        b.AddAttribute(313, "disabled", _Busy || _Pos is null || _Unreachable);
        b.AddAttribute(314, "value", BindConverter.FormatValue(_Term));
        b.AddAttribute(315, "oninput", EventCallback.Factory.CreateBinder(this, value => _Term = value, _Term));
        // Tells the renderer that the bound value attribute is updated by the browser, so the
        // typed text is not overwritten on re-render.
        b.SetUpdatesAttributeName("value");
        b.CloseElement();
        // Either the send button or the voice button is shown, never both, according to
        // AgentComposer.ShowSend.
        if (AgentComposer.ShowSend(_Term, _VoiceMode, _Listening))
        {
            b.OpenElement(316, "button");
            b.AddAttribute(317, "type", "submit");
            b.AddAttribute(318, "class", "voice-btn send-btn");
            b.AddAttribute(319, "title", "Envoyer");
            b.AddAttribute(320, "aria-label", "Envoyer");
            b.AddAttribute(321, "disabled", _Busy || _Pos is null || _Unreachable);
            b.AddContent(322, AppIcons.Send(16));
            b.CloseElement();
        }
        else
        {
            b.OpenElement(323, "button");
            b.AddAttribute(324, "type", "button");
            b.AddAttribute(325, "class", "voice-btn " + (_VoiceMode ? "active" : null) + " " + (_Listening ? "listening" : null));
            b.AddAttribute(326, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleVoiceMode));
            // The voice button stays enabled during voice mode even while unreachable, so a call
            // can always be ended.
            b.AddAttribute(327, "disabled", _Unreachable && !_VoiceMode);
            b.AddAttribute(328, "title", _VoiceMode ? "Quitter le mode vocal" : "Mode vocal : parlez, l'assistant vous répond à voix haute");
            b.AddContent(329, AppIcons.AudioLines(16));
            b.CloseElement();
        }
        b.CloseElement();
        b.OpenElement(331, "div");
        b.AddAttribute(332, "class", "chat-card-row");
        b.OpenElement(333, "button");
        b.AddAttribute(334, "type", "button");
        b.AddAttribute(335, "class", "round-btn");
        b.AddAttribute(336, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PickImage));
        b.AddAttribute(337, "title", "Joindre une image (capture d'écran, ticket…) — collage et glisser-déposer acceptés");
        b.AddContent(338, "+");
        b.CloseElement();
        b.OpenElement(340, "button");
        b.AddAttribute(341, "type", "button");
        b.AddAttribute(342, "class", "round-btn photo-btn");
        b.AddAttribute(343, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TakePhoto));
        b.AddAttribute(344, "title", "Prendre une photo");
        b.AddContent(345, AppIcons.Camera(15));
        b.CloseElement();
        b.OpenElement(347, "select");
        b.AddAttribute(348, "class", "model-select");
        b.AddAttribute(349, "value", _Provider);
        b.AddAttribute(350, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnProviderChange));
        b.AddAttribute(351, "title", "Source d'IA");
        // The included option is listed only when the offer is enabled, matching OpeningProvider's
        // rule.
        if (_Setup.IncludedEnabled)
        {
            b.OpenElement(352, "option");
            b.AddAttribute(353, "value", "incluse");
            b.AddContent(354, "Offre incluse");
            b.CloseElement();
        }
        foreach (var provider in LlmProviders.All)
        {
            b.OpenElement(355, "option");
            b.AddAttribute(356, "value", provider.Id);
            b.AddContent(357, provider.Label);
            b.CloseElement();
        }
        b.CloseElement();
        // The included offer's model is fixed, so a disabled one-option list is shown instead of
        // the model picker.
        if (UsesIncluded)
        {
            b.OpenElement(358, "select");
            b.AddAttribute(359, "class", "model-select");
            b.AddAttribute(360, "disabled");
            b.AddAttribute(361, "title", "Le modèle de l'offre incluse — il ne se change pas");
            b.OpenElement(362, "option");
            b.AddContent(363, IncludedModelName);
            b.CloseElement();
            b.CloseElement();
        }
        else
        {
            b.OpenElement(364, "select");
            b.AddAttribute(365, "class", "model-select");
            b.AddAttribute(366, "value", _Model);
            b.AddAttribute(367, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnModelChange));
            b.AddAttribute(368, "title", "Modèle du fournisseur");
            // Keying the select on the provider makes the renderer rebuild it when the provider
            // changes, so the browser does not keep a selection from the previous model list.
            b.SetKey(_Provider);
            foreach (var (id, label) in CurrentProvider.Models)
            {
                b.OpenElement(369, "option");
                b.AddAttribute(370, "value", id);
                b.AddContent(371, label);
                b.CloseElement();
            }
            b.CloseElement();
        }
        b.OpenElement(372, "button");
        b.AddAttribute(373, "type", "button");
        b.AddAttribute(374, "class", "round-btn key-btn " + (HasAnyLlm ? null : "missing"));
        b.AddAttribute(375, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenKeyPanel));
        // The tooltip shows the remaining weekly quota for the included offer; otherwise it says
        // whether the selected provider has a key.
        b.AddAttribute(376, "title", UsesIncluded
            ? $"Offre incluse — {Quota.Left} questions restantes cette semaine"
            : HasKey ? "Clés API de l'établissement" : $"Clé API {CurrentProvider.Label} à renseigner pour l'établissement");
        b.AddContent(377, AppIcons.Key(14));
        b.CloseElement();
        b.OpenElement(379, "button");
        b.AddAttribute(380, "type", "button");
        b.AddAttribute(381, "class", "round-btn text-btn");
        b.AddAttribute(382, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CycleTextSize));
        b.AddAttribute(383, "title", TextSizeTitle);
        b.AddContent(384, TextSizeMark);
        b.CloseElement();
        b.OpenElement(386, "label");
        b.AddAttribute(387, "class", "voice-switch");
        b.AddAttribute(388, "title", "Lire automatiquement la réponse à voix haute");
        b.OpenElement(389, "input");
        b.AddAttribute(390, "type", "checkbox");
        b.AddAttribute(391, "checked", _AutoRead);
        b.AddAttribute(392, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnAutoReadChanged));
        b.CloseElement();
        b.AddMarkupContent(394, "<span class=\"track\"><span class=\"thumb\"></span></span>");
        b.OpenElement(395, "span");
        b.AddAttribute(396, "class", "voice-label");
        b.AddContent(397, AppIcons.Volume(13));
        b.CloseElement();
        b.CloseElement();
        b.CloseElement();
        b.CloseElement();
        if (_ImageMessage is { } imageMessage)
        {
            b.OpenElement(398, "p");
            b.AddAttribute(399, "class", "home-status");
            b.AddContent(400, imageMessage);
            b.CloseElement();
        }
        if (_VoiceMessage is { } voiceMessage)
        {
            b.OpenElement(401, "p");
            b.AddAttribute(402, "class", "home-status");
            b.AddContent(403, voiceMessage);
            b.CloseElement();
        }
        if (_ShowKeyPanel) BuildKeyPanel(b);
        // Only one status line appears, chosen in order: no point of sale, then offline (read from
        // the watched presence, without a call), then no LLM. The AI warning is always shown.
        var status = _Pos is null
            ? "Aucune caisse rattachée à cette session — ouvrez l'agent depuis CarréPOS (lien magique)."
            : Presence.Read(_Pos) == PosStatus.Down
                ? "Caisse hors ligne — les questions sur la documentation restent possibles, aucune action ne l'est."
                : HasAnyLlm ? null
                    : $"Sans clé d'IA, vos questions sont cherchées dans le manuel — renseignez la clé API {CurrentProvider.Label} de l'établissement.";
        b.OpenElement(464, "p");
        b.AddAttribute(465, "class", "home-status");
        if (status is not null)
        {
            b.AddMarkupContent(466, "<span class=\"status-ko\">●</span>");
            b.AddContent(467, status);
            b.AddMarkupContent(468, "<br>");
        }
        b.AddMarkupContent(469, "<span class=\"status-note\">L'IA peut se tromper : vérifiez ce qui compte.</span>");
        b.CloseElement();
        b.CloseElement();
    }

    /// <summary>
    /// Keys are managed only with a point of sale; the included offer row and the quota hint appear
    /// only when the offer is enabled.
    /// </summary>
    private void BuildKeyPanel(RenderTreeBuilder b)
    {
        b.OpenElement(404, "div");
        b.AddAttribute(405, "class", "key-panel");
        if (_Pos is null)
        {
            b.AddMarkupContent(406, "<p>Les clés API se gèrent depuis une caisse rattachée : ouvrez l'agent depuis CarréPOS.</p>");
        }
        else
        {
            b.AddMarkupContent(407, "<p>Sources d'IA de l'établissement. Vos clés sont <strong>partagées par l'établissement</strong> et chiffrées dans la base de la caisse ; la source active se choisit dans la liste, au-dessus.</p>");
            if (_Setup.IncludedEnabled)
            {
                var quota = Quota;
                b.OpenElement(408, "div");
                b.AddAttribute(409, "class", "key-row");
                b.OpenElement(410, "span");
                b.AddAttribute(411, "class", "key-name");
                b.AddMarkupContent(412, "<span class=\"status-ok\">●</span> ");
                b.AddContent(413, "Offre incluse");
                b.CloseElement();
                b.OpenElement(415, "input");
                b.AddAttribute(416, "type", "text");
                b.AddAttribute(417, "value", IncludedKeyLabel);
                b.AddAttribute(418, "disabled");
                b.CloseElement();
                b.OpenElement(420, "span");
                b.AddAttribute(421, "class", "key-message");
                b.AddContent(422, quota.Remaining(_Setup.QuotaIsEstablishment));
                b.CloseElement();
                if (Host.Offers("/consommation"))
                {
                    b.OpenElement(423, "button");
                    b.AddAttribute(424, "type", "button");
                    b.AddAttribute(425, "class", "btn-classic");
                    b.AddAttribute(426, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavManager.NavigateTo("/consommation")));
                    b.AddContent(427, "Historique");
                    b.CloseElement();
                }
                b.CloseElement();
                // The exhaustion hint is shown only with the included offer selected and a
                // positive limit.
                if (UsesIncluded && quota.Limit > 0)
                {
                    b.AddMarkupContent(428, "<p class=\"key-message\">Une fois les questions incluses épuisées, l'agent répond avec le manuel seul jusqu'à lundi. Choisissez votre propre fournisseur dans la liste pour continuer sans limite.</p>");
                }
            }
            foreach (var provider in LlmProviders.All)
            {
                var keyed = _Setup.KeyedProviders.Contains(provider.Id);
                b.OpenElement(429, "div");
                b.AddAttribute(430, "class", "key-row");
                b.OpenElement(431, "span");
                b.AddAttribute(432, "class", "key-name");
                b.OpenElement(433, "span");
                // Green when the provider has a key, red when it is the selected provider and
                // lacks one, grey otherwise.
                b.AddAttribute(434, "class", keyed ? "status-ok" : provider.Id == _Provider ? "status-ko" : "status-off");
                b.AddMarkupContent(435, "●");
                b.CloseElement();
                b.AddContent(436, " ");
                b.AddContent(437, provider.Label);
                b.CloseElement();
                b.OpenElement(439, "input");
                b.AddAttribute(440, "type", "password");
                b.AddAttribute(441, "placeholder", keyed ? "Remplacer la clé" : "Clé API");
                b.AddAttribute(442, "autocomplete", "off");
                b.AddAttribute(443, "value", Draft(provider.Id));
                // Drafts are stored on change rather than on each keystroke, so the typed key is
                // recorded when the field is committed.
                b.AddAttribute(444, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                    e => _Drafts[provider.Id] = e.Value?.ToString() ?? string.Empty));
                b.CloseElement();
                b.OpenElement(446, "button");
                b.AddAttribute(447, "class", "btn-ia");
                b.AddAttribute(448, "disabled", _KeyBusy);
                b.AddAttribute(449, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveKey(provider.Id)));
                b.AddContent(450, "Enregistrer");
                b.CloseElement();
                // Supprimer appears only for providers the server reports as keyed.
                if (keyed)
                {
                    b.OpenElement(451, "button");
                    b.AddAttribute(452, "class", "btn-classic");
                    b.AddAttribute(453, "disabled", _KeyBusy);
                    b.AddAttribute(454, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteKey(provider.Id)));
                    b.AddContent(455, "Supprimer");
                    b.CloseElement();
                }
                b.CloseElement();
            }
            if (_KeyMessage is { } keyMessage)
            {
                b.OpenElement(456, "p");
                b.AddAttribute(457, "class", "key-message");
                b.AddContent(458, keyMessage);
                b.CloseElement();
            }
        }
        b.OpenElement(459, "div");
        b.OpenElement(460, "button");
        b.AddAttribute(461, "class", "btn-classic");
        b.AddAttribute(462, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelKey));
        b.AddContent(463, "Fermer");
        b.CloseElement();
        b.CloseElement();
        b.CloseElement();
    }
}
