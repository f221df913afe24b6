/*
 * Holds a full-screen message popup config, falling back to KioskMessagePopupConfig.CreateDefault
 * when none is given. Ok completes with true and Cancel completes with false.
 */
using Brimera.Objects.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la popup message fullscreen.
/// </summary>
public sealed class KioskMessagePopupModel : KioskOverlayModel<bool>, ICancellableOverlay
{
	public KioskMessagePopupModel(KioskMessagePopupConfig? config)
	{
		Config = config ?? KioskMessagePopupConfig.CreateDefault();
	}

	public KioskMessagePopupConfig Config { get; }

	public void Ok() => Complete(true);

	public void Cancel() => Complete(false);
}
