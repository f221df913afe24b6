/*
 * Collects a table name from a small keyboard that accepts only uppercase A–Z and single inner
 * spaces, up to 15 characters. ConfirmAsync trims trailing spaces. Below 2 characters it shows an
 * info dialog through the session and leaves the overlay open; otherwise it completes with the
 * name. Cancel completes with null.
 */
using Brimera.Objects.Kiosk;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle du clavier AZERTY mini pour le nom de table (SeatNamingEnabled).
/// </summary>
public sealed class KioskNameInputModel : KioskOverlayModel<string>, ICancellableOverlay
{
	public const int MinLength = 2;
	public const int MaxLength = 15;

	private readonly KioskBlazorSession _Session;

	public KioskNameInputModel(
		KioskBlazorSession session,
		KioskNumberInputConfig? config)
	{
		_Session = session;
		Config = config;
	}

	public KioskNumberInputConfig? Config { get; }

	public string InputText { get; private set; } = string.Empty;

	public string Title => KioskTranslation.Get("TableMarkerNameTitle");

	public string SpaceText => KioskTranslation.Get("SpaceKey");

	/// <summary>Non-cassable pour conserver la hauteur de l'affichage vide.</summary>
	public string DisplayText => InputText.Length == 0 ? "\u00A0" : InputText;

	public void PressKey(char key)
	{
		if (InputText.Length >= MaxLength || key is < 'A' or > 'Z')
			return;

		InputText += key;
		NotifyChanged();
	}

	public void PressSpace()
	{
		// A space is refused at the start, right after another space, and from 14 characters on,
		// so the last slot can only take a letter.
		if (InputText.Length == 0 || InputText.Length >= MaxLength - 1 || InputText[^1] == ' ')
			return;

		InputText += " ";
		NotifyChanged();
	}

	public void Delete()
	{
		if (InputText.Length == 0)
			return;

		InputText = InputText[..^1];
		NotifyChanged();
	}

	public void Clear()
	{
		InputText = string.Empty;
		NotifyChanged();
	}

	public async Task ConfirmAsync()
	{
		// Example: "AB " trims to "AB", whose length 2 meets MinLength and completes.
		var name = InputText.TrimEnd();
		if (name.Length < MinLength)
		{
			await _Session.ConfirmAsync(
				Brimera.Objects.Kiosk.EConfirmationScenario.Info,
				KioskTranslation.Get("InvalidTableMarkerNameMessage", MinLength, MaxLength),
				KioskTranslation.Get("InvalidTableMarkerNameTitle"),
				0);
			return;
		}

		Complete(name);
	}

	public void Cancel() => Complete(null);
}
