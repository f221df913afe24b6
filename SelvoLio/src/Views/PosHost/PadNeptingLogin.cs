using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Connexion Nepting automatique en mode direct (self) : tente de se logguer une fois dès que
/// l'écran de caisse apparaît, sans bloquer l'utilisation. Les shells (Phone/Tablet) délèguent ici
/// pour ne pas dupliquer la logique — anti-flapping : une seule tentative par session app.
/// </summary>
public static class PadNeptingLogin
{
	/// <summary>
	/// Process-wide flag, never reset, so one attempt per app run even across both shells and
	/// reopened screens.
	/// </summary>
	static bool S_Attempted;
	static readonly TimeSpan S_Timeout = TimeSpan.FromMinutes(3);

	/// <summary>Déclenche la connexion Nepting si les conditions sont réunies (idempotent, fire-and-forget).</summary>
	public static void BeginOnce(ViewModelService viewModelService, SelvoLio.ViewModels.BaseBusinessPageViewModel pageViewModel)
	{
		if (S_Attempted)
			return;

		var tpeOptions = viewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration()?.Options;
		if (tpeOptions == null
			|| !tpeOptions.IsActive
			|| !tpeOptions.UseLocalNepting)
			return;

		var nepService = viewModelService.ServiceProvider.GetService<SelvoLio.Services.Nepting.INepService>();
		if (nepService == null || nepService.IsLoggedIn)
			return;

		// Set before the async work starts so a second BeginOnce during the attempt cannot launch
		// another.
		S_Attempted = true;
		// Discarded task: RunAsync catches everything, so no exception escapes unobserved.
		_ = RunAsync(viewModelService, pageViewModel, nepService);
	}

	static async Task RunAsync(ViewModelService viewModelService,
		SelvoLio.ViewModels.BaseBusinessPageViewModel pageViewModel,
		SelvoLio.Services.Nepting.INepService nepService)
	{
		var logger = viewModelService.ServiceProvider.GetService<ILogger<SelvoLio.ViewModels.PosOrderViewModel>>();

		try
		{
			pageViewModel.BusyMessage = "Connexion au terminal de paiement…";
			pageViewModel.IsBusy = true;
			// Yield lets the UI render the busy state before the login IO begins.
			await Task.Yield(); // laisse l'UI afficher le busy avant l'IO

			using var cts = new CancellationTokenSource(S_Timeout);

			// Falls back to POS number 1 when no current machine is configured.
			var posNumber = viewModelService.PosMachineService.GetCurrentPosMachine()?.PosMachineIndex ?? 1;
			var result = await nepService.EnsureLoggedInAsync(posNumber, cts.Token);
			// A failed ensure is retried once with a forced login that reuses the cached token,
			// under the same three-minute budget.
			if (!result.IsSuccess)
				result = await nepService.ForceLoginAsync(posNumber, forceInit: false, cts.Token);

			if (result.IsSuccess)
			{
				logger?.LogInformation("[Pad] Login Nepting réussi — démarrage du relogin automatique");
				if (!nepService.IsAutoReloginActive)
					nepService.StartAutoRelogin();
			}
			else
			{
				logger?.LogWarning("[Pad] Login Nepting échoué (code={Code}). {Extended}",
					result.GlobalStatus, result.ExtendedResult);
			}
		}
		catch (OperationCanceledException)
		{
			logger?.LogWarning("[Pad] Login Nepting — délai de {Timeout}s dépassé", S_Timeout.TotalSeconds);
		}
		catch (Exception ex)
		{
			logger?.LogError(ex, "[Pad] Erreur inattendue lors du login Nepting");
		}
		finally
		{
			// Clears busy on success, failure, timeout or error alike.
			pageViewModel.IsBusy = false;
		}
	}
}
