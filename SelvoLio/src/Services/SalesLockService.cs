using System;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace SelvoLio.Services;

/// <summary>
/// Le verrou de Z actif, côté DEVICE CLIENT — source de vérité locale que consultent les
/// points où naît un encaissement, et qui reste sous les yeux de la caissière hors commande pour
/// que le refus soit compris où il tombe plutôt qu'à son entrée. Temps réel par poll léger, sans
/// canal dédié.
///
/// Serveur injoignable = le dernier verrou connu est conservé et marqué injoignable.
/// Le serveur reste autoritaire à l'encaissement.
/// </summary>
public sealed class SalesLockService
{
    /// <summary>Intervalle du poll : 60 secondes.</summary>
    private static readonly TimeSpan S_PollInterval = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Only RefreshAsync reads and writes this; the read gate keeps two refreshes from interleaving
    /// their compare and assign.
    /// </summary>
    private readonly SalesLockApiService _SalesLockApiService;
    private bool _Started;
    private bool _Unreachable;
    /// <summary>
    /// One slot, taken with a zero timeout: a refresh that finds another in flight returns at once
    /// instead of queueing behind it.
    /// </summary>
    private readonly SemaphoreSlim _ReadGate = new(1, 1);

    public SalesLockService(SalesLockApiService salesLockApiService) => _SalesLockApiService = salesLockApiService;

    public event Action? Changed;

    /// <summary>Verrou courant côté client. Nul = ventes ouvertes.</summary>
    public SalesLockState? Current { get; private set; }

    /// <summary>Vrai si une VENTE NOUVELLE est permise ici.</summary>
    public bool NewSaleAllowed => Current == null;

    /// <summary>Motif du refus de vente nouvelle — le texte du verrou. Nul = permis ici.</summary>
    public string? NewSaleRefusal => Current?.Text;

    /// <summary>Vrai quand le verrou est un rattrapage de Z et que le serveur est injoignable.</summary>
    public bool IsZCatchUp => Current is { Kind: ESalesLockKind.LateZ } && _Unreachable;

    /// <summary>Démarre la boucle de temps réel — idempotent, appelé au démarrage de l'application.</summary>
    public void Start()
    {
        // Not thread-safe: two concurrent first calls could both pass and start two poll loops.
        if (_Started)
        {
            return;
        }

        _Started = true;
        // Fire-and-forget: the loop runs for the app's lifetime and its task is never observed.
        _ = PollAsync();
    }

    private async Task PollAsync()
    {
        using var timer = new PeriodicTimer(S_PollInterval);
        while (true)
        {
            // Refresh before the first wait, so the lock state is known at start rather than 60
            // seconds later.
            await RefreshAsync();
            // The timer is never disposed while looping, so this only returns false if it is torn
            // down; otherwise the loop never ends.
            if (!await timer.WaitForNextTickAsync())
            {
                break;
            }
        }
    }

    /// <summary>Relit l'état serveur immédiatement.</summary>
    public async Task RefreshAsync()
    {
        // A zero timeout means a caller forcing a refresh while a poll runs gets no fresh read and
        // relies on the running one.
        if (!await _ReadGate.WaitAsync(0))
        {
            return;
        }

        try
        {
            var state = Current;
            // Starting from the current values means a failed call keeps the last known lock and
            // only flips the unreachable flag.
            var unreachable = _Unreachable;
            var result = await _SalesLockApiService.GetStateAsync();
            if (result.IsSuccess)
            {
                state = result.Data;
                unreachable = false;
            }
            else
            {
                // Serveur injoignable — le dernier verrou connu reste en place.
                unreachable = true;
            }

            // Compares kind and text, not references, so a fresh but identical server state raises
            // no Changed event.
            var changed = state?.Kind != Current?.Kind || state?.Text != Current?.Text || unreachable != _Unreachable;
            if (!changed)
            {
                return;
            }

            Current = state;
            _Unreachable = unreachable;
            // Raised on whichever thread finished the API call; subscribers touching UI must
            // marshal themselves.
            Changed?.Invoke();
        }
        catch
        {
            // L'échec de lecture reste silencieux.
        }
        finally
        {
            _ReadGate.Release();
        }
    }
}
