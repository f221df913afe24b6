using Brimera.Objects.Kiosk;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la popup de choix (Sur Place / À Emporter, etc.). Complète avec
/// la sélection ou null si annulé.
/// </summary>
public sealed class KioskChoiceModel : KioskOverlayModel<ChoiceItem>, ICancellableOverlay
{
	/// <summary>
	/// Items are kept as given; an empty list shows no choices, and the dialog can then only be
	/// cancelled.
	/// </summary>
	public KioskChoiceModel(
		KioskConfirmationTypeConfig? config,
		string title,
		string message,
		IReadOnlyList<ChoiceItem> items)
	{
		Config = config;
		Title = title;
		Message = message;
		Items = items;
	}

	public KioskConfirmationTypeConfig? Config { get; }

	public string Title { get; }

	public string Message { get; }

	public IReadOnlyList<ChoiceItem> Items { get; }

	public void Choose(ChoiceItem item) => Complete(item);

	/// <summary>
	/// Null lets callers tell cancellation apart from any real choice.
	/// </summary>
	public void Cancel() => Complete(null);
}
