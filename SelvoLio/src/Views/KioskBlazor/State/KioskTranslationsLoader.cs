using Brimera.Objects;
using Brimera.Objects.Services;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.KioskBlazor.State;

/// <summary>
/// Charge en arriere-plan les caches de traduction du produit, des tuiles,
/// des labels et des adjectifs depuis l'API.
/// </summary>
/// <remarks>
/// Un seul chargement a la fois ; un echec (hors-ligne) n'est retente
/// qu'apres <see cref="S_RetryDelay"/>, pas en boucle.
/// </remarks>
public sealed class KioskTranslationsLoader
{
	/// <summary>
	/// After a failed or partial load, EnsureLoadedAsync returns at once for this long, e.g. a
	/// failure at 12:00:00 blocks retries until 12:01:00.
	/// </summary>
	private static readonly TimeSpan S_RetryDelay = TimeSpan.FromSeconds(60);

	private readonly Func<string, Task<(bool Success, BlobData Blob)>> _Fetch;
	private readonly ILogger? _Logger;
	private readonly object _Lock = new();
	/// <summary>
	/// Non-null while a load runs or after a full success; concurrent callers share this same task.
	/// </summary>
	private Task? _Load;
	/// <summary>
	/// MinValue makes the first call always start a load.
	/// </summary>
	private DateTime _FailedUtc = DateTime.MinValue;

	public KioskTranslationsLoader(
		Func<string, Task<(bool Success, BlobData Blob)>> fetch,
		ILogger? logger = null)
	{
		_Fetch = fetch;
		_Logger = logger;
	}

	/// <summary>Demarre le chargement s'il est pertinent et attend sa fin.</summary>
	public Task EnsureLoadedAsync()
	{
		lock (_Lock)
		{
			if (_Load != null)
				return _Load;
			if (DateTime.UtcNow - _FailedUtc < S_RetryDelay)
				return Task.CompletedTask;

			return _Load = LoadAsync();
		}
	}

	/// <summary>Autorise une nouvelle verification au prochain chargement.</summary>
	public void MarkStale()
	{
		lock (_Lock)
		{
			// A running load is never dropped, so two loads cannot overlap.
			if (_Load?.IsCompleted == true)
				_Load = null;
		}
	}

	private async Task LoadAsync()
	{
		// Yields so the caller gets the task back before any fetch work runs under its context.
		await Task.Yield();
		// Each cache is updated independently; one failed fetch does not undo the others that
		// succeeded.
		var isComplete = true;

		try
		{
			var product = await _Fetch("ProductTranslations");
			if (product.Success)
				ProductTranslationService.UpdateCache(ProductTranslationService.FromBlobData(product.Blob));
			else
				isComplete = false;

			var productPage = await _Fetch("ProductPageTraductions");
			if (productPage.Success)
				ProductPageTranslationService.UpdateCache(ProductPageTranslationService.FromBlobData(productPage.Blob));
			else
				isComplete = false;

			var label = await _Fetch("LabelTranslations");
			if (label.Success)
				LabelTranslationService.UpdateCache(LabelTranslationService.FromBlobData(label.Blob));
			else
				isComplete = false;

			var adjective = await _Fetch("AdjectiveTranslations");
			if (adjective.Success)
				AdjectiveTranslationService.UpdateCache(AdjectiveTranslationService.FromBlobData(adjective.Blob));
			else
				isComplete = false;
		}
		catch (Exception ex)
		{
			_Logger?.LogWarning(ex, "[KioskTranslationsLoader.LoadAsync] Traductions illisibles");
			isComplete = false;
		}

		if (isComplete)
			return;

		// Cache partiellement rempli (hors-ligne ou erreur HTTP) : on retente
		// apres S_RetryDelay plutot qu'un appel API a chaque affichage.
		lock (_Lock)
		{
			// Clearing the task lets the next call after the delay start a fresh load; a full
			// success keeps _Load set so later calls return at once.
			_Load = null;
			_FailedUtc = DateTime.UtcNow;
		}
	}
}
