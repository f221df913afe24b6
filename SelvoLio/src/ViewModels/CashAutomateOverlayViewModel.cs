/*
 * Tracks one cash-machine operation for an overlay by polling its state and, on request, asking
 * for its cancellation, using the two injected functions keyed by the operation id. RunAsync waits
 * one interval, polls, and repeats until the operation reports final or the token is cancelled.
 * CancelAsync sends a single cancel request. Both pass successful responses to Update, which
 * replaces the shared `_Operation` and raises change notifications. Because they share that state,
 * a final result from cancellation also ends the polling loop at its next check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace SelvoLio.ViewModels;

/// <summary>ViewModel pour l'overlay de suivi d'une opération de l'automate de paiement espèces.</summary>
public sealed class CashAutomateOverlayViewModel: INotifyPropertyChanged
{

#region Fonctions d'appel

    /// <summary>Fonction d'interrogation de l'état de l'opération.</summary>
    private readonly Func<string, Task<ApiResult<CashAutomateOperation>>> _Poll;

    /// <summary>Fonction de demande d'annulation de l'opération.</summary>
    private readonly Func<string, Task<ApiResult<CashAutomateOperation>>> _Cancel;

    /// <summary>Intervalle entre deux interrogations.</summary>
    private readonly TimeSpan _Interval;

#endregion

#region Private state

    private CashAutomateOperation _Operation;
    private string _Message;
    private bool _IsCancelling;

#endregion

#region Constructeur

    public CashAutomateOverlayViewModel(
        string title,
        CashAutomateOperation started,
        Func<string, Task<ApiResult<CashAutomateOperation>>> poll,
        Func<string, Task<ApiResult<CashAutomateOperation>>> cancel,
        TimeSpan? interval = null
    )
    {
        Title      = title;
        _Operation = started;
        _Poll      = poll;
        _Cancel    = cancel;
        // With no interval given, polling runs every 500 ms.
        _Interval  = interval ?? TimeSpan.FromMilliseconds(500);
    }

#endregion

#region Propriétés

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Titre de l'overlay.</summary>
    public string Title { get; }

    /// <summary>Dernier état connu de l'opération.</summary>
    public CashAutomateOperation Operation => _Operation;

    /// <summary>Indique s'il s'agit d'un remboursement (montant négatif).</summary>
    public bool IsRefund => _Operation.Amount < 0m;

    /// <summary>Message informatif affiché à l'utilisateur.</summary>
    public string Message
    {
        get => _Message;
        private set => Set(ref _Message, value);
    }

    /// <summary>Indique qu'une annulation est en cours.</summary>
    public bool IsCancelling
    {
        get => _IsCancelling;
        private set => Set(ref _IsCancelling, value);
    }

#endregion

#region Opérations

    /// <summary>Interroge l'opération jusqu'à son état final ou l'annulation du jeton.</summary>
    public async Task<CashAutomateOperation> RunAsync(CancellationToken cancellationToken = default)
    {
        int failures = 0;
        // If the starting operation is already final, the loop never runs and the initial state is
        // returned unchanged.
        while (!_Operation.IsFinal)
        {
            try
            {
                // The delay comes before each poll, so the first poll happens one interval after
                // the start. Cancelling the token during the wait exits with the last known state.
                // The token is not passed to `_Poll`, so a poll already in flight finishes.
                await Task.Delay(_Interval, cancellationToken);
            }
            catch (TaskCanceledException)
            {
                break;
            }

            var result = await _Poll(_Operation.OperationId);
            // An unsuccessful result, or data that is not an operation, counts as one failure.
            if (result.IsSuccess && result.Data is CashAutomateOperation operation)
            {
                // Liaison rétablie : on efface le message d'erreur.
                if (failures > 0)
                    Message = null;

                failures = 0;
                Update(operation);
                // The server message is only copied while the operation is not final, so a final
                // state leaves the previous message in place.
                if (!operation.IsFinal && operation.Message != null)
                    Message = operation.Message;

                continue;
            }

            failures++;
            // The warning appears from the third consecutive failure (about 1.5 s at 500 ms). The
            // next success clears it through the `failures > 0` check.
            if (failures >= 3)
                Message = "LIAISON PERDUE AVEC LA CAISSE : NOUVELLE TENTATIVE...";
        }

        return _Operation;
    }

    /// <summary>Demande l'annulation de l'opération en cours.</summary>
    public async Task CancelAsync()
    {
        // This guard blocks a second cancel request while one is pending, and blocks cancelling an
        // operation that is already finished.
        if (IsCancelling || _Operation.IsFinal)
            return;

        IsCancelling = true;
        var result = await _Cancel(_Operation.OperationId);
        if (result.IsSuccess && result.Data is CashAutomateOperation operation)
        {
            Update(operation);
            // When the result is final, IsCancelling stays true, which keeps later cancel calls
            // blocked.
            if (!operation.IsFinal)
            {
                Message      = operation.Message ?? "L'AUTOMATE N'A PAS ENCORE RENDU L'ARGENT";
                IsCancelling = false;
            }
            return;
        }

        Message      = "ANNULATION NON CONFIRMÉE PAR LA CAISSE : " + (result.ErrorMessage ?? "PAS DE RÉPONSE");
        IsCancelling = false;
    }

#endregion

#region Notification

    private void Update(CashAutomateOperation operation)
    {
        _Operation = operation;
        OnPropertyChanged(nameof(Operation));
        // IsRefund is derived from Amount, so it is re-announced whenever the operation is
        // replaced.
        OnPropertyChanged(nameof(IsRefund));
    }

    private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        // Setting an equal value raises no event. The name comes from the calling property, for
        // example "Message".
        if (EqualityComparer<T>.Default.Equals(field, value))
            return;

        field = value;
        OnPropertyChanged(name);
    }

    private void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

#endregion

}
