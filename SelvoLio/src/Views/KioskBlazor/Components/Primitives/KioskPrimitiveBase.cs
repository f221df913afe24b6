namespace SelvoLio.Views.KioskBlazor.Components.Primitives;

/// <summary>
/// The base of the styled kiosk primitives: the session's theme plus an extra class and inline style from the caller.
/// </summary>
public abstract class KioskPrimitiveBase : Microsoft.AspNetCore.Components.ComponentBase
{
	/// <summary>
	/// Theme and session are both taken from the injected session, so every primitive styles from
	/// the same state.
	/// </summary>
	[Microsoft.AspNetCore.Components.Inject] protected State.KioskBlazorSession Session { get; set; } = default!;

	protected Theming.KioskBlazorTheme Theme => this.Session.Theme;

	[Microsoft.AspNetCore.Components.Parameter] public string? Class { get; set; }
	/// <summary>
	/// Appended after the theme style, so caller declarations override the theme's for the same
	/// property.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public string? Style { get; set; }
}
