/*
 * Renders one styled span for a text appearance, or nothing when the text to show is null or
 * empty.
 */
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.KioskBlazor.Components.Primitives;

/// <summary>
/// One styled span for a UITextConfig appearance. An explicit Text overrides the config's text.
/// </summary>
public class KioskText : KioskPrimitiveBase
{
	[Microsoft.AspNetCore.Components.Parameter] public UITextConfig? Config { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public string? Text { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnClick { get; set; }

	/// <summary>
	/// A non-null Text wins even when empty, so passing an empty string hides the config's text
	/// entirely.
	/// </summary>
	private string? EffectiveText => this.Text ?? this.Config?.Text;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		if(!string.IsNullOrEmpty(this.EffectiveText)) {
			__builder.OpenElement(0, "span");
			__builder.AddAttribute(1, "class", "k-ui-text " + (this.Class ?? ""));
			// Theme styles come first and the caller's Style after them, so the caller's
			// declarations take precedence.
			__builder.AddAttribute(2, "style", this.Theme.Text(this.Config) + this.Style);
			__builder.AddAttribute(3, "onclick", this.OnClick);
			__builder.AddContent(4, this.EffectiveText);
			__builder.CloseElement();
		}
	}
}
