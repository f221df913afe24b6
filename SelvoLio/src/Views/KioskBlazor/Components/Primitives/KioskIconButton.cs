using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.KioskBlazor.Components.Primitives;

/// <summary>
/// A bare icon button: the config's glyph in the icon font, its size capped (a more compact <see cref="KioskButton"/>),
/// e.g. the info button on a product tile.
/// </summary>
public class KioskIconButton : KioskPrimitiveBase
{
	[Microsoft.AspNetCore.Components.Parameter] public UIImageButtonConfig? Config { get; set; }

	/// <summary>
	/// The size cap in CSS pixels, applied when the config's size is larger.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public int? MaxSize { get; set; }

	/// <summary>
	/// The glyph to draw when the config names none.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public string? Fallback { get; set; }

	/// <summary>
	/// The button's title.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public string? Title { get; set; }

	/// <summary>
	/// Consumes the tap so the enclosing tile's own click does not also fire (the info button on a product tile).
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public bool StopPropagation { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnClick { get; set; }

	/// <summary>
	/// An empty config glyph falls back to Fallback; with neither, no button is rendered.
	/// </summary>
	private string? EffectiveGlyph => this.Config?.Glyph is { Length: > 0 } glyph ? glyph : this.Fallback;

	/// <summary>
	/// Only sizes above MaxSize are capped; smaller configured sizes keep the theme's own icon
	/// style.
	/// </summary>
	private string IconStyle => this.MaxSize is int max && this.Config?.Size > max
		? Theming.KioskBlazorStyle.Icon(this.Config, max)
		: this.Theme.Icon(this.Config);

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		if(this.EffectiveGlyph is string glyph) {
			__builder.OpenElement(0, "button");
			__builder.AddAttribute(1, "class", "k-ui-icon-btn " + (this.Class ?? ""));
			__builder.AddAttribute(2, "style", this.IconStyle + this.Style);
			__builder.AddAttribute(3, "title", this.Title);
			__builder.AddAttribute(4, "onclick", this.OnClick);
			Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 5, "onclick", this.StopPropagation);
			__builder.AddContent(6, glyph);
			__builder.CloseElement();
		}
	}
}
