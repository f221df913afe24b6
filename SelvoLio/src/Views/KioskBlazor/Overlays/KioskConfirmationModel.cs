using Brimera.Objects.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la popup de confirmation. Un seul modèle/overlay pour les variantes
/// (OK seul, Oui/Non, popup message) : un auto-close configurable
/// complète le dialogue si l'utilisateur ne se prononce pas.
/// </summary>
public sealed class KioskConfirmationModel
	: KioskOverlayModel<bool?>, ICancellableOverlay
{
	/// <param name="config">Config styles de la carte (peut etre null -> defauts).</param>
	/// <param name="messageOverride">Message spécifique au call site.</param>
	/// <param name="titleOverride">Title optionnel.</param>
	/// <param name="autoCloseSeconds">0 = pas d'auto-close.</param>
	public KioskConfirmationModel(
		KioskConfirmationTypeConfig? config,
		string? messageOverride,
		string? titleOverride,
		int autoCloseSeconds,
		string? primaryText = null,
		string? secondaryText = null)
	{
		Config = config;
		// Explicit arguments win over the config, which wins over an empty string.
		Title = titleOverride ?? config?.Title?.Text ?? string.Empty;
		Message = messageOverride ?? config?.Message?.Text ?? string.Empty;
		// An empty configured label falls back to "OK" so the primary button is never blank.
		PrimaryText = primaryText ?? (config?.PrimaryButton?.Text?.Text is { Length: > 0 } p ? p : "OK");
		SecondaryText = secondaryText;
		// A secondary button appears from either an explicit text or a non-empty configured label.
		HasSecondaryButton = secondaryText is not null || !string.IsNullOrEmpty(config?.SecondaryButton?.Text?.Text);

		// Started last so every property is set before any auto-close can complete the dialog.
		StartAutoClose(autoCloseSeconds, null);
	}

	public KioskConfirmationTypeConfig? Config { get; }

	public string Title { get; }

	public string Message { get; }

	public bool HasSecondaryButton { get; }

	public string PrimaryText { get; }

	public string? SecondaryText { get; }

	public void Ok() => Complete(true);

	/// <summary>
	/// Cancel gives false; the null result of bool? is left to the auto-close path.
	/// </summary>
	public void Cancel() => Complete(false);
}
