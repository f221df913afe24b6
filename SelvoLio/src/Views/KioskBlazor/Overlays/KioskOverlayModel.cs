namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle d'un overlay plein écran kiosque (saisie numérique, détail produit, choix d'impression, reçu,
/// cadres d'édition adjectif). Un modèle peut attendre un résultat (<see cref="KioskOverlayModel{TResult}"/>).
/// </summary>
public abstract class KioskOverlayModel
{
    /// <summary>Identifiant unique d'instance : sert de clé de rendu entre deux overlays successifs distincts</summary>
    public Guid Id { get; } = Guid.NewGuid();

    /// <summary>L'overlay se ferme-t-il quand on tape hors carte (sur le voile) ? Désactivé par défaut</summary>
    public virtual bool ClosesOnBackdrop => false;

    /// <summary>Notifie le conteneur que l'état de l'overlay a changé et doit être re-rendu</summary>
    public event Action? Changed;

    /// <summary>Toucher sur le voile : sans effet par défaut</summary>
    public virtual void OnBackdropTapped() { }

    protected void NotifyChanged() => Changed?.Invoke();
}

/// <summary>Modèle d'overlay attendant un résultat</summary>
public abstract class KioskOverlayModel<TResult> : KioskOverlayModel
{
    /// <summary>
    /// Continuations run asynchronously so code awaiting Result does not run inline inside
    /// Complete, while the overlay is still handling a tap or a timer tick.
    /// </summary>
    private readonly TaskCompletionSource<TResult> _Completion
        = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private CancellationTokenSource? _AutoClose;
    private int _AutoCloseRemaining;

    /// <summary>Résultat de l'overlay</summary>
    public Task<TResult> Result => _Completion.Task;

    public bool IsCompleted => _Completion.Task.IsCompleted;

    /// <summary>Texte du compte à rebours de fermeture automatique, null si non démarré</summary>
    public string? AutoCloseText => _AutoClose is not null ? $"Fermeture dans {_AutoCloseRemaining} s" : null;

    /// <summary>Appelé par l'overlay quand la décision utilisateur est prise</summary>
    public void Complete(TResult result)
    {
        // Stopping the countdown first keeps a pending tick from notifying after the user has
        // decided.
        _AutoClose?.Cancel();
        // TrySetResult makes later completions no-ops, so the first decision wins, whether from
        // the user or the auto-close.
        _Completion.TrySetResult(result);
    }

    /// <summary>Démarre la fermeture automatique : au bout de N secondes l'overlay se ferme en résolvant result</summary>
    protected void StartAutoClose(int seconds, TResult result)
    {
        // Zero or negative delays disable auto-close; AutoCloseText then stays null.
        if (seconds <= 0) return;
        _AutoCloseRemaining = seconds;
        _AutoClose = new CancellationTokenSource();
        _ = RunAutoCloseAsync(result, _AutoClose.Token);
    }

    private async Task RunAutoCloseAsync(TResult result, CancellationToken cancellationToken)
    {
        try
        {
            // Each tick waits one second and then notifies so the countdown text refreshes. With 5
            // seconds, the text shows 5, then 4 down to 0, and the overlay then resolves.
            while (_AutoCloseRemaining > 0)
            {
                await Task.Delay(1000, cancellationToken);
                _AutoCloseRemaining--;
                NotifyChanged();
            }
            // Reached only if no cancellation happened; Complete then cancels a token source that
            // has already run to the end.
            Complete(result);
        }
        catch (OperationCanceledException) { }
    }
}
