using Brimera.Objects.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la popup d'inactivité : compteur décroissant (30 s par défaut) puis retour accueil.
/// </summary>
public sealed class KioskInactivityModel : KioskOverlayModel<bool>, ICancellableOverlay
{
	private readonly CancellationTokenSource _Countdown = new();

	public KioskInactivityModel(KioskInactivityDialogConfig? config, int countdownSeconds)
	{
		Config = config;
		// Zero or negative falls back to 30 seconds.
		TotalSeconds = countdownSeconds > 0 ? countdownSeconds : 30;
		RemainingSeconds = TotalSeconds;
		RunCountdownAsync(_Countdown.Token);
	}

	public KioskInactivityDialogConfig? Config { get; }

	public int TotalSeconds { get; }

	public int RemainingSeconds { get; private set; }

	/// <summary>
	/// The last 5 seconds, 5 down to 0, are flagged urgent.
	/// </summary>
	public bool IsUrgent => RemainingSeconds <= 5;

	public void StillHere() => Finish(true);

	public void Cancel() => Finish(false);

	private async Task RunCountdownAsync(CancellationToken cancellationToken)
	{
		try
		{
			while (RemainingSeconds > 0)
			{
				// One-second steps, so a 30-second countdown takes about 30 ticks plus render
				// time.
				await Task.Delay(1000, cancellationToken);
				RemainingSeconds--;
				NotifyChanged();
			}

			// Reaching zero counts as absence: the result is false, the same as Cancel.
			Finish(false);
		}
		catch (OperationCanceledException)
		{
			// Modale fermée par une autre issue avant la fin du compteur.
		}
	}

	private void Finish(bool stillHere)
	{
		// Stops the countdown before completing, so no late tick fires NotifyChanged on a closed
		// dialog.
		_Countdown.Cancel();
		Complete(stillHere);
	}
}
