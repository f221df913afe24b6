/*
 * Draws the message popup over a dimmed backdrop: a header with the title, then the message, the
 * detail and one OK button, all read from the model's config. A tap on the backdrop goes to the
 * base class's OnBackdropTapped, which resets the inactivity timer and dismisses only when the
 * model allows it. The OK button calls the model's Ok and leaves the next step to the model.
 */
using SelvoLio.Views.KioskBlazor.Overlays;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

/// <summary>
/// The message-popup mode's Blazor-owned panel: a header with the title, the configured message and detail,
/// and the OK button -- close only, the triggering flow owns the next transition.
/// </summary>
public class KioskMessagePopupOverlay : KioskOverlayComponentBase<KioskMessagePopupModel>
{
	/// <summary>
	/// The configured background color, over the surface default.
	/// </summary>
	private string PanelStyle => Theming.KioskBlazorStyle.Color(this.Model.Config.BackColor) is string color ? "background-color:" + color + ";" : string.Empty;

	/// <summary>
	/// The configured title header color, over the theme's primary color.
	/// </summary>
	private string HeaderStyle => Theming.KioskBlazorStyle.Color(this.Model.Config.HeaderColor) is string color ? "background-color:" + color + ";" : "background-color:var(--k-primary);";

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "k-overlay");
		__builder.AddAttribute(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.OnBackdropTapped));
		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", "k-panel k-confirm k-popup");
		// The frame uses the config's border or the General one; the background color comes after
		// it, so when configured it overrides any earlier background declaration in the same
		// style.
		__builder.AddAttribute(5, "style", this.Frame(this.Model.Config.Border) + this.PanelStyle);
		// Without this a tap anywhere on the panel would bubble to the backdrop's onclick,
		// resetting inactivity and possibly dismissing the popup.
		Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 6, "onclick", true);
		__builder.OpenElement(7, "header");
		__builder.AddAttribute(8, "class", "k-popup-head");
		__builder.AddAttribute(9, "style", this.HeaderStyle);
		__builder.OpenComponent<Primitives.KioskText>(10);
		__builder.AddComponentParameter(11, "Config", this.Model.Config.Title);
		__builder.AddComponentParameter(12, "Class", "k-confirm-title");
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.AddMarkupContent(13, "\r\n\r\n        ");
		__builder.OpenComponent<Primitives.KioskText>(14);
		__builder.AddComponentParameter(15, "Config", this.Model.Config.Message);
		__builder.AddComponentParameter(16, "Class", "k-confirm-message");
		__builder.CloseComponent();
		__builder.AddMarkupContent(17, "\r\n        ");
		__builder.OpenComponent<Primitives.KioskText>(18);
		__builder.AddComponentParameter(19, "Config", this.Model.Config.Detail);
		__builder.AddComponentParameter(20, "Class", "k-confirm-detail");
		__builder.CloseComponent();
		__builder.AddMarkupContent(21, "\r\n\r\n        ");
		__builder.OpenElement(22, "div");
		__builder.AddAttribute(23, "class", "k-confirm-actions");
		__builder.OpenComponent<Primitives.KioskButton>(24);
		__builder.AddComponentParameter(25, "Config", this.Model.Config.OkButton);
		__builder.AddComponentParameter(26, "Class", "k-btn");
		// A missing or empty configured label falls back to "OK"; KioskButton still drops the text
		// if the button's capacity excludes it.
		__builder.AddComponentParameter(27, "Text", this.Model.Config.OkButton?.Text?.Text is { Length: > 0 } okText ? okText : "OK");
		__builder.AddComponentParameter(28, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, this.Model.Ok));
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
	}
}
