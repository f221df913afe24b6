using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

/// <summary>
/// The base of every Blazor-owned panel over a mode: subscribes to its <see cref="KioskOverlayModel.Changed"/>
/// and refreshes when the model fires, whatever closed or dismissed the panel. Theme, language and accessibility all
/// reach an open panel.
/// </summary>
/// <typeparam name="TModel">The panel's model kind.</typeparam>
public abstract class KioskOverlayComponentBase<TModel> : KioskComponentBase where TModel : KioskOverlayModel
{
	/// <summary>
	/// The document and state the panel renders.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter][Microsoft.AspNetCore.Components.EditorRequired] public TModel Model { get; set; } = default!;

	/// <summary>
	/// Stock and tile changes do not redraw an open panel; only theme, language and accessibility
	/// do.
	/// </summary>
	protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Accessibility;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		// Model changes trigger a refresh; Dispose unsubscribes, since the model can outlive this
		// component.
		this.Model.Changed += this.OnModelChanged;
	}

	/// <summary>
	/// The model may fire off the renderer's context, so the refresh is marshalled through
	/// InvokeAsync.
	/// </summary>
	private void OnModelChanged() => this.InvokeAsync(this.Refresh);

	/// <summary>
	/// The panel frame style (the own border, else the document General one).
	/// </summary>
	protected string Frame(Brimera.Objects.UIConfig.UIBorderConfig? border) => this.Theme.OverlayFrame(border ?? this.General?.Border, this.Session.IsAccessibilityMode) + this.Theme.Border(border ?? this.General?.Border);

	/// <summary>
	/// A panel's own surface: the frame plus the theme's surface background.
	/// </summary>
	protected string SurfaceFrame(Brimera.Objects.UIConfig.UIBorderConfig? border) => this.Theme.OverlayFrame(border ?? this.General?.Border, this.Session.IsAccessibilityMode) + this.Theme.Border(border ?? this.General?.Border) + "background-color:var(--k-surface);";

	/// <summary>
	/// A tap on the dimmed backdrop counts as activity and, where the model allows it, dismisses the panel through the model.
	/// </summary>
	protected void OnBackdropTapped()
	{
		// Any backdrop tap resets the inactivity timer, even when the panel cannot be dismissed
		// this way.
		this.Session.ResetInactivityTimer();
		if(this.Model.ClosesOnBackdrop) {
			this.Model.OnBackdropTapped();
		}
	}

	public override void Dispose()
	{
		this.Model.Changed -= this.OnModelChanged;
		base.Dispose();
	}
}
