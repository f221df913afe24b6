/*
 * Renders one styled img for an image appearance, taking its source from an explicit Url or the
 * theme and its style from the config, or renders nothing when neither yields a source.
 */
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.KioskBlazor.Components.Primitives;

/// <summary>
/// One styled &lt;img&gt; for a UIImageConfig appearance.
/// An explicit Url overrides the config-document image (e.g. a product photo).
/// </summary>
public class KioskImage : KioskPrimitiveBase
{
	[Microsoft.AspNetCore.Components.Parameter] public UIImageConfig? Config { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public string? Url { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public bool Lazy { get; set; }

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// An explicit Url wins, else the theme's URL for the config; with neither, no element is
		// emitted.
		string? source = this.Url ?? this.Theme.ImageUrl(this.Config);
		if(source is not null) {
			__builder.OpenElement(0, "img");
			__builder.AddAttribute(1, "class", "k-ui-img " + (this.Class ?? ""));
			__builder.AddAttribute(2, "src", source);
			// The config's image style applies even when Url overrides the source, and the
			// caller's Style comes last.
			__builder.AddAttribute(3, "style", this.Theme.Image(this.Config) + this.Style);
			// A null value makes Blazor omit the attribute, so a non-lazy image uses the browser's
			// default loading.
			__builder.AddAttribute(4, "loading", this.Lazy ? "lazy" : null);
			__builder.AddAttribute(5, "decoding", "async");
			__builder.AddAttribute(6, "alt");
			__builder.CloseElement();
		}
	}
}
